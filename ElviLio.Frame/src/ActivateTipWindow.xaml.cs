/*
 * Shows when the saved activation expires and offers a way to enter a new code. SetEndTime reads
 * the stored code and asks SLicenseManager for its end date. The change button opens
 * ActivateSViewWindow for the same frame and then closes this window.
 */
using System;
using System.IO;
using System.Windows;
using M3DCLI;

namespace ElviLio.Frame
{
    /// <summary>
    /// ActivateTipWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ActivateTipWindow : Window
    {
        private SViewFrame mainwin;
        public  ActivateTipWindow(SViewFrame sViewFrame)
        {
            mainwin = sViewFrame;
            InitializeComponent();
            SetEndTime();
        }

        private void SetEndTime()
        {
            // The stored activation code is read where ActivateSViewWindow writes it, under the
            // engine's work path. If the file is missing, the label shows "0".
            string strPath = SParameters.GetParameter("app_default_work_path") + "/data/license/license.txt";
            if (!File.Exists(strPath))
            {
                TimeLabel.Content = "0";
            }
            else
            {
                string strLicenseCode = File.ReadAllText(strPath);
                string endTime = SLicenseManager.GetEndDateTime(strLicenseCode);
                // When GetEndDateTime returns null or an empty string, the label shows "0", the
                // same as for a missing file.
                if (!string.IsNullOrEmpty(endTime))
                {
                    TimeLabel.Content = endTime;
                }
                else
                {
                    TimeLabel.Content = "0";
                }
            }
        }

        private void ChangeCodeButton_Click(object sender, RoutedEventArgs e)
        {
            ActivateSViewWindow winSetActivate = new ActivateSViewWindow(mainwin);
            // The owner is the window hosting the frame, so the activation window stays above it.
            // This tip window closes right after Show and does not wait for the new window.
            winSetActivate.Owner = Window.GetWindow(mainwin);
            winSetActivate.Show();
            this.Close();
        }
    }
}
