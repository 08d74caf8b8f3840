using ElviLio.Base;
using System.Windows;

namespace ElviLio.Frame.Command
{
    /// <summary>
    /// Command that shows the licence window of the hosting frame (the licence's state, and the
    /// import of a licence file) and then ends.
    /// </summary>
    public class LicenseCommand : SAsyncCommand
    {

        public override void OnExecute()
        {
            SViewControl sviewControl = GetManager().GetSView();
            SViewFrame sviewFrame = SViewFrame.FromView(sviewControl);

            if (sviewFrame != null)
            {
                LicenseInfoWindow licenseWindow = new LicenseInfoWindow(sviewFrame);
                licenseWindow.Owner = Window.GetWindow(sviewFrame);
                licenseWindow.ShowDialog();
            }
            this.Close();
        }
    }
}
