using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using M3DCLI;

namespace ElviLio.Frame
{
    /// <summary>
    /// 装配树的一个结点：对应一个模型，子结点为其子模型
    /// </summary>
    public class SModelViewModel : INotifyPropertyChanged
    {
        private bool _isSelected;
        private ObservableCollection<SModelViewModel> _children;

        public SModelViewModel(SModel model, SViewFrame sviewFrame)
        {
            Smodel = model;
            SViewFrame = sviewFrame;
            Name = model.GetName();
            SModelID = model.GetID();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public SViewFrame SViewFrame { get; private set; }

        public SModel Smodel { get; private set; }

        public string Name { get; set; }

        public ulong SModelID { get; private set; }

        /// <summary>
        /// 子结点在第一次读取时由子模型生成 (none for a leaf, whose GetChildren is null)
        /// </summary>
        public ObservableCollection<SModelViewModel> Children
        {
            get
            {
                if (_children == null)
                {
                    // OfType skips any entry in GetChildren that is not an SModel.
                    _children = new ObservableCollection<SModelViewModel>(
                        (Smodel.GetChildren() ?? new ArrayList()).OfType<SModel>().Select(child => new SModelViewModel(child, SViewFrame)));
                }
                return _children;
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // PropertyChanged is raised only on a real change, so setting the same value again
                // notifies nobody.
                if (_isSelected != value)
                {
                    _isSelected = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsSelected"));
                }
            }
        }
    }

    /// <summary>
    /// 装配树视图模型：Root为顶层模型；SearchCommand按ExecuteType处理SearchID对应的结点
    /// （2 取消全部选中，3 取消选中该结点，4 选中该结点）
    /// </summary>
    public class AssemblyTreeViewModel
    {
        public AssemblyTreeViewModel(SModel rootModel, SViewFrame sviewFrame)
        {
            Root = new SModelViewModel(rootModel, sviewFrame);
            // The command always searches from the Root captured here, starting from the node
            // given to the constructor.
            SearchCommand = new SearchTreeCommand(() => Search(Root));
        }

        public SModelViewModel Root { get; private set; }

        public uint ExecuteType { get; set; }

        public ulong SearchID { get; set; }

        public ICommand SearchCommand { get; private set; }

        /// <summary>
        /// This visits every node on each call, which forces the lazy Children of the whole tree to
        /// be built. ExecuteType 2 clears every node. 3 and 4 touch only nodes whose SModelID
        /// equals SearchID. Any other value changes nothing.
        /// </summary>
        private void Search(SModelViewModel item)
        {
            if (ExecuteType == 2)
            {
                item.IsSelected = false;
            }
            else if (item.SModelID == SearchID && (ExecuteType == 3 || ExecuteType == 4))
            {
                item.IsSelected = ExecuteType == 4;
            }
            foreach (SModelViewModel child in item.Children)
            {
                Search(child);
            }
        }
    }
}
