using ElviLio.Base;

namespace ElviLio.Frame.Command
{
    /// <summary>
    /// Command that saves the open model of the hosting frame in place and then ends.
    /// </summary>
    public class SaveCommand : SAsyncCommand
    {

        public override void OnExecute()
        {
            SViewControl sviewControl = GetManager().GetSView();
            SViewFrame sviewFrame = SViewFrame.FromView(sviewControl);

            if (sviewFrame != null)
            {
                sviewFrame.Save();
            }
            this.Close();
        }
    }
}
