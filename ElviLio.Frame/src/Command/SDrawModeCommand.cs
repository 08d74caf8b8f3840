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
            SViewFrame sviewFrame = SViewFrame.FromView(sviewControl);

            if (sviewFrame != null)
            {
                sviewControl.SetDrawMode(Mode);
            }
            this.Close();
        }
    }
}
