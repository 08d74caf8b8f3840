/*
 * Builds the bindable item list for the folder browser on a BackgroundWorker that the constructor
 * starts. The list gets a desktop entry, a computer entry with no path, and then one entry per
 * folder directly on the desktop. Every add goes through InvokeAdd, so the collection changes on
 * the UI thread while the worker runs on another thread. UserSelectedItem always reads null and
 * ignores writes.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using ElviLio.Frame.Models;
using ElviLio.Frame.Helpers;
using System.Windows;

namespace ElviLio.Frame.ViewModels
{
    /// <summary>
    /// 资源控件viewModel，主要逻辑代码为预览模型数据实时从数据源更新
    /// </summary>
    class MetroFolderBrowserControlViewModel:ViewModelBase
    {
        private ObservableCollection<MetroFolderBrowserControlModel> fileBrowserModels;
        /// <summary>
        /// 加载初始化的数据
        /// </summary>
        private BackgroundWorker LoadInitItemsBgWorker;

        /// <summary>
        /// 预览控件模型集合
        /// </summary>
        public ObservableCollection<MetroFolderBrowserControlModel> MetroFolderBrowserControlModels
        {
            get { return this.fileBrowserModels; }
            set
            {
                this.fileBrowserModels = value;
                // Raises change notification only when the whole collection is replaced; single
                // adds rely on ObservableCollection's own events.
                this.RaisePropertyChanged("MetroFolderBrowserControlModels");
            }
        }

        /// <summary>
        /// 资源管理控件
        /// </summary>
        public Views.MetroFolderBrowserControl View { get; set; }
        /// <summary>
        /// 预览控件选择项
        /// </summary>
        public MetroFolderBrowserControlModel UserSelectedItem
        {
            // Always returns null, and the setter discards the value, so a binding to this
            // property never holds a selection.
            get { return null; }
            set
            {
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public MetroFolderBrowserControlViewModel()
        {
            // The collection must exist before the worker starts, because DoWork adds to it
            // straight away.
            MetroFolderBrowserControlModels = new ObservableCollection<MetroFolderBrowserControlModel>();
            //加载初始化数据
            LoadInitItemsBgWorker = new BackgroundWorker();
            LoadInitItemsBgWorker.DoWork += new DoWorkEventHandler(LoadInitItemsBgWorker_DoWork);
            // RunWorkerAsync returns at once; no RunWorkerCompleted handler is attached, so an
            // error thrown in DoWork is held in the worker's completion result rather than raised
            // here.
            LoadInitItemsBgWorker.RunWorkerAsync();
        }

        /// <summary>
        /// 加载初始数据
        /// </summary>
        private void LoadInitItemsBgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            //创建桌面项
            MetroFolderBrowserControlModel desktopItem = new MetroFolderBrowserControlModel();
            desktopItem.FileName = "桌面";
            // The desktop entry carries the real desktop folder path, so it can be chosen as a
            // save location.
            desktopItem.FullName = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            desktopItem.Type = MetroFolderBrowserControlModelType.Desktop;
            //更新
            MetroFolderBrowserControlModels.InvokeAdd(desktopItem);

            //创建计算机项
            MetroFolderBrowserControlModel computerItem = new MetroFolderBrowserControlModel();
            computerItem.FileName = "计算机";
            // The computer entry has no path, so when it is selected the window's SelectedPath
            // returns null and Confirm asks the user to choose a folder.
            computerItem.FullName = null;
            computerItem.Type = MetroFolderBrowserControlModelType.Computer;
            MetroFolderBrowserControlModels.InvokeAdd(computerItem);

            //获取桌面的子item并添加至列表中
            var childrenItems = ExplorerHelper.GetDirectoryChildrenItems(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), 
                true, false, true);
            // Entries appear in the order desktop, computer, then desktop folders in the order
            // they are listed.
            foreach (var item in childrenItems)
            {
                MetroFolderBrowserControlModel tempModel = new MetroFolderBrowserControlModel();
                tempModel.FileName = item.Name;
                tempModel.FullName = item.FullName;
                tempModel.Type = MetroFolderBrowserControlModelType.Directory;
                MetroFolderBrowserControlModels.InvokeAdd(tempModel);
            }
        }
    }
}
