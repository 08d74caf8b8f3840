using System.Security.Permissions;
using CefSharp.Wpf;

using ElviLio.Base;

namespace ElviLio.SViewUser.UserWindow.WebView
{
    /// <summary>
    /// 打开云端文件委托.
    /// </summary>
    /// <param name="url"></param>
    public delegate void OpenFileDelegate(string url);

    /// <summary>
    /// 下载云端文件委托.
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="url"></param>
    public delegate void DownloadFileDelegate(string fileName, string url);

    /// <summary>
    /// 网页加载完毕委托.
    /// </summary>
    /// <param name="webView"></param>
    public delegate void WebViewLoadedDelegate(InterfaceWebView webView);

    /// <summary>
    /// 网页开始加载委托.
    /// </summary>
    /// <param name="webView"></param>
    public delegate void WebViewLoadedStartDelegate(InterfaceWebView webView);

    /// <summary>
    /// 网页加载错误委托.
    /// </summary>
    /// <param name="errorCode"></param>
    public delegate void WebViewLoadErrorDelegate(InterfaceWebView webView, string errorCode);


    /// <summary>
    /// SViewApp Web浏览器控件.
    /// </summary>
    public interface InterfaceWebView
    {
        event OpenFileDelegate OpeningFile;
        event DownloadFileDelegate DownloadingFile;
        event WebViewLoadedDelegate WebViewLoaded;
        event WebViewLoadErrorDelegate WebViewLoadError;
        event WebViewLoadedStartDelegate WebViewLoadStart;

        /// <summary>
        /// 加载URL.
        /// </summary>
        /// <param name="url"></param>
        void LoadUrl(string url);

        /// <summary>
        /// 重新加载当前URL(刷新).
        /// </summary>
        void Reload();

        /// <summary>
        /// 获取SViewControl.
        /// </summary>
        /// <returns></returns>
        ElviLio.Base.SViewControl GetSViewControl();


        
    }//InterfaceWebView.
}
