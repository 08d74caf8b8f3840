using System;
using ElviLio.Base;

namespace ElviLio.SViewUser.UserWindow.WebView
{
    /// <summary>
    /// SViewApp Web浏览器控件.
    /// Web view wrapper: loading, reload, and load, download and open events.
    /// </summary>
    public interface InterfaceWebView
    {
        event OpenFileDelegate OpeningFile;
        event DownloadFileDelegate DownloadingFile;

        event WebViewLoadedStartDelegate WebViewLoadStart;
        event WebViewLoadedDelegate WebViewLoaded;
        event WebViewLoadErrorDelegate WebViewLoadError;
        event UpdateUserInfoDelegate UpdatingUserInfo;


        /// <summary>
        /// 加载URL.
        /// </summary>
        /// <param name="url"></param>
        void LoadUrl(String url);

        /// <summary>
        /// 重新加载当前URL(刷新).
        /// </summary>
        void Reload();

        /// <summary>
        /// 获取SViewControl.
        /// </summary>
        /// <returns></returns>
        SViewControl GetSViewControl();
    }

    /// <summary>
    /// 网页开始加载委托.
    /// </summary>
    public delegate void WebViewLoadedStartDelegate(InterfaceWebView sender);
    /// <summary>
    /// 网页加载完毕委托.
    /// </summary>
    public delegate void WebViewLoadedDelegate(InterfaceWebView sender);
    /// <summary>
    /// 网页加载错误委托.
    /// message carries the load error text.
    /// </summary>
    public delegate void WebViewLoadErrorDelegate(InterfaceWebView sender,String message);

    /// <summary>
    /// 下载云端文件委托.
    /// fileName is the name to save under; fileUrl is where to fetch it.
    /// </summary>
    public delegate void DownloadFileDelegate(String fileName, String fileUrl);
    /// <summary>
    /// 打开云端文件委托.
    /// </summary>
    public delegate void OpenFileDelegate(String fileUrl);
    /// <summary>
    /// 更新用户信息委托.
    /// </summary>
    public delegate void UpdateUserInfoDelegate();
}
