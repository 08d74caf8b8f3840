/*
 * Selection listener that resets an attached wearing tree view model when its selector is cleared,
 * by setting ExecuteType 2 and SearchID 0 and running its SearchCommand. It also holds the main
 * frame and a tree view that are assigned from outside.
 */
using ElviLio.Base;
using ElviLio.Base.Utils;

namespace ElviLio.Frame
{
    class SWearingPartListener : ElviLio.Base.Selector.Listener
    {
        private SWearingTreeViewModel _swearingPartViewModel;
        public SWearingPartListener(SViewFrame sViewFrame)
        {
            mainwin = sViewFrame;
            if (null == mainwin)
            {
                return;
            }
        }

        /// <summary>
        /// Set by the constructor and may be null, since the null check there only returns early.
        /// </summary>
        public SViewFrame mainwin { get; set; }

        public override void OnClear(ElviLio.Base.Selector selector)
        {
            // Without an attached view model, clearing the selector does nothing here.
            if (_swearingPartViewModel != null)
            {
                _swearingPartViewModel.ExecuteType = 2;
                _swearingPartViewModel.SearchID = 0;
                _swearingPartViewModel.SearchCommand.Execute(null);
            }
        }

        public SWearingTreeViewModel swearingTreeViewModel
        {
            get { return _swearingPartViewModel; }
            set { _swearingPartViewModel = value; }
        }

        private System.Windows.Controls.TreeView treeview;
        public System.Windows.Controls.TreeView Treeview
        {
            get
            {
                return treeview;
            }
            set
            {
                treeview = value;
            }
        }
    }
}
