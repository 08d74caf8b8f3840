using System.Windows;
using ElviLio.Base;

namespace ElviLio.Frame.Command
{
    /// <summary>
    /// Command that sets how the model is observed (0 free, 1 dynamic, 2 constraint: the orbit mode) and then ends.
    /// </summary>
    public class SWatchModelCommand : SAsyncCommand
    {
        public int WatchType { get; set; }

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
                sviewControl.GetParameters().SetDefaultOrbitMode(WatchType);
            }
            this.Close();
        }
    }
}
