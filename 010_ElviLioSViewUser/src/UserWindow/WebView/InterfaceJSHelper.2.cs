using System;
using Newtonsoft.Json;

namespace ElviLio.SViewUser.UserWindow.WebView
{
    /// <summary>
    /// Methods the web view's script side can call; the events pass on the matching requests.
    /// </summary>
    public interface InterfaceJSHelper
    {
        event OpenFileDelegate OpeningFile;
        event DownloadFileDelegate DownloadingFile;
        event UpdateUserInfoDelegate UpdatingUserInfo;

        void ShowMessage(String str);
        void OpenFile(String cloudFileUrl);
        void SetUserInfo(String userInfo);

        void userInfoUpdate();
    }


}
