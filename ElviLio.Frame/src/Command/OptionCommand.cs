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
            SViewFrame sviewFrame = SViewFrame.FromView(sviewControl);

            if (sviewFrame != null)
            {
                sviewFrame.Options();
            }
            this.Close();
        }
    }
}
