/*
 * Plain data holder for one folder-browser entry, where Type tells which kind of entry the name
 * and path describe.
 */
namespace ElviLio.Frame.Models
{
    /// <summary>
    /// 资源管理控件中的一项：显示名、完整路径（"计算机"项为null）和类型
    /// </summary>
    internal class MetroFolderBrowserControlModel
    {
        public string FileName { get; set; }

        public string FullName { get; set; }

        public MetroFolderBrowserControlModelType Type { get; set; }
    }
}
