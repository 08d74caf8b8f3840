/*
 * Starts the frame's volume and weight measurement by calling the frame method directly, unlike
 * the other measure commands, which open the toolbar. OnExecute finds the SViewFrame through the
 * logical parent chain and stores it in the public sviewFrame field. It requires the isVIP setting
 * to equal "1"; for any other value the frame shows the VIP prompt instead. The command closes
 * itself on every path.
 */
using ElviLio.Base;
using ElviLio.SViewUser;
using System.Windows.Controls;
using System.Windows;

namespace ElviLio.Frame.Command.MeasureCommands
{
    class MeasureVolumeWeightCommand : SAsyncCommand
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
                if (SViewUserParameter.GetSettingString("isVIP") != "1")
                {
                    sviewFrame.SetSViewVIPFeature();
                    Close();
                    return;
                }
                // This command closes itself right after this call returns, so any work the call
                // starts must carry on without it.
                sviewFrame.MeasureVolumeWeightCommand();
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
