using System.Windows;
using ElviLio.Base;

namespace ElviLio.Frame.Command
{
    /// <summary>
    /// Command that shows the hosting frame's options dialog and then ends.
    /// </summary>
    public class OptionCommand : SAsyncCommand
    {

        public override void OnExecute()
        {
            SViewControl sviewControl = GetManager().GetSView();
            SViewFrame sviewFrame = null;
            FrameworkElement obj = sviewControl.Parent as FrameworkElement;
            for (; obj != null; obj = obj.Parent as FrameworkElement)
            {
                if (obj is SViewFrame)
                {
                    sviewFrame = obj as SViewFrame;
                    break;
                }
            }

            if (sviewFrame != null)
            {
                sviewFrame.Options();
            }
            this.Close();
        }
    }
}
