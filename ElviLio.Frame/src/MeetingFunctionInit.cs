/*
 * Drives the client side of joining and leaving a conference. The constructor subscribes to the
 * meeting user manager's join and leave events. On a successful join it registers the meeting and
 * user with the web service, switches the layout, creates the chat window and video list, and
 * starts the timer. Leaving, whether chosen by the user or reported by the leave callback,
 * reverses these steps. Before the in-memory record is cleared, UpdateConfInfo merges it into a
 * per-conference JSON history file. The video control, chat window, toggle button and audio/video
 * flags are kept here and shared by all of these paths.
 */
using ElviLio.Base;
using ElviLio.Base.Utils;
using ElviLio.Frame.Conference;
using ElviLio.Frame.Conference.ConfMemNum;
using ElviLio.Frame.Meetings;
using ElviLio.Frame.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ElviLio.SViewUser;

namespace ElviLio.Frame
{
    public class MeetingFunctionInit
    {
        /// <summary>
        /// Created on first need by Init or OpenVideoList and placed in column 5 of gridLeftTree.
        /// Set back to null when a meeting is left.
        /// </summary>
        private VideoUserControl videoUserShow = null;
        private SViewFrame mainwin;
        /// <summary>
        /// Created on first need by Init or ButtonChartClick and reused after that.
        /// </summary>
        private ChatWindow chatWin = null;
        private bool isAudioOpen = false;
        private bool isVideoOpen = false;
        /// <summary>
        /// Stays 0 until SetAllCtrl is called, which sets it to 1 for true or -1 for false.
        /// </summary>
        private int isAllHasCtrl = 0;
        /// <summary>
        /// ViedeoListButton_Click compares these two strings with the button image's source to
        /// decide which way to toggle. They must match the URIs used when the image is set.
        /// </summary>
        private string openListPath = "pack://application:,,,/SViewFrame;Component/image/button_list_open.png";
        private string closeListPath = "pack://application:,,,/SViewFrame;Component/image/button_list_close.png";
        private Button viedeoListButton = null;

        public ChatWindow ChatWindow { get { return chatWin; } }
        public bool IsAudioOpen { get { return isAudioOpen; } set { this.isAudioOpen = value; } }
        public bool IsVideoOpen { get { return isVideoOpen; } set { this.isVideoOpen = value; } }

        public int IsAllHasCtrl { get => isAllHasCtrl; set => isAllHasCtrl = value; }
        public Button ViedeoListButton { get => viedeoListButton; }

        public MeetingFunctionInit(SViewFrame sViewFrame)
        {
            mainwin = sViewFrame;
            
            // With a null frame nothing is registered. Otherwise the manager's join and leave
            // callbacks are registered first, and then this object's handlers are attached to its
            // events.
            if (mainwin != null)
            {
                mainwin.GetMeetingUserManager().AddJoinInConferenceCB();
                mainwin.GetMeetingUserManager().AddLeaveConferenceCB();

                mainwin.GetMeetingUserManager().GetJoinInConferenceCB += JoinInConferenceCB;
                mainwin.GetMeetingUserManager().GetLeaveConferenceCB += LeaveConferenceCB;
            }
        }

        public void InitSetting()
        {
        }

