/*
 * Shows a timeline of models shared by users, fetched from the userspace/shares service. It loads
 * more as the list is scrolled to the bottom, and downloads or opens a model when its image is
 * clicked. BindData runs on load and stores the parsed reply in ShareModels; BindMoreData reads
 * that reply to build the next request and then replaces it. A model click checks the extension,
 * then downLoadModelIsExist looks for a local copy of the same size: a match closes the window and
 * hands its path to OpenFileDelegate, otherwise ModelName and ModelType feed the download prompt.
 * A like click toggles the logged-in user's entry in the share's likenames list in memory.
 */
using ElviLio.SViewUser.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using ElviLio.Base.Utils;

namespace ElviLio.SViewUser
{
    public partial class ShareTimelineWindow : Window
    {
        /// <summary>
        /// Last parsed reply. BindMoreData reads its first item's sn and its item count, so
        /// BindData must have filled it before a scroll asks for more.
        /// </summary>
        private UserSharesModel ShareModels = null;  //分享的所有模型对象

        /// <summary>
        /// Filled by downLoadModelIsExist when no matching local copy exists, then passed into the
        /// DownLoadDataModel of the download prompt.
        /// </summary>
        private string ModelType = "";        //模型类型

        private string ModelName = "";        //模型名称

        /// <summary>
        /// Receives the paths of files to open; this window only raises it through OpenFile and
        /// never opens files itself.
        /// </summary>
        public delegate void OpenFileHandler(string[] fileNames);

        public event OpenFileHandler OpenFileDelegate;

        /// <summary>
        /// Receives a download folder that differs from savePath after a finished download.
        /// </summary>
        public delegate void SaveModelPathHandler(string saveModelPath);

        public event SaveModelPathHandler SaveModelPathDelegate;

        /// <summary>
        /// Folder searched for a local copy and shown in the download prompt. It is not updated
        /// here when another folder is picked; the new folder is only reported through
        /// SaveModelPathDelegate.
        /// </summary>
        public string savePath = UserUtility.DownloadDirectory;

        #region 初始化

        /// <summary>
        ///窗口初始化
        /// </summary>
        public ShareTimelineWindow()
        {
            InitializeComponent();
        }

        #endregion 初始化

        #region 顶部操作栏

