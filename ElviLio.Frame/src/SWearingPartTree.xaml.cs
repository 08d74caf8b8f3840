using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ElviLio.Frame.HotSpot;
using M3DCLI;

namespace ElviLio.Frame
{
    /// <summary>
    /// 维护件界面：当前显示的问题卡片（框架关闭时移除）
    /// </summary>
    public static class SWearingPartUI
    {
        /// <summary>
        /// One card is shared by every tree. It is created on the first problem selection and added
        /// to gridLeftTree only once.
        /// </summary>
        public static ProblemInfo problemInfo = null;
    }

    /// <summary>
    /// 维护件树：维护件及其问题记录；选中问题记录时在左侧显示问题卡片
    /// </summary>
    public partial class SWearingPartTree : UserControl
    {
        private SViewFrame _sViewFrame;
        private SWearingTreeViewModel _viewModel;

        public SWearingPartTree()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 维护件树尚未加载时才需要解析维护件数据
        /// </summary>
        public bool NeedReadData()
        {
            return _viewModel == null;
        }

        public void LoadSWearingPartList(SViewFrame sViewFrame, SModel topModel)
        {
            _sViewFrame = sViewFrame;
            // Each call builds a new view model that replaces the current tree. After that,
            // NeedReadData returns false.
            _viewModel = new SWearingTreeViewModel();
            foreach (SWearingPart part in sViewFrame.WearingManual.GetSWearingPartList())
            {
                // Part nodes carry no Problem, so selecting one shows no card. IDs are cast to
                // ulong so they compare with SearchID.
                SWearingTreeItem item = new SWearingTreeItem { Name = part.GetName(), ID = (ulong)part.GetPartID() };
                foreach (SProblem problem in part.GetProblemList())
                {
                    item.Children.Add(new SWearingTreeItem { Name = problem.GetName(), ID = (ulong)problem.GetID(), Problem = problem });
                }
                _viewModel.Items.Add(item);
            }
            DataContext = _viewModel;
        }

        private void treeViewWearingPart_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            SProblem problem = (e.NewValue as SWearingTreeItem)?.Problem;
            // Selecting a part node, or any node before LoadSWearingPartList has run, leaves the
            // current card as it is.
            if (problem == null || _sViewFrame == null)
            {
                return;
            }
            if (SWearingPartUI.problemInfo == null)
            {
                SWearingPartUI.problemInfo = new ProblemInfo();
                _sViewFrame.gridLeftTree.Children.Add(SWearingPartUI.problemInfo);
            }
            ProblemInfo info = SWearingPartUI.problemInfo;
            // The card's text is reset only when GetIsInitData returns true for this code and
            // name.
            if (info.GetIsInitData(problem.GetCode(), problem.GetName()))
            {
                info.SetInitInfo(problem.GetCode(), problem.GetName(), problem.GetReason(), problem.GetInvestigate(), problem.GetSolve());
                info.SetProblemInfo();
            }
        }
    }
}
