using ElviLio.Base;

namespace ElviLio.Frame.Command
{
    /// <summary>
    /// Command that undoes the last StepCount recorded operations (one when not given) and then ends.
    /// </summary>
    public class UndoCommand : SAsyncCommand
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
                    sviewControl.UnDoManager.Undo();
                }
                sviewControl.Refresh();
            }
            this.Close();
        }
    }
}