        /// <summary>
        /// nResult 0 means the join succeeded; any other value only shows a warning toast. The host
        /// creates the meeting on the server and also registers itself as a member, while an
        /// attendee only registers as a member.
        /// </summary>
        private void JoinInConferenceCB(int nResult, IntPtr userData)
        {
            if (nResult == 0)
            {
                if (mainwin.GetMeetingUserManager().IsMeetingHost())
                {
                    AddConfInfoToServer();
                    AddConfUserToServer();
                    // Model upload and the open-file check run only for the host.
                    if (mainwin.IsOpendModel())
                    {
                        mainwin.MarcoProcessor.CreateCofUploadModel();
                    }
                    mainwin.MarcoProcessor.OpenFilePreCheck();
                }
                else
                {
                    AddConfUserToServer();
                }

                mainwin.MarcoProcessor.RecordOpenMeetingFile();

                if (mainwin.loadingWait.Visibility == System.Windows.Visibility.Visible)
                {
                    mainwin.loadingWait.Visibility = System.Windows.Visibility.Collapsed;
                }               

                // The start time is stored as text on the conference object. SaveNewMeetingJson
                // and AddConfUserToServer read it back from there.
                if (mainwin.GetMeetingUserManager().IsConference)
                {
                    mainwin.DeleteControl();                    

                    var CTeamWorkCLI = mainwin.GetMeetingUserManager().GetCTeamWorkCLIApi();
                    TeamWorkCLI.CCLIConferenceObject ConfObj = CTeamWorkCLI.GetConferenceObject();
                    ConfObj.SetConfStartTime(DateTime.Now.ToString("yyy-MM-dd HH:mm:ss"));

                    // The host gets the host layout and authority. Everyone else gets the attendee
                    // layout with authority removed.
                    if (CTeamWorkCLI.IsHost())
                    {
                        mainwin.GetLayoutManager().ShowHostUI();                        
                        mainwin.GetMeetingUserManager().HasAuthority = true;
                    }
                    else
                    {
                        mainwin.GetLayoutManager().ShowAttendeeUI();
                        mainwin.GetMeetingUserManager().HasAuthority = false;
                    }

                    Init();
                }
                
                // The chat delegate is created once and kept on the manager, so later joins hand
                // the same instance to AddReceiveChatMsgCB.
                if(mainwin.GetMeetingUserManager().receiveChatMsgCB == null)
                {
                    mainwin.GetMeetingUserManager().receiveChatMsgCB = new TeamWorkCLI.CLIReceiveChatMsgCB(mainwin.GetMeetingUserManager().ChatMsgCB);
                }

                mainwin.GetMeetingUserManager().GetCTeamWorkCLIApi().GetNotifyCB().AddReceiveChatMsgCB(mainwin.GetMeetingUserManager().receiveChatMsgCB);
                time.aTimer.Start();
                // Without the OCX view, the video list is shown and its toggle button is added or
                // shown again.
                if(!mainwin.IsOCXOpen)
                {
                    OpenVideoList(true);
                    AddVideoListButton();
                }                
            }
            else
            {
                string mes = ControlResource.FindString("JoinFailure");
                UIHelper.ShowWarning(mainwin, (string)Application.Current.FindResource("Warning"), mes, netoaster.ToasterPosition.BottomRight, netoaster.ToasterAnimation.FadeInAndOut, 10);
            }
        }

        /// <summary>
        /// The audio and video flags are reset on every leave result, and the video list button is
        /// hidden.
        /// </summary>
        private void LeaveConferenceCB(int nResult, IntPtr userData)
        {
            isAudioOpen = false;
            IsVideoOpen = false;
            if(!mainwin.IsOCXOpen && viedeoListButton != null)
            {
                viedeoListButton.Visibility = Visibility.Collapsed;
            }

            // This result takes the same path as a user-chosen leave, but skips the confirmation
            // prompt.
            if (nResult.Equals(40100))
            {//强制退出
                LeaveMeeting(true);
            }
            else
            {
                mainwin.GetLayoutManager().RestoreBaseUI();
                mainwin.GetMeetingUserManager().HasAuthority = true;
                mainwin.GetMeetingUserManager().HasForbidden = false;

                if(mainwin.GetMeetingUserManager().IsMeetingHost())
                {
                    RemoveConfInfoFromServer();
                }

                // The device is removed from the server's member list unless the manager reports
                // IsUserTimConf.
                if (!mainwin.GetMeetingUserManager().IsUserTimConf)
                {
                    RemoveConfUserFromServer();
                }

                mainwin.buttonConference.SetValue(PromptAdorner.PromptCountProperty, 0);
                mainwin.MarcoProcessor.iConfMemNum = 0;

                time.aTimer.Stop();              

                // Each remote mouse marker is hidden before the list is cleared, because clearing
                // the list alone does not change the markers' visibility.
                foreach (MouseUserControl data in mainwin.MarcoProcessor.MouseList)
                {
                    if (data != null)
                    {
                        data.Visibility = Visibility.Hidden;
                    }
                }
                mainwin.MarcoProcessor.MouseList.Clear();

                // Only a non-host clears its meeting controls and writes the history file here.
                // For a host, these steps happen in LeaveMeeting.
                if(!mainwin.GetMeetingUserManager().IsMeetingHost())
                {
                    nonHostLeaveConfClear();
                    UpdateConfInfo();
                }
            }           
        }

