/*
 * Opens the full web main window for the SView control and asks the user to log in first when no
 * online session id is stored. OnExecute fetches the control and runs InitControl. InitControl
 * creates the main window once, makes it visible and gives it, and any login window, the same
 * ResultHander callback. ResultHander keeps the main window after a successful login; any other
 * result ends in Close, which closes the login window and hides the main window.
 */
using ElviLio.Base;
using ElviLio.SViewUser;
using ElviLio.SViewUser.UserWindow;
using ElviLio.SViewUser.Utils;
using System;
using System.Windows;

namespace ElviLio.SViewUser
{
    class OpenUserFullWebCommand : SAsyncCommand
    {
        SViewControl _sviewControl;
        public FullWebMainWindow _mainWindow;
        UserLoginWindow _loginWindow;

        public override void OnExecute()
        {
            _sviewControl = GetManager().GetSView();
            InitControl();
        }

        private void InitControl()
        {
            UrlHelper.Init(ProductType.HybirdWebEmbedEnterprise);
            // Without an SView control nothing is created or shown, and Close is not called.
            if (_sviewControl == null)
            {
                return;
            }
            if (_mainWindow == null)
            {
                _mainWindow = new FullWebMainWindow(_sviewControl);
            }
            //先弹出主界面
            if (_mainWindow != null)
            {
                _mainWindow.Visibility = System.Windows.Visibility.Visible;
                _mainWindow._resultHandler = new PassResultHandler(ResultHander);
            }

            //判断是否有本地Cookie
            if (string.IsNullOrEmpty(LoginUserGlobal.OnlineId))
            {
                //弹出登录窗体
                _loginWindow = new UserLoginWindow(_sviewControl);
                // The login window reports to the same ResultHander as the main window;
                // ResultHander tells them apart by the sender's type.
                _loginWindow._resultHandler = new PassResultHandler(ResultHander);
                _loginWindow.Show();

                //只弹出登录窗体，登录成功后 在弹出主界面
            }
            else
            {
                //加载控件传入参数 也就是登录的cookie值
                _mainWindow.LoadUrl(string.Format(UrlHelper.GetUrl(UrlEnum.URL_Tool_LoginFormat), LoginUserGlobal.UserInfo.nickname, LoginUserGlobal.UserPassword));

                _mainWindow.Show();
            }
        }

        private void ResultHander(object sender, int result, bool isRememberStatePass, bool isAutomaticLogin)
        {
            //主界面展示处理
            if (!string.IsNullOrEmpty(LoginUserGlobal.OnlineId))
            {
                if (_mainWindow.IsVisible)
                {
                    _mainWindow.Hide();
                }
                else
                {
                    _mainWindow.Show();
                }
            }

            //登录成功，设置账户
            if ((_mainWindow != null && sender is UserLoginWindow) && (_sviewControl != null && LoginUserGlobal.UserInfo != null))
            {
                _sviewControl.GetParameters().UserName = LoginUserGlobal.UserInfo.nickname;
            }

            //登录成功后显示主界面，登录窗体正在关闭
            if (sender is UserLoginWindow && result == 1)
            {
                // Result 1 from the login window counts as success: the reference is cleared so a
                // later Close does not close it again, and the method returns before reaching
                // Close.
                _loginWindow = null;
                _mainWindow.Show();
                return;
            }

            Close();
        }

        public override void Close()
        {
            if (_loginWindow != null)
            {
                // Goes through the login window's own Dispatcher, so Close can also be called from
                // a thread other than that window's.
                _loginWindow.Dispatcher.Invoke(new Action(() =>
                {
                    _loginWindow.Close();
                }));
            }
            if (_mainWindow != null)
            {
                _mainWindow._resultHandler = null;
                _mainWindow.Visibility = System.Windows.Visibility.Collapsed;
            }
            base.Close();
        }

        protected override void OnAsyncExecute(string[] arg0)
        {
        }
    }

}
