/*
 * Hosts the cloud personal-space web page in a window and lets scripts on that page call back into
 * the application. On Loaded the window sets its title, points the browser at the configured cloud
 * path plus the myspace route and hooks navigation events. Every navigation removes the script
 * object, and a completed load restores it only when the page's scheme, host and port match
 * serverAddr, then aliases window.SViewApp to window.external. Closing the window reports result 1
 * through _resultHandler.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using ElviLio.Base;
using ElviLio.Base.Utils;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using ElviLio.PluginBase;
using ElviLio.Cloud.Utils;
using ElviLio.SViewUser;

namespace ElviLio.Plugin.Cloud
{
    /// <summary>
    /// 用来传递对象的委托
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="result"></param>
    public delegate void PassResultHandler(object sender, int result);

    /// <summary>
    /// CloudMainFrame.xaml 的交互逻辑
    /// </summary>
    public partial class CloudMainFrame : Window
    {
        #region 变量定义

        /// <summary>
        /// Set by SOpenCloudCommand and called from OnClosed with the value 1.
        /// </summary>
        public PassResultHandler _resultHandler;
        private SViewControl _sviewControl;
        public SViewControl ViewControl
        {
            get
            {
                return this._sviewControl;
            }
            set
            {
                this._sviewControl = value;
            }
        }

        // The cloud server's address is the setting "cloudPath", the written address when it is not set.
        private string cloudUrl = SViewUserParameter.GetSettingString("cloudPath", "http://10.0.88.152:8071") + "/windows/myspace";

        /// <summary>
        /// Same setting as cloudUrl without the /windows/myspace suffix; it serves both as the
        /// origin a loaded page must match and as the prefix for paths passed to OpenFile.
        /// </summary>
        public string serverAddr = SViewUserParameter.GetSettingString("cloudPath", "http://10.0.88.152:8071");

        #endregion

        public CloudMainFrame()
        {

            InitializeComponent();
        }

        //触发回传事件
        protected override void OnClosed(EventArgs e)
        {
            // The handler runs before base.OnClosed; the command's handler clears its reference to
            // this window and ends the command.
            if (this._resultHandler != null)
            {
                this._resultHandler(this, 1);
            }
            base.OnClosed(e);
        }

        #region 事件处理

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Title = ControlResource.FindString("CloudFrame_Title");

                // A malformed cloudPath setting makes new Uri in BindWebControl throw
                // UriFormatException, which propagates out of this handler.
                this.BindWebControl();
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion
        #region 方法函数

        private void BindWebControl()
        {
            this.webBrowserUserSpace.Source = new Uri(this.cloudUrl);

            this.webBrowserUserSpace.LoadCompleted += this.webBrowserUserSpace_LoadCompleted;
            this.webBrowserUserSpace.Navigating += this.webBrowserUserSpace_Navigating;

        }

        private void webBrowserUserSpace_Navigating(object sender, System.Windows.Navigation.NavigatingCancelEventArgs e)
        {
            // Removing the script object on every navigation means a new page never inherits
            // access from the previous one; LoadCompleted decides again for each page.
            this.webBrowserUserSpace.ObjectForScripting = null;
        }

        private void webBrowserUserSpace_LoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            // new Uri throws UriFormatException if serverAddr is not an absolute URI.
            Uri trustedUri = new Uri(this.serverAddr);
            // SchemeAndServer compares scheme, host and port with case ignored, so a page on the
            // same host but over https, or on another port, gets no script object; the path does
            // not matter.
            if (e.Uri == null || !e.Uri.IsAbsoluteUri || Uri.Compare(e.Uri, trustedUri, UriComponents.SchemeAndServer, UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase) != 0)
            {
                this.webBrowserUserSpace.ObjectForScripting = null;
                return;
            }
            // A new helper is built for each matching load; once it is the ObjectForScripting, the
            // eval makes window.SViewApp point at window.external so page scripts can call
            // SViewApp.OpenFile and the other public methods.
            SViewAppJSHelper jsHelper = new SViewAppJSHelper(this);
            //第一步,让js远程调用c# 应用SViewApp对象
            this.webBrowserUserSpace.ObjectForScripting = jsHelper;
            //第三步,让网页JS 执行js   windows对象的 就是 SViewApp
            this.webBrowserUserSpace.InvokeScript("eval", new object[] { 
           @"
            //设置SViewApp对象
            window.SViewApp = window.external;
            "});

        }

        #endregion
    }

    /// <summary>
    /// 用来 设置script对象的类型 , 如果 不写类型 默认为 public
    /// </summary>
    [ComVisible(true)]
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public class SViewAppJSHelper
    {

        private CloudMainFrame parentWindows;

        public SViewAppJSHelper(CloudMainFrame p)
        {
            this.parentWindows = p;
        }

        /// <summary>
        /// 调用方法,此方法可以被 JS 调用
        /// </summary>
        /// <param name="str"></param>
        public void ShowMessage(string str)
        {
            MessageBox.Show(str);
        }

        /// <summary>
        /// 打开文件
        /// </summary>
        /// <param name="cloudFileUrl"></param>
        public void OpenFile(string cloudFileUrl)
        {
            if (!string.IsNullOrWhiteSpace(cloudFileUrl))
            {

                // Plain concatenation with no separator, so the page must send a path that starts
                // with a slash, for example /files/a.svl becoming the server address followed by
                // that path.
                cloudFileUrl = this.parentWindows.serverAddr + cloudFileUrl;

                PluginManager plugManager = PluginManager.GetInstance();
 
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                // The OpenFile command receives the full server URL under the key FilePath.
                parameters.Add("FilePath", cloudFileUrl);
                plugManager.ExecuteCmd(@"OpenFile", parameters);
            }
        }
        /// <summary>
        /// 设置用户信息
        /// </summary>
        /// <param name="userInfo"></param>
        public void SetUserInfo(string userInfo)
        {
        }

    }
}
