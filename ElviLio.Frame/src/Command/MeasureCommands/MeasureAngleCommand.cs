/*
 * Opens the enclosing frame's measure toolbar at index 1, but only for users whose isVIP setting
 * is "1". OnExecute finds the SViewFrame through the logical parent chain and keeps it in the
 * public sviewFrame field. Other users get the frame's VIP feature prompt instead of the toolbar.
 * The command closes itself on every path, so the toolbar keeps working after the command has
 * ended.
 */
using ElviLio.Base;
using ElviLio.Base.Utils;
using ElviLio.SViewUser;
using System.Windows.Controls;
using System.Windows;

namespace ElviLio.Frame.Command.MeasureCommands
{
    class MeasureAngleCommand : SAsyncCommand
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
                // Any value other than the string "1", including an empty one, leads to the VIP
                // prompt.
                if (SViewUserParameter.GetSettingString("isVIP") != "1")
                {
                    sviewFrame.SetSViewVIPFeature();
                    Close();
                    return;
                }
                // The distance, property and radius commands open the same toolbar with indexes 0,
                // 2 and 3.
                sviewFrame.GetToolbarBottom().OpenMeasureToolBar(1);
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
