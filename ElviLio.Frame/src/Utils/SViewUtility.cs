using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Windows;

namespace ElviLio.Frame.Utils
{
    /// <summary>
    /// The frame's shared helpers: its message boxes, the folders it works in, the model file
    /// types it opens, the screenshot of the view, and the meeting role bits.
    /// </summary>
    public static class SViewUtility
    {
        /// <summary>
        /// 会议角色位（与会者、主持人、主讲人）
        /// </summary>
        public const uint RT_ROLE_ATTENDEE = 1;
        public const uint RT_ROLE_HOST = 2;
        public const uint RT_ROLE_PRESENTOR = 4;

        /// <summary>
        /// 可打开的模型文件扩展名（小写，带点）；.svp是压缩包，打开时在其中找这些文件
        /// </summary>
        public static readonly List<string> SupportFileExtensions = new List<string>() { ".svl", ".svlx", ".obj", ".3ds", ".stl" };

        /// <summary>
        /// The work folder relative to the user's documents, with a trailing separator: callers put
        /// the documents folder in front (Path.Combine) and a file or folder name after.
        /// </summary>
        public const string WorkDirectory = @"TalraTo\SView\";

        /// <summary>
        /// 程序所在目录
        /// </summary>
        public static string AppDirectory
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        /// <summary>
        /// 用户工作目录（我的文档下），以分隔符结尾
        /// </summary>
        private static string UserWorkDirectory
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), WorkDirectory); }
        }

        /// <summary>
        /// 解压缓存目录：svp包解压到此目录下以包名命名的文件夹
        /// </summary>
        public static string CacheDirectory
        {
            get { return UserWorkDirectory + @"Cache\"; }
        }

        /// <summary>
        /// 下载目录
        /// </summary>
        public static string DownloadDirectory
        {
            get { return UserWorkDirectory + @"Download\"; }
        }

        /// <summary>
        /// 会议历史记录目录
        /// </summary>
        public static string HistoryDirectory
        {
            get { return UserWorkDirectory + @"History\"; }
        }

        /// <summary>
        /// 崩溃转储目录
        /// </summary>
        public static string DumpDirectory
        {
            get { return UserWorkDirectory + @"Dump\"; }
        }

        public static void MyMessageBox(string message)
        {
            MessageBox.Show(message, "SView", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// 确认框，选确定返回true
        /// </summary>
        public static bool MyMessageBoxOK(string message)
        {
            return MessageBox.Show(message, "SView", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK;
        }

        /// <summary>
        /// 提示确认框，选确定返回true
        /// </summary>
        public static bool MyMessageTipBoxOK(string message)
        {
            return MessageBox.Show(message, "SView", MessageBoxButton.OKCancel, MessageBoxImage.Information) == MessageBoxResult.OK;
        }

        /// <summary>
        /// 切换到英文输入法，使漫游等快捷键不进入中文输入法
        /// </summary>
        public static void SetEnTypewriting()
        {
            System.Windows.Forms.InputLanguage en = System.Windows.Forms.InputLanguage.FromCulture(new CultureInfo("en-US"));
            if (en != null)
            {
                System.Windows.Forms.InputLanguage.CurrentInputLanguage = en;
            }
        }

        /// <summary>
        /// Saves the frame's current view as an image at path (JPEG for .jpg/.jpeg, BMP for .bmp,
        /// PNG otherwise). The frame is any element holding the view control named "viewControl",
        /// i.e. the SViewFrame. Returns false when there is no view or nothing could be written.
        /// </summary>
        public static bool SaveScreenShot(string path, FrameworkElement frame)
        {
            ElviLio.Base.SViewControl view = frame == null ? null : frame.FindName("viewControl") as ElviLio.Base.SViewControl;
            if (view == null || string.IsNullOrEmpty(path))
                return false;
            try
            {
                using (System.Drawing.Bitmap image = view.SnapShot())
                {
                    if (image == null)
                        return false;
                    image.Save(path, GetImageFormat(path));
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 按扩展名取图片格式
        /// </summary>
        public static ImageFormat GetImageFormat(string path)
        {
            string extension = Path.GetExtension(path).ToLower();
            if (extension == ".jpg" || extension == ".jpeg")
                return ImageFormat.Jpeg;
            if (extension == ".bmp")
                return ImageFormat.Bmp;
            return ImageFormat.Png;
        }
    }
}
