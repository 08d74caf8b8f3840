/*
 * Holds the conference settings record and the dialog that edits it. The constructor loads the
 * saved ConfSetting through the meeting user manager and fills four boxes from it. OK checks the
 * required fields, copies the boxes into the record, and passes the web-access details and site to
 * the team-work API. The record is written to the settings file only when SetSite returns 0; the
 * dialog then closes and reports a site error otherwise. A second button fills the boxes with
 * preset values without saving them.
 */
using System.Windows;
using System.Windows.Threading;

using ElviLio.Base.Utils;
using ElviLio.Frame.Utils;
using ElviLio.Frame.Conference;
using System.Windows.Controls;

namespace ElviLio.Frame
{
    /// <summary>
    /// The record GetConfJson returns and WriteConfJsonFile stores. This dialog edits four of its
    /// properties; ConfIndex passes through unchanged when a loaded record is saved again.
    /// </summary>
    public class ConfSetting
    {
        public string Site
        {
            get;
            set;
        }
        public string Nickname
        {
            get;
            set;
        }
        /// <summary>
        /// Holds the account name from textBoxAccount.
        /// </summary>
        public string LoginCount
        {
            get;
            set;
        }
        public string LoginPw
        {
            get;
            set;
        }
        public string ConfIndex
        {
            get;
            set;
        }
    }
    public class TIMSetting
    {
        public string UserID
        {
            get;
            set;
        }
    }
    /// <summary>
    /// SettingConfWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SettingConfWindow : Window
    {
        private SViewFrame mainwin;         // 主窗体指针
        /// <summary>
        /// Null when GetConfJson returns null; buttonOK_Click then creates a fresh record.
        /// </summary>
        private ConfSetting curConfSet;

        public SettingConfWindow(SViewFrame sViewFrame)
        {
            mainwin = sViewFrame;
            if (mainwin == null)
            {
                return;
            }
            InitializeComponent();

            if (mainwin != null)
            {
                curConfSet = mainwin.meetingUserManager.GetConfJson();
                if (curConfSet != null)
                {
                    textBoxSite.Text = curConfSet.Site;
                    textBoxConferenceName.Text = curConfSet.Nickname;
                    textBoxAccount.Text = curConfSet.LoginCount;
                    textBoxPassword.Text = curConfSet.LoginPw;

                }

            }

        }

        // 保存会议设置
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // Checked in order site, nickname, account; the first empty one shows its message and
            // stops. The password may be empty, and whitespace-only text passes.
            if (string.IsNullOrEmpty(textBoxSite.Text))
            {
                string strTips = ControlResource.FindString("SiteNotEmpty");
                SViewUtility.MyMessageBox(strTips);
                return;
            }
            else if (string.IsNullOrEmpty(textBoxConferenceName.Text))
            {
                string strTips = ControlResource.FindString("NicknameNotEmpty");
                SViewUtility.MyMessageBox(strTips);
                return;
            }
            else if (string.IsNullOrEmpty(textBoxAccount.Text))
            {
                string strTips = ControlResource.FindString("AccountNotEmpty");
                SViewUtility.MyMessageBox(strTips);
                return;
            }

            if (curConfSet == null)
                curConfSet = new ConfSetting();
            curConfSet.Site = textBoxSite.Text;
            curConfSet.Nickname = textBoxConferenceName.Text;
            curConfSet.LoginCount = textBoxAccount.Text;
            curConfSet.LoginPw = textBoxPassword.Text;

            if (mainwin != null)
            {
                // Web-access info is pushed before SetSite and whatever its result, in the order
                // site, account, password, nickname.
                mainwin.GetMeetingUserManager().GetCTeamWorkCLIApi().SetWebAccessInfo(curConfSet.Site, curConfSet.LoginCount, curConfSet.LoginPw, curConfSet.Nickname);
                int iret = mainwin.GetMeetingUserManager().GetCTeamWorkCLIApi().SetSite(curConfSet.Site);
                // A nonzero result leaves the settings file unchanged, though curConfSet and the
                // web-access info already hold the new values.
                if (iret == 0)
                {
                    mainwin.meetingUserManager.WriteConfJsonFile(curConfSet);
                }
                // The dialog closes in both cases, and the site error appears after it is gone.
                this.Close();
                if (iret != 0)
                {
                    MessageBox.Show(ControlResource.FindString("WebSiteError"));
                }
            }
        }
        /// <summary>
        /// Fills the site, account and password boxes with preset values and restores the saved
        /// nickname; nothing is stored until OK.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (mainwin != null)
            {
                textBoxSite.Text = "http://conference.example";
                textBoxAccount.Text = "demo_account";
                textBoxPassword.Text = "PASSWORD_PLACEHOLDER";
                if (curConfSet != null)
                    textBoxConferenceName.Text = curConfSet.Nickname;
            }
        }
    }
}
