/*
 * Wraps the WPF WebBrowser as an InterfaceWebView. Before the browser is created, initWebView
 * writes a FEATURE_BROWSER_EMULATION registry value for this process, derived from the installed
 * Internet Explorer version read from the registry. The SViewAppJSHelperIE is set as
 * ObjectForScripting. After each completed load, a script makes window.SViewApp refer to
 * window.external, which matches the name the Chrome control exposes. Navigating and LoadCompleted
 * are reported through WebViewLoadStart and WebViewLoaded, and the helper's user update is
 * re-raised as UpdatingUserInfo.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Shapes;


namespace ElviLio.SViewUser.UserWindow.WebView
{
    /// <summary>
    /// WebViewWindowIE.xaml 的交互逻辑
    /// </summary>
    public partial class WebViewWindowIE : UserControl, WebView.InterfaceWebView
    {
        //WebView(WebBrowser).
        private System.Windows.Controls.WebBrowser webView = null;
        private ElviLio.Base.SViewControl _sviewControl;
        SViewAppJSHelperIE helper;
        public PassResultHandler _resultHandler = null;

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

        public WebViewWindowIE(ElviLio.Base.SViewControl sviewControl)
        {
            InitializeComponent();
            this._sviewControl = sviewControl;
            this.initWebView(); 
        }

        /// <summary>
        /// 初始化WebView.<br />
        /// 必须由SViewApp启动.<br />
        /// </summary>
        private void initWebView()
        {
            // This runs before the WebBrowser is created, so the value is already in the registry
            // when the control starts. The process name is used, so a renamed executable gets its
            // own entry.
            FixBrowserVersion(Process.GetCurrentProcess().ProcessName, GetEmbVersion());


            this.webView = new System.Windows.Controls.WebBrowser();
            this.contextHolder.Content = this.webView;

            helper = new SViewAppJSHelperIE(this);
            helper.OpeningFile += new OpenFileDelegate(Helper_OnOpenFile);
            helper.UpdatingUserInfo += new UpdateUserInfoDelegate(Helper_UpdatingUserInfo);
            
            // The helper's public members become callable from page script as window.external.
            this.webView.ObjectForScripting = this.helper;
            
            this.webView.LoadCompleted += new LoadCompletedEventHandler(WebView_LoadCompleted);
            this.webView.Navigating += WebView_Navigating;
        }

        //IE版本
        void Helper_UpdatingUserInfo()
        {
            if (UpdatingUserInfo != null)
            {
                UpdatingUserInfo();
            }
        }

        private void WebView_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            //调用加载开始接口.
            if (WebViewLoadStart != null)
            {
                // Unlike the Chrome control, this fires for every navigation, including those
                // started by the page.
                WebViewLoadStart(this);
            }
        }



        private void Helper_OnOpenFile(string fileUrl)
        {
            if (OpeningFile != null)
            {
                OpeningFile(fileUrl);
            }
        }

        /// <summary>
        /// 设置浏览器内核版本.<br />
        /// 应用程序名(正常为当前程序名).
        /// </summary>
        public static void FixBrowserVersion()
        {
            // The name comes from the executing assembly's file, without extension. This can
            // differ from the process name used by initWebView.
            FixBrowserVersion(System.IO.Path.GetFileNameWithoutExtension(System.Reflection.Assembly.GetExecutingAssembly().Location));
        }
        /// <summary>
        /// 设置浏览器内核版本.<br />
        /// 应用程序名(正常为当前程序名).
        /// </summary>
        /// <param name="appName">应用程序名(正常为当前程序名).</param>
        public static void FixBrowserVersion(String appName)
        {
            FixBrowserVersion(appName, GetEmbVersion());
        }
        /// <summary>
        /// 设置浏览器内核版本.<br />
        /// </summary>
        /// <param name="appName">应用程序名(正常为当前程序名).</param>
        /// <param name="ieVer">IE内核版本.</param>
        public static void FixBrowserVersion(String appName, int ieVer)
        {
            // Makes four writes: the plain name and the ".vshost.exe" name, each under both the
            // local-machine and current-user roots. Each write fails on its own without stopping
            // the rest.
            FixBrowserVersion_Internal("HKEY_LOCAL_MACHINE", appName + ".exe", ieVer);
            FixBrowserVersion_Internal("HKEY_CURRENT_USER", appName + ".exe", ieVer);

            FixBrowserVersion_Internal("HKEY_LOCAL_MACHINE", appName + ".vshost.exe", ieVer);
            FixBrowserVersion_Internal("HKEY_CURRENT_USER", appName + ".vshost.exe", ieVer);
        }
        private static void FixBrowserVersion_Internal(string root, string appName, int ieVer)
        {
            // Any exception is swallowed, leaving the setting unchanged for that root. An example
            // is denied write access to HKEY_LOCAL_MACHINE.
            try
            {
                // On a 64-bit system only the Wow6432Node branch is written.
                if (Environment.Is64BitOperatingSystem)
                {
                    // Registry.SetValue creates the key if it is missing and stores the int as a
                    // DWORD named after the executable.
                    Microsoft.Win32.Registry.SetValue(root + @"\Software\Wow6432Node\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION", appName, ieVer);
                }
                else
                {
                    Microsoft.Win32.Registry.SetValue(root + @"\Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION", appName, ieVer);
                }
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// 获取当前浏览器版本对应的内核版本号.
        /// </summary>
        /// <returns></returns>
        public static int GetEmbVersion()
        {
            //内核版本号.
            int ver = GetBrowserVersion();
            // Worked values: 11 gives 11001, 10 gives 10001, 9 gives 9999, 8 gives 8888. 7 or
            // lower, including 0 when nothing was found, gives 7000.
            if (ver > 9)
            {
                return ver * 1000 + 1;
            }
            else if (ver > 7)
            {
                return ver * 1111;
            }

            return 7000;
        }
        /// <summary>
        /// 获取当前浏览器版本.
        /// </summary>
        /// <returns></returns>
        public static int GetBrowserVersion()
        {
            // keys[0] is never read. The loop starts at 1, and root holds the full key path
            // separately.
            String[] keys =
            {
                @"Software\Microsoft\Internet Explorer",// IE
                "svcVersion",            // 大于IE8
                "svcUpdateVersion",    // 大于IE8
                "Version",            // 大于IE8
                "W2kVersion"        // IE8
            };
            int maxVer = 0;
            string root = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Internet Explorer";
            for (int i = 1; i < keys.Length; i++)
            {
                // A missing value yields the default "0". A missing key yields null, which
                // Convert.ToString turns into an empty string that fails to parse and is skipped.
                String verStr = Convert.ToString(Microsoft.Win32.Registry.GetValue(root, keys[i], "0"));
                if (verStr != null)
                {
                    //去小数点.
                    int sp = verStr.IndexOf('.');
                    // Only the major part is kept, so "11.0.9600.0" becomes "11". A string
                    // starting with '.' is left whole and then fails to parse.
                    if (sp > 0)
                    {
                        verStr = verStr.Substring(0, sp);
                    }
                    //转int.
                    int verInt = 0;
                    if (Int32.TryParse(verStr, out verInt))
                    {
                        // The highest major number across all the values wins, so a larger
                        // svcVersion outranks an older Version entry.
                        maxVer = Math.Max(maxVer, verInt);
                    }
                }
            }
            // Returns 0 when none of the values parse.
            return maxVer;
        }

        /// <summary>
        /// 加载URL.
        /// </summary>
        /// <param name="url"></param>
        public void LoadUrl(string url)
        {
            // new Uri throws for null or relative addresses. The navigation itself completes later
            // and is reported through Navigating and LoadCompleted.
            this.webView.Navigate(new Uri(url));
        }

        /// <summary>
        /// 加载web完成.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void WebView_LoadCompleted(object sender, NavigationEventArgs e)
        {
            //为兼容IE, 对SViewApp进行一次全局变量赋值.
            this.webView.InvokeScript("eval", new object[] { @"
            //设置SViewApp对象
            window.SViewApp = window.external;
            " });

            //调用加载完成接口.
            if (WebViewLoaded != null)
            {
                // InvokeScript has already returned at this point, so window.SViewApp exists when
                // listeners are told.
                WebViewLoaded(this);
            }
        }

        public ElviLio.Base.SViewControl GetSViewControl()
        {
            return this._sviewControl;
        }

        public void Reload()
        {
            this.webView.Refresh();
        }
    }//WebViewWindowIE.
}
