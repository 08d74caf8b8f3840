/*
 * Opens the enclosing frame's measure toolbar at index 3, but only when the isVIP user setting
 * equals "1". OnExecute finds the SViewFrame by walking the logical parent chain and stores it in
 * the public sviewFrame field. Any other value shows the frame's VIP feature prompt instead. The
 * command always closes itself before OnExecute returns, including when no frame is found.
 */
using ElviLio.Base;
using ElviLio.SViewUser;
using System.Windows.Controls;
using System.Windows;

namespace ElviLio.Frame.Command.MeasureCommands
{
    class MeasureRadiusCommand : SAsyncCommand
    {
        private SViewControl _sviewControl = null;
        protected override void OnAsyncExecute(string[] arg0)
        {
        }
        public override void OnExecute()
        {
            _sviewControl = this.GetManager().GetSView();
            DependencyObject reNode = (_sviewControl as FrameworkElement).Parent as FrameworkElement;
            while (reNode != null)
            {
                if (reNode is SViewFrame)
                {
                    sviewFrame = reNode as SViewFrame;
                    break;
                }
                reNode = (reNode as FrameworkElement).Parent as FrameworkElement;
            }
            if (sviewFrame != null)
            {
                // A failing check returns early, so the toolbar call is skipped.
                if (SViewUserParameter.GetSettingString("isVIP") != "1")
                {
                    sviewFrame.SetSViewVIPFeature();
                    Close();
                    return;
                }
                sviewFrame.GetToolbarBottom().OpenMeasureToolBar(3);
            }
            Close();
        }

        public override void Close()
        {
            base.Close();
        }

        public SViewFrame sviewFrame = null;
    }
}
