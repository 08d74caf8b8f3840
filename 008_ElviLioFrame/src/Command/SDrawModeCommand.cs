using System.Windows;
using ElviLio.Base;

namespace ElviLio.Frame.Command
{
    /// <summary>
    /// Command that sets the view's draw mode (a RenderMode value, from Command.xml) and then ends.
    /// </summary>
    public class SDrawModeCommand : SAsyncCommand
    {
        public int Mode { get; set; }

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
                sviewControl.SetDrawMode(Mode);
            }
            this.Close();
        }
    }
}
