/*
 * Dialog for joining a conference, either by picking one from a live list or by typing an ID,
 * nickname and password. The constructor loads the saved ConfSetting, logs in, and subscribes this
 * window to the meeting user manager's list and closed-conference events. Window_Loaded asks for
 * both callbacks, and the refresh button asks for the list again. Both join paths validate their
 * input, close or hide this window, and end in JoinConfAction. That method shows the frame's
 * overlay, starts a 40-second timeout thread and calls Join. A changed nickname from the manual
 * tab is written back to the settings file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Controls;

using ElviLio.Base.Utils;
using ElviLio.Frame.Conference;
using ElviLio.Frame.Utils;
using ElviLio.Frame.Meetings.MeetingObjectUtility;

namespace ElviLio.Frame
{
    /// <summary>
    /// Plain string record of a conference's name, ID, host, start time and password. The list in
    /// this window binds MeetingData items instead.
    /// </summary>
    public class ConfData
    {
        public string strName
        {
            get;
            set;
        }
        public string strId
        {
            get;
            set;
        }
        public string strHost
        {
            get;
            set;
        }
        public string strStartTime
        {
            get;
            set;
        }
        public string strPwd
        {
            get;
            set;
        }

    }
    /// <summary>
    /// JoinConfWindow.xaml 的交互逻辑
    /// </summary>
    public partial class JoinConfWindow : Window
    {
        private SViewFrame mainwin;         // 主窗体指针
        /// <summary>
        /// Replaced in the constructor by GetConfJson's result, which may be null; the tab handler
        /// checks for null before reading it.
        /// </summary>
        private ConfSetting curConfSet=new ConfSetting();//加入会议配置
        public JoinConfWindow(SViewFrame sViewFrame)
        {
            mainwin = sViewFrame;
            if (mainwin == null)
            {
                return;
            }

            curConfSet = mainwin.meetingUserManager.GetConfJson();

            mainwin.GetMeetingUserManager().Login();
            // Subscriptions are added before InitializeComponent; the handlers touch listView, so
            // they must not run until the controls exist.
            mainwin.GetMeetingUserManager().GetEachConferenceCBDelegate += new Meetings.MeetingUserManager.GetEachConferenceCBHandler(GetEachConferenceCB);
            mainwin.GetMeetingUserManager().RemoveClosedConferenceCBDelegate += new Meetings.MeetingUserManager.RemoveClosedConferenceCBHandler(RemoveClosedConferenceCB);
            InitializeComponent();
        }

        /// <summary>
        /// 进入会议
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonJoin_Click(object sender, RoutedEventArgs e)
        {
            if (mainwin == null)
                return;
            // Manual join checks IDs only against the listed meetings, so an empty list makes the
            // button do nothing.
            if (listView.Items.Count == 0)
                return;
            // Validation uses trimmed copies, while the final JoinConfAction call passes the raw
            // box texts.
            string strConfID = textBoxConferenceID.Text.Trim();
            string strConfName = textBoxConferenceName.Text.Trim();
            string strConfPwd = textBoxPassword.Text.Trim();

            if (string.IsNullOrEmpty(strConfID))
            {
                string strTips = ControlResource.FindString("ConfNumEmpty");
                UIHelper.ShowInfo(mainwin, Application.Current.FindResource("MsgInfo") as string, strTips);
                return;
            }
            if (string.IsNullOrEmpty(strConfName))
            {
                string strTips = ControlResource.FindString("NicknameEmpty");
                UIHelper.ShowInfo(mainwin, Application.Current.FindResource("MsgInfo") as string, strTips);
                return;
            }
            //检查会议号是否存在，密码是否正确
            bool bIsExist = false;
            bool bIsCorrect = false;
            // The loop does not stop at a match. If an ID appears twice, any entry with a matching
            // password sets bIsCorrect.
            for (int indexList = 0; indexList < listView.Items.Count; indexList++)
            {
                MeetingData meetingInfo = listView.Items[indexList] as MeetingData;
                if (meetingInfo.strId == strConfID)
                {
                    bIsExist = true;
                    // Plain string equality: an empty password box matches only a meeting whose
                    // stored password is the empty string.
                    if (meetingInfo.strPwd == strConfPwd)
                    {
                        bIsCorrect = true;
                    }
                }
            }
            if (!bIsExist)
            {
                string strTips = ControlResource.FindString("ConfNumNotExist");
                UIHelper.ShowInfo(mainwin, Application.Current.FindResource("MsgInfo") as string, strTips);
                return;
            }
            if (!bIsCorrect)
            {
                string strTips = ControlResource.FindString("ConfPasswordIncorrect");
                UIHelper.ShowInfo(mainwin, Application.Current.FindResource("MsgInfo") as string, strTips);
                return;
            }
            // The window closes before the nickname is saved and the join starts, so all later
            // feedback appears on the main frame.
            Close();

            // The settings file is rewritten only when the typed nickname differs from the saved
            // one.
            if (!strConfName.Equals(curConfSet.Nickname))
            {
                curConfSet.Nickname = strConfName;
                mainwin.meetingUserManager.WriteConfJsonFile(curConfSet);
            }
            JoinConfAction(textBoxConferenceID.Text, textBoxPassword.Text, textBoxConferenceName.Text);
        }

        /// <summary>
        /// 显示等待界面并加入会议
        /// </summary>
        /// <param name="strConfID"></param>
        /// <param name="strConfPwd"></param>
        /// <param name="strUserName"></param>
        private void JoinConfAction(string strConfID, string strConfPwd, string strUserName)
        {
            // 显示等待界面
            mainwin.loadingWait.Visibility = Visibility.Visible;

            string strTips = ControlResource.FindString("JoiningConf");
            mainwin.loadingWait.TipContent = strTips;

            //开启线程检查是否超时
            System.Threading.Thread th = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(timeFunc));
            // The overlay and timer start before Join runs, so the timeout also covers a Join call
            // that blocks for a long time.
            th.Start();

            bool bJoinRet = mainwin.GetMeetingUserManager().Join(strConfID, strConfPwd, strUserName);

            // On an immediate failure the overlay is hidden here, so the timer later finds it not
            // Visible and shows no second message.
            if (!bJoinRet)
            {
                SViewUtility.MyMessageBox(ControlResource.FindString("JoinFailure"));
                mainwin.loadingWait.Visibility = Visibility.Hidden;
            }

        }

        //委托
        private delegate void DelegateTimeFunc(Object o);
        public void timeFunc(Object o)
        {
            // Same timeout scheme as the create dialog: a 40-second sleep on the worker thread,
            // then a dispatcher callback that acts only if the overlay is still visible.
            System.Threading.Thread.Sleep(40000);

            //在子线程调用，需要用到，当子线程访问主线程中的控件时。、
            if (this.CheckAccess())  //判定是否有访问当前界面的权限
            {
                this.Dispatcher.Invoke(new DelegateTimeFunc(timeFunc), new object[] { o });

            }
            else
            {
                //如果在此过程中，已经加入成功了，则不操作。
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(
                    ()=>
                    {
                        if (mainwin.loadingWait.Visibility == System.Windows.Visibility.Visible)
                        {
                            mainwin.loadingWait.Visibility = Visibility.Collapsed;
                            string strTips = ControlResource.FindString("JoinFailure");
                            SViewUtility.MyMessageBox(strTips);
                        }
                    }
                ));

            }
        }

        #region 有关会议列表的

        /// <summary>
        /// 双击进入会议
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listView_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // A double-click joins the selected row, exactly like the "join existing" button.
            DoubleOrBtnClickJoinIn();
        }

        //窗体卸载
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 对话框完成显示之前窗体被加载时发生响应 获取会议列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (mainwin != null)
            {
                // Asks the manager to start delivering list updates and closed-conference notices
                // to the handlers subscribed in the constructor.
                mainwin.GetMeetingUserManager().AddGetEachConferenceCB();
                mainwin.GetMeetingUserManager().AddRemoveClosedConferenceCB();
            }

        }

        /// <summary>
        /// Replaces the whole bound list, then resets the view's sort so repeated updates do not
        /// stack sort descriptions. strStartTime is a string, so the descending order follows the
        /// text, not a parsed time.
        /// </summary>
        public void GetEachConferenceCB(List<MeetingData> meetingInfoList)
        {
            listView.ItemsSource = meetingInfoList;
            listView.Items.SortDescriptions.Clear();
            listView.Items.SortDescriptions.Add(new SortDescription("strStartTime", ListSortDirection.Descending));
        }

        public void RemoveClosedConferenceCB(IntPtr confID)
        {
            // The ID arrives as a pointer to a null-terminated UTF-16 string and is copied into a
            // managed string before comparing.
            string strConfId = Marshal.PtrToStringUni(confID);

            // Works on the list most recently bound; before the first list arrives ItemsSource is
            // not a List<MeetingData> and nothing happens.
            List<MeetingData> meetingInfoList = listView.ItemsSource as List<MeetingData>;
            if (meetingInfoList == null)
                return;
            int iCount = meetingInfoList.Count;
            if (iCount <= 0)
                return;
            // Walking backwards keeps RemoveAt from shifting entries not yet visited, so every
            // entry with the closed ID is removed.
            for (int indexList = iCount - 1; indexList >= 0; indexList--)
            {
                MeetingData meetingData = meetingInfoList[indexList];
                if (meetingData.strId == strConfId)
                {
                    meetingInfoList.RemoveAt(indexList);
                }
            }
            // List<T> raises no change notifications, so the view must be refreshed by hand after
            // removals.
            listView.Items.Refresh();
        }
        #endregion

        private void btnJoinExist_Click(object sender, RoutedEventArgs e)
        {
            DoubleOrBtnClickJoinIn();
        }

        private void DoubleOrBtnClickJoinIn()
        {
            // Uses the first selected row. With no selection, or no frame, nothing happens.
            if (listView.SelectedItems.Count == 0)
            {
                return;
            }
            if (mainwin == null)
                return;

            MeetingData meetingData = listView.SelectedItems[0] as MeetingData;

            string strPw = "";
            // A password-protected meeting opens a modal EnterPw owned by this window, which is
            // given the stored password to check against. Leaving it without bContinue aborts the
            // join.
            if (meetingData.strPwd.Length > 0)
            {
                EnterPw enterPwWnd = new EnterPw(mainwin);
                enterPwWnd.Owner = this;
                enterPwWnd.SetRightPW(meetingData.strPwd);
                enterPwWnd.ShowDialog();
                if (enterPwWnd.bContinue == false)
                {
                    return;
                }

                // The stored password is the one passed to Join, not what the user typed.
                strPw = meetingData.strPwd;
            }
            // Hidden rather than closed, unlike the manual path.
            this.Hide();

            // This path joins under the web-access user name, not the nickname box used on the
            // manual tab.
            string strUserName = mainwin.GetMeetingUserManager().GetCTeamWorkCLIApi().GetWebAccessUserName();
            JoinConfAction(meetingData.strId, strPw, strUserName);

        }


        /// <summary>
        /// Shows a description on the frame's border and starts a thread that clears it about one
        /// second later.
        /// </summary>
        public void ShowDesc(string strDesc)
        {
            mainwin.borderDes.Visibility = System.Windows.Visibility.Visible;
            mainwin.colDescription.Content = strDesc;
            System.Threading.Thread th = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(HideDescLater));
            th.Start();
        }

        private delegate void DelayedHideHandler(Object o);

        public void HideDescLater(Object o)
        {
            // As with timeFunc, on the worker thread the else branch runs and the clearing is
            // queued onto the UI dispatcher.
            System.Threading.Thread.Sleep(1000);

            //在子线程调用，需要用到，当子线程访问主线程中的控件时。、
            if (this.CheckAccess())  //判断是否有访问当前界面的权限
            {
                this.Dispatcher.Invoke(new DelayedHideHandler(HideDescLater), new object[] { o });

            }
            else
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(()=>
                    {
                        mainwin.colDescription.Content = "";
                        mainwin.borderDes.Visibility = System.Windows.Visibility.Hidden;
                    }
                ));


            }
        }

    

        /// <summary>
        /// Tab页切换事件 当会议列表没有数据时 停留在第一个tab页
        /// 切换到加入会议选项卡时 显示人员昵称
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void JoinConfTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //若无会议 则停留在第一个tab页
            int rowCount = listView.Items.Count;
            // SelectionChanged bubbles up from the ListView inside the tabs, so only the tab
            // control's own changes are handled. With an empty list the selection is forced back
            // to the first tab.
            if (e.OriginalSource == JoinConfTabControl && rowCount == 0)
            {
                e.Handled = true;
                JoinConfTabControl.SelectedIndex = 0;//强制为第一个tab页
            }
            // Index 1 is the manual-join tab. Each time it is shown, the saved nickname overwrites
            // whatever was typed.
            if (JoinConfTabControl.SelectedIndex == 1)
            {
                if(curConfSet!=null)
                {
                    textBoxConferenceName.Text = curConfSet.Nickname;//显示人员昵称
                }
            }

        }

        /// <summary>
        /// 刷新会议列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRefreshList_Click(object sender, RoutedEventArgs e)
        {
            if (mainwin != null)
            {
                // Only the list callback is requested again; the closed-conference callback from
                // Window_Loaded is not re-added.
                mainwin.GetMeetingUserManager().AddGetEachConferenceCB();
            }
        }
    }
}
