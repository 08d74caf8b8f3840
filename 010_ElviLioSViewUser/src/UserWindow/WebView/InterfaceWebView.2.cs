using System;
using ElviLio.Base;

namespace ElviLio.SViewUser.UserWindow.WebView
{
    /// <summary>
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


        void LoadUrl(String url);
        void Reload();

        SViewControl GetSViewControl();
    }

    public delegate void WebViewLoadedStartDelegate(InterfaceWebView sender);
    public delegate void WebViewLoadedDelegate(InterfaceWebView sender);
    /// <summary>
    /// message carries the load error text.
    /// </summary>
    public delegate void WebViewLoadErrorDelegate(InterfaceWebView sender,String message);

    /// <summary>
    /// fileName is the name to save under; fileUrl is where to fetch it.
    /// </summary>
    public delegate void DownloadFileDelegate(String fileName, String fileUrl);
    public delegate void OpenFileDelegate(String fileUrl);
    public delegate void UpdateUserInfoDelegate();
}
