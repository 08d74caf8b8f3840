using System;
using System.Collections.Generic;
using System.Windows;
using ElviLio.Base;
using ElviLio.PluginBase;
using ElviLio.SViewUser.Utils;

namespace ElviLio.SViewUser
{
    /// <summary>
    /// 登录命令 ("UserLoginWindowCommand"): signs in. With auto sign-in remembered and a session
    /// kept, the user centre opens at once on the kept session (its offline user info comes from
    /// the settings); otherwise the sign-in window is shown when IsShowLoginWindow. A sign-in
    /// through the window keeps the session, the user info and the remember/auto flags in the
    /// settings; the window itself then opens the user centre.
    /// </summary>
    public class UserLoginWindowCommand : SCommand
    {
        private UserLoginWindow _loginWindow;

        public bool IsShowLoginWindow { get; set; }

        public override void OnExecute()
        {
            string onlineId = SViewUserParameter.GetSettingString("onlineId");
            if (SViewUserParameter.GetSettingString("checkLoginState") == "1" && !string.IsNullOrEmpty(onlineId))
            {
                LoginUserGlobal.OnlineId = onlineId;
                PluginManager.GetInstance().ExecuteCmd("OpenUserHybirdWeb");
                Close();
                return;
            }
            if (!IsShowLoginWindow)
            {
                Close();
                return;
            }
            _loginWindow = new UserLoginWindow(GetManager().GetSView());
            _loginWindow._resultHandler = new PassResultHandler(ResultHander);
            _loginWindow.Show();
        }

        private void ResultHander(object sender, int result, bool isRememberStatePass, bool isAutomaticLogin)
        {
            if (result == 1)
            {
                string userName = _loginWindow.textBoxAccount.Text.Trim();
                string passWord = _loginWindow.textBoxPassword.Password.Trim();
                LoginUserGlobal.UserPassword = passWord;
                SViewUserParameter.UpdateSettingString("onlineId", LoginUserGlobal.OnlineId);
                SViewUserParameter.UpdateSettingString("checkLoginState", isAutomaticLogin ? "1" : "0");
                SViewUserParameter.UpdateSettingString("checkRememberState", isRememberStatePass ? "1" : "0");
                SViewUserParameter.UpdateSettingString("userName", isRememberStatePass ? userName : null);
                SViewUserParameter.UpdateSettingString("passWord", isRememberStatePass ? passWord : null);
                UserEnt user = LoginUserGlobal.UserInfo;
                if (user != null)
                {
                    SViewUserParameter.UpdateSettingString("nickName", user.nickname);
                    SViewUserParameter.UpdateSettingString("userHeadImage", user.photo);
                    SViewUserParameter.UpdateSettingString("userSpacesize", user.userspacesize);
                    SViewUserParameter.UpdateSettingString("usedSpacesize", user.usedspacesize);
                }
            }
            Close();
        }
    }

    /// <summary>
    /// 打开用户中心 ("OpenUserHybirdWeb"): shows the user centre of the signed-in user. The window
    /// hides when closed, so one window serves the whole session; signing out or switching user
    /// closes it for good.
    /// </summary>
    public class OpenUserHybirdWebCommand : SCommand
    {
        private static UserMainWindow _mainWindow;

        public override void OnExecute()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                if (_mainWindow == null)
                {
                    _mainWindow = new UserMainWindow(GetManager().GetSView());
                    _mainWindow._resultHandler = new PassResultHandlerUser(ResultHander);
                }
                _mainWindow.Show();
                _mainWindow.Activate();
            }));
            Close();
        }

        private static void ResultHander(object sender, bool isChangeUser)
        {
            if (isChangeUser)
            {
                _mainWindow = null;
            }
        }
    }

    /// <summary>
    /// 下载文件 ("DownloadFile"): downloads the cloud file at FilePath (an absolute address) as
    /// FileName into the download folder, then opens it.
    /// </summary>
    public class DownloadFileCommand : SCommand
    {
        public string FileName { get; set; }

        public string FilePath { get; set; }

        public override void OnExecute()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                DownLoadDataModel dataModel = new DownLoadDataModel { name = FileName, file = FilePath, saveFilePath = UserUtility.DownloadDirectory };
                DownLoadFileProgressWindow progressWindow = new DownLoadFileProgressWindow(dataModel);
                if (progressWindow.ShowDialog() == true)
                {
                    Dictionary<string, object> parameters = new Dictionary<string, object>();
                    parameters.Add("FilePath", progressWindow.saveModelPath);
                    parameters.Add("RecentlyOpenName", FileName);
                    PluginManager.GetInstance().ExecuteCmd("OpenFile", parameters);
                }
            }));
            Close();
        }
    }

    /// <summary>
    /// 本机初始化 ("UserComputerInit", the Enterprise mode's start, run on its own thread): reads
    /// this computer's device id and address, which the sign-in sends, off the UI thread, then
    /// signs in on the UI thread.
    /// </summary>
    public class UserComputerInitCommand : SCommand
    {
        public override void OnExecute()
        {
            Computer.Instance();
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("IsShowLoginWindow", true);
                PluginManager.GetInstance().ExecuteCmd("UserLoginWindowCommand", parameters);
            }));
            Close();
        }
    }
}
