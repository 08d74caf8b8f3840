/*
 * Code-behind for a WPF meeting information window. It shows the meeting's title, number, host and
 * password, a member list, and host controls for muting, operate permissions and per-member audio
 * and video. All work goes through the owning SViewFrame: its meeting user manager supplies
 * meeting data, role and mute state and the native conference API, and MeetingFunctionInit carries
 * out the audio, video, control and leave actions. The member list is a List<MeetingUserInfo> used
 * as the ListView's ItemsSource; native add, remove and role-change callbacks edit it in place and
 * then refresh the view by hand. The callbacks are subscribed in the constructor and removed when
 * the window closes or the user leaves the meeting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using System.ComponentModel;
using ElviLio.Frame.Meetings;

using ElviLio.Base.Utils;
using netoaster;
using ElviLio.Frame.Utils;

using log4net;

namespace ElviLio.Frame
{
    public partial class MeetingInfoWindow : Window
    {
        /// <summary>
        /// Owning frame through which every handler reaches the meeting user manager, layout
        /// manager and MeetingFunctionInit. Handlers dereference it without checks, so they rely on
        /// the constructor having received a non-null frame.
        /// </summary>
        SViewFrame mainwin = null;

        public MeetingInfoWindow(SViewFrame sViewFrame)
        {
            mainwin = sViewFrame;

            // With a null frame the constructor returns before InitializeComponent. No controls
            // are created and no callbacks are subscribed.
            if (mainwin == null)
            {
                return;
            }

            this.InitializeComponent();
            this.Owner = Window.GetWindow(mainwin);

            // WPF only accepts an ItemsSource while Items is empty, so any items declared in
            // markup are cleared here. The list itself is assigned later, by
            // TabControl_SelectionChanged or MeetingInfoWindow_forbiddenChange. The callbacks
            // below cast ItemsSource to a List and need it assigned first.
            listView.Items.Clear();
            // Runs before the four meeting fields are read. The labels take whatever values the
            // manager holds afterwards.
            mainwin.GetMeetingUserManager().GeConfObjInfo();
            lbConfTitleValue.Content  = mainwin.GetMeetingUserManager().meetingTheme;
            lbConfNumValue.Content    = mainwin.GetMeetingUserManager().meetingID;
            lbConfHostValue.Content   = mainwin.GetMeetingUserManager().meetingHost;
            lbConfPwdValue.Content    = mainwin.GetMeetingUserManager().meetingPassword;
            // An empty password is shown as the fallback text "无" instead of a blank label.
            if (lbConfPwdValue.Content.Equals(""))
            {
                lbConfPwdValue.Content = "无";
            }

            // The control grid is shown only when this client is the meeting host.
            if (mainwin.GetMeetingUserManager().IsMeetingHost())
            {
                gridControl.Visibility = Visibility.Visible;
            }
            else
            {
                gridControl.Visibility = Visibility.Collapsed;
            }

            // Sets the mute-all button from the manager's current state: when muting is on, its
            // text offers to turn it off and it is drawn in the accent colour; when muting is off,
            // it is drawn gray.
            if (mainwin.GetMeetingUserManager().HasForbidden)
            {
                btnForbidden.Content = ControlResource.FindString("CloseForbidden");
                btnForbidden.Foreground = (Brush)(new BrushConverter().ConvertFrom("#37aefe"));
            }
            else
            {
                btnForbidden.Content = ControlResource.FindString("OpenForbidden");
                btnForbidden.Foreground = Brushes.Gray;
            }

            // The first three subscriptions are removed again in OnClosing and
            // MeetingLeaveButton_Click. Removing with a new delegate instance works because
            // delegates compare equal when target and method match.
            mainwin.GetMeetingUserManager().AddUserCBDelegate += new MeetingUserManager.AddUserCBHandler(OnUserAdd);
            mainwin.GetMeetingUserManager().RemoveUserCBDelegate += new MeetingUserManager.RemoveUserCBHandler(OnUserRemove);
            mainwin.GetMeetingUserManager().roleChangeCBdelegate += new MeetingUserManager.RoleChangeCBHandler(OnUserRoleChange);
            mainwin.GetMeetingUserManager().forbiddenChange += new MeetingUserManager.ForbiddenChange(MeetingInfoWindow_forbiddenChange);
        }



        /// <summary>
        /// Toggles operate permission for the clicked row. A row whose name contains "主持人" toggles
        /// this client's own HasAuthority and switches the layout between host-attendee and host
        /// UI. Any other row asks the native API to change that user's role.
        /// </summary>
        private void OperateButtonChange_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            var item = button.DataContext as MeetingUserInfo;
            uint role = 0;
            if (item.strName.Contains("主持人"))
            {
                if (mainwin.GetMeetingUserManager().HasAuthority)
                {
                    mainwin.GetMeetingUserManager().HasAuthority = false;
                    mainwin.GetLayoutManager().ShowHostAttendeeUI();
                    item.OperateImageUrl = item.ctrlDisAblePath;
                }
                else
                {
                    mainwin.GetMeetingUserManager().HasAuthority = true;
                    mainwin.GetLayoutManager().ShowHostUI();
                    item.OperateImageUrl = item.ctrlAblePath;
                }
            }
            else
            { 
                // Role 0 and 2 follow the mapping in OnUserRoleChange: 0 for attendee, 2 for
                // presenter. Example: Role 0 sends SetUserRole(id, 0, 2), shows ctrlAblePath and
                // stores Role 2. Any other role value sends nothing, but Role is still set to 0
                // below.
                if (item.Role == 0)
                {
                    role = 2;
                    mainwin.GetMeetingUserManager().GetCTeamWorkCLIApi().SetUserRole(item.UserId,item.Role,role);
                    item.OperateImageUrl = item.ctrlAblePath;
                }
                else if (item.Role == 2)
                {
                    role = 0;
                    mainwin.GetMeetingUserManager().GetCTeamWorkCLIApi().SetUserRole(item.UserId, item.Role, role);
                    item.OperateImageUrl = item.ctrlDisAblePath;
                }
                item.Role = role;
            }
        }

        /// <summary>
        /// As host, the clicked row's HasForbidden is flipped first and the new value is sent by
        /// user id, then the icon is updated. A non-host click on any row only applies to have
        /// muting lifted.
        /// </summary>
        private void ForbiddenButtonChange_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            var item = button.DataContext as MeetingUserInfo;
            if (item != null)
            {
                if (mainwin.GetMeetingUserManager().IsMeetingHost())
                {
                    item.HasForbidden = !item.HasForbidden;
                    mainwin.GetMeetingUserManager().ForbiddenById((int)item.UserId, item.HasForbidden);
                    if (item.HasForbidden)
                    {
                        item.ForbiddenImageUrl = item.ctrlForbiddenOpenPath;
                    }
                    else
                    {
                        item.ForbiddenImageUrl = item.ctrlForbiddenClosePath;
                    }
                }
                else
                {
                    mainwin.GetMeetingUserManager().ApplyRelieveForbidden();
                }
            }
        }

         /// <summary>
         /// The current icon path is the only state used here. A disabled icon opens audio through
         /// both the native API and MeetingFunctionInit; any other path closes it. Neither call
         /// takes the row's user id.
         /// </summary>
         private void VoiceButton_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            var item = button.DataContext as MeetingUserInfo;
            if(item.VoiceImageUrl == item.voiceDisAblePath)
            {
                  mainwin.GetMeetingUserManager().GetCTeamWorkCLIApi().OpenAudio();
                  mainwin.MeetingFunctionInit.OpenAudio(true);
                  item.VoiceImageUrl = item.voiceAblePath;		
            }
            else
            {
                  mainwin.GetMeetingUserManager().GetCTeamWorkCLIApi().CloseAudio();
                  mainwin.MeetingFunctionInit.OpenAudio(false);
                  item.VoiceImageUrl = item.voiceDisAblePath;	
            }
        }

        /// <summary>
        /// Same icon-as-state toggle as the voice button, but it only goes through
        /// MeetingFunctionInit.OpenVideo.
        /// </summary>
        private void VideoButton_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            var item = button.DataContext as MeetingUserInfo;
            if (item.VideoImageUrl == item.videoDisAblePath)
            {
                mainwin.MeetingFunctionInit.OpenVideo(true);
                item.VideoImageUrl = item.videoAblePath;
            }
            else
            {
                mainwin.MeetingFunctionInit.OpenVideo(false);
                item.VideoImageUrl = item.videoDisAblePath;
            }
        }

        private void listView_MouseDoubleClick(object sender, MouseButtonEventArgs e)         
        {
        }

        /// <summary>
        /// Native callback with a pointer to an unmanaged conference user, copied into a managed
        /// struct first. Users other than this client get a new row with Role 0 and the disabled
        /// operate icon. Their third and fourth column flags follow whether this client is host.
        /// </summary>
        private void OnUserAdd(IntPtr ConfUserInfo, IntPtr userData)
        {
            TeamWorkCLI.CLIConfUserInfo user = new TeamWorkCLI.CLIConfUserInfo();
            user.UnmanagedPtr2ManagedStru(ConfUserInfo);

            uint mySelfUserId = mainwin.GetMeetingUserManager().TeamWorkCLIApi.GetConferenceObject().GetCurUserID();
            if (mySelfUserId != user.userID)
            {
                MeetingUserInfo info = new MeetingUserInfo();
                info.strName = user.userName;
                info.Role = user.userRole;
                info.UserId = user.userID;
                info.Role = 0;
                info.OperateImageUrl = info.ctrlDisAblePath;
                info.IsThirdShow = mainwin.GetMeetingUserManager().IsMeetingHost();
                info.IsFourthShow = mainwin.GetMeetingUserManager().IsMeetingHost();
                
                ((List<MeetingUserInfo>)(this.listView.ItemsSource)).Add(info);
                // The backing List raises no change notifications, so the view has to be refreshed
                // after each edit.
                this.listView.Items.Refresh();
            }
            bool bfind = false;
            // Copies the joining user's current name onto the first matching entry in the
            // manager's AgainstListInfo_Init list.
            for(int i = 0;i < mainwin.GetMeetingUserManager().AgainstListInfo_Init.Count;i++)
            {
                MeetingUserInfo item = mainwin.GetMeetingUserManager().AgainstListInfo_Init[i] as MeetingUserInfo;
                if(item.UserId == user.userID)
                {
                    item.strName = user.userName;
                    bfind =true;
                    break;
                }
            }
        }

        /// <summary>
        /// Every departure, including this client's own, is reported to OnApplyMemberLeave before
        /// the list is touched.
        /// </summary>
        private void OnUserRemove(IntPtr ConfUserInfo, IntPtr userData)
        {
            TeamWorkCLI.CLIConfUserInfo user = new TeamWorkCLI.CLIConfUserInfo();
            user.UnmanagedPtr2ManagedStru(ConfUserInfo);
            uint mySelfUserId = mainwin.GetMeetingUserManager().TeamWorkCLIApi.GetConferenceObject().GetCurUserID();
            mainwin.GetMeetingUserManager().OnApplyMemberLeave(user.userID);

            if (mySelfUserId != user.userID)
            {
                List<MeetingUserInfo> lInfo = (List<MeetingUserInfo>)this.listView.ItemsSource;
                // The method returns right after Remove, so the foreach never continues over the
                // modified list, which would throw.
                foreach (MeetingUserInfo info in lInfo)
                {
                    if (info.UserId == user.userID)
                    {
                        ((List<MeetingUserInfo>)(this.listView.ItemsSource)).Remove(info);
                        listView.Items.Refresh();
                        return;
                    }
                }

                // Reached only when no row matched the leaving user. If exactly two rows remain
                // and the first is the "AllPeople" entry, that entry is removed.
                if (this.listView.Items.Count == 2)
                {
                    MeetingUserInfo info = ((List<MeetingUserInfo>)(this.listView.ItemsSource)).ElementAt(0);
                    if (info != null && info.strName == ControlResource.FindString("AllPeople"))
                    {
                        ((List<MeetingUserInfo>)(this.listView.ItemsSource)).Remove(info);
                        listView.Items.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Maps the user's role bit flags onto the matching row. The presenter bit is tested first,
        /// so a value with both bits set counts as presenter (Role 2, enabled icon); attendee alone
        /// gives Role 0 and the disabled icon. If the row is this client's own, HasAuthority is
        /// updated too. Only the first matching row is changed.
        /// </summary>
        private void OnUserRoleChange(IntPtr ConfUserInfo, IntPtr userData)
        {
            TeamWorkCLI.CLIConfUserInfo user = new TeamWorkCLI.CLIConfUserInfo();
            user.UnmanagedPtr2ManagedStru(ConfUserInfo);
            uint mySelfUserId = mainwin.GetMeetingUserManager().TeamWorkCLIApi.GetConferenceObject().GetCurUserID();

            List<MeetingUserInfo> lInfo = ((List<MeetingUserInfo>)(this.listView.ItemsSource));

            foreach (MeetingUserInfo info in lInfo)
            {
                if (user.userID == info.UserId)
                {
                        if ((SViewUtility.RT_ROLE_PRESENTOR & user.userRole) != 0)
                        {
                            info.OperateImageUrl = info.ctrlAblePath;
                            if (mySelfUserId == info.UserId)
                            {
                                mainwin.GetMeetingUserManager().HasAuthority = true;
                            }
                            info.Role = 2;
                        }
                        else if ((SViewUtility.RT_ROLE_ATTENDEE & user.userRole) != 0)
                        {
                            info.OperateImageUrl = info.ctrlDisAblePath;
                            if (mySelfUserId == info.UserId)
                            {
                                mainwin.GetMeetingUserManager().HasAuthority = false;
                            }
                            info.Role = 0;
                        } 
                    break;
                }
            }
        }

        /// <summary>
        /// On a mute state change the whole member list is replaced with a fresh one from the
        /// manager, which drops any edits made in place.
        /// </summary>
        private void MeetingInfoWindow_forbiddenChange()
        {
            listView.ItemsSource = mainwin.GetMeetingUserManager().GetMeetingMemberListNew();
        }

        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged also bubbles up from inner selectors such as the ListView. The
            // source check keeps the list from being reloaded by those, but it guards only the
            // first tab.
            if (e.OriginalSource == this.TabCon && TabCon.SelectedIndex == 0)
            {
                listView.ItemsSource = mainwin.GetMeetingUserManager().GetMeetingMemberListNew();
            }
            else if (TabCon.SelectedIndex == 2)
            {
                OperateInfo opinfo = new OperateInfo();
                opinfo.Name = "123";
                opinfo.DataType = "图片";
                opinfo.Size = "1.3M";
                opinfo.OperatePerson = "张三";
                opinfo.OperateTime = "15:32";
                listView2.Items.Add(opinfo);
            }
            else if (TabCon.SelectedIndex == 3)
            {
                // Setting IsChecked raises toolbarBottom_Checked or toolbarBottom_UnChecked when
                // the value changes, so selecting this tab can run SyncNotification.
                toolbarBottom.IsChecked = mainwin.GetMeetingUserManager().IsMeetingCtrl;
            }
        }

        private void OpenButton_Click(object sender, RoutedEventArgs e)
        {
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Builds "label:value;" pairs for title, number and host from the labels' current
        /// contents, e.g. "Title:X;Number:Y;Host:Z;". The password is left out, and null contents
        /// become empty text.
        /// </summary>
        private void CopyInviteButton_Click(object sender, RoutedEventArgs e)
        {
            string confInfo = lbConfTitle.Content?.ToString() + ":" + lbConfTitleValue.Content?.ToString()+";"
                 + lbConfNum.Content?.ToString() + ":" +lbConfNumValue.Content?.ToString() + ";"
                 + lbConfHost.Content?.ToString() + ":" + lbConfHostValue.Content?.ToString() + ";";
            Clipboard.SetDataObject(confInfo);
            String str = ControlResource.FindString("CopyToClipboard");
            UIHelper.ShowSuccess(mainwin, (string)System.Windows.Application.Current.FindResource("prompt"), str, netoaster.ToasterPosition.MiddleCenter, netoaster.ToasterAnimation.FadeInOut, 10);
        }

        /// <summary>
        /// Hides the window instead of closing it. OnClosing does not run, the callback
        /// subscriptions stay active and the same instance can be shown again.
        /// </summary>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
        }


        /// <summary>
        /// Unsubscribes the add, remove and role callbacks and clears the frame's window reference.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            mainwin.GetMeetingUserManager().AddUserCBDelegate -= new MeetingUserManager.AddUserCBHandler(OnUserAdd);
            mainwin.GetMeetingUserManager().RemoveUserCBDelegate -= new MeetingUserManager.RemoveUserCBHandler(OnUserRemove);
            mainwin.GetMeetingUserManager().roleChangeCBdelegate -= new MeetingUserManager.RoleChangeCBHandler(OnUserRoleChange);
            mainwin.window = null;
        }


        private void  buttonJoin_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Leaves the meeting, then unsubscribes before Close. Close runs OnClosing, which removes
        /// the same delegates again; removing an absent delegate has no effect.
        /// </summary>
        private void MeetingLeaveButton_Click(object sender, RoutedEventArgs e)
        {
            mainwin.MeetingFunctionInit.LeaveMeeting(false);
            mainwin.GetMeetingUserManager().AddUserCBDelegate -= new MeetingUserManager.AddUserCBHandler(this.OnUserAdd);
            mainwin.GetMeetingUserManager().RemoveUserCBDelegate -= new MeetingUserManager.RemoveUserCBHandler(this.OnUserRemove);
            mainwin.GetMeetingUserManager().roleChangeCBdelegate -= new MeetingUserManager.RoleChangeCBHandler(this.OnUserRoleChange);
            this.Close();
        }

        /// <summary>
        /// Flips the manager's global mute state, sends it, and updates the button the same way as
        /// the constructor.
        /// </summary>
        private void Forbidden_Click(object sender, RoutedEventArgs e)
        {
            bool bForbidden = mainwin.GetMeetingUserManager().HasForbidden;
            bForbidden = !bForbidden;
            mainwin.GetMeetingUserManager().HasForbidden = bForbidden;

            mainwin.GetMeetingUserManager().Forbidden(bForbidden);
            if (bForbidden)
            {
                btnForbidden.Content = ControlResource.FindString("CloseForbidden");
               
                btnForbidden.Foreground = (Brush)(new BrushConverter().ConvertFrom("#37aefe"));
            }
            else
            {
                btnForbidden.Content = ControlResource.FindString("OpenForbidden");
               
                btnForbidden.Foreground = Brushes.Gray;
            }

            List<MeetingUserInfo> lInfo = (List<MeetingUserInfo>)this.listView.ItemsSource;
            int mySelfUserId = (int)mainwin.GetMeetingUserManager().getUserID();
            foreach (MeetingUserInfo info in lInfo)
            {
                    // Rows change only when this client is host. When everything is muted, rows
                    // whose audio or video icon shows enabled are switched off. The audio close
                    // call takes no user id, so it runs once for each such row.
                    if (mainwin.GetMeetingUserManager().IsMeetingHost())
                    {
                        info.HasForbidden = bForbidden;
                        if (bForbidden)
                        {
                            info.ForbiddenImageUrl = info.ctrlForbiddenOpenPath;
                          
                           //禁言关闭语音和视频
                          if (info.VoiceImageUrl == info.voiceAblePath)
                          {
                              mainwin.GetMeetingUserManager().GetCTeamWorkCLIApi().CloseAudio();
                              mainwin.MeetingFunctionInit.OpenAudio(false);
                              info.VoiceImageUrl = info.voiceDisAblePath; 
                          }
						  
                          if (info.VideoImageUrl == info.videoAblePath)
                          {
                               mainwin.MeetingFunctionInit.OpenVideo(false);
                               info.VideoImageUrl = info.videoDisAblePath;
                          }
                        }
                        else
                        {
                            info.ForbiddenImageUrl = info.ctrlForbiddenClosePath;
                        }
                    }
            }
        }

        /// <summary>
        /// With no pending applications only a message box is shown. Otherwise a modal
        /// ApplyPermissionWindow opens over the frame.
        /// </summary>
        private void ShowApplayList_Click(object sender, RoutedEventArgs e)
        {
            if (mainwin.GetMeetingUserManager().GetApplyCount() == 0)
            {
                MessageBox.Show(ControlResource.FindString("MeetingNoApply"), ControlResource.FindString("MsgTip"), MessageBoxButton.OK);
            }
            else
            {
                ApplyPermissionWindow win = new ApplyPermissionWindow(mainwin);
                // When the frame is hosted as an OCX there is no WPF owner window. The dialog's
                // owner is set to the Win32 handle through WindowInteropHelper, and the dialog is
                // centred on screen.
                if (mainwin.IsOCXOpen)
                {
                    win.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                    System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(win);
                    helper.Owner = mainwin.OcxFrom.Handle; 
                }
                else
                {
                    win.Owner = Window.GetWindow(mainwin);
                }
                win.ShowDialog();
            }
        }

        private void OperationPermissions_Click(object sender, RoutedEventArgs e)
        {
            List<MeetingUserInfo> lInfo = (List<MeetingUserInfo>)this.listView.ItemsSource;
            uint role = 0;
            // IsAllHasCtrl equal to 1 means control is currently granted to all, so this click
            // revokes it (role 0). Any other value grants it (role 2). The button then offers the
            // opposite action.
            if (mainwin.MeetingFunctionInit.IsAllHasCtrl == 1)
            {
                mainwin.MeetingFunctionInit.SetAllCtrl(false);
                role = 0;
                btnOperaPermissions.Content = ControlResource.FindString("OperaPermissions");
                btnOperaPermissions.Foreground = (Brush)(new BrushConverter().ConvertFrom("#37aefe"));
            }
            else
            {
                mainwin.MeetingFunctionInit.SetAllCtrl(true);
                role = 2;
                btnOperaPermissions.Content = ControlResource.FindString("ForbidOperaPermissions");
                btnOperaPermissions.Foreground = Brushes.Gray;
            }
            foreach (MeetingUserInfo info in lInfo)
            {
                // Rows whose name contains "主持人" or "我" are skipped. Every other row gets
                // SetUserRole with its stored Role as the old value and a matching icon; the row's
                // Role is left as it was.
                if (!String.IsNullOrEmpty(info.strName) && (info.strName.Contains("主持人") || info.strName.Contains("我")))
                {

                }
                else
                {
                    mainwin.GetMeetingUserManager().GetCTeamWorkCLIApi().SetUserRole(info.UserId, info.Role, role);
                    if (role == 2 || role == 1)
                    {
                        info.OperateImageUrl = info.ctrlAblePath;
                    }
                    else
                    {
                        info.OperateImageUrl = info.ctrlDisAblePath;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the check box state into IsMeetingCtrl. Reading Value assumes the box is never in
        /// the indeterminate state.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            mainwin.GetMeetingUserManager().IsMeetingCtrl = ChBox_MeetingCtrl.IsChecked.Value;
        }


        /// <summary>
        /// Turning meeting control on also calls SyncNotification; turning it off only clears the
        /// flag.
        /// </summary>
        private void toolbarBottom_Checked(object sender, RoutedEventArgs e)
        {
            mainwin.GetMeetingUserManager().IsMeetingCtrl = true;
            mainwin.MarcoProcessor.SyncNotification();
        }

        private void toolbarBottom_UnChecked(object sender, RoutedEventArgs e)
        {
            mainwin.GetMeetingUserManager().IsMeetingCtrl = false;
        }

    }
}
