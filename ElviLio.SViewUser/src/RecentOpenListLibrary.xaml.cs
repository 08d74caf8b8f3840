/*
 * Shows the recently opened models from the RecentOpenManager singleton in one of two views: a
 * grid list box and a list view. isGridStatus picks which view is visible and which one the open,
 * delete, download and search actions take their selection from. InitializeData binds only the
 * list box; the list view is filled the first time the user switches to it. Each change ends in
 * RefreshUI, which shows the active view or the no-data text. The list view has a right-click menu
 * for renaming, deleting and opening, rebuilt on each right-click while an item is selected.
 */
using ElviLio.SViewUser.Resources;
using ElviLio.SViewUser.Utils;
using ElviLio.SViewUser.UserWindow;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using ElviLio.Base.Utils;

namespace ElviLio.SViewUser
{
    public partial class RecentOpenListLibrary : UserControl
    {
        //是否已经加载
        public bool IsLoad = false;
        private UserMainWindow mainWindow;
        /// <summary>
        /// True means the list box (grid) is active; false means the list view. Every handler that
        /// reads a selection branches on it.
        /// </summary>
        private bool isGridStatus = true;
        public ContextMenu cm;
        private string modelDirPath = AppDomain.CurrentDomain.BaseDirectory + "\\samples\\";
        public ShareWindow _shareWindow;

        public void SetMainWindow(UserMainWindow window)
        {
            mainWindow = window;
        }

        public RecentOpenListLibrary()
        {
            InitializeComponent();
            // The control starts in grid mode, so the toggle button's label is set to match the
            // initial isGridStatus.
            this.btnSwith.Content = ControlResource.FindString("GridDisplay");
        }

        public void InitializeData()
        {
            // Only the list box is bound here; listView stays empty until SwitchListStyle_Click
            // fills it.
            this.listbox.ItemsSource = RecentOpenManager.GetRecentOpenManager().GetData();
            RefreshUI();
            IsLoad = true;
        }

        private void listbox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Opens the selection of the active view. newName gets the item's Name before OpenFile
            // receives the one-element path array. The selected item must be an OpendedModelInfo,
            // or the as cast yields null and reading LocalPath throws.
            if (isGridStatus)
            {
                if (this.listbox != null && this.listbox.SelectedItem != null)
                {
                    //这个只是给用户库看
                    OpendedModelInfo SelectModel = this.listbox.SelectedItem as OpendedModelInfo;
                    string[] modelFileNames = new string[1] { SelectModel.LocalPath };
                    mainWindow.newName = SelectModel.Name;
                    mainWindow.OpenFile(modelFileNames);
                    RefreshUI();
                }
            }
            else
            {
                if (this.listView != null && this.listView.SelectedItem != null)
                {
                    //这个只是给用户库看
                    OpendedModelInfo SelectModel = this.listView.SelectedItem as OpendedModelInfo;
                    string[] modelFileNames = new string[1] { SelectModel.LocalPath };
                    mainWindow.newName = SelectModel.Name;
                    mainWindow.OpenFile(modelFileNames);
                    RefreshUI();
                }
            }
        }

        private void ButtonOpen_Click(object sender, RoutedEventArgs e)
        {
            if (isGridStatus)
            {
                if (this.listbox != null && this.listbox.SelectedItem != null)
                {
                    //这个只是给用户库看
                    OpendedModelInfo SelectModel = this.listbox.SelectedItem as OpendedModelInfo;
                    string[] modelFileNames = new string[1] { SelectModel.LocalPath };
                    mainWindow.newName = SelectModel.Name;
                    mainWindow.OpenFile(modelFileNames);
                    RefreshUI();
                }
            }
            else
            {
                if (this.listView != null && this.listView.SelectedItem != null)
                {
                    //这个只是给用户库看
                    OpendedModelInfo SelectModel = this.listView.SelectedItem as OpendedModelInfo;
                    string[] modelFileNames = new string[1] { SelectModel.LocalPath };
                    mainWindow.newName = SelectModel.Name;
                    mainWindow.OpenFile(modelFileNames);
                    RefreshUI();
                }
            }
        }

        private void ButtonDelete_Click(object sender, RoutedEventArgs e)
        {
            if (isGridStatus)
            {
                if (this.listbox != null && this.listbox.SelectedItem != null)
                {
                    //这个只是给用户库看
                    OpendedModelInfo SelectModel = this.listbox.SelectedItem as OpendedModelInfo;

                    // Deletes through the manager and then only refreshes; RefreshUI re-reads the
                    // currently bound collection rather than fetching new data.
                    RecentOpenManager.GetRecentOpenManager().Delete(SelectModel);
                    RefreshUI();
                }
            }
            else
            {
                if (this.listView != null && this.listView.SelectedItem != null)
                {
                    //这个只是给用户库看
                    OpendedModelInfo SelectModel = this.listView.SelectedItem as OpendedModelInfo;

                    RecentOpenManager.GetRecentOpenManager().Delete(SelectModel);
                    RefreshUI();
                }
            }
        }

