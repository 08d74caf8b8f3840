/*
 * Lists shared models from the model hub's share service and grows the list when the user scrolls
 * to its end. BindData requests the first five shares and keeps the parsed reply in ShareModels.
 * BindMoreData reads that stored reply to build a larger request, then replaces both the stored
 * reply and the bound list with the new one. Avatar and model images that fail to load fall back
 * to bundled pictures.
 */
using ElviLio.SViewUser.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace ElviLio.SViewUser
{
    /// <summary>
    /// ShareLists.xaml 的交互逻辑
    /// </summary>
    public partial class ShareLists : UserControl
    {
        /// <summary>
        /// Download folder for this view, taken from UserUtility.DownloadDirectory when the control
        /// is created.
        /// </summary>
        public string savePath = UserUtility.DownloadDirectory;
        /// <summary>
        /// Last parsed reply; BindMoreData reads its first item and its count to shape the next
        /// request.
        /// </summary>
        private UserSharesModel ShareModels;
        private string ModelType;
        private string ModelName;
        public ShareLists()
        {
            InitializeComponent();
        }

        public void BindData()
        {
            // targetuserid=all asks for shares from every user, five at first.
            string param = $"targetuserid=all&limit=5";
            string data = PostData.HttpPost(UserUtility.GetModelhubPath() + "/v5/service/share/list", param);
            if (string.IsNullOrEmpty(data))
            {
                return;
            }
            UserSharesModel model = JSONHelper.ParseFromJson<UserSharesModel>(data);
            ShareModels = model;
            // Bound as an ObservableCollection here; BindMoreData later binds a plain List
            // instead.
            ObservableCollection<ShareResources> list = new ObservableCollection<ShareResources>(model.shareResources);
            imageListBox.ItemsSource = list;
        }
        /// <summary>
        /// 用户头像加载失败
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void iconImage_ImageFailed(object sender, ExceptionRoutedEventArgs e)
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
        /// <summary>
        /// 标题栏鼠标按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TitleBar_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }
        /// <summary>
        /// 模型下载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ModelImageButton_Click(object sender, RoutedEventArgs e)
        {

        }
        /// <summary>
        /// 分页更新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShareScroller_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            ScrollViewer scrollViewer = (ScrollViewer)sender;
            // Same bottom-of-scroll test as the cloud library: the offset must be above 0 and
            // equal to ScrollableHeight.
            if (scrollViewer.VerticalOffset > 0 && scrollViewer.VerticalOffset == scrollViewer.ScrollableHeight)
            {
                BindMoreData();
            }
        }

        private void BindMoreData()
        {
            // Needs BindData to have loaded at least one share, since it parses the first item's
            // sn as an integer.
            int snMax = int.Parse(ShareModels.shareResources[0].sn);
            string snMaxStr = string.Format("{0}", snMax + 1);
            // Asks for everything shown so far plus five. With 5 shares and a first sn of 120,
            // limit becomes 10 and sn_max becomes 121.
            string limitStr = string.Format("{0}", ShareModels.shareResources.Count + 5);
            string param = string.Format("targetuserid=all&limit={0}&sn_max ={1}", limitStr, snMaxStr);
            string data = PostData.HttpPost(UserUtility.GetModelhubPath() + "/v5/service/share/list", param);
            if (string.IsNullOrEmpty(data))
            {
                return;
            }
            UserSharesModel model = JSONHelper.ParseFromJson<UserSharesModel>(data);
            ShareModels = model;
            List<ShareResources> list = model.shareResources;
            // The whole list is replaced rather than appended to.
            imageListBox.ItemsSource = list;
        }
    }
}
