/*
 * A download progress window that holds the SViewFrame it was opened for, takes its title from the
 * localized "downloading" resource string and starts its progress bar at zero.
 */
using System.Windows;

namespace ElviLio.Frame
{
    /// <summary>
    /// DownloadProgress.xaml 的交互逻辑
    /// </summary>
    public partial class DownloadProgress : Window
    {
        SViewFrame p_f1;

        public DownloadProgress(SViewFrame f1)
        {
            this.p_f1 = f1;
            this.InitializeComponent();
            this.DownloadProgressWindow.Title = Base.Utils.ControlResource.FindString("downloading");
        }

        private void Window_Initialized(object sender, System.EventArgs e)
        {
            this.progressbarReadProgress.Value = 0;
        }

        private void Window_Closed(object sender, System.EventArgs e)
        {
        }
    }
}