        void ButtonClear_Click(object sender, RoutedEventArgs e)
        {
            // The whole history is cleared only after the user confirms with OK; Cancel leaves it
            // intact.
            var result = MessageBox.Show(ControlResource.FindString("ConfirmClear"), ControlResource.FindString("InsertMessageBoxTips"), MessageBoxButton.OKCancel);

            if (System.Windows.MessageBoxResult.OK == result)
            {
                RecentOpenManager.GetRecentOpenManager().Clear();

                RefreshUI();
            }
        }

        void ButtonSearch_Click(object sender, RoutedEventArgs e)
        {
            string key = this.txtSearchKey.Text;

            // An empty key restores the full list. A non-empty key rebinds only the active view to
            // the name search result, so the other view keeps what it showed before.
            if (!string.IsNullOrEmpty(key))
            {
                if (isGridStatus)
                {
                    this.listbox.ItemsSource = RecentOpenManager.GetRecentOpenManager().GetDataByName(key);
                }
                else
                {
                    this.listView.ItemsSource = RecentOpenManager.GetRecentOpenManager().GetDataByName(key);
                }
                RefreshUI();
            }
            else
            {
                ReloadData();
            }
        }

        /// <summary>
        /// Rebinds only the active view to the full data; the inactive view keeps its current
        /// source.
        /// </summary>
        public void ReloadData()
        {
            if (isGridStatus)
            {
                this.listbox.ItemsSource = RecentOpenManager.GetRecentOpenManager().GetData();
            }
            else
            {
                this.listView.ItemsSource = RecentOpenManager.GetRecentOpenManager().GetData();
            }
            RefreshUI();
        }

        public void RefreshUI()
        {
            // The no-data text appears only when both views are empty. Example: in list mode, a
            // search with no match leaves listView with 0 items, but if the list box still holds
            // rows the empty list view is shown instead of the text.
            if (this.listbox.Items.Count == 0 && this.listView.Items.Count==0)
            {
                this.txtNoData.Visibility = System.Windows.Visibility.Visible;
                this.listbox.Visibility = System.Windows.Visibility.Collapsed;
                this.listView.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                this.txtNoData.Visibility = System.Windows.Visibility.Collapsed;
                if (isGridStatus)
                {
                    this.listbox.Visibility = System.Windows.Visibility.Visible;
                    this.listView.Visibility = System.Windows.Visibility.Collapsed;
                    // Items.Refresh makes the view re-read its bound collection, so renames and
                    // deletions made on that collection are shown without rebinding.
                    this.listbox.Items.Refresh();
                }
                else
                {
                    this.listView.Visibility = System.Windows.Visibility.Visible;
                    this.listbox.Visibility = System.Windows.Visibility.Collapsed;
                    this.listView.Items.Refresh();
                }
            }
        }

        void preImage_ImageFailed(object sender, System.Windows.ExceptionRoutedEventArgs e)
        {
            (sender as Image).Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/Image/image.jpg", UriKind.RelativeOrAbsolute));
        }

        void SwitchListStyle_Click(object sender, RoutedEventArgs e)
        {
            // The mode is flipped first, and the button icon and label then describe the new mode.
            isGridStatus = !isGridStatus;
            if (isGridStatus)
            {
                btnSwith.Icon = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/SViewUser;Component/Image/gridlist.png", UriKind.RelativeOrAbsolute));
                btnSwith.Content = ControlResource.FindString("GridDisplay");
            }
            else
            {
                btnSwith.Icon = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/SViewUser;Component/Image/linelst.png", UriKind.RelativeOrAbsolute));
                btnSwith.Content = ControlResource.FindString("ListDisplay");
                // The list view is bound to the full data only when it has no items, so on later
                // switches it keeps its existing source, including a non-empty search result.
                if (listView.Items.Count == 0)
                {
                    listView.ItemsSource = RecentOpenManager.GetRecentOpenManager().GetData();
                }
            }
            RefreshUI();
        }

        void ReNameMenuMenu_Click(object sender, RoutedEventArgs e)
        {
            TextViewWindow dlg = new TextViewWindow();
            dlg.ShowDialog();
            // Only the list view's selection is renamed, by writing the dialog text to the item's
            // name field; cancelling the dialog changes nothing.
            if (dlg.DialogResult == true)
            {
                if (this.listView != null && this.listView.SelectedItem != null)
                {
                    //这个只是给用户库看
                    (listView.SelectedItem as OpendedModelInfo).name = dlg.contentText.Text;
                    RefreshUI();
                }
            }
        }

