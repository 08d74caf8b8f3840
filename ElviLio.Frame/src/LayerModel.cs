using ElviLio.Base;
using ElviLio.Base.Layer;
using System.ComponentModel;

namespace ElviLio.Frame
{
    /// <summary>
    /// Leaf row of the layer tree. Parent links it to the LayerTreeModel group that owns it.
    /// </summary>
    public class LayerModel : SLayer, INotifyPropertyChanged
    {
        /// <summary>
        /// 是否选中
        /// </summary>
        private bool _isChecked;

        /// <summary>
        /// 是否展开
        /// </summary>
        private bool _isExpanded;

        /// <summary>
        /// 级别
        /// </summary>
        private int _level;

        /// <summary>
        /// 父节点
        /// </summary>
        private LayerTreeModel _parent;

        /// <summary>
        /// 图层类型名称
        /// </summary>
        private string _layerType;

        /// <summary>
        /// 图层类型数量
        /// </summary>
        private string _layerCount;

        /// <summary>
        /// 初始化
        /// </summary>
        public LayerModel()
        {
            // New layers start checked. The field is set directly, so no IsChecked change is
            // raised during construction.
            _isChecked = true;
            // _isExpanded already defaults to false, so the setter's equality guard makes this
            // raise nothing.
            IsExpanded = false;
        }

        /// <summary>
        /// 父节点
        /// </summary>
        public LayerTreeModel Parent { get { return _parent; } set { _parent = value; } }

        /// <summary>
        /// 级别
        /// </summary>
        public int Level { get { return _level; } set { _level = value; NotifyPropertyChanged("Level"); } }

        /// <summary>
        /// 图层类型名称
        /// </summary>
        public string LayerType { get { return _layerType; } set { _layerType = value; NotifyPropertyChanged("LayerType"); } }

        /// <summary>
        /// 图层类型数量
        /// </summary>
        public string LayerCount { get { return _layerCount; } set { _layerCount = value; NotifyPropertyChanged("LayerCount"); } }

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsChecked { get { return _isChecked; } set { _isChecked = value; NotifyPropertyChanged("IsChecked"); } }

        /// <summary>
        /// 是否展开
        /// </summary>
        public bool IsExpanded { get { return _isExpanded; } set { if (value != _isExpanded) { _isExpanded = value; NotifyPropertyChanged("IsExpanded"); } } }


        /// <summary>
        /// 属性改变
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        void NotifyPropertyChanged(string info)
        {
            // The handler is read once, so a subscriber removed on another thread cannot cause a
            // null call here.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }
    }
}