        /// <summary>
        /// 拖拽移动窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TitleBar_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                // A double click is left out so DragMove only starts on a single left press.
                if (e.ClickCount != 2)
                {
                    DragMove();
                }
            }
        }

        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion 顶部操作栏

        #region 加载数据

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            BindData();
        }

        //数据绑定
        private void BindData()
        {
            // First page: shares of all users, at most 10.
            string paras = string.Format("target_user_id=all&limit=10");
            string hrr = PostData.HttpPost(UserUtility.GetServicePath() + "userspace/shares", paras);
            // With no reply the list stays unbound and ShareModels stays null.
            if (string.IsNullOrEmpty(hrr))
            {
                return;
            }
            UserSharesModel userSharesModel = JSONHelper.ParseFromJson<UserSharesModel>(hrr);
            ShareModels = userSharesModel;
            ObservableCollection<ShareResources> shareResources = new ObservableCollection<ShareResources>(userSharesModel.shareResources);
            imageListBox.ItemsSource = shareResources;
        }

        /// <summary>
        /// 滚动条滚动事件: 加载更多的数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShareScroller_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var scrollView = (ScrollViewer)sender;
            // Fires at the bottom of the list. Requiring VerticalOffset > 0 skips the case where
            // offset and ScrollableHeight are both 0, for example when all items fit without
            // scrolling.
            if (scrollView.VerticalOffset > 0 && (scrollView.VerticalOffset == scrollView.ScrollableHeight))
            {
                BindMoreData();
            }
        }

        //获取更多数据
        private void BindMoreData()
        {
            // Worked example: first item sn "57" with 10 items loaded sends sn_max 58 and limit
            // 20. The list is fetched again from the top, ten items larger, rather than appended.
            // int.Parse throws if sn is not an integer.
            int sn = int.Parse(ShareModels.shareResources[0].sn);
            string snMin = string.Format("{0}", (sn + 1));
            string limit = string.Format("{0}", (ShareModels.shareResources.Count + 10));
            string paras = string.Format("target_user_id=all&limit={0}&sn_max ={1}", limit, snMin);
            string hrr = PostData.HttpPost(UserUtility.GetServicePath() + "userspace/shares", paras);
            if (string.IsNullOrEmpty(hrr))
            {
                return;
            }
            UserSharesModel userSharesModel = JSONHelper.ParseFromJson<UserSharesModel>(hrr);
            // Both the stored reply and the bound source are replaced, so the whole list rebinds
            // to the new, longer result.
            ShareModels = userSharesModel;
            List<ShareResources> shareResources = userSharesModel.shareResources;
            imageListBox.ItemsSource = shareResources;
        }

        //生成模型图片如果加载失败，显示默认图片
        private void ModelImage_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
            (sender as System.Windows.Controls.Image).Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/Image/isloading.jpg", UriKind.RelativeOrAbsolute));
        }

        //头像如果加载失败，显示默认头像
        private void iconImage_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
            (sender as System.Windows.Controls.Image).Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/Image/default_icon_user.png", UriKind.RelativeOrAbsolute));
        }

        #endregion 加载数据

        #region 加载模型

        //单击模型图像，下载模型（如果模型已经存在不下载并显示模型，否则提示下载）
        private void ModelImageButton_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            if (button != null)
            {
                string saveModelPath = ConfigurationManager.AppSettings["saveModelPath"];
                ShareResources cloudModel = button.DataContext as ShareResources;
                string cloudModelName = cloudModel.file_name;
                // The extension keeps its dot ("part.stl" gives ".stl"). The comparisons below are
                // case-sensitive, and a name with no dot makes LastIndexOf return -1, so Substring
                // throws.
                string fileType = cloudModelName.Substring(cloudModelName.LastIndexOf("."));
                if (!fileType.Equals(".svp") && !fileType.Equals(".stl") && !fileType.Equals(".svl") && !fileType.Equals(".obj") && !fileType.Equals(".3ds") && !fileType.Equals(".svlx"))
                {
                    UserUtility.MyMessageBox("不支持此类型模型文件打开，无法下载！");
                    return;
                }
                // True only when the method has already closed this window and opened the local
                // copy; then no prompt is shown.
                bool download = downLoadModelIsExist(savePath, cloudModel);
                if (!download)
                {
                    DownLoadMessageWindow downloadPromptWindow = new DownLoadMessageWindow(new DownLoadDataModel { img = cloudModel.image, name = cloudModel.file_name, shareId = cloudModel.share_id, ModelName = this.ModelName, ModelType = this.ModelType, size = cloudModel.file_size });
                    downloadPromptWindow.Owner = this;
                    downloadPromptWindow.downLoadPathTextBox.Text = savePath;
                    // ShowDialog returns a nullable bool; Value is true only when the prompt was
                    // confirmed.
                    if (downloadPromptWindow.ShowDialog().Value)
                    {
                        // The progress window gets the prompt's data model, which may have been
                        // edited, and exposes the written file as saveModelPath.
                        DownLoadFileProgressWindow downLoadFileProgressWindow = new DownLoadFileProgressWindow(downloadPromptWindow.downLoadDataModel);
                        if (downLoadFileProgressWindow.ShowDialog().Value)
                        {
                            // The window closes and the file opens only if the user accepts the
                            // completion message; the folder check below runs either way.
                            if(UserUtility.MyMessageBoxOK(ControlResource.FindString("DownLoadComplete")))
                            {
                                Close();
                                string[] fileNames = new string[] { downLoadFileProgressWindow.saveModelPath };
                                OpenFile(fileNames);
                            }
                            // Compares the trimmed folder text against savePath and reports a
                            // changed folder.
                            if (!savePath.Equals(downloadPromptWindow.downLoadPathTextBox.Text.Trim()))
                            {
                                SaveModelPath(downloadPromptWindow.downLoadPathTextBox.Text.Trim());
                            }
                        }
                    }
                }
            }
        }

        //判断云模型是否已经下载过，下载过则打开模型
        private bool downLoadModelIsExist(string saveModelPath, ShareResources cloudModel)
        {
            string cloudModelName = cloudModel.file_name;
            // Unlike in ModelImageButton_Click, the extension here has no dot.
            string fileType = cloudModelName.Substring(cloudModelName.LastIndexOf(".") + 1);
            string[] names = cloudModel.name.Split('.');
            // The local name joins the text before the first dot of cloudModel.name with the
            // extension of file_name. For example, name "gear.v2" with file_name "x.stl" gives
            // "gear.stl".
            string localModelName = string.Format("{0}.{1}", names[0], fileType);
            string filePath = string.Format("{0}\\{1}", saveModelPath, localModelName);
            if (System.IO.File.Exists(filePath))
            {
                FileInfo fileInfo = new FileInfo(filePath);
                // Size as megabytes with two decimals, e.g. 3,145,728 bytes gives "3.00M". It must
                // equal sizeStr as text for the copy to count as already downloaded.
                string fileSizeStr = (Convert.ToDouble(fileInfo.Length) / (1024 * 1024)).ToString("F2") + "M";
                if (fileSizeStr.Equals(cloudModel.sizeStr))
                {
                    // The window closes before OpenFile raises the event.
                    Close();
                    string[] fileNames = new string[] { filePath };
                    OpenFile(fileNames);
                    return true;
                }
                else
                {
                    // A copy of a different size is treated like a missing one, so a new download
                    // is prompted.
                    this.ModelType = fileType;
                    this.ModelName = names[0];
                    return false;
                }

            }
            else
            {
                this.ModelType = fileType;
                this.ModelName = names[0];
                return false;
            }
        }

        //打开模型文件
        public void OpenFile(string[] fileNames)
        {
            // Raised only when a handler is attached; otherwise the call does nothing.
            if (OpenFileDelegate != null)
            {
                OpenFileDelegate(fileNames);
            }
        }

        //保存模型路径
        public void SaveModelPath(string saveModelPath)
        {
            if (SaveModelPathDelegate != null)
            {
                SaveModelPathDelegate(saveModelPath);
            }
        }

        #endregion 加载模型

        #region  单击事件（点赞）

        private void likeButton_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            ShareResources share = button.DataContext as ShareResources;
            // A non-empty NickName is taken as logged in; otherwise the click does nothing.
            if (!string.IsNullOrEmpty(LoginUserGlobal.NickName))//已经登录
            {
                bool likeIsExit = false;
                ShareLikeNames ownLike = null;
                // Finds the user's own entry by userId and stops at the first match.
                foreach (ShareLikeNames likeName in share.likenames)
                {
                    if (likeName.userId == LoginUserGlobal.UserId)
                    {
                        likeIsExit = true;
                        ownLike = likeName;
                        break;
                    }
                }
                if (likeIsExit)
                {
                    // Toggle off: the user's entry is removed. likeStr is emptied in both
                    // branches.
                    share.likenames.Remove(ownLike);
                    share.likeStr = ""; 
                }
                else
                { 
                    // Toggle on: the new entry has an empty id and only the user's name and id.
                    ShareLikeNames likeName = new ShareLikeNames();
                    likeName.like_user_name = LoginUserGlobal.NickName;
                    likeName.userId = LoginUserGlobal.UserId;
                    likeName.id = "";
                    share.likenames.Add(likeName);
                    share.likeStr = ""; 
                }
            }
        }

        #endregion  单击事件（点赞）
    }
}
