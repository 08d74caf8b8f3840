using ElviLio.Base;

namespace ElviLio.Frame.Command
{
    /// <summary>
    /// Command that opens the property panel of the selected model and then ends.
    /// </summary>
    public class ShowPropertyCommand : SAsyncCommand
    {

        public override void OnExecute()
        {
            SViewControl sviewControl = GetManager().GetSView();
            SViewFrame sviewFrame = SViewFrame.FromView(sviewControl);

            if (sviewFrame != null)
            {
                OcxHelper.ShowPanel(sviewFrame, "PropertyPanel", true);
            }
            this.Close();
        }
    }
}
