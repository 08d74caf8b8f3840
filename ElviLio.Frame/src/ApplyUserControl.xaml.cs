/*
 * Shows a sliding notice for a participant's request to the host and lets the host approve it.
 * Show fills the text from a ChatInfo, marks the control busy and slides it in from the left. When
 * that slide finishes, Anim_Show starts a delayed slide back out, and Anim_Completed hides the
 * control and reports to the meeting user manager. Clicking the label sends the approval through
 * the team-work API, with the call chosen by the request message. SetSViewFrame must be called
 * before the slide-out ends or the label is clicked, since both use the frame without a null
 * check.
 */
using ElviLio.Base;
using ElviLio.Frame.Conference;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace ElviLio.Frame
{
    /// <summary>
    /// ApplyUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class ApplyUserControl : UserControl
    {
        private SViewFrame sviewframe;
        public void SetSViewFrame(SViewFrame frame)
        {
            sviewframe = frame;
        }
        /// <summary>
        /// Transform the slide animations run on; each animation phase replaces it with a new
        /// instance set as RenderTransform.
        /// </summary>
        private TranslateTransform traneAnim = null;

        private ChatInfo chatInfo = null;
        private Boolean _isBusy = false;

        public Boolean IsBusy
        {
            get { return _isBusy; }
            set { _isBusy = value; }
        }

        public ApplyUserControl()
        {
            InitializeComponent();
        }

        public void Show( ChatInfo chatInf)
        {
            this.Visibility = Visibility.Visible;
            chatInfo = chatInf;
            this.labelApplay.Content = "同意";
            this.labelApplay.Foreground = Brushes.Green;
            this.textName.Text = chatInfo.strUserName;
            // Only these two message values set textInfo; any other message leaves whatever text
            // was there before.
            if ("apply_permission_from_host" == chatInf.strMsg)
            {
                this.textInfo.Text = "申请操作权限";
            }
            else if ("apply_video_and_audio_permission_from_host" == chatInf.strMsg)
            {
                this.textInfo.Text = "申请取消禁言";
            }
            // IsBusy is set here but never cleared by this class.
            this.IsBusy = true;

            traneAnim = new TranslateTransform();
            DoubleAnimation anim = new DoubleAnimation();
            anim.DecelerationRatio = 0.5;
            Duration duration = new Duration(TimeSpan.FromSeconds(0.4));
            this.RenderTransform = traneAnim;
            traneAnim.X = 0.0;
            // Slides from 300 units left of the resting spot to 0 in 0.4 seconds; HoldEnd keeps X
            // at 0 until the next phase replaces the transform.
            anim.From = -300;
            anim.To = 0.0;
            anim.Duration = duration;
            anim.FillBehavior = FillBehavior.HoldEnd;
            anim.Completed += Anim_Show;
            traneAnim.BeginAnimation(TranslateTransform.XProperty, anim);
        }
        public void setContent(string msg)
        {
            this.textInfo.Text = msg;
        }
        private void Anim_Show(object sender, EventArgs e)
        {
            this.traneAnim = new TranslateTransform();
            DoubleAnimation anim = new DoubleAnimation();
            Duration duration = new Duration(TimeSpan.FromSeconds(0.5));
            // No From is given, so the animation starts at the new transform's X of 0; the
            // 5-second BeginTime keeps the notice visible that long before a 0.5-second slide to
            // -300.
            anim.BeginTime = TimeSpan.FromSeconds(5);
            this.RenderTransform = this.traneAnim;
            this.traneAnim.X = 0.0;
            anim.To = -300;
            anim.Duration = duration;
            anim.FillBehavior = FillBehavior.HoldEnd;
            anim.Completed += Anim_Completed;
            this.traneAnim.BeginAnimation(TranslateTransform.XProperty, anim);
        }
                
        private void Anim_Completed(object sender, EventArgs e)
        {
            // Removing the animation releases the HoldEnd value of -300, so X returns to 0 while
            // the control is collapsed.
            this.traneAnim.BeginAnimation(TranslateTransform.XProperty, null);
            

            this.Visibility = Visibility.Collapsed;
            this.sviewframe.GetMeetingUserManager().ShowCompleted(this);
        }

        private void Label_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.labelApplay.Content = "已同意";
            this.labelApplay.Foreground = Brushes.Gray;
            // The approval follows the same message values as Show: a role change for an operation
            // request, or a chat command sent to the user for the audio and video request.
            if ("apply_permission_from_host" == chatInfo.strMsg)
            {
                sviewframe.GetMeetingUserManager().GetCTeamWorkCLIApi().SetUserRole(
                    (uint)chatInfo.userId, 0, 2);
            }
            else if ("apply_video_and_audio_permission_from_host" == chatInfo.strMsg)
            {
                sviewframe.GetMeetingUserManager().GetCTeamWorkCLIApi().Chat(
                    "host_close_forbidden_mode", chatInfo.userId);
            }
        }
    }
}
