using ElviLio.Base;

namespace ElviLio.Frame.Command
{
    /// <summary>
    /// Command that redoes the last StepCount undone operations (one when not given) and then ends.
    /// </summary>
    public class RedoCommand : SAsyncCommand
    {
        public int StepCount { get; set; } = 1;

        public override void OnExecute()
        {
            SViewControl sviewControl = GetManager().GetSView();
            SViewFrame sviewFrame = SViewFrame.FromView(sviewControl);

            if (sviewFrame != null)
            {
                for (int i = 0; i < StepCount; i++)
                {
                    sviewControl.UnDoManager.Redo();
                }
                sviewControl.Refresh();
            }
            this.Close();
        }
    }
}