        /// <summary>
        /// When isAuto is false, the user is asked to confirm, with a different prompt for the host
        /// and for a member. Cancel returns before any state changes.
        /// </summary>
        public void LeaveMeeting(bool isAuto)
        {
            bool IsHost = mainwin.GetMeetingUserManager().IsMeetingHost();
            if (!isAuto)
            {
                string tip = ControlResource.FindString("CloseMeetingTip");
                if (!IsHost)
                {
                    tip = ControlResource.FindString("LeaveMeetingTip");
                }
                if (SViewMessageBox.Show(tip, ControlResource.FindString("MsgTip"), SViewMessageBox.MessageBoxButton.OKCancel) ==
                    SViewMessageBox.MessageBoxResult.Cancel)
                {
                    return;
                }
            }

            // History is written first, while the conference object still gives the ID and member
            // list it reads.
            UpdateConfInfo();
            mainwin.MarcoProcessor.ConfList.Clear();

            mainwin.buttonConference.SetValue(PromptAdorner.PromptCountProperty, 0);
            mainwin.MarcoProcessor.iConfMemNum = 0;
            mainwin.DeleteControl();

            mainwin.hostMouse.Visibility = Visibility.Hidden;
            // A host closes the whole meeting, while a member only leaves it.
            if (IsHost)
                mainwin.GetMeetingUserManager().HostCloseMeeting();
            else
                mainwin.GetMeetingUserManager().LeaveMeeting();

            mainwin.CloseAllCommandDetail();
            time.aTimer.Stop();

            if (videoUserShow != null)
            {
                RemoveVideoUserShow();
                videoUserShow = null;
            }
            // The chat text is cleared before the window closes. The chatWin reference is kept.
            if (chatWin != null)
            {
                System.Windows.Documents.FlowDocument fd = chatWin.richTextBoxOutput.Document;
                fd.Blocks.Clear();
                chatWin.Close();
            }
            mainwin.CloseAllNoteMeasure();
            mainwin.GetMeetingUserManager().IsConference = false;
            mainwin.GetMeetingUserManager().SetRecord(false);
            mainwin.GetLayoutManager().RestoreBaseUI();
            mainwin.GetMeetingUserManager().HasAuthority = true;
        }

