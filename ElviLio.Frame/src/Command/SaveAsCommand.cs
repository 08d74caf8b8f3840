using ElviLio.Base;

namespace ElviLio.Frame.Command
{
    /// <summary>
    /// Command that saves the open model of the hosting frame under the name the user picks and then ends.
    /// </summary>
    public class SaveAsCommand : SAsyncCommand
    {

        public override void OnExecute()
        {
            SViewControl sviewControl = GetManager().GetSView();
            SViewFrame sviewFrame = SViewFrame.FromView(sviewControl);

            if (sviewFrame != null)
            {
                sviewFrame.SaveAs();
            }
            this.Close();
        }
    }
}
