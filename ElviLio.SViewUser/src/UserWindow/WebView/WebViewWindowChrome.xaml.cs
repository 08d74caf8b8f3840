/*
 * Wraps a CefSharp browser as an InterfaceWebView. Construction initialises the Cef runtime on
 * first use, creates the browser, and binds an SViewAppJSHelperChrome to it as SViewJSBridge.
 * After each main-frame load, a script aliases the bridge as window.SViewApp, so pages call the
 * same name as under the IE control. Requests from the helper (open, download, user update) are
 * re-raised as this control's own events, and load start, end and error are reported through the
 * WebView events. Keyboard handling forwards typed text to the browser by hand and adds F5 reload
 * and F12 developer tools.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using CefSharp;
using CefSharp.Wpf;

namespace ElviLio.SViewUser.UserWindow.WebView
{
    /// <summary>
    /// WebViewWindowChrome.xaml 的交互逻辑.
    /// </summary>
    public partial class WebViewWindowChrome : UserControl, WebView.InterfaceWebView
    {
        /// <summary>
        /// 打开云端文件事件.
        /// </summary>
        public event OpenFileDelegate OpeningFile;
        /// <summary>
        /// 下载云端文件事件.
        /// </summary>
        public event DownloadFileDelegate DownloadingFile;
        /// <summary>
        /// 网页加载完成事件.
        /// </summary>
        public event WebView.WebViewLoadedDelegate WebViewLoaded;
        /// <summary>
        /// 网页加载失败事件.
        /// </summary>
        public event WebView.WebViewLoadErrorDelegate WebViewLoadError;
        /// <summary>
        /// 网页开始加载事件.
        /// </summary>
        public event WebView.WebViewLoadedStartDelegate WebViewLoadStart;
        /// <summary>
        /// 更新用户信息事件.
        /// </summary>
        public event UpdateUserInfoDelegate UpdatingUserInfo;

        //WebView(WebBrowser).
        private CefSharp.Wpf.ChromiumWebBrowser webView = null;
        /// <summary>
        /// Created once in initWebView and kept for the control's lifetime. Its events are the path
        /// from page script to this control's events.
        /// </summary>
        private SViewAppJSHelperChrome helper = null;
        private ElviLio.Base.SViewControl _sviewControl;
        /// <summary>
        /// Records what the last F12 press did, so the next press does the opposite.
        /// </summary>
        private bool devToolsShowing = false;

        public PassResultHandler _resultHandler = null;

        public WebViewWindowChrome(ElviLio.Base.SViewControl sviewControl)
        {
            InitializeComponent();
            this._sviewControl = sviewControl;
            // InitializeComponent must run first, since initWebView places the browser into
            // contextHolder.
            this.initWebView(); 
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
           
        }

        /// <summary>
        /// 初始化WebView.<br />
        /// 必须由SViewApp启动.<br />
        /// </summary>
        private void initWebView()
        {
            // Cef can be initialised only once per process. Later instances reuse the running
            // runtime and the locale, user agent and command-line switches fixed by the first
            // instance.
            if (!CefSharp.Cef.IsInitialized)
            {
                CefSharp.Cef.Initialize(new CefSettings() { Locale = "zh-CN" , 
                    UserAgent = "Mozilla/5.0 (Windows; U; Windows NT 6.2; zh-CN) AppleWebKit/533+ (KHTML, like Gecko)" ,
CefCommandLineArgs = { { "disable-gpu", "1" }, { "enable-media-stream", "1" }}, //fix camera
                }, true,false);
                CefSharp.Cef.EnableHighDPISupport();
            }

            webView = new CefSharp.Wpf.ChromiumWebBrowser();
            contextHolder.Content = webView;


            helper = new SViewAppJSHelperChrome(this);
            helper.OpeningFile += Helper_OnOpenFile;
            helper.UpdatingUserInfo += Helper_UpdateUserInfo;
            helper.DownloadingFile += Helper_OnDownloadFile;
                
            // The helper is bound right after the browser is created and before any address is
            // set, so the first page can already reach it.
            webView.RegisterJsObject("SViewJSBridge", helper,false);
           
            webView.FrameLoadStart += WebView_FrameLoadStart;
            webView.FrameLoadEnd += WebView_FrameLoadEnd;
            webView.LoadError += WebView_LoadError;

            webView.PreviewTextInput += WebView_PreviewTextInput;
        }

        //处理回车键不生效的问题（还不知道原因）
        private void WebView_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            var inputString=e.Text;
            for (var i=0;i<inputString.Length;i++)
            {
                char c = inputString[i];
                // Each character of the composed text is sent to the browser host as its own key
                // event, in order.
                this.webView.GetBrowser().GetHost().SendKeyEvent(0x102,c,0);
            }
            
            // Marking the event handled stops the bubbling TextInput for the same text, so
            // characters reach the page only once, through the loop above.
            e.Handled = true; 
        }

        private void WebView_FrameLoadStart(object sender, CefSharp.FrameLoadStartEventArgs e)
        {
           
        }

        private void WebView_LoadError(object sender, CefSharp.LoadErrorEventArgs e)
        {
            if (WebViewLoadError != null)
            {
                // Only the error code, turned into text, is passed on. The failed address and the
                // error message are not forwarded.
                WebViewLoadError(this, e.ErrorCode.ToString());
            }
        }


        /// <summary>
        /// 辅助类事件处理代理.
        /// </summary>
        /// <param name="fileUrl"></param>
        private void Helper_OnOpenFile(string fileUrl)
        {
            if (OpeningFile != null)
            {
                OpeningFile(fileUrl);
            }
        }
        private void Helper_UpdateUserInfo()
        {
            if (UpdatingUserInfo != null)
            {
                UpdatingUserInfo();
            }
        }
        
        private void Helper_OnDownloadFile(string fileName, string fileUrl)
        {
            if (DownloadingFile != null)
            {
                DownloadingFile(fileName, fileUrl);
            }
        }

        /// <summary>
        /// 加载URL.
        /// </summary>
        /// <param name="url"></param>
        public void LoadUrl(string url)
        {
            //调用加载开始接口.
            if (WebViewLoadStart != null)
            {
                // The start event fires here, only for loads started through this method.
                // FrameLoadStart does nothing, so navigation started by the page itself raises no
                // start event.
                WebViewLoadStart(this);
            }
            // Setting Address starts the navigation, and the call returns without waiting for the
            // load.
            webView.Address = url;
        }

        public void Reload()
        {
            webView.Reload();
        }

        /// <summary>
        /// 加载web完成.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void WebView_FrameLoadEnd(object sender, CefSharp.FrameLoadEndEventArgs e)
        {
            //为兼容IE, 对SViewApp进行一次全局变量赋值.
            if (e.Frame.IsMain)
            {
                // The bridge name must match the one given to RegisterJsObject. Subframes are
                // skipped, so the alias and WebViewLoaded happen once per main page load.
                var script = @"
                //设置SViewApp对象
                //设置SViewApp对象
                window.SViewApp = SViewJSBridge;
                //alert('test!');
                ";
                // The script runs asynchronously, so WebViewLoaded below may fire before the alias
                // exists in the page.
                this.webView.ExecuteScriptAsync(script);

                //调用加载完成接口.
                if (WebViewLoaded != null)
                {
                    WebViewLoaded(this);
                }
            }
        }

        public ElviLio.Base.SViewControl GetSViewControl()
        {
            // The helper uses this to write user information into the control's parameters.
            return this._sviewControl;
        }       



        /// <summary>
        /// 绑定开/关调试工具的组合按键事件: F12.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Only F5 and F12 are handled. Other keys are left to the default handling.
            switch (e.Key)
            {
                case Key.F5://刷新.
                    webView.Reload();
                    break;
                case Key.F12://开/关调试工具.
                    if (devToolsShowing)
                    {
                        webView.CloseDevTools();
                        devToolsShowing = false;
                    }
                    else
                    {
                        webView.ShowDevTools();
                        devToolsShowing = true;
                    }
                    break;
            }
        }



    }
}
