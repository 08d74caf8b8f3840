/*
 * Shows an image in a window sized to it, with the height capped at 400 and the width following
 * the image's aspect ratio. One constructor decodes a given byte array; the other reads a whole
 * file into a byte array first. Both decode through a MemoryStream into a BitmapImage, set it as
 * the source of the XAML-declared image element, then size the window and that element alike.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;

namespace ElviLio.Frame
{
    /// <summary>
    /// RelationImagesDisplay.xaml 的交互逻辑
    /// </summary>
    public partial class RelationImagesDisplay : Window
    {
        /// <summary>
        /// 通过字节数组创建窗口
        /// </summary>
        /// <param name="bytes"></param>
        public RelationImagesDisplay(byte[] bytes)
        {
            // Must run first, because it creates the image element that the later steps assign and
            // resize.
            InitializeComponent();

            //根据字节数组获取图片
            #region 输出图片到Image控件
            BitmapImage bitmapImage = null;
            bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            bitmapImage.StreamSource = new MemoryStream(bytes);
            bitmapImage.EndInit();
            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
            image.Source = bitmapImage;
            // The width-to-height ratio, used below to keep the window's proportions when its
            // height is capped.
            double wscale = ((double)bitmapImage.Width / bitmapImage.Height);

            //高度
            this.Height = bitmapImage.Height > 400 ? 400 : bitmapImage.Height;
            // The width follows the possibly capped height: a 800x1000 image gives height 400 and
            // width 400 * 0.8 = 320, while a 300x200 image keeps 300x200.
            this.Width = this.Height * wscale;
            image.Width = this.Width;
            image.Height = this.Height;
            image.HorizontalAlignment = HorizontalAlignment.Stretch;
            #endregion
        }

        /// <summary>
        /// 通过路径创建窗口
        /// </summary>
        /// <param name="path"></param>
        public RelationImagesDisplay(string path)
        {
            InitializeComponent();

            //读取图片到bytearray
            #region 读取图片到bytearray
            using (BinaryReader reader = new BinaryReader(File.Open(path, FileMode.Open, FileAccess.Read)))
            {
                FileInfo info = new FileInfo(path);
                // The file's length from FileInfo sets the count, so one call reads the whole file
                // into the buffer.
                byte[] buffer = reader.ReadBytes((int)info.Length);
                reader.Close();

                //根据路径获取图片
                #region 输出图片到Image控件
                BitmapImage bitmapImage = null;
                bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = new MemoryStream(buffer);
                bitmapImage.EndInit();
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                reader.Dispose();
                image.Source = bitmapImage;
                double wscale = ((double)bitmapImage.Width / bitmapImage.Height);

                //高度
                this.Height = bitmapImage.Height > 400 ? 400 : bitmapImage.Height;
                // The same sizing as the byte-array constructor, so both ways of opening the
                // window give the same layout.
                this.Width = this.Height * wscale;
                image.Width = this.Width;
                image.Height = this.Height;
                image.HorizontalAlignment = HorizontalAlignment.Stretch;
                #endregion
            }
            #endregion
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
