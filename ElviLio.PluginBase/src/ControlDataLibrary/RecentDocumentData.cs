/*
 * One entry of the recent documents list: its index, label and command.
 */
using System.Windows.Input;

namespace ElviLio.ControlDataLibrary
{
    /// <summary>
    /// 最近文档列表中的一项：序号、路径和打开命令
    /// </summary>
    public class RecentDocumentData
    {
        public int Index { get; set; }

        public string Label { get; set; }

        public ICommand Command { get; set; }
    }
}
