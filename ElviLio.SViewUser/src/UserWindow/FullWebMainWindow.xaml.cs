/*
 * Hosts a browser control in a window that is hidden instead of destroyed when it is closed.
 * Window_Loaded asks WebViewHelper for an InterfaceWebView once and places it in contentControl,
 * and LoadUrl then passes non-blank addresses to it. Each close request is reported to the owner
 * through _resultHandler.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using CefSharp;
using CefSharp.Wpf;
using ElviLio.SViewUser;
using System.IO;
using ElviLio.SViewUser.Utils;
using ElviLio.SViewUser.UserWindow.WebView;


namespace ElviLio.SViewUser.UserWindow
{
    /// <summary>
    /// FullWebMainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class FullWebMainWindow : Window
    {
        /// <summary>
        /// Set from outside. Window_Closing calls it with this window and the fixed arguments 1,
        /// false, false.
        /// </summary>
        public PassResultHandler _resultHandler;
        public InterfaceWebView webView;
        private ElviLio.Base.SViewControl _sviewControl;

        public FullWebMainWindow(ElviLio.Base.SViewControl sviewControl)
        {
            _sviewControl = sviewControl;
            InitializeComponent();
        }
    
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The null check keeps one web view for the window's lifetime, even if Loaded fires
            // again after the window is shown anew.
            if (webView == null)
            {
                webView = WebViewHelper.Create(this._sviewControl);

                contentControl.Content = webView;
            }      
        }

        /// <summary>
        /// 加载指定页面.
        /// </summary>
        /// <param name="url"></param>
        public void LoadUrl(String url)
        {
            // Relies on webView having been created in Window_Loaded. Blank or null addresses are
            // ignored.
            if (!String.IsNullOrWhiteSpace(url))
            {
                webView.LoadUrl(url);
            }
        }

        /// <summary>
        /// 关闭窗口.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            //不销毁窗口
            if (this.Visibility == Visibility.Visible)
            {
                // Cancelling keeps the window and its browser alive so it can be shown again. A
                // close request made while the window is already hidden is not cancelled.
                e.Cancel = true;

                this.Visibility = Visibility.Hidden;
             
            }

            // Runs whether or not the close was cancelled.
            if (_resultHandler != null)
            {
                _resultHandler(this, 1, false, false);
            }

        }


    }
}
