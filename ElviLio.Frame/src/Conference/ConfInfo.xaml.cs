/*
 * Fills a window with the current meeting's title, number, host, password and member list, all
 * taken from the frame's meeting user manager, and lets the user copy those four fields to the
 * clipboard as one line. The member list is bound through ItemsSource, so the window shows the
 * collection the manager returns.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ElviLio.Base.IO;
using System.Windows.Media.Animation;
using ElviLio.Base.Utils;

namespace ElviLio.Frame.Conference
{
    public partial class ConfInfo : Window
    {
        private SViewFrame mainwin = null;

        public ConfInfo(SViewFrame sViewFrame)
        {
            mainwin = sViewFrame;
            // A null frame ends construction here, before the owner is set or the XAML content is
            // loaded.
            if (mainwin == null) return;
            Owner = GetWindow(mainwin);

            InitializeComponent();
            listView.Items.Clear();
            // Runs before the four meeting fields are read, so the labels show whatever values the
            // manager holds after this call.
            mainwin.GetMeetingUserManager().GeConfObjInfo();
            lbConfTitleValue.Content = mainwin.GetMeetingUserManager().meetingTheme;
            lbConfNumValue.Content = mainwin.GetMeetingUserManager().meetingID;
            lbConfHostValue.Content = mainwin.GetMeetingUserManager().meetingHost;
            lbConfPwdValue.Content = mainwin.GetMeetingUserManager().meetingPassword;

            listView.ItemsSource = mainwin.GetMeetingUserManager().GetMeetingMemberList();
        }

        private void btnCopy_Click(object sender, RoutedEventArgs e)
        {
            // Each caption is joined directly to its value and the pairs are separated by ";". For
            // example, "Title:" and "Review" give "Title:Review;…". A null Content adds nothing
            // because of the ?. operator.
            string meetinginfo = lbConfTitle.Content?.ToString() + lbConfTitleValue.Content?.ToString() + ";" +
                lbConfNum.Content?.ToString() + lbConfNumValue.Content?.ToString() + ";" +
                lbConfHost.Content?.ToString() + lbConfHostValue.Content?.ToString() + ";" +
                lbConfPwd.Content?.ToString() + lbConfPwdValue.Content?.ToString();
            Clipboard.SetDataObject(meetinginfo);

            string notice = ControlResource.FindString("CopyToClipboard");
            UIHelper.ShowInfo(mainwin, Application.Current.FindResource("MsgInfo") as string, notice, netoaster.ToasterPosition.TopCenter, netoaster.ToasterAnimation.FadeInOut, 10);
        }
    }
}
