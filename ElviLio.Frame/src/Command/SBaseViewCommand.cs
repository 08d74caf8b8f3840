using ElviLio.Base;

namespace ElviLio.Frame.Command
{
    /// <summary>
    /// Command that turns the view to one of the standard views (a PerspectiveMode value, from Command.xml) and then ends.
    /// </summary>
    public class SBaseViewCommand : SAsyncCommand
    {
        public int PerspectiveType { get; set; }

        public override void OnExecute()
        {
            SViewControl sviewControl = GetManager().GetSView();
            SViewFrame sviewFrame = SViewFrame.FromView(sviewControl);

            if (sviewFrame != null)
            {
                sviewControl.SetPerspective(PerspectiveType);
            }
            this.Close();
        }
    }
}