        /// <summary>
        /// 将会议内容追加到会议当前记录的json文件中
        /// </summary>
        /// <param name="strMeetingJson"></param>
        private void AddCurOperationsToJsonFile(string strMeetingJson)
        {
            var CTeamWorkCLI = mainwin.GetMeetingUserManager().GetCTeamWorkCLIApi();
            TeamWorkCLI.CCLIConferenceObject ConfObj = CTeamWorkCLI.GetConferenceObject();

            string stringJson = File.ReadAllText(strMeetingJson);
            // An empty file is first filled with a fresh record. Deserialization is then still
            // tried on the empty text that was read.
            if (String.IsNullOrEmpty(stringJson))
            {
                if (ConfObj != null)
                {
                    SaveNewMeetingJson(ConfObj, strMeetingJson);
                }
            }

            Meeting meeting = new Meeting();
            try
            {
                meeting = MeetingRecord.SerializerHelper.Deserialize<Meeting>(stringJson);
            }
            catch (Exception)
            {
                File.Delete(strMeetingJson);

                if (ConfObj != null)
                {
                    SaveNewMeetingJson(ConfObj, strMeetingJson);
                }
                return;
            }

            if (meeting == null) return;
            if (meeting.operations == null) return;
            List<Operation> operations = meeting.operations.operation;

            foreach (Operation item in operations)
            {
                mainwin.MarcoProcessor.meetingRec.operations.operation.Add(item);
            }

            List<TeamWorkCLI.CLIConfUserInfo> List = new List<TeamWorkCLI.CLIConfUserInfo>();
            ConfObj.GetMemberList(List);
            mainwin.MarcoProcessor.meetingRec.info.attenders.Clear();
            for (int i = 0; i < List.Count; ++i)
            {
                mainwin.MarcoProcessor.meetingRec.info.attenders.Add(List[i].userName);
            }

            string meetingJson = MeetingRecord.ObjectToJson(mainwin.MarcoProcessor.meetingRec);

            // FileMode.Create truncates the file, so the merged record replaces the old content.
            FileStream FileStream = new FileStream(strMeetingJson, FileMode.Create, FileAccess.Write);
            StreamWriter sw = new StreamWriter(FileStream);
            sw.WriteLine(meetingJson);
            sw.Flush();
            sw.Close();
            FileStream.Close();
        }
        /// <summary>
        /// 保存新的json文件
        /// </summary>
        private void SaveNewMeetingJson(TeamWorkCLI.CCLIConferenceObject confObj, string strMeetingJson)
        {
            List<TeamWorkCLI.CLIConfUserInfo> List = new List<TeamWorkCLI.CLIConfUserInfo>();
            confObj.GetMemberList(List);

            mainwin.MarcoProcessor.meetingRec.info.meetingId = confObj.GetConferenceID();
            mainwin.MarcoProcessor.meetingRec.info.host = confObj.GetHost();
            mainwin.MarcoProcessor.meetingRec.info.theme = confObj.GetConferenceName();
            mainwin.MarcoProcessor.meetingRec.info.starttime = confObj.GetConfStartTime();
            if (string.IsNullOrEmpty(mainwin.MarcoProcessor.meetingRec.info.theme))
            {
                mainwin.MarcoProcessor.meetingRec.info.theme = mainwin.GetMeetingUserManager().TempTheme;
            }
            for (int i = 0; i < List.Count; ++i)
            {
                mainwin.MarcoProcessor.meetingRec.info.attenders.Add(List[i].userName);
            }
            mainwin.MarcoProcessor.meetingRec.info.starttime = confObj.GetConfStartTime();

            string meetingJson = MeetingRecord.ObjectToJson(mainwin.MarcoProcessor.meetingRec);

            FileStream FileStream = new FileStream(strMeetingJson, FileMode.Append, FileAccess.Write);
            StreamWriter sw = new StreamWriter(FileStream);
            sw.WriteLine(meetingJson);
            sw.Flush();
            sw.Close();
            FileStream.Close();
        }
        /// <summary>
        /// Writes the history file at HistoryDirectory\ID\ID.json, creating both folders if needed.
        /// For conference ID 123 the file is HistoryDirectory\123\123.json. Nothing happens when
        /// there is no conference object or its ID is empty.
        /// </summary>
        public void UpdateConfInfo()
        {
            var CTeamWorkCLI = mainwin.GetMeetingUserManager().GetCTeamWorkCLIApi();
            TeamWorkCLI.CCLIConferenceObject ConfObj = CTeamWorkCLI.GetConferenceObject();
            string strfileName = "";
            if (ConfObj != null)
            {
                strfileName = ConfObj.GetConferenceID();
                if (String.IsNullOrEmpty(strfileName))
                {
                    return;
                }
            }else
            {
                return;
            }
            
            string myDocument = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string strPath = SViewUtility.HistoryDirectory;
            if (!Directory.Exists(strPath))
            {
                Directory.CreateDirectory(strPath);
            }
            string strDir = strPath+ "\\" + strfileName;
            if (!Directory.Exists(strDir))
            {
                Directory.CreateDirectory(strDir);
            }
            string strJson = strDir + "\\" + strfileName + ".json";
            // An existing file is merged with the current record. Otherwise a new file is written.
            if (File.Exists(strJson))
            {
                AddCurOperationsToJsonFile(strJson);
            }else
            {
                SaveNewMeetingJson(ConfObj, strJson);
            }
            // The member list, attenders and operations are cleared after writing, so the next
            // meeting's record starts empty.
            ConfObj.ClearMemberList();
            mainwin.MarcoProcessor.meetingRec.info.attenders.Clear();
            mainwin.MarcoProcessor.meetingRec.operations.operation.Clear();
            
        }
        private void RemoveVideoUserShow()
        {
            mainwin.gridLeftTree.Children.Remove(videoUserShow);
        }
        /// <summary>
        /// Tears down the meeting UI for a member whose meeting has ended. Unlike LeaveMeeting, it
        /// does not change the layout or authority.
        /// </summary>
        public void nonHostLeaveConfClear()
        {
            mainwin.MarcoProcessor.ConfList.Clear();
            mainwin.GetMeetingUserManager().IsConference = false;

            mainwin.DeleteControl();
            mainwin.hostMouse.Visibility = Visibility.Hidden;
            // OutConfServer is skipped when IsUserTimConf is set, which matches the member-removal
            // check in LeaveConferenceCB.
            if (!mainwin.GetMeetingUserManager().IsUserTimConf)
            {
                mainwin.GetMeetingUserManager().OutConfServer();
            }
            mainwin.CloseAllCommandDetail();
            time.aTimer.Stop();

            if (videoUserShow != null)
            {
                RemoveVideoUserShow();
                videoUserShow = null;
            }
            if (chatWin != null)
            {
                System.Windows.Documents.FlowDocument fd = chatWin.richTextBoxOutput.Document;
                fd.Blocks.Clear();
                chatWin.Close();
            }
            mainwin.CloseAllNoteMeasure();
        }

