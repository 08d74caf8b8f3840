/*
 * Fills the group tree: one SGroupModel per group in the frame's group manager, placed under the
 * first root node of a new GroupData. SetSViewFrame must be called before LoadGroupList. Clear
 * empties the tree by dropping its data context.
 */
using System.Windows.Controls;
using ElviLio.Base.Group;

namespace ElviLio.Frame
{
    /// <summary>
    /// 分组列表：根结点“分组”下列出视图的分组管理器中的各个分组
    /// </summary>
    public partial class GroupViewList : UserControl
    {
        private SViewFrame _sviewFrame;

        public GroupViewList()
        {
            InitializeComponent();
        }

        public void SetSViewFrame(SViewFrame sviewFrame)
        {
            _sviewFrame = sviewFrame;
        }

        public void LoadGroupList()
        {
            // A new GroupData is built on every call, so loading again replaces the previous list
            // instead of adding to it.
            GroupData data = new GroupData(_sviewFrame);
            foreach (SGroup group in _sviewFrame.viewControl.GroupManager.getGroupArray().Values)
            {
                data.FirstGeneration[0].Children.Add(new SGroupModel(_sviewFrame) { Name = group.Name, Group = group });
            }
            DataContext = data;
        }

        public void Clear()
        {
            DataContext = null;
        }
    }
}
