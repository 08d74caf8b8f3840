namespace ElviLio.Frame.Helpers
{
    /// <summary>
    /// 图片路径帮助类
    /// </summary>
    public class ImagePathHelper
    {
        /// <summary>
        /// 常量文件夹图标资源路径
        /// </summary>
        public static string FolderIconPath = "pack://application:,,,/SViewFrame;Component/Image/folder.png";

        /// <summary>
        /// 常量＂计算机＂图标资源路径
        /// </summary>
        public static string ComputerIconPath = "pack://application:,,,/SViewFrame;Component/Image/computer.png";

        /// <summary>
        /// 常量disk图标
        /// </summary>
        public static string DiskIconPath = "pack://application:,,,/SViewFrame;Component/Image/disk.png";

        /// <summary>
        /// 常量桌面图标
        /// </summary>
        public static string DesktopIconPath = "pack://application:,,,/SViewFrame;Component/Image/desktop.png";

        /// <summary>
        /// 加载显示gif
        /// </summary>
        public static string WaitingImagePath = "";

    }
}
