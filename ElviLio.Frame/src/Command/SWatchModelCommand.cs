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
            SViewFrame sviewFrame = SViewFrame.FromView(sviewControl);

            if (sviewFrame != null)
            {
                sviewControl.GetParameters().SetDefaultOrbitMode(WatchType);
            }
            this.Close();
        }
    }
}
