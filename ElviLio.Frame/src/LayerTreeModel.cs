/*
 * Holds one group node of a two-level layer tree: a list of LayerModel children plus check,
 * expand, level and label state, each raising PropertyChanged for bound views. The bulk setters
 * push one check or expand value down to every child. SetParentChecked pushes a value up to Parent
 * only when GetChildrenChecked finds no child in the opposite state. Parent starts as the node
 * itself, so on a fresh node that upward push lands on its own IsChecked.
 */
using System.Collections.Generic;
using System.ComponentModel;
using ElviLio.Base;
using ElviLio.Base.Layer;

namespace ElviLio.Frame
{
    public class LayerTreeModel : SLayerFilter, INotifyPropertyChanged
    {
        /// <summary>
        /// 子节点
        /// </summary>
        private List<LayerModel> _children = new List<LayerModel>();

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
        /// 图层类型名称
        /// </summary>
        private string _layerType;

        /// <summary>
        /// 图层类型数量
        /// </summary>
        private string _layerCount;

        /// <summary>
        /// 父节点
        /// </summary>
        private LayerTreeModel _parent;

        /// <summary>
        /// 初始化
        /// </summary>
        public LayerTreeModel()
        {
            // The field already holds a list, and this replaces it with another empty one.
            // _isChecked is written directly, so no notification fires. IsExpanded goes through
            // its setter but raises nothing, because it already equals false.
            Childern = new List<LayerModel>();
            _isChecked = true;
            IsExpanded = false;
            _parent = this;
        }

        /// <summary>
        /// 父节点
        /// </summary>
        public LayerTreeModel Parent { get { return _parent; } set { _parent = value; } }

        /// <summary>
        /// 子节点
        /// </summary>
        public List<LayerModel> Childern { get { return _children; } set { _children = value; } }

        /// <summary>
        /// 图层类型名称
        /// </summary>
        public string LayerType { get { return _layerType; } set { _layerType = value; NotifyPropertyChanged("LayerType"); } }

        /// <summary>
        /// 图层类型数量
        /// </summary>
        public string LayerCount { get { return _layerCount; } set { _layerCount = value; NotifyPropertyChanged("LayerCount"); } }

        /// <summary>
        /// 级别
        /// </summary>
        public int Level { get { return _level; } set { _level = value; NotifyPropertyChanged("Level"); } }

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsChecked { get { return _isChecked; } set { _isChecked = value; NotifyPropertyChanged("IsChecked"); } }

        /// <summary>
        /// 是否展开
        /// </summary>
        public bool IsExpanded { get { return _isExpanded; } set { if (value != _isExpanded) { _isExpanded = value; NotifyPropertyChanged("IsExpanded"); } } }

        /// <summary>
        /// 设置子节点是否展开
        /// </summary>
        public void SetChildrenExpanded(bool isExpanded)
        {
            foreach (LayerModel layer in Childern)
            {
                // Each child raises IsExpanded only if its value actually changes. Childern must
                // not be null here.
                layer.IsExpanded = isExpanded;
            }
        }

        /// <summary>
        /// 设置子节点是否选中
        /// </summary>
        public void SetChildrenChecked(bool isChecked)
        {
            foreach (LayerModel layer in Childern)
            {
                // Unlike IsExpanded, each child's IsChecked setter notifies even when the value is
                // unchanged.
                layer.IsChecked = isChecked;
            }
        }

        /// <summary>
        /// 设置父节点是否选中
        /// </summary>
        public void SetParentChecked(bool isChecked)
        {
            if (Parent != null)
            {
                // Example: with isChecked true and children [true, true] there is no mismatch, so
                // Parent becomes checked. With [true, false] the mismatch leaves Parent as it was.
                // An empty child list also counts as no mismatch.
                if (!GetChildrenChecked(isChecked))
                {
                    Parent.IsChecked = isChecked;
                }
            }
        }

        /// <summary>
        /// 子节点是否有不同状态的
        /// </summary>
        public bool GetChildrenChecked(bool isChecked)
        {
            // The loop stops at the first child whose IsChecked is the opposite of isChecked and
            // returns true. It returns false when every child matches or the list is empty.
            bool status = false;
            foreach (LayerModel layer in Childern)
            {
                if (layer.IsChecked == !isChecked)
                {
                    status = true;
                    break;
                }
            }
            return status;
        }

        /// <summary>
        /// 属性改变
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string info)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }
    }
}
