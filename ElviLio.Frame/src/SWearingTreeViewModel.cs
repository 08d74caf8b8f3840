/*
 * Keeps the wearing-part tree as bindable nodes and changes their selection through one command.
 * The caller sets ExecuteType and SearchID, then executes SearchCommand. The command visits every
 * root and then, depth first, every descendant. Each node's IsSelected setter raises
 * PropertyChanged only when the value actually changes, so a bound tree view updates only the
 * nodes that change.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using ElviLio.Frame.HotSpot;

namespace ElviLio.Frame
{
    /// <summary>
    /// 维护件树视图模型；SearchCommand按ExecuteType处理SearchID对应的结点
    /// （2 取消全部选中，3 取消选中该结点，4 选中该结点）
    /// </summary>
    public class SWearingTreeViewModel
    {
        public SWearingTreeViewModel()
        {
            // The lambda reads ExecuteType and SearchID when it runs, not when it is built, so
            // values set later take effect on the next Execute.
            SearchCommand = new SearchTreeCommand(() =>
            {
                foreach (SWearingTreeItem item in Items)
                {
                    Search(item);
                }
            });
        }

        public ObservableCollection<SWearingTreeItem> Items { get; } = new ObservableCollection<SWearingTreeItem>();

        public uint ExecuteType { get; set; }

        public ulong SearchID { get; set; }

        public ICommand SearchCommand { get; private set; }

        private void Search(SWearingTreeItem item)
        {
            // Type 2 ignores SearchID. Any type other than 2, 3 or 4 changes nothing, but the
            // whole tree is still walked.
            if (ExecuteType == 2)
            {
                item.IsSelected = false;
            }
            else if (item.ID == SearchID && (ExecuteType == 3 || ExecuteType == 4))
            {
                // The walk does not stop at the first match. With ExecuteType 4 and SearchID 7,
                // every node whose ID is 7 becomes selected and all other nodes keep their state.
                item.IsSelected = ExecuteType == 4;
            }
            foreach (SWearingTreeItem child in item.Children)
            {
                Search(child);
            }
        }
    }

    /// <summary>
    /// 维护件树的结点：维护件（ID为零件ID）或其问题记录
    /// </summary>
    public class SWearingTreeItem : INotifyPropertyChanged
    {
        private bool _isSelected;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get; set; }

        public ulong ID { get; set; }

        public SProblem Problem { get; set; }

        public ObservableCollection<SWearingTreeItem> Children { get; } = new ObservableCollection<SWearingTreeItem>();

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsSelected"));
                }
            }
        }
    }

    /// <summary>
    /// 执行给定动作的命令（树视图模型的SearchCommand）
    /// </summary>
    public class SearchTreeCommand : ICommand
    {
        private readonly System.Action _execute;

        public SearchTreeCommand(System.Action execute)
        {
            _execute = execute;
        }

        /// <summary>
        /// The accessors are empty, so handlers are not kept and CanExecute, which always returns
        /// true, is never queried again.
        /// </summary>
        public event System.EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _execute();
        }
    }
}