        /// <summary>
        /// 将创建的新会议添加到服务器
        /// </summary>
        private void AddConfInfoToServer()
        {
            var CTeamWorkCLI = mainwin.GetMeetingUserManager().GetCTeamWorkCLIApi();
            TeamWorkCLI.CCLIConferenceObject ConfObj = CTeamWorkCLI.GetConferenceObject();
            string  strMid = ConfObj.GetConferenceID();
            string strName = ConfObj.GetConferenceName();
            string strPassWord = ConfObj.GetConferencePassword();

            var UserName = CTeamWorkCLI.GetWebAccessUserName();
            // A conference with no host name gets the current web user as its host before the
            // request is built.
            if (ConfObj.GetHost().Length <= 0)
            {
                ConfObj.SetHost(UserName);
            }

            // The form body is plain name=value pairs joined with '&', posted to the service URL
            // plus meeting/create. The response is not checked.
            string strReq = string.Format("meetingid={0}&title={1}&presenter={2}&password={3}", strMid, strName, UserName, strPassWord);
            string url = mainwin.GetServiceUrl() + "meeting/create";

            string Result = PostData.HttpPost(url, strReq);
        }
        /// <summary>
        /// 会议中房主关闭会议时，更新服务器
        /// </summary>
        private void RemoveConfInfoFromServer()
        {
            var CTeamWorkCLI = mainwin.GetMeetingUserManager().GetCTeamWorkCLIApi();
            TeamWorkCLI.CCLIConferenceObject ConfObj = CTeamWorkCLI.GetConferenceObject();
            string strMid = ConfObj.GetConferenceID();

            string strReq = string.Format("meetingid={0}", strMid);
            string url = mainwin.GetServiceUrl() + "meeting/close";

            string Result = PostData.HttpPost(url, strReq);
            // An empty response ends the method before parsing. The parsed ResponseFlag does not
            // lead to any action.
            if (String.IsNullOrEmpty(Result))
            {
                return;
            }
            UploadConferenceInfoJson addjson = (UploadConferenceInfoJson)JSONHelper.ParseFromJson<UploadConferenceInfoJson>(Result);
            if (addjson.ResponseFlag == "0")
            {
            }
        }
        /// <summary>
        /// 将当前用户添加至会议成员列表，在服务器更新会议成员列表
        /// </summary>
        private void AddConfUserToServer()
        {
            Computer cp = Computer.Instance();
            // The device ID is the machine's MAC address. Together with the meeting ID, it is the
            // pair that meeting/out later sends to remove this user.
            string strDeviceID = cp.MacAddress;
            string strOnlineId = LoginUserGlobal.OnlineId;
            var CTeamWorkCLI = mainwin.GetMeetingUserManager().GetCTeamWorkCLIApi();

            TeamWorkCLI.CCLIConferenceObject ConfObj = CTeamWorkCLI.GetConferenceObject();

            // The conference ID, host and start time are copied onto the manager for later use by
            // other code.
            mainwin.GetMeetingUserManager().meetingID = ConfObj.GetConferenceID();
            mainwin.GetMeetingUserManager().meetingTheme = ConfObj.GetHost();
            mainwin.GetMeetingUserManager().meetingHost = ConfObj.GetHost();
            mainwin.GetMeetingUserManager().meetingStartTime= ConfObj.GetConfStartTime();
            string strMid = ConfObj.GetConferenceID();
            string strName = CTeamWorkCLI.GetWebAccessUserName();

            string strReq = string.Format("meetingid={0}&name={1}&deviceid={2}", strMid, strName, strDeviceID);
            string url = mainwin.GetServiceUrl() + "meeting/enter";
            string Result = PostData.HttpPost(url, strReq);
        }
        /// <summary>
        /// 当前用户退出会议，在服务器删除会议成员
        /// </summary>
        private void RemoveConfUserFromServer()
        {
            Computer cp = Computer.Instance();
            string strDeviceID = cp.MacAddress;

            var CTeamWorkCLI = mainwin.GetMeetingUserManager().GetCTeamWorkCLIApi();
            TeamWorkCLI.CCLIConferenceObject ConfObj = CTeamWorkCLI.GetConferenceObject();
            string strMid = ConfObj.GetConferenceID();

            string strReq = string.Format("meetingid={0}&deviceid={1}", strMid, strDeviceID);
            string url = mainwin.GetServiceUrl() + "meeting/out";

            string Result = PostData.HttpPost(url, strReq);
        }

