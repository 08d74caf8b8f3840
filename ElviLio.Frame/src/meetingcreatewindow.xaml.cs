/*
 * Provides the dialog that creates a conference and a converter that hides placeholder text. The
 * constructor logs in through the frame's meeting user manager, proposes a conference name built
 * from the Windows user name, and fills in the nickname from saved conference settings. On create,
 * the input is validated and Create is called. On success, the nickname is saved if it changed,
 * the frame's loading overlay is shown and a background thread waits 40 seconds; if the overlay is
 * still visible after that wait, the attempt is reported as failed. The converter turns an
 * emptiness flag and a focus flag into a Visibility.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Globalization;
using System.Threading;
using System.Windows.Threading;

namespace ElviLio.Frame
{
    public partial class MeetingCreateWindow : Window
    {
        private SViewFrame mainwin;
        /// <summary>
        /// Replaced in the constructor by GetConfJson, which may yield null; later uses check for
        /// null first.
        /// </summary>
        private ConfSetting curConfSet = new ConfSetting();
        public MeetingCreateWindow(SViewFrame sViewFrame)
        {
            mainwin = sViewFrame;

            if (mainwin == null)
                return;
            InitializeComponent();
            mainwin.GetMeetingUserManager().Login();
            mainwin.GetMeetingUserManager().SetIsUseTim();

            string restrictedNodeName = Base.Utils.ControlResource.FindString("OnesConf");
            // The proposed name is the Windows user name followed by the localized OnesConf
            // string.
            textBoxConferenceName.Text = Environment.UserName + restrictedNodeName;
            curConfSet = mainwin.meetingUserManager.GetConfJson();
            mainwin.GetMeetingUserManager().SetIsUseTim();
            if (curConfSet != null)
            {
                this.NickNameTextBox.Text = curConfSet.Nickname;
            }
            // In this mode the password grid is disabled, so no password can be entered.
            if (mainwin.GetMeetingUserManager().IsUserTimConf)
            {
                gridPassword.IsEnabled = false;
            }
        }

        private void MeetingCreateButton_Click(object sender, RoutedEventArgs e)
        {
            if (mainwin == null)
                return;

            bool bRet;
            // Both checks trim, so input made only of spaces is rejected; Create itself receives
            // the untrimmed text.
            if (string.IsNullOrEmpty(NickNameTextBox.Text.Trim()))
            {
                string warning = Base.Utils.ControlResource.FindString("NicknameNotEmpty");
                Frame.Utils.SViewUtility.MyMessageBox(warning);
                return;
            }
            if (string.IsNullOrEmpty(textBoxConferenceName.Text.Trim()))
            {
                string warning = Base.Utils.ControlResource.FindString("ConferenceNameNotEmpty");
                Frame.Utils.SViewUtility.MyMessageBox(warning);
                return;
            }
            else
            {
                bRet = mainwin.GetMeetingUserManager().Create(textBoxConferenceName.Text, textBoxPassword.Password, NickNameTextBox.Text);
            }
            // Set before the result is checked, so it is stored even when Create fails.
            mainwin.GetMeetingUserManager().TempTheme = textBoxConferenceName.Text;

            this.Close();

            if (bRet)
            {
                if (curConfSet == null)
                    curConfSet = new ConfSetting();
                // The stored nickname is compared with the trimmed text, but the untrimmed text is
                // what gets saved; the file is written only when the two differ.
                if (!string.Equals(curConfSet.Nickname, NickNameTextBox.Text.Trim()))
                {
                    curConfSet.Nickname = NickNameTextBox.Text;
                    mainwin.meetingUserManager.WriteConfJsonFile(curConfSet);
                }
                mainwin.loadingWait.Visibility = Visibility.Visible;
                string tip = Base.Utils.ControlResource.FindString("CreatingConf");
                mainwin.loadingWait.TipContent = tip;
                // A new Thread is a foreground thread unless IsBackground is set, so it keeps the
                // process alive until its 40-second wait ends.
                Thread thread = new Thread(timeFunc);//加一个参数object o
                thread.Start();
            }
            else
            {
                // On failure, the manager's IsConference flag is reset and a warning toast is
                // shown over the frame.
                mainwin.GetMeetingUserManager().IsConference = false;
                string warning = Base.Utils.ControlResource.FindString("CreateFailure");
                Base.Utils.UIHelper.ShowWarning(mainwin, (string)Application.Current.FindResource("MsgWarning"), warning, netoaster.ToasterPosition.TopMost, netoaster.ToasterAnimation.FadeInAndFadeOut, 10);
            }
        }
        //等待时间限制
        private delegate void DelegateTimeFunc(object o);
        public void timeFunc(object o)
        {
            // 40000 ms is 40 seconds, the time allowed for creation to finish.
            Thread.Sleep(40000);
            // On the background thread started by the create handler, CheckAccess is false, so the
            // check is queued to this window's dispatcher.
            if (this.CheckAccess())
            {
                this.Dispatcher.Invoke(new DelegateTimeFunc(timeFunc), o);
            }
            else
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => {

                    // If the overlay was hidden during the wait, nothing happens; otherwise the
                    // overlay is hidden, IsConference is reset and the failure toast is shown.
                    if (mainwin.loadingWait.Visibility == Visibility.Visible)
                    {
                        mainwin.loadingWait.Visibility = Visibility.Hidden;
                        mainwin.GetMeetingUserManager().IsConference = false;
                        string warning = Base.Utils.ControlResource.FindString("CreateFailure");
                        Base.Utils.UIHelper.ShowWarning(mainwin, (string)Application.Current.FindResource("MsgWarning"), warning, netoaster.ToasterPosition.TopMost, netoaster.ToasterAnimation.FadeInAndFadeOut, 10);
                    }
                }));
            }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void textBoxPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // The hint is cleared while a password is present and restored when the box becomes
            // empty.
            if (!string.IsNullOrEmpty(textBoxPassword.Password))
            {
                passwordHintTextBlock.Text = "";
            }
            else
            {
                passwordHintTextBlock.Text = "会议密码（可不设）";
            }
        }

        private void MeetingClose_Click(object sender, RoutedEventArgs e)
        {
            // Closes the meeting whose name is currently typed in the name box.
            mainwin.GetMeetingUserManager().CloseSpecMeeting(this.textBoxConferenceName.Text);
        }

    }

    public class TextInputToVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Expects at least two values; if either one is not a bool, the placeholder stays
            // visible.
            if (values[0] is bool && values[1] is bool)
            {
                // values[0] is true when the input is empty. For example, {true, false} gives
                // hasText false and hasFocus false, so the result is Visible, while {false, false}
                // gives Collapsed.
                bool hasText = !(bool)values[0];
                bool hasFocus = (bool)values[1];
                if (hasFocus || hasText)
                    return Visibility.Collapsed;
            }
            return Visibility.Visible;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // The converter works in one direction only.
            throw new NotSupportedException();
        }
    }
}
