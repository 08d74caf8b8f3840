/*
 * Opens the enclosing frame's measure toolbar at index 0, provided the user setting isVIP equals
 * "1". OnExecute finds the SViewFrame by walking up the logical parent chain and stores it in the
 * public sviewFrame field. Other users see the frame's VIP feature prompt instead. The command
 * closes itself on every path, and a missing frame just closes it.
 */
using ElviLio.Base;
using ElviLio.SViewUser;
using System.Windows.Controls;
using System.Windows;

namespace ElviLio.Frame.Command.MeasureCommands
{
    class MeasureDistanceCommand : SAsyncCommand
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
                // A failed check returns right after the prompt and Close, so the toolbar is not
                // opened.
                if (SViewUserParameter.GetSettingString("isVIP") != "1")
                {
                    sviewFrame.SetSViewVIPFeature();
                    Close();
                    return;
                }
                sviewFrame.GetToolbarBottom().OpenMeasureToolBar(0);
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
