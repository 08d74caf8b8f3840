using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using ElviLio.Frame.Conference;
using ElviLio.Frame.Meetings.MeetingObjectUtility;
using TeamWorkCLI;

namespace ElviLio.Frame.Meetings
{
    /// <summary>
    /// The frame's meeting macro processor: where the meeting starts (Init) it registers the
    /// meeting's callbacks, so the received macros reach the tool panels' ReceiveMacroCB and the
    /// member, role and close events reach the meeting windows. It keeps the members
    /// (ConfList, iConfMemNum), the meeting's history record (meetingRec), and hands the opened
    /// model to the meeting (uploaded, then a file macro with name and MD5) that the others open by MD5.
    /// </summary>
    public class MeetingMarcoProcessor
    {
        private SViewFrame sViewFrame;

        /// <summary>
        /// The members of the current meeting.
        /// </summary>
        public List<MeetingUserData> ConfList = new List<MeetingUserData>();

        /// <summary>
        /// The number of members, shown on the meeting button.
        /// </summary>
        public int iConfMemNum = 0;

        /// <summary>
        /// The other members' pointers shown over the view.
        /// </summary>
        public List<MouseUserControl> MouseList = new List<MouseUserControl>();

        /// <summary>
        /// The meeting's history record, written to HistoryDirectory\id\id.json.
        /// </summary>
        public Meeting meetingRec = new Meeting
        {
            info = new Info { attenders = new List<string>() },
            operations = new Operations { operation = new List<Operation>() }
        };

        /// <summary>
        /// MD5 of the model last handed to the meeting.
        /// </summary>
        private string lastUploadMD5 = null;

        public MeetingMarcoProcessor(SViewFrame frame)
        {
            sViewFrame = frame;
        }

        /// <summary>
        /// Registers the meeting's callbacks; called where the meeting starts, after
        /// MeetingUserManager.Init.
        /// </summary>
        public void Init()
        {
            MeetingUserManager manager = sViewFrame.GetMeetingUserManager();
            manager.AddReceiveMacroCB();
            manager.AddShowOperationDescCB();
            manager.AddOtherUserJoinMettingCB();
            manager.AddOtherUserLeaveMettingCB();
            manager.AddChangeUserRoleCB();
            manager.AddCloseConferenceCB();
            manager.AddGetFileMD5CB();
            manager.AddRemoveClosedConferenceCB();

            manager.ReceiveMacroCBDelegate -= ReceiveMacroCB;
            manager.ReceiveMacroCBDelegate += ReceiveMacroCB;
            manager.ShowOperationDescCBDelegate -= ShowOperationDescCB;
            manager.ShowOperationDescCBDelegate += ShowOperationDescCB;
            manager.AddUserCBDelegate -= OnUserChange;
            manager.AddUserCBDelegate += OnUserChange;
            manager.RemoveUserCBDelegate -= OnUserChange;
            manager.RemoveUserCBDelegate += OnUserChange;
        }

        /// <summary>
        /// Restarts the macro loop (time) that executes received and sends recorded macros.
        /// </summary>
        public void ReInitThread()
        {
            time.aTimer.Stop();
            time.aTimer.Start();
        }

        /// <summary>
        /// Asks the meeting for its current model again.
        /// </summary>
        public void SyncNotification()
        {
            sViewFrame.GetMeetingUserManager().SyncNotification();
        }

        /// <summary>
        /// Hands the opened model to the meeting: uploads it to the meeting service, for the
        /// members who lack it (meeting/info, meeting/download), then records a file macro with its
        /// name and MD5.
        /// </summary>
        public void CreateCofUploadModel()
        {
            string path = OpenedFilePath();
            if (path == null)
            {
                return;
            }
            string md5 = MeetingUtility.GetFileMD5(path);
            MeetingUserManager manager = sViewFrame.GetMeetingUserManager();
            MeetingUtility.UploadMeetingModel(sViewFrame.GetServiceUrl(), ElviLio.SViewUser.LoginUserGlobal.OnlineId,
                manager.GetCTeamWorkCLIApi().GetConferenceObject().GetConferenceID(), path, md5);
            CLIFileMacro macro = CLIFileMacro.CreateOpen(Path.GetFileName(path), md5);
            manager.GetMacroManager().Record(macro);
            lastUploadMD5 = md5;
        }

