// Stand-in for the native conferencing library ("TeamWork"): the API object, its notify sink and its
// conference records, and the one meeting this stand-in holds on this machine. A meeting server is
// not rebuilt: the meeting lives in this process, this machine's user is its only member, and its
// events reach the registered callbacks from the library's own thread, as a server's would.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace TeamWork
{
    /// <summary>One member of the meeting.</summary>
    internal sealed class Member
    {
        internal uint Id;
        internal string Name = "";
        internal uint Role;
        internal int Audio = AudioState.AUDIO_CLOSED;
        internal readonly List<uint> Channels = new List<uint>();
    }

    /// <summary>The meeting held on this machine.</summary>
    internal sealed class Meeting
    {
        internal string Id = "";
        internal string Name = "";
        internal string Password = "";
        internal string Host = "";
        internal string StartTime = "";
        internal int Type;
        internal uint NextUserId = 1;
        internal uint NextChannelId = 1;
        internal bool Forbidden;
        internal readonly List<Member> Members = new List<Member>();
        /// <summary>Copies of the file macros sent to the meeting; a member who joins gets them first.</summary>
        internal readonly List<IntPtr> InitMacros = new List<IntPtr>();

        internal Member Find(uint id)
        {
            return Members.Find(m => m.Id == id);
        }

        internal string HostId()
        {
            Member host = Members.FindLast(m => (m.Role & UserRole.RT_ROLE_HOST) != 0);
            return host == null ? "0" : host.Id.ToString();
        }
    }

    /// <summary>A callback registered with a notify sink.</summary>
    internal sealed class Registration
    {
        internal NotifyType Type;
        internal IntPtr Function;
        internal IntPtr UserData;
    }

    /// <summary>The sink through which the library reaches the application's callbacks.</summary>
    internal sealed class NotifySink
    {
        internal readonly List<Registration> Registrations = new List<Registration>();
    }

    /// <summary>
    /// The library's record of the user's current (or last) conference, as the application reads it.
    /// Filled when the user creates or joins a conference and kept after leaving.
    /// </summary>
    internal sealed unsafe class ConferenceRecord : INativeState
    {
        internal readonly NativeText Id = new NativeText();
        internal readonly NativeText Name = new NativeText();
        internal readonly NativeText Password = new NativeText();
        internal readonly NativeText Host = new NativeText();
        internal readonly NativeText HostId = new NativeText("0");
        internal readonly NativeText StartTime = new NativeText();
        internal uint UserId;
        internal readonly List<IntPtr> Members = new List<IntPtr>();

        internal static ConferenceRecord Of(void* p)
        {
            return NativeHeap.Get<ConferenceRecord>(p);
        }

        internal void Load(Meeting meeting, uint userId)
        {
            Id.Set(meeting.Id);
            Name.Set(meeting.Name);
            Password.Set(meeting.Password);
            Host.Set(meeting.Host);
            StartTime.Set(meeting.StartTime);
            UserId = userId;
            LoadMembers(meeting);
        }

        internal void LoadMembers(Meeting meeting)
        {
            ClearMembers();
            foreach (Member member in meeting.Members)
            {
                Members.Add((IntPtr)Library.NewUserInfo(member));
            }
            HostId.Set(meeting.HostId());
        }

        internal void ClearMembers()
        {
            foreach (IntPtr info in Members)
            {
                Library.FreeUserInfo((ConfUserInfo*)info);
            }
            Members.Clear();
        }

        public void ReleaseNative()
        {
            Id.Free();
            Name.Free();
            Password.Free();
            Host.Free();
            HostId.Free();
            StartTime.Free();
            ClearMembers();
        }
    }

    /// <summary>The library's API object: settings, login state and the user's place in the meeting.</summary>
    internal sealed class ApiState
    {
        internal bool Initialised;
        internal bool UseTim;
        internal bool LoggedIn;
        internal bool MeetingCtrl = true;
        internal string Site = "";
        internal string Account = "";
        internal string Password = "";
        internal string Nickname = "";
        internal string TimUserId = "";
        internal string TimUserSig = "";
        internal string TimNickname = "";
        internal string TimTheme;
        internal string TimTime;
        internal IntPtr View;
        internal IntPtr Sink;
        internal IntPtr MacrosManager;
        internal readonly List<IntPtr> Records = new List<IntPtr>();
        internal Meeting Joined;
        internal bool IsHost;
        internal uint OwnerId;
        internal readonly NativeText NameBuffer = new NativeText();
        internal readonly NativeText UserNameBuffer = new NativeText();

        /// <summary>The name the user logged in under.</summary>
        internal string UserName()
        {
            if (UseTim)
            {
                return TimNickname;
            }
            return string.IsNullOrEmpty(Nickname) ? Account : Nickname;
        }

        internal Member Self()
        {
            return Joined == null ? null : Joined.Find(OwnerId);
        }
    }

    /// <summary>Hands the library's events to the callbacks, in order, on the library's own thread.</summary>
    internal static class Notifier
    {
        private static readonly BlockingCollection<Action> Queue = new BlockingCollection<Action>();

        static Notifier()
        {
            Thread thread = new Thread(Run);
            thread.IsBackground = true;
            thread.Name = "TeamWork notifications";
            thread.Start();
        }

        internal static void Post(Action action)
        {
            Queue.Add(action);
        }

        private static void Run()
        {
            foreach (Action action in Queue.GetConsumingEnumerable())
            {
                action();
            }
        }
    }

    internal static unsafe class Library
    {
        internal static readonly object Sync = new object();
        private static ApiState s_api;
        private static IntPtr s_apiAddress;
        /// <summary>The one meeting held on this machine, or null.</summary>
        private static Meeting s_held;
        private static long s_lastMeetingId;

        internal static CTeamWorkApi* CreateApi()
        {
            lock (Sync)
            {
                if (s_apiAddress == IntPtr.Zero)
                {
                    s_api = new ApiState();
                    s_apiAddress = (IntPtr)NativeHeap.Allocate(64, s_api);
                }
                return (CTeamWorkApi*)s_apiAddress;
            }
        }

        internal static ApiState Api(void* p)
        {
            return NativeHeap.Get<ApiState>(p);
        }

        internal static ConfUserInfo* NewUserInfo(Member member)
        {
            ConfUserInfo* info = (ConfUserInfo*)Marshal.AllocHGlobal(sizeof(ConfUserInfo));
            NativeText.Fill(&info->userName, member.Name);
            info->userID = member.Id;
            info->userRole = member.Role;
            info->audioState = member.Audio;
            info->nChannelCount = member.Channels.Count;
            info->pChannelIDs = (uint*)Marshal.AllocHGlobal(Math.Max(1, member.Channels.Count) * sizeof(uint));
            for (int i = 0; i < member.Channels.Count; i++)
            {
                info->pChannelIDs[i] = member.Channels[i];
            }
            return info;
        }

        internal static void FreeUserInfo(ConfUserInfo* info)
        {
            NativeText.Clear(&info->userName);
            Marshal.FreeHGlobal((IntPtr)info->pChannelIDs);
            Marshal.FreeHGlobal((IntPtr)info);
        }

        // ---- notifications ----

        private static List<Registration> Registrations(ApiState api, NotifyType type)
        {
            lock (Sync)
            {
                NotifySink sink = NativeHeap.Get<NotifySink>((void*)api.Sink);
                if (sink == null)
                {
                    return new List<Registration>();
                }
                return sink.Registrations.FindAll(r => r.Type == type);
            }
        }

        private static void PostResult(ApiState api, NotifyType type, int nResult)
        {
            Notifier.Post(() =>
            {
                foreach (Registration r in Registrations(api, type))
                {
                    ((delegate* unmanaged[Stdcall]<int, IntPtr, void>)r.Function)(nResult, r.UserData);
                }
            });
        }

        private static void PostUser(ApiState api, NotifyType type, Member member)
        {
            ConfUserInfo* info = NewUserInfo(member);
            Notifier.Post(() =>
            {
                foreach (Registration r in Registrations(api, type))
                {
                    ((delegate* unmanaged[Stdcall]<IntPtr, IntPtr, void>)r.Function)((IntPtr)info, r.UserData);
                }
                FreeUserInfo(info);
            });
        }

        private static void PostText(ApiState api, NotifyType type, string text)
        {
            IntPtr pText = Marshal.StringToHGlobalUni(text);
            Notifier.Post(() =>
            {
                foreach (Registration r in Registrations(api, type))
                {
                    ((delegate* unmanaged[Stdcall]<IntPtr, void>)r.Function)(pText);
                }
                Marshal.FreeHGlobal(pText);
            });
        }

        private static void PostChat(ApiState api, Member sender, string message, bool isPublic)
        {
            ChatMsgInfo* info = (ChatMsgInfo*)Marshal.AllocHGlobal(sizeof(ChatMsgInfo));
            NativeText.Fill(&info->userName, sender.Name);
            info->userID = (int)sender.Id;
            NativeText.Fill(&info->strMsg, message);
            info->bIsPublic = isPublic ? 1 : 0;
            IntPtr* slot = (IntPtr*)Marshal.AllocHGlobal(sizeof(IntPtr));
            *slot = (IntPtr)info;
            Notifier.Post(() =>
            {
                foreach (Registration r in Registrations(api, NotifyType.ReceiveChatMsg))
                {
                    ((delegate* unmanaged[Stdcall]<IntPtr, IntPtr, void>)r.Function)((IntPtr)slot, r.UserData);
                }
                NativeText.Clear(&info->userName);
                NativeText.Clear(&info->strMsg);
                Marshal.FreeHGlobal((IntPtr)info);
                Marshal.FreeHGlobal((IntPtr)slot);
            });
        }

        private static void PostConference(ApiState api, Meeting meeting)
        {
            IntPtr[] texts = new IntPtr[]
            {
                Marshal.StringToHGlobalUni(meeting.Id), Marshal.StringToHGlobalUni(meeting.Name),
                Marshal.StringToHGlobalUni(meeting.Password), Marshal.StringToHGlobalUni(meeting.Host),
                Marshal.StringToHGlobalUni(meeting.StartTime),
            };
            int type = meeting.Type;
            Notifier.Post(() =>
            {
                foreach (Registration r in Registrations(api, NotifyType.GetEachConference))
                {
                    ((delegate* unmanaged[Stdcall]<IntPtr, IntPtr, IntPtr, IntPtr, int, IntPtr, void>)r.Function)(texts[0], texts[1], texts[2], texts[3], type, texts[4]);
                }
                foreach (IntPtr text in texts)
                {
                    Marshal.FreeHGlobal(text);
                }
            });
        }

        /// <summary>Hands one macro to the receive callbacks, then its description, on the caller's thread.</summary>
        internal static void ExecuteMacro(ApiState api, IntPtr macro)
        {
            MacroState state = MacroState.Of((void*)macro);
            if (state == null)
            {
                return;
            }
            foreach (Registration r in Registrations(api, NotifyType.ReceiveMacro))
            {
                ((delegate* unmanaged[Stdcall]<int, IntPtr, IntPtr, void>)r.Function)((int)state.Type, macro, r.UserData);
            }
            if (state.Description.Value.Length > 0)
            {
                IntPtr pText = Marshal.StringToHGlobalUni(state.Sender + ":" + state.Description.Value);
                foreach (Registration r in Registrations(api, NotifyType.ShowOperationDesc))
                {
                    ((delegate* unmanaged[Stdcall]<IntPtr, IntPtr, void>)r.Function)(pText, r.UserData);
                }
                Marshal.FreeHGlobal(pText);
            }
        }

        // ---- the meeting ----

        private static void UpdateRecords(ApiState api, bool whole)
        {
            foreach (IntPtr p in api.Records)
            {
                ConferenceRecord record = ConferenceRecord.Of((void*)p);
                if (record == null)
                {
                    continue;
                }
                if (whole)
                {
                    record.Load(api.Joined, api.OwnerId);
                }
                else
                {
                    record.LoadMembers(api.Joined);
                }
            }
        }

        private static string NewMeetingId()
        {
            long id = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond % 1000000000L;
            if (id <= s_lastMeetingId)
            {
                id = s_lastMeetingId + 1;
            }
            s_lastMeetingId = id;
            return id.ToString();
        }

        /// <summary>Puts the user into the meeting: as host when the name is the meeting's host name.</summary>
        private static void JoinAs(ApiState api, Meeting meeting, string name)
        {
            Member member = new Member();
            member.Id = meeting.NextUserId++;
            member.Name = string.IsNullOrEmpty(name) ? api.UserName() : name;
            member.Role = member.Name == meeting.Host ? UserRole.RT_ROLE_HOST : UserRole.RT_ROLE_ATTENDEE;
            meeting.Members.Add(member);
            api.Joined = meeting;
            api.OwnerId = member.Id;
            api.IsHost = (member.Role & UserRole.RT_ROLE_HOST) != 0;
            UpdateRecords(api, true);
            MacrosManagerState manager = MacrosManagerState.Of((void*)api.MacrosManager);
            if (manager != null)
            {
                // A meeting records its members' operations from the start; the application turns
                // recording off when it leaves (IsRecord is its "in a meeting" state).
                manager.Enabled = true;
                foreach (IntPtr macro in meeting.InitMacros)
                {
                    manager.Receive.Add((IntPtr)MacroState.Of((void*)macro).AllocateCopy());
                }
            }
            PostUser(api, NotifyType.AddUser, member);
            PostResult(api, NotifyType.JoinConference, TeamWorkError.TW_OK);
        }

        internal static int NewConference(ApiState api, string name, string password, string hostName)
        {
            lock (Sync)
            {
                if (!api.Initialised)
                {
                    return TeamWorkError.TW_ERR_NOT_INIT;
                }
                if (api.Joined != null)
                {
                    return TeamWorkError.TW_ERR_IN_CONFERENCE;
                }
                if (s_held != null)
                {
                    return TeamWorkError.TW_ERR_CONFERENCE_HELD;
                }
                if (string.IsNullOrEmpty(name))
                {
                    return TeamWorkError.TW_ERR_BAD_ARGUMENT;
                }
                Meeting meeting = new Meeting();
                string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                // With TIM the name given is the group id; the theme and time come from SetTIMConfInfo.
                if (api.UseTim)
                {
                    meeting.Id = name;
                    meeting.Name = string.IsNullOrEmpty(api.TimTheme) ? name : api.TimTheme;
                    meeting.StartTime = string.IsNullOrEmpty(api.TimTime) ? now : api.TimTime;
                }
                else
                {
                    meeting.Id = NewMeetingId();
                    meeting.Name = name;
                    meeting.StartTime = now;
                }
                meeting.Password = password;
                meeting.Host = string.IsNullOrEmpty(hostName) ? api.UserName() : hostName;
                s_held = meeting;
                JoinAs(api, meeting, meeting.Host);
                return TeamWorkError.TW_OK;
            }
        }

        internal static int JoinInConference(ApiState api, string id, string password, string name)
        {
            lock (Sync)
            {
                if (!api.Initialised)
                {
                    return TeamWorkError.TW_ERR_NOT_INIT;
                }
                if (s_held == null || s_held.Id != id)
                {
                    return TeamWorkError.TW_ERR_NO_CONFERENCE;
                }
                if (s_held.Password.Length > 0 && s_held.Password != password)
                {
                    return TeamWorkError.TW_ERR_WRONG_PASSWORD;
                }
                if (api.Joined != null)
                {
                    return TeamWorkError.TW_ERR_IN_CONFERENCE;
                }
                JoinAs(api, s_held, name);
                return TeamWorkError.TW_OK;
            }
        }

        internal static int LeaveConference(ApiState api)
        {
            lock (Sync)
            {
                Member self = api.Self();
                if (self == null)
                {
                    return TeamWorkError.TW_ERR_NOT_IN_CONFERENCE;
                }
                api.Joined.Members.Remove(self);
                api.Joined = null;
                PostUser(api, NotifyType.RemoveUser, self);
                PostResult(api, NotifyType.LeaveConference, TeamWorkError.TW_OK);
                return TeamWorkError.TW_OK;
            }
        }

        private static void CloseMeeting(ApiState api, Meeting meeting)
        {
            s_held = null;
            PostResult(api, NotifyType.CloseConference, TeamWorkError.TW_OK);
            if (api.Joined == meeting)
            {
                Member self = api.Self();
                meeting.Members.Remove(self);
                api.Joined = null;
                PostUser(api, NotifyType.RemoveUser, self);
                PostResult(api, NotifyType.LeaveConference, TeamWorkError.TW_OK);
            }
            MacrosManagerState.Free(meeting.InitMacros);
            PostText(api, NotifyType.RemoveClosedConf, meeting.Id);
        }

        internal static int CloseConference(ApiState api)
        {
            lock (Sync)
            {
                if (api.Joined == null)
                {
                    return TeamWorkError.TW_ERR_NOT_IN_CONFERENCE;
                }
                if (!api.IsHost)
                {
                    return TeamWorkError.TW_ERR_NOT_HOST;
                }
                CloseMeeting(api, api.Joined);
                return TeamWorkError.TW_OK;
            }
        }

        internal static int CloseSpecifiedConference(ApiState api, string id)
        {
            lock (Sync)
            {
                if (s_held == null || s_held.Id != id)
                {
                    return TeamWorkError.TW_ERR_NO_CONFERENCE;
                }
                CloseMeeting(api, s_held);
                return TeamWorkError.TW_OK;
            }
        }

        internal static int GetConferenceList(ApiState api)
        {
            lock (Sync)
            {
                if (!api.Initialised)
                {
                    return TeamWorkError.TW_ERR_NOT_INIT;
                }
                if (s_held != null)
                {
                    PostConference(api, s_held);
                }
                return TeamWorkError.TW_OK;
            }
        }

        internal static string NameFromId(ApiState api, int id)
        {
            lock (Sync)
            {
                Member member = api.Joined == null ? null : api.Joined.Find((uint)id);
                return member == null ? "" : member.Name;
            }
        }

        /// <summary>Moves the member from role oldRole to newRole (role values 0 attendee, 1 host, 2 presenter, ...).</summary>
        internal static int SetUserRole(ApiState api, uint userId, uint oldRole, uint newRole)
        {
            lock (Sync)
            {
                if (api.Joined == null)
                {
                    return TeamWorkError.TW_ERR_NOT_IN_CONFERENCE;
                }
                if (oldRole > 31 || newRole > 31)
                {
                    return TeamWorkError.TW_ERR_BAD_ARGUMENT;
                }
                Member member = api.Joined.Find(userId);
                if (member == null)
                {
                    return TeamWorkError.TW_ERR_NO_USER;
                }
                member.Role = (member.Role & ~(1u << (int)oldRole)) | (1u << (int)newRole);
                if (member.Id == api.OwnerId)
                {
                    api.IsHost = (member.Role & UserRole.RT_ROLE_HOST) != 0;
                }
                UpdateRecords(api, false);
                PostUser(api, NotifyType.ModifyUser, member);
                return TeamWorkError.TW_OK;
            }
        }

        /// <summary>To user 0 the message goes to every other member; else to that member alone.</summary>
        internal static int Chat(ApiState api, string message, int toUserId)
        {
            lock (Sync)
            {
                Member self = api.Self();
                if (self == null)
                {
                    return TeamWorkError.TW_ERR_NOT_IN_CONFERENCE;
                }
                List<Member> recipients;
                if (toUserId == 0)
                {
                    recipients = api.Joined.Members.FindAll(m => m != self);
                }
                else
                {
                    Member member = api.Joined.Find((uint)toUserId);
                    if (member == null)
                    {
                        return TeamWorkError.TW_ERR_NO_USER;
                    }
                    recipients = new List<Member> { member };
                }
                // Every member of this meeting is this machine's user, so each message lands here.
                foreach (Member recipient in recipients)
                {
                    PostChat(api, self, message, toUserId == 0);
                }
                return TeamWorkError.TW_OK;
            }
        }

        internal static void SetForbidden(ApiState api, bool forbidden)
        {
            lock (Sync)
            {
                if (api.Joined != null && api.IsHost)
                {
                    api.Joined.Forbidden = forbidden;
                }
            }
        }

        /// <summary>Opens or closes the user's audio; a muted meeting keeps it closed for all but the host.</summary>
        internal static int SetAudio(ApiState api, bool open)
        {
            lock (Sync)
            {
                Member self = api.Self();
                if (self == null)
                {
                    return TeamWorkError.TW_ERR_NOT_IN_CONFERENCE;
                }
                if (open && api.Joined.Forbidden && !api.IsHost)
                {
                    return TeamWorkError.TW_ERR_FORBIDDEN;
                }
                self.Audio = open ? AudioState.AUDIO_OPENED : AudioState.AUDIO_CLOSED;
                UpdateRecords(api, false);
                return TeamWorkError.TW_OK;
            }
        }

        /// <summary>Gives the user a video channel, or takes it away.</summary>
        internal static int SetVideo(ApiState api, bool open)
        {
            lock (Sync)
            {
                Member self = api.Self();
                if (self == null)
                {
                    return TeamWorkError.TW_ERR_NOT_IN_CONFERENCE;
                }
                if (open && api.Joined.Forbidden && !api.IsHost)
                {
                    return TeamWorkError.TW_ERR_FORBIDDEN;
                }
                if (!open)
                {
                    self.Channels.Clear();
                }
                else if (self.Channels.Count == 0)
                {
                    self.Channels.Add(api.Joined.NextChannelId++);
                }
                UpdateRecords(api, false);
                return TeamWorkError.TW_OK;
            }
        }

        /// <summary>Queues the meeting's file macros for the user again; the count queued, or an error.</summary>
        internal static int SyncNotification(ApiState api)
        {
            lock (Sync)
            {
                if (api.Joined == null)
                {
                    return TeamWorkError.TW_ERR_NOT_IN_CONFERENCE;
                }
                MacrosManagerState manager = MacrosManagerState.Of((void*)api.MacrosManager);
                if (manager == null)
                {
                    return 0;
                }
                foreach (IntPtr macro in api.Joined.InitMacros)
                {
                    manager.Receive.Add((IntPtr)MacroState.Of((void*)macro).AllocateCopy());
                }
                return api.Joined.InitMacros.Count;
            }
        }

        /// <summary>
        /// Sends the queued macros to the meeting and empties the queue: the number sent, or an error
        /// (the queue is kept). File macros are kept by the meeting for members who join later. Without
        /// the meeting control the queue is dropped unsent.
        /// </summary>
        internal static int SendMacros(MacrosManagerState manager)
        {
            lock (Sync)
            {
                ApiState api = manager.Api;
                if (api == null || api.Joined == null)
                {
                    return TeamWorkError.TW_ERR_NOT_IN_CONFERENCE;
                }
                int sent = 0;
                if (api.MeetingCtrl)
                {
                    foreach (IntPtr macro in manager.Send)
                    {
                        MacroState state = MacroState.Of((void*)macro);
                        if (state.Type == MacroType.File)
                        {
                            api.Joined.InitMacros.Add((IntPtr)state.AllocateCopy());
                        }
                        sent++;
                    }
                }
                MacrosManagerState.Free(manager.Send);
                return sent;
            }
        }
    }
}
