/*
 * Lists the meeting's permission applicants and lets a host change each applicant's speaking role
 * or mute state. The list comes from the frame's meeting user manager, and each row's buttons are
 * bound to an ApplyUserInfo item. Each button click sends the change to the meeting API and
 * updates the row's state and icon.
 */
using ElviLio.Base;
using ElviLio.Base.Utils;
using ElviLio.Frame.Meetings;
using System.Windows;
using System.Windows.Controls;

namespace ElviLio.Frame
{
    /// <summary>
    /// ApplyPermissionWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ApplyPermissionWindow : Window
    {
        /// <summary>
        /// The frame that owns this window and supplies the meeting user manager used by every
        /// handler.
        /// </summary>
        SViewFrame _sviewframe = null;
        public ApplyPermissionWindow(SViewFrame sViewFrame)
        {
            _sviewframe = sViewFrame;
            // With a null frame the constructor returns before InitializeComponent, so the window
            // has no loaded content, owner or list source.
            if(_sviewframe == null)
            {
                return;
            }
            InitializeComponent();
            Owner = Window.GetWindow(_sviewframe);
            listView.ItemsSource = _sviewframe.GetMeetingUserManager().GetApplyUserList();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Switches the row's applicant between role 0 and role 2. SetUserRole receives the old
        /// role and then the new one, so info.Role is updated only after the call. For any other
        /// role no call is made and the local Role becomes 0.
        /// </summary>
        private void OperateButtonChange_Click(object sender, RoutedEventArgs e)
        {
            var buttonControl = sender as Button;
            ApplyUserInfo info = buttonControl.DataContext as ApplyUserInfo;

            uint role = 0;
            if (info.Role == 0)
            {
                role = 2;
                _sviewframe.GetMeetingUserManager().GetCTeamWorkCLIApi().SetUserRole(info.UserId, info.Role, role);
                info.OperateImageUrl = info.ctrlAblePath;
            }
            else if (info.Role == 2)
            {//设置为列席，要撤销发言人
                role = 0;
                _sviewframe.GetMeetingUserManager().GetCTeamWorkCLIApi().SetUserRole(info.UserId, info.Role, role);
                info.OperateImageUrl = info.ctrlDisAblePath;
            }
            info.Role = role;
        }

        private void ForbiddenButtonChange_Click(object sender, RoutedEventArgs e)
        {
            var buttonControl = sender as Button;
            ApplyUserInfo info = buttonControl.DataContext as ApplyUserInfo;
            // The flag is flipped first, so the manager gets the new state and the icon below
            // matches it.
            info.HasForbidden= !info.HasForbidden;
            _sviewframe.GetMeetingUserManager().ForbiddenById((int)info.UserId, info.HasForbidden);

            if (info.HasForbidden)
            {
                info.ForbiddenImageUrl = info.ctrlForbiddenClosePath;
            }
            else
            {
                info.ForbiddenImageUrl = info.ctrlForbiddenOpenPath;
            }
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
