using System.Windows;
using ElviLio.Base;

namespace ElviLio.Frame.Command
{
    /// <summary>
    /// Command that opens the property panel of the selected model and then ends.
    /// </summary>
    public class ShowPropertyCommand : SAsyncCommand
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
                OcxHelper.ShowPanel(sviewFrame, "PropertyPanel", true);
            }
            this.Close();
        }
    }
}
