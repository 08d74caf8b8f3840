/*
 * Lists the conferences supplied by the meeting user manager and joins one of them, either from a
 * selected row (double click or button) or from a typed ID, password and nickname. The constructor
 * attaches two handlers to the manager and requests the conference list. Window_Loaded then calls
 * AddGetEachConferenceCB and AddRemoveClosedConferenceCB, after which GetEachConferenceCB replaces
 * the rows and RemoveClosedConferenceCB drops closed conferences. Both join paths end in
 * JoinConfAction, which shows the frame's loading overlay, starts a 40-second watchdog thread and
 * calls Join. Saved conference settings supply the nickname, and a changed nickname typed by hand
 * is written back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Threading;
using ElviLio.Frame.Conference;
using ElviLio.Frame.Meetings;


namespace ElviLio.Frame
{
    public partial class MeetingListWindow : Window
    {
        private SViewFrame mainwin;
        /// <summary>
        /// Overwritten in the constructor by GetConfJson and may become null; every later use
        /// checks for null.
        /// </summary>
        private ConfSetting curConfSet = new ConfSetting();
        public MeetingListWindow(SViewFrame sViewFrame)
        {
            mainwin = sViewFrame;

            if (mainwin == null)
                return;

            curConfSet = mainwin.GetMeetingUserManager().GetConfJson();
            mainwin.GetMeetingUserManager().Login();
            // The handlers are attached here, while Window_Loaded asks the manager to start
            // delivering them.
            mainwin.GetMeetingUserManager().GetEachConferenceCBDelegate += GetEachConferenceCB;
            mainwin.GetMeetingUserManager().RemoveClosedConferenceCBDelegate += RemoveClosedConferenceCB;

            InitializeComponent();
            // Requests the conference list after InitializeComponent has built the controls.
            mainwin.GetMeetingUserManager().GetTimConfs();
            if (curConfSet != null)
            {
                // On the join tab, the name box holds the nickname, not a conference name.
                this.textBoxConferenceName.Text = curConfSet.Nickname;
            }
            if (mainwin.GetMeetingUserManager().IsUserTimConf)
            {
                // In this mode the password grid is disabled, so no password can be typed.
                gridPassword.IsEnabled = false;
            }
        }

        public void GetEachConferenceCB(List<ElviLio.Frame.Meetings.MeetingObjectUtility.MeetingData> meetingInfoList)
        {
            // The rows are replaced rather than merged; sorting applies to the view, newest start
            // time first, and leaves the list object's own order unchanged.
            this.listView.ItemsSource = meetingInfoList;
            this.listView.Items.SortDescriptions.Clear();
            this.listView.Items.SortDescriptions.Add(new SortDescription("strStartTime", ListSortDirection.Descending));
        }

        public void RemoveClosedConferenceCB(IntPtr confID)
        {
            // The callback receives a pointer to a UTF-16 string holding the conference ID.
            string strConfID = Marshal.PtrToStringUni(confID);
            int count = this.listView.Items.Count;
            if (count <= 0)
            {
                return;
            }
            List<ElviLio.Frame.Meetings.MeetingObjectUtility.MeetingData> meetingInfoList =
                this.listView.ItemsSource as List<ElviLio.Frame.Meetings.MeetingObjectUtility.MeetingData>;
            // Walks backwards so that removing a row does not shift the indices still to be
            // visited. For example, with three rows and a match at index 1, that row is removed
            // and the loop continues at index 0; every row with that ID is removed.
            for (int i = count - 1; i >= 0; i--)
            {
                ElviLio.Frame.Meetings.MeetingObjectUtility.MeetingData Item = (ElviLio.Frame.Meetings.MeetingObjectUtility.MeetingData)this.listView.Items[i];
                if (Item.strId == strConfID)
                {
                    // When the rows come from a List, the entry is removed from that list and the
                    // view is refreshed afterwards, because a List raises no change notifications;
                    // removing from Items directly applies only when no ItemsSource is set.
                    if (meetingInfoList != null)
                        meetingInfoList.Remove(Item);
                    else
                        this.listView.Items.RemoveAt(i);
                }
            }
            if (meetingInfoList != null)
                this.listView.Items.Refresh();
        }


        private void DoubleOrBtnClickJoinIn()
        {
            // Only the first selected row is used; with no selection nothing happens.
            if (listView.SelectedItems.Count == 0)
                return;

            if (mainwin == null)
                return;

            ElviLio.Frame.Meetings.MeetingObjectUtility.MeetingData Item =
                                          (ElviLio.Frame.Meetings.MeetingObjectUtility.MeetingData)listView.SelectedItems[0];
            string strConfID = Item.strId;
            string strConfPwd = "";
            // A protected conference first shows EnterPw modally with the expected password; the
            // join stops unless bContinue is set, and the stored password is then passed to Join.
            if (Item.strPwd.Length > 0)
            {
                EnterPw ep = new EnterPw(mainwin);
                ep.Owner = this;
                ep.SetRightPW(Item.strPwd);
                ep.ShowDialog();
                if (!ep.bContinue)
                {
                    return;
                }
                strConfPwd = Item.strPwd;
            }
            // Hidden rather than closed, so the window object and its list remain.
            this.Hide();

            // In this mode, the conference details and host are handed to the conference object
            // before joining.
            if (mainwin.GetMeetingUserManager().IsUserTimConf)
            {
                mainwin.GetMeetingUserManager().SetTIMConfInfo(Item.strName, Item.strPwd, Item.strUserId, Item.strStartTime);

                TeamWorkCLI.CCLIConferenceObject confObj = mainwin.GetMeetingUserManager().TeamWorkCLIApi.GetConferenceObject();
                confObj.SetHost(Item.strHost);
            }

            // The web access user name is the default; when settings exist, the saved nickname
            // takes its place.
            string strUserName = mainwin.GetMeetingUserManager().GetCTeamWorkCLIApi().GetWebAccessUserName();
            ConfSetting conFSet = mainwin.GetMeetingUserManager().GetConfJson();
            if (conFSet != null)
            {
                strUserName = conFSet.Nickname;
            }
            JoinConfAction(strConfID, strConfPwd, strUserName);


        }
        /// <summary>
        /// 进入会议
        /// </summary>
        /// <param name="strConfID"></param>
        /// <param name="strConfPwd"></param>
        /// <param name="strUserName"></param>
        private void JoinConfAction(string strConfID, string strConfPwd, string strUserName)
        {
            mainwin.loadingWait.Visibility = Visibility.Visible;
            string tip = Base.Utils.ControlResource.FindString("JoiningConf");
            mainwin.loadingWait.TipContent = tip;
            // The watchdog starts before Join, so it also covers a Join call that blocks. When
            // Join returns false, the overlay is collapsed at once, and the watchdog later finds
            // it not visible and does nothing.
            Thread thread = new Thread(timeFunc);//加一个参数object o
            thread.Start();//线程开始
            //进入会议
            bool isSuccess = mainwin.GetMeetingUserManager().Join(strConfID, strConfPwd, strUserName);
            if (!isSuccess)
            {
                string warning = Base.Utils.ControlResource.FindString("JoinFailure");
                Base.Utils.UIHelper.ShowWarning(mainwin, (string)Application.Current.FindResource("Warning"), warning, netoaster.ToasterPosition.TopMost, netoaster.ToasterAnimation.FadeInAndFadeOut, 10);
                mainwin.loadingWait.Visibility = Visibility.Collapsed;
            }
        }

        //等待时间限制
        private delegate void DelegateTimeFunc(object o);
        public void timeFunc(object o)
        {
            // Waits 40 seconds and then checks the overlay on the UI thread; from the background
            // thread CheckAccess is false, so the BeginInvoke branch runs.
            Thread.Sleep(40000);
            if (this.CheckAccess())
            {
                this.Dispatcher.Invoke(new DelegateTimeFunc(timeFunc), o);
            }
            else
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => {
                    // A still-visible overlay means the join has not completed, so it is hidden,
                    // IsConference is reset and the join failure toast is shown.
                    if (mainwin.loadingWait.Visibility == Visibility.Visible)
                    {
                        mainwin.loadingWait.Visibility = Visibility.Hidden;
                        mainwin.GetMeetingUserManager().IsConference = false;
                        string warning = Base.Utils.ControlResource.FindString("JoinFailure");
                        Base.Utils.UIHelper.ShowWarning(mainwin, (string)Application.Current.FindResource("Warning"), warning, netoaster.ToasterPosition.TopMost, netoaster.ToasterAnimation.FadeInAndFadeOut, 10);
                    }
                }));
            }
        }

        private void listView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DoubleOrBtnClickJoinIn();
        }

        private void buttonJoin_Click(object sender, RoutedEventArgs e)
        {
            if (mainwin == null)
                return;
            //自创会议无会议可加入
            if (0 == listView.Items.Count)
                return;

            // All three inputs are trimmed, including the password. An empty list ends the click
            // silently before these checks; after them, both the ID and the nickname in the name
            // box are required.
            string ConfID = textBoxConferenceID.Text.Trim();
            string ConfName = textBoxConferenceName.Text.Trim();
            string ConfPassword = textBoxPassword.Password.Trim();
            if (string.IsNullOrEmpty(ConfID))
            {
                string warning = Base.Utils.ControlResource.FindString("ConfNumEmpty");
                Base.Utils.UIHelper.ShowInfo(mainwin, (string)Application.Current.FindResource("MsgInfo"), warning, netoaster.ToasterPosition.TopMost, netoaster.ToasterAnimation.FadeInAndFadeOut, 10);
                return;
            }
            if (string.IsNullOrEmpty(ConfName))
            {
                string warning = Base.Utils.ControlResource.FindString("NicknameEmpty");
                Base.Utils.UIHelper.ShowInfo(mainwin, (string)Application.Current.FindResource("MsgInfo"), warning, netoaster.ToasterPosition.TopMost, netoaster.ToasterAnimation.FadeInAndFadeOut, 10);
                return;
            }


            bool bFindConferenceID = false;
            bool bFindConferencePassWord = false;

            // Every row is scanned, and the password flag is set only for a row whose ID also
            // matches. For example, an ID found with stored password "a" while "b" was typed gives
            // ConfPasswordIncorrect.
            for (int index = 0; index < listView.Items.Count; index++)
            {
                ElviLio.Frame.Meetings.MeetingObjectUtility.MeetingData Item =
                                          (ElviLio.Frame.Meetings.MeetingObjectUtility.MeetingData)listView.Items[index];
                if (Item.strId == ConfID)
                {
                    bFindConferenceID = true;
                    if (Item.strPwd == ConfPassword)
                    {
                        bFindConferencePassWord = true;
                    }
                }
            }

            if (!bFindConferenceID)
            {
                string warning = Base.Utils.ControlResource.FindString("ConfNumNotExist");
                Base.Utils.UIHelper.ShowInfo(mainwin, (string)Application.Current.FindResource("MsgInfo"), warning, netoaster.ToasterPosition.TopMost, netoaster.ToasterAnimation.FadeInAndFadeOut, 10);
                return;
            }
            if (!bFindConferencePassWord)
            {
                string warning = Base.Utils.ControlResource.FindString("ConfPasswordIncorrect");
                Base.Utils.UIHelper.ShowInfo(mainwin, (string)Application.Current.FindResource("MsgInfo"), warning, netoaster.ToasterPosition.TopMost, netoaster.ToasterAnimation.FadeInAndFadeOut, 10);
                return;
            }

            this.Hide();
            // The typed nickname replaces the saved one and is written to the settings file only
            // when it differs.
            if (curConfSet != null && !curConfSet.Nickname.Equals(ConfName))
            {
                curConfSet.Nickname = ConfName;
                mainwin.meetingUserManager.WriteConfJsonFile(curConfSet);
            }

            // The direct cast assumes ItemsSource is the List assigned in GetEachConferenceCB.
            var meetingInfoList = (List<ElviLio.Frame.Meetings.MeetingObjectUtility.MeetingData>)listView.ItemsSource;
            if (meetingInfoList != null && meetingInfoList.Count > 0)
            {
                // The scan above found this ID among the rows, so the row is looked up again here,
                // and its stored password is used for the join.
                var Item = meetingInfoList.Where(a => a.strId == ConfID).FirstOrDefault();
                if (mainwin.GetMeetingUserManager().IsUserTimConf)
                {
                    mainwin.GetMeetingUserManager().SetTIMConfInfo(Item.strName, Item.strPwd, Item.strUserId, Item.strStartTime);

                    TeamWorkCLI.CCLIConferenceObject confObj = mainwin.GetMeetingUserManager().TeamWorkCLIApi.GetConferenceObject();
                    confObj.SetHost(Item.strHost);
                }
                JoinConfAction(Item.strId, Item.strPwd, textBoxConferenceName.Text);
            }
        }

        /// <summary>
        /// The two callbacks are registered with the manager only once the window has loaded.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (mainwin != null)
            {
                //查询会议列表
                mainwin.GetMeetingUserManager().AddGetEachConferenceCB();
                //新添删除会议列表
                mainwin.GetMeetingUserManager().AddRemoveClosedConferenceCB();
            }            

        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int count = listView.Items.Count;
            // SelectionChanged also bubbles up from the list view, so the OriginalSource check
            // limits this to the tab control itself. With an empty list, the event is marked
            // handled, which stops its routing.
            if (e.OriginalSource.Equals(this.JoinConfTabControl) && count == 0)
            {
                e.Handled = true;
            }
            // Selecting the second tab refills the nickname from saved settings, replacing any
            // unsaved edit.
            if (e.OriginalSource.Equals(this.JoinConfTabControl) && this.JoinConfTabControl.SelectedIndex == 1)
            {
                if (curConfSet != null)
                {
                    this.textBoxConferenceName.Text = curConfSet.Nickname;
                }                

            }
        }

        private void textBoxPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(textBoxPassword.Password))
            {
                passwordHintTextBlock.Text = "";
            }
            else
            {
                passwordHintTextBlock.Text = "会议密码（可不设）";
            }
        }

        private void MeetingButtonJoin_Click(object sender, RoutedEventArgs e)
        {
            // The join button and a double click share the same path.
            DoubleOrBtnClickJoinIn();
        }

    }
}
