using ElviLio.Base;

namespace ElviLio.Frame.Command
{
    /// <summary>
    /// Command of the ribbon's Conference toggle: opens the meeting window the frame's conference
    /// button opens (starting or joining a meeting, or the meeting's members while in one), then ends.
    /// </summary>
    public class ConferenceCommand : SAsyncCommand
    {

        public override void OnExecute()
        {
            SViewControl sviewControl = GetManager().GetSView();
            SViewFrame sviewFrame = SViewFrame.FromView(sviewControl);

            if (sviewFrame != null)
            {
                sviewFrame.buttonConference_Click(null, null);
            }
            this.Close();
        }
    }
}