        /// <summary>
        /// Shows the host cursor marker labelled with the current web user name.
        /// </summary>
        public void CreateMouse()
        {
            mainwin.hostMouse.Visibility = Visibility.Visible;
            string strName = mainwin.GetMeetingUserManager().GetCTeamWorkCLIApi().GetWebAccessUserName();
            mainwin.hostMouse.textBox.Text = strName;
        }
        /// <summary>
        /// Called on a successful join in conference mode. The video control is created only when
        /// the OCX view is off. The chat window is created once and then kept hidden.
        /// </summary>
        public void Init()
        {
            if (!mainwin.IsOCXOpen)
            {
                if (videoUserShow == null)
                {
                    videoUserShow = new VideoUserControl(mainwin);
                }
            }

            if (chatWin == null)
            {
                chatWin = new ChatWindow(mainwin);
            }
            // Dispatcher.Invoke sets the chat window's visibility on the frame's UI thread and
            // waits for it to finish.
            mainwin.Dispatcher.Invoke(
                new System.Action(delegate ()
                {
                    chatWin.Visibility = Visibility.Hidden;
                }));
        }

        public void ButtonChartClick()
        {
            if (chatWin == null)
            {
                chatWin = new ChatWindow(mainwin);
            }
            // When the chat window was hidden, the chat button image is reset before the window is
            // shown again.
            if (chatWin.Visibility == Visibility.Hidden)
            {
                mainwin.imageBtnChart.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_conference_chart.png"));
            }
            chatWin.Visibility = Visibility.Visible;
            chatWin.Owner = Window.GetWindow(mainwin);
            chatWin.Show();
        }

        /// <summary>
        /// Each call uses a new AudioUser. The video list's audio icon is refreshed only if the
        /// list exists, and IsAudioOpen records the new state.
        /// </summary>
        public void OpenAudio(bool isOpen)
        {
            AudioUser audioUser = new AudioUser();
            if (isOpen)
            {
                audioUser.OpenAudio();
                if (videoUserShow != null)
                {
                    videoUserShow.RefreshAudioImg(true);
                }
                IsAudioOpen = true;
            }
            else
            {
                audioUser.CloseAudio();
                if (videoUserShow != null)
                {
                    videoUserShow.RefreshAudioImg(false);
                }
                IsAudioOpen = false;
            }
        }
        /// <summary>
        /// Follows the same pattern as OpenAudio for the camera. isVideoOpen records the new state,
        /// which ViedeoListButton_Click uses later.
        /// </summary>
        public void OpenVideo(bool isOpen)
        {
            AudioUser audioUser = new AudioUser();
            if (isOpen)
            {
                audioUser.OpenVideo();
                if (videoUserShow != null)
                {
                    videoUserShow.RefreshVideoImg(true);
                }
                isVideoOpen = true;
            }
            else
            {
                audioUser.CloseVideo();
                if (videoUserShow != null)
                {
                    videoUserShow.RefreshVideoImg(false);
                }
                isVideoOpen = false;
            }
        }
        public void OpenVideoList(bool isOpen)
        {
            if (isOpen)
            {
                if (videoUserShow == null)
                {
                    videoUserShow = new VideoUserControl(mainwin);
                }
                // AddVideoUserShow skips the add if the control is already in the grid, so
                // repeated opens do not add it twice.
                AddVideoUserShow();
                
            }else
            { 
                if(videoUserShow != null) RemoveVideoUserShow(); 
            }
            
        }

