/*
 * Each test gets its own CloudServer, rooted in a fresh temporary folder, which the constructor
 * starts and Dispose stops, so no test sees another test's meetings or uploads. The Call helper
 * uses reflection to invoke static methods of the frame assembly's internal types by name. The
 * first three tests go through HTTP endpoints and these reflected utilities. The last test drives
 * the process-wide CTeamWorkCLIApi singleton and restores its macro manager in a finally block.
 * The "TeamWork" collection keeps these tests from running in parallel with others in that
 * collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using CloudService;
using ElviLio.Frame;
using ElviLio.SViewUser;
using Newtonsoft.Json.Linq;
using TeamWorkCLI;
using Xunit;

namespace ElviLio.Tests
{
    /// <summary>
    /// The meeting jobs that hold no WPF type: the history record's JSON (MeetingRecord, internal to
    /// SViewFrame, reached by reflection), the meeting service's endpoints parsed as the meeting
    /// code reads them, the model found by MD5 (MeetingUtility.GetFileMD5), and the opened model
    /// uploaded (MeetingUtility.UploadMeetingModel), handed on as a file macro and received by the
    /// joining side, who lacks it and downloads it. MeetingUserManager, the
    /// processor and the windows hold the frame (WPF) and are followed through the code.
    /// </summary>
    [Collection("TeamWork")]
    public class MeetingTests : IDisposable
    {
        /// <summary>
        /// The assembly is reached through a public type so that internal types such as
        /// MeetingRecord and MeetingUtility can then be looked up by their full names.
        /// </summary>
        private static readonly Assembly Frame = typeof(ElviLio.Frame.Meeting).Assembly;
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own GUID-named folder
        /// for the server's data.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "meeting" + Guid.NewGuid().ToString("N"));
        private readonly CloudServer server;

        public MeetingTests()
        {
            server = new CloudServer(dir);
            server.Start();
        }

        public void Dispose()
        {
            server.Dispose();
        }

        private static object Call(string type, string method, params object[] args)
        {
            // GetType with true throws when the name is not found, so a renamed type fails here
            // and not as a null reference; GetMethod looks up by name alone, and the null target
            // means only static methods can be called.
            return Frame.GetType(type, true).GetMethod(method).Invoke(null, args);
        }

        private static string FileMD5(string path)
        {
            return (string)Call("ElviLio.Frame.Conference.MeetingUtility", "GetFileMD5", path);
        }

        [Fact]
        public void HistoryRecordIsWrittenAndReadBackUnderItsOwnKeys()
        {
            ElviLio.Frame.Meeting meeting = new ElviLio.Frame.Meeting
            {
                info = new Info { meetingId = "42", theme = "Review", host = "Ann", attenders = new List<string> { "Ann", "Bob" }, starttime = "2026-12-13 10:00:00" },
                operations = new Operations { operation = new List<Operation> { new Operation { operatoror = "Ann", operate = "42_pump.svl_2026-12-13_10-01-02.png", operatetime = "2026-12-13 10:01:02" } } },
            };
            // The written JSON must use the key "operator" and not the field name operatoror,
            // which is what the following assert checks.
            string json = (string)Call("ElviLio.Frame.MeetingRecord", "ObjectToJson", meeting);
            Assert.Contains("\"operator\":\"Ann\"", json);

            // The '+' joins a nested type to its outer type in a reflection name; the generic
            // Deserialize is closed over Meeting before it is invoked.
            MethodInfo read = Frame.GetType("ElviLio.Frame.MeetingRecord+SerializerHelper", true).GetMethod("Deserialize").MakeGenericMethod(typeof(ElviLio.Frame.Meeting));
            ElviLio.Frame.Meeting back = (ElviLio.Frame.Meeting)read.Invoke(null, new object[] { json });
            Assert.Equal("Review", back.info.theme);
            Assert.Equal(new[] { "Ann", "Bob" }, back.info.attenders);
            Operation op = Assert.Single(back.operations.operation);
            Assert.Equal("Ann", op.operatoror);
            Assert.Equal("2026-12-13 10:01:02", op.operatetime);
        }

        [Fact]
        public void TimSignInAndGroupsAnswerAsTheMeetingCodeReadsThem()
        {
            // A sign-in without a user id makes the service issue one; "return" equal to "0" is
            // the success code that every endpoint here uses.
            JObject first = JObject.Parse(PostData.HttpGet(server.Url + "api/tim/login/usersig"));
            Assert.Equal("0", first["return"].ToString());
            string userId = first["userid"].ToString();
            Assert.False(string.IsNullOrEmpty(first["usersig"].ToString()));
            // A saved user id is kept by the service.
            Assert.Equal(userId, JObject.Parse(PostData.HttpGet(server.Url + "api/tim/login/usersig?userid=" + userId))["userid"].ToString());

            JObject created = JObject.Parse(PostData.HttpPost(server.Url + "api/tim/group/create", "name=Review&userid=" + userId + "&host=Ann"));
            string groupId = created["groupid"].ToString();
            TimConfList list = JSONHelper.ParseFromJson<TimConfList>(PostData.HttpGet(server.Url + "api/tim/group/list"));
            TimConf group = Assert.Single(list.TimConfs);
            // A new group reports state "0"; after meeting/close the same group reports "1", as
            // checked further down.
            Assert.Equal(new[] { groupId, "Review", "Ann", userId, "0" }, new[] { group.id, group.name, group.host, group.userid, group.state });

            // The host registers the meeting, a member enters and leaves, the host closes it.
            string meeting = "meetingid=" + groupId;
            Assert.Equal("0", JObject.Parse(PostData.HttpPost(server.Url + "meeting/create", meeting + "&title=Review&presenter=Ann&password="))["return"].ToString());
            Assert.Equal("0", JObject.Parse(PostData.HttpPost(server.Url + "meeting/enter", meeting + "&name=Bob&deviceid=AA:BB"))["return"].ToString());
            Assert.Equal("0", JObject.Parse(PostData.HttpPost(server.Url + "meeting/out", meeting + "&deviceid=AA:BB"))["return"].ToString());
            // The device already left, so a second leave is refused with "1".
            Assert.Equal("1", JObject.Parse(PostData.HttpPost(server.Url + "meeting/out", meeting + "&deviceid=AA:BB"))["return"].ToString());
            Assert.Equal("0", JObject.Parse(PostData.HttpPost(server.Url + "meeting/close", meeting))["return"].ToString());
            Assert.Equal("1", JSONHelper.ParseFromJson<TimConfList>(PostData.HttpGet(server.Url + "api/tim/group/list")).TimConfs[0].state);
            // A closed meeting refuses any new entry.
            Assert.Equal("1", JObject.Parse(PostData.HttpPost(server.Url + "meeting/enter", meeting + "&name=Bob&deviceid=AA:BB"))["return"].ToString());
        }

        [Fact]
        public void ModelTheHostOpensIsUploadedAndReachesTheAttendeeWhoLacksIt()
        {
            // The signed-in host (WeChatForm's sign-in) registers the meeting (AddConfInfoToServer)
            // and opens a model in it: CreateCofUploadModel uploads it, then records the file macro.
            string onlineId = JObject.Parse(PostData.HttpPost(server.Url + "user/login", "type=wechat&code=ann&device_type=PC&device_id=AA:BB"))["online_id"].ToString();
            // Meeting 7 must exist before the upload can attach a model to it, so it is registered
            // first.
            PostData.HttpPost(server.Url + "meeting/create", "meetingid=7&title=Review&presenter=Ann&password=");
            byte[] model = { 5, 4, 3, 2, 1, 0 };
            string local = Path.Combine(dir, "pump.svl");
            File.WriteAllBytes(local, model);
            string md5 = FileMD5(local);
            // The digest is the file's MD5 written as 32 lowercase hex characters, compared with a
            // fixed expected value.
            Assert.Equal("da070caf98ba9f41423e278a6fff3f52", md5);
            // A path that is a URL yields an empty string and not a digest.
            Assert.Equal("", FileMD5("http://host/pump.svl"));
            Call("ElviLio.Frame.Conference.MeetingUtility", "UploadMeetingModel", server.Url, onlineId, "7", local, md5);
            // The macro carries only the file name and the digest, never the bytes; the joining
            // side needs the service to get the content.
            CLIFileMacro macro = CLIFileMacro.CreateOpen(Path.GetFileName(local), md5);

            // The attendee, without the file, asks the meeting service for it (MeetingUserManager.OpenFileCB).
            JObject info = JObject.Parse(PostData.HttpPost(server.Url + "meeting/info", "meetingid=7"));
            Assert.Equal("0", info["return"].ToString());
            // The copy goes to a separate folder under the macro's file name, so the comparisons
            // below read the downloaded copy and not the source file.
            string downloaded = Path.Combine(Directory.CreateDirectory(Path.Combine(dir, "download")).FullName, macro.GetFileName());
            using (WebClient client = new WebClient())
            {
                client.DownloadFile(server.Url + "meeting/download?modelid=" + info["meeting"]["modelid"] + "&type=0", downloaded);
            }
            Assert.Equal(model, File.ReadAllBytes(downloaded));
            // The joining side can trust the download when its digest matches the one carried by
            // the macro.
            Assert.Equal(macro.GetFileMD5(), FileMD5(downloaded));
            // Meeting 8 has not been registered yet, so the info request fails with "1".
            Assert.Equal("1", JObject.Parse(PostData.HttpPost(server.Url + "meeting/info", "meetingid=8"))["return"].ToString());

            // A model the service holds already passes the reference check alone and becomes the next
            // meeting's model.
            PostData.HttpPost(server.Url + "meeting/create", "meetingid=8&title=Next&presenter=Ann&password=");
            Call("ElviLio.Frame.Conference.MeetingUtility", "UploadMeetingModel", server.Url, onlineId, "8", local, md5);
            // The model id the service reports is the file's MD5, so a second meeting that uses
            // the same file shares that model.
            Assert.Equal(md5, JObject.Parse(PostData.HttpPost(server.Url + "meeting/info", "meetingid=8"))["meeting"]["modelid"].ToString());
        }

        [Fact]
        public void OpenedModelRecordedByTheHostReachesTheJoiningSideThroughTheReceiveCallback()
        {
            // This is a process-wide singleton, so whatever this test leaves recorded or queued
            // would carry into later tests; the finally block clears it.
            CTeamWorkCLIApi api = CTeamWorkCLIApi.GetInstance();
            api.SetIsUseTim(false);
            api.Init();
            CLICMacrosManager manager = api.GetMacroManager();
            List<CLICMacro> received = new List<CLICMacro>();
            // Each raw macro that reaches the callback is rebuilt as its typed macro class, so the
            // test can check its fields.
            CLIReceiveMacroCB receive = (op, p, u) => received.Add(CLICMacroFactory.CreateByCMacro(p));
            api.GetNotifyCB().AddReceiveMacroCB(receive);
            try
            {
                Assert.Equal(0, api.NewConference("Review", "", "Ann"));
                manager.Record(CLIFileMacro.CreateOpen("pump.svl", "0123456789abcdef0123456789abcdef"));
                // SendMacros returns how many recorded macros it sent: here the one file macro.
                Assert.Equal(1, manager.SendMacros());
                string id = api.GetConferenceObject().GetConferenceID();
                api.LeaveConference();
                manager.SetRecord(false); // as MeetingFunctionInit.LeaveMeeting does

                // Whoever joins later gets the meeting's model first, and records from the start too.
                Assert.Equal(0, api.JoinInConference(id, "", "Bob"));
                Assert.True(manager.IsRecord());
                // Joining queues the meeting's earlier macros without running them; Excute then
                // runs them, and that invokes the receive callback.
                Assert.True(manager.ReceiveCount() > 0);
                manager.Excute();
                CLIFileMacro file = Assert.IsType<CLIFileMacro>(Assert.Single(received));
                Assert.Equal("Open", file.GetOperation());
                Assert.Equal("pump.svl", file.GetFileName());
                Assert.Equal("0123456789abcdef0123456789abcdef", file.GetFileMD5());
                api.LeaveConference();
                api.CloseSpecifiedConference(id);
            }
            finally
            {
                // Sent and received queues are cleared, recording is turned off and the callback
                // is removed, so later users of the singleton do not add to this test's list.
                manager.ClearSend();
                manager.ClearReceive();
                manager.SetRecord(false);
                api.GetNotifyCB().RemoveReceiveMacroCB(receive);
            }
        }
    }
}
