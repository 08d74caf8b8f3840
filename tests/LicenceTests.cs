using ElviLio.Frame;
using Xunit;

namespace ElviLio.Tests
{
    /// <summary>
    /// The update check's version compare (UpdateManger: the server's version against the one
    /// installed, part by part).
    /// </summary>
    public class LicenceTests
    {
        [Fact]
        public void AnUpdateIsOfferedOnlyWhenTheServerVersionIsHigher()
        {
            int[] server = { 4, 2, 42, 0 };
            Assert.True(UpdateManger.IsNewer(new[] { 4, 2, 41, 0 }, server));
            Assert.True(UpdateManger.IsNewer(new[] { 3, 9, 99, 9 }, server));
            // an earlier part decides before a later one
            Assert.False(UpdateManger.IsNewer(new[] { 4, 3, 0, 0 }, server));
            Assert.False(UpdateManger.IsNewer(new[] { 4, 2, 42, 0 }, server));
        }
    }
}
