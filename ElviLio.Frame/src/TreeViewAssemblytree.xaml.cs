/*
 * Handles the assembly tree panel. Double-clicking a node focuses the 3D view on its model while
 * the view has a selection, and the search button selects the next node whose name matches a
 * wildcard key. The search walks AssemblyTreeViewModel.Root depth-first, and the _bfindSelectItem
 * flag skips nodes up to and including the selected one, so repeated searches step through the
 * matches. SetSViewFrame must be called before searching.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;
using M3DCLI;
using ElviLio.Base.Utils;
using System.Windows.Threading;

namespace ElviLio.Frame
{
    /// <summary>
    /// TreeViewAssemblytree.xaml 的交互逻辑
    /// </summary>
    public partial class TreeViewAssemblytree : UserControl
    {
        /// <summary>
        /// True while nodes are being matched; false while the search is still looking for the
        /// previously selected node.
        /// </summary>
        bool _bfindSelectItem = true;
        SViewFrame _sviewFrame = null;

        public void SetSViewFrame(SViewFrame frame)
        {
            _sviewFrame = frame;
        }

        public TreeViewAssemblytree()
        {
            InitializeComponent();
        }

        private void treeViewAssemblytree_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            SModelViewModel selectItem = this.treeViewAssemblytree.SelectedItem as SModelViewModel;
            if (selectItem == null)
            {
                return;
            }

            // Focusing happens only when the 3D view currently has at least one selected model.
            int selCount = selectItem.SViewFrame.viewControl.Selector.GetModels().Count;

            if (selectItem != null && selCount > 0)
            {
                SModel model = selectItem.Smodel;
                if (model != null)
                {
                    selectItem.SViewFrame.viewControl.FocusModel(model);
                }
            }
        }

        private void Btn_Search_Click(object sender, RoutedEventArgs e)
        {                        
            _bfindSelectItem = true;//始终从第一个开始搜索
            SModelViewModel selectItem = null;
            if (string.IsNullOrEmpty(txtSearchKey.Text))
            {
                return;
            }

            if (null != treeViewAssemblytree.SelectedItem)
            {
                selectItem = treeViewAssemblytree.SelectedItem as SModelViewModel;
                if (null != selectItem)
                {
                    _bfindSelectItem = false;   //如果有已选节点先从已选节点之后开始搜索
                    // The old node is deselected so that only the next match ends up selected.
                    selectItem.IsSelected = false;
                }
            }

            if (null != _sviewFrame)
            {
                // Clears the 3D selection so it does not keep showing the previous match.
                _sviewFrame.viewControl.Selector.Clear();
            }            

            // Invoke runs the search synchronously on this control's UI thread.
            this.Dispatcher.Invoke(new Action(() =>
            {                
                AssemblyTreeViewModel rootItem = _sviewFrame.DataContext as AssemblyTreeViewModel;
                    bool bFind = SearchItem(rootItem.Root, selectItem, txtSearchKey.Text.ToLower());
                    //如果没搜到则从头开始搜
                    if (false == bFind && null != selectItem)
                    {
                        bFind = SearchItem(rootItem.Root, selectItem, txtSearchKey.Text.ToLower());
                    }

                if(bFind)
                {
                    treeViewAssemblytree.UpdateLayout();
                }
            }));   
        }

        //当开始寻找已选结点时，bFindSelectNode应赋值为false
        private bool SearchItem(SModelViewModel parentModelItem, SModelViewModel selectItem, string searchValue)
        {

            foreach (var item in parentModelItem.Children)
            {
                if(null != item)
                {
                    //当第一次搜寻
                    string searchpattern = Regex.Escape(searchValue);
                    searchpattern = searchpattern.Replace(@"\*", @".*");
                    searchpattern = searchpattern.Replace(@"\?", @".");
                    //将结点名与关键字匹配，若匹配则将IsSelected设置为true
                    if (_bfindSelectItem && Regex.IsMatch(item.Name.ToLower(), searchpattern))
                    {
                        item.IsSelected = true;
                        return true;
                    }
                    //移动_bFindSelectNode条件**必须在匹配之后，这样若当前结点即是已选结点则不再搜寻
                    else if ((null != selectItem) && (false == _bfindSelectItem))
                    {
                        //当_bFindSelectNode为false时进入循环搜索已选结点，同时跳过结点匹配
                        if (item.SModelID == selectItem.SModelID && item.Name == selectItem.Name)   //这里做多个判断是因为SModelID可能为重复
                        {
                            _bfindSelectItem = true;
                        }
                    }
                }

                // Children are searched right after their parent, in preorder, and the first match
                // returns true up the whole recursion.
                if (null != (item.Children) && item.Children.Count > 0)
                {
                    if(SearchItem(item, selectItem, searchValue))
                    {
                        return true;
                    }                    
                }
            }

            return false;
        }

        private void treeViewAssemblytree_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
    
        }        
    }
}
