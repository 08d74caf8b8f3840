using System.Collections.ObjectModel;
using ElviLio.Base.Group;

namespace ElviLio.Frame
{
    /// <summary>
    /// 分组树的结点：根结点的子结点为视图中的各个分组
    /// </summary>
    public class SGroupModel
    {
        public SGroupModel(SViewFrame sviewFrame)
        {
            SViewFrame = sviewFrame;
        }

        public SViewFrame SViewFrame { get; private set; }

        public string Name { get; set; }

        public SGroup Group { get; set; }

        /// <summary>
        /// This is get-only and created with the node, so Children is never null. Add and remove
        /// entries instead of replacing the collection.
        /// </summary>
        public ObservableCollection<SGroupModel> Children { get; } = new ObservableCollection<SGroupModel>();
    }
}
