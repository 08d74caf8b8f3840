/*
 * Shows a QR code and link for downloading a shared model, with buttons to open the link in a
 * browser or copy it. InitData must run with the model id before the buttons are used, because it
 * fills QRCodeStr, which both read. Hovering the WeChat button opens a popup beside it.
 */
using System;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ElviLio.SViewUser
{
    /// <summary>
    /// ThirdShareModelWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ThirdShareModelWindow : Window
    {
        private String QRCodeStr = "";

        public ThirdShareModelWindow()
        {
            InitializeComponent();
        }

        public void InitData(String modelId)
        {
            // Stores the download URL that both the QR image and the buttons use.
            QRCodeStr = UserUtility.GetModelDownlaodUrl(modelId);

            System.Drawing.Bitmap bitmap = UserUtility.GenQRCodeImg(QRCodeStr, 80);

            TipImage.Source = BitmapToImageSource(bitmap);
        }


        /// <summary>
        /// 将Bitmap转换为WPF中可以使用的ImageSource
        /// </summary>
        /// <param name="bitmap"> C# Bitmap对象</param>
        /// <returns>WPF可以使用的ImageSource对象</returns>
        private BitmapImage BitmapToImageSource(System.Drawing.Bitmap bitmap)
        {
            using (MemoryStream memory = new MemoryStream())
            {
                // The bitmap is encoded as BMP into memory and rewound, so the BitmapImage decodes
                // it from the start.
                bitmap.Save(memory, ImageFormat.Bmp);
                memory.Position = 0;
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = memory;
                // OnLoad makes EndInit read the whole stream, so the image stays usable after the
                // using block disposes the stream.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.EndInit();

                return bitmapImage;
            }
        }

        private void buttonIE_Click(object sender, RoutedEventArgs e)
        {
            // Process.Start with a URL hands it to the system's default handler, usually the
            // browser.
            Process.Start(QRCodeStr);
        }

        private void buttonCopy_Click(object sender, RoutedEventArgs e)
        {
            // Places the download link on the clipboard as text.
            Clipboard.SetDataObject(QRCodeStr);
        }

        private void buttonWeixin_Click(object sender, RoutedEventArgs e)
        {

        }

        private void buttonWeixin_MouseLeave(object sender, MouseEventArgs e)
        {
            // The popup is open only while the pointer is over the WeChat button.
            wchatTip.IsOpen = false;
        }

        private void buttonWeixin_MouseEnter(object sender, MouseEventArgs e)
        {

            wchatTip.IsOpen = true;
            // The popup is placed relative to the button's top-left corner in screen coordinates,
            // 40 to the right and 40 above.
            Point T = buttonWeixin.PointToScreen(new Point(0, 0));
            wchatTip.PlacementRectangle = new Rect(T.X + 40, T.Y - 40, 30, 0);
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void MaxButton_Click(object sender, RoutedEventArgs e)
        {
        }
        private void RootWindow_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                if (e.ClickCount != 2)
                {
                    // Only a single left press drags; double clicks are ignored.
                    DragMove();
                }
            }
        }
    }
}
