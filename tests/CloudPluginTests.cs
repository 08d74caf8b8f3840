/*
 * Tests for the cloud plug-in's address helper and its JSON reply types, run against a local HTTP
 * server that is started for each test in a fresh temp folder. The constructor points the user
 * settings file into that folder. Each test therefore starts with no stored settings, and
 * UrlHelper falls back to its built-in addresses until servicePath or modelPreviewUrl is written.
 * The share test drives a whole flow through the server: register, log in, upload a file, add a
 * share, then parse the share feed.
 */
extern alias cloud;

using System;
using System.IO;
using System.Linq;
using CloudService;
using ElviLio.SViewUser;
using Xunit;
using UrlHelper = cloud::ElviLio.Cloud.Utils.UrlHelper;

namespace ElviLio.Tests
{
    /// <summary>
    /// The cloud plug-in (002) as far as Mono can load it: UrlHelper's addresses, read from
    /// SViewUserParameter with the written ones as defaults, and the JSON types that came from its
    /// JsonSchema, parsed from the cloud-service stand-in's answers. Its window and command (WPF)
    /// are followed through the code.
    /// </summary>
    public class CloudPluginTests : IDisposable
    {
        /// <summary>
        /// A unique folder per test instance, so repeated or parallel runs never share server data
        /// or a settings file.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "CloudPluginTests_" + Guid.NewGuid().ToString("N"));
        private readonly CloudServer server;

        public CloudPluginTests()
        {
            Directory.CreateDirectory(dir);
            // The server keeps its data in a subfolder of the test folder and is started before
            // any test body runs.
            server = new CloudServer(Path.Combine(dir, "cloud"));
            server.Start();
            // ConfigPath is redirected before any setting is read or written, so the tests never
            // touch the real user settings.
            SViewUserParameter.ConfigPath = Path.Combine(dir, "SViewUser.config");
        }

        public void Dispose()
        {
            server.Dispose();
            // The recursive delete removes the server's files and the settings file together,
            // after the server has been disposed.
            Directory.Delete(dir, true);
        }

        [Fact]
        public void UrlHelper_ServicePathAndModelUrl_AreTheSettings_TheWrittenOnesByDefault()
        {
            // With no stored setting, both helpers return their built-in addresses.
            Assert.Equal("http://service.models.example/v5/service/", UrlHelper.GetServicePath());
            Assert.Equal("http://www.models.example/model/preview/7", UrlHelper.GetModelDownlaodUrl("7"));

            // After the settings are written, the same calls return them; modelPreviewUrl is a
            // format string whose {0} takes the id, so "7" gives model/preview/7 under the
            // server's address.
            SViewUserParameter.UpdateSettingString("servicePath", server.Url + "v5/service/");
            SViewUserParameter.UpdateSettingString("modelPreviewUrl", server.Url + "model/preview/{0}");
            Assert.Equal(server.Url + "v5/service/", UrlHelper.GetServicePath());
            Assert.Equal(server.Url + "model/preview/7", UrlHelper.GetModelDownlaodUrl("7"));
        }

        [Fact]
        public void ShareFeed_ParsedIntoUserSharesModel_AndItsModelServed()
        {
            SViewUserParameter.UpdateSettingString("servicePath", server.Url + "v5/service/");
            string service = UrlHelper.GetServicePath();
            // A ResponseFlag of "0" marks success, and registration has to succeed before login
            // with the same credentials.
            Assert.Equal("0", JSONHelper.ParseFromJson<RegisterJson>(PostData.HttpPost(service + "user/reg", "email=ann@example.org&password=pw")).ResponseFlag);
            LoginJson login = JSONHelper.ParseFromJson<LoginJson>(PostData.HttpPost(service + "user/login", "type=email&email=ann@example.org&password=pw"));
            Assert.Equal("0", login.ResponseFlag);

            string model = Path.Combine(dir, "part.stl");
            File.WriteAllText(model, "solid part\nendsolid part\n");
            HttpUploader http = new HttpUploader();
            // The upload is tied to the logged-in user through the onlineid from the login reply.
            http.SetFieldValue("online_id", login.onlineid);
            http.SetFile("modelfile", model);
            string result;
            Assert.True(http.Upload(service + "userspace/files/upload", out result));
            SpaceUploadExist uploaded = JSONHelper.ParseFromJson<SpaceUploadExist>(result);
            // The share names the uploaded file by the UserFileId from the upload reply; the reply
            // to this request is not checked.
            PostData.HttpPost(service + "userspace/shares/add", string.Format("online_id={0}&user_file_id={1}&share_type=0&title=t&share_desc=d", login.onlineid, uploaded.UserFileId));

            // ShareTimelineWindow's request and parse
            UserSharesModel shares = JSONHelper.ParseFromJson<UserSharesModel>(PostData.HttpPost(service + "userspace/shares", "target_user_id=all&limit=10"));
            Assert.Equal("0", shares.ResponseFlag);
            // Single also asserts that the feed holds exactly one share, the one just added.
            ShareResources share = shares.shareResources.Single();
            // The share's file_md5 equals the ModelId from the upload reply.
            Assert.Equal(new[] { "part.stl", "t", "d", uploaded.ModelId }, new[] { share.file_name, share.title, share.desc, share.file_md5 });
            // The file of a few bytes shows as 0.00M.
            Assert.Equal("0.00M", share.sizeStr);
            // With no likes and no comments, likeStr is empty and comments is an empty list, not
            // null.
            Assert.Equal("", share.likeStr);
            Assert.Empty(share.comments);
        }
    }
}
