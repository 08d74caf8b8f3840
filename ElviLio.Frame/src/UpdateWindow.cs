/*
 * Builds a small progress dialog in code and downloads one file with a WebClient while it is
 * shown. The download starts on Loaded, so the window is on screen first. Because it is started
 * from the UI thread, the progress and completion events arrive on that thread and can touch the
 * controls directly. Cancel only asks WebClient to stop; the completion handler then cleans up and
 * closes the window.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using ElviLio.Base.Utils;
using ElviLio.Frame.Utils;

namespace ElviLio.Frame
{
    /// <summary>
    /// 更新下载: downloads the installer from the update address into the given file, showing
    /// the progress, and closes when it is there; a failed download is deleted and reported.
    /// </summary>
    public class UpdateWindow : Window
    {
        private readonly ProgressBar progressBar = new ProgressBar { Width = 300, Height = 16, Maximum = 100 };
        private readonly WebClient client = new WebClient();

        public UpdateWindow(string downLoadUrl, string saveFilePath)
        {
            Title = ControlResource.FindString("downloading");
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            ResizeMode = ResizeMode.NoResize;
            StackPanel panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(progressBar);
            Button cancel = new Button { Content = ControlResource.FindString("CancelBtn"), Width = 70, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 8, 0, 0) };
            cancel.Click += (s, e) => client.CancelAsync();
            panel.Children.Add(cancel);
            Content = panel;
            // ProgressPercentage runs from 0 to 100, which matches the bar's Maximum.
            client.DownloadProgressChanged += (s, e) => progressBar.Value = e.ProgressPercentage;
            client.DownloadFileCompleted += (s, e) => Client_DownloadFileCompleted(e, saveFilePath);
            Loaded += (s, e) => client.DownloadFileAsync(new Uri(downLoadUrl), saveFilePath);
        }

        private void Client_DownloadFileCompleted(AsyncCompletedEventArgs e, string saveFilePath)
        {
            // A cancelled or failed download can leave a partial file, so the file is removed. A
            // cancel closes without a message; an error is shown before the window closes.
            if ((e.Error != null || e.Cancelled) && File.Exists(saveFilePath))
            {
                File.Delete(saveFilePath);
            }
            if (e.Error != null)
            {
                SViewUtility.MyMessageBox(e.Error.Message);
            }
            Close();
        }
    }
}
