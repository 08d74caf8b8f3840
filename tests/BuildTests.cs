using Xunit;

namespace ElviLio.Tests
{
    public class BuildTests
    {
        [Fact]
        public void TestAssemblyRunsUnderTheRunner()
        {
            Assert.Equal("ElviLio.Tests", typeof(BuildTests).Assembly.GetName().Name);
        }
    }
}
