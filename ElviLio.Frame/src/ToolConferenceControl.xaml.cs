/*
 * Toolbar for an active conference in the SViewFrame window. Its toggle buttons start or stop
 * macro recording, open or close audio, show or hide a video panel in the frame's left grid, and
 * record add-mark and hide-mark macros for the host mouse marker. The video panel and chat window
 * sit in static fields, so every instance of the control shares them, and the exit paths reset or
 * close them. Leaving a meeting first saves the meeting record to a per-meeting JSON file, then
 * clears the frame's conference state and closes related windows. Two methods post the conference
 * ID to the service and show the failure message when the reply flag is not "0".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ElviLio.Base;
using ElviLio.Base.Utils;
using ElviLio.Frame;
using ElviLio.Frame.Conference;
using ElviLio.Frame.Utils;
using ElviLio.Frame.Conference.ConfMemNum;
using Newtonsoft.Json;
using TeamWorkCLI;
using System.Windows.Documents;
using ElviLio.SViewUser;

namespace ElviLio.Frame
{
    /// <summary>
    /// ToolConferenceControl.xaml 的交互逻辑
    /// </summary>
    public partial class ToolConferenceControl : UserControl
    {
        /// <summary>
        /// Owning frame; every handler reaches the meeting manager, the macro processor and the
        /// layout grid through it.
        /// </summary>
        SViewFrame mainwin;
        public ToolConferenceControl(SViewFrame sViewFrame)
        {
            this.mainwin = sViewFrame;
            // With no frame the constructor returns before InitializeComponent, so no XAML parts
            // are built and the shared panel and chat window are left untouched.
            if (this.mainwin == null)
                return;
            InitializeComponent();
            // Both fields are static, so only the first control built creates them; later
            // instances reuse them until an exit path sets the panel back to null.
            if (videoUserShow == null)
            {
                videoUserShow = new VideoUserControl(this, sViewFrame);
            }
            if (chatWin == null)
            {
                chatWin = new ChatWindow(sViewFrame);
            }
            // The shared chat window is set hidden every time a control is built, even when it
            // already existed.
            chatWin.Visibility = Visibility.Hidden;
        }
        private void buttonModel_Click(object sender, RoutedEventArgs e)
        {
            bool recordTag = true;
            // IsChecked is a nullable bool; only an explicit false turns recording off, so a null
            // (indeterminate) state still records.
            if (buttonModel.IsChecked == false)
            {
                recordTag = false;
            }
            CLICMacrosManager macroManager = mainwin.GetMeetingUserManager().GetMacroManager();
            macroManager.SetRecord(recordTag);
            // The macro processor's thread is re-initialised only when recording is switched on,
            // after the manager's record flag has been set.
            if (mainwin != null && recordTag)
            {
                mainwin.MarcoProcessor.ReInitThread();
            }
        }

        private void buttonChart_Click(object sender, RoutedEventArgs e)
        {
        }

        private void buttonAudio_Click(object sender, RoutedEventArgs e)
        {
            // A new AudioUser is made on every click; the button's checked state alone decides
            // whether audio is opened or closed, and the video panel's audio icon is updated to
            // match.
            AudioUser audioUser = new AudioUser();

            if (buttonAudio.IsChecked == true)
            {
                audioUser.OpenAudio();
                if (videoUserShow != null)
                {
                    videoUserShow.RefreshAudioImg(true);
                }
            }
            else
            {
                audioUser.CloseAudio();
                if (videoUserShow != null)
                {
                    videoUserShow.RefreshAudioImg(false);
                }
            }
        }

        /// <summary>
        /// Shared by all instances; created lazily by the constructor or the video button and set
        /// to null when a conference is left, so the next meeting gets a new panel.
        /// </summary>
        private static VideoUserControl videoUserShow;
        private void buttonVideo_Click(object sender, RoutedEventArgs e)
        {
            // Checking adds the panel to the grid; unchecking only removes it and keeps the
            // instance for reuse.
            if (buttonVideo.IsChecked == true)
            {
                if (videoUserShow == null)
                {
                    videoUserShow = new VideoUserControl(this, mainwin);
                }
                AddVideoUserShow();
            }
            else
            {
                if (videoUserShow != null)
                    RemoveVideoUserShow();
            }
        }

        private void AddVideoUserShow()
        {
            // The panel is placed in column 4 of the frame's left grid; a WPF element can have
            // only one parent, so adding it while it is already a child throws.
            this.mainwin.gridLeftTree.Children.Add(videoUserShow);
            videoUserShow.SetValue(Grid.ColumnProperty, 4);
        }

        private void RemoveVideoUserShow()
        {
            this.mainwin.gridLeftTree.Children.Remove(videoUserShow);
        }

        private void buttonInfo_Click(object sender, RoutedEventArgs e)
        {
            // A new meeting info window is opened on each click, shown without blocking the
            // toolbar.
            MeetingInfoWindow meetingInfoWin = new MeetingInfoWindow(mainwin);
            meetingInfoWin.Show();
        }

        /// <summary>
        /// Shared chat window, created by the first constructor and closed by the exit paths.
        /// </summary>
        private static ChatWindow chatWin;
        private void buttonCursor_Click(object sender, RoutedEventArgs e)
        {
            // Marks are recorded as macros only while the meeting manager is recording; otherwise
            // toggling the cursor button records nothing here.
            if (buttonCursor.IsChecked == true)
            {
                if (mainwin.GetMeetingUserManager().IsRecord())
                {
                    CLICMacrosManager macrosManager = mainwin.GetMeetingUserManager().GetMacroManager();
                    string markUUID = mainwin.hostMouse.Uuid;
                    string userName = mainwin.GetMeetingUserManager().GetCTeamWorkCLIApi().GetWebAccessUserName();
                    // An empty web-access user name falls back to "PC" as the label of the added
                    // mark.
                    if(string.IsNullOrEmpty(userName))
                    {
                        userName = "PC";
                    }
                    CLIMarkMacro addMarkMacro = CLIMarkMacro.CreateAddMark(markUUID, userName);
                    string strMacroDes = ControlResource.FindString("markMacroAddMouse");
                    addMarkMacro.SetDescription(strMacroDes);
                    macrosManager.Record(addMarkMacro);
                }
            }
            else
            {
                // Hiding needs the host mouse mark's UUID; when it is empty the method returns
                // before any macro is made.
                string markUUID = mainwin.hostMouse.Uuid;
                if (string.IsNullOrEmpty(markUUID))
                    return;
                if (mainwin.GetMeetingUserManager().IsRecord())
                {
                    CLICMacrosManager macrosManager = mainwin.GetMeetingUserManager().GetMacroManager();
                    CLIMarkMacro hideMarkMacro = CLIMarkMacro.CreateHideMark(markUUID);
                    string strMacroHideDes = ControlResource.FindString("markMacroHideMouse");                   
                    hideMarkMacro.SetDescription(strMacroHideDes);
                    macrosManager.Record(hideMarkMacro);
                }
            }
        }

        public void buttonExit_Click(object sender, RoutedEventArgs e)
        {
            // Passing a string as sender skips the confirmation box, so code can end the meeting
            // without asking; any other sender must confirm through the OK box first.
            if (!(sender is string))
            {
                if (!ElviLio.Frame.Utils.SViewUtility.MyMessageTipBoxOK(ControlResource.FindString("LeaveMeetingTip")))
                {
                    return;
                }
            }

            // The record is saved first, while the conference object still gives the meeting ID
            // and member list.
            UpdateConfInfo();
            mainwin.MarcoProcessor.ConfList.Clear();
            // The member-count badge on the frame's conference button and the processor's member
            // count are both reset to zero.
            this.mainwin.buttonConference.SetValue(ElviLio.Frame.Conference.ConfMemNum.PromptAdorner.PromptCountProperty, 0);

            this.mainwin.MarcoProcessor.iConfMemNum = 0;
            this.mainwin.DeleteControl();

            this.mainwin.hostMouse.Visibility = Visibility.Hidden;
            // A host closes the meeting through the manager; any other user leaves it.
            if (mainwin.GetMeetingUserManager().IsMeetingHost())
            {
                mainwin.GetMeetingUserManager().HostCloseMeeting();
            }
            else
            {
                mainwin.GetMeetingUserManager().LeaveMeeting();
            }
            mainwin.CloseAllCommandDetail();
            time.aTimer.Stop();
            // The panel is detached and dropped so the next meeting builds a fresh one.
            if(videoUserShow != null)
            {
                RemoveVideoUserShow();
                videoUserShow = null;
            }
            if(chatWin != null)
            {
                // Chat output is emptied before the window is closed, so earlier messages do not
                // carry over in the shared chat window.
                FlowDocument flowDocument = chatWin.richTextBoxOutput.Document;
                flowDocument.Blocks.Clear();
                chatWin.Close();
            }
            mainwin.CloseAllNoteMeasure();
        }
        /// <summary>
        /// Same teardown as buttonExit_Click but with no prompt, no record save and no badge reset;
        /// it marks the manager as out of conference and calls its OutConfServer instead of closing
        /// or leaving the meeting.
        /// </summary>
        public void nonHostLeaveConfClear()
        {
            mainwin.MarcoProcessor.ConfList.Clear();
            mainwin.GetMeetingUserManager().IsConference = false;
            this.mainwin.DeleteControl();
            this.mainwin.hostMouse.Visibility = Visibility.Hidden;
            mainwin.GetMeetingUserManager().OutConfServer();
            mainwin.CloseAllCommandDetail();
            time.aTimer.Stop();
            if (videoUserShow != null)
            {
                RemoveVideoUserShow();
                videoUserShow = null;
            }
            if (chatWin != null)
            {
                FlowDocument flowDocument = chatWin.richTextBoxOutput.Document;
                flowDocument.Blocks.Clear();
                chatWin.Close();
            }
            mainwin.CloseAllNoteMeasure();
        }
        private void Border_Unloaded(object sender, RoutedEventArgs e)
        {

        }

        private void Border_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Destroys the shared chat window through its own DesdroyWindow, while the exit paths only
        /// call Close.
        /// </summary>
        public void DesdroyChatWin()
        {
            if(chatWin != null)
            {
                chatWin.DesdroyWindow();
            }
        }
        /// <summary>
        /// Detaches and drops the video panel and closes the chat window, without clearing chat
        /// text or changing meeting state.
        /// </summary>
        public void CloseVedioChatWin()
        {
            if (videoUserShow != null)
            {
                RemoveVideoUserShow();
                videoUserShow = null;
            }
            if(chatWin != null)
            {
                chatWin.Close();
            }
        }
        public void CloseConfServer()
        {
            // Posts meetingid=<id> as form data to the service's meeting/close URL. An empty ID or
            // empty reply ends quietly; a reply whose ResponseFlag is anything but "0" shows its
            // FailureMsg.
            CCLIConferenceObject confObj = mainwin.GetMeetingUserManager().GetCTeamWorkCLIApi().GetConferenceObject();
            string strConferenceId = confObj.GetConferenceID();
            if (string.IsNullOrEmpty(strConferenceId))
            {
                return;
            }
            string param = string.Format("meetingid={0}", strConferenceId);

            string strUrl2 = mainwin.GetServiceUrl() + "meeting/close";
            string ret2 = PostData.HttpPost(strUrl2, param);
            if (string.IsNullOrEmpty(ret2))
            {
                return;
            }
            UploadConferenceInfoJson uploadCampusInfoJson2 = JSONHelper.ParseFromJson<UploadConferenceInfoJson>(ret2);
            if (uploadCampusInfoJson2.ResponseFlag == "0")
            {
                return;
            }
            else
            {
                SViewUtility.MyMessageBox(uploadCampusInfoJson2.FailureMsg);
            }
        }

        public void OutConfServer()
        {
            CCLIConferenceObject confObj = mainwin.GetMeetingUserManager().GetCTeamWorkCLIApi().GetConferenceObject();
            string strConferenceId = confObj.GetConferenceID();
            if (string.IsNullOrEmpty(strConferenceId))
            {
                return;
            }
            // The device ID is the MAC address from Computer, so a post looks like
            // meetingid=42&deviceid=<mac>; reply handling matches CloseConfServer.
            Computer c = new Computer();
            string macAddress = c.GetMacAddress();
            string param = string.Format("meetingid={0}&deviceid={1}", strConferenceId, macAddress);

            string strUrl2 = mainwin.GetServiceUrl() + "meeting/out";
            string ret2 = PostData.HttpPost(strUrl2, param);
            if (string.IsNullOrEmpty(ret2))
            {
                return;
            }
            UploadConferenceInfoJson uploadCampusInfoJson2 = JSONHelper.ParseFromJson<UploadConferenceInfoJson>(ret2);
            if (uploadCampusInfoJson2.ResponseFlag == "0")
            {
                return;
            }
            else
            {
                SViewUtility.MyMessageBox(uploadCampusInfoJson2.FailureMsg);
            }
        }
        private void buttonSavePic_Click(object sender, RoutedEventArgs e)
        {
            mainwin.SaveFastPic(sender, e);
        }

        private void buttonSaveView_Click(object sender, RoutedEventArgs e)
        {
            mainwin.modelViewList.SaveModelView(mainwin);
        }

        /// <summary>
        /// Saves the meeting record to &lt;HistoryDirectory&gt;\&lt;id&gt;\&lt;id&gt;.json, so ID
        /// 1001 gives ...\1001\1001.json. With no conference object or no ID, nothing is written
        /// and the in-memory record is not cleared.
        /// </summary>
        public void UpdateConfInfo()
        {
            CCLIConferenceObject confObj = mainwin.GetMeetingUserManager().GetCTeamWorkCLIApi().GetConferenceObject();
            string strConferenceId = "";
            if (confObj != null)
            {
                strConferenceId = confObj.GetConferenceID();
                if (string.IsNullOrEmpty(strConferenceId))
                {
                    return;
                }
            }
            else
            {
                return;
            }
            string strPersonalFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string strHistoryDir = SViewUtility.HistoryDirectory;
            if (!Directory.Exists(strHistoryDir))
            {
                Directory.CreateDirectory(strHistoryDir);
            }
            string strMeetingDir = strHistoryDir + "\\" + strConferenceId;
            if (!Directory.Exists(strMeetingDir))
            {
                Directory.CreateDirectory(strMeetingDir);
            }
            string strMeetingJson = strMeetingDir + "\\" + strConferenceId + ".json";
            // An existing file is merged with the in-memory operations; a missing one gets a new
            // record.
            if (File.Exists(strMeetingJson))
            {
                AddCurOperationsToJsonFile(strMeetingJson);
            }
            else
            {
                SaveNewMeetingJson(confObj, strMeetingJson);
            }
            // The in-memory attenders and operations are cleared after each save, so the next save
            // starts from an empty record.
            mainwin.MarcoProcessor.meetingRec.info.attenders.Clear();
            mainwin.MarcoProcessor.meetingRec.operations.operation.Clear();
        }

        /// <summary>
        /// Fills the record's ID, host, theme and start time from the conference object, adds each
        /// member's user name to the attenders, then serialises the whole record to one JSON line.
        /// </summary>
        private void SaveNewMeetingJson(CCLIConferenceObject confObj, string strMeetingJson)
        {
            List<CLIConfUserInfo> memberList = new List<CLIConfUserInfo>();
            confObj.GetMemberList(memberList);
            mainwin.MarcoProcessor.meetingRec.info.meetingId = confObj.GetConferenceID();            
            mainwin.MarcoProcessor.meetingRec.info.host =  confObj.GetHost();
            mainwin.MarcoProcessor.meetingRec.info.theme  = confObj.GetConferenceName();
            // An empty conference name falls back to the manager's TempTheme.
            if(string.IsNullOrEmpty(mainwin.MarcoProcessor.meetingRec.info.theme))
            {
                mainwin.MarcoProcessor.meetingRec.info.theme = mainwin.GetMeetingUserManager().TempTheme;
            }
            for (int i = 0;i < memberList.Count;i++)
            {
                mainwin.MarcoProcessor.meetingRec.info.attenders.Add(memberList[i].userName);
            }
            mainwin.MarcoProcessor.meetingRec.info.starttime = confObj.GetConfStartTime();
            string strSaveMeeting = MeetingRecord.ObjectToJson(mainwin.MarcoProcessor.meetingRec);
            // FileMode.Append creates the file when it is missing; when it exists, its text is
            // kept and the new JSON line follows it.
            FileStream fsMeetingWrite = new FileStream(strMeetingJson, FileMode.Append, FileAccess.Write);
            StreamWriter fWrite = new StreamWriter(fsMeetingWrite);
            fWrite.WriteLine(strSaveMeeting);
            fWrite.Flush();
            fWrite.Close();
            fsMeetingWrite.Close();
        }
        /// <summary>
        /// Merges stored operations into the current record: operations read from the file are
        /// added after those gathered in memory, attenders are replaced by the current member list,
        /// and the file is rewritten.
        /// </summary>
        private void AddCurOperationsToJsonFile(string strMeetingJson)
        {
            CCLIConferenceObject confObj = mainwin.GetMeetingUserManager().GetCTeamWorkCLIApi().GetConferenceObject();
            string strReadMeeting = File.ReadAllText(strMeetingJson);
            if (string.IsNullOrEmpty(strReadMeeting))
            {
                if (confObj != null)
                {
                    SaveNewMeetingJson(confObj, strMeetingJson);
                }
            }
            Meeting meetingInfo = new Meeting();
            // Text that fails to deserialise causes the file to be deleted and replaced by a new
            // record from the conference object; its stored operations are not carried over.
            try
            {
                meetingInfo = MeetingRecord.SerializerHelper.Deserialize<Meeting>(strReadMeeting);
            }
            catch (Exception)
            {
                File.Delete(strMeetingJson);
                if (confObj != null)
                {
                    SaveNewMeetingJson(confObj, strMeetingJson);
                }
                return;
            }
            // A null record or a null operations list ends the method without rewriting the file.
            if (meetingInfo == null)
                return;
            if(meetingInfo.operations == null)
                return;
            List<Operation> operList = meetingInfo.operations.operation;
            foreach (Operation item in operList)
            {
                mainwin.MarcoProcessor.meetingRec.operations.operation.Add(item);
            }
            
            List<CLIConfUserInfo> memberList = new List<CLIConfUserInfo>();
            confObj.GetMemberList(memberList);
            // Attenders are cleared before refilling, so a member already listed is not added
            // twice.
            mainwin.MarcoProcessor.meetingRec.info.attenders.Clear();
            for (int i = 0; i < memberList.Count; i++)
            {
                mainwin.MarcoProcessor.meetingRec.info.attenders.Add(memberList[i].userName);
            }
            string strSaveMeeting = MeetingRecord.ObjectToJson(mainwin.MarcoProcessor.meetingRec);
            // FileMode.Create truncates an existing file, so the merged record replaces the old
            // content instead of being appended.
            FileStream fsMeetingWrite = new FileStream(strMeetingJson, FileMode.Create, FileAccess.Write);
            StreamWriter fWrite = new StreamWriter(fsMeetingWrite);
            fWrite.WriteLine(strSaveMeeting);
            fWrite.Flush();
            fWrite.Close();
            fsMeetingWrite.Close();
        }
    }
}
