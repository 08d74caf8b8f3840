// Stand-in for the cloud services (see CloudServer.cs): the meeting service. TIM sign-in is plain
// (a user id is handed out once and its signature is a fresh token, not a TIM signature); TIM groups
// and the meetings the hosts register (members by device id) are kept. A meeting's model is a stored
// model (files/, by MD5), the one the host last uploaded to its space for the meeting (Space.cs).
using System;
using System.Collections.Generic;
using System.IO;

namespace CloudService
{
    internal class Meeting
    {
        private readonly CloudServer server;

        public Meeting(CloudServer server)
        {
            this.server = server;
        }

        private State State { get { return server.State; } }

        public void Register()
        {
            server.Map("api/tim/login/usersig", UserSig);
            server.Map("api/tim/group/create", CreateGroup);
            server.Map("api/tim/group/list", ListGroups);
            server.Map("meeting/create", Create);
            server.Map("meeting/close", Close);
            server.Map("meeting/enter", Enter);
            server.Map("meeting/out", Out);
            server.Map("meeting/info", Info);
            server.Map("meeting/download", Download);
        }

        private object UserSig(Request request)
        {
            string userId = request.Get("userid");
            if (string.IsNullOrEmpty(userId))
            {
                userId = "tim" + (State.NextId++);
            }
            Dictionary<string, object> reply = Account.Reply("0", "");
            reply["userid"] = userId;
            reply["usersig"] = Guid.NewGuid().ToString("N");
            return reply;
        }

        private object CreateGroup(Request request)
        {
            string name = request.Get("name");
            if (string.IsNullOrEmpty(name))
            {
                return Account.Reply("1", "meeting name missing");
            }
            TimGroupRecord group = new TimGroupRecord
            {
                Id = "group" + (State.NextId++),
                UserId = request.Get("userid") ?? "",
                Host = request.Get("host") ?? "",
                Name = name,
                CreateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
            };
            State.TimGroups.Add(group);
            Dictionary<string, object> reply = Account.Reply("0", "");
            reply["groupid"] = group.Id;
            return reply;
        }

        private object ListGroups(Request request)
        {
            List<Dictionary<string, string>> groups = new List<Dictionary<string, string>>();
            foreach (TimGroupRecord g in State.TimGroups)
            {
                groups.Add(new Dictionary<string, string>
                {
                    { "id", g.Id }, { "userid", g.UserId }, { "host", g.Host }, { "createtime", g.CreateTime },
                    { "isdelete", "0" }, { "name", g.Name }, { "state", g.State },
                });
            }
            Dictionary<string, object> reply = Account.Reply("0", "");
            reply["groups"] = groups;
            return reply;
        }

        private MeetingRecord Find(Request request)
        {
            string id = request.Get("meetingid");
            return State.Meetings.Find(m => m.Id == id);
        }

        private object Create(Request request)
        {
            string id = request.Get("meetingid");
            if (string.IsNullOrEmpty(id))
            {
                return Account.Reply("1", "meeting id missing");
            }
            State.Meetings.RemoveAll(m => m.Id == id);
            State.Meetings.Add(new MeetingRecord
            {
                Id = id,
                Title = request.Get("title") ?? "",
                Presenter = request.Get("presenter") ?? "",
                Password = request.Get("password") ?? "",
            });
            return Account.Reply("0", "");
        }

        private object Close(Request request)
        {
            MeetingRecord meeting = Find(request);
            if (meeting == null)
            {
                return Account.Reply("1", "no such meeting");
            }
            meeting.State = "1";
            meeting.Members.Clear();
            State.TimGroups.FindAll(g => g.Id == meeting.Id).ForEach(g => g.State = "1");
            return Account.Reply("0", "");
        }

        private object Enter(Request request)
        {
            MeetingRecord meeting = Find(request);
            if (meeting == null || meeting.State != "0")
            {
                return Account.Reply("1", "no such meeting");
            }
            meeting.Members[request.Get("deviceid") ?? ""] = request.Get("name") ?? "";
            return Account.Reply("0", "");
        }

        private object Out(Request request)
        {
            MeetingRecord meeting = Find(request);
            if (meeting == null || !meeting.Members.Remove(request.Get("deviceid") ?? ""))
            {
                return Account.Reply("1", "not in the meeting");
            }
            return Account.Reply("0", "");
        }

        private object Info(Request request)
        {
            MeetingRecord meeting = Find(request);
            if (meeting == null)
            {
                return Account.Reply("1", "no such meeting");
            }
            Dictionary<string, object> reply = Account.Reply("0", "");
            reply["meeting"] = new Dictionary<string, string>
            {
                { "meetingstate", meeting.State }, { "modelid", meeting.ModelMd5 },
                { "modelname", meeting.ModelName }, { "modelmd5", meeting.ModelMd5 },
            };
            return reply;
        }

        /// <summary>
        /// The stored model with the MD5 given as modelid.
        /// </summary>
        private object Download(Request request)
        {
            return File.ReadAllBytes(Path.Combine(server.DataDirectory, "files", Path.GetFileName(request.Get("modelid") ?? "")));
        }
    }
}