        public void SetAllCtrl(bool bCtrl)
        {
            if (bCtrl)
            {
                isAllHasCtrl = 1;
            }else
            {
                isAllHasCtrl = -1;
            }
        }
        private void AddVideoUserShow()
        {
            if(!mainwin.gridLeftTree.Children.Contains(videoUserShow))
            {
                mainwin.gridLeftTree.Children.Add(videoUserShow);
                videoUserShow.SetValue(Grid.ColumnProperty, 5);
            }
        }
        /// <summary>
        /// The button is built and hooked up only once and placed in column 4, next to the video
        /// list. Later calls only make it visible again. It starts with the close image because the
        /// list is open at that point.
        /// </summary>
        private void AddVideoListButton()
        {
            if(ViedeoListButton == null)
            {
                viedeoListButton = new Button();
                viedeoListButton.Width = 25;
                viedeoListButton.Height = 150;
                viedeoListButton.VerticalAlignment = VerticalAlignment.Top;
                viedeoListButton.HorizontalAlignment = HorizontalAlignment.Left;
                viedeoListButton.Margin = new Thickness(5, 4, 5, 0);
                viedeoListButton.BorderThickness = new Thickness(0);
                Image image = new Image();
                image.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/button_list_close.png"));
                viedeoListButton.Content = image;
                viedeoListButton.Background = new SolidColorBrush(Color.FromScRgb(1f, 117f, 113f, 116f));
                viedeoListButton.Background.Opacity = 0.5;
                viedeoListButton.Click += ViedeoListButton_Click;
                mainwin.gridLeftTree.Children.Add(viedeoListButton);
                viedeoListButton.SetValue(Grid.ColumnProperty, 4);
            }            
            viedeoListButton.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Toggles the list by comparing the current image source's string form with closeListPath.
        /// The close image means the list is shown, so the click hides it and swaps in the open
        /// image. Otherwise the list is shown again, and video is reopened if it was on before.
        /// </summary>
        private void ViedeoListButton_Click(object sender, RoutedEventArgs e)
        {
           var bt= sender as Button;
            ImageSource im = ((bt.Content as Image).Source);
            string imurl = im.ToString();
            if (imurl.Equals(closeListPath))
            {
                bt.Content = new Image { Source = new BitmapImage(new Uri(openListPath))};
                OpenVideoList(false);
            }
            else
            {
                bt.Content = new Image { Source = new BitmapImage(new Uri(closeListPath)) };
                OpenVideoList(true);
                if (isVideoOpen)
                {
                    OpenVideo(true);
                }
            }
        }

        /// <summary>
        /// Destroys the chat window and drops the video control reference. The video control itself
        /// is not removed from the grid here.
        /// </summary>
        public void Close()
        {
            if(chatWin != null) chatWin.DesdroyWindow();
            if (videoUserShow != null) videoUserShow = null;
        }

        /// <summary>
        /// Hosts a VideoUserControl inside a child Win32 window so it can be embedded through
        /// HwndHost. SetFrame must be called before the host is built, because BuildWindowCore
        /// creates the control with the stored frame.
        /// </summary>
        public class HwndWrapper : HwndHost
        {
            private HwndSource _source;
            private SViewFrame sviewFrame;
            public void SetFrame(SViewFrame sviewFrame)
            {
                this.sviewFrame = sviewFrame;
            }
            protected override HandleRef BuildWindowCore(HandleRef hwndParent)
            {
                // The window is created as a child of the parent handle given by WPF, with the
                // child window style that HwndHost needs.
                var parameters = new HwndSourceParameters("videohost")
                {
                    ParentWindow = hwndParent.Handle,
                    WindowStyle = 0x40000000,
                };

                _source = new HwndSource(parameters);
                _source.RootVisual = new VideoUserControl(sviewFrame);

                return new HandleRef(this, _source.Handle);
            }

            protected override void DestroyWindowCore(HandleRef hwnd)
            {
                // Disposes the HwndSource created in BuildWindowCore. If it was never built,
                // nothing happens.
                _source?.Dispose();
            }
        }
    }
}
