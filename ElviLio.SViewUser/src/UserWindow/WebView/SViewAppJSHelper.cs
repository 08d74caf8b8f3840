/*
 * Exposes methods that pages in the embedded browsers call from script, with one class per
 * browser. The Chrome version turns a relative cloud path into a full address, checks its scheme,
 * and raises OpeningFile or DownloadingFile for its web view to forward. The IE version sends its
 * open request straight to the plugin manager as an "OpenFile" command. Both write user
 * information into the parameters of the SViewControl owned by the web view passed to the
 * constructor, and both raise UpdatingUserInfo when a page asks for a refresh.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows;

using ElviLio.PluginBase;
using ElviLio.Base;
using ElviLio.SViewUser.Utils;


namespace ElviLio.SViewUser.UserWindow.WebView
{
    /// <summary>
    /// SView App JS辅助助手 Chrome浏览器版.<br />
    /// 2014/9/24 17:09:05.
    /// </summary>
    public class SViewAppJSHelperChrome : InterfaceJSHelper
    {
        public event OpenFileDelegate OpeningFile;
        public event UpdateUserInfoDelegate UpdatingUserInfo;
        public event DownloadFileDelegate DownloadingFile;

        /// <summary>
        /// The owning web view, used only to reach its SViewControl.
        /// </summary>
        private InterfaceWebView parentWindows;

        public SViewAppJSHelperChrome(InterfaceWebView p)
        {
            this.parentWindows = p;
        }

        /// <summary>
        /// Lets page script show a plain message box.
        /// </summary>
        public void ShowMessage(String str)
        {
            MessageBox.Show(str);
        }

        /// <summary>
        /// 下载云端文件.
        /// </summary>
        /// <param name="fileName">指定保存时使用的文件名, 空则自动识别.</param>
        /// <param name="cloudFileUrl">云端文件URL路径, 即服务器上的相对URL路径.</param>
        public void DownloadFile(string fileName, string cloudFileUrl)
        {
            //检查并退出本机摄像机.
            PluginManager pluginManager = PluginManager.GetInstance();
            // An empty parameter set is sent with "MutexCommand" before anything else, even when
            // the address later turns out to be blank.
            Dictionary<string, Object> para = new Dictionary<string, object>();
            pluginManager.ExecuteCmd("MutexCommand", para);

            if (!String.IsNullOrWhiteSpace(cloudFileUrl))
            {
                // The relative path is appended directly to the base from URL_Tool_DownloadFormat
                // and no separator is added, so the joined text must already form a valid path.
                // This step sits before the try block, so the catch covers only the scheme check
                // and the event handlers.
                cloudFileUrl = ElviLio.SViewUser.Utils.UrlHelper.GetUrl(ElviLio.SViewUser.Utils.UrlEnum.URL_Tool_DownloadFormat) + cloudFileUrl;
                try
                {
                    // The check runs after prefixing, so the base decides the scheme. A failing
                    // address is shown in quotes and no event is raised.
                    if (!cloudFileUrl.StartsWith("http://") && !cloudFileUrl.StartsWith("https://"))
                    {
                        MessageBox.Show(ElviLio.Base.Utils.ControlResource.FindString("ErrorURLFormat") + "\"" + cloudFileUrl + "\"");
                        return;
                    }

                    if (DownloadingFile != null)
                    {
                        // fileName is passed on unchanged, including when it is blank. Per the
                        // summary, a blank name means the receiver picks the name.
                        DownloadingFile.Invoke(fileName, cloudFileUrl);
                    }
                }
                catch (Exception exp)
                {
                    // Any exception from the handlers is reported with its full text instead of
                    // reaching the page.
                    MessageBox.Show(ElviLio.Base.Utils.ControlResource.FindString("SViewAppJSHelperChrome_Download_error") + exp.ToString());
                }
            }
            else
            {
                MessageBox.Show(ElviLio.Base.Utils.ControlResource.FindString("Download_URL_is_empty_Please_notify_the_administrator_to_repair"));
            }
        }

        /// <summary>
        /// 打开云端文件.
        /// </summary>
        /// <param name="cloudFileUrl">云端文件URL路径, 即服务器上的相对URL路径.</param>
        public void OpenFile(string cloudFileUrl)
        {
            //检查并退出本机摄像机.
            PluginManager pluginManager = PluginManager.GetInstance();
            Dictionary<string, Object> para = new Dictionary<string, object>();
            pluginManager.ExecuteCmd("MutexCommand", para);

            if (!String.IsNullOrWhiteSpace(cloudFileUrl))
            {
                // Uses the same prefixing and scheme rule as DownloadFile.
                cloudFileUrl = ElviLio.SViewUser.Utils.UrlHelper.GetUrl(ElviLio.SViewUser.Utils.UrlEnum.URL_Tool_DownloadFormat) + cloudFileUrl;
                try
                {
                    if (!cloudFileUrl.StartsWith("http://") && !cloudFileUrl.StartsWith("https://"))
                    {
                        MessageBox.Show(ElviLio.Base.Utils.ControlResource.FindString("ErrorURLFormat") + "\"" + cloudFileUrl + "\"");
                        return;
                    }

                    if (OpeningFile != null)
                    {
                        // The Chrome web view subscribes to this and re-raises it as its own
                        // OpeningFile event.
                        OpeningFile.Invoke(cloudFileUrl);
                    }
                }
                catch (Exception exp)
                {
                    MessageBox.Show(ElviLio.Base.Utils.ControlResource.FindString("SViewAppJSHelperChrome_OpenFile_error") + exp.ToString());
                }
            }
            else
            {
                MessageBox.Show(ElviLio.Base.Utils.ControlResource.FindString("OpenFile_URL_is_empty_Please_notify_the_administrator_to_repair"));
            }
        }

        /// <summary>
        /// 设置SView App用户信息.<br />
        /// 格式：用户信息JSON.
        /// </summary>
        /// <param name="userInfo">用户信息JSON</param>
        public void SetUserInfo(string userInfo)
        {
            //更新某用户信息.
            if (!String.IsNullOrWhiteSpace(userInfo))
            {
                // The whole string is stored as is in UserName, without parsing. Blank input keeps
                // the old value.
                this.parentWindows.GetSViewControl().GetParameters().UserName = userInfo;
            }
        }


        /// <summary>
        /// 通知主窗口更新保存的用户信息.
        /// </summary>
        public void userInfoUpdate()
        {
            // Each web view subscribes in its initWebView, so a helper built there has a handler.
            UpdatingUserInfo.Invoke();
        }



    }//SViewAppJSHelperChrome.


    /// <summary>
    /// SView App JS辅助助手 IE版.
    /// </summary>
    [ComVisible(true)]
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public class SViewAppJSHelperIE : InterfaceJSHelper
    {
        /// <summary>
        /// The class is ComVisible because the IE control gives it to the WebBrowser as
        /// ObjectForScripting, where page script reaches it as window.external.
        /// </summary>
        public event OpenFileDelegate OpeningFile;
        public event DownloadFileDelegate DownloadingFile;
        public event UpdateUserInfoDelegate UpdatingUserInfo;

        private InterfaceWebView parentWindows;

        public SViewAppJSHelperIE(InterfaceWebView p)
        {
            this.parentWindows = p;
        }

        public void ShowMessage(String str)
        {
            MessageBox.Show(str);
        }

        /// <summary>
        /// This base is prepended in OpenFile. Only code in this assembly can set it, and a null
        /// value adds nothing to the path.
        /// </summary>
        public string serverAddr { get; internal set; }

        public void OpenFile(string cloudFileUrl)
        {
            if (!String.IsNullOrWhiteSpace(cloudFileUrl))
            {
                // Unlike the Chrome version, this method makes no scheme check and sends no
                // "MutexCommand" first.
                cloudFileUrl = serverAddr + cloudFileUrl;

                //通知上层插件打开文件.
                PluginManager pluginManager = PluginManager.GetInstance();
                Dictionary<String, Object> para = new Dictionary<string, object>();
                para.Add("FilePath", cloudFileUrl);
                // The full address goes to the plugin under the key "FilePath", and no event is
                // raised.
                pluginManager.ExecuteCmd("OpenFile", para);
            }
        }

        public void SetUserInfo(string userInfo)
        {
            //更新某用户信息.
            if (!String.IsNullOrWhiteSpace(userInfo))
            {
                this.parentWindows.GetSViewControl().GetParameters().UserName = userInfo;
            }
        }

        public void userInfoUpdate()
        {
            UpdatingUserInfo.Invoke();
        }



    }//SViewAppJSHelperIE.

}//ElviLio.SViewUser.UserWindow.WebView.
