/*
 * Shows a paged list of cloud models from the model hub and lets the user download one.
 * InitializeData posts the page number and page size to the models service and binds the parsed
 * list. ShareScroller_ScrollChanged fetches the next page when the view reaches the bottom and
 * appends it to that same list, so it relies on InitializeData having bound a List. A double-click
 * asks for confirmation and runs the download dialogs. It can then open the file in the main
 * window and save a newly chosen download folder.
 */
using ElviLio.SViewUser.Utils;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using ElviLio.Base.Utils;

namespace ElviLio.SViewUser
{
    /// <summary>
    /// CloudModelLibrary.xaml 的交互逻辑
    /// </summary>
    public partial class CloudModelLibrary : UserControl
    {
        /// <summary>
        /// Default folder shown in the download dialog; a different folder chosen there is passed
        /// to the main window and is not written back to this field.
        /// </summary>
        public string savePath = UserUtility.CloundModelDir;
        int pageSize = 12;
        /// <summary>
        /// One-based page number; each bottom-of-scroll fetch advances it before requesting, so the
        /// first scroll asks for page 2.
        /// </summary>
        int page = 1;
        /// <summary>
        /// Set only after a non-empty response is parsed and bound, so callers can tell whether the
        /// first page loaded.
        /// </summary>
        public bool IsLoad;
        /// <summary>
        /// Needed before any download: it owns the dialog, opens the downloaded file and saves the
        /// chosen folder.
        /// </summary>
        UserMainWindow mainWindow;
        int Total;
        public void SetMainWindow(UserMainWindow window)
        {
            mainWindow = window;
        }
        public CloudModelLibrary()
        {
            InitializeComponent();
        }

        public void InitializeData()
        {
            // With the defaults this sends pagenum=1&pageRecorders=12.
            string param = $"pagenum={page}&pageRecorders={pageSize}";
            string data = PostData.HttpPost(UserUtility.GetModelhubPath() + "/service/models", param);
            // An empty reply leaves the list and IsLoad untouched.
            if (string.IsNullOrEmpty(data))
            {
                return;
            }
            List<WebModelInfo> webModelInfos = JSONHelper.ParseFromJson<List<WebModelInfo>>(data);
            listbox.ItemsSource = webModelInfos;
            IsLoad = true;
        }

        #region 请求其他资源
        private void listbox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ListBox listbox = sender as ListBox;
            if (listbox == null || listbox.SelectedItem == null)
            {
                return;
            }
            WebModelInfo info = listbox.SelectedItem as WebModelInfo;
            if (MessageBox.Show($"需要下载模型 {info.Name} 吗?", "模型下载", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                RequestData(info);
            }
        }

        private void RequestData(WebModelInfo model)
        {
            // The dialog is seeded from the model: its id, its name, and svlfilepathX as the file
            // to fetch.
            DownLoadMessageWindow downLoadMessageWindow = new DownLoadMessageWindow(new DownLoadDataModel() { img = "", name = model.name, user_file_id = model.id, size = "1000", ModelName = model.name, downLoadType = "1", file = model.svlfilepathX });
            downLoadMessageWindow.Owner = mainWindow;
            downLoadMessageWindow.downLoadPathTextBox.Text = savePath;
            // The progress window runs only if the user confirms the first dialog, and its result
            // decides whether the open-file prompt appears.
            if (downLoadMessageWindow.ShowDialog().Value)
            {
                DownLoadFileProgressWindow downLoadFileProgressWindow = new DownLoadFileProgressWindow(downLoadMessageWindow.downLoadDataModel);
                if (downLoadFileProgressWindow.ShowDialog().Value)
                {
                    string tipText = ControlResource.FindString("DownLoadComplete");
                    if (MessageBox.Show("下载完成,是否打开模型?", "提示", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        string[] filePaths = new string[1];
                        // OpenFile takes an array, so the single downloaded path is wrapped in a
                        // one-element array.
                        filePaths[0] = downLoadFileProgressWindow.saveModelPath;
                        mainWindow.OpenFile(filePaths);
                    }
                    // Compares against the trimmed text, so surrounding spaces alone don't count
                    // as a new folder.
                    if (!savePath.Equals(downLoadMessageWindow.downLoadPathTextBox.Text.Trim()))
                    {
                        mainWindow.SaveModelPath(downLoadMessageWindow.downLoadPathTextBox.Text.Trim());
                    }
                }
            }
        }
        /// <summary>
        /// 分页更新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShareScroller_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            ScrollViewer scrollViewer = (ScrollViewer)sender;
            // VerticalOffset > 0 skips the case where the list can't scroll, in which offset and
            // scrollable height are both 0. Otherwise the check fires once the view reaches the
            // very end.
            if (scrollViewer.VerticalOffset > 0 && scrollViewer.VerticalOffset == scrollViewer.ScrollableHeight)
            {
                page++;
                string param = $"pagenum={page}&pageRecorders={pageSize}";
                string result = PostData.HttpPost(UserUtility.GetModelhubPath() + "/service/models", param);
                if (string.IsNullOrEmpty(result))
                {
                    return;
                }
                List<WebModelInfo> webModelInfos = JSONHelper.ParseFromJson<List<WebModelInfo>>(result);
                //更新数据
                foreach (var item in webModelInfos)
                {
                    ((List<WebModelInfo>)listbox.ItemsSource).Add(item);

                }
                // A plain List raises no change notices, so the ListBox is told to re-read its
                // items.
                listbox.Items.Refresh();
            }
        }
        /// <summary>
        /// 用户头像加载失败
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserImage_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
            //设置用户头像为默认头像
            ((Image)sender).Source = new BitmapImage(new Uri(@"pack://application:,,,/SViewFrame;Component/Image/default_icon_user.png", UriKind.RelativeOrAbsolute));
        }
        /// <summary>
        /// 模型图片加载失败
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ModelImage_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
            //设置模型图片为默认图片
            ((Image)sender).Source = new BitmapImage(new Uri(@"pack://application:,,,/SViewFrame;Component/Image/isloading.jpg", UriKind.RelativeOrAbsolute));
        }
        #endregion
        #region 搜索框
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {

        }
        #endregion
    }
}
