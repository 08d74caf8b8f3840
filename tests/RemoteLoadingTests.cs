using System;
using System.IO;
using System.Net;
using ElviLio.Base.Loader;
using CloudService;
using Xunit;

namespace ElviLio.Tests
{
    /// <summary>
    /// Remote loading (OcxHelper.OpenRemote/OpenUrlFile → CommucatorManager → Commucator): the
    /// request a communicator makes, against the cloud-service stand-in serving the remote models.
    /// Opening the received model needs the view control (WPF) and is followed through the code.
    /// </summary>
    public class RemoteLoadingTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "remote" + Guid.NewGuid().ToString("N"));
        private readonly CloudServer server;

        public RemoteLoadingTests()
        {
            server = new CloudServer(dir);
            server.Start();
            Directory.CreateDirectory(Path.Combine(dir, "remote"));
            File.WriteAllBytes(Path.Combine(dir, "remote", "pump.svl"), new byte[] { 1, 2, 3, 250 });
        }

        public void Dispose()
        {
            server.Dispose();
        }

        [Fact]
        public void ModelIsAskedOfTheServerByProjectFileAndAssembly()
        {
            Commucator.ServerAddres = server.Url.TrimEnd('/');
            var commucator = new Commucator(null, new PlatformInfo { projectCode = "CAK", fileName = "pump.svl", assebmlyName = "Shaft" });

            Assert.Equal(new byte[] { 1, 2, 3, 250 }, commucator.Receive());
            Assert.Equal(server.Url + "remote/model?project=CAK&file=pump.svl&assembly=Shaft", commucator.GetUrl());

            // A model the server does not hold fails the load.
            var missing = new Commucator(null, new PlatformInfo { fileName = "none.svl", assebmlyName = "*" });
            Assert.Throws<WebException>(() => missing.Receive());
        }

        [Fact]
        public void UrlFileSendsItsParametersByGetOrPost()
        {
            string url = server.Url + "remote/model";
            var get = new Commucator(null, new PlatformInfo { urlPath = url, parameters = "file=pump.svl", bGet = true });
            Assert.Equal(url + "?file=pump.svl", get.GetUrl());
            Assert.Equal(4, get.Receive().Length);

            var post = new Commucator(null, new PlatformInfo { urlPath = url, parameters = "file=pump.svl", bGet = false });
            Assert.Equal(url, post.GetUrl());
            Assert.Equal(4, post.Receive().Length);
        }
    }
}
