/*
 * Opens the enclosing frame's measure toolbar at index 2 when the isVIP user setting equals "1".
 * OnExecute finds the SViewFrame through the logical parent chain and stores it in the public
 * sviewFrame field. For any other setting value the frame shows its VIP feature prompt instead.
 * The command closes itself on every path, and the toolbar stays open after it ends.
 */
using ElviLio.Base;
using ElviLio.SViewUser;
using System.Windows.Controls;
using System.Windows;

namespace ElviLio.Frame.Command.MeasureCommands
{
    class MeasurePropertyCommand : SAsyncCommand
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
                // The check compares strings, so a missing or differently formatted setting counts
                // as not VIP.
                if (SViewUserParameter.GetSettingString("isVIP") != "1")
                {
                    sviewFrame.SetSViewVIPFeature();
                    Close();
                    return;
                }
                sviewFrame.GetToolbarBottom().OpenMeasureToolBar(2);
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
