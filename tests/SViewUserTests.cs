/*
 * Exercises the SViewUser client's account, cloud-space, sharing, conversion, URL-table,
 * recent-file and settings code against a CloudServer started inside each test instance. xUnit
 * builds a new instance for every test, so each test gets its own temporary folder, server and
 * config file, and Dispose stops the server before deleting that folder. The constructor must set
 * ConfigPath before writing any setting and call UrlHelper.Init after the paths are written,
 * because the URL table is built from them. SignIn and Upload hold the shared steps: register, log
 * in for an online id, then send models under that id.
 */
using System;
using System.IO;
using System.Linq;
using CloudService;
using ElviLio.SViewUser;
using ElviLio.SViewUser.Utils;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ElviLio.Tests
{
    /// <summary>
    /// The account and cloud-space jobs of SViewUser, called as its windows call them (PostData,
    /// JSONHelper, HttpUploader, UrlHelper's table), against the cloud-service stand-in started on a
    /// free port of this machine; the service addresses are pointed at it through SViewUserParameter.
    /// </summary>
    public class SViewUserTests : IDisposable
    {
        /// <summary>
        /// Unique per instance, so tests never share a folder; the server keeps its data in the
        /// "cloud" subfolder and the settings file sits beside it.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "SViewUserTests_" + Guid.NewGuid().ToString("N"));
        private readonly CloudServer server;

        public SViewUserTests()
        {
            Directory.CreateDirectory(dir);
            server = new CloudServer(Path.Combine(dir, "cloud"));
            server.Start();
            // Set before any UpdateSettingString so the values written below go to this temporary
            // file, which Parameters_SavedAndReadBack_NullRemoves later reads back.
            SViewUserParameter.ConfigPath = Path.Combine(dir, "SViewUser.config");
            // Portal and model hub paths lose the trailing slash because callers append
            // "/service/..." or "/v5/..."; the service path keeps it because callers append routes
            // such as "user/getinfo" with no leading slash.
            SViewUserParameter.UpdateSettingString("portalPath", server.Url.TrimEnd('/'));
            SViewUserParameter.UpdateSettingString("servicePath", server.Url);
            SViewUserParameter.UpdateSettingString("modelhubPath", server.Url.TrimEnd('/'));
            // Built after the paths are set, since the table is read from them;
            // UrlTable_FollowsProductType_AndSettings switches the product type, and this call
            // puts App mode back at the start of every test.
            UrlHelper.Init(ProductType.HybirdWebEmbedApp);
        }

        public void Dispose()
        {
            // The server is stopped before the folder holding its data is deleted.
            server.Dispose();
            Directory.Delete(dir, true);
        }

        // Registers by e-mail and signs in as UserLoginWindow.Login does in App mode.
        private LoginJson SignIn(string email, string password, bool register = true)
        {
            // Pass false to sign in to an account registered earlier, as the wrong-password case
            // does.
            if (register)
            {
                string reg = PostData.HttpPost(UrlHelper.GetUrl(UrlEnum.Service_User_Reg), string.Format("type=email&usertype=1&email={0}&password={1}", email, password));
                // ResponseFlag "0" means success in these replies; a failed registration stops the
                // test here rather than at the login.
                Assert.Equal("0", JSONHelper.ParseFromJson<RegisterJson>(reg).ResponseFlag);
            }
            // The email-login format from the URL table takes four values in order: email,
            // password, this machine's MAC address and the locale.
            string ps = string.Format(UrlHelper.GetUrl(UrlEnum.Service_User_Login_ParmeterFormat_Email), email, password, Computer.Instance().MacAddress, "en_US");
            return JSONHelper.ParseFromJson<LoginJson>(PostData.HttpPost(UrlHelper.GetUrl(UrlEnum.Service_User_Login), ps));
        }

        [Fact]
        public void SignIn_GoodAccount_GivesSession_WrongPassword_IsRefused()
        {
            LoginJson good = SignIn("ann@example.org", "secret");
            Assert.Equal("0", good.ResponseFlag);
            Assert.False(string.IsNullOrEmpty(good.onlineid));
            Assert.Equal("ann@example.org", good.UserInfo.nickname);
            // The user id the sign-in keeps (LoginUserGlobal.UserId) is the one the session belongs to.
            GetInfoJson info = JSONHelper.ParseFromJson<GetInfoJson>(PostData.HttpPost(UserUtility.GetServicePath() + "user/getinfo", "online_id=" + good.onlineid));
            Assert.False(string.IsNullOrEmpty(good.userid));
            // getinfo maps the online id back to a user id, which must equal the userid the login
            // reply gave.
            Assert.Equal(info.user_id, good.userid);

            // Same account with a wrong password: the refusal has flag "1", no online id and a
            // failure message.
            LoginJson wrong = SignIn("ann@example.org", "guess", false);
            Assert.Equal("1", wrong.ResponseFlag);
            Assert.Null(wrong.onlineid);
            Assert.False(string.IsNullOrEmpty(wrong.FailureMsg));
        }

        [Fact]
        public void UserInfo_Quota_And_SpaceList_AreParsed()
        {
            LoginJson login = SignIn("bob@example.org", "pw");
            // The info format takes the online id, an empty second value and the locale, and is
            // appended to the info URL as a GET query.
            string ps = string.Format(UrlHelper.GetUrl(UrlEnum.Service_User_Login_ParmeterFormat_Info), login.onlineid, "", "en_US");
            UserInfoJson info = JSONHelper.ParseFromJson<UserInfoJson>(PostData.HttpGet(UrlHelper.GetUrl(UrlEnum.Service_User_Login_Info) + ps));
            Assert.Equal("0", info.ResponseFlag);
            // A freshly registered account is not VIP.
            Assert.Equal("0", info.UserInfo.vip);

            // UserMainWindow.WebViews_UpdateUserInfo's quota request.
            JObject quota = JObject.Parse(PostData.HttpGet($"{UserUtility.GetPortalPath()}/service/user/getUserInfo/{login.onlineid}"));
            Assert.Equal("0", quota["code"].ToString());
            // Nothing has been uploaded yet, so used space is zero.
            Assert.Equal("0", quota["user"]["usedspacesize"].ToString());

            // MineSpaceView's list request. Its JSON types (SpaceFilesJson, SpaceFoldersJson) hold a
            // WPF image, which Mono cannot load, so the reply is read by the names they declare.
            JObject space = JObject.Parse(PostData.HttpPost(UserUtility.GetServicePath() + "userspace/files", string.Format("onlineid={0}&parentfolderid={1}", login.onlineid, "0")));
            Assert.Equal("0", space["return"].ToString());
            Assert.Empty(space["files"]);
            Assert.Empty(space["folders"]);

            // An online id that no session holds gets "return" 1 instead of an empty list.
            JObject refused = JObject.Parse(PostData.HttpPost(UserUtility.GetServicePath() + "userspace/files", "onlineid=nobody&parentfolderid=0"));
            Assert.Equal("1", refused["return"].ToString());
        }

        [Fact]
        public void Upload_ThroughHttpUploader_StoresModelOnce()
        {
            LoginJson login = SignIn("cy@example.org", "pw");
            string model = Path.Combine(dir, "part.stl");
            File.WriteAllText(model, "solid part\nendsolid part\n");
            // The MD5 identifies the model on the server: the reference check, the upload and the
            // stored file name all use it.
            string md5 = FilesHelper.GetFileMD5(model);

            // ShareModelWindow.shareButton_Click: the reference check, then the upload.
            HttpUploader http = new HttpUploader();
            // HttpUploader keeps every field set until Clear, so these three are also sent with
            // the upload below.
            http.SetFieldValue("online_id", login.onlineid);
            http.SetFieldValue("file_md5sum", md5);
            http.SetFieldValue("name", "part.stl");
            string result;
            Assert.True(http.Upload(UserUtility.GetServicePath() + "userspace/files/reference", out result));
            // 1001 is the reply for an MD5 the server does not hold yet; compare the "0" with a
            // model id once a second user's file matches.
            Assert.Equal("1001", JSONHelper.ParseFromJson<UploadReference>(result).ResponseFlag);

            http.SetFile("modelfile", model);
            // Folder id 0 is the root, the same parent the listings ask for.
            http.SetFieldValue("folder_id", "0");
            // Upload returning true means the request got an answer; the service's verdict is the
            // reply's ResponseFlag, as the refused upload at the end shows.
            Assert.True(http.Upload(UserUtility.GetServicePath() + "userspace/files/upload", out result));
            SpaceUploadExist uploaded = JSONHelper.ParseFromJson<SpaceUploadExist>(result);
            Assert.Equal("0", uploaded.ResponseFlag);
            Assert.Equal(md5, uploaded.ModelId);
            // The server stores the upload under cloud/files/<MD5>, byte for byte.
            Assert.Equal(File.ReadAllBytes(model), File.ReadAllBytes(Path.Combine(dir, "cloud", "files", md5)));
            // This listing takes online_id and parent_folder_id, while userspace/files in the
            // other test takes onlineid and parentfolderid.
            JObject space = JObject.Parse(PostData.HttpPost(UserUtility.GetServicePath() + "userspace/folders", string.Format("online_id={0}&parent_folder_id={1}", login.onlineid, "0")));
            JToken listed = space["files"].Single();
            Assert.Equal(uploaded.UserFileId, listed["userfileid"].ToString());
            Assert.Equal("part.stl", listed["filename"].ToString());
            Assert.Equal(md5, listed["filemd5"].ToString());
            // filesize is the byte length as a string: 11 bytes for "solid part\n" plus 14 for
            // "endsolid part\n" gives 25.
            Assert.Equal(new FileInfo(model).Length.ToString(), listed["filesize"].ToString());

            // A second user holding the same model is not asked for the file again.
            LoginJson other = SignIn("dee@example.org", "pw");
            // Clear drops the first round's fields and file, so the second user's request carries
            // only what follows.
            http.Clear();
            http.SetFieldValue("online_id", other.onlineid);
            http.SetFieldValue("file_md5sum", md5);
            http.SetFieldValue("file_name", "copy.stl");
            Assert.True(http.Upload(UserUtility.GetServicePath() + "userspace/files/reference", out result));
            UploadReference reference = JSONHelper.ParseFromJson<UploadReference>(result);
            Assert.Equal("0", reference.ResponseFlag);
            // The second user's reference resolves to the stored model by MD5 alone, with no file
            // attached.
            Assert.Equal(md5, reference.model_id);

            // A changed file under the old MD5 is refused.
            http.Clear();
            // After appending, the bytes sent no longer hash to the file_md5sum given, and the
            // reply flag is "1".
            File.AppendAllText(model, "more");
            http.SetFieldValue("online_id", login.onlineid);
            http.SetFieldValue("file_md5sum", md5);
            http.SetFile("modelfile", model);
            Assert.True(http.Upload(UserUtility.GetServicePath() + "userspace/files/upload", out result));
            Assert.Equal("1", JSONHelper.ParseFromJson<SpaceUploadExist>(result).ResponseFlag);
        }

        // Uploads a model into the user's space as UpLoadModelWindow does; returns its user file id.
        private string Upload(string onlineId, string name, string text)
        {
            // Each call writes its own file under dir; different text gives a different MD5, so
            // the two models in the shares test are stored apart.
            string model = Path.Combine(dir, name);
            File.WriteAllText(model, text);
            HttpUploader http = new HttpUploader();
            http.SetFieldValue("online_id", onlineId);
            http.SetFieldValue("file_md5sum", FilesHelper.GetFileMD5(model));
            http.SetFile("modelfile", model);
            string result;
            Assert.True(http.Upload(UserUtility.GetServicePath() + "userspace/files/upload", out result));
            // The user file id returned is what shares/add and convert/task/add take as
            // user_file_id and userfileid.
            return JSONHelper.ParseFromJson<SpaceUploadExist>(result).UserFileId;
        }

        [Fact]
        public void Shares_Conversions_AndModelList_AreParsedAsTheWindowsReadThem()
        {
            LoginJson login = SignIn("gus@example.org", "pw");
            string first = Upload(login.onlineid, "a.stl", "solid a\nendsolid a\n");
            string second = Upload(login.onlineid, "b.stl", "solid b\nendsolid b\n");

            // ShareModelWindow.ShareModel, twice.
            foreach (string id in new[] { first, second })
            {
                // share_type 0 and folder 0; the title is made distinct per file by prefixing its
                // id.
                string args = string.Format("online_id={0}&share_type={1}&user_file_id={2}&folder_id={3}&title={4}&share_desc={5}", login.onlineid, "0", id, "0", "t" + id, "d");
                Assert.Equal("0", JSONHelper.ParseFromJson<UploadConferenceInfoJson>(PostData.HttpPost(UserUtility.GetServicePath() + "userspace/shares/add", args)).ResponseFlag);
            }

            // ShareLists: the newest first, then the page below a share number ("sn_max " as sent).
            UserSharesModel shares = JSONHelper.ParseFromJson<UserSharesModel>(PostData.HttpPost(UserUtility.GetModelhubPath() + "/v5/service/share/list", "targetuserid=all&limit=5"));
            // Newest first: b.stl was shared last, so it heads the list; the nickname is the
            // registering email, as in the login test.
            Assert.Equal(new[] { "b.stl", "a.stl" }, shares.shareResources.Select(r => r.file_name));
            Assert.Equal("gus@example.org", shares.shareResources[0].user_nickname);
            string sn = shares.shareResources[0].sn;
            // Passing the top share's sn as sn_max returns only older shares, here a.stl alone.
            UserSharesModel below = JSONHelper.ParseFromJson<UserSharesModel>(PostData.HttpPost(UserUtility.GetModelhubPath() + "/v5/service/share/list", string.Format("targetuserid=all&limit={0}&sn_max ={1}", 5, sn)));
            Assert.Equal("a.stl", below.shareResources.Single().file_name);

            // MineSpaceView.AddConvertClick, then MineConvert's two lists.
            Assert.Equal("0", JObject.Parse(PostData.HttpPost(UserUtility.GetServicePath() + "convert/task/add", string.Format("onlineid={0}&userfileid={1}", login.onlineid, first)))["return"].ToString());
            // The added task already shows in the converted list while the pending list
            // (convert/task/list) is empty, so this server finishes a conversion at once.
            UserSpaceConvertJson converted = JSONHelper.ParseFromJson<UserSpaceConvertJson>(PostData.HttpPost(UserUtility.GetServicePath() + "convert/task/converted", "onlineid=" + login.onlineid));
            Assert.Equal("a.stl", converted.rows.Single().filename);
            Assert.Empty(JSONHelper.ParseFromJson<UserSpaceConvertJson>(PostData.HttpPost(UserUtility.GetServicePath() + "convert/task/list", "onlineid=" + login.onlineid)).rows);

            // CloudModelLibrary: the model library a page at a time.
            var page = JSONHelper.ParseFromJson<System.Collections.Generic.List<WebModelInfo>>(PostData.HttpPost(UserUtility.GetModelhubPath() + "/service/models", "pagenum=1&pageRecorders=1"));
            Assert.Equal("b.stl", page.Single().Name);
            page = JSONHelper.ParseFromJson<System.Collections.Generic.List<WebModelInfo>>(PostData.HttpPost(UserUtility.GetModelhubPath() + "/service/models", "pagenum=2&pageRecorders=1"));
            Assert.Equal("a.stl", page.Single().Name);
        }

        [Fact]
        public void UrlTable_FollowsProductType_AndSettings()
        {
            UrlHelper.Init(ProductType.HybirdWebEmbedApp);
            Assert.Equal(ProductType.HybirdWebEmbedApp, UrlHelper.CurType);
            // server.Url ends in a slash, so App-mode entries are the service path followed by a
            // relative route.
            Assert.Equal(server.Url + "service/user/login", UrlHelper.GetUrl(UrlEnum.Service_User_Login));
            // URL_Mine_MySpace is a format string with the online id as {0}.
            Assert.Equal(server.Url + "windows/myspace?onlineid=7", string.Format(UrlHelper.GetUrl(UrlEnum.URL_Mine_MySpace), "7"));

            // Set before Init, which reads it; the value has no trailing slash, yet the table
            // yields "/7.1/user/login" after it.
            SViewUserParameter.UpdateSettingString("enterpriseServicePath", "http://127.0.0.1:1");
            UrlHelper.Init(ProductType.HybirdWebEmbedEnterprise);
            Assert.Equal(ProductType.HybirdWebEmbedEnterprise, UrlHelper.CurType);
            Assert.Equal("http://127.0.0.1:1/7.1/user/login", UrlHelper.GetUrl(UrlEnum.Service_User_Login));
            // The custom-login format fills name, password, device id and login IP, with the
            // device type and custom type fixed in the string.
            Assert.Equal("name=a&password=b&deviceid=c&devicetype=Windows&customtype=3&loginip=d",
                string.Format(UrlHelper.GetUrl(UrlEnum.Service_User_Login_ParmeterFormat_Custom), "a", "b", "c", "d"));
        }

        [Fact]
        public void RecentFiles_AddSearchDeleteClear_AndReloadPerUser()
        {
            // Set before the singleton is fetched and before OnUserLogin loads, so lists are read
            // and written under this test's folder.
            RecentOpenManager.DataDirectory = dir;
            // Recent lists are kept per nickname; OnUserLogin loads the list of the user set here.
            LoginUserGlobal.UserInfo = new UserEnt { nickname = "eve" };
            RecentOpenManager manager = RecentOpenManager.GetRecentOpenManager();
            manager.OnUserLogin();
            int refreshed = 0;
            // Counts RefreshDelegate calls: three adds, one delete and one clear give the 5
            // asserted below; the rename and SaveRecentInfo raise none.
            RecentOpenManager.RefreshHandler onRefresh = () => refreshed++;
            manager.RefreshDelegate += onRefresh;
            try
            {
                manager.AddRecentInfo(@"C:\models\Gear.stl", "Gear");
                manager.AddRecentInfo(@"C:\models\Housing.svlx", "Housing");
                // Same path as the first entry apart from case: it replaces that entry instead of
                // adding a third and goes to the front, so the list reads Gear box, Housing.
                manager.AddRecentInfo(@"C:\models\gear.STL", "Gear box");
                Assert.Equal(new[] { "Gear box", "Housing" }, manager.GetData().Select(m => m.Name));
                // Name search ignores case: "GEAR" finds Gear box and not Housing.
                Assert.Equal("Gear box", manager.GetDataByName("GEAR").Single().Name);

                manager.Delete(manager.GetDataByName("housing").Single());
                // Changes the entry in place through the list GetData returns; SaveRecentInfo then
                // writes it for this nickname.
                manager.GetData()[0].name = "Renamed";
                manager.SaveRecentInfo();
                manager.Clear();
                Assert.Empty(manager.GetData());
                Assert.Equal(5, refreshed);

                // Reloading brings back the saved entry, so Clear emptied the list in memory
                // without overwriting what was saved.
                manager.OnUserLogin();
                Assert.Equal("Renamed", manager.GetData().Single().Name);
                LoginUserGlobal.UserInfo = new UserEnt { nickname = "frank" };
                // A different nickname has its own list, empty here.
                manager.OnUserLogin();
                Assert.Empty(manager.GetData());
            }
            finally
            {
                // The manager and LoginUserGlobal are shared statics, so the handler and user are
                // removed even when an assertion fails.
                manager.RefreshDelegate -= onRefresh;
                LoginUserGlobal.UserInfo = null;
            }
        }

        [Fact]
        public void Parameters_SavedAndReadBack_NullRemoves()
        {
            SViewUserParameter.UpdateSettingString("isVIP", "1");
            SViewUserParameter.UpdateSettingString("nickName", "ann");
            // A null value removes the key rather than storing an empty one.
            SViewUserParameter.UpdateSettingString("nickName", null);

            // Assigning the path to itself and then calling Load makes the checks below read the
            // settings from the file.
            SViewUserParameter.ConfigPath = SViewUserParameter.ConfigPath;
            SViewUserParameter.Load();
            Assert.Equal("1", SViewUserParameter.GetSettingString("isVIP"));
            Assert.Null(SViewUserParameter.GetSettingString("nickName"));
            // With the key gone, the second argument comes back as the default.
            Assert.Equal("fallback", SViewUserParameter.GetSettingString("nickName", "fallback"));
        }
    }
}
