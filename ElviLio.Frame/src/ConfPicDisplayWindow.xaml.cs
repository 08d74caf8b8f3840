/*
 * Shows a single picture, loaded from a relative or absolute path, in a window sized to that
 * picture.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace ElviLio.Frame
{
    /// <summary>
    /// ConfPicDisplayWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ConfPicDisplayWindow : Window
    {
        public ConfPicDisplayWindow(string strPicPath)
        {
            InitializeComponent();

            BitmapImage image = new BitmapImage();
            image.BeginInit();
            //使用相对或绝对地址
            image.UriSource = new Uri(strPicPath, UriKind.RelativeOrAbsolute);
            image.EndInit();
            //冻结图像
            image.Freeze();
            //显示图像
            this.image.Source = image;
            // These sizes are in device-independent units worked out from the pixel size and DPI:
            // 300 px at 96 DPI gives 300, and at 192 DPI gives 150. The window's Width includes
            // its frame, so the frame takes part of that space.
            this.image.Width = image.Width;
            this.image.Height = image.Height;
            this.Width = image.Width;
            this.Height = image.Height;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            
        }
    }
}
