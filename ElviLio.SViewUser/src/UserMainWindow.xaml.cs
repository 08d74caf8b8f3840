/*
 * Drives the signed-in user's home window. It is a tabbed shell whose cloud tabs (space,
 * conversions, shares, favourites, model library, latest shares, projects) are web views. Each
 * view is created the first time its tab is selected while the machine reports a connection, then
 * stored in the static dic by string key and reused. Every view sends its callbacks to shared
 * handlers here: load start and load end toggle the matching loading overlay, open and download
 * requests hide the window and go on as plugin commands, and a user-info request refreshes the
 * storage quota display. The constructor fixes the language code used in every page URL, creates
 * dic before the first tab selection can reach it, fills the user panel from LoginUserGlobal or
 * saved settings, and hooks up the recent-open list. Closing a visible window only hides it;
 * logout and user switching set isChangeUser around Close so the result handler learns which case
 * applies.
 */
using ElviLio.Base;
using ElviLio.PluginBase;
using ElviLio.SViewUser.UserWindow.WebView;
using ElviLio.SViewUser.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ElviLio.Base.Utils;
namespace ElviLio.SViewUser
{
    /// <summary>
    /// UserMainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class UserMainWindow : Window
    {
        /// <summary>
        /// Holds the latest upload dialog; UpLoadFileToMineSpace replaces it on each click and
        /// shows it modally.
        /// </summary>
        public UpLoadModelWindow upLoadWindow;//打开上传模型窗体
        /// <summary>
        /// Called with this window and a flag: Window_Closing passes isChangeUser and OnClosed
        /// passes false; both skip the call when it is null.
        /// </summary>
        public PassResultHandlerUser _resultHandler;//签名回调代理
        #region 右侧界面显示
        //我的云空间
        private InterfaceWebView mySpaceWeb;
        //模型转换
        private InterfaceWebView myConvertWeb;
        //模型库
        private InterfaceWebView myModelsWeb;
        //最新分享
        private InterfaceWebView newSharesWeb;
        //我的项目
        private InterfaceWebView myItemsWeb;
        //我的收藏
        private InterfaceWebView myCollectWeb;
        //我的分享
        private InterfaceWebView myShareWeb;
        //我的创新
        private InterfaceWebView myInnovativeWeb;
        #endregion

        #region 私有字段

        /// <summary>
        /// leftSize and topSize are recomputed on resize, on maximize and when the project tab is
        /// shown online, each place with its own offsets.
        /// </summary>
        private double leftSize = 0;
        private double topSize = 0;

        /// <summary>
        /// Two hover flags for the account pop-up: it stays shown while the pointer is over the
        /// user title panel or over the detail panel itself, and collapses only once both flags are
        /// false.
        /// </summary>
        private bool isOnTitle = false;
        private bool isOnDetail = false;

        /// <summary>
        /// Static map from a view key to the web view built for it; the keys added in this window
        /// are MySpace, MyConvert, MyShare, MyCollect, MyModels, NewShares and MyItems. A present
        /// key tells the tab handlers the view already exists, and the load handlers use it to find
        /// which view raised an event. The constructor replaces the map, so each new window starts
        /// with no views.
        /// </summary>
        public static Dictionary<string, InterfaceWebView> dic;

        /// <summary>
        /// SView主控件
        /// </summary>
        private SViewControl _sviewControl;
        /// <summary>
        /// Read by Window_Closing during Close; logout and user switch set it true right before
        /// Close and reset it right after, so only those closes report true.
        /// </summary>
        private bool isChangeUser = false; //是否切换账户
        #endregion

        #region 构造函数和初始化
        /// <summary>
        /// Imports the wininet connectivity check that IsOnLine uses before any web view is created
        /// or reloaded.
        /// </summary>
        [DllImport("wininet.dll")]
        extern static bool InternetGetConnectedState(out int connectionDescription, int reservedValue);

        //检测本机是否联网
        public static bool IsOnLine()
        {
            // Any failure of the native call, such as the library not being found, is reported as
            // offline instead of being thrown.
            try
            {
                int connectionDescripion = 0;
                // Only the boolean result is used; the connection flags written to
                // connectionDescripion are discarded.
                return InternetGetConnectedState(out connectionDescripion, 0);
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Language code inserted as placeholder 1 of every page URL built in this window.
        /// </summary>
        string langName = "";
        /// <summary>
        /// Sent by OpenFile to the OpenFile command under the RecentlyOpenName key.
        /// </summary>
        public string newName = "";
        public UserMainWindow(SViewControl sviewControl)
        {
            _sviewControl = sviewControl;
            // The culture name read here survives only when strLanguage is negative, because 0
            // maps to a fixed code in the next statement; values above 4 leave langName at its
            // initial value.
            if (SViewParameters.strLanguage <= 0)
            {
                langName = Thread.CurrentThread.CurrentCulture.Name;
            }
            // Maps strLanguage 0 to 4 onto fixed codes, for example 1 gives "en_US" and 3 gives
            // "ko_KR"; any other value keeps whatever langName already holds.
            langName = SViewParameters.strLanguage == 0 ? "zh_CN" : SViewParameters.strLanguage == 1 ? "en_US" 
                : SViewParameters.strLanguage == 2 ? "de_DE" : SViewParameters.strLanguage == 3 ? "ko_KR" : SViewParameters.strLanguage == 4 ? "ja_JP": langName;

            this.InitializeComponent();
            this.SizeChanged += new SizeChangedEventHandler(MainWindow_Resize);
            // dic must exist before the SelectedIndex assignment below, because that assignment
            // can raise MineTableControl_SelectionChanged, which reads and writes dic.
            dic = new Dictionary<string, InterfaceWebView>();
            recentOpenList.SetMainWindow(this);
            // Opens the window on index 1, the cloud space tab; if this changes the index, the
            // selection handler creates and loads that web view during construction.
            this.MineTableControl.SelectedIndex = 1;
            try
            {
                //企业版隐藏分享、项目、发现等入口
                if (UrlHelper.CurType == ProductType.HybirdWebEmbedEnterprise)
                {
                    this.tabMineShare.Visibility = Visibility.Collapsed;
                    this.TopTabProject.Visibility = Visibility.Collapsed;
                    this.FindTabItem.Visibility = Visibility.Collapsed;
                    this.VipButton.Visibility = Visibility.Collapsed;
                    this.InnovativeTabProject.Visibility = Visibility.Collapsed;
                    // With the share, project, discovery, VIP, innovation and exit entries hidden,
                    // the user panel is shrunk to fixed heights that fit what is left.
                    this.UserStackPanel.Height = 108;
                    this.UserDockPanel.Height = 24;
                    this.btnExit.Visibility = Visibility.Collapsed;
                }
                // Any exception from the enterprise layout or from SetUserInfo is swallowed so the
                // window still opens; SetUserInfo also has its own catch.
                SetUserInfo();
            }
            catch (Exception)
            {
            }

            // Both panels share the isOnTitle and isOnDetail flags, so the detail pop-up stays
            // open while the pointer is over either of them.
            this.panelUserInfo.MouseEnter += new MouseEventHandler(PanelUserInfo_MouseEnter);
            this.panelUserInfo.MouseLeave += new MouseEventHandler(PanelUserInfo_MouseLeave);

            this.panelUserCountDetail.MouseEnter += new MouseEventHandler(PanelUserCountDetail_MouseEnter);
            this.panelUserCountDetail.MouseLeave += new MouseEventHandler(PanelUserCountDetail_MouseLeave);
            // Tells the recent-open manager about the login before subscribing; from then on the
            // list reloads whenever the manager raises RefreshDelegate.
            RecentOpenManager.GetRecentOpenManager().OnUserLogin();
            RecentOpenManager.GetRecentOpenManager().RefreshDelegate += new RecentOpenManager.RefreshHandler(ListBoxRefresh_RefreshDelegate);
            // Runs after InitializeComponent, so every header and button it relabels already
            // exists.
            ChangeLanguage();
        }
        #endregion
        /// <summary>
        /// 更改界面语言为选择的语言
        /// </summary>
        void ChangeLanguage()
        {
            // Each header and caption is replaced by the localized string for its resource key.
            this.tabOpenList.Header = ControlResource.FindString("OpenRecord");
            this.MySpaceTabItem.Header = ControlResource.FindString("MyZone");
            this.tabitemFinish.Header = ControlResource.FindString("MyConversion");
            this.MineShareItem.Header = ControlResource.FindString("MyShare");
            this.MyCollectionItem.Header = ControlResource.FindString("MyCollection");
            this.FindTabItem.Header = ControlResource.FindString("Find");
            this.tabModelLibrary.Header = ControlResource.FindString("ModelLibrary");
            this.tabMineShare.Header = ControlResource.FindString("ShareNews");
            this.TopTabProject.Header = ControlResource.FindString("Project");
            this.InnovativeTabProject.Header = ControlResource.FindString("Innovative");
            this.ExpandSpaceSize.Content = ControlResource.FindString("ExpandMemory");
            this.btnExit.Content = ControlResource.FindString("Exit");
            this.btnSwitch.Content = ControlResource.FindString("ChangeUser");
            this.VipButton.Content = ControlResource.FindString("MemberCenter");
        }

        //刷新打开记录
        void ListBoxRefresh_RefreshDelegate()
        {
            // Called through RecentOpenManager.RefreshDelegate to redraw the list from the
            // manager's current data.
            this.recentOpenList.ReloadData();
        }

        #region 主窗体控制
        /// <summary>
        /// Keeps the three inner tab controls as wide as MainTabControl and 50 units shorter. For a
        /// 1125 by 705 area the controls become 1125 by 655, leftSize = 562.5 + 182 = 744.5 and
        /// topSize = 705 * 2 / 5 + 86 = 368.
        /// </summary>
        private void MainWindow_Resize(object sender, EventArgs e)
        {
            double mainWidth = MainTabControl.ActualWidth;
            double mainHeight = MainTabControl.ActualHeight;
            MineTableControl.Width = mainWidth;
            MineTableControl.Height = mainHeight - 50;

            tabDiscovery.Width = mainWidth;
            tabDiscovery.Height = mainHeight - 50;

            state.Width = mainWidth;
            state.Height = mainHeight - 50;

            leftSize = mainWidth / 2 + 182;
            topSize = mainHeight * 2 / 5 + 86;
        }

        private void PanelUserCountDetail_MouseEnter(object sender, MouseEventArgs e)
        {
            // Entering the pop-up itself keeps it visible after the title panel's leave handler
            // has cleared isOnTitle.
            isOnDetail = true;
            this.panelUserCountDetail.Visibility = Visibility.Visible;
        }

        private void PanelUserCountDetail_MouseLeave(object sender, MouseEventArgs e)
        {
            isOnDetail = false;
            if (!isOnDetail && !isOnTitle)
            {
                this.panelUserCountDetail.Visibility = Visibility.Collapsed;
            }
        }

        private void PanelUserInfo_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hovering the title shows the detail panel; the two leave handlers decide when to
            // hide it again.
            this.panelUserCountDetail.Visibility = Visibility.Visible;
            isOnTitle = true;
        }

        private void PanelUserInfo_MouseLeave(object sender, MouseEventArgs e)
        {
            isOnTitle = false;
            if (!isOnDetail && !isOnTitle)
            {
                this.panelUserCountDetail.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Has the same effect as PanelUserInfo_MouseLeave, but with the signature of a
        /// System.Timers elapsed handler.
        /// </summary>
        private void UserInfoMoveOut(object source, System.Timers.ElapsedEventArgs e)
        {
            isOnTitle = false;
            if (!isOnDetail && !isOnTitle)
            {
                this.panelUserCountDetail.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Handles the five tabs of MineTableControl: index 0 is the recent-open list, 1 cloud
        /// space, 2 conversions, 3 my shares and 4 favourites. Each branch swaps the tab icons so
        /// only the selected tab shows its checked image. It then shows the tab's web view,
        /// creating it on first use while online, or shows the tab's no-network overlay when
        /// offline.
        /// </summary>
        private void MineTableControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Marks the routed event handled so this inner selection change does not also reach
            // SelectionChanged handlers on enclosing elements.
            e.Handled = true;
            if (MineTableControl.SelectedIndex == 0)
            {
                // The storage progress panel is collapsed on the recent list and shown again on
                // the space tab.
                ProgressPanel.Visibility = Visibility.Collapsed;
                MySpaceTabItem.ImagePath = "/SViewUser;component/Image/space_normal.png";
                tabOpenList.ImagePath = "/SViewUser;component/Image/recentSelected.png";
                tabitemFinish.ImagePath = "/SViewUser;component/Image/convert.png";
                MineShareItem.ImagePath = "/SViewUser;component/Image/share.png";
                MyCollectionItem.ImagePath = "/SViewUser;component/Image/collect.png";
                // Cloud views that exist are hidden while the recent list is shown; the null
                // checks cover views not yet created.
                if (mySpaceWeb != null)
                    (mySpaceWeb as UserControl).Visibility = Visibility.Hidden;
                if (myConvertWeb != null)
                    (myConvertWeb as UserControl).Visibility = Visibility.Hidden;
                // The recent list loads its data only the first time this tab is shown; after that
                // IsLoad is true and the branch only swaps icons and hides views.
                if (!recentOpenList.IsLoad)
                {
                    recentOpenList.InitializeData();
                    return;
                }
            }
            else if (MineTableControl.SelectedIndex == 1)
            {
                ProgressPanel.Visibility = Visibility.Visible;
                MySpaceTabItem.ImagePath = "/SViewUser;component/Image/space_checked.png";
                tabOpenList.ImagePath = "/SViewUser;component/Image/recent.png";
                tabitemFinish.ImagePath = "/SViewUser;component/Image/convert.png";
                MineShareItem.ImagePath = "/SViewUser;component/Image/share.png";
                MyCollectionItem.ImagePath = "/SViewUser;component/Image/collect.png";
                // Connectivity is checked on every selection, so a connection that comes back is
                // picked up the next time the tab is chosen.
                if (IsOnLine())
                {
                    txtNoNetSpace.Visibility = Visibility.Collapsed;
                    // A key in dic means the view was built earlier, so it is only made visible
                    // again and keeps its loaded page.
                    if (dic.ContainsKey("MySpace"))
                    {
                        (mySpaceWeb as UserControl).Visibility = Visibility.Visible;
                    }
                    else
                    {
                        // First online visit: create the view, register it in dic, place it in its
                        // container, subscribe the shared handlers, then load. Registering and
                        // subscribing before LoadUrl lets WebViews_WebViewLoadStart find this view
                        // in dic and show its overlay.
                        mySpaceWeb = WebViewHelper.Create(_sviewControl);
                        dic.Add("MySpace", mySpaceWeb);
                        mySpaceContext.Content = mySpaceWeb;//WebView元素添加到主窗体的容器内容中
                        mySpaceWeb.OpeningFile += WebViews_OpeningFile;//添加打开文件webview回调委托
                        mySpaceWeb.DownloadingFile += WebViews_DownloadFile;//添加下载文件webview回调委托
                        mySpaceWeb.WebViewLoadStart += WebViews_WebViewLoadStart;//添加web开始加载webview回调委托
                        mySpaceWeb.WebViewLoaded += WebViews_WebViewLoaded;//添加web加载完成webview回调委托
                        mySpaceWeb.WebViewLoadError += WebViews_WebViewLoadError;//添加web加载失败webview回调委托
                        mySpaceWeb.UpdatingUserInfo += WebViews_UpdateUserInfo;//添加刷新用户数据webview回调委托
                        // The URL template takes the online user id as placeholder 0 and langName
                        // as placeholder 1.
                        mySpaceWeb.LoadUrl(string.Format(UrlHelper.GetUrl(UrlEnum.URL_Mine_MySpace), LoginUserGlobal.OnlineId, langName));
                    }
                }
                else
                {
                    // Offline: the overlay is shown and any existing view is left as it is; the
                    // overlay's refresh label retries through Refresh.
                    txtNoNetSpace.Visibility = Visibility.Visible;
                }
            }
            else if (MineTableControl.SelectedIndex == 2)
            {
                // Conversion tab: same pattern as the space tab, with key MyConvert, overlay
                // txtNoNetConvert, no download callback and the conversion URL.
                this.MySpaceTabItem.ImagePath = "/SViewUser;component/Image/space_normal.png";
                tabOpenList.ImagePath = "/SViewUser;component/Image/recent.png";
                tabitemFinish.ImagePath = "/SViewUser;component/Image/convertSelected.png";
                MineShareItem.ImagePath = "/SViewUser;component/Image/share.png";
                MyCollectionItem.ImagePath = "/SViewUser;component/Image/collect.png";

                if (IsOnLine())
                {
                    txtNoNetConvert.Visibility = Visibility.Collapsed;
                    if (dic.ContainsKey("MyConvert"))
                    {
                        (myConvertWeb as UserControl).Visibility = Visibility.Visible;
                    }
                    else
                    {
                        myConvertWeb = WebViewHelper.Create(_sviewControl);
                        dic.Add("MyConvert", myConvertWeb);
                        myConvertContext.Content = myConvertWeb;//WebView元素添加到主窗体的容器内容中
                        myConvertWeb.OpeningFile += WebViews_OpeningFile;//添加打开文件webview回调委托
                        myConvertWeb.WebViewLoadStart += WebViews_WebViewLoadStart;//添加web开始加载webview回调委托
                        myConvertWeb.WebViewLoaded += WebViews_WebViewLoaded;//添加web加载完成webview回调委托
                        myConvertWeb.WebViewLoadError += WebViews_WebViewLoadError;//添加web加载失败webview回调委托
                        myConvertWeb.LoadUrl(string.Format(UrlHelper.GetUrl(UrlEnum.URL_Mine_MyConvert), LoginUserGlobal.OnlineId, langName));
                    }
                }
                else
                {
                    txtNoNetConvert.Visibility = Visibility.Visible;
                }
            }
            else if (MineTableControl.SelectedIndex == 3)
            {
                // Shares tab: the myShare grid is its no-network overlay and the view is stored
                // under MyShare.
                this.MySpaceTabItem.ImagePath = "/SViewUser;component/Image/space_normal.png";
                tabOpenList.ImagePath = "/SViewUser;component/Image/recent.png";
                tabitemFinish.ImagePath = "/SViewUser;component/Image/convert.png";
                MineShareItem.ImagePath = "/SViewUser;component/Image/shareSelected.png";
                MyCollectionItem.ImagePath = "/SViewUser;component/Image/collect.png";

                if (IsOnLine())
                {
                    myShare.Visibility = Visibility.Collapsed;
                    if (dic.ContainsKey("MyShare"))
                    {
                        (myShareWeb as UserControl).Visibility = Visibility.Visible;
                    }
                    else
                    {
                        myShareWeb = WebViewHelper.Create(_sviewControl);
                        dic.Add("MyShare", myShareWeb);
                        myShareContext.Content = myShareWeb;//WebView元素添加到主窗体的容器内容中
                        myShareWeb.OpeningFile += WebViews_OpeningFile;//添加打开文件webview回调委托
                        myShareWeb.WebViewLoadStart += WebViews_WebViewLoadStart;//添加web开始加载webview回调委托
                        myShareWeb.WebViewLoaded += WebViews_WebViewLoaded;//添加web加载完成webview回调委托
                        myShareWeb.WebViewLoadError += WebViews_WebViewLoadError;//添加web加载失败webview回调委托
                        myShareWeb.LoadUrl(string.Format(UrlHelper.GetUrl(UrlEnum.URL_Mine_MyShare), LoginUserGlobal.OnlineId, langName));
                    }
                }
                else
                {
                    myShare.Visibility = Visibility.Visible;
                }
            }
            else if (MineTableControl.SelectedIndex == 4)
            {
                // Favourites tab: overlay myCollection, key MyCollect, favourites URL.
                this.MySpaceTabItem.ImagePath = "/SViewUser;component/Image/space_normal.png";
                tabOpenList.ImagePath = "/SViewUser;component/Image/recent.png";
                tabitemFinish.ImagePath = "/SViewUser;component/Image/convert.png";
                MineShareItem.ImagePath = "/SViewUser;component/Image/share.png";
                MyCollectionItem.ImagePath = "/SViewUser;component/Image/collectSelected.png";

                if (IsOnLine())
                {
                    myCollection.Visibility = Visibility.Collapsed;
                    if (dic.ContainsKey("MyCollect"))
                    {
                        (myCollectWeb as UserControl).Visibility = Visibility.Visible;
                    }
                    else
                    {
                        myCollectWeb = WebViewHelper.Create(_sviewControl);
                        dic.Add("MyCollect", myCollectWeb);
                        myCollectionContext.Content = myCollectWeb;//WebView元素添加到主窗体的容器内容中
                        myCollectWeb.OpeningFile += WebViews_OpeningFile;//添加打开文件webview回调委托
                        myCollectWeb.WebViewLoadStart += WebViews_WebViewLoadStart;//添加web开始加载webview回调委托
                        myCollectWeb.WebViewLoaded += WebViews_WebViewLoaded;//添加web加载完成webview回调委托
                        myCollectWeb.WebViewLoadError += WebViews_WebViewLoadError;//添加web加载失败webview回调委托
                        myCollectWeb.LoadUrl(string.Format(UrlHelper.GetUrl(UrlEnum.URL_Mine_MyFavorite), LoginUserGlobal.OnlineId, langName));
                    }
                }
                else
                {
                    myCollection.Visibility = Visibility.Visible;

                }
            }
        }

        /// <summary>
        /// Subscribed by every web view; it takes no action on the message.
        /// </summary>
        private void WebViews_WebViewLoadError(InterfaceWebView sender, string message)
        {
        }

        /// <summary>
        /// Shows the loading overlay for whichever view started loading. The work runs
        /// synchronously on the window's dispatcher, so UI elements are touched on their own thread
        /// whatever thread raised the event.
        /// </summary>
        private void WebViews_WebViewLoadStart(InterfaceWebView sender)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                double mainWidth = MainTabControl.ActualWidth;
                double mainHeight = MainTabControl.ActualHeight;
                // These locals shadow the fields of the same names and are filled from dic, so the
                // sender is compared with the registered views; a key that is absent leaves its
                // local null.
                InterfaceWebView mySpaceWeb = null;
                InterfaceWebView myModelsWeb = null;
                InterfaceWebView myItemsWeb = null;
                InterfaceWebView myInnovativeWeb = null;
                InterfaceWebView myConvertWeb = null;
                InterfaceWebView myCollectWeb = null;
                InterfaceWebView newSharesWeb = null;
                InterfaceWebView myShareWeb = null;
                if (dic.ContainsKey("MySpace"))
                {
                    mySpaceWeb = dic["MySpace"];
                }
                if (dic.ContainsKey("MyModels"))
                {
                    myModelsWeb = dic["MyModels"];
                }
                if (dic.ContainsKey("MyItems"))
                {
                    myItemsWeb = dic["MyItems"];
                }
                if (dic.ContainsKey("MyInnovative"))
                {
                    myInnovativeWeb = dic["MyInnovative"];
                }
                if (dic.ContainsKey("MyConvert"))
                {
                    myConvertWeb = dic["MyConvert"];
                }
                if (dic.ContainsKey("MyCollect"))
                {
                    myCollectWeb = dic["MyCollect"];
                }
                if (dic.ContainsKey("NewShares"))
                {
                    newSharesWeb = dic["NewShares"];
                }
                if (dic.ContainsKey("MyShare"))
                {
                    myShareWeb = dic["MyShare"];
                }
                // The branches are tested in order and at most one runs; a z-index of 9999 puts
                // the overlay above its siblings, including the web view, in the same panel.
                if (sender == mySpaceWeb)
                {
                    LoadingForm.Visibility = Visibility.Visible;
                    var container = LoadingForm.Parent;
                    Panel.SetZIndex(LoadingForm, 9999);
                }
                else if (sender == myModelsWeb)
                {
                    LoadingForm_Model.Visibility = Visibility.Visible;
                    var container = LoadingForm_Model.Parent;
                    Panel.SetZIndex(LoadingForm_Model, 9999);
                }
                else if (sender == myItemsWeb)
                {
                    LoadingForm_Item.Visibility = Visibility.Visible;
                    var container = LoadingForm_Item.Parent;
                    Panel.SetZIndex(LoadingForm_Item, 9999);
                }
                    else if (sender == myInnovativeWeb)
                {
                }
                    else if (sender == myConvertWeb)
                {
                    LoadingForm_MyConvert.Visibility = Visibility.Visible;
                    var container = LoadingForm_MyConvert.Parent;
                    Panel.SetZIndex(LoadingForm_MyConvert, 9999);
                }
                else if (sender == myCollectWeb)
                {
                    LoadingForm_Collect.Visibility = Visibility.Visible;
                    var container = LoadingForm_Collect.Parent;
                    Panel.SetZIndex(LoadingForm_Collect, 9999);
                }
                else if (sender == newSharesWeb)
                {
                    LoadingForm_NewShare.Visibility = Visibility.Visible;
                    var container = LoadingForm_NewShare.Parent;
                    Panel.SetZIndex(LoadingForm_NewShare, 9999);
                }
                else if (sender == myShareWeb)
                {
                    LoadingForm_MyShare.Visibility = Visibility.Visible;
                    var container = LoadingForm_MyShare.Parent;
                    Panel.SetZIndex(LoadingForm_MyShare, 9999);
                }
            }));
        }

        /// <summary>
        /// Mirror of the load-start handler: finds which registered view finished and collapses its
        /// overlay. The returns only leave the dispatched lambda early; MyInnovative has no overlay
        /// and just returns.
        /// </summary>
        private void WebViews_WebViewLoaded(InterfaceWebView sender)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                InterfaceWebView mySpaceWeb = null;
                InterfaceWebView myModelsWeb = null;
                InterfaceWebView myItemsWeb = null;
                InterfaceWebView myInnovativeWeb = null;
                InterfaceWebView myConvertWeb = null;
                InterfaceWebView myCollectWeb = null;
                InterfaceWebView newSharesWeb = null;
                InterfaceWebView myShareWeb = null;
                if (dic.ContainsKey("MySpace"))
                {
                    mySpaceWeb = dic["MySpace"];
                }
                if (dic.ContainsKey("MyModels"))
                {
                    myModelsWeb = dic["MyModels"];
                }
                if (dic.ContainsKey("MyItems"))
                {
                    myItemsWeb = dic["MyItems"];
                }
                if (dic.ContainsKey("MyInnovative"))
                {
                    myInnovativeWeb = dic["MyInnovative"];
                }
                if (dic.ContainsKey("MyConvert"))
                {
                    myConvertWeb = dic["MyConvert"];
                }
                if (dic.ContainsKey("MyCollect"))
                {
                    myCollectWeb = dic["MyCollect"];
                }
                if (dic.ContainsKey("NewShares"))
                {
                    newSharesWeb = dic["NewShares"];
                }
                if (dic.ContainsKey("MyShare"))
                {
                    myShareWeb = dic["MyShare"];
                }
                if (sender == mySpaceWeb)
                {
                    this.LoadingForm.Visibility = Visibility.Collapsed;
                    return;
                }
                else if (sender == myModelsWeb)
                {
                    this.LoadingForm_Model.Visibility = Visibility.Collapsed;
                    return;
                }
                else if (sender == myItemsWeb)
                {
                    this.LoadingForm_Item.Visibility = Visibility.Collapsed;
                    return;
                }
                else if (sender == myInnovativeWeb)
                {
                    return;
                }
                else if (sender == myConvertWeb)
                {
                    this.LoadingForm_MyConvert.Visibility = Visibility.Collapsed;
                    return;
                }
                else if(sender == myCollectWeb)
                {
                    this.LoadingForm_Collect.Visibility = Visibility.Collapsed;
                    return;
                }
                else if (sender == newSharesWeb)
                {
                    this.LoadingForm_NewShare.Visibility = Visibility.Collapsed;
                    return;
                }
                else if (sender == myShareWeb)
                {
                    this.LoadingForm_MyShare.Visibility = Visibility.Collapsed;
                    return;
                }
            }));
        }

        //刷新用户信息
        private void WebViews_UpdateUserInfo()
        {
            // Fetches the user record synchronously from the portal service with the online id in
            // the path, so the calling thread waits for the response.
            var httpStr = PostData.HttpGet($"{UserUtility.GetPortalPath()}/service/user/getUserInfo/{LoginUserGlobal.OnlineId}");
            var datas = Newtonsoft.Json.Linq.JObject.Parse(httpStr);
            // The quota fields are copied only when the response code is "0"; otherwise the
            // previous values in LoginUserGlobal stay and are written back unchanged below.
            if (datas != null && datas["code"].ToString().Equals("0"))
            {
                var user = Newtonsoft.Json.Linq.JObject.Parse(datas["user"].ToString());
                LoginUserGlobal.UserInfo.usedspacesize = user["usedspacesize"].ToString();
                LoginUserGlobal.UserInfo.userspacesize = user["userspacesize"].ToString();
            }
            // Persists the sizes so SetUserInfo can rebuild the quota display from settings when
            // no UserInfo object is present.
            SViewUserParameter.UpdateSettingString("usedSpacesize", LoginUserGlobal.UserInfo.usedspacesize);
            SViewUserParameter.UpdateSettingString("userSpacesize", LoginUserGlobal.UserInfo.userspacesize);

            // Captured into locals before dispatching so the UI update works from these values.
            var usedspace = LoginUserGlobal.UserInfo.usedspacesize;
            var userspace = LoginUserGlobal.UserInfo.userspacesize;
            this.Dispatcher.Invoke(new Action(() =>
            {
                // Both labels and both bars show the same figures. For 250 used of 1000 bytes the
                // text is "250B/1000B" and the bars get 100 * 250 / 1000 = 25, computed with
                // integer division on long values.
                this.textSpace.Text = string.Format("{0}/{1}", GetFileSize(long.Parse(usedspace)), GetFileSize(long.Parse(userspace)));
                this.SpaceSize.Text = string.Format("{0}/{1}", GetFileSize(long.Parse(usedspace)), GetFileSize(long.Parse(userspace)));
                this.spaceProgressBar.Value = 100L * long.Parse(usedspace) / long.Parse(userspace);
                this.progressBar.Value = 100L * long.Parse(usedspace) / long.Parse(userspace);

            }));
        }


        /// <summary>
        /// 打开文件
        /// </summary>
        /// <param name="fileUrl"></param>
        private void WebViews_OpeningFile(string fileUrl)
        {
            // Hides the window on its dispatcher before the plugin command runs; Invoke is
            // synchronous, so the hide has finished when ExecuteCmd is called.
            this.Dispatcher.Invoke(new Action(() =>
            {
                this.Hide();
            }));
            PluginManager pluginManager = PluginManager.GetInstance();
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("FilePath", fileUrl);
            // The plugin manager's OpenFile command receives the URL under the FilePath key.
            pluginManager.ExecuteCmd("OpenFile", parameters);
        }

        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="fileName">文件名称</param>
        /// <param name="fileUrl">文件网络地址</param>
        private void WebViews_DownloadFile(string fileName, string fileUrl)
        {
            // Follows the same sequence as WebViews_OpeningFile but issues DownloadFile with
            // FileName and FilePath; in this window only the space and model library views
            // subscribe to it.
            this.Dispatcher.Invoke(new Action(() =>
            {
                this.Hide();
            }));
            PluginManager pluginManager = PluginManager.GetInstance();
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("FileName", fileName);
            parameters.Add("FilePath", fileUrl);
            pluginManager.ExecuteCmd("DownloadFile", parameters);
        }
        #endregion
        #region 主界面切换
        /// <summary>
        /// 主窗体的控制器切换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // SelectionChanged bubbles up from child selectors. When the source is not a
            // TabControl the event is marked handled, but the body below still runs and acts on
            // MainTabControl's current index.
            if (e.Source.GetType() != typeof(TabControl))
            {
                e.Handled = true;
            }
            // Index 0 is the personal area; forcing MineTableControl to index 1 can itself create
            // the space view through MineTableControl_SelectionChanged.
            if (MainTabControl.SelectedIndex == 0)
            {
                ProgressPanel.Visibility = Visibility.Visible;
                this.MineTableControl.SelectedIndex = 1;
                if (IsOnLine())
                {
                    // The view is built or shown again here only when the no-network overlay was
                    // visible, that is, after an earlier check found the machine offline.
                    if (this.txtNoNetSpace.Visibility == Visibility.Visible)
                    {
                        txtNoNetSpace.Visibility = Visibility.Collapsed;
                        if (dic.ContainsKey("MySpace"))
                        {
                            (mySpaceWeb as UserControl).Visibility = Visibility.Visible;
                        }
                        else
                        {
                            // Same creation sequence as in MineTableControl_SelectionChanged,
                            // except that the view is placed in its container before it is added
                            // to dic.
                            mySpaceWeb = WebViewHelper.Create(_sviewControl);
                            mySpaceContext.Content = mySpaceWeb;//WebView元素添加到主窗体的容器内容中
                            dic.Add("MySpace", mySpaceWeb);
                            mySpaceWeb.OpeningFile += WebViews_OpeningFile;//添加打开文件webview回调委托
                            mySpaceWeb.DownloadingFile += WebViews_DownloadFile;//添加下载文件webview回调委托
                            mySpaceWeb.WebViewLoadStart += WebViews_WebViewLoadStart;//添加web开始加载webview回调委托
                            mySpaceWeb.WebViewLoaded += WebViews_WebViewLoaded;//添加web加载完成webview回调委托
                            mySpaceWeb.WebViewLoadError += WebViews_WebViewLoadError;//添加web加载失败webview回调委托
                            mySpaceWeb.LoadUrl(string.Format(UrlHelper.GetUrl(UrlEnum.URL_Mine_MySpace), LoginUserGlobal.OnlineId, langName));
                        }
                    }
                }
                else
                {
                    txtNoNetSpace.Visibility = Visibility.Visible;
                }
            }
            else if (MainTabControl.SelectedIndex == 1)
            {
                // Index 1 is discovery; its inner tab is reset to the model library, which runs
                // tabDiscovery_SelectionChanged if the index changes.
                ProgressPanel.Visibility = Visibility.Collapsed;
                this.tabDiscovery.SelectedIndex = 0;
                if (IsOnLine())
                {
                    // As with index 0, the model library view is handled here only when its
                    // overlay was showing.
                    if (txtNoNetCloudModel.Visibility == Visibility.Visible)
                    {
                        txtNoNetCloudModel.Visibility = Visibility.Collapsed;
                        myModelsContext.Visibility = Visibility.Visible;
                        if (dic.ContainsKey("MyModels"))
                        {
                            (myModelsWeb as UserControl).Visibility = Visibility.Visible;
                        }
                        else
                        {

                            myModelsWeb = WebViewHelper.Create(_sviewControl);
                            myModelsContext.Content = myModelsWeb;//WebView元素添加到主窗体的容器内容中

                            dic.Add("MyModels", myModelsWeb);
                            myModelsWeb.OpeningFile += WebViews_OpeningFile;//添加打开文件webview回调委托
                            myModelsWeb.DownloadingFile += WebViews_DownloadFile;//添加下载文件webview回调委托
                            myModelsWeb.WebViewLoadStart += WebViews_WebViewLoadStart;//添加web开始加载webview回调委托
                            myModelsWeb.WebViewLoaded += WebViews_WebViewLoaded;//添加web加载完成webview回调委托
                            myModelsWeb.WebViewLoadError += WebViews_WebViewLoadError;//添加web加载失败webview回调委托
                            myModelsWeb.LoadUrl(string.Format(UrlHelper.GetUrl(UrlEnum.URL_Find_ModelLibrary), LoginUserGlobal.OnlineId, langName));
                        }
                    }
                }
                else
                {
                    txtNoNetCloudModel.Visibility = Visibility.Visible;
                    myModelsContext.Visibility = Visibility.Collapsed;
                }
            }

            else if (MainTabControl.SelectedIndex == 2)
            {
                // Index 2 is the project tab; unlike indexes 0 and 1, it checks and builds its
                // view on every selection.
                ProgressPanel.Visibility = Visibility.Collapsed;
                if (IsOnLine())
                {
                    txtNoNetProject.Visibility = Visibility.Collapsed;
                    if (dic.ContainsKey("MyItems"))
                    {
                        (myItemsWeb as UserControl).Visibility = Visibility.Visible;
                    }
                    else
                    {
                        myItemsWeb = WebViewHelper.Create(_sviewControl);
                        myItemsContext.Content = myItemsWeb;//WebView元素添加到主窗体的容器内容中
                        dic.Add("MyItems", myItemsWeb);
                        myItemsWeb.OpeningFile += WebViews_OpeningFile;//添加打开文件webview回调委托
                        myItemsWeb.WebViewLoadStart += WebViews_WebViewLoadStart;//添加web开始加载webview回调委托
                        myItemsWeb.WebViewLoaded += WebViews_WebViewLoaded;//添加web加载完成webview回调委托
                        myItemsWeb.WebViewLoadError += WebViews_WebViewLoadError;//添加web加载失败webview回调委托
                        myItemsWeb.LoadUrl(string.Format(UrlHelper.GetUrl(UrlEnum.URL_Project_Main), LoginUserGlobal.OnlineId, langName));
                    }
                    // Recomputed from the window's Width and Height each time the project tab is
                    // shown online; 1200 by 800 gives 710 and 400.
                    leftSize = this.Width / 2 + 110;
                    topSize = this.Height / 2;
                }
                else
                {
                    txtNoNetProject.Visibility = Visibility.Visible;
                }
            }
            else if (MainTabControl.SelectedIndex == 3)
            {
                // Index 3 shows no content in the window; it starts the portal's screen page, the
                // portal web path plus "/screen/index.html".
                System.Diagnostics.ProcessStartInfo ps = new System.Diagnostics.ProcessStartInfo();
                ps.FileName = UserUtility.GetPortalWebPath() + "/screen/index.html";
                System.Diagnostics.Process.Start(ps);
            }
        }
        #endregion

        #region 打开文件操作
        public delegate void OpenFileHandler(string[] fileNames);
        public event OpenFileHandler OpenFileDelegate;
        public delegate void SaveModelPathHandler(string saveModelPath);
        public event SaveModelPathHandler SaveModelPathDelegate;
        /// <summary>
        /// Calls Close first, which only hides the window while it is visible (see Window_Closing).
        /// Only the first of fileNames is sent, and an empty array just closes the window.
        /// </summary>
        public void OpenFile(string[] fileNames)
        {
            this.Close();
            if (fileNames.Count() > 0)
            {
                PluginManager pluginManager = PluginManager.GetInstance();
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("FilePath", fileNames[0]);

                if (newName != "" || newName != null)
                    parameters.Add("RecentlyOpenName", newName);

                pluginManager.ExecuteCmd("OpenFile", parameters);
            }
        }
        /// <summary>
        /// Forwards the path to SaveModelPathDelegate subscribers; nothing happens when there are
        /// none.
        /// </summary>
        public void SaveModelPath(string saveModelPath)
        {
            if (SaveModelPathDelegate != null)
            {
                SaveModelPathDelegate(saveModelPath);
            }
        }
        /// <summary>
        /// 将模型文件上传到当前账户的云空间中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpLoadFileToMineSpace(object sender, RoutedEventArgs e)
        {
            // A new dialog is created on each click; ShowDialog blocks until it is closed.
            upLoadWindow = new UpLoadModelWindow();//实例化上传界面
            upLoadWindow.ShowDialog();
        }
        #endregion
        //发现界面的切换
        private void tabDiscovery_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Marked handled so this change does not bubble on to MainTabControl_SelectionChanged
            // or other enclosing handlers.
            e.Handled = true;
            // Index 0 is the model library and index 1 the latest shares; each branch swaps the
            // two icons so only the selected tab shows the checked image.
            if (tabDiscovery.SelectedIndex == 0)
            {
                //模型库--与最新分享互斥
                tabModelLibrary.ImagePath = "/SViewUser;component/Image/cloudCheck.png";
                tabMineShare.ImagePath = "/SViewUser;component/Image/share.png";

                // Same creation pattern as the personal tabs, with key MyModels, container
                // myModelsContext and download support; when offline it both collapses the
                // container and shows the overlay.
                if (IsOnLine())
                {
                    txtNoNetCloudModel.Visibility = Visibility.Collapsed;
                    myModelsContext.Visibility = Visibility.Visible;
                    if (dic.ContainsKey("MyModels"))
                    {
                        (myModelsWeb as UserControl).Visibility = Visibility.Visible;
                    }
                    else
                    {
                        myModelsWeb = WebViewHelper.Create(_sviewControl);
                        myModelsContext.Content = myModelsWeb;//WebView元素添加到主窗体的容器内容中
                        dic.Add("MyModels", myModelsWeb);
                        myModelsWeb.OpeningFile += WebViews_OpeningFile;//添加打开文件webview回调委托
                        myModelsWeb.DownloadingFile += WebViews_DownloadFile;//添加下载文件webview回调委托
                        myModelsWeb.WebViewLoadStart += WebViews_WebViewLoadStart;//添加web开始加载webview回调委托
                        myModelsWeb.WebViewLoaded += WebViews_WebViewLoaded;//添加web加载完成webview回调委托
                        myModelsWeb.WebViewLoadError += WebViews_WebViewLoadError;//添加web加载失败webview回调委托
                        myModelsWeb.LoadUrl(string.Format(UrlHelper.GetUrl(UrlEnum.URL_Find_ModelLibrary), LoginUserGlobal.OnlineId, langName));
                    }
                }
                else
                {
                    txtNoNetCloudModel.Visibility = Visibility.Visible;
                    myModelsContext.Visibility = Visibility.Collapsed;
                }
                
            }
            else if (tabDiscovery.SelectedIndex == 1)
            {
                //最新分享--与模型库互斥
                tabModelLibrary.ImagePath = "/SViewUser;component/Image/cloud.png";
                tabMineShare.ImagePath = "/SViewUser;component/Image/shareSelected.png";
                // Latest shares use key NewShares in mySharesContext. When offline this branch
                // changes nothing, so txtNoNetShare keeps its current visibility.
                if (IsOnLine())
                {
                    txtNoNetShare.Visibility = Visibility.Collapsed;
                    if (dic.ContainsKey("NewShares"))
                    {
                        (newSharesWeb as UserControl).Visibility = Visibility.Visible;
                    }
                    else
                    {
                        newSharesWeb = WebViewHelper.Create(_sviewControl);
                        mySharesContext.Content = newSharesWeb;//WebView元素添加到主窗体的容器内容中
                        dic.Add("NewShares", newSharesWeb);
                        newSharesWeb.OpeningFile += WebViews_OpeningFile;//添加打开文件webview回调委托
                        newSharesWeb.WebViewLoadStart += WebViews_WebViewLoadStart;//添加web开始加载webview回调委托
                        newSharesWeb.WebViewLoaded += WebViews_WebViewLoaded;//添加web加载完成webview回调委托
                        newSharesWeb.WebViewLoadError += WebViews_WebViewLoadError;//添加web加载失败webview回调委托
                        newSharesWeb.LoadUrl(string.Format(UrlHelper.GetUrl(UrlEnum.URL_Find_ShareTimeline), LoginUserGlobal.OnlineId, langName));

                    }

                }
            }
        }

        #region 右侧界面控制器

        /// <summary>
        /// "添加模型转化任务"按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddConvertClick(object sender, RoutedEventArgs e)
        {
        }
        #endregion
        /// <summary>
        /// 窗体加载完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Runs only when a close actually goes through, which Window_Closing allows only once the
        /// window is no longer visible; the handler is then told false.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            if (_resultHandler != null)
            {
                _resultHandler.Invoke(this, false);
            }
            base.OnClosed(e);
        }

        /// <summary>
        /// Separates single clicks from double clicks on the title area. A first click arms a
        /// one-shot 60 ms timer and keeps it in the element's Tag. If no second click comes, the
        /// timer fires, disposes itself and runs UIElement_Click on the dispatcher. A second click
        /// stops and disposes that timer and toggles full screen instead.
        /// </summary>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement elementSender = (FrameworkElement)sender;
            if (e.ClickCount == 1)//鼠标只按下一次
            {
                //开拓出一个线程，用于处理单击和双击后事件触发的冲突
                System.Timers.Timer mClickTimer = new System.Timers.Timer(60);
                mClickTimer.AutoReset = false;
                mClickTimer.Elapsed += new System.Timers.ElapsedEventHandler((o, ex) =>
                {
                    // Elapsed is raised on a thread-pool thread, so the click logic is marshalled
                    // to the element's dispatcher before it touches the window.
                    elementSender.Dispatcher.Invoke(new Action(() =>
                    {
                        System.Timers.Timer snTimer = (System.Timers.Timer)elementSender.Tag;
                        snTimer.Stop();
                        snTimer.Dispose();
                        this.UIElement_Click(elementSender, e);
                    }));
                });
                mClickTimer.Start();
                // Stored after Start; both the elapsed callback and the double-click branch read
                // it back from Tag.
                elementSender.Tag = mClickTimer;
            }
            if (e.ClickCount > 1)//双击的时候
            {
                // The as-cast yields null when Tag holds anything other than a timer, and the
                // double click is then ignored.
                System.Timers.Timer snTimer = elementSender.Tag as System.Timers.Timer;
                if (snTimer != null)
                {
                    snTimer.Stop();
                    snTimer.Dispose();

                    this.UIElement_DoubleClick(sender, e);//方法：与鼠标事件二相同
                }
            }
        }
        private void UIElement_Click(object sender, MouseButtonEventArgs e)
        {
            // The button state is read when the delayed click runs, so DragMove is reached only if
            // the left button is still reported pressed after the 60 ms wait.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // Dragging a maximized window first restores it, moves it to Top 0 and resets the
                // inner tab controls to the fixed 1125 by 655 size.
                if (WindowState == WindowState.Maximized)
                {
                    WindowState = WindowState.Normal;
                    Top = 0;
                    MineTableControl.Width = 1125;
                    MineTableControl.Height = 655;
                    tabDiscovery.Width = 1125;
                    tabDiscovery.Height = 655;

                    state.Width = 1125;
                    state.Height = 655;
                }
                DragMove();
            }

        }

        private void UIElement_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Passes null for the routed event arguments, which FullScreenButton_Click does not
            // read.
            FullScreenButton_Click(sender, null);
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Toggles between normal and maximized and swaps the button's tooltip and icon; only the
        /// maximizing branch resizes the inner controls and recomputes leftSize and topSize.
        /// </summary>
        private void FullScreenButton_Click(object sender, RoutedEventArgs e)
        {
            if (WindowState == WindowState.Normal)
            {
                WindowState = WindowState.Maximized;
                double mainWidth = this.Width;
                double mainHeight = this.Height;
                MineTableControl.Width = this.Width;
                MineTableControl.Height = this.Height - 50;

                tabDiscovery.Width = mainWidth;
                tabDiscovery.Height = mainHeight - 50;

                state.Width = mainWidth;
                state.Height = mainHeight - 50;

                // For a 1200 by 800 window: the controls become 1200 by 750, leftSize 624 and
                // topSize 320, or 600 and 400 when the project tab is selected.
                leftSize = mainWidth / 2 + 24;
                topSize = mainHeight * 2 / 5;

                if (MainTabControl.SelectedIndex == 2)
                {
                    leftSize = this.Width / 2;
                    topSize = this.Height / 2;
                }
                funScreenButton.ToolTip = ControlResource.FindString("Reduction");
                this.funnScreenImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/SViewUser;component/Image/max.png", UriKind.Absolute));
            }
            else if (WindowState == WindowState.Maximized)
            {
                // The restoring branch leaves the inner controls alone; MainWindow_Resize resizes
                // them through SizeChanged.
                WindowState = WindowState.Normal;
                funScreenButton.ToolTip = ControlResource.FindString("Maximize");
                this.funnScreenImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/SViewUser;component/Image/min.png", UriKind.Absolute));
            }
        }

        private void MinmizeButton_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Multiselect is on, but only FileNames[0] is sent to the OpenFile command, and the window
        /// closes only after the command has been issued. A cancelled dialog does nothing. Any
        /// exception from the dialog or the command shows the localized failure message and leaves
        /// the window open.
        /// </summary>
        private void btnOpenFile_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            dialog.Filter = ControlResource.FindString("SelectModelAllStyle");
            dialog.Multiselect = true;
            dialog.RestoreDirectory = true;
            dialog.FilterIndex = 1;
            try
            {
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.Cancel)
                {
                    var fileNameStr = dialog.SafeFileName;
                    var filePath = dialog.FileName;
                    var filePaths = dialog.FileNames;
                    PluginManager pluginManager = PluginManager.GetInstance();
                    Dictionary<string, object> parameters = new Dictionary<string, object>();
                    parameters.Add("FilePath", filePaths[0]);
                    pluginManager.ExecuteCmd("OpenFile", parameters);
                    this.Close();
                }
            }
            catch (Exception)
            {
                MessageBox.Show(ControlResource.FindString("Failed_to_open_file"));
            }
        }

        //Vip中心点击“了解更多”
        private void VipCenterEnterClick(object sender, RoutedEventArgs e)
        {
            // Opens the portal's VIP introduction page with the online id as a query parameter;
            // ExpandSpaceSizeClick opens the same address.
            System.Diagnostics.ProcessStartInfo ps = new System.Diagnostics.ProcessStartInfo();
            ps.FileName = UserUtility.GetPortalWebPath() + "/vip/introdution?onlineid=" + LoginUserGlobal.OnlineId;
            System.Diagnostics.Process.Start(ps);
        }

        //扩充空间容量
        private void ExpandSpaceSizeClick(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.ProcessStartInfo ps = new System.Diagnostics.ProcessStartInfo();
            ps.FileName = UserUtility.GetPortalWebPath() + "/vip/introdution?onlineid=" + LoginUserGlobal.OnlineId;
            System.Diagnostics.Process.Start(ps);
        }

        //客户端中的退出操作
        private void btnExit_Click(object sender, RoutedEventArgs e)
        {

            // Logout clears the online id in memory and the stored onlineId and isVIP settings. It
            // then closes with isChangeUser set, so Window_Closing reports true to the result
            // handler; because the window is still visible, that Close only hides it.
            MessageBoxResult messageBoxResult = MessageBox.Show(ControlResource.FindString("Are_you_sure_you_want_to_log_out"), "SView", MessageBoxButton.OKCancel);
            if (messageBoxResult == MessageBoxResult.OK)
            {
                //清除内存变量
                LoginUserGlobal.OnlineId = null;
                //清除配置文件的相关数据
                SViewUserParameter.UpdateSettingString("onlineId", null);
                SViewUserParameter.UpdateSettingString("isVIP", null);
                this.isChangeUser = true;

                this.Close();
                // Reset as soon as Close returns; Window_Closing has already read the flag
                // synchronously.
                this.isChangeUser = false;
                if (UrlHelper.CurType == ProductType.HybirdWebEmbedApp)//关闭应用方式：SView嵌入APP
                    PluginManager.GetInstance().ExecuteCmd("ApplicationShutDown");
                }
            }

        //用户界面中的切换用户操作
        private void btnSwitch_Click(object sender, RoutedEventArgs e)
        {
            // Unlike logout, switching collapses the window before Close, so Window_Closing lets
            // the close go through and OnClosed also runs. Afterwards the open file is closed and
            // the login window is requested through plugin commands.
            try
            {
                MessageBoxResult messageBoxResult = MessageBox.Show(ControlResource.FindString("Are_you_sure_you_want_to_switch_users"),"SView", MessageBoxButton.OKCancel);
                if (messageBoxResult == MessageBoxResult.OK)
                {
                    //清除内存变量
                    LoginUserGlobal.OnlineId = null;
                    //清除配置文件的相关数据
                    SViewUserParameter.UpdateSettingString("onlineId", null);
                    SViewUserParameter.UpdateSettingString("isVIP", null);
                    this.Visibility = Visibility.Collapsed;
                    this.isChangeUser = true;
                    this.Close();
                    this.isChangeUser = false;
                    //调用弹出登入界面的通用命令
                    PluginManager pluginManager = PluginManager.GetInstance();
                    //关闭文件并退出OCX
                    pluginManager.ExecuteCmd("CloseFile");

                    Dictionary<string, object> param2 = new Dictionary<string, object>();
                    param2.Add("IsShowLoginWindow", true);
                    pluginManager.ExecuteCmd("UserLoginWindowCommand", param2);
                }
            }
            catch (Exception exc)
            {
                // Any failure in this sequence is shown to the user as the full exception text.
                MessageBox.Show(exc.ToString());
            }
        }
        /// <summary>
        /// Closing a visible window is cancelled and turned into a hide, so the same window can be
        /// shown again later. Whether cancelled or not, every close attempt passes isChangeUser to
        /// the result handler and saves the recent-open list.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (this.Visibility == Visibility.Visible)
            {
                e.Cancel = true;
                this.Visibility = Visibility.Collapsed;
            }
            if (_resultHandler != null)
            {
                _resultHandler.Invoke(this, this.isChangeUser);
            }
            RecentOpenManager.GetRecentOpenManager().SaveRecentInfo();
        }
        /// <summary>
        /// Replaces an avatar that fails to load with a bundled placeholder image.
        /// </summary>
        private void IconImage_Failed(object sender, ExceptionRoutedEventArgs e)
        {
            (sender as System.Windows.Controls.Image).Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/SViewUser;Component/Image/isloading.jpg", UriKind.Absolute));
        }

        /// <summary>
        /// 根据LoginUserGlobal类设置用户信息
        /// </summary>
        private void SetUserInfo()
        {
            // Fills the user panel from LoginUserGlobal.UserInfo, or, when that is null, from
            // saved settings, building a new UserEnt from them. Any exception ends the method
            // silently and keeps whatever was set before it.
            try
            {
                if (LoginUserGlobal.UserInfo != null)
                {
                    if (!string.IsNullOrEmpty(LoginUserGlobal.UserInfo.nickname))
                    {
                        this.UserNameLabel.Content = LoginUserGlobal.UserInfo.nickname;
                    }
                    if (!string.IsNullOrEmpty(LoginUserGlobal.UserInfo.nickname))
                    {
                        this.textUserName.Text = LoginUserGlobal.UserInfo.nickname;
                    }
                    if (!string.IsNullOrEmpty(LoginUserGlobal.UserInfo.photo))
                    {
                        this.IconImage.ImageSource = new BitmapImage(new Uri(LoginUserGlobal.UserInfo.photo, UriKind.RelativeOrAbsolute));
                    }
                    string userspace = LoginUserGlobal.UserInfo.userspacesize;
                    string usedspace = LoginUserGlobal.UserInfo.usedspacesize;
                    // An empty used size counts as zero; a null one throws on Equals, and the
                    // catch below ends the method.
                    if (usedspace.Equals(""))
                    {
                        usedspace = "0";
                    }

                    // The quota is shown only when both sizes are present; for 512 used of 2048
                    // the text is "512B/2.00K" and the bars get 25. A total of zero makes the long
                    // division throw, which the same catch absorbs.
                    if (!string.IsNullOrEmpty(userspace) && !string.IsNullOrEmpty(usedspace))
                    {
                        this.textSpace.Text = GetFileSize(long.Parse(usedspace)) + "/" + GetFileSize(long.Parse(userspace));
                        this.SpaceSize.Text = GetFileSize(long.Parse(usedspace)) + "/" + GetFileSize(long.Parse(userspace));
                        this.spaceProgressBar.Value = 100 * long.Parse(usedspace) / long.Parse(userspace);
                        this.progressBar.Value = 100 * long.Parse(usedspace) / long.Parse(userspace);
                    }
                    string headUrl = LoginUserGlobal.UserInfo.photo;
                    if (!string.IsNullOrEmpty(headUrl))
                    {
                        this.IconImage.ImageSource = new BitmapImage(new Uri(headUrl, UriKind.RelativeOrAbsolute));
                    }
                }
                else
                {
                    UserEnt userInfo = new UserEnt();
                    // Reads back settings written elsewhere; userSpacesize and usedSpacesize are
                    // the keys WebViews_UpdateUserInfo writes.
                    string nickName = SViewUserParameter.GetSettingString("nickName");
                    if (!string.IsNullOrEmpty(nickName))
                    {
                        this.textUserName.Text = nickName;
                        this.UserNameLabel.Content = nickName;
                        userInfo.nickname = nickName;
                    }

                    string userspace = SViewUserParameter.GetSettingString("userSpacesize");
                    string usedspace = SViewUserParameter.GetSettingString("usedSpacesize");
                    if (!string.IsNullOrEmpty(userspace) && !string.IsNullOrEmpty(usedspace))
                    {

                        this.textSpace.Text = GetFileSize(long.Parse(usedspace)) + "/" + GetFileSize(long.Parse(userspace));
                        this.SpaceSize.Text = GetFileSize(long.Parse(usedspace)) + "/" + GetFileSize(long.Parse(userspace));
                        this.spaceProgressBar.Value = 100 * long.Parse(usedspace) / long.Parse(userspace);
                        this.progressBar.Value = 100 * long.Parse(usedspace) / long.Parse(userspace);
                        userInfo.usedspacesize = usedspace;
                        userInfo.userspacesize = userspace;
                    }
                    string headUrl = SViewUserParameter.GetSettingString("userHeadImage");
                    if (!string.IsNullOrEmpty(headUrl))
                    {
                        this.IconImage.ImageSource = new BitmapImage(new Uri(headUrl, UriKind.RelativeOrAbsolute));
                        userInfo.photo = headUrl;
                    }
                    // Stored even when only partly filled, so later code such as
                    // WebViews_UpdateUserInfo finds a UserInfo object to update.
                    LoginUserGlobal.UserInfo = userInfo;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Formats a byte count in steps of 1024 with two decimals in the current culture: 500
        /// gives "500B", 1536 gives "1.50K", 5 * 1024 * 1024 gives "5.00M", and anything from
        /// 1024^4 up is shown in T. Negative values take the byte branch unchanged.
        /// </summary>
        public static string GetFileSize(long size)
        {

            double sizekb = 1024.0;
            //如果小于1KB直接返回B
            if (size < sizekb)
            {
                return $"{size}B";
            }
            //如果大于1KB小于1MB则进行kb单位转换
            if (size < Math.Pow(sizekb, 2))
            {
                // Dividing by the double sizekb keeps the fraction, which integer division would
                // drop.
                return $"{(size / sizekb).ToString("f2")}K";
            }
            //如果大于1MB则进行Mb单位转换
            if (size < Math.Pow(sizekb, 3))
            {
                return $"{(size / Math.Pow(sizekb, 2)).ToString("f2")}M";
            }
            //如果大于1G则进行Gb单位转换
            if (size < Math.Pow(sizekb, 4))
            {
                return $"{(size / Math.Pow(sizekb, 3)).ToString("f2")}G";
            }
            return $"{(size / Math.Pow(sizekb, 4)).ToString("f2")}T";
        }

        public void WebLoaded_Finish()
        {
        }

        /// <summary>
        /// Retry handler for the no-network overlays. The clicked Label must sit in a StackPanel
        /// whose parent Grid is one of the overlays, and that Grid's name picks the view. When
        /// online and the view exists, the overlay is hidden and the view shown and reloaded;
        /// otherwise the overlay stays visible, including when the view was never created.
        /// </summary>
        private void Refresh(object sender, MouseButtonEventArgs e)
        {
            Label lb = sender as Label;
            if (lb.Parent != null && lb.Parent is StackPanel)
            {
                DependencyObject dp = ((StackPanel)lb.Parent).Parent;
                if (dp != null && dp is Grid)
                {
                    string gridName = ((Grid)dp).Name;
                    // Checked once and used by whichever branch matches.
                    bool res = IsOnLine();                    
                    if ("txtNoNetSpace" == gridName)
                    {
                        if (res && mySpaceWeb != null)
                        {
                            this.txtNoNetSpace.Visibility = Visibility.Collapsed;
                            (mySpaceWeb as UserControl).Visibility = Visibility.Visible;
                            mySpaceWeb.Reload();
                        }
                        else
                        {
                            this.txtNoNetSpace.Visibility = Visibility.Visible;
                        }
                    }
                    else if ("txtNoNetConvert" == gridName)
                    {
                        if (res && myConvertWeb != null)
                        {
                            this.txtNoNetConvert.Visibility = Visibility.Collapsed;
                            (myConvertWeb as UserControl).Visibility = Visibility.Visible;
                            myConvertWeb.Reload();
                        }
                        else
                        {
                            this.txtNoNetConvert.Visibility = Visibility.Visible;
                        }
                    }
                    else if ("txtNoNetCloudModel" == gridName)
                    {
                        // The model library also shows its container again, which the offline
                        // paths in the tab handlers collapse.
                        if (res && myModelsWeb != null)
                        {
                            this.txtNoNetCloudModel.Visibility = Visibility.Collapsed;
                            (myModelsWeb as UserControl).Visibility = Visibility.Visible;
                            myModelsWeb.Reload();
                            myModelsContext.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            this.txtNoNetCloudModel.Visibility = Visibility.Visible;
                        }
                    }
                    else if ("txtNoNetShare" == gridName)
                    {
                        if (res && newSharesWeb != null)
                        {
                            this.txtNoNetShare.Visibility = Visibility.Collapsed;
                            (newSharesWeb as UserControl).Visibility = Visibility.Visible;
                            newSharesWeb.Reload();
                        }
                        else
                        {
                            this.txtNoNetShare.Visibility = Visibility.Visible;
                        }
                    }
                    else if ("txtNoNetProject" == gridName)
                    {
                        // The project branch also makes myItemsContext visible before reloading.
                        if (res && myItemsWeb != null)
                        {
                            txtNoNetProject.Visibility = Visibility.Collapsed;
                            (myItemsWeb as UserControl).Visibility = Visibility.Visible;
                            myItemsContext.Visibility = Visibility.Visible;
                            myItemsWeb.Reload();
                        }
                        else
                        {
                            txtNoNetProject.Visibility = Visibility.Visible;
                        }
                    }
                    else if ("myCollection" == gridName)
                    {
                        // myCollection is the same overlay grid the favourites tab toggles in
                        // MineTableControl_SelectionChanged.
                        if (res && myCollectWeb != null)
                        {
                            myCollection.Visibility = Visibility.Collapsed;
                            (myCollectWeb as UserControl).Visibility = Visibility.Visible;
                            myCollectionContext.Visibility = Visibility.Visible;
                            myCollectWeb.Reload();
                        }
                        else
                        {
                            myCollection.Visibility = Visibility.Visible;
                        }
                    }
                }
            }
        }

        private void Window_Drop(object sender, System.Windows.DragEventArgs e)
        {
        }

    }
}