        /// <summary>
        /// After a model is opened in the meeting: hands it to the meeting unless it is the one
        /// handed last.
        /// </summary>
        public void OpenFilePreCheck()
        {
            MeetingUserManager manager = sViewFrame.GetMeetingUserManager();
            string path = OpenedFilePath();
            if (path == null || !manager.IsConference || !manager.IsMeetingCtrl)
            {
                return;
            }
            if (MeetingUtility.GetFileMD5(path) != lastUploadMD5)
            {
                CreateCofUploadModel();
            }
        }

        /// <summary>
        /// Adds the opened model to the meeting's history record.
        /// </summary>
        public void RecordOpenMeetingFile()
        {
            string path = OpenedFilePath();
            if (path == null)
            {
                return;
            }
            CTeamWorkCLIApi api = sViewFrame.GetMeetingUserManager().GetCTeamWorkCLIApi();
            Operation operation = new Operation();
            operation.operatoror = api.GetNameFormId(api.GetOwerId());
            operation.operate = Path.GetFileName(path);
            operation.operatetime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            meetingRec.operations.operation.Add(operation);
        }

        /// <summary>
        /// Hands the notes of an XML file to the meeting (see CreateNotesFromXmlString).
        /// </summary>
        public void CreateNotesFromXML(string strFilePath, int type)
        {
            if (string.IsNullOrEmpty(strFilePath) || !File.Exists(strFilePath))
            {
                return;
            }
            CreateNotesFromXmlString(File.ReadAllText(strFilePath), type);
        }

        /// <summary>
        /// Hands a note given as XML to the meeting while it records: type 2 a sequence-number note,
        /// otherwise a text note.
        /// </summary>
        public void CreateNotesFromXmlString(string strXml, int type)
        {
            MeetingUserManager manager = sViewFrame.GetMeetingUserManager();
            if (string.IsNullOrEmpty(strXml) || !manager.IsRecord())
            {
                return;
            }
            CLICMacro macro;
            if (type == 2)
            {
                macro = CLISequenceNoteMacro.CreateAddSequenceNote(strXml);
            }
            else
            {
                macro = CLICTextNoteMacro.CreateAddTextNote(strXml);
            }
            manager.GetMacroManager().Record(macro);
        }

        /// <summary>
        /// A file macro received: the model is found by MD5 (or downloaded) unless it is open.
        /// </summary>
        private void ReceiveMacroCB(int nOperation, IntPtr pMacro, IntPtr userData)
        {
            CLIFileMacro macro = CLICMacroFactory.CreateByCMacro(pMacro) as CLIFileMacro;
            if (macro == null || macro.GetOperation() != "Open")
            {
                return;
            }
            string md5 = macro.GetFileMD5();
            lastUploadMD5 = md5;
            if (!sViewFrame.GetMeetingUserManager().CompareCorFile(md5))
            {
                sViewFrame.OpenFileCB(macro.GetFileName(), md5);
            }
        }

        private void ShowOperationDescCB(string des, IntPtr userData)
        {
            sViewFrame.ShowDescMessage(des);
        }

        /// <summary>
        /// A member joined or left: the member list and the count on the meeting button follow.
        /// </summary>
        private void OnUserChange(IntPtr confUserInfo, IntPtr userData)
        {
            ConfList = sViewFrame.GetMeetingUserManager().GetMeetingMemberList();
            iConfMemNum = ConfList.Count;
            sViewFrame.buttonConference.SetValue(Conference.ConfMemNum.PromptAdorner.PromptCountProperty, iConfMemNum);
        }

        private string OpenedFilePath()
        {
            if (!sViewFrame.IsOpendModel() || sViewFrame.readPaths == null || sViewFrame.readPaths.Length != 1)
            {
                return null;
            }
            return sViewFrame.readPaths[0];
        }
    }
}
