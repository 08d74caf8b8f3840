// Stand-in for the cloud services (see CloudServer.cs): the account endpoints. Sign-in services
// are not rebuilt: a plain stand-in keeps the accounts registered here with their passwords, and
// an SMS code is "sent" by returning it in the reply's "validate" field.
using System;
using System.Collections.Generic;
using System.Linq;

namespace CloudService
{
    internal class Account
    {
        private readonly CloudServer server;

        public Account(CloudServer server)
        {
            this.server = server;
        }

        private State State { get { return server.State; } }

        public void Register()
        {
            server.Map("user/login", Login);
            server.Map("user/reqvcode", RequestCode);
            server.Map("user/reg", Reg);
            server.Map("user/info", Info);
            server.Map("user/getinfo", GetInfo);
            server.Map("user/getUserInfo", GetUserInfo);
            server.Map("windows", Page);
        }

        internal static Dictionary<string, object> Reply(string flag, string msg)
        {
            return new Dictionary<string, object> { { "return", flag }, { "msg", msg } };
        }

        /// <summary>
        /// The user of a signed-in session, or null.
        /// </summary>
        internal UserRecord Session(Request request)
        {
            string onlineId = request.Get("onlineid", "online_id") ?? request.Rest;
            string userId;
            if (onlineId == null || !State.Sessions.TryGetValue(onlineId, out userId))
            {
                return null;
            }
            return State.Users.FirstOrDefault(u => u.Id == userId);
        }

        /// <summary>
        /// Sign-in by password (type phonePass, email, namePass, or the enterprise form's name),
        /// by SMS code (type phone) or by QQ or WeChat (types qq and wechat, which register the user the
        /// first time).
        /// </summary>
        private object Login(Request request)
        {
            string type = request.Get("type");
            UserRecord user = null;
            string password = request.Get("password");
            if (type == "phone")
            {
                string phone = request.Get("phone");
                string code;
                if (!State.Codes.TryGetValue(phone ?? "", out code) || code != request.Get("verify_code"))
                {
                    return Reply("1", "verification code wrong");
                }
                State.Codes.Remove(phone);
                user = State.Users.FirstOrDefault(u => u.Phone == phone);
            }
            else if (type == "qq" || type == "wechat")
            {
                string unionId = type + ":" + request.Get("union_id", "code");
                user = State.Users.FirstOrDefault(u => u.Name == unionId);
                if (user == null)
                {
                    user = NewUser(unionId, null, null, null, request.Get("nick_name") ?? unionId);
                    user.Image = request.Get("image") ?? "";
                }
            }
            else
            {
                string id = request.Get("phone", "email", "user_name", "name");
                user = State.Users.FirstOrDefault(u => id != null && (u.Phone == id || u.Email == id || u.Name == id));
                if (user != null && user.Password != password)
                {
                    user = null;
                }
            }
            if (user == null)
            {
                return Reply("1", "account or password wrong");
            }
            string onlineId = Guid.NewGuid().ToString("N");
            State.Sessions[onlineId] = user.Id;
            Dictionary<string, object> reply = Reply("0", "");
            reply["online_id"] = onlineId;
            reply["onlineid"] = onlineId;
            reply["user_id"] = user.Id;
            reply["user"] = UserJson(user);
            return reply;
        }

        private Dictionary<string, object> UserJson(UserRecord user)
        {
            long used = State.Files.Where(f => f.UserId == user.Id).Sum(f => f.Size);
            return new Dictionary<string, object>
            {
                { "nickname", user.NickName },
                { "photo", user.Image },
                { "usedspacesize", used.ToString() },
                { "userspacesize", user.SpaceSize.ToString() },
                { "vip", user.Vip },
            };
        }

        private object RequestCode(Request request)
        {
            string phone = request.Get("phone", "email");
            if (string.IsNullOrEmpty(phone))
            {
                return Reply("1", "phone number missing");
            }
            string code = new Random().Next(100000, 1000000).ToString();
            State.Codes[phone] = code;
            Dictionary<string, object> reply = Reply("0", "");
            reply["validate"] = code;
            return reply;
        }

        /// <summary>
        /// Registration by phone (with the SMS code) or e-mail, or by name on the enterprise form.
        /// </summary>
        private object Reg(Request request)
        {
            string phone = request.Get("phone");
            string email = request.Get("email");
            string name = request.Get("name", "user_name");
            string password = request.Get("password");
            if (string.IsNullOrEmpty(password) || (phone == null && email == null && name == null))
            {
                return Reply("1", "account or password missing");
            }
            if (phone != null)
            {
                string code;
                if (!State.Codes.TryGetValue(phone, out code) || code != request.Get("verify_code"))
                {
                    return Reply("1", "verification code wrong");
                }
                State.Codes.Remove(phone);
            }
            if (State.Users.Any(u => (phone != null && u.Phone == phone) || (email != null && u.Email == email) || (name != null && u.Name == name)))
            {
                return Reply("1", "account exists");
            }
            NewUser(name, phone, email, password, name ?? phone ?? email);
            return Reply("0", "");
        }

        private UserRecord NewUser(string name, string phone, string email, string password, string nickName)
        {
            UserRecord user = new UserRecord
            {
                Id = (State.NextId++).ToString(),
                Name = name,
                Phone = phone,
                Email = email,
                Password = password,
                NickName = nickName,
            };
            State.Users.Add(user);
            return user;
        }

        /// <summary>
        /// The commercial info (VIP flag) of the App mode.
        /// </summary>
        private object Info(Request request)
        {
            UserRecord user = Session(request);
            if (user == null)
            {
                return Reply("1", "not signed in");
            }
            Dictionary<string, object> reply = Reply("0", "");
            reply["user"] = UserJson(user);
            return reply;
        }

        private object GetInfo(Request request)
        {
            UserRecord user = Session(request);
            if (user == null)
            {
                return Reply("1", "not signed in");
            }
            Dictionary<string, object> reply = Reply("0", "");
            reply["user_id"] = user.Id;
            reply["name"] = user.Name;
            reply["nick_name"] = user.NickName;
            reply["image"] = user.Image;
            reply["email"] = user.Email;
            reply["phone"] = user.Phone;
            return reply;
        }

        /// <summary>
        /// The portal's quota reply: "code" and the user's space sizes.
        /// </summary>
        private object GetUserInfo(Request request)
        {
            UserRecord user = Session(request);
            if (user == null)
            {
                return new Dictionary<string, object> { { "code", "1" }, { "msg", "not signed in" } };
            }
            return new Dictionary<string, object> { { "code", "0" }, { "user", UserJson(user) } };
        }

        /// <summary>
        /// The user-centre pages: a plain page naming the page and the user.
        /// </summary>
        private object Page(Request request)
        {
            UserRecord user = Session(request);
            return string.Format("<html><body><h1>{0}</h1><p>{1}</p></body></html>", request.Rest,
                System.Web.HttpUtility.HtmlEncode(user == null ? "not signed in" : user.NickName));
        }
    }
}
