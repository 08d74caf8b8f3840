using System;
using System.Drawing.Imaging;
using System.IO;
using ElviLio.Frame;
using ElviLio.Frame.Utils;
using JSONHelper = ElviLio.SViewUser.JSONHelper;
using Xunit;

namespace ElviLio.Tests
{
    /// <summary>
    /// The frame's folders and model types (SViewUtility) and the host's JSON configuration
    /// (SViewFrameParameter.OCXSetConfigByJSon parses it into these types).
    /// </summary>
    public class FrameTests
    {
        [Fact]
        public void WorkFoldersLieInTheDocumentsAndPackagesHoldTheModelTypes()
        {
            string documents = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // MeetingUserManager.GetConfJson combines the documents folder with WorkDirectory.
            Assert.StartsWith(documents, Path.Combine(documents, SViewUtility.WorkDirectory + @"conference\ConfSetting.json"));
            // An .svp package unpacks into a folder of CacheDirectory named after its file name and key.
            foreach (string folder in new[] { SViewUtility.CacheDirectory, SViewUtility.DownloadDirectory, SViewUtility.HistoryDirectory, SViewUtility.DumpDirectory })
            {
                Assert.StartsWith(Path.Combine(documents, SViewUtility.WorkDirectory), folder);
                Assert.EndsWith(@"\", folder);
            }
            // UnzipSvp opens the first of these found in the package (extensions lower-cased); a
            // package inside a package is not one.
            foreach (string model in new[] { ".svl", ".svlx", ".obj", ".3ds", ".stl" })
                Assert.Contains(model, SViewUtility.SupportFileExtensions);
            Assert.DoesNotContain(".svp", SViewUtility.SupportFileExtensions);

            Assert.Equal(ImageFormat.Png, SViewUtility.GetImageFormat(@"c:\pics\2024-05-01 13-45-10.png"));
            Assert.Equal(ImageFormat.Jpeg, SViewUtility.GetImageFormat("view.JPG"));
            Assert.Equal(ImageFormat.Bmp, SViewUtility.GetImageFormat("view.bmp"));
            Assert.Equal(ImageFormat.Png, SViewUtility.GetImageFormat("operation"));
        }

        [Fact]
        public void AMissingFolderIsNeitherFolderNorFileAndListsNothing()
        {
            // The folder browser lists its folders through ExplorerHelper, internal to the frame.
            Type explorer = typeof(SViewUtility).Assembly.GetType("ElviLio.Frame.Helpers.ExplorerHelper", true);
            string missing = Path.Combine(Path.GetTempPath(), "explorer" + Guid.NewGuid().ToString("N"));
            Assert.Null(explorer.GetMethod("IsDir").Invoke(null, new object[] { missing }));
            Assert.Empty((System.Collections.IEnumerable)explorer.GetMethod("GetDirectoryChildrenItems").Invoke(null, new object[] { missing, true, true, true }));
            Assert.Equal(true, explorer.GetMethod("IsDir").Invoke(null, new object[] { Path.GetTempPath() }));
        }

        [Fact]
        public void HostConfigurationIsReadIntoItsSections()
        {
            SViewConfig config = JSONHelper.ParseFromJson<SViewConfig>(
                "{\"Render\":[{\"MsaaNum\":\"4\",\"IsUseLOD\":\"true\",\"AllowShowFPS\":\"false\"}]," +
                "\"Common\":[{\"ShowMode\":\"3\",\"keepLocalFile\":\"false\",\"AsynLoadMesh\":\"true\"}]," +
                "\"Layout\":[{\"MainMenu\":\"true\",\"ToolBar\":\"false\",\"LeftToolbarWith\":\"200\"}]}");
            Assert.Equal("4", config.render[0].MsaaNum);
            Assert.Equal("true", config.render[0].IsUseLOD);
            Assert.Equal("3", config.common[0].ShowMode);
            Assert.Equal("false", config.common[0].keepLocalFile);
            Assert.Equal("true", config.common[0].AsynLoadMesh);
            Assert.Equal("true", config.layout[0].MainMenu);
            Assert.Equal("false", config.layout[0].Toolbar);
            Assert.Equal("200", config.layout[0].LeftToolbarWith);
            // A section the host leaves out stays null (the frame then keeps its settings).
            Assert.Null(JSONHelper.ParseFromJson<SViewConfig>("{\"Common\":[]}").layout);

            // Without a Render list the host may give the render keys at the top level.
            RenderConfig flat = JSONHelper.ParseFromJson<RenderConfig>("{\"MsaaNum\":\"8\",\"GLES\":\"3\"}");
            Assert.Equal("8", flat.MsaaNum);
            Assert.Equal("3", flat.GLES);
        }
    }
}
