/*
 * Edits and saves the conference connection settings kept by the main frame's meeting user
 * manager. The constructor fills the text boxes from the saved settings and selects the saved
 * conference type tab, and switching tabs updates confIndex and shows or hides the reset area.
 * Saving checks that no field is empty, copies the fields into the shared settings object and sets
 * the manager's flags for the chosen type. When the site has changed it is pushed to the API
 * before the settings file is written; on a 64-bit process the second conference type cannot be
 * chosen.
 */
using ElviLio.Base;
using ElviLio.Base.Utils;
using ElviLio.Frame.Utils;
using netoaster;
using System;
using System.Management;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;

namespace ElviLio.Frame
{
    /// <summary>
    /// MeetingSetWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MeetingSetWindow : Window
    {
        private SViewFrame mainwin;
        ConfSetting curConfSet;
        /// <summary>
        /// Index of the selected conference type tab: 0 is the first tab, 1 the second; the
        /// starting value 1 is kept only when no saved settings are loaded.
        /// </summary>
        private int confIndex = 1;      //设置会议类型

        #region 构造函数及窗口事件相关
        public MeetingSetWindow( SViewFrame sViewFrame)
        {
            mainwin = sViewFrame;
            if (mainwin == null)
                return;
            InitializeComponent();
            if (Environment.Is64BitProcess)
            {
                line2Item.IsEnabled = false;
            }
          
            if (mainwin != null)
            {
                curConfSet = mainwin.meetingUserManager.GetConfJson();
                if (curConfSet != null)
                {
                    textBoxSite.Text = curConfSet.Site;
                    textBoxConferenceName.Text = curConfSet.Nickname;
                    textTimNickName.Text = curConfSet.Nickname;
                    textBoxAccount.Text = curConfSet.LoginCount;
                    textBoxPassword.Text = curConfSet.LoginPw;


                    // An empty saved value selects tab 0 and "1" selects tab 1; int.Parse throws
                    // on a value that is not a number.
                    if (string.IsNullOrEmpty(curConfSet.ConfIndex))
                    {
                        confIndex = 0;
                    }
                    else
                        confIndex = int.Parse(curConfSet.ConfIndex);

                    ConfTab.SelectedIndex = confIndex;
                }
            }
        }
        /// <summary>
        /// Closes without saving; the shared settings object is left as it was.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(textBoxSite.Text))
            {
                string msg = ControlResource.FindString("SiteNotEmpty");
                SViewUtility.MyMessageBox(msg);
                return;
            }
            if (string.IsNullOrEmpty(textBoxConferenceName.Text))
            {
                string msg = ControlResource.FindString("NicknameNotEmpty");
                SViewUtility.MyMessageBox(msg);
                return;
            }
            if (string.IsNullOrEmpty(textBoxAccount.Text))
            {
                string msg = ControlResource.FindString("AccountNotEmpty");
                SViewUtility.MyMessageBox(msg);
                return;
            }
            if (string.IsNullOrEmpty(textBoxPassword.Text))
            {
                string msg = ControlResource.FindString("PasswordNotEmpty");
                SViewUtility.MyMessageBox(msg);
                return;
            }
         
            {
                // These edits go straight into the object returned by GetConfJson, so they change
                // it in memory even when the file is not written below.
                curConfSet.LoginCount = textBoxAccount.Text;
                curConfSet.LoginPw = textBoxPassword.Text;
                curConfSet.ConfIndex = confIndex.ToString();
                // Each type takes the nickname from its own text box and sets both manager flags
                // to match; any other index leaves the nickname and flags untouched.
                if (confIndex == 0)
                {
                    curConfSet.Nickname = textTimNickName.Text;
                    mainwin.GetMeetingUserManager().IsUseTim = true;
                    mainwin.GetMeetingUserManager().IsUserTimConf = true;
                }
                else if (confIndex == 1)
                {
                    curConfSet.Nickname = textBoxConferenceName.Text;
                    mainwin.GetMeetingUserManager().IsUseTim = false;
                    mainwin.GetMeetingUserManager().IsUserTimConf = false;
                }
                
                if (mainwin != null)
                {
                    // An unchanged site is written to file directly; a new site is first sent with
                    // the credentials to the API and written only if SetSite returns 0.
                    if (!curConfSet.Site.Equals(textBoxSite.Text))
                    {
                        curConfSet.Site = textBoxSite.Text;
                        mainwin.GetMeetingUserManager().GetCTeamWorkCLIApi().SetWebAccessInfo(curConfSet.Site, curConfSet.LoginCount, curConfSet.LoginPw,curConfSet.Nickname);
                        int result = mainwin.GetMeetingUserManager().GetCTeamWorkCLIApi().SetSite(curConfSet.Site);
                        if (result == 0)
                        {
                            mainwin.meetingUserManager.WriteConfJsonFile(curConfSet);
                        }
                        // On a nonzero result an error toast is shown, yet the window still closes
                        // and the new site stays in curConfSet in memory.
                        if (result != 0)
                        {
                            string msg = ControlResource.FindString("WebSiteError");
                            UIHelper.ShowError(mainwin, ControlResource.FindString("MsgError"), msg, ToasterPosition.ApplicationBottomRight);
                        }
                    }
                    else
                    {
                        mainwin.meetingUserManager.WriteConfJsonFile(curConfSet);
                    }
                    Close();
                }
            }
        }
        /// <summary>
        /// Puts fixed default site and login values into the boxes and restores the saved nickname;
        /// nothing is stored until Save is clicked.
        /// </summary>
        private void DefaultButton_Click(object sender, RoutedEventArgs e)
        {
            if (mainwin != null)
            {
                textBoxSite.Text = "http://ucpsdk.example";
                textBoxAccount.Text = "demouser1";
                textBoxPassword.Text = "<password>";
                textBoxConferenceName.Text = curConfSet.Nickname;
            }
        }

        #endregion

        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // On a 64-bit process selecting the second tab only shows a warning and leaves
            // confIndex at its previous value, so Save keeps the earlier type.
            if (Environment.Is64BitProcess && ConfTab.SelectedIndex == 1)
            {
                string strMsgtitle = (string)Application.Current.FindResource("Warning");
                string strMsginfo = ControlResource.FindString("64BitProcess_Conf_Support");
                UIHelper.ShowInfo(this, strMsgtitle, strMsginfo, ToasterPosition.ApplicationBottomRight);
                return;
            }
            confIndex = ConfTab.SelectedIndex;
            // The reset area is shown only for the second conference type.
            if (confIndex == 0)
            {
                borderReSet.Visibility = Visibility.Collapsed;
            }
            else if (confIndex == 1)
            {
                borderReSet.Visibility = Visibility.Visible;
            }

        }
    }
}
