/*
 * Drives an exploded view of the model shown in the host frame's view control: a combo box picks
 * the explosion mode and a slider sets the distance. Each change reapplies both values to the
 * view, refreshes it and, while the frame's meeting user manager is recording, records an
 * explosion macro carrying the same mode and distance. Closing shuts the view and records a close
 * macro. Macros received through the meeting callback are replayed onto the view, and the view
 * control's reset event sets the slider back to zero.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using ElviLio.Base;
using ElviLio.Base.Utils;
using ElviLio.Frame.Meetings;
using System.Windows.Interop;
using TeamWorkCLI;

namespace ElviLio.Frame
{
    /// <summary>
    /// Interaction logic for ExplosiveControl.xaml
    /// </summary>
    public partial class ExplosiveControl : UserControl
    {
        #region 成员变量
        /// <summary>
        /// Host frame that every handler uses without a null check; when it is null the constructor
        /// skips InitializeComponent, so the control has no child elements.
        /// </summary>
        private SViewFrame mainwin;
        #endregion

        #region 构造函数
        public ExplosiveControl(SViewFrame sViewFrame)
        {
            mainwin = sViewFrame;
            if (null != mainwin)
            {
                this.InitializeComponent();
                // The view control raises this reset event to bring the slider back to zero
                // through ResetMeasureControl.
                mainwin.viewControl.ResetExplosiveControlEvent += new SViewControl.ResetExplosiveControlHandler(ResetMeasureControl);
                // Macros arriving from other meeting participants come in through ReceiveMacroCB.
                mainwin.GetMeetingUserManager().ReceiveMacroCBDelegate += new MeetingUserManager.ReceiveMacroCBHandler(ReceiveMacroCB);
            }
        }
        #endregion

        #region 加载完成事件
        private void UserControl_Initialized(object sender, EventArgs e)
        {
            // Ensures a mode is always selected, defaulting to the first entry (model center).
            if (comboBoxExplosive.SelectedIndex == -1)
            {
                comboBoxExplosive.SelectedIndex = 0;
            }
        }
        #endregion

        public void CloseExplisiveView()
        {
            mainwin.viewControl.CloseExplisiveView();
        }

        private void comboBoxExplosive_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            int select = comboBoxExplosive.SelectedIndex;
            // Indices outside 0 to 2 leave the tooltip as it was but are still passed on below.
            switch (select)
            {
                case 0:
                    comboBoxExplosive.ToolTip = ControlResource.FindString("ModelCenter");
                    break;
                case 1:
                    comboBoxExplosive.ToolTip = ControlResource.FindString("XExplosion");
                    break;
                case 2:
                    comboBoxExplosive.ToolTip = ControlResource.FindString("YExplosion");
                    break;
                default: break;
            }

            // The slider value is scaled by ten and truncated to an int, so 2.57 becomes 25.
            mainwin.viewControl.SetExplosiveViewOriVersion(select, (int)(sliderExplosive.Value * 10), false);
            mainwin.viewControl.Refresh();

            // The recorded macro holds the same mode and distance just applied, so a replay
            // reproduces this exact view.
            if (mainwin.GetMeetingUserManager().IsRecord())
            {
                CLICMacrosManager macroManager = mainwin.GetMeetingUserManager().GetMacroManager();

                int type = comboBoxExplosive.SelectedIndex;
                int distance = (int)(sliderExplosive.Value * 10);
                CLICExplosionMacro explosiveMacro = CLICExplosionMacro.CreateShow(type, distance);
                string desc = ControlResource.FindString("explosionMacroShow");
                explosiveMacro.SetDescription(desc);

                macroManager.Record(explosiveMacro);
            }
        }

        private void sliderExplosive_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            int select = comboBoxExplosive.SelectedIndex;

            mainwin.viewControl.SetExplosiveViewOriVersion(select, (int)(sliderExplosive.Value * 10), false);
            mainwin.viewControl.Refresh();

            // Unlike the selection handler, the macro manager is fetched before the recording
            // check.
            CLICMacrosManager macroManager = mainwin.GetMeetingUserManager().GetMacroManager();
            if (mainwin.GetMeetingUserManager().IsRecord())
            {

                int type = comboBoxExplosive.SelectedIndex;
                int distance = (int)(sliderExplosive.Value * 10);
                CLICExplosionMacro explosiveMacro = CLICExplosionMacro.CreateShow(type, distance);
                string desc = ControlResource.FindString("explosionMacroShow");
                explosiveMacro.SetDescription(desc);

                macroManager.Record(explosiveMacro);
            }
        }

        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            // With the bottom toolbar's OCX flag set, btnCloseAction also zeroes the slider,
            // clears IsCommand and empties gridControl; otherwise the frame's QuitCommand ends the
            // command. Both paths close and refresh the view.
            if(mainwin.toolbarBottom.isOCXOpen)
            {
                btnCloseAction();
            }
            else
            {
                mainwin.QuitCommand();
                mainwin.viewControl.CloseExplisiveView();
                mainwin.viewControl.Refresh();
            }
            // While recording, both toolbars are shown again and a close macro is recorded so that
            // replays also leave the exploded view.
            if (mainwin.GetMeetingUserManager().IsRecord())
            {
                mainwin.toolbarMain.Visibility = Visibility.Visible;
                mainwin.toolbarBottom.Visibility = Visibility.Visible;

                CLICMacrosManager macroManager = mainwin.GetMeetingUserManager().GetMacroManager();
                CLICExplosionMacro explosiveMacro = CLICExplosionMacro.CreateClose();
                string desc = ControlResource.FindString("explosionMacroClose");
                explosiveMacro.SetDescription(desc);

                macroManager.Record(explosiveMacro);
            }
            // Runs on every close path, after any macro has been recorded.
            mainwin.CloseMutexCommand();
        }

        public void btnCloseAction()
        {
            // Changing the slider raises sliderExplosive_ValueChanged, which applies distance 0
            // and may record a show macro before the view is closed.
            sliderExplosive.Value = 0;
            mainwin.IsCommand = false;
            mainwin.gridControl.Children.Clear();
            mainwin.viewControl.CloseExplisiveView();
            mainwin.viewControl.Refresh();
        }

        private void ResetMeasureControl()
        {
            // As in btnCloseAction, this raises the slider's ValueChanged handler, which reapplies
            // the view and may record a macro.
            sliderExplosive.Value = 0;
        }

        #region 回调函数
        public void ReceiveMacroCB(int nOperation, System.IntPtr pMacro, System.IntPtr userData)
        {
            // Null results and macros of any other type are ignored.
            CLICMacro baseMacro = CLICMacroFactory.CreateByCMacro(pMacro);
            if (null != baseMacro && baseMacro.GetType() == typeof(CLICExplosionMacro))
            {
                CLICExplosionMacro explosiveMacro = (CLICExplosionMacro)baseMacro;
                string subOperation = ((CLICExplosionMacro)baseMacro).GetOperation();
                // Operations other than Show and Close are ignored.
                switch (subOperation)
                {
                    // A replayed "Show" applies the sender's type and distance to this view.
                    case "Show":
                        mainwin.viewControl.SetExplosiveViewOriVersion(explosiveMacro.GetType(), explosiveMacro.GetPercentage(), false);
                        mainwin.viewControl.Refresh();
                        break;
                    // Mirrors the non-OCX close path but records nothing, so a replayed close is
                    // not recorded a second time.
                    case "Close":
                        mainwin.QuitCommand();
                        mainwin.viewControl.CloseExplisiveView();
                        mainwin.viewControl.Refresh();
                        break;
                }


            }
        }
        #endregion
    }
}