        void DeleteMenu_Click(object sender, RoutedEventArgs e)
        {
            if (isGridStatus)
            {
                if (this.listbox != null && this.listbox.SelectedItem != null)
                {
                    //这个只是给用户库看
                    OpendedModelInfo SelectModel = this.listbox.SelectedItem as OpendedModelInfo;

                    RecentOpenManager.GetRecentOpenManager().Delete(SelectModel);
                    RefreshUI();
                }
            }
            else
            {
                if (this.listView != null && this.listView.SelectedItem != null)
                {
                    //这个只是给用户库看
                    OpendedModelInfo SelectModel = this.listView.SelectedItem as OpendedModelInfo;

                    RecentOpenManager.GetRecentOpenManager().Delete(SelectModel);
                    RefreshUI();
                }
            }
        }

        void DownloadMenu_Click(object sender, RoutedEventArgs e)
        {
            if (isGridStatus)
            {
                if (this.listbox != null && this.listbox.SelectedItem != null)
                {
                    //这个只是给用户库看
                    OpendedModelInfo SelectModel = this.listbox.SelectedItem as OpendedModelInfo;

                    // Opens the selected file the same way as a double-click, but without setting
                    // newName.
                    string[] modelFileNames = new string[1] { SelectModel.LocalPath };
                    mainWindow.OpenFile(modelFileNames);
                    RefreshUI();
                }
            }
            else
            {
                if (this.listView != null && this.listView.SelectedItem != null)
                {
                    //这个只是给用户库看
                    OpendedModelInfo SelectModel = this.listView.SelectedItem as OpendedModelInfo;

                    string[] modelFileNames = new string[1] { SelectModel.LocalPath };
                    mainWindow.OpenFile(modelFileNames);
                    RefreshUI();
                }
            }
        }

        void ShareMenu_Click(object sender, RoutedEventArgs e)
        {
            _shareWindow = new ShareWindow();
            // Owning the dialog ties it to the containing window, and ShowDialog blocks until the
            // share window closes.
            _shareWindow.Owner = Window.GetWindow(this);
            _shareWindow.ShowDialog();
        }

        #region 实现右击菜单

        public void CreateUnSelelctedShapesContextMenu()
        {
            // The previous menu is dropped first, so each call builds a fresh ContextMenu
            // instance.
            this.ContextMenu = null;

            //构建右键菜单
            cm = new ContextMenu();
            MenuItem Rename_MenuItem = new MenuItem();
            Rename_MenuItem.Header = "重命名";
            Rename_MenuItem.Icon = new Image { Source = new BitmapImage(new Uri(@"/SViewUser;component/Image/rename.png", UriKind.Relative)) };
            Rename_MenuItem.Click += ReNameMenuMenu_Click;
            cm.Items.Add(Rename_MenuItem);

            MenuItem Delete_MenuItem = new MenuItem();
            Delete_MenuItem.Header = "删除";
            Delete_MenuItem.Icon = new Image { Source = new BitmapImage(new Uri(@"/SViewUser;component/Image/deleteFile.png", UriKind.Relative)) };
            Delete_MenuItem.Click += DeleteMenu_Click;
            cm.Items.Add(Delete_MenuItem);

            // The menu is attached before the Download item is added; because it is the same
            // instance, Download still appears, giving three items.
            this.ContextMenu = cm;

            MenuItem Download_MenuItem = new MenuItem();
            Download_MenuItem.Header = "下载";
            Download_MenuItem.Icon = new Image { Source = new BitmapImage(new Uri(@"/SViewUser;component/Image/downloadFile.png", UriKind.Relative)) };
            Download_MenuItem.Click += DownloadMenu_Click;
            cm.Items.Add(Download_MenuItem);
        }

        void listbox_MouseRightDownClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Whenever this fires on the list box, the menu is detached and emptied, so the grid
            // view shows no context menu.
            if (cm != null && cm.Items.Count > 0)
            {
                this.ContextMenu = null;
                cm.Items.Clear();
            }
        }

        void listView_MouseRightDownClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Only the right button acts. With a selected item a fresh menu is built; otherwise
            // the menu is detached and emptied so nothing pops up.
            if (e.ChangedButton == System.Windows.Input.MouseButton.Right)
            {
                if (listView != null && listView.SelectedItem != null)
                {
                    CreateUnSelelctedShapesContextMenu();
                }
                else
                {
                    this.ContextMenu = null;
                    if (cm != null && cm.Items.Count > 0)
                    {
                        cm.Items.Clear();
                    }
                }
            }
            else
            {
                return;
            }
        }

        private void AllSelectedClick(object sender, RoutedEventArgs e)
        {

        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox thisCheckBox = (CheckBox)sender;
            // The loop unchecks the clicked box once per list view item, so the box cannot stay
            // checked while the list view has any items; with no items it keeps the state from the
            // click.
            for (int index = 0; index < this.listView.Items.Count; index++)
            {
                thisCheckBox.IsChecked = false;
            }
        }

        #endregion

    }
}
