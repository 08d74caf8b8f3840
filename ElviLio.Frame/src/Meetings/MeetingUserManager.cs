/*
 * Wraps one CTeamWorkCLIApi instance for a WPF meeting window: it creates and joins conferences,
 * either through server Tim group endpoints or directly, and leaves, closes and inspects them
 * through the conference object for members, roles and the host. Native notifications are
 * registered as delegates kept in fields, and most handlers marshal onto the SViewFrame dispatcher
 * before raising a managed event. Private chat strings carry forbid, unforbid and
 * permission-request signals; requests fill three apply controls, then wait in ApplyList, which
 * ShowCompleted walks using index. It also keeps JSON settings under the documents folder, caches
 * model MD5s to reopen shared models and toggles macro recording.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using TeamWorkCLI;
using ElviLio.Frame.Utils;
using ElviLio.Frame;
using ElviLio.PluginBase;
using System.Collections.Generic;
using ElviLio.SViewUser;
using ElviLio.Frame.Meetings.MeetingObjectUtility;
using ElviLio.Base;
using ElviLio.Base.Extern;
using ElviLio.Frame.Conference;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Web;
using ElviLio.Base.Utils;
using System.Windows.Threading;
using netoaster;
using File = System.IO.File;
using Path = System.IO.Path;

namespace ElviLio.Frame.Meetings
{
    /// <summary>
    /// Most members read sViewFrame and the TeamWorkCLIApi field without checking them, so they
    /// assume the constructor received a frame. That is the path on which GetCTeamWorkCLIApi has
    /// filled the field. With a null frame the Add...CB methods do nothing, and calls that use the
    /// field directly fail.
    /// </summary>
    public class MeetingUserManager
    {
        /// <summary>
        /// Filled lazily by GetCTeamWorkCLIApi. Login, Join, Create, GetHostID, Forbidden and the
        /// registration methods use the field directly, so one of them running before the field is
        /// filled sees null. Join checks for null; the others do not.
        /// </summary>
        public CTeamWorkCLIApi TeamWorkCLIApi = null;
        /// <summary>
        /// The native callback delegates live in fields so each Add...CB method builds its delegate
        /// once and registers that same instance on later calls. RemoveAllCB relies on this to
        /// unregister the exact object that was added.
        /// </summary>
        private CLIJoinConferenceCB joinInConferenceCB = null;
        private CLILeaveConferenceCB leaveConferenceCB = null;

        private CLIGetEachConferenceCB getEachConfCB = null;
        private CLIRemoveClosedConfCB removeClosedConfCB = null;
        private CLIReceiveMacroCB receiveMacroCB = null;
        private CLIShowOperationDescCB showDescCB = null;
        public CLIAddUserCB addUserCB = null;
        public CLIRemoveUserCB removeUserCB = null;
        public CLIGetFileMD5CB getFileMD5CB = null;
        public CLICloseConferenceCB closeConferenceCB = null;
        public CLIModifyUserCB modifyUserCB = null;

        /// <summary>
        /// Chosen in the constructor from ConfIndex and passed to the native layer by Init and
        /// SetIsUseTim. It is separate from IsUserTimConf, which steers Create and the server close
        /// and leave calls in this class.
        /// </summary>
        public bool IsUseTim = true;
        public bool IsConference = false;
        private SViewFrame sViewFrame;

        /// <summary>
        /// Maps a full model file path to its MD5. CheckIsFileExistsPath fills it when it scans a
        /// folder. OpenFileCB removes the entry for a path it downloads to, so the new file is
        /// hashed again on the next scan.
        /// </summary>
        private Dictionary<string, string> _dicFilePath2Md5 = new Dictionary<string, string>();
        public CLIReceiveChatMsgCB receiveChatMsgCB = null;
        /// <summary>
        /// Permission requests from other members, at most one per user ID. Entries are removed
        /// only by OnApplyMemberLeave, so shown and finished requests stay in the list.
        /// </summary>
        private List<ChatInfo> ApplyList = new List<ChatInfo>();
        /// <summary>
        /// These five strings are a snapshot taken by GeConfObjInfo. They do not follow later
        /// changes to the conference.
        /// </summary>
        public string meetingID;
        public string meetingTheme;
        public string meetingPassword;
        public string meetingHost;
        public string meetingStartTime;
        private int index = 0;

        private TIMSetting TIMInfo = null;
        //是否使用腾讯的im会议
        private bool _IsUserTimConf = true;

        /// <summary>
        /// With a non-null frame, GetConfJson may create the template and settings files, and a
        /// parse error from it propagates out of the constructor. An empty or "0" ConfIndex selects
        /// Tim mode. Any other value turns it off; for example, "2" sets IsUseTim to false. A null
        /// frame leaves IsUseTim true and fetches no API.
        /// </summary>
        public MeetingUserManager(SViewFrame sViewFram)
        {
            sViewFrame = sViewFram;
            if (null != sViewFrame)
            {
                ConfSetting conf = GetConfJson();
                if (conf != null)
                {
                    if (string.IsNullOrEmpty(conf.ConfIndex) || conf.ConfIndex == "0")
                    {
                        IsUseTim = true;
                    }
                    else
                    {
                        IsUseTim = false;
                    }
                }
                GetCTeamWorkCLIApi();
            }
        }
       
        #region 会议类控制

        /// <summary>
        /// Starts true locally, but the native side hears about control only when the IsMeetingCtrl
        /// setter runs.
        /// </summary>
        private bool _isMeetingCtrl = true;

        /// <summary>
        /// 获取申请权限的个数
        /// </summary>
        /// <returns></returns>
        public int GetApplyCount()
        {
            // Counts every request still held, including ones already shown and handled, because
            // entries leave ApplyList only when the requester leaves the meeting.
            return ApplyList.Count;
        }

        /// <summary>
        /// 设置是否使用Tim
        /// </summary>
        public bool IsUserTimConf
        {
            // When true, Create asks the server to make a Tim group, and HostCloseMeeting and
            // LeaveMeeting skip the meeting/close and meeting/out server calls.
            set { _IsUserTimConf = value; }
            get { return _IsUserTimConf; }
        }

        //true:有控制权 false:无控制权
        public bool IsMeetingCtrl
        {
            get
            {
                return _isMeetingCtrl;
            }
            set
            {
                _isMeetingCtrl = value;
                // Every assignment is forwarded to the native layer, even when the value does not
                // change.
                GetCTeamWorkCLIApi().SetMeetingCtrl(value);
            }
        }

        /// <summary>
        /// Dispatcher.Invoke is synchronous, so the native thread that delivers the message waits
        /// until this handler has run on the UI thread. Only private messages are acted on. The
        /// text is matched exactly against fixed command strings, and any other private text is
        /// ignored.
        /// </summary>
        public void ChatMsgCB(IntPtr chatMsgInfo, IntPtr userData)
        {
            sViewFrame.Dispatcher.Invoke(new Action(() =>
            {
                CLIReceiveChatMsgInfo chatInfo = new CLIReceiveChatMsgInfo();
                unsafe
                {
                    // The native side hands over a pointer to a pointer-sized value that holds the
                    // struct's address, so it is dereferenced once before marshalling.
                    chatInfo.UnmanagedPtr2ManagedStru(*(IntPtr*)chatMsgInfo);
                }

                // Public chat messages produce no action here.
                if (chatInfo.bIsPublic)
                {
                }
                else
                {
                    ChatInfo info = new ChatInfo();
                    // The name is looked up in the live member list. A sender who has already left
                    // resolves to an empty string, and that empty name is what the duplicate check
                    // below compares.
                    info.strUserName = GetNameByID(chatInfo.userID);
                    info.userId = chatInfo.userID;
                    info.strMsg = chatInfo.strMsg;
                    info.bPublic = chatInfo.bIsPublic;
                    // The host has muted the local user. Audio and video are closed only if they
                    // are open, a notice is shown, and forbiddenChange subscribers are told after
                    // Forbiddened is set, so they read the new value.
                    if (chatInfo.strMsg == "host_open_forbidden_mode")
                    {
                        //禁言

                        Forbiddened = true;
                        if (sViewFrame.MeetingFunctionInit.IsAudioOpen)
                        {
                            sViewFrame.MeetingFunctionInit.OpenAudio(false);
                        }
                        if (sViewFrame.MeetingFunctionInit.IsVideoOpen)
                        {
                            sViewFrame.MeetingFunctionInit.OpenVideo(false);
                        }
                        sViewFrame.ShowDescMessage(ControlResource.FindString("Forbiddened"));

                        if (forbiddenChange != null)
                        {
                            forbiddenChange();
                        }

                    }
                    else if (chatInfo.strMsg == "host_close_forbidden_mode")
                    {
                        //取消禁言
                        Forbiddened = false;
                        sViewFrame.ShowDescMessage(ControlResource.FindString("UnForbiddened"));
                        if (forbiddenChange != null)
                        {
                            forbiddenChange();
                        }
                    }
                    else if (chatInfo.strMsg == "apply_permission_from_host" || chatInfo.strMsg == "apply_video_and_audio_permission_from_host")
                    {
                        // A request is dropped when a busy control already shows one from a member
                        // with the same display name. The match is on name text, not user ID.
                        if ((sViewFrame.applyControl1.IsBusy
                            && sViewFrame.applyControl1.textName.Text == info.strUserName)
                            || (sViewFrame.applyControl2.IsBusy
                            && sViewFrame.applyControl2.textName.Text == info.strUserName)
                            || (sViewFrame.applyControl3.IsBusy
                            && sViewFrame.applyControl3.textName.Text == info.strUserName))
                        {
                            return;
                        }
                        // isQueued is set only when all three controls are busy. In that case the
                        // request waits in ApplyList, and index is left alone so ShowCompleted
                        // reaches it later.
                        bool isQueued = false;
                        if (!sViewFrame.applyControl1.IsBusy)
                        {
                            sViewFrame.applyControl1.Visibility = Visibility.Visible;
                            sViewFrame.applyControl1.Show(info);
                        }
                        else if (!sViewFrame.applyControl2.IsBusy)
                        {
                            sViewFrame.applyControl2.Visibility = Visibility.Visible;
                            sViewFrame.applyControl2.Show(info);
                        }
                        else if (!sViewFrame.applyControl3.IsBusy)
                        {
                            sViewFrame.applyControl3.Visibility = Visibility.Visible;
                            sViewFrame.applyControl3.Show(info);
                        }
                        else
                        {
                            isQueued = true;
                        }

                        // This ID check runs after a control may already have shown the request. A
                        // repeat request from a user already in ApplyList can therefore be
                        // displayed again, but it is not added a second time.
                        for (int i = 0; i < ApplyList.Count; i++)
                        {
                            if (chatInfo.userID == ApplyList[i].userId)
                            {
                                return;
                            }
                        }

                        ApplyList.Add(info);
                        // index holds the position of the last request handed out for display;
                        // ShowCompleted advances it to pick the next queued entry. Entries removed
                        // from ApplyList (OnApplyMemberLeave) can shift which entry it points at.
                        if (!isQueued)
                        {
                            // Example: with two earlier entries, a newly shown request makes Count
                            // 3 and sets index to 2. A request queued while all controls are busy
                            // is appended without moving index.
                            index = ApplyList.Count - 1;
                        }
                    }
                }
            }));
        }
        /// <summary>
        /// 用户操作完成，立即处理下一个申请权限的用户排队
        /// </summary>
        public void ShowCompleted(ApplyUserControl control)
        {
            // Example: ApplyList holds 5 entries, and index is 2 after three were shown.
            // Completing one sets index to 3 and shows entry 3, and the next completion shows
            // entry 4. A further completion moves index to 5, equal to Count, which ends the
            // queue.
            index++;
            if (index >= ApplyList.Count)
            {
                // At the end of the queue only the calling control is marked idle. No other
                // control is changed.
                control.IsBusy = false;
                return;
            }

            ChatInfo info = ApplyList[index];

            // A free control is preferred, checked in the order 1, 2, 3. When all three are busy,
            // the calling control is reused: it is removed from ApplayPanel and added back, which
            // moves it to the end of the panel's children before it shows the next request.
            if (!sViewFrame.applyControl1.IsBusy)
            {
                sViewFrame.applyControl1.Visibility = Visibility.Visible;
                sViewFrame.applyControl1.Show(info);
            }
            else if (!sViewFrame.applyControl2.IsBusy)
            {
                sViewFrame.applyControl2.Visibility = Visibility.Visible;
                sViewFrame.applyControl2.Show(info);
            }
            else if (!sViewFrame.applyControl3.IsBusy)
            {
                sViewFrame.applyControl3.Visibility = Visibility.Visible;
                sViewFrame.applyControl3.Show(info);
            }
            else
            {
                control.Visibility = Visibility.Visible;
                sViewFrame.ApplayPanel.Children.Remove(control);
                sViewFrame.ApplayPanel.Children.Add(control);
                control.Show(info);
            }
        }

        /// <summary>
        /// 申请权限人离开会议
        /// </summary>
        /// <param name="userID"></param>
        public void OnApplyMemberLeave(uint userID)
        {
            // Removes only the first entry with this ID and leaves index unchanged.
            for (int i = 0; i < ApplyList.Count; i++)
            {
                if (ApplyList[i].userId == userID)
                {
                    ApplyList.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// 权限的改变类型
        /// </summary>
        public enum CONF_ROLE
        {
            /// <summary>
            /// Kept in role and exposed by CureRole; nothing in this class derives it from member
            /// data. The integer Role values 0, 1 and 2 written by GetMeetingMemberListNew and
            /// GetApplyUserList line up with ATTENDEE, HOST and SPEAKER, but those methods write
            /// plain literals.
            /// </summary>
            CONF_ROLE_ATTENDEE = 0,
            CONF_ROLE_HOST = 1,
            CONF_ROLE_SPEAKER = 2,
            CONF_ROLE_ASSISTANT = 3,
            CONF_ROLE_ANDROID = 4,
            CONF_ROLE_OTHERS = 5,
        }

        //登录成功 主持人或演讲者有操作权限
        private bool authority = false;
        /// <summary>
        /// 禁言标志
        /// </summary>
        private bool forbidden = false;
        //被禁言标志
        private bool forbiddened = false;

        /// <summary>
        /// Members whose names the meeting window updates when they join again.
        /// </summary>
        public List<MeetingUserInfo> AgainstListInfo_Init = new List<MeetingUserInfo>();

        /// <summary>
        /// A plain holder. Nothing in this class reads or sets it apart from the property itself.
        /// </summary>
        private Meeting _meetingInfo = null;
        public Meeting MeetingInfo
        {
            get { return _meetingInfo; }
            set { _meetingInfo = value; }
        }

      

        #endregion
        /// <summary>
        /// Fetches the library's singleton the first time and caches it in the public field. Later
        /// calls return the cached object even if the field was assigned elsewhere.
        /// </summary>
        public CTeamWorkCLIApi GetCTeamWorkCLIApi()
        {
            if (null == TeamWorkCLIApi)
            {
                TeamWorkCLIApi = CTeamWorkCLIApi.GetInstance();
            }

            return TeamWorkCLIApi;
        }

        /// <summary>
        /// Grows by one entry per GetEachConferenceCB call and is cleared by AddGetEachConferenceCB
        /// before each new list request.
        /// </summary>
        private List<MeetingData> meetingInfoList = null;
        /// <summary>
        /// 用于记录会议列表分页的会议名称
        /// </summary>
        private string tempThem = null;

        public string TempTheme
        {
            get { return tempThem; }
            set { tempThem = value; }
        }

        /// <summary>
        /// Raised from ChatMsgCB after Forbiddened changes, on the UI thread.
        /// </summary>
        public delegate void ForbiddenChange();
        public event ForbiddenChange forbiddenChange;

        /// <summary>
        /// Created in Init, which also hands it the API object and attaches it to the view control.
        /// </summary>
        private SViewFrameMacroRecorder _sViewFrameMacroRecorder = null;
        public SViewFrameMacroRecorder SViewFrameMacroRecorder
        {
            set { _sViewFrameMacroRecorder = value; }
            get { return _sViewFrameMacroRecorder; }
        }

        /// <summary>
        /// May return null. IsRecord, SetRecord, IsManulSwitch and SetManulSwitch check for that
        /// before using it.
        /// </summary>
        public CLICMacrosManager GetMacroManager()
        {
            return this.GetCTeamWorkCLIApi().GetMacroManager();
        }
     
        //当前用户在会议中的权限
        private CONF_ROLE role = CONF_ROLE.CONF_ROLE_ATTENDEE;
        public CONF_ROLE CureRole
        {
            get { return role; }
            set { role = value; }
        }

        public bool HasAuthority
        {
            get { return authority; }
            set { authority = value; }
        }

        /// <summary>
        /// HasForbidden is the host-side mute switch and is pushed to the native layer.
        /// Forbiddened, below, records whether the local user is muted. Only chat messages in
        /// ChatMsgCB set it, and it is not forwarded.
        /// </summary>
        public bool HasForbidden
        {
            get { return forbidden; }
            set
            {
                forbidden = value;
                GetCTeamWorkCLIApi().SetIsForbidden(value);
            }
        }

        public bool Forbiddened
        {
            get { return forbiddened; }
            set { forbiddened = value; }
        }

        public void ApplyPermission()
        {
            // Sends the request as a private chat to the host found by GetHostID. The receiving
            // client handles it in ChatMsgCB.
            int userID = GetCTeamWorkCLIApi().GetOwerId();
            GetCTeamWorkCLIApi().Chat("apply_permission_from_host", GetHostID());
        }

        public void Forbidden(bool isForbidden)
        {
            int userID = GetCTeamWorkCLIApi().GetOwerId();
            string operation = "host_open_forbidden_mode";
            if (isForbidden)
            {
                operation = "host_open_forbidden_mode";
            }
            else
            {
                operation = "host_close_forbidden_mode";
            }

            // Sends the mute or unmute command as one private chat to each member except the local
            // user. Members who join later do not receive it.
            CCLIConferenceObject obj = TeamWorkCLIApi.GetConferenceObject();
            List<CLIConfUserInfo> memberList = new List<CLIConfUserInfo>();
            obj.GetMemberList(memberList);
            for (int i = 0; i < memberList.Count; i++)
            {
                // The current user ID is cast to uint so it compares with the unsigned member IDs.
                if (((uint)obj.GetCurUserID()) != memberList[i].userID)
                {
                    GetCTeamWorkCLIApi().Chat(operation, (int)memberList[i].userID);
                }
            }
        }

        public void ForbiddenById(int userId, bool isForbidden)
        {
            string operation = "host_open_forbidden_mode";
            if (isForbidden)
            {
                operation = "host_open_forbidden_mode";
            }
            else
            {
                operation = "host_close_forbidden_mode";
            }
            // After messaging the user, the first ApplyList entry with that ID is flagged.
            // GetApplyUserList then shows the matching forbid icon.
            GetCTeamWorkCLIApi().Chat(operation, userId);
            foreach (ChatInfo info in ApplyList)
            {
                if (info.userId == userId)
                {
                    info.bForbidden = isForbidden;
                    break;
                }
            }
        }

        //解除禁言
        public void ApplyRelieveForbidden()
        {
            int userID = GetCTeamWorkCLIApi().GetOwerId();
            // ChatMsgCB treats this request string and the plain permission request the same way,
            // so both end up in the apply queue.
            GetCTeamWorkCLIApi().Chat("apply_video_and_audio_permission_from_host", GetHostID());
        }

        public int GetHostID()
        {
            int hostID = 0;
            // int.Parse throws when the conference object returns null, an empty string or
            // non-numeric text. The member scan below runs only when the parsed ID is 0.
            CCLIConferenceObject obj = TeamWorkCLIApi.GetConferenceObject();
            hostID = int.Parse(obj.GetHostID());
            if (hostID != 0)
            {
                return hostID;
            }

            // Falls back to scanning members for the host role bit. The last matching member wins,
            // and 0 is returned when no member has the bit.
            List<CLIConfUserInfo> memberList = new List<CLIConfUserInfo>();
            List<MeetingUserInfo> userList = new List<MeetingUserInfo>();
            obj.GetMemberList(memberList);

            for (int i = 0; i < memberList.Count; i++)
            {
                uint userRole = memberList[i].userRole;
                uint role = SViewUtility.RT_ROLE_HOST & userRole;
                if ((SViewUtility.RT_ROLE_HOST & userRole) != 0)
                {
                    hostID = (int)memberList[i].userID;
                }
            }
            return hostID;
        }

        /// <summary>
        /// 登录时候是否是主持人
        /// </summary>
        /// <returns></returns>
        public bool IsMeetingHost()
        {
            return GetCTeamWorkCLIApi().IsHost();
        }


        /// <summary>
        /// 登录TIM
        /// </summary>
        public void Login()
        {
            // Reads the saved Tim account, asks the server for a user signature and then logs in
            // natively. A saved ID is sent as the userid query value. Without one, the server is
            // asked to issue a new account, and that is treated as a first login.
            string userId = null;
            string userSig = null;
            bool isFirstLogin = false;
            TIMInfo = ReadTIMFile();
            string url = UserUtility.GetServiceSimplePath() + @"/api/tim/login/usersig";
            if (TIMInfo != null && !string.IsNullOrEmpty(TIMInfo.UserID))
            {
                url = url + "?userid=" + TIMInfo.UserID;
                isFirstLogin = false;
            }
            else
            {
                isFirstLogin = true;
            }
            // The reply is parsed directly. An empty or non-JSON body makes JObject.Parse throw
            // out of Login.
            string jsonStr = PostData.HttpGet(url);
            JObject ob = JObject.Parse(jsonStr);
            // Only a "return" value of "0" yields an ID and signature. Any other value leaves
            // userId null, which skips the native login below.
            if (ob["return"] != null)
            {
                string result = ob["return"].ToString();
                if ("0" == result)
                {
                    userId = ob["userid"].ToString();
                    userSig = ob["usersig"].ToString();
                    // A saved TIMInfo is kept as read. The ID returned by the server is used for
                    // this login but is not written back into the saved object.
                    if (TIMInfo == null)
                    {
                        TIMInfo = new TIMSetting();
                        TIMInfo.UserID = userId;
                    }
                }
            }
            if (!string.IsNullOrEmpty(userId) && !string.IsNullOrEmpty(userSig))
            {
                //获取辅助信息的配置
                ConfSetting conf = GetConfJson();
                // "pc" is used only if GetConfJson returns null. An empty settings file instead
                // yields an empty Nickname, which is passed on as it is.
                string nickname = "pc";
                if (conf != null)
                {
                    nickname = conf.Nickname;
                }
                SetTIMinfo(userId, userSig, nickname);
                //先登录
                TeamWorkCLIApi.Login();
            }
            // Writing happens only on first login, and only when the server supplied an account.
            if (isFirstLogin && TIMInfo != null)
            {
                //创建管理员账户成功后，将管理员ID保存到本地
                WriteTIMFile(TIMInfo);
            }
        }

        public void SetTIMinfo(string userid, string usersig, string nickname)
        {
            TeamWorkCLIApi.SetTIMinUserInfo(userid, usersig, nickname);
        }
        public void SetTIMConfInfo(string theme, string pwd, string hostid, string time)
        {
            TeamWorkCLIApi.SetTIMConfInfo(theme, pwd, hostid, time);
        }
        /// <summary>
        /// 加入会议
        /// </summary>
        /// <param name="strConfID">会议ID</param>
        /// <param name="strConfPwd">会议密码</param>
        /// <param name="strUserName">加入会议的用户名</param>
        public bool Join(string strConfID, string strConfPwd, string strUserName)
        {
            // Stays -1 when no API object exists, so the call reports failure. Only a native
            // result of 0 counts as joined.
            int nRet = -1;
            if (null != TeamWorkCLIApi)
            {
                nRet = TeamWorkCLIApi.JoinInConference(strConfID, strConfPwd, strUserName);
            }
            if (nRet == 0)
            {
                IsConference = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 创建会议
        /// </summary>
        /// <param name="strConfName">会议名</param>
        /// <param name="strConfPwd">会议密码</param>
        /// <param name="hostName">主持人名称</param>
        /// <returns></returns>
        public bool Create(string strConfName, string strConfPwd, string hostName)
        {
            // In Tim mode the server creates a group first, and the group ID it returns becomes
            // the conference ID passed to NewConference. Otherwise the conference name itself is
            // passed. TIMInfo must already be set by Login, since its UserID is read directly.
            int nRet = -1;
            if (null != TeamWorkCLIApi)
            {
                if (IsUserTimConf)
                {
                    string url = UserUtility.GetServiceSimplePath() + @"/api/tim/group/create";
                    // Each form value is URL-encoded. For example, the name "Design Review" is
                    // sent as name=Design+Review.
                    string postDatas = string.Format("name={0}&userid={1}&host={2}",
                        HttpUtility.UrlEncode(strConfName), HttpUtility.UrlEncode(TIMInfo.UserID), HttpUtility.UrlEncode(hostName));
                    string jsonStr = PostData.HttpPost(url, postDatas);
                    if (!string.IsNullOrEmpty(jsonStr))
                    {
                        JObject ob = JObject.Parse(jsonStr);
                        string result = ob["return"].ToString();
                        if ("0" == result)
                        {
                            // The Tim conference details are set on the native side before
                            // NewConference is called with the new group ID.
                            TeamWorkCLIApi.SetTIMConfInfo(strConfName, strConfPwd, TIMInfo?.UserID, DateTime.Now.ToString("yyy-MM-dd HH:mm:ss"));
                            string tIMConfID = ob["groupid"].ToString();
                            nRet = GetCTeamWorkCLIApi().NewConference(tIMConfID, strConfPwd, hostName);
                        }
                        else
                        {
                            // A non-"0" return shows the server's msg text. nRet stays -1, so
                            // Create reports false.
                            string descMsg = ob["msg"].ToString();
                            SViewUtility.MyMessageBox(descMsg);
                        }
                    }
                }
                else
                {
                    // Without Tim, the user-facing name doubles as the conference identifier.
                    nRet = GetCTeamWorkCLIApi().NewConference(strConfName, strConfPwd, hostName);
                }
            }
            if (nRet == 0)
            {
                IsConference = true;
                return true;
            }
            return false;
        }

        public delegate void GetJoinInConferenceCBHandler(int nResult, IntPtr userData);
        public event GetJoinInConferenceCBHandler GetJoinInConferenceCB;
        /// <summary>
        /// 加入会议成功后登记消息回调
        /// </summary>
        public void AddJoinInConferenceCB()
        {
            if (null != sViewFrame)
            {
                // The registration methods below share this pattern: nothing happens without a
                // frame, the delegate is built once, and each call registers that same instance
                // with the notify object again.
                if (null == joinInConferenceCB)
                {
                    joinInConferenceCB = new CLIJoinConferenceCB(JoinInConferenceCB);
                }
                TeamWorkCLIApi.GetNotifyCB().AddJoinConferenceCB(joinInConferenceCB);
            }
        }

        /// <summary>
        /// 加入会议成功后的事件操作
        /// </summary>
        /// <param name="nResult"></param>
        /// <param name="userData"></param>
        private void JoinInConferenceCB(int nResult, IntPtr userData)
        {
            // Invoke blocks the native caller until every subscriber has run on the UI thread.
            sViewFrame.Dispatcher.Invoke(new Action(() =>
            {
                GetJoinInConferenceCB?.Invoke(nResult, userData);
            }));
        }

        public delegate void GetLeaveConferenceCBHandler(int nResult, IntPtr userData);
        public event GetLeaveConferenceCBHandler GetLeaveConferenceCB;

        /// <summary>
        /// 设置离开会议成功之后的回调
        /// </summary>
        public void AddLeaveConferenceCB()
        {
            if (null != sViewFrame)
            {
                if (null == leaveConferenceCB)
                {
                    leaveConferenceCB = new CLILeaveConferenceCB(LeaveConferenceCB);
                }
                TeamWorkCLIApi.GetNotifyCB().AddLeaveConferenceCB(leaveConferenceCB);
            }
        }

        /// <summary>
        /// 离开会议成功消息回调
        /// </summary>
        /// <param name="nResult"></param>
        /// <param name="userData"></param>
        private void LeaveConferenceCB(int nResult, IntPtr userData)
        {
            sViewFrame.Dispatcher.Invoke(new Action(() =>
            {
                GetLeaveConferenceCB?.Invoke(nResult, userData);
            }));
        }


        /// <summary>
        /// 主持人关闭会议
        /// </summary>
        public void HostCloseMeeting()
        {
            // IsConference is cleared before anything else. Outside Tim mode the server is told
            // through CloseConfServer, which reads the ID from the conference object, before the
            // native close runs.
            IsConference = false;
            if (!IsUserTimConf)
            {
                CloseConfServer();
            }
            GetCTeamWorkCLIApi().CloseConference();
        }

        public void CloseSpecMeeting(string groupID)
        {
            GetCTeamWorkCLIApi().CloseSpecifiedConference(groupID);
        }
        /// <summary>
        /// 离开会议
        /// </summary>
        public void LeaveMeeting()
        {
            // Mirrors HostCloseMeeting. Outside Tim mode the server leave report, OutConfServer,
            // is sent before the native LeaveConference.
            IsConference = false;
            if (!IsUserTimConf)
            {
                OutConfServer();
            }
            GetCTeamWorkCLIApi().LeaveConference();
        }

        //获取会议
        public void GeConfObjInfo()
        {
            // Copies the current conference details into the public string fields. They are not
            // refreshed until this method is called again.
            CCLIConferenceObject obj = TeamWorkCLIApi.GetConferenceObject();
            meetingID = obj.GetConferenceID();
            meetingTheme = obj.GetConferenceName();
            meetingPassword = obj.GetConferencePassword();
            meetingHost = obj.GetHost();
            meetingStartTime = obj.GetConfStartTime();
        }

        public List<MeetingUserData> GetMeetingMemberList()
        {
            // Builds a fresh list on every call, with name, ID and raw role bits copied from each
            // native member entry.
            CCLIConferenceObject obj = TeamWorkCLIApi.GetConferenceObject();
            List<CLIConfUserInfo> memberList = new List<CLIConfUserInfo>();
            List<MeetingUserData> userList = new List<MeetingUserData>();
            obj.GetMemberList(memberList);
            for (int i = 0; i < memberList.Count; i++)
            {
                MeetingUserData userData = new MeetingUserData();
                userData.strName = memberList[i].userName;
                userData.userID = memberList[i].userID;
                userData.userRole = memberList[i].userRole;
                userList.Add(userData);
            }
            return userList;
        }

        public string GetNameByID(int id)
        {
            // Fetches the whole member list on every call, and the last match wins. Returns an
            // empty string when the ID is absent. GetDataByID and GetRoleByID work the same way
            // and return null or 0.
            string strName = "";
            List<MeetingUserData> userList = this.GetMeetingMemberList();
            for (int i = 0; i < userList.Count; i++)
            {
                if (id == userList[i].userID)
                {
                    strName = userList[i].strName;
                }
            }
            return strName;
        }

        public MeetingUserData GetDataByID(int id)
        {
            MeetingUserData userData = null;
            List<MeetingUserData> userList = this.GetMeetingMemberList();
            for (int i = 0; i < userList.Count; i++)
            {
                if (id == userList[i].userID)
                {
                    userData = userList[i];
                }
            }
            return userData;
        }

        public UInt32 GetRoleByID(int id)
        {
            UInt32 role = 0;
            List<MeetingUserData> userList = this.GetMeetingMemberList();
            for (int i = 0; i < userList.Count; i++)
            {
                if (id == userList[i].userID)
                {
                    role = userList[i].userRole;
                }
            }
            return role;
        }

        public List<ApplyUserInfo> GetApplyUserList()
        {
            // For each queued request the member list is fetched twice, once for the role and once
            // for the name.
            List<ApplyUserInfo> infoList = new List<ApplyUserInfo>();

            for (int j = 0; j < ApplyList.Count; j++)
            {
                ApplyUserInfo info = new ApplyUserInfo();
                uint role = GetRoleByID(ApplyList[j].userId);

                info.strName = GetNameByID(ApplyList[j].userId);

                info.UserId = (uint)ApplyList[j].userId;
                info.Role = role;
                // Presenter is checked before attendee. A role with neither bit keeps its raw bits
                // in info.Role and no operate icon.
                if ((SViewUtility.RT_ROLE_PRESENTOR & role) != 0)
                {
                    info.Role = 2;
                    info.OperateImageUrl = info.ctrlAblePath;

                }
                else if ((SViewUtility.RT_ROLE_ATTENDEE & role) != 0)
                {
                    info.Role = 0;
                    info.OperateImageUrl = info.ctrlDisAblePath;
                }

                // The forbid icon reflects the flag set by ForbiddenById, not a state read from
                // the conference.
                if (ApplyList[j].bForbidden == true)
                {
                    info.ForbiddenImageUrl = info.ctrlForbiddenOpenPath;
                }
                else
                {
                    info.ForbiddenImageUrl = info.ctrlForbiddenClosePath;
                }

                // A request whose sender has left resolves to an empty name and is left out of the
                // result. It still stays in ApplyList.
                if (!string.IsNullOrEmpty(info.strName))
                {
                    infoList.Add(info);
                }

            }
            return infoList;
        }

        public uint getUserID()
        {
            CCLIConferenceObject obj = TeamWorkCLIApi.GetConferenceObject();
            return obj.GetCurUserID();
        }
        public List<MeetingUserInfo> GetMeetingMemberListNew()
        {
            // Builds the display rows for the member panel. Button visibility and icons depend on
            // whether the local user is host, is muted (Forbiddened), has authority, and has audio
            // or video open.
            CCLIConferenceObject obj = TeamWorkCLIApi.GetConferenceObject();
            List<CLIConfUserInfo> memberList = new List<CLIConfUserInfo>();
            List<MeetingUserInfo> userList = new List<MeetingUserInfo>();
            obj.GetMemberList(memberList);
            uint myUserID = obj.GetCurUserID();
            // Starts from the native host check, but it can also become true partway through the
            // loop when the local user's row carries the host bit. After that point, later rows
            // get host-only buttons and earlier rows do not.
            bool isMeHost = false;
            if (IsMeetingHost())
            {
                isMeHost = true;
            }
            for (int i = 0; i < memberList.Count; i++)
            {
                MeetingUserInfo userInfo = new MeetingUserInfo();
                uint userRole = memberList[i].userRole;
                string userName = memberList[i].userName;
                uint userID = memberList[i].userID;
                userInfo.UserId = userID;
                // The fourth button defaults to visible for every row when the local user is host.
                // It is overridden below for the local row and for the host row.
                userInfo.IsFourthShow = isMeHost;
                if (userID == myUserID)
                {
                    // The local row's own buttons and its voice and video icons are set only when
                    // the OCX view is not open. The "(我)" suffix is added either way.
                    if (!sViewFrame.IsOCXOpen)//观看模式一直是false状态
                    {
                        if (Forbiddened)//禁言情况下，开音视频按钮不展示
                        {
                            userInfo.IsFirstShow = false;
                            userInfo.IsSecondShow = false;
                            userInfo.IsFourthShow = true;//展示申请开音视频按钮
                            userInfo.ForbiddenImageUrl = userInfo.ctrlApplyUnForbidPath;
                        }
                        else
                        {
                            userInfo.IsFirstShow = true;
                            userInfo.IsSecondShow = true;
                            userInfo.IsFourthShow = false;
                        }

                        if (sViewFrame.MeetingFunctionInit.IsAudioOpen)
                        {
                            userInfo.VoiceImageUrl = userInfo.voiceAblePath;
                        }
                        if (sViewFrame.MeetingFunctionInit.IsVideoOpen)
                        {
                            userInfo.VideoImageUrl = userInfo.videoAblePath;
                        }
                    }
                    userName = userName + "(我)";

                }
                // Roles take precedence in the order host, presenter, attendee. A host row is
                // suffixed, gets Role 1 and hides the fourth button. Its operate icon follows the
                // local HasAuthority flag.
                if ((SViewUtility.RT_ROLE_HOST & userRole) != 0)
                {
                    userName = userName + "(主持人)";
                    if (userID == myUserID)
                    {
                        isMeHost = true;
                    }
                    userInfo.Role = 1;
                    if (HasAuthority)
                    {
                        userInfo.OperateImageUrl = userInfo.ctrlAblePath;
                    }
                    else
                    {
                        userInfo.OperateImageUrl = userInfo.ctrlDisAblePath;
                    }
                    userInfo.IsFourthShow = false;
                }
                else if ((SViewUtility.RT_ROLE_PRESENTOR & userRole) != 0)
                {
                    userInfo.Role = 2;
                    userInfo.OperateImageUrl = userInfo.ctrlAblePath;
                }
                else if ((SViewUtility.RT_ROLE_ATTENDEE & userRole) != 0)
                {
                    userInfo.Role = 0;
                    userInfo.OperateImageUrl = userInfo.ctrlDisAblePath;
                }

                // Every row's forbid icon shows the local user's own Forbiddened state, not that
                // member's.
                if (isMeHost)//会议中用户是主持人时展示禁言按钮
                {
                    userInfo.IsThirdShow = true;
                    if (Forbiddened)//默认是非禁止状态
                    {
                        userInfo.ForbiddenImageUrl = userInfo.ctrlForbiddenOpenPath;
                    }
                    else
                    {
                        userInfo.ForbiddenImageUrl = userInfo.ctrlForbiddenClosePath;
                    }
                }
                userInfo.strName = userName;

                userList.Add(userInfo);
            }
            return userList;
        }

        public delegate void GetEachConferenceCBHandler(List<MeetingData> meetingInfoList);
        public event GetEachConferenceCBHandler GetEachConferenceCBDelegate;

        public void AddGetEachConferenceCB()
        {
            if (null != sViewFrame)
            {
                // The previous results are cleared before the native layer is asked again, so
                // subscribers receive only the conferences reported after this call.
                meetingInfoList?.Clear();
                if (null == getEachConfCB)
                {
                    getEachConfCB = new CLIGetEachConferenceCB(GetEachConferenceCB);
                }
                TeamWorkCLIApi.GetNotifyCB().AddGetEachConferenceCB(getEachConfCB);
                TeamWorkCLIApi.GetConfList();
            }
        }

        /// <summary>
        /// 此回调和上面的AddGetEachConferenceCB注册用于获取服务器当前的会议列表
        /// </summary>
        /// <param name="confID"></param>
        /// <param name="confName"></param>
        /// <param name="confPwd"></param>
        /// <param name="host"></param>
        /// <param name="confType"></param>
        /// <param name="startTime"></param>
        private void GetEachConferenceCB(IntPtr confID, IntPtr confName, IntPtr confPwd, IntPtr host, int confType, IntPtr startTime)
        {
            // This handler does not go through the dispatcher, so subscribers run on the thread
            // that the native layer calls from. Each call passes the same growing list: after the
            // third conference arrives, handlers see three entries.
            if (meetingInfoList == null)
            {
                meetingInfoList = new List<MeetingData>();
            }

            MeetingData info = new MeetingData();
            // Each native string is read as UTF-16, and a null pointer gives a null string.
            info.strName = Marshal.PtrToStringUni(confName);
            info.strId = Marshal.PtrToStringUni(confID);
            info.strHost = Marshal.PtrToStringUni(host);
            info.strStartTime = Marshal.PtrToStringUni(startTime);
            info.strPwd = Marshal.PtrToStringUni(confPwd);
            meetingInfoList.Add(info);

            // Subscribers get the shared list object itself, not a copy.
            this.GetEachConferenceCBDelegate?.Invoke(meetingInfoList);
        }

        public void GetTimConfs()
        {
            // Asks the server for Tim groups and raises the same event as the native list, with a
            // new list built on each call.
            string url = UserUtility.GetServiceSimplePath() + @"/api/tim/group/list";
            string jsonStr = PostData.HttpGet(url);
            if (!string.IsNullOrEmpty(jsonStr))
            {
                TimConfList objData = JSONHelper.ParseFromJson<TimConfList>(jsonStr);
                // No event is raised when the server returns no groups. When groups exist but none
                // is open, an empty list is still raised.
                if (objData.TimConfs.Count > 0)
                {
                    List<MeetingData> list = new List<MeetingData>();
                    foreach (TimConf item in objData.TimConfs)
                    {
                        // Only state "0" entries are kept. For example, three groups with one in
                        // state "0" give a one-entry list. The password is always empty here.
                        if ("0" == item.state)//0 未关闭的会议
                        {
                            MeetingData info = new MeetingData();
                            info.strName = item.name;
                            info.strId = item.id;
                            info.strHost = item.host;
                            info.strStartTime = item.createtime;
                            info.strPwd = "";
                            info.strUserId = item.userid;
                            list.Add(info);
                        }
                    }

                    this.GetEachConferenceCBDelegate?.Invoke(list);
                }
            }
        }




        public delegate void RemoveClosedConferenceCBHandler(IntPtr confID);
        public event RemoveClosedConferenceCBHandler RemoveClosedConferenceCBDelegate;

        /// <summary>
        /// 设置移除已关闭的会议的回调函数
        /// </summary>
        public void AddRemoveClosedConferenceCB()
        {
            if (null != sViewFrame)
            {
                if (null == removeClosedConfCB)
                {
                    removeClosedConfCB = new CLIRemoveClosedConfCB(RemoveClosedConferenceCB);
                }
                TeamWorkCLIApi.GetNotifyCB().AddRemoveClosedConfCB(removeClosedConfCB);
            }
        }
        /// <summary>
        /// 收到移除已关闭会议的消息
        /// </summary>
        /// <param name="confID"></param>
        public void RemoveClosedConferenceCB(IntPtr confID)
        {
            sViewFrame.Dispatcher.Invoke(new Action(() =>
            {
                RemoveClosedConferenceCBDelegate?.Invoke(confID);
            }));
        }

        public delegate void ReceiveMacroCBHandler(int nOperation, IntPtr pMacro, IntPtr userData);
        public event ReceiveMacroCBHandler ReceiveMacroCBDelegate;

        public void AddReceiveMacroCB()
        {
            if (null != sViewFrame)
            {
                if (null == receiveMacroCB)
                {
                    receiveMacroCB = new CLIReceiveMacroCB(ReceiveMacroCB);
                }
                TeamWorkCLIApi.GetNotifyCB().AddReceiveMacroCB(receiveMacroCB);
            }
        }

        /// <summary>
        /// 宏操作处理回调
        /// </summary>
        /// <param name="nOperation"></param>
        /// <param name="pMacro"></param>
        /// <param name="userData"></param>
        public void ReceiveMacroCB(int nOperation, IntPtr pMacro, IntPtr userData)
        {
            // Invoke at Normal priority still blocks the native caller until every subscriber has
            // finished.
            sViewFrame.Dispatcher.Invoke(DispatcherPriority.Normal
                , new Action(() =>
                {
                    ReceiveMacroCBDelegate?.Invoke(nOperation, pMacro, userData);
                }));
        }

        public delegate void ShowOperationDescCBHandler(string des, IntPtr userData);
        public event ShowOperationDescCBHandler ShowOperationDescCBDelegate;

        /// <summary>
        /// 设置需要显示操作描述的回调函数
        /// </summary>
        public void AddShowOperationDescCB()
        {
            if (null != sViewFrame)
            {
                if (null == showDescCB)
                {
                    showDescCB = new CLIShowOperationDescCB(ShowDescCB);
                }
                TeamWorkCLIApi.GetNotifyCB().AddShowOperationDescCB(showDescCB);
            }
        }

        public delegate void AddUserCBHandler(IntPtr ConfUserInfo, IntPtr userData);
        public event AddUserCBHandler AddUserCBDelegate;

        /// <summary>
        /// 设置加人消息回调
        /// </summary>
        public void AddOtherUserJoinMettingCB()
        {
            if (null != sViewFrame)
            {
                if (null == addUserCB)
                {
                    addUserCB = new CLIAddUserCB(AddUserCB);
                }
                TeamWorkCLIApi.GetNotifyCB().AddAddUserCB(addUserCB);
            }
        }

        public delegate void RemoveUserCBHandler(IntPtr ConfUserInfo, IntPtr userData);
        public event RemoveUserCBHandler RemoveUserCBDelegate;

        /// <summary>
        /// 设置他人离开会议成功的事件回调
        /// </summary>
        public void AddOtherUserLeaveMettingCB()
        {
            if (null != sViewFrame)
            {
                if (null == removeUserCB)
                {
                    removeUserCB = new CLIRemoveUserCB(RemoveUserCB);
                }
                TeamWorkCLIApi.GetNotifyCB().AddRemoveUserCB(removeUserCB);
            }
        }

        public delegate void GetFileMD5CBHandler(IntPtr ConfUserInfo, IntPtr userData);
        public event GetFileMD5CBHandler GetFileMD5CBDelegate;

        /// <summary>
        /// 设置获取MD5值的回调
        /// </summary>
        public void AddGetFileMD5CB()
        {
            if (null != sViewFrame)
            {
                if (null == getFileMD5CB)
                {
                    getFileMD5CB = new CLIGetFileMD5CB(GetFileMD5CB);
                }
                TeamWorkCLIApi.GetNotifyCB().AddGetFileMD5CB(getFileMD5CB);
            }
        }
        public delegate void CloseConferenceCBHandler(int nResult, IntPtr userData);
        public event CloseConferenceCBHandler CloseConferenceCBDelegate;
        /// <summary>
        /// 设置关闭会议回调
        /// </summary>
        public void AddCloseConferenceCB()
        {
            if (null != sViewFrame)
            {
                if (null == closeConferenceCB)
                {
                    closeConferenceCB = new CLICloseConferenceCB(CloseConferenceCB);
                }
                TeamWorkCLIApi.GetNotifyCB().AddCloseConferenceCB(closeConferenceCB);
            }
        }


        #region 会议回调

        /// <summary>
        /// 用户角色改变的通知
        /// </summary>
        public delegate void RoleChangeCBHandler(IntPtr pMacro, IntPtr userData);
        public event RoleChangeCBHandler roleChangeCBdelegate;

        public void AddChangeUserRoleCB()
        {
            if (null != sViewFrame)
            {
                if (null == modifyUserCB)
                {
                    modifyUserCB = new CLIModifyUserCB(ChangeRoleCB);
                }
                TeamWorkCLIApi.GetNotifyCB().AddModifyUserCB(modifyUserCB);
            }
        }
        /// <summary>
        /// 改变角色的回调
        /// </summary>
        /// <param name="ConfUserInfo"></param>
        /// <param name="userData"></param>
        public void ChangeRoleCB(IntPtr ConfUserInfo, IntPtr userData)
        {
            // Subscribers receive the raw pointer before this method reads it. The role handling
            // below acts only when the changed member is the local user.
            sViewFrame.Dispatcher.Invoke(DispatcherPriority.Normal
                    , new Action(() =>
                    {
                        roleChangeCBdelegate?.Invoke(ConfUserInfo, userData);

                        // Unlike ChatMsgCB, the pointer here is the structure's own address, so it
                        // is passed without being dereferenced.
                        CLIConfUserInfo userInfo = new CLIConfUserInfo();
                        unsafe
                        {
                            userInfo.UnmanagedPtr2ManagedStru((IntPtr)(void*)ConfUserInfo);
                        }
                        uint userIDOfRoleChange = TeamWorkCLIApi.GetConferenceObject().GetCurUserID();

                        // Gaining the presenter bit grants authority and switches to the host
                        // layout. The attendee bit removes both. Any other role, including host
                        // alone, leaves the UI as it is.
                        if (userIDOfRoleChange == userInfo.userID)
                        {
                            if ((SViewUtility.RT_ROLE_PRESENTOR & userInfo.userRole) != 0)
                            {
                                HasAuthority = true;
                                sViewFrame.GetLayoutManager().ShowHostUI();
                            }
                            else if ((SViewUtility.RT_ROLE_ATTENDEE & userInfo.userRole) != 0)
                            {
                                HasAuthority = false;
                                sViewFrame.GetLayoutManager().ShowAttendeeUI();
                            }
                        }

                    }));
        }
        /// <summary>
        /// 增加会议成员
        /// </summary>
        /// <param name="ConfUserInfo"></param>
        /// <param name="userData"></param>
        public void AddUserCB(IntPtr ConfUserInfo, IntPtr userData)
        {
            sViewFrame.Dispatcher.Invoke(new Action(() =>
            {
                AddUserCBDelegate?.Invoke(ConfUserInfo, userData);
            }));
        }
        /// <summary>
        /// 移除会议成员
        /// </summary>
        /// <param name="ConfUserInfo"></param>
        /// <param name="userData"></param>
        public void RemoveUserCB(IntPtr ConfUserInfo, IntPtr userData)
        {
            sViewFrame.Dispatcher.Invoke(new Action(() =>
            {
                RemoveUserCBDelegate?.Invoke(ConfUserInfo, userData);
            }));
        }
        /// <summary>
        /// 控制信令的显示
        /// </summary>
        public void ShowDescCB(IntPtr des, IntPtr userData)
        {
            // The text is copied from native memory before BeginInvoke. BeginInvoke returns at
            // once, so the handler that runs later uses this managed copy.
            string strDesc = Marshal.PtrToStringUni(des);

            // Only non-empty descriptions containing a colon reach subscribers. Everything else is
            // dropped silently.
            sViewFrame.Dispatcher.BeginInvoke(DispatcherPriority.Normal
                , new Action(() =>
                {
                    if (!string.IsNullOrEmpty(strDesc) && strDesc.Contains(":"))
                    {
                        ShowOperationDescCBDelegate?.Invoke(strDesc, userData);
                    }
                }));
        }

        public IntPtr GetFileMD5CB(IntPtr filePath)
        {
            // Runs on the calling native thread, hashing the named file with
            // MeetingUtility.GetFileMD5.
            string path = Marshal.PtrToStringUni(filePath);
            string md5 = MeetingUtility.GetFileMD5(path);
            // The string is copied into unmanaged memory from StringToHGlobalUni and is not freed
            // here. Releasing it is left to whoever receives the pointer.
            return Marshal.StringToHGlobalUni(md5);
        }
        /// <summary>
        /// 关闭会议的回调
        /// </summary>
        /// <param name="nResult"></param>
        /// <param name="userData"></param>
        public void CloseConferenceCB(int nResult, IntPtr userData)
        {
            sViewFrame.Dispatcher.Invoke(new Action(() =>
            {
                CloseConferenceCBDelegate?.Invoke(nResult, userData);
            }));
        }

        public void CloseConfServer()
        {
            // Does nothing when no conference ID is available or the server reply is empty. Only
            // ResponseFlag "1" shows an error; any other flag is treated as done.
            CCLIConferenceObject obj = GetCTeamWorkCLIApi().GetConferenceObject();
            string meetingID = obj.GetConferenceID();
            if (string.IsNullOrEmpty(meetingID))
            {
                return;
            }
            string postData = string.Format("meetingid={0}", meetingID);
            string uploadConferenceInfoUrl = sViewFrame.GetServiceUrl() + @"meeting/close";
            string jsonUpload = PostData.HttpPost(uploadConferenceInfoUrl, postData);
            if (string.IsNullOrEmpty(jsonUpload))
            {
                return;
            }
            var objData = JSONHelper.ParseFromJson<UploadConferenceInfoJson>(jsonUpload);
            if (objData.ResponseFlag == "1")
            {
                UIHelper.ShowInfo(sViewFrame, Application.Current.FindResource("MsgError") as string, objData.FailureMsg);
            }
        }

        public void OutConfServer()
        {
            CCLIConferenceObject obj = GetCTeamWorkCLIApi().GetConferenceObject();
            string meetingID = obj.GetConferenceID();
            if (string.IsNullOrEmpty(meetingID))
            {
                return;
            }
            Computer comCtl = new Computer();
            string MacAddress = comCtl.GetMacAddress();
            // The machine's MAC address is sent as deviceid. Here any ResponseFlag other than "0"
            // shows the server's failure message, a stricter check than CloseConfServer uses.
            string postData = string.Format("meetingid={0}&deviceid={1}", meetingID, MacAddress);
            string url = sViewFrame.GetServiceUrl() + @"meeting/out";
            string jsonUpload = PostData.HttpPost(url, postData);
            if (string.IsNullOrEmpty(jsonUpload))
            {
                return;
            }
            var objData = JSONHelper.ParseFromJson<UploadConferenceInfoJson>(jsonUpload);
            if (objData.ResponseFlag != "0")
            {
                UIHelper.ShowInfo(sViewFrame, Application.Current.FindResource("MsgError") as string, objData.FailureMsg);
            }
        }


        /// <summary>
        /// 移除所有回调
        /// </summary>
        public void RemoveAllCB()
        {
            // Unregisters each callback that was built. Only getEachConfCB is also cleared, so
            // AddGetEachConferenceCB builds a fresh delegate next time, while the other fields
            // keep their instances for reuse.
            if (null != receiveMacroCB)
            {
                TeamWorkCLIApi.GetNotifyCB().RemoveReceiveMacroCB(receiveMacroCB);
            }

            if (null != showDescCB)
            {
                TeamWorkCLIApi.GetNotifyCB().RemoveShowOperationDescCB(showDescCB);
            }

            if (null != addUserCB)
            {
                TeamWorkCLIApi.GetNotifyCB().RemoveAddUserCB(addUserCB);
            }

            if (null != removeUserCB)
            {
                TeamWorkCLIApi.GetNotifyCB().RemoveRemoveUserCB(removeUserCB);
            }

            if (null != getFileMD5CB)
            {
                TeamWorkCLIApi.GetNotifyCB().RemoveGetFileMD5CB(getFileMD5CB);
            }

            if (null != closeConferenceCB)
            {
                TeamWorkCLIApi.GetNotifyCB().RemoveCloseConferenceCB(closeConferenceCB);
            }

            if (null != modifyUserCB)
            {
                TeamWorkCLIApi.GetNotifyCB().RemoveModifyUserCB(modifyUserCB);
            }

            if (null != getEachConfCB)
            {
                TeamWorkCLIApi.GetNotifyCB().RemoveGetEachConferenceCB(getEachConfCB);
                getEachConfCB = null;
            }
            // After the callbacks are removed, the native side leaves the conference and deletes
            // its web access sink, whether or not a conference was joined.
            TeamWorkCLIApi.LeaveConference();
            TeamWorkCLIApi.DeleteWebAccessSink();
        }
        #endregion

        public void Init()
        {
            // The API object is fetched before the macro recorder, which receives it. The Tim mode
            // is set before the native Init runs.
            GetCTeamWorkCLIApi();
            _sViewFrameMacroRecorder = new SViewFrameMacroRecorder(this.sViewFrame);
            _sViewFrameMacroRecorder.TeamWorkCliApi = TeamWorkCLIApi;
            sViewFrame.viewControl.MacroRecorder = _sViewFrameMacroRecorder;
            TeamWorkCLIApi.SetIsUseTim(IsUseTim);
            //初始化
            TeamWorkCLIApi.Init();
        }

        /// <summary>
        /// 流程记录保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void SaveFastPic(object sender, RoutedEventArgs e)
        {
            // Saves a screenshot of the model view under HistoryDirectory, in a subfolder named
            // after the conference ID. The action is also logged as an Operation in the macro
            // processor's meeting record. Without a conference object nothing happens.
            CCLIConferenceObject obj = GetCTeamWorkCLIApi().GetConferenceObject();
            string confid = "";
            if (obj != null)
                confid = obj.GetConferenceID();
            else
            {
                return;
            }

            Operation operation = new Operation();

            int id = GetCTeamWorkCLIApi().GetOwerId();
            operation.operatoror = GetCTeamWorkCLIApi().GetNameFormId(id);
            operation.operatetime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            // Needs an opened model with read paths. Otherwise the user is asked to open a model
            // first.
            if (sViewFrame.IsOpendModel() && sViewFrame.readPaths != null)
            {
                string modelName = sViewFrame.GetCurModelName();
                // When no model name is available, the file name after the last backslash of
                // ReadFilePath is used; for example, D:\models\gear.svl gives gear.svl. A path
                // with no backslash stops the method before anything is logged.
                if (confid == null || modelName == null)
                {
                    string filepath = sViewFrame.viewControl.ReadFilePath;
                    int index = filepath.LastIndexOf("\\");
                    if (index == -1) return;
                    else modelName = filepath.Substring(index + 1, filepath.Length - index - 1);
                }
                operation.operate = confid + "_" + modelName + "_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + ".png";
                // The operation is logged before the screenshot is attempted, so the record stays
                // even if saving fails. Its name follows the pattern confid_model_timestamp.png,
                // for example 12_gear.svl_ followed by the time stamp.
                sViewFrame.MarcoProcessor.meetingRec.operations.operation.Add(operation);
                string mypath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                string path = SViewUtility.HistoryDirectory;
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                // Both the history folder and the per-conference folder are created on demand.
                string confPath = path + "\\" + confid;
                if (!Directory.Exists(confPath))
                {
                    Directory.CreateDirectory(confPath);
                }

                string readfilepath = Path.Combine(confPath, operation.operate);
                bool isSuccess = SViewUtility.SaveScreenShot(readfilepath, sViewFrame);
                if (isSuccess == true)
                {
                    string info = ControlResource.FindString("SavePicTo") + readfilepath;
                    UIHelper.ShowSuccess(sViewFrame, Application.Current.FindResource("MsgTip") as string, info);
                }
                else
                {
                    string info = ControlResource.FindString("SavePicFailure");
                    UIHelper.ShowWarning(sViewFrame, Application.Current.FindResource("Warning") as string, info);
                }

            }
            else
            {
                sViewFrame.ShowOpenModelFirst();

            }


        }

        /// <summary>
        /// 对比md5码
        /// </summary>
        /// <param name="strFileMd5"></param>
        /// <returns></returns>
        public bool CompareCorFile(string strFileMd5)
        {
            // Returns true only when exactly one file is open and its MD5 equals the given text.
            // Equals is an ordinal, case-sensitive comparison, so hex digits in a different case
            // do not match.
            bool Flag = false;
            if (sViewFrame.readPaths == null || sViewFrame.readPaths.Length == 0)
            {
                return false;
            }
            string[] tempfilepath = sViewFrame.readPaths;
            if (tempfilepath.Length > 1)
            {
                return false;
            }
            else
            {
                string filepath = tempfilepath[0];
                string fileMd5 = MeetingUtility.GetFileMD5(filepath);
                if (fileMd5.Equals(strFileMd5))
                {
                    Flag = true;
                }
            }
            return Flag;
        }

        /// <summary>
        /// 用户管理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void exitUserManager_Click(object sender, RoutedEventArgs e)
        {
            // Signs the device out. The stored OnlineId is sent as the meetingid form value along
            // with the MAC address, and both global login fields are reset only when the server
            // returns "0".
            string OnlineId = LoginUserGlobal.OnlineId;
            if (string.IsNullOrEmpty(OnlineId))
            {
                UIHelper.ShowInfo(sViewFrame, Application.Current.FindResource("MsgInfo") as string, ControlResource.FindString("NoUserLogout"));
                return;
            }
            Computer comCtl = new Computer();
            string MacAddress = comCtl.GetMacAddress();
            string postData = string.Format("meetingid={0}&deviceid={1}", OnlineId, MacAddress);
            string url = sViewFrame.GetServiceUrl() + @"meeting/out";
            string jsonLogin = PostData.HttpPost(url, postData);
            if (string.IsNullOrEmpty(jsonLogin))
            {
                return;
            }
            var loginJson = JSONHelper.ParseFromJson<RegisterJson>(jsonLogin);
            if (loginJson.ResponseFlag == "0")
            {
                string desc = ControlResource.FindString("LoginOutsuccessful");
                UIHelper.ShowInfo(sViewFrame, Application.Current.FindResource("MsgInfo") as string, desc);
                LoginUserGlobal.OnlineId = null;
                LoginUserGlobal.bEdit = true;
            }
            else
            {
                UIHelper.ShowInfo(sViewFrame, Application.Current.FindResource("MsgInfo") as string, loginJson.FailureMsg);
            }
        }


        public void OpenFileCB(string fileName, string strMD5)
        {
            //判断文件夹下面是否有该文件
            bool isExistsFile = false;
            // Opens a shared model by MD5: first the samples folder under the application
            // directory is searched, then the download folder. Only if neither holds a match is
            // the server asked for the model.
            string appPath = AppDomain.CurrentDomain.BaseDirectory;
            // The name is lowercased before it is shown in the title and used as the download file
            // name.
            fileName = fileName.ToLower();

            PluginToolBar.MainRibbonMenu.CenterTitle = "SView[" + fileName + "]";

            string sampleDir = appPath + @"\samples\";
            // A match in either folder opens the file through ReceiveOpenFileMsg. This method then
            // returns without any server call.
            isExistsFile = CheckIsFileExistsPath(sampleDir, strMD5);
            if (!isExistsFile)
            {
                isExistsFile = CheckIsFileExistsPath(SViewUtility.DownloadDirectory, strMD5);
            }

            if (!isExistsFile)
            {
                CCLIConferenceObject obj = GetCTeamWorkCLIApi().GetConferenceObject();
                string meetingID = obj.GetConferenceID();

                string postData2 = string.Format("meetingid={0}", meetingID);
                string url = sViewFrame.GetServiceUrl() + @"meeting/info";
                string jsonRetrieve2 = PostData.HttpPost(url, postData2);

                if (string.IsNullOrEmpty(jsonRetrieve2))
                {
                    string descStr = ControlResource.FindString("GetConfInfoFailure");
                    UIHelper.ShowError(sViewFrame, Application.Current.FindResource("MsgError") as string, descStr);
                    return;
                }

                // Only ResponseFlag "0" leads to a download. The URL is built from the meeting's
                // ModelId with type=0.
                MeetingUtility.MeetingInfoJson meetingInfoJson = JSONHelper.ParseFromJson<MeetingUtility.MeetingInfoJson>(jsonRetrieve2);
                if (meetingInfoJson.ResponseFlag == "0")
                {
                    MeetingUtility.MeetingDetail model = meetingInfoJson.meeting;
                    string downLoadSite = sViewFrame.GetServiceUrl() + @"meeting/download?modelid=" + model.ModelId + "&type=0";

                    if (string.IsNullOrEmpty(downLoadSite))
                    {
                        string tempStr = ControlResource.FindString("DownloadSiteEmpty");
                        UIHelper.ShowWarning(sViewFrame, Application.Current.FindResource("Warning") as string, tempStr);
                        return;
                    }

                    //下载模型
                    var value = SViewMessageBox.Show(ControlResource.FindString("ConfModelNotExistDownload"), ControlResource.FindString("MsgTip"), SViewMessageBox.MessageBoxButton.OKCancel);
                    // The download starts only after the user confirms. Cancelling leaves the
                    // model missing without further notice.
                    if (value == SViewMessageBox.MessageBoxResult.OK)
                    {
                        try
                        {
                            // The lowercased file name is joined to the download folder. A name
                            // that resolves outside it, for example ..\gear.svl, is rejected with
                            // an exception that the catch below shows as a message.
                            string sitePath = Path.Combine(SViewUtility.DownloadDirectory, fileName);
                            if (!IsPathInFolder(sitePath, SViewUtility.DownloadDirectory))
                            {
                                throw new ArgumentOutOfRangeException("fileName");
                            }

                            sViewFrame.GetDownLoadManager().DownloadCorporationModel(downLoadSite, sitePath);
                            // Drops any cached MD5 for this path, so the next scan hashes the
                            // downloaded file instead of reusing the old value.
                            _dicFilePath2Md5.Remove(sitePath);
                        }
                        catch (Exception ex)
                        {
                            UIHelper.ShowInfo(sViewFrame, Application.Current.FindResource("MsgError") as string, ex.Message);
                            return;
                        }
                    }
                }
                else
                {
                    UIHelper.ShowInfo(sViewFrame, Application.Current.FindResource("MsgInfo") as string, meetingInfoJson.FailureMsg);
                    return;
                }
            }
        }

        private static bool IsPathInFolder(string filePath, string folder)
        {
            // Both paths are resolved with GetFullPath, and an empty folder means the current
            // directory. The root gets a trailing separator, so C:\dl does not accept
            // C:\dl2\a.svl, and the path must be longer than the root, so C:\dl\ itself is
            // rejected. The comparison ignores case.
            string root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            string fullPath = Path.GetFullPath(filePath);
            return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase) && fullPath.Length > root.Length;
        }

        /// <summary>
        /// 是否存在
        /// </summary>
        /// <returns></returns>
        private bool CheckIsFileExistsPath(string path, string md5)
        {
            string fMd5 = "";

            // The cache is checked first across every folder scanned so far, not just the one
            // passed in. A file cached from the download folder can therefore be opened during the
            // samples search.
            foreach (var pair in _dicFilePath2Md5)
            {
                if (pair.Value == md5)
                {
                    string[] vs = new string[] { pair.Key };
                    sViewFrame.ReceiveOpenFileMsg(vs);
                    return true;
                }
            }

            // DirectoryInfo.GetFiles throws if the folder does not exist, and the exception
            // propagates to the caller.
            DirectoryInfo folder = new DirectoryInfo(path);
            FileInfo[] infos = folder.GetFiles();
            foreach (FileInfo info in infos)
            {
                // Only names ending in .svlx or .svl are hashed. EndsWith here is case-sensitive,
                // so .SVL files are skipped.
                if (info.Name.EndsWith(".svlx") || info.Name.EndsWith(".svl"))
                {
                    // The path is built by plain concatenation, so the folder argument must
                    // already end with a separator for the result to name the file.
                    var filePath = path + info.Name;
                    // Files hashed earlier reuse their cached MD5, so each file is hashed at most
                    // once until its entry is removed.
                    if (!_dicFilePath2Md5.TryGetValue(filePath, out fMd5))
                    {
                        fMd5 = MeetingUtility.GetFileMD5(filePath);
                        _dicFilePath2Md5.Add(filePath, fMd5);
                    }
                    if (md5.Equals(fMd5))
                    {
                        string[] vs = new string[] { filePath };
                        sViewFrame.ReceiveOpenFileMsg(vs);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 查看当前会议是否开启动态宏录制
        /// </summary>
        /// <returns></returns>
        public bool IsRecord()
        {
            // The macro manager is fetched twice. Both calls go through the same cached API
            // object.
            if (this.GetMacroManager() == null)
                return false;
            return GetMacroManager().IsRecord();
        }

        /// <summary>
        /// 设置宏录制开启状态
        /// </summary>
        /// <param name="isRecord"></param>
        public void SetRecord(bool isRecord)
        {
            if (this.GetMacroManager() != null)
                this.GetMacroManager().SetRecord(isRecord);
        }

        /// <summary>
        /// 查看当前是否开启手动录制状态
        /// </summary>
        /// <returns></returns>
        public bool IsManulSwitch()
        {
            if (this.GetMacroManager() == null)
            {
                return false;
            }
            return this.GetMacroManager().IsManulSwitch();
        }

        /// <summary>
        /// 设置手动录制开关
        /// </summary>
        /// <param name="bSwicth"></param>
        public void SetManulSwitch(bool bSwicth)
        {
            if (this.GetMacroManager() != null)
            {
                this.GetMacroManager().SetManulSwitch(bSwicth);
            }
        }

        /// <summary>
        /// 此配置文件是用于保存初始化会议时需要的参数
        /// </summary>
        /// <returns></returns>
        public ConfSetting GetConfJson()
        {

            // Makes sure the files exist before reading. An empty template ConfSetting.json is
            // created in the current directory if missing. The conference folder under the
            // documents path is created, and the template is copied there when no settings file
            // exists. Deserialization errors are thrown back to the caller, including the
            // constructor.
            ConfSetting settings = new ConfSetting();
            string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string jsonFile = Path.Combine(path, SViewUtility.WorkDirectory + @"conference\ConfSetting.json");

            //如果Path路径下没有 conference文件夹和ConfSetting.json文件则创建
            string path2 = Path.Combine(path, SViewUtility.WorkDirectory + @"conference");
            // The template lives in the process's current directory, not the application folder,
            // so its location depends on where the program was started.
            string jsonFile2 = Environment.CurrentDirectory + @"\ConfSetting.json";
            if (!File.Exists(jsonFile2))
            {
                File.Create(jsonFile2).Close();
            }

            if (!Directory.Exists(path2))
            {
                Directory.CreateDirectory(path2);
            }

            // An existing settings file is never overwritten here. Only a missing one is seeded
            // from the template.
            if (!File.Exists(jsonFile))
            {
                File.Copy(jsonFile2, jsonFile);
            }


            string confJsonStr = File.ReadAllText(jsonFile);

            // An empty file, including a freshly created template, gives blank settings.
            if (string.IsNullOrEmpty(confJsonStr))
            {
                settings.Site = settings.Nickname = settings.LoginCount = settings.LoginPw = settings.ConfIndex = "";
                return settings;
            }
            else
            {
                try
                {
                    // A non-empty file must hold valid JSON, and whatever the serializer returns
                    // is passed back unchanged.
                    settings = MeetingRecord.SerializerHelper.Deserialize<ConfSetting>(confJsonStr);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return settings;

        }

        public void WriteConfJsonFile(ConfSetting curConfSet)
        { 
            // Does not create the conference folder itself. File.Copy below needs it to exist
            // already, as GetConfJson ensures.
            string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string jsonFile = Path.Combine(path, SViewUtility.WorkDirectory + @"conference\ConfSetting.json");

            string jsonFile2 = Environment.CurrentDirectory + @"\ConfSetting.json";
            if (!File.Exists(jsonFile2))
            {
                File.Create(jsonFile2).Close();
            }

            if (!File.Exists(jsonFile))
            {
                File.Copy(jsonFile2, jsonFile);
            }

            // The file is deleted first, so opening it in Append mode writes into a new, empty
            // file. The net effect is that the contents are replaced by the JSON and a newline.
            File.Delete(jsonFile);
            string setAllJson = MeetingRecord.ObjectToJson(curConfSet);
            // The streams are closed by hand. An exception while writing leaves them open until
            // they are finalized.
            FileStream fs = new FileStream(jsonFile, FileMode.Append, FileAccess.Write);
            StreamWriter sw = new StreamWriter(fs);
            sw.WriteLine(setAllJson);
            sw.Flush();
            sw.Close();
            fs.Close();
        }

        public TIMSetting GetTimObj()
        {
            return TIMInfo;
        }

        public TIMSetting ReadTIMFile()
        {
            // Returns null when the file is missing or empty. Login reads that null as a first
            // login and asks the server for a new account.
            TIMSetting timInfo = new TIMSetting();
            string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string jsonFile = Path.Combine(path, SViewUtility.WorkDirectory + @"conference\TIMSetting.json");

            // Missing and empty files are treated alike. Malformed JSON is rethrown to Login.
            if (!File.Exists(jsonFile))
            {
                return null;
            }

            string confJsonStr = File.ReadAllText(jsonFile);

            if (string.IsNullOrEmpty(confJsonStr))
            {
                return null;
            }
            else
            {
                try
                {
                    timInfo = MeetingRecord.SerializerHelper.Deserialize<TIMSetting>(confJsonStr);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return timInfo;
        }

        public void WriteTIMFile(TIMSetting timInfo)
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string jsonFile = Path.Combine(path, SViewUtility.WorkDirectory + @"conference\TIMSetting.json");

            // Expects the conference folder to exist already, as GetConfJson creates it.
            string setAllJson = MeetingRecord.ObjectToJson(timInfo);
            // The file is replaced by the one JSON object.
            FileStream fs = new FileStream(jsonFile, FileMode.Create, FileAccess.Write);
            StreamWriter sw = new StreamWriter(fs);
            sw.WriteLine(setAllJson);
            sw.Flush();
            sw.Close();
            fs.Close();
        }

        public void SetIsUseTim()
        {
            // Pushes the current IsUseTim to the native layer again, for example after it changes
            // following Init. Nothing happens before an API object exists.
            if (TeamWorkCLIApi != null)
            {
                TeamWorkCLIApi.SetIsUseTim(IsUseTim);
            }
        }

        public void SyncNotification()
        {
            if (TeamWorkCLIApi != null)
            {
                TeamWorkCLIApi.SyncNotification();
            }
        }
    }
}
