using System.Windows;
using ElviLio.Base;
using ElviLio.Frame.Net;

namespace ElviLio.Frame.Command
{
    /// <summary>
    /// Command that saves the file at FilePath (a URL) as FileName in the download folder, through the frame's download manager, and then ends.
    /// </summary>
    public class DownloadFileCommand : SAsyncCommand
    {
        public string FileName { get; set; }
        public string FilePath { get; set; }

        public override void OnExecute()
        {
            SViewControl sviewControl = GetManager().GetSView();
            SViewFrame sviewFrame = null;
            FrameworkElement obj = sviewControl.Parent as FrameworkElement;
            for (; obj != null; obj = obj.Parent as FrameworkElement)
            {
                if (obj is SViewFrame)
                {
                    sviewFrame = obj as SViewFrame;
                    break;
                }
            }

            if (sviewFrame != null)
            {
                System.IO.Directory.CreateDirectory(Utils.SViewUtility.DownloadDirectory);
                DownLoadManager downLoadManager = sviewFrame.GetDownLoadManager();
                downLoadManager.isDownloadFile = true;
                downLoadManager.DownloadCorporationModel(FilePath, System.IO.Path.Combine(Utils.SViewUtility.DownloadDirectory, FileName));
            }
            this.Close();
        }
    }
}
