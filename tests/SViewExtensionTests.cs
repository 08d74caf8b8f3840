using System.Collections.Generic;
using ElviLio.SViewExtension;
using Xunit;

namespace ElviLio.Tests
{
    public class SViewExtensionTests
    {
        [Fact]
        public void ClipboardCutPasteAndClear()
        {
            var clipboard = new Clipboard();
            var raised = new List<object>();
            clipboard.setDataEvent += o => raised.Add(o);
            var models = new object();

            clipboard.SetData("ModelsCut", models);
            Assert.Same(models, clipboard.GetData("ModelsCut"));
            Assert.Null(clipboard.GetData("modelscut"));
            Assert.Equal(new[] { models }, raised);

            // Another format replaces the data without raising the event.
            clipboard.SetData("ModelsCopy", "m");
            Assert.Null(clipboard.GetData("ModelsCut"));
            Assert.Single(raised);

            clipboard.Clear();
            Assert.Null(clipboard.GetData("ModelsCopy"));
            Assert.Null(clipboard.GetData(""));
        }
    }
}
