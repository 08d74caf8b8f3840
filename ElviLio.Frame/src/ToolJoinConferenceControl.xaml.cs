/*
 * Provides the toolbar for joining, creating, configuring and reviewing conferences, and reacts to
 * join and leave results raised by the frame's meeting user manager. The constructor stores the
 * frame in a static field and subscribes to the manager's join and leave callbacks, and each
 * button opens a modal dialog. After a successful join the control posts conference and user data
 * to the frame's web service and swaps itself for the in-conference toolbar. On leaving it posts
 * removal requests, resets the member count, stops the timer and hides remote cursors. The static
 * members read the same frame field, so the callbacks act on the frame most recently passed to a
 * constructor.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using ElviLio.Base.Utils;
using ElviLio.Frame.Meetings;
using ElviLio.Frame.Conference.ConfMemNum;
using TeamWorkCLI;
using System.Web.Script.Serialization;
using System.Runtime.Serialization.Json;
using ElviLio.SViewUser;

namespace ElviLio.Frame
{
    /// <summary>
    /// ToolJoinconfrenceControl.xaml 的交互逻辑
    /// </summary>
    public partial class ToolJoinConferenceControl : UserControl
    {
        /// <summary>
        /// Static so the static leave callback and the static removal helpers can reach the frame;
        /// each new instance overwrites it.
        /// </summary>
        static SViewFrame mainwin = null;
        /// <summary>
        /// Holds the last join dialog so a successful join callback can close it.
        /// </summary>
        JoinConfWindow joinConfWindow = null;

        public ToolJoinConferenceControl(SViewFrame sViewFrame)
        {
            mainwin = sViewFrame;
            // With a null frame the method returns before InitializeComponent, so no UI is built
            // and no callbacks are subscribed.
            if (null == mainwin) return;

            InitializeComponent();

            if (mainwin != null)
            {
                // The manager's callback registration runs before the handlers below are attached.
                mainwin.GetMeetingUserManager().AddJoinInConferenceCB();
                mainwin.GetMeetingUserManager().AddLeaveConferenceCB();

                sViewFrame.GetMeetingUserManager().GetJoinInConferenceCB += new MeetingUserManager.GetJoinInConferenceCBHandler(JoinInConferenceCB);
                sViewFrame.GetMeetingUserManager().GetLeaveConferenceCB += new MeetingUserManager.GetLeaveConferenceCBHandler(LeaveConferenceCB);
            }
        }

        ~ToolJoinConferenceControl()
        {

        }

        private void buttonJoinconf_Click(object sender, RoutedEventArgs e)
        {
            joinConfWindow = new JoinConfWindow(mainwin);
            // Owning the dialog by the frame's window keeps it modal over that window; ShowDialog
            // blocks until it closes.
            joinConfWindow.Owner = Window.GetWindow(mainwin);
            joinConfWindow.ShowDialog();
        }

        private void buttonCreateconf_Click(object sender, RoutedEventArgs e)
        {
            // The create dialog opens only when LicMan.GetLicenseState(6) returns true; otherwise
            // the click does nothing.
            if (!LicMan.GetLicenseState(6))
                return;
            CreateConfWindow createConfWindow = new CreateConfWindow(mainwin);
            createConfWindow.Owner = Window.GetWindow(mainwin);
            createConfWindow.ShowDialog();
        }

        private void buttonUsersetting_Click(object sender, RoutedEventArgs e)
        {
            SettingConfWindow settingConfWindow = new SettingConfWindow(mainwin);
            settingConfWindow.Owner = Window.GetWindow(mainwin);
            settingConfWindow.ShowDialog();
        }

        /// <summary>
        /// A result of 0 counts as success, and any other value shows the localized join-failure
        /// message.
        /// </summary>
        void JoinInConferenceCB(int nResult, IntPtr userData)
        {
            if (nResult == 0)
            {
                if (joinConfWindow != null)
                {
                    joinConfWindow.Close();
                }
                // The host posts conference info before the user entry, because
                // AddConfInfoToServer may fill an empty host with the presenter name, which
                // AddConfUserToServer then copies into meetingHost.
                if (mainwin.GetMeetingUserManager().IsMeetingHost())//会议发起人
                {
                    AddConfInfoToServer();
                    AddConfUserToServer();

                    if (mainwin.IsOpendModel())
                    {
                        mainwin.MarcoProcessor.CreateCofUploadModel();
                    }
                }
                else
                {
                    AddConfUserToServer();
                }

                mainwin.MarcoProcessor.RecordOpenMeetingFile();
                if (mainwin.loadingWait.Visibility == Visibility.Visible)
                {
                    mainwin.loadingWait.Visibility = Visibility.Collapsed;
                }

                // Only when the manager reports an active conference is this toolbar removed and
                // replaced by a ToolConferenceControl, with its cursor and model buttons set to
                // checked.
                if (mainwin.GetMeetingUserManager().IsConference)
                {
                    mainwin.DeleteControl();
                    ToolConferenceControl toolConferenceControl = new ToolConferenceControl(mainwin);
                    mainwin.InsertControl(toolConferenceControl);
                    mainwin.AddToolConference(toolConferenceControl);

                    toolConferenceControl.buttonCursor.IsChecked = true;
                    toolConferenceControl.buttonModel.IsChecked = true;
                }

                // Started here and stopped in LeaveConferenceCB.
                time.aTimer.Start();
            }
            else
            {
                string result = ControlResource.FindString("JoinFailure");
                ElviLio.Frame.Utils.SViewUtility.MyMessageBox(result);
            }

        }

        static void LeaveConferenceCB(int nResult, IntPtr userData)
        {
            // A result of 40100 runs the conference control's exit handler with "AutoLeave" as
            // sender and shows a message instead of the normal cleanup.
            if (nResult.Equals(40100))
            {
                mainwin.GetConferenceControl().buttonExit_Click("AutoLeave", null);

                MessageBox.Show("没有连接到网络,会议自动解散!");
            }
            else
            {
                // Only the host closes the conference record on the server; every leaver removes
                // its own user entry.
                if (mainwin.GetMeetingUserManager().IsMeetingHost())
                {
                    RemoveConfInfoFromServer();
                }

                RemoveConfUserFromServer();

                // Resets the count badge on the conference button and the stored member count to
                // zero.
                mainwin.buttonConference.SetValue(PromptAdorner.PromptCountProperty, 0);
                mainwin.MarcoProcessor.iConfMemNum = 0;
                time.aTimer.Stop();

                // Each remote cursor is hidden before the list is cleared, since clearing alone
                // would leave the controls visible.
                foreach (MouseUserControl mouseUserControl1 in mainwin.MarcoProcessor.MouseList)
                {
                    if (null != mouseUserControl1)
                    {
                        mouseUserControl1.Visibility = Visibility.Hidden;
                    }
                }
                mainwin.MarcoProcessor.MouseList.Clear();

                if (!mainwin.GetMeetingUserManager().IsMeetingHost())
                {
                    // A non-host returns here if the frame has no conference control; otherwise
                    // that control is cleared and its info refreshed.
                    ToolConferenceControl conf = mainwin.GetConferenceControl();
                    if (null == conf) return;
                    conf.nonHostLeaveConfClear();
                    conf.UpdateConfInfo();
                }
            }
        }

        /// <summary>
        /// 创建会议时，会议信息上传自己的webservice服务（发起人点击创建时）；
        /// </summary>
        void AddConfInfoToServer()
        {
            CCLIConferenceObject conferenceObject = mainwin.GetMeetingUserManager().GetCTeamWorkCLIApi().GetConferenceObject();
            string meetingid = conferenceObject.GetConferenceID();
            string title = conferenceObject.GetConferenceName();
            string password = conferenceObject.GetConferencePassword();
            string presenter = mainwin.GetMeetingUserManager().GetCTeamWorkCLIApi().GetWebAccessUserName();//获取登录时候用户输入的用户名
            // An empty host string is replaced by the presenter name read just above.
            if (!(conferenceObject.GetHost().Length > 0))
            {
                conferenceObject.SetHost(presenter);
            }
            // Builds a form-style body such as
            // "meetingid=12&title=Review&presenter=amy&password=x" for the create request.
            string data = string.Format("meetingid={0}&title={1}&presenter={2}&password={3}", meetingid, title, presenter, password);
            string url = mainwin.GetServiceUrl() + "meeting/create";
            string postresult = PostData.HttpPost(url, data);
        }

        /// <summary>
        /// 会议结束时，删除webservice中所有该会议的数据；
        /// </summary>
        static void RemoveConfInfoFromServer()
        {
            CCLIConferenceObject conferenceObject = mainwin.GetMeetingUserManager().GetCTeamWorkCLIApi().GetConferenceObject();
            string meetingid = conferenceObject.GetConferenceID();
            string data = string.Format("meetingid={0}", meetingid);
            string url = mainwin.GetServiceUrl() + "meeting/close";
            string postresult = PostData.HttpPost(url, data);

            // An empty response ends the method before any JSON parsing.
            if (string.IsNullOrEmpty(postresult))
                return;

            UploadConferenceInfoJson conf_res = JSONHelper.ParseFromJson<UploadConferenceInfoJson>(postresult);
            // The success branch is empty, so the parsed flag has no effect.
            if (conf_res.ResponseFlag == "0")
            {//添加成功
            }
        }

        /// <summary>
        /// 加入会议或创建会议时，添加会议用户；
        /// </summary>
        void AddConfUserToServer()
        {
            // The device id is the machine's MAC address; the same value is sent in both the enter
            // and out requests so the server can match them.
            Computer myCom = Computer.Instance();
            string deviceid = myCom.MacAddress;
            string name = LoginUserGlobal.OnlineId;

            //获取会议信息，会议ID；
            CCLIConferenceObject conferenceObject = mainwin.GetMeetingUserManager().GetCTeamWorkCLIApi().GetConferenceObject();
            // Caches the conference id, host and start time on the manager before posting the
            // enter request.
            mainwin.GetMeetingUserManager().meetingID = conferenceObject.GetConferenceID();
            mainwin.GetMeetingUserManager().meetingTheme = conferenceObject.GetHost();
            mainwin.GetMeetingUserManager().meetingHost = conferenceObject.GetHost();
            mainwin.GetMeetingUserManager().meetingStartTime = conferenceObject.GetConfStartTime();

            string meetingid = conferenceObject.GetConferenceID();
            string user_name = mainwin.GetMeetingUserManager().GetCTeamWorkCLIApi().GetWebAccessUserName();//获取登录时候用户输入的用户名
            // Sends the name the user entered at login, not the OnlineId read above.
            string data = string.Format("meetingid={0}&name={1}&deviceid={2}", meetingid, user_name, deviceid);
            string url = mainwin.GetServiceUrl() + "meeting/enter";
            string postresult = PostData.HttpPost(url, data);
        }

        /// <summary>
        /// 退出会议时，退出会议人员；
        /// </summary>
        static void RemoveConfUserFromServer()
        {
            Computer myCom = Computer.Instance();
            string deviceid = myCom.MacAddress;
            CCLIConferenceObject conferenceObject = mainwin.GetMeetingUserManager().GetCTeamWorkCLIApi().GetConferenceObject();
            string meetingid = conferenceObject.GetConferenceID();
            string data = string.Format("meetingid={0}&deviceid={1}", meetingid, deviceid);
            string url = mainwin.GetServiceUrl() + "meeting/out";
            // Posts to "meeting/out" with the same meeting id and device id used by the enter
            // request.
            string postresult = PostData.HttpPost(url, data);
        }

        public void CreateMouse()
        {
            // Shows the host cursor control and labels it with the logged-in user name.
            mainwin.hostMouse.Visibility = Visibility.Visible;

            string userName = mainwin.GetMeetingUserManager().GetCTeamWorkCLIApi().GetWebAccessUserName();

            mainwin.hostMouse.textBox.Text = userName;
        }

        private void buttonShowConfRecord_Click(object sender, RoutedEventArgs e)
        {
            // This dialog gets no Owner, unlike the other dialogs opened here.
            ConfRecordWindow confRecordWindow = new ConfRecordWindow(mainwin);
            confRecordWindow.ShowDialog();
        }
    }
}
