/*
 * Hosts the animation playback panel: play, pause, previous/next step, scrubbing, loop, speed and
 * camera auto-walk for the animation player reached through SViewFrame.viewControl. Each user
 * action has an "Action" method that only drives the player and the UI, and a public wrapper that
 * calls it and then, when the meeting manager reports recording and no received macro is being
 * applied, records a TeamWorkCLI animation macro describing the new state. Macros received from
 * other participants come through ReceiveMacroCB, which runs on the UI thread and calls the same
 * "Action" methods directly, so they are not recorded again. Show fills the task list from the
 * player before the panel appears. CloseAnimation stops the player and resets the view.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using M3DCLI;


namespace ElviLio.Frame
{
    /// <summary>
    /// Interaction logic for AnimationControl.xaml
    /// </summary>
    public partial class AnimationControl : UserControl
    {
        /// <summary>
        /// Raised from AnimationPlayEnd when the player's end-of-play callback fires while the
        /// animation manager still reports that it is playing.
        /// </summary>
        public delegate void OnAnimationPlayEndHandler();
        public event OnAnimationPlayEndHandler AnimationPlayEndEvent;

        /// <summary>
        /// Owning frame that every player, view and meeting call goes through; if the constructor
        /// got null it returns early and leaves this and every other field unset.
        /// </summary>
        private SViewFrame mainwin;

        /// <summary>
        /// Task-tree panel that the constructor places in the frame's left grid, hidden; Show and
        /// Hide switch its visibility together with this control's.
        /// </summary>
        public AnimationInfo animationInfo = null;

        /// <summary>
        /// Drives the play/pause image and decides whether buttonPlay pauses or plays; it is this
        /// control's own flag, set through SetIsPlaying, not a value read back from the player.
        /// </summary>
        bool isPlaying = false;

        /// <summary>
        /// Listener for task events that InitAnimationData registers with the player and Hide uses
        /// to hide the step description.
        /// </summary>
        AnimationTaskLinstener animationTaskLinstener = null;

        /// <summary>
        /// Task list taken from the player on each InitAnimationData call.
        /// </summary>
        private List<SAnimationTask> animationTaskName = null;

        /// <summary>
        /// Delegate for received macros; SetReceiveMacroCB creates it at most once, and the
        /// finalizer unregisters it only when it exists.
        /// </summary>
        private TeamWorkCLI.CLIReceiveMacroCB receiveMacroCB = null;

        /// <summary>
        /// True only while ReceiveMacroCB is applying a macro from another participant; every
        /// recording path checks it, so changes caused by a received macro are not sent back out as
        /// new macros.
        /// </summary>
        private bool bIsTeamWork = false;
        public bool IsTeamWork
        {
            set { bIsTeamWork = value; }
            get { return bIsTeamWork; }
        }

        /// <summary>
        /// Camera projection type captured by PlayAction and restored by AnimationPlayEnd; until
        /// PlayAction has run it holds -1, and that is the value AnimationPlayEnd passes on.
        /// </summary>
        private int cameraprojectType = -1;

        /// <summary>
        /// Keeping the play-end delegate in a field gives the registered callback a live managed
        /// reference for as long as the control exists.
        /// </summary>
        AnimationDesignerCLI.CLIPlayEndCB _playEndCB = null;

        /// <summary>
        /// Creates the task-tree panel and the task listener, places the panel in column 3 of the
        /// frame's left grid, and registers AnimationPlayEnd with the animation manager's callback
        /// object.
        /// </summary>
        public AnimationControl(SViewFrame sViewFrame)
        {
            mainwin = sViewFrame;
            // With a null frame, InitializeComponent is skipped too, so none of the XAML controls
            // exist on this instance.
            if (mainwin == null) return;
            InitializeComponent();

            animationInfo = new AnimationInfo(mainwin);
            animationTaskLinstener = new AnimationTaskLinstener(this);

            // 左边动画树
            mainwin.gridLeftTree.Children.Add(animationInfo);
            animationInfo.SetValue(Grid.ColumnProperty, 3);
            animationInfo.Visibility = System.Windows.Visibility.Hidden;

            ElviLio.Base.AnimationManager animatinManager = sViewFrame.viewControl?.GetAnimationManager();
            AnimationDesignerCLI.CCLIAnimationCallBack ccliAnimationCallBack = animatinManager.GetCLIAnimationCallBack();
            // _playEndCB is always null at this point in a new instance, so the callback is
            // registered exactly once per control.
            if (_playEndCB == null)
            {
                _playEndCB = new AnimationDesignerCLI.CLIPlayEndCB(this.AnimationPlayEnd);
                ccliAnimationCallBack.AddPlayEndCB(_playEndCB);
            }
        }

        //在回调函数中添加，播放结束的操作
        private void AnimationPlayEnd(AnimationDesignerCLI.CLISBehaviorAction pBehaviorAction, IntPtr pInstance)
        {
            //恢复视角和透视投影
            mainwin.viewControl.SetCameraProjectionType(cameraprojectType);

            // The camera projection is restored on every end callback, but listeners of
            // AnimationPlayEndEvent are notified only when the manager still reports that it is
            // playing.
            if (mainwin.viewControl.GetAnimationManager().IsPlaying())
            {
                if (AnimationPlayEndEvent != null)
                {
                    AnimationPlayEndEvent();
                }
            }
        }

        /// <summary>
        /// Removes the received-macro callback from the meeting notify object, but only if
        /// SetReceiveMacroCB created one.
        /// </summary>
        ~AnimationControl()
        {
            if (receiveMacroCB != null)
            {
                mainwin.GetMeetingUserManager().GetCTeamWorkCLIApi().GetNotifyCB().RemoveReceiveMacroCB(receiveMacroCB);
                receiveMacroCB = null;
            }
        }

        /// <summary>
        /// Creates the received-macro delegate once and reuses it on later calls, and registers it
        /// only when the meeting manager is not in conference mode.
        /// </summary>
        public void SetReceiveMacroCB()
        {
            if (receiveMacroCB == null)
            {
                receiveMacroCB = new TeamWorkCLI.CLIReceiveMacroCB(this.ReceiveMacroCB);
            }
            if (!mainwin.GetMeetingUserManager().IsConference)
            {
                mainwin.GetMeetingUserManager().GetCTeamWorkCLIApi().GetNotifyCB().AddReceiveMacroCB(receiveMacroCB);
            }
        }

        /// <summary>
        /// Native callback for a received macro; the work is marshalled to the frame's dispatcher
        /// with Invoke, so it runs on the UI thread and the caller waits until it finishes.
        /// </summary>
        public void ReceiveMacroCB(int nOperation, IntPtr pMacro, IntPtr userData)
        {
            mainwin.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                // Setting the flag first matters because SetParameter changes
                // comboBoxSpeed.SelectedIndex, which fires comboBoxSpeed_SelectionChanged; with
                // the flag set, that handler changes the speed but records no macro.
                bIsTeamWork = true;
                TeamWorkCLI.CLICMacro macro = TeamWorkCLI.CLICMacroFactory.CreateByCMacro(pMacro);
                // Only animation macros are handled, and only the operations "Play" (apply
                // parameters, then resume), "Pause", "SetParameters" and "Stop" (close); any other
                // macro type or operation is ignored.
                if (macro != null && macro.GetType() == typeof(TeamWorkCLI.CLIAnimationMacro))
                {
                    //播放
                    if (((TeamWorkCLI.CLIAnimationMacro)macro).GetOperation() == "Play")
                    {
                        SetParameter(macro);
                        PlayAction();
                    }
                    else if (((TeamWorkCLI.CLIAnimationMacro)macro).GetOperation() == "Pause")//暂停
                    {
                        PauseAction();
                    }
                    else if (((TeamWorkCLI.CLIAnimationMacro)macro).GetOperation() == "SetParameters")
                    {
                        SetParameter(macro);
                    }
                    else if (((TeamWorkCLI.CLIAnimationMacro)macro).GetOperation() == "Stop")
                    {
                        CloseAnimation();
                    }
                }
                bIsTeamWork = false;
            }));
        }

        /// <summary>
        /// Applies only the parameters the macro says it received, updating both the player and the
        /// matching UI controls; buttonLoop.IsChecked is set directly, and that does not raise its
        /// Click handler.
        /// </summary>
        private void SetParameter(TeamWorkCLI.CLICMacro macro)
        {
            TeamWorkCLI.CLIAnimationMacro macroAnimation = (TeamWorkCLI.CLIAnimationMacro)macro;
            if (macroAnimation.IsPlaySpeedReceived())
            {
                float playSpeed = macroAnimation.GetPlaySpeed();
                // The speed maps back to a combo index using the sender's SelectedIndex + 1
                // scheme; a speed of 9.99, recorded for index 9, passes because it is at most
                // Items.Count when the list has 10 entries, and rounds to 10, giving index 9
                // again.
                if (playSpeed >= 1 && playSpeed <= comboBoxSpeed.Items.Count)
                {
                    // Math.Round uses banker's rounding by default, so 2.5 becomes index 1 and 3.5
                    // becomes index 3.
                    comboBoxSpeed.SelectedIndex = (int)Math.Round(playSpeed) - 1;
                }
            }
            if (macroAnimation.IsPlayPercentReceived())
            {
                // The slider is set first and the player then reads its value back through a
                // string, formatted and parsed with the current culture, so the player gets the
                // slider's (possibly clamped) value.
                sliderClipPlanee.Value = macroAnimation.GetPlayPercent();
                mainwin.viewControl.GetAnimationPlayerManager().SetPercent(float.Parse(sliderClipPlanee.Value.ToString()));

                // A received percent always switches the button to the "playing" image, even
                // though this method never calls Resume itself.
                SetIsPlaying(true);
            }
            if (macroAnimation.IsPlayCameraReceived())
            {
                bool isPlayCamera = macroAnimation.GetIsPlayCamera();
                mainwin.viewControl.GetAnimationPlayerManager().SetAutoWalkCamera(isPlayCamera);
                if (isPlayCamera)
                {
                    imageAutoWalk.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_togglebtn_checked.9.png", UriKind.Absolute));
                }
                else
                {
                    imageAutoWalk.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_togglebtn_unchecked.9.png", UriKind.Absolute));
                }
            }
            if (macroAnimation.IsLoopReceived())
            {
                bool isLoop = macroAnimation.GetIsLoop();
                mainwin.viewControl.GetAnimationPlayerManager().SetLoop(isLoop);
                buttonLoop.IsChecked = isLoop;
                if (isLoop)
                {
                    imageLoop.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_togglebtn_checked.9.png", UriKind.Absolute));
                }
                else
                {
                    imageLoop.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_togglebtn_unchecked.9.png", UriKind.Absolute));
                }
            }
        }
        public SViewFrame GetMainWin()
        {
            return mainwin;
        }
        /// <summary>
        /// Encodes to UTF-16 bytes and decodes them with the same encoding, so the result holds the
        /// same characters as a well-formed input; no conversion between encodings happens.
        /// </summary>
        public static string GetUnicode(string utf8String) //传递过来的UTF8字符串
        {
            System.Text.UnicodeEncoding ssss = new System.Text.UnicodeEncoding();
            byte[] arr = ssss.GetBytes(utf8String);
            string fff = ssss.GetString(arr);
            return fff;  //转换完了返回
        }
        /// <summary>
        /// Same round trip as GetUnicode but through UTF-8; the returned string holds the same
        /// characters as a well-formed input.
        /// </summary>
        public static string GetUTF8(string unicodeString) //传递过来的Unicode字符串
        {
            System.Text.UTF8Encoding ssss = new System.Text.UTF8Encoding();
            byte[] arr = ssss.GetBytes(unicodeString);
            string fff = ssss.GetString(arr);
            return fff;  //转换完了返回
        }




        /// <summary>
        /// 初始化控件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Initialized(object sender, EventArgs e)
        {
            // 添加Slider的事件处理器（Slider的MouseLeftButtonDown事件）
            sliderClipPlanee.AddHandler(
             UIElement.MouseLeftButtonDownEvent,
             new MouseButtonEventHandler(sliderClipPlanee_MouseLeftButtonDown), true);

            // 添加Slider的事件处理器（Slider的MouseLeftButtonUp事件）
            sliderClipPlanee.AddHandler(
             UIElement.MouseLeftButtonUpEvent,
             new MouseButtonEventHandler(sliderClipPlanee_MouseLeftButtonUp), true);
        }

        /// <summary>
        /// 获取动画3D操纵器
        /// </summary>
        /// <returns></returns>
        public ElviLio.Base.AnimationPlayer GetAnimationPlayer()
        {
            // Returns the same player object that all playback methods in this control use.
            return mainwin.viewControl.GetAnimationPlayerManager();
        }

        /// <summary>
        /// 开始/暂停播放工序
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonPlay_Click(object sender, RoutedEventArgs e)
        {
            // Toggles on the local isPlaying flag, so the button pauses whatever this control last
            // marked as playing.
            if (isPlaying)
            {
                Pause();
            }
            else
            {
                Play();
            }
        }

        /// <summary>
        /// Store the flag and update the button image together; callers use this rather than
        /// setting isPlaying so the two never disagree.
        /// </summary>
        public void SetIsPlaying(bool isPlaying)
        {
            this.isPlaying = isPlaying;
            RefreshPauseButton();
        }

        public bool GetIsPlaying()
        {
            return isPlaying;
        }

        /// <summary>
        /// While playing, the button shows the stop image; otherwise it shows the play image.
        /// </summary>
        public void RefreshPauseButton()
        {
            if (isPlaying)
            {
                imagePlay.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_ani_stop.png",UriKind.Absolute));
            }
            else
            {
                imagePlay.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_ani_play.png",UriKind.Absolute));
            }
        }


        private void buttonPre_Click(object sender, RoutedEventArgs e)
        {
            PlayPre();            
        }

        private void buttonNext_Click(object sender, RoutedEventArgs e)
        {
            playNext();
        }

        private void buttonMore_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is nullable, so only an explicit true shows the extra options grid.
            if (buttonMore.IsChecked == true)
            {
                gridMore.Visibility = Visibility.Visible;
            }
            else
            {
                gridMore.Visibility = Visibility.Hidden;
            }
        }


        #region
        /// <summary>
        /// 动画节点滚动条的按下和松开用于动态截面的启动和关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sliderClipPlanee_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }
        private void sliderClipPlanee_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The slider press and release handlers are attached with handledEventsToo in
            // UserControl_Initialized, so they still run when the slider's parts mark the mouse
            // event as handled.
            allowUpdateScroll = false;
        }

        private void sliderClipPlanee_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            allowUpdateScroll = true;
        }


        /// <summary>
        /// 释放鼠标
        /// </summary>
        public bool allowUpdateScroll = true;

        /// <summary>
        /// 拖动时发送动画状态消息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sliderClipPlanee_MouseMove(object sender, MouseEventArgs e)
        {
            // Only a drag with the left button held seeks; plain hovering over the slider changes
            // nothing.
            if (Mouse.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                //设置动画Clip状态
                mainwin.viewControl.GetAnimationPlayerManager().SetPercent(float.Parse(sliderClipPlanee.Value.ToString()));

                // With more than one task the button switches to its "playing" image after
                // seeking; with one task or none it is left as it was.
                if (mainwin.viewControl.GetAnimationPlayerManager().GetAnimationTasksCount() > 1)
                {
                    SetIsPlaying(true);
                }

                // Each mouse move during a drag records its own SetParameters macro carrying only
                // the current percent.
                if (!bIsTeamWork)
                {
                    if (mainwin.GetMeetingUserManager().IsRecord())
                    {
                        TeamWorkCLI.CLICMacrosManager macroManager = mainwin.GetMeetingUserManager().GetMacroManager();

                        TeamWorkCLI.CLIAnimationMacro macro = TeamWorkCLI.CLIAnimationMacro.CreateSetParameters();
                        macro.SetPlayPercent(float.Parse(sliderClipPlanee.Value.ToString()));
                        macro.SetAniParameters();

                        string hardDescription = ElviLio.Base.Utils.ControlResource.FindString("animationMacroPlayPercent");
                        macro.SetDescription(hardDescription);

                        macroManager.Record(macro);
                    }
                }
            }

        }
        #endregion



        #region
     

        /// <summary>
        /// The toggle has already flipped IsChecked when Click runs, so the new checked state is
        /// what is sent to the player.
        /// </summary>
        private void buttonLoop_Click(object sender, RoutedEventArgs e)
        {
            if (buttonLoop.IsChecked == true)
            {
                mainwin.viewControl.GetAnimationPlayerManager().SetLoop(true);
                imageLoop.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_togglebtn_checked.9.png", UriKind.Absolute));
            }
            else
            {
                mainwin.viewControl.GetAnimationPlayerManager().SetLoop(false);
                imageLoop.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_togglebtn_unchecked.9.png", UriKind.Absolute));
            }

            // The macro records the loop value read back from the player after setting it, not the
            // checkbox state.
            if (!bIsTeamWork)
            {
                if (mainwin.GetMeetingUserManager().IsRecord())
                {
                    TeamWorkCLI.CLICMacrosManager macroManager = mainwin.GetMeetingUserManager().GetMacroManager();

                    TeamWorkCLI.CLIAnimationMacro macro = TeamWorkCLI.CLIAnimationMacro.CreateSetParameters();
                    macro.SetIsLoop(mainwin.viewControl.GetAnimationPlayerManager().IsLoop());
                    macro.SetAniParameters();

                    //添加文字
                    string hardDescription = ElviLio.Base.Utils.ControlResource.FindString("animationMacroLoop");
                    macro.SetDescription(hardDescription);

                    macroManager.Record(macro);
                }
            }
        }

        /// <summary>
        /// Toggles auto-walk from the player's current value: the image shows the new state (the
        /// opposite of the value just read) before the player is updated.
        /// </summary>
        private void buttonAutoWalk_Click(object sender, RoutedEventArgs e)
        {
            bool isAutoWalk = mainwin.viewControl.GetAnimationPlayerManager().GetAutoWalkCamera();
            if (!isAutoWalk)
            {
                imageAutoWalk.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_togglebtn_checked.9.png", UriKind.Absolute));
            }
            else
            {
                imageAutoWalk.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_togglebtn_unchecked.9.png", UriKind.Absolute));
            }

            mainwin.viewControl.GetAnimationPlayerManager().SetAutoWalkCamera(!isAutoWalk);


            if (!bIsTeamWork)
            {
                if (mainwin.GetMeetingUserManager().IsRecord())
                {
                    TeamWorkCLI.CLICMacrosManager macroManager = mainwin.GetMeetingUserManager().GetMacroManager();

                    TeamWorkCLI.CLIAnimationMacro macro = TeamWorkCLI.CLIAnimationMacro.CreateSetParameters();
                    // Recorded value is read back after the toggle, so it matches what the player
                    // now holds.
                    macro.SetIsPlayCamera(mainwin.viewControl.GetAnimationPlayerManager().GetAutoWalkCamera());
                    macro.SetAniParameters();
                    //添加文字
                    string hardDescription = ElviLio.Base.Utils.ControlResource.FindString("animationMacroScene");
                    macro.SetDescription(hardDescription);
                    macroManager.Record(macro);
                }
            }
        }


        /// <summary>
        /// Speed is the combo index plus one: index 0 gives 1 and index 4 gives 5, while index 9
        /// would give 10 and is lowered to 9.99; with no selection (index -1) the speed passed on
        /// is 0.
        /// </summary>
        private void comboBoxSpeed_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            float speed = comboBoxSpeed.SelectedIndex + 1;
            if (speed == 10)
            {
                speed = 9.99f;
            }
            mainwin.viewControl.GetAnimationPlayerManager().SetSpeed(speed);

            if (!bIsTeamWork)
            {
                if (mainwin.GetMeetingUserManager().IsRecord())
                {
                    TeamWorkCLI.CLICMacrosManager macroManager = mainwin.GetMeetingUserManager().GetMacroManager();

                    TeamWorkCLI.CLIAnimationMacro macro = TeamWorkCLI.CLIAnimationMacro.CreateSetParameters();
                    // The macro carries the speed as the player reports it after SetSpeed, which
                    // SetParameter later maps back to a combo index.
                    macro.SetPlaySpeed(mainwin.viewControl.GetAnimationPlayerManager().GetSpeed());
                    macro.SetAniParameters();
                    //添加文字
                    string hardDescription = ElviLio.Base.Utils.ControlResource.FindString("animationMacroSpeed");
                    macro.SetDescription(hardDescription);
                    macroManager.Record(macro);
                }
            }
        }
        #endregion


        /// <summary>
        /// Resumes the player, re-applies its current auto-walk setting, marks the control as
        /// playing, and then stores the current camera projection type for AnimationPlayEnd to
        /// restore.
        /// </summary>
        public void PlayAction()
        {
            mainwin.viewControl.GetAnimationPlayerManager().Resume();

            float speed = mainwin.viewControl.GetAnimationPlayerManager().GetSpeed();
            bool autoWalk = mainwin.viewControl.GetAnimationPlayerManager().GetAutoWalkCamera();
            mainwin.viewControl.GetAnimationPlayerManager().SetAutoWalkCamera(autoWalk);

            // Stored after Resume, so the captured projection is whatever the view reports once
            // playback has restarted.
            SetIsPlaying(true);

            //记下之前视角和透视投影
            cameraprojectType = mainwin.viewControl.GetCameraProjectionType();
        }

        /// <summary>
        /// Local play followed by a full Play macro (speed, loop, auto-walk and percent) so a
        /// receiver can apply every setting before resuming.
        /// </summary>
        public void Play()
        {
            PlayAction();
            if (!bIsTeamWork)
            {
                if (mainwin.GetMeetingUserManager().IsRecord())
                {
                    TeamWorkCLI.CLICMacrosManager macroManager = mainwin.GetMeetingUserManager().GetMacroManager();

                    TeamWorkCLI.CLIAnimationMacro macro = TeamWorkCLI.CLIAnimationMacro.CreatePlay();
                    macro.SetPlaySpeed(mainwin.viewControl.GetAnimationPlayerManager().GetSpeed());
                    macro.SetIsLoop(mainwin.viewControl.GetAnimationPlayerManager().IsLoop());
                    macro.SetIsPlayCamera(mainwin.viewControl.GetAnimationPlayerManager().GetAutoWalkCamera());


                    //拖动滚动条会停止播放，反复点击播放键。会导致两者数值上的差异
                    if (Math.Abs(Convert.ToDouble(sliderClipPlanee.Value.ToString()) - 100) < 0.0001)
                    {
                        // A slider within 0.0001 of 100 is sent as 0: a value of 100.00005 is
                        // recorded as 0, while 99.5 is recorded as 99.5.
                        macro.SetPlayPercent(0);
                    }
                    else
                    {
                        macro.SetPlayPercent(float.Parse(sliderClipPlanee.Value.ToString()));
                    }

                    macro.SetAniParameters();
                    //添加文字
                    string hardDescription = ElviLio.Base.Utils.ControlResource.FindString("animationMacroPlay");
                    macro.SetDescription(hardDescription);
                    macroManager.Record(macro);
                }
            }
        }

        /// <summary>
        /// Pauses the player and switches the button back to the play image; used both locally and
        /// for received Pause macros.
        /// </summary>
        public void PauseAction()
        {
            mainwin.viewControl.GetAnimationPlayerManager().Pause();
            SetIsPlaying(false);
        }

        /// <summary>
        /// The Pause macro carries only its description and no parameters.
        /// </summary>
        public void Pause()
        {
            PauseAction();
            if (!bIsTeamWork)
            {
                if (mainwin.GetMeetingUserManager().IsRecord())
                {
                    TeamWorkCLI.CLICMacrosManager macroManager = mainwin.GetMeetingUserManager().GetMacroManager();

                    // Unlike Play, no SetAniParameters call is made before recording.
                    TeamWorkCLI.CLIAnimationMacro macro = TeamWorkCLI.CLIAnimationMacro.CreatePause();

                    string hardDescription = ElviLio.Base.Utils.ControlResource.FindString("animationMacroPause");
                    macro.SetDescription(hardDescription);

                    macroManager.Record(macro);
                }
            }
        }

        /// <summary>
        /// Jumps the player to the previous task and marks the control as playing.
        /// </summary>
        public void PlayPreAction()
        {
            mainwin.viewControl.GetAnimationPlayerManager().PlayPre();
            SetIsPlaying(true);
        }

        /// <summary>
        /// After the jump, records the player's full state as SetParameters, with the percent read
        /// back from the player, so a receiver seeks to the same position.
        /// </summary>
        public void PlayPre()
        {
            PlayPreAction();

            if (!bIsTeamWork)
            {
                if (mainwin.GetMeetingUserManager().IsRecord())
                {
                    TeamWorkCLI.CLICMacrosManager macroManager = mainwin.GetMeetingUserManager().GetMacroManager();

                    // Receivers handle this with SetParameter, not PlayAction, so they seek and
                    // show "playing" without calling Resume.
                    TeamWorkCLI.CLIAnimationMacro macro = TeamWorkCLI.CLIAnimationMacro.CreateSetParameters();
                    macro.SetPlaySpeed(mainwin.viewControl.GetAnimationPlayerManager().GetSpeed());
                    macro.SetIsLoop(mainwin.viewControl.GetAnimationPlayerManager().IsLoop());
                    macro.SetIsPlayCamera(mainwin.viewControl.GetAnimationPlayerManager().GetAutoWalkCamera());
                    macro.SetPlayPercent(mainwin.viewControl.GetAnimationPlayerManager().GetPercent());

                    macro.SetAniParameters();

                    //添加文字
                    string hardDescription = ElviLio.Base.Utils.ControlResource.FindString("animationMacroPlayPercent");
                    macro.SetDescription(hardDescription);

                    macroManager.Record(macro);
                }
            }
        }

        /// <summary>
        /// Jumps the player to the next task and marks the control as playing.
        /// </summary>
        public void playNextAction()
        {
            mainwin.viewControl.GetAnimationPlayerManager().PlayNext();
            SetIsPlaying(true);
        }

        /// <summary>
        /// Mirrors PlayPre: local jump first, then a SetParameters macro holding the player's
        /// speed, loop, auto-walk and percent after the jump.
        /// </summary>
        public void playNext()
        {
            playNextAction();
            if (!bIsTeamWork)
            {
                if (mainwin.GetMeetingUserManager().IsRecord())
                {
                    TeamWorkCLI.CLICMacrosManager macroManager = mainwin.GetMeetingUserManager().GetMacroManager();

                    TeamWorkCLI.CLIAnimationMacro macro = TeamWorkCLI.CLIAnimationMacro.CreateSetParameters();
                    macro.SetPlaySpeed(mainwin.viewControl.GetAnimationPlayerManager().GetSpeed());
                    macro.SetIsLoop(mainwin.viewControl.GetAnimationPlayerManager().IsLoop());
                    macro.SetIsPlayCamera(mainwin.viewControl.GetAnimationPlayerManager().GetAutoWalkCamera());
                    macro.SetPlayPercent(mainwin.viewControl.GetAnimationPlayerManager().GetPercent());
                    macro.SetAniParameters();

                    //添加文字功能
                    string hardDescription = ElviLio.Base.Utils.ControlResource.FindString("animationMacroPlayPercent");
                    macro.SetDescription(hardDescription);

                    macroManager.Record(macro);
                }
            }
        }

        /// <summary>
        /// Empty; progress is not applied here.
        /// </summary>
        protected void UpdatePercent(int percent)
        {
        }



        #region
        /// <summary>
        /// Empty unload handler; the received-macro callback is removed only in the finalizer.
        /// </summary>
        private void Grid_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Closes playback locally, records a close macro when recording, shows the frame's main
        /// and bottom toolbars again while recording, and finally ends the frame's current command.
        /// </summary>
        public void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            CloseAnimation();

            if (!bIsTeamWork)
            {
                if (mainwin.GetMeetingUserManager().IsRecord())
                {
                    TeamWorkCLI.CLICMacrosManager macroManager = mainwin.GetMeetingUserManager().GetMacroManager();

                    TeamWorkCLI.CLIAnimationMacro macro = TeamWorkCLI.CLIAnimationMacro.CloseAnimation();

                    string hardDescription = ElviLio.Base.Utils.ControlResource.FindString("animationMacroClose");
                    macro.SetDescription(hardDescription);

                    macroManager.Record(macro);
                }
            }

            // CloseAnimation has already called SetToolBarMainVisible; this additionally makes
            // both toolbars visible when the meeting is being recorded.
            if (mainwin.GetMeetingUserManager().IsRecord())
            {
                mainwin.toolbarMain.Visibility = Visibility.Visible;
                mainwin.toolbarBottom.Visibility = Visibility.Visible;
            }

            mainwin.CloseMutexCommand();
        }

        /// <summary>
        /// Shared by the close button and received Stop macros: stops the player, restores the
        /// view, resets the frame's command and camera state, and hides the panel.
        /// </summary>
        public void CloseAnimation()
        {
            mainwin.viewControl.GetAnimationPlayerManager().StopPlayer();

            //还原透视投影
            mainwin.viewControl.RestoreView();

            

            // Resetting the slider to 0 does not seek the player, because
            // sliderClipPlanee_ValueChanged is empty.
            sliderClipPlanee.Value = 0;
            mainwin.IsCommand = false;
            // These literal mode values are what the frame is put back to after every close,
            // whatever it was set to before playback.
            mainwin.viewControl.SetWalkThrough(1);
            mainwin.viewControl.SetCameraProjectionType(0);
            mainwin.SetToolBarMainVisible();
            Hide();
        }


        /// <summary>
        /// True when the player has at least one animation task.
        /// </summary>
        private bool HasData()
        {
            List<SAnimationTask> animationTasks = mainwin.viewControl.GetAnimationPlayerManager().GetAnimationTasks();
            return animationTasks.Count > 0;
        }

        /// <summary>
        /// The task list is rebuilt before the panel becomes visible; the view is restored without
        /// arguments-default behavior (RestoreView(false)) only when there is at least one task.
        /// </summary>
        public void Show()
        {
            InitAnimationData();
            if (HasData())
            {
                mainwin.viewControl.RestoreView(false);
            }

            this.Visibility = Visibility.Visible;
            if (animationInfo != null)
            {
                animationInfo.Visibility = Visibility.Visible;
            }
            if (mainwin.listViewAnimationTasks != null)
            {
                mainwin.listViewAnimationTasks.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Registers the task listener, caches the task list, rebuilds the frame's task list view,
        /// and syncs the loop and auto-walk toggles with the player.
        /// </summary>
        public void InitAnimationData()
        {
            // Runs on every Show, so the listener is handed to the player each time the panel
            // opens.
            mainwin.viewControl.GetAnimationPlayerManager().AddTaskListener(animationTaskLinstener);
            animationTaskName = mainwin.viewControl.GetAnimationPlayerManager().GetAnimationTasks();

            List<SAnimationTask> animationTasksWithProcess = mainwin.viewControl.GetAnimationPlayerManager().GetAnimationTasksWithProcess();
            mainwin.listViewAnimationTasks.Items.Clear();

            int animationStepCount = 0;
            // Process entries get the count of steps seen so far without advancing it, are
            // coloured white, and put their name in the process label; steps take consecutive
            // indices. For Process A, Step, Step, Process B, Step the indices are 0, 0, 1, 2, 2,
            // and the label ends up showing "Process B".
            foreach (SAnimationTask animationTask in animationTasksWithProcess)
            {
                AnimationTaskInfo animationTaskInfo = new AnimationTaskInfo();
                animationTaskInfo.ID = animationTask.GetId();
                if (animationTask is SAnimationProcess)
                {
                    animationTaskInfo.Index = animationStepCount;
                    animationTaskInfo.Color = "#FFFFFF";
                    animationInfo.labelAnimationProcess.Content = animationTask.GetName();
                }
                else if (animationTask is SAnimationStep)
                {
                    animationTaskInfo.Index = animationStepCount++;
                }
                animationTaskInfo.Name = animationTask.GetName();
                mainwin.listViewAnimationTasks.Items.Add(animationTaskInfo);
            }


            // The toggles are set from the player's stored state, so a panel reopened after a
            // change shows that change.
            if (mainwin.viewControl.GetAnimationPlayerManager().IsLoop())
            {
                buttonLoop.IsChecked = true;
                imageLoop.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_togglebtn_checked.9.png", UriKind.Absolute));
            }
            else
            {
                buttonLoop.IsChecked = false;
                imageLoop.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_togglebtn_unchecked.9.png", UriKind.Absolute));
            }

            bool isPlayCamera = mainwin.viewControl.GetAnimationPlayerManager().GetAutoWalkCamera();
            if (isPlayCamera)  imageAutoWalk.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_togglebtn_checked.9.png", UriKind.Absolute));
            else imageAutoWalk.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_togglebtn_unchecked.9.png", UriKind.Absolute));
            
        }

        /// <summary>
        /// Hides the task list, this control and the task-tree panel, closes the panel's animation
        /// list, and hides the current step description.
        /// </summary>
        public void Hide()
        {
            if (mainwin.listViewAnimationTasks != null)
            {
                mainwin.listViewAnimationTasks.Visibility = Visibility.Hidden;
            }
            this.Visibility = Visibility.Hidden;
            if (animationInfo != null)
            {
                animationInfo.CloseListViewAnimation();
                animationInfo.Visibility = Visibility.Hidden;
            }
            if (animationTaskLinstener != null)
            {
                animationTaskLinstener.HideAnimationStepDesc();
            }
            
        }

        /// <summary>
        /// Records a SetParameters macro with the player's speed, loop and auto-walk plus the given
        /// percent, described with the "animationMacroPlayTask" text; nothing is sent while a
        /// received macro is being applied or when not recording.
        /// </summary>
        public void SendMeetingMessage(float percent)
        {
            if (!bIsTeamWork)
            {
                if (mainwin.GetMeetingUserManager().IsRecord())
                {
                    TeamWorkCLI.CLICMacrosManager macroManager = mainwin.GetMeetingUserManager().GetMacroManager();

                    TeamWorkCLI.CLIAnimationMacro macro = TeamWorkCLI.CLIAnimationMacro.CreateSetParameters();
                    macro.SetPlaySpeed(mainwin.viewControl.GetAnimationPlayerManager().GetSpeed());
                    macro.SetIsLoop(mainwin.viewControl.GetAnimationPlayerManager().IsLoop());
                    macro.SetIsPlayCamera(mainwin.viewControl.GetAnimationPlayerManager().GetAutoWalkCamera());
                    macro.SetPlayPercent(percent);

                    macro.SetAniParameters();

                    //添加文字
                    string hardDescription = ElviLio.Base.Utils.ControlResource.FindString("animationMacroPlayTask");
                    macro.SetDescription(hardDescription);

                    macroManager.Record(macro);
                }
            }
        }


        #endregion
    }
}
