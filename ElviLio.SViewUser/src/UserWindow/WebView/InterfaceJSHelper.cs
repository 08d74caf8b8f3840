using System;
using Newtonsoft.Json;

namespace ElviLio.SViewUser.UserWindow.WebView
{
    /// <summary>
    /// JS支持助手接口.<br />
    /// 其方法由网页中的JavaScript调用.
    /// Methods the web view's script side can call; the events pass on the matching requests.
    /// </summary>
    public interface InterfaceJSHelper
    {
        event OpenFileDelegate OpeningFile;
        event DownloadFileDelegate DownloadingFile;
        event UpdateUserInfoDelegate UpdatingUserInfo;

        /// <summary>
        /// 显示消息框.
        /// </summary>
        /// <param name="str"></param>
        void ShowMessage(String str);

        /// <summary>
        /// 加载指定文件.
        /// </summary>
        /// <param name="cloudFileUrl"></param>
        void OpenFile(String cloudFileUrl);

        /// <summary>
        /// 设置用户信息.
        /// </summary>
        /// <param name="userInfo"></param>
        void SetUserInfo(String userInfo);

        void userInfoUpdate();
    }


}
