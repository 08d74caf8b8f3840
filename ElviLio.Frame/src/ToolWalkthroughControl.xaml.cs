/*
 * A WPF panel that switches walkthrough navigation on and off in the main frame's view control and
 * turns its speed, up-direction and view-angle combo boxes into walk-through manager and camera
 * settings. Opening saves the current default model direction so that closing can restore it, and
 * closing also resets the combos and the field of view to fixed values. The surround and
 * fixed-point buttons share one lazily created WalkThroughCommand: each click either switches the
 * command to that mode and registers it with the view's command manager, or returns it to
 * WALKING_NONE. While the meeting user manager reports recording, open, close and parameter
 * changes are passed on through the frame's record methods. The panel can also be dragged by
 * moving a TranslateTransform on RootGrid.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using M3DCLI;
using ElviLio.Base;
using ElviLio.Base.Utils;
using ElviLio.PluginBase;
using System.Windows.Controls.Ribbon;

namespace ElviLio.Frame
{
    /// <summary>
    /// ToolWalkthroughControl.xaml 的交互逻辑
    /// </summary>
    public partial class ToolWalkthroughControl : UserControl
    {
        /// <summary>
        /// Main frame that owns the view control; if it is null the constructor returns before
        /// InitializeComponent, so nothing else in this control is usable.
        /// </summary>
        private SViewFrame mainwin;
        private WalkThroughManager walkThroughManager;
        /// <summary>
        /// Drives the open/closed image in RefreshWalkthroughButton, and gates recording in the
        /// up-direction handler.
        /// </summary>
        private bool IsOpenWalkThrough = false;
        /// <summary>
        /// Created on demand by GetWalkThrough and handed to the command each time a surround or
        /// fixed-point mode starts.
        /// </summary>
        private SWalkThrough walkThrough;
        /// <summary>
        /// Null until GetWalkThrough or GetWalkThroughCommand creates it; CloseSurround uses it
        /// without creating it, so one of those must run first.
        /// </summary>
        public WalkThroughCommand command;
        /// <summary>
        /// 默认的视图模式，用于eWalkthrough模式关闭时，恢复视图模式前的设置
        /// </summary>
        private int defaultModelDirection = 2;
        /// <summary>
        /// The tip handler is attached before InitializeComponent, and the up-direction combo
        /// starts at the view's current DefaultModelDirection.
        /// </summary>
        public ToolWalkthroughControl(SViewFrame sViewFrame)
        {
            mainwin = sViewFrame;
            if (mainwin == null)
            {
                return;
            }
            this.walkThroughManager = mainwin.viewControl.GetWalkThroughManager();
            mainwin.viewControl.MeasureChangedTipMessageType += Measure_MeasureChangedTip;
            this.InitializeComponent();
            comboboxWalkthroughUpward.SelectedIndex = mainwin.viewControl.GetParameters().DefaultModelDirection;
        }

        /// <summary>
        /// 测量改变提示
        /// </summary>
        private void Measure_MeasureChangedTip(int tipType)
        {
            // Only tip type 600 is handled, and it hides and empties the shared measure tip; every
            // other type is ignored.
            if (tipType == 600)
            {
                mainwin.measureTip.Visibility = Visibility.Collapsed;
                mainwin.measureTip.Content = "";
            }
        }


        private void UserControl_Initialized(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// CloseObserber runs first so that any surround or fixed-point command and bird-eye view
        /// end before the walkthrough state changes. The branch follows the toggle's IsChecked as
        /// it stands when Click is raised.
        /// </summary>
        public void buttonWalkthroughOpen_Click(object sender, RoutedEventArgs e)
        {
            CloseObserber();
            RibbonToggleButton rbtnPannelShow;// 沉浸模式开关按钮
            rbtnPannelShow = PluginToolBar.MainRibbonMenu.FindName("CameraType") as RibbonToggleButton;// 找到控件
            if ((bool)buttonWalkthroughOpen.IsChecked)
            {
                // The default direction is saved before walkthrough starts so that
                // CloseWalkThrough can put it back.
                mainwin.viewControl.GetParameters().SetDefaultOrbitMode(0);
                defaultModelDirection = mainwin.viewControl.GetParameters().DefaultModelDirection;
                Utils.SViewUtility.SetEnTypewriting();
                mainwin.viewControl.SetWalkThrough(0);
                IsOpenWalkThrough = true;
                SetWalkSpeed();
                SetRecord(true);
                // The angle index is turned into degrees with the same table SetWalkthroughFOV
                // uses: index 5 gives 5*10+20 = 70.
                mainwin.RecordOpenWalkThroughParam(comboboxWalkthroughUpward.SelectedIndex, (comboboxWalkthroughAngle.SelectedIndex * 10) + 20);
                SetWalkthroughFOV();
                SetWalkthroughUpDirection();
                // While walkthrough is open the ribbon's CameraType toggle is disabled, and only
                // when FindName returned a RibbonToggleButton.
                mainwin.GetAssemblyViewControl().buttonViewCameraType.IsChecked = true;
                if (rbtnPannelShow!=null)
                {
                    rbtnPannelShow.IsEnabled = false;
                }
                RefreshWalkthroughButton();
            }
            else
            {
                CloseWalkThrough();
                this.SetRecord(false);
                if (rbtnPannelShow != null)
                {
                    rbtnPannelShow.IsEnabled = true;
                }
                // Index 5 is 70 degrees in the angle table and index 2 is direction 2, the same
                // values set directly just below.
                comboboxWalkthroughAngle.SelectedIndex = 5;
                comboboxWalkthroughUpward.SelectedIndex = 2;
                // Runs after the combo resets above, so this field of view and direction are the
                // ones left in place.
                mainwin.viewControl.SetCameraFov(70.0f);
                mainwin.viewControl.SetDefaultModelDirection(2);
            }
        }
        /// <summary>
        /// Forwards the open (true) or closed (false) state only while the meeting manager reports
        /// recording; otherwise nothing is sent.
        /// </summary>
        public void SetRecord(bool walkModel)
        {
            if (mainwin.GetMeetingUserManager().IsRecord())
            {
                mainwin.RecordOpenWalkThrough(walkModel);
            }
        }

        /// <summary>
        /// Unlike the click handler, this sets the toggle's check state in code and does not call
        /// SetWalkThrough(0), SetDefaultOrbitMode or SetRecord. The requested direction reaches the
        /// view only through the up-direction combo's index.
        /// </summary>
        public void OpenWalkThrough(int direction)
        {
            this.buttonWalkthroughOpen.IsChecked = true;
            defaultModelDirection = mainwin.viewControl.GetParameters().DefaultModelDirection;
            Utils.SViewUtility.SetEnTypewriting();
            this.IsOpenWalkThrough = true;
            this.SetWalkSpeed();
            SetWalkthroughFOV();
            comboboxWalkthroughUpward.SelectedIndex = direction;
            mainwin.GetAssemblyViewControl().buttonViewCameraType.IsChecked = true;
            RefreshWalkthroughButton();
        }

        /// <summary>
        /// Restores the orbit mode from ObservationPattern and the direction saved on opening, then
        /// leaves walkthrough with SetWalkThrough(1) and projection type 0.
        /// </summary>
        public void CloseWalkThrough()
        {
            mainwin.viewControl.GetParameters().SetDefaultOrbitMode(mainwin.viewControl.GetParameters().ObservationPattern);
            mainwin.viewControl.GetParameters().DefaultModelDirection = defaultModelDirection;
            mainwin.viewControl.SetWalkThrough(1);
            mainwin.viewControl.SetCameraProjectionType(0);
            IsOpenWalkThrough = false;
            mainwin.GetAssemblyViewControl().buttonViewCameraType.IsChecked = false;
            RefreshWalkthroughButton();
        }
        /// <summary>
        /// GetWalkThrough makes sure command exists before it is used. This path closes the
        /// bird-eye view whatever mode was active; it does not call CloseFixedPointRotate.
        /// </summary>
        public void CloseObserber()
        {
            mainwin.measureTip.Visibility = Visibility.Collapsed;
            mainwin.measureTip.Content = "";
            GetWalkThrough();
            command.SetWalkthroughType(WalkThroughCommand.WALKING_NONE);
            command.Close();
            walkThroughManager.CloseBirdeye();
        }
        /// <summary>
        /// The image follows IsOpenWalkThrough, not the toggle's IsChecked, so both stay in step
        /// only if the flag is set before this runs.
        /// </summary>
        private void RefreshWalkthroughButton()
        {
            if (IsOpenWalkThrough)
            {
                imageWalkthroughOpen.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_togglebtn_checked.9.png", UriKind.Absolute));
            }
            else
            {
                imageWalkthroughOpen.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_togglebtn_unchecked.9.png", UriKind.Absolute));
            }
        }

        /// <summary>
        /// Applies the new speed at once and refreshes the view so it takes effect without further
        /// input.
        /// </summary>
        private void comboboxWalkthroughSpeed_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetWalkSpeed();
            mainwin.viewControl.Refresh();
        }

        /// <summary>
        /// Walk and bird-eye speeds always get the same factor. Indexes 0 to 6 give 0.25, 0.5,
        /// 0.75, 1, 2, 4 and 6; any other index, including -1 with no selection, gives 1.
        /// </summary>
        private void SetWalkSpeed()
        {
            switch (comboboxWalkthroughSpeed.SelectedIndex)
            {
                case 0:
                    walkThroughManager.SetWalkThroughSpeed(0.25f);
                    walkThroughManager.SetBrideyeSpeed(0.25f);
                    break;
                case 1:
                    walkThroughManager.SetWalkThroughSpeed(0.5f);
                    walkThroughManager.SetBrideyeSpeed(0.5f);
                    break;
                case 2:
                    walkThroughManager.SetWalkThroughSpeed(0.75f);
                    walkThroughManager.SetBrideyeSpeed(0.75f);
                    break;
                case 3:
                    walkThroughManager.SetWalkThroughSpeed(1f);
                    walkThroughManager.SetBrideyeSpeed(1f);
                    break;
                case 4:
                    walkThroughManager.SetWalkThroughSpeed(2f);
                    walkThroughManager.SetBrideyeSpeed(2f);
                    break;
                case 5:
                    walkThroughManager.SetWalkThroughSpeed(4f);
                    walkThroughManager.SetBrideyeSpeed(4f);
                    break;
                case 6:
                    walkThroughManager.SetWalkThroughSpeed(6f);
                    walkThroughManager.SetBrideyeSpeed(6f);
                    break;
                default:
                    walkThroughManager.SetWalkThroughSpeed(1f);
                    walkThroughManager.SetBrideyeSpeed(1f);
                    break;
            }
        }

        /// <summary>
        /// Records the view's SetUpdirection and the field of view cast to int, which truncates;
        /// this happens only while recording and with walkthrough open.
        /// </summary>
        private void comboboxWalkthroughUpward_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetWalkthroughUpDirection();
            if (mainwin.GetMeetingUserManager().IsRecord() && IsOpenWalkThrough)
            {
                mainwin.RecordOpenWalkThroughParam(mainwin.viewControl.GetParameters().SetUpdirection, (int)mainwin.viewControl.GetCameraFov());
            }
            mainwin.viewControl.Refresh();
        }

        /// <summary>
        /// Index 0 to 5 is passed through as the direction value; anything else, including -1,
        /// falls back to 2.
        /// </summary>
        private void SetWalkthroughUpDirection()
        {
            switch (comboboxWalkthroughUpward.SelectedIndex)
            {
                case 0:
                    mainwin.viewControl.SetDefaultModelDirection(0);
                    break;
                case 1:
                    mainwin.viewControl.SetDefaultModelDirection(1);
                    break;
                case 2:
                    mainwin.viewControl.SetDefaultModelDirection(2);
                    break;
                case 3:
                    mainwin.viewControl.SetDefaultModelDirection(3);
                    break;
                case 4:
                    mainwin.viewControl.SetDefaultModelDirection(4);
                    break;
                case 5:
                    mainwin.viewControl.SetDefaultModelDirection(5);
                    break;
                default:
                    mainwin.viewControl.SetDefaultModelDirection(2);
                    break;
            }
        }

        /// <summary>
        /// Unlike the up-direction handler, this records even when walkthrough is closed, and
        /// Convert.ToInt32 rounds the field of view instead of truncating it.
        /// </summary>
        private void comboboxWalkthroughAngle_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetWalkthroughFOV();
            if (mainwin.GetMeetingUserManager().IsRecord())
            {
                mainwin.RecordOpenWalkThroughParam(mainwin.viewControl.GetParameters().SetUpdirection, System.Convert.ToInt32(mainwin.viewControl.GetCameraFov()));
            }
            mainwin.viewControl.Refresh();
        }
        /// <summary>
        /// Index n from 0 to 13 sets 20 + 10n degrees, so index 9 gives 110; any other index gives
        /// 70.
        /// </summary>
        private void SetWalkthroughFOV()
        {
            switch (comboboxWalkthroughAngle.SelectedIndex)
            {
                case 0:
                    mainwin.viewControl.SetCameraFov(20.0f);
                    break;
                case 1:
                    mainwin.viewControl.SetCameraFov(30.0f);
                    break;
                case 2:
                    mainwin.viewControl.SetCameraFov(40.0f);
                    break;
                case 3:
                    mainwin.viewControl.SetCameraFov(50.0f);
                    break;
                case 4:
                    mainwin.viewControl.SetCameraFov(60.0f);
                    break;
                case 5:
                    mainwin.viewControl.SetCameraFov(70.0f);
                    break;
                case 6:
                    mainwin.viewControl.SetCameraFov(80.0f);
                    break;
                case 7:
                    mainwin.viewControl.SetCameraFov(90.0f);
                    break;
                case 8:
                    mainwin.viewControl.SetCameraFov(100.0f);
                    break;
                case 9:
                    mainwin.viewControl.SetCameraFov(110.0f);
                    break;
                case 10:
                    mainwin.viewControl.SetCameraFov(120.0f);
                    break;
                case 11:
                    mainwin.viewControl.SetCameraFov(130.0f);
                    break;
                case 12:
                    mainwin.viewControl.SetCameraFov(140.0f);
                    break;
                case 13:
                    mainwin.viewControl.SetCameraFov(150.0f);
                    break;
                default:
                    mainwin.viewControl.SetCameraFov(70.0f);
                    break;
            }
        }

        /// <summary>
        /// Only swaps this toggle's image between checked and unchecked; no view or walkthrough
        /// state is changed here.
        /// </summary>
        private void buttonWalkthroughVirtual_Click(object sender, RoutedEventArgs e)
        {
            if ((bool)buttonWalkthroughVirtual.IsChecked)
            {
                imageWalkthroughVirtual.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_togglebtn_checked.9.png", UriKind.Absolute));
            }
            else
            {
                imageWalkthroughVirtual.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_togglebtn_unchecked.9.png", UriKind.Absolute));
            }
        }

        /// <summary>
        /// 关闭动态手动控制窗口
        /// </summary>
        public void CloseSurround()
        {
            // The fixed-point check runs after the surround branch may already have set
            // WALKING_NONE, so at most one branch acts on each call.
            if (command.GetWalkthroughType() == WalkThroughCommand.WALKING_SURROUND)
            {
                // Surround mode ends with CloseBirdeye, while fixed-point mode ends with
                // CloseFixedPointRotate.
                mainwin.measureTip.Visibility = Visibility.Collapsed;
                mainwin.measureTip.Content = "";
                command.SetWalkthroughType(WalkThroughCommand.WALKING_NONE);
                command.Close();
                walkThroughManager.CloseBirdeye();
            }
            if (command.GetWalkthroughType() == WalkThroughCommand.WALKING_FIXEDPOINT)
            {
                mainwin.measureTip.Visibility = Visibility.Collapsed;
                mainwin.measureTip.Content = "";
                command.SetWalkthroughType(WalkThroughCommand.WALKING_NONE);
                command.Close();
                walkThroughManager.CloseFixedPointRotate();
            }
        }

        /// <summary>
        /// Acts as a toggle. If surround is not active, any current command mode is closed,
        /// surround is set with the shared walkThrough, added to the command manager and executed,
        /// and the tip asks the user to pick a point. Otherwise the mode returns to WALKING_NONE
        /// and the bird-eye view closes.
        /// </summary>
        private void buttonSurround_Click(object sender, RoutedEventArgs e)
        {
            // DeleteControl runs before the mode changes, in both branches.
            mainwin.DeleteControl();
            GetWalkThrough();
            if (command.GetWalkthroughType() != WalkThroughCommand.WALKING_SURROUND)
            {
                mainwin.measureTip.Visibility = Visibility.Visible;
                mainwin.measureTip.Content = ControlResource.FindString("SelectCheckPoint");
                command.Close();
                command.SetWalkthroughType(WalkThroughCommand.WALKING_SURROUND);
                command.SetWalkThrough(walkThrough);
                mainwin.viewControl.GetCommandManager().AddCommand(command);
                command.Execute();
            }
            else
            {
                mainwin.measureTip.Visibility = Visibility.Collapsed;
                mainwin.measureTip.Content = "";
                command.SetWalkthroughType(WalkThroughCommand.WALKING_NONE);
                command.Close();
                walkThroughManager.CloseBirdeye();
            }
        }

        /// <summary>
        /// Same toggle as the surround button, but for WALKING_FIXEDPOINT, and turning it off ends
        /// with CloseFixedPointRotate.
        /// </summary>
        private void buttonFixedPoint_Click(object sender, RoutedEventArgs e)
        {
            mainwin.DeleteControl();
            GetWalkThrough();
            if (command.GetWalkthroughType() != WalkThroughCommand.WALKING_FIXEDPOINT)
            {
                mainwin.measureTip.Visibility = Visibility.Visible;
                mainwin.measureTip.Content = ControlResource.FindString("SelectCheckPoint");
                command.Close();
                command.SetWalkthroughType(WalkThroughCommand.WALKING_FIXEDPOINT);
                command.SetWalkThrough(walkThrough);
                mainwin.viewControl.GetCommandManager().AddCommand(command);
                command.Execute();
            }
            else
            {
                mainwin.measureTip.Visibility = Visibility.Collapsed;
                mainwin.measureTip.Content = "";
                command.SetWalkthroughType(WalkThroughCommand.WALKING_NONE);
                command.Close();
                walkThroughManager.CloseFixedPointRotate();
            }
        }
        /// <summary>
        /// 获取动态手动控制管理类
        /// </summary>
        private void GetWalkThrough()
        {
            // Creates each shared object only once and keeps it, so later calls reuse the same
            // instances.
            if (walkThrough == null)
            {
                walkThrough = new SWalkThrough();
            }
            if (command == null)
            {
                command = new WalkThroughCommand(mainwin.viewControl);
            }
        }

        /// <summary>
        /// Public accessor that creates the command on first use; unlike GetWalkThrough it does not
        /// create walkThrough.
        /// </summary>
        public WalkThroughCommand GetWalkThroughCommand()
        {
            if (command == null)
            {
                command = new WalkThroughCommand(mainwin.viewControl);
            }
            return command;
        }
        //-------------------------------------------------
        //  拖拽移动窗口
        //
        //-------------------------------------------------

        private bool isDragging = false;
        // 拖拽起点
        private System.Windows.Point startPosition;
        /// <summary>
        /// 左键按下
        /// </summary>
        private void DockPanel_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The stored start is the pointer position minus the current offset, so a move can set
            // offset = pointer - start. With an offset of 10 and a press at 100 the start is 90;
            // moving to 130 gives an offset of 40.
            isDragging = true;
            UIElement oe = sender as UIElement;
            startPosition = e.GetPosition((this.Parent as UIElement));
            // RootGrid's RenderTransform must be a TranslateTransform, because its X and Y are
            // read and written directly.
            TranslateTransform tt = RootGrid.RenderTransform as TranslateTransform;
            startPosition.X -= tt.X;
            startPosition.Y -= tt.Y;
            oe.CaptureMouse();
        }

        /// <summary>
        /// 鼠标移动
        /// </summary>
        private void DockPanel_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Moves are ignored unless a left-button press started a drag.
            UIElement oe = sender as UIElement;
            if (isDragging && oe != null)
            {
                System.Windows.Point p = e.GetPosition((this.Parent as UIElement));
                TranslateTransform tt = RootGrid.RenderTransform as TranslateTransform;
                tt.X = p.X - startPosition.X;
                tt.Y = p.Y - startPosition.Y;
                // Capture is taken again on each move so that dragging continues when the pointer
                // leaves the element.
                oe.CaptureMouse();
            }
        }

        /// <summary>
        /// 左键松开
        /// </summary>
        private void DockPanel_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Ends the drag and releases the capture taken on press, so later moves stop moving
            // the panel.
            isDragging = false;
            UIElement oe = sender as UIElement;
            oe.ReleaseMouseCapture();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // The close button leaves roaming through the main frame instead of closing
            // walkthrough here.
            mainwin.ExitRoam();
        }

    }
}
