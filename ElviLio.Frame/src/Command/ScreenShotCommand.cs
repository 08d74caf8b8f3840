using ElviLio.Base;

namespace ElviLio.Frame.Command
{
    /// <summary>
    /// Command that saves a picture of the hosting frame's view where the user picks and then ends.
    /// </summary>
    public class ScreenShotCommand : SAsyncCommand
    {

        public override void OnExecute()
        {
            SViewControl sviewControl = GetManager().GetSView();
            SViewFrame sviewFrame = SViewFrame.FromView(sviewControl);

            if (sviewFrame != null)
            {
                sviewFrame.SaveScreenShot();
            }
            this.Close();
        }
    }
}
