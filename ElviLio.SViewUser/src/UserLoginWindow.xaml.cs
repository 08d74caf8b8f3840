/*
 * Runs the sign-in dialog: it fills localized captions, restores saved credentials and auto-login
 * choices, then signs the user in by password, SMS code, WeChat or QQ. Each route posts to a login
 * URL from UrlHelper and stores the returned ids in LoginUserGlobal. For the App product type it
 * then fetches extra account details. Success sets isSuccessed to 1 before the window closes.
 * Window_Closing then reports that value and the active tab's auto-login box to _resultHandler,
 * and CloseCurrentWindow asks the plugin manager to open the user web view.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Runtime.InteropServices;
using System.Management;
using System.Text.RegularExpressions;
using ElviLio.Base;
using ElviLio.PluginBase;
using ElviLio.SViewUser.Utils;
using ElviLio.Base.Utils;

namespace ElviLio.SViewUser
{
    /// <summary>
    /// UserLoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class UserLoginWindow : Window
    {
        /// <summary>
        /// Culture tag sent as the lang parameter of every request; it is fixed once in the
        /// constructor.
        /// </summary>
        string langName = "";

        //手机验证码获取倒数计时器
        private DispatcherTimer timer = new DispatcherTimer();
        /// <summary>
        /// Seconds left before the verification-code button is re-enabled; Timer_Tick resets it to
        /// 60 when it reaches zero.
        /// </summary>
        private int countSecond = 60;

        //返回结果
        private int isSuccessed = 0;
        /// <summary>
        /// Receives isSuccessed (0 or 1) and the auto-login choice when the window closes, through
        /// ResultHander. isSuccessed stays 0 unless a login route succeeds.
        /// </summary>
        public PassResultHandler _resultHandler;

        SViewControl _sviewControl;

        /// <summary>
        /// 构造方法
        /// </summary>
        public UserLoginWindow(SViewControl sviewControl)
        {
            _sviewControl = sviewControl;
            InitializeComponent();
            // The named controls exist only after InitializeComponent, so the captions are set
            // after it.
            PhoneLoginTabItem.Header = ControlResource.FindString("MobileLogin");
            phoneText.Text = ControlResource.FindString("InputMobliephonenumber");
            passwordHintTextBlock8.Text = ControlResource.FindString("InputVerificationCode");
            LoginTip.Text = ControlResource.FindString("Verify_login_and_automatically_create_sview_account");
            WechatLabel.Content = ControlResource.FindString("WeChatLogin");
            QQLabel.Content = ControlResource.FindString("QQLogin");
            ValidateButton.Content = ControlResource.FindString("GetVerificationCode2");
            AccountLogin.Header = ControlResource.FindString("AccountNumberLogin");
            PhoneAndEmailTip.Text = ControlResource.FindString("PhoneOrEamil");
            passwordHintTextBlock.Text = ControlResource.FindString("InsertPasswordTips");
            checkBox2.Content  = ControlResource.FindString("AutoLogin");
            wechatLogin.Content = ControlResource.FindString("WeChatLogin");
            qqLogin.Content  = ControlResource.FindString("QQLogin");
            ForgetButton.Content = ControlResource.FindString("ForgetCode");
            RegistButton.Content = ControlResource.FindString("SignUp");
            AutoLoginCheckBox.Content = ControlResource.FindString("AutoLogin");
            PhoneNumVerityButton.Content = ControlResource.FindString("Login");
            // Negative values keep the thread culture name, such as "en-US" with a hyphen. 0 to 4
            // map to fixed underscore tags: for example, 2 gives "de_DE" and 0 overrides the
            // thread culture with "zh_CN". Values above 4 leave langName empty.
            int clientLanguage = SViewParameters.strLanguage;
            string threadLanguage = System.Threading.Thread.CurrentThread.CurrentCulture.Name;
            if (clientLanguage <= 0)
            {
                langName = threadLanguage;
            }
            if (clientLanguage == 0)
            {
                langName = "zh_CN";
            }
            else if (clientLanguage == 1)
            {
                langName = "en_US";
            }
            else if (clientLanguage == 2)
            {
                langName = "de_DE";
            }
            else if (clientLanguage == 3)
            {
                langName = "ko_KR";
            }
            else if (clientLanguage == 4)
            {
                langName = "ja_JP";
            }

            //如果记住密码为True，则把用户名密码填入窗口
            if (SViewUserParameter.GetSettingString("checkRememberState") == "1")
            {
                // Saved credentials are prefilled only when the remember flag is exactly "1".
                textBoxAccount.Text = SViewUserParameter.GetSettingString("userName");
                textBoxPassword.Password = SViewUserParameter.GetSettingString("passWord");
            }

            // The saved auto-login state goes to the phone tab's box when no account was
            // prefilled, and to the account tab's box otherwise. ResultHander reads those same two
            // boxes by tab index.
            if (SViewUserParameter.GetSettingString("checkLoginState") == "1")
            {
                if (string.IsNullOrEmpty(textBoxAccount.Text))
                {
                    AutoLoginCheckBox.IsChecked = true;
                }
                else
                {
                    checkBox2.IsChecked = true;
                }
            }
            else
            {
                if (string.IsNullOrEmpty(textBoxAccount.Text))
                {
                    AutoLoginCheckBox.IsChecked = false;
                }
                else
                {
                    checkBox2.IsChecked = false;
                }
            }

            try
            {
                // The enterprise product hides phone login and opens on the account tab, index 1.
                if (UrlHelper.CurType == ProductType.HybirdWebEmbedEnterprise)
                {
                    this.PhoneLoginTabItem.Visibility = Visibility.Collapsed;
                    this.checkBox2.Visibility = Visibility.Visible;
                    this.RegistButton.Visibility = Visibility.Visible;
                    this.LoginTabControl.SelectedIndex = 1;
                    this.ForgetButton.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void textBoxPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // The hint text only shows while the password box is empty.
            if (!String.IsNullOrEmpty(textBoxPassword.Password))
            {
                this.passwordHintTextBlock.Text = "";
            }
            else
            {
                this.passwordHintTextBlock.Text = ControlResource.FindString("EnterPassword");
            }
        }

        /// <summary>
        /// Enter-click and button both share Login, which runs synchronously on the UI thread,
        /// including the HTTP call.
        /// </summary>
        private void LoginButton_Click(object sender, RoutedEventArgs e)
        {
            Login();
        }

        /// <summary>
        /// 登录到服务器
        /// </summary>
        private void Login()
        {
            //获得文本
            string userName = this.textBoxAccount.Text.Trim();
            // The name and password are trimmed before they are sent. The empty checks below test
            // the untrimmed control text.
            string passWord = this.textBoxPassword.Password.Trim();
            //判断是否为空
            if (this.textBoxAccount.Text == "")
            {
                UserUtility.MyMessageBox(ControlResource.FindString("InsertNameTips"));
                return;
            }
            if (this.textBoxPassword.Password == "")
            {
                UserUtility.MyMessageBox(ControlResource.FindString("InsertPasswordTips"));
                return;
            }

            // The overlay is raised to z-index 9999 so it covers the form while the request runs.
            this.Dispatcher.Invoke(new Action(() =>
            {
                LoadingForm.Visibility = Visibility.Visible;
                var parent = LoadingForm.Parent;
                Panel.SetZIndex(LoadingForm, 9999);
            }));
            string ps = "";
            string computerInf = "";
            // The MAC address is the device id in the request, and the IP is sent only in the
            // enterprise format.
            computerInf = Computer.Instance().MacAddress;
            string curIP = Computer.Instance().IpAddress;
            switch (UrlHelper.CurType)
            {
                case ProductType.HybirdWebEmbedApp:
                    bool isPhone = CheckMobile(userName);
                    // CheckMail reads textBoxAccount itself, which is the same text as userName. A
                    // phone match wins over an email match, and anything else is sent as a plain
                    // account name.
                    bool isEmail = CheckMail();
                    if (isPhone)
                    {
                        // The user values are escaped with Uri.EscapeDataString so characters such
                        // as '&' or '=' in a password cannot split the form body.
                        ps = string.Format(UrlHelper.GetUrl(UrlEnum.Service_User_Login_ParmeterFormat_Phone), Uri.EscapeDataString(userName), Uri.EscapeDataString(passWord), computerInf, langName);
                    }
                    else if (isEmail)
                    {
                        ps = string.Format(UrlHelper.GetUrl(UrlEnum.Service_User_Login_ParmeterFormat_Email), Uri.EscapeDataString(userName), Uri.EscapeDataString(passWord), computerInf, langName);
                    }
                    else
                    {
                        ps = string.Format(UrlHelper.GetUrl(UrlEnum.Service_User_Login_ParmeterFormat_Account), Uri.EscapeDataString(userName), Uri.EscapeDataString(passWord), computerInf, langName);
                    }
                    break;
                case ProductType.HybirdWebEmbedEnterprise:
                    // The enterprise format takes five arguments; the App formats take four.
                    ps = string.Format(UrlHelper.GetUrl(UrlEnum.Service_User_Login_ParmeterFormat_Custom), Uri.EscapeDataString(userName), Uri.EscapeDataString(passWord), computerInf, curIP, langName);
                    break;
            }
            // An empty or null response is treated as an unreachable server, and the method stops
            // before parsing.
            string strResponse = PostData.HttpPost(UrlHelper.GetUrl(UrlEnum.Service_User_Login), ps);
            if (string.IsNullOrEmpty(strResponse))
            {
                LoadingForm.Visibility = Visibility.Hidden;
                UserUtility.MyMessageBox(ControlResource.FindString("ErrorServierURL"));
                return;
            }
            InterfaceLoginResult result = null;
            // The response model depends on the product type. Both models are read through the
            // shared InterfaceLoginResult members below.
            switch (UrlHelper.CurType)
            {
                case ProductType.HybirdWebEmbedApp:
                    result = JSONHelper.ParseFromJson<LoginJson>(strResponse);
                    break;
                case ProductType.HybirdWebEmbedEnterprise:
                    result = JSONHelper.ParseFromJson<LoginJsonEnt>(strResponse);
                    break;
            }

            // A ResponseFlag of "0" means the server accepted the call. A login still fails here
            // if no online id came back.
            if (result.ResponseFlag == "0")
            {
                LoginUserGlobal.OnlineId = result.onlineid;
                LoginUserGlobal.UserId = result.userid;
                LoginUserGlobal.UserInfo = result.UserInfo;
                if (!string.IsNullOrWhiteSpace(LoginUserGlobal.OnlineId))
                {
                    GetServiceUserInfo();
                    // isSuccessed must be set before CloseCurrentWindow, because closing fires
                    // Window_Closing, which reports the flag to _resultHandler.
                    isSuccessed = 1;
                    CloseCurrentWindow();
                }
                else
                {
                    LoadingForm.Visibility = Visibility.Hidden;

                    MessageBox.Show(ControlResource.FindString("Login_failed"));
                }
            }
            else
            {
                LoadingForm.Visibility = Visibility.Hidden;
                UserUtility.MyMessageBox(result.FailureMsg);
            }
            // Reached after both the success and the empty-online-id branches, so the overlay is
            // always hidden when the method returns normally.
            LoadingForm.Visibility = Visibility.Hidden;
        }


        /// <summary>
        /// 获取用户商业信息
        /// </summary>
        /// <returns></returns>
        private void GetServiceUserInfo()
        {
            // This runs only for the App product type. It sends a GET with the online id, user id
            // and language formatted into the query suffix.
            if (UrlHelper.CurType == ProductType.HybirdWebEmbedApp)
            {
                string ps = string.Format(UrlHelper.GetUrl(UrlEnum.Service_User_Login_ParmeterFormat_Info), LoginUserGlobal.OnlineId, LoginUserGlobal.UserId, langName);
                // The query string from the format is appended directly to the info URL.
                string strResponse = PostData.HttpGet(UrlHelper.GetUrl(UrlEnum.Service_User_Login_Info) + ps);
                if (string.IsNullOrEmpty(strResponse))
                {
                    UserUtility.MyMessageBox(ControlResource.FindString("ErrorServierURL"));
                    return;
                }
                var json = JSONHelper.ParseFromJson<UserInfoJson>(strResponse);
                var result = json as InterfaceUserInfoResult;
                LoginUserGlobal.UserAPPInfo = result.UserInfo;
                if (LoginUserGlobal.UserAPPInfo != null)
                {
                    // The vip value is persisted as the isVIP setting only when user info came
                    // back; otherwise the setting keeps its earlier value.
                    SViewUserParameter.UpdateSettingString("isVIP", LoginUserGlobal.UserAPPInfo.vip);
                }
            }
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        private void CloseCurrentWindow()
        {
            // Close raises Window_Closing synchronously, so the result callback fires before the
            // plugin command below runs.
            this.Dispatcher.Invoke(new Action(() =>
            {
                this.Close();
            }));
            // This opens the user web view through the plugin manager after the dialog is gone.
            PluginManager.GetInstance().ExecuteCmd("OpenUserHybirdWeb");
        }

        /// <summary>
        /// 登录结果
        /// </summary>
        private void ResultHander()
        {
            if (_resultHandler != null)
            {
                bool isAutoLogin = false;
                bool isPhoneLogin = false;
                // Tab 0 is phone login and tab 1 is account login; each has its own auto-login
                // box. For any other index, isAutoLogin stays false.
                if (this.LoginTabControl.SelectedIndex.Equals(0))
                {
                    isAutoLogin = AutoLoginCheckBox.IsChecked.Value;
                }
                else if (this.LoginTabControl.SelectedIndex.Equals(1))
                {
                    isAutoLogin = checkBox2.IsChecked.Value;
                }
                // This is called only from Window_Closing, so every way of closing reports once,
                // with 0 when no route succeeded.
                _resultHandler(this, isSuccessed, isPhoneLogin, isAutoLogin);
            }
        }

         /// <summary>
         /// Windows API that returns false when the machine has no internet connection. The
         /// description flags it writes are not used here.
         /// </summary>
         [DllImport("wininet.dll", 
        CharSet = CharSet.Auto, SetLastError = true)]
        extern static bool InternetGetConnectedState(
            out int connectionDescription,
            int reservedValue);

        /// <summary>
        /// 手机号合法性验证
        /// </summary>
        /// <param name="PhoneNum"></param>
        /// <returns></returns>
        private bool CheckMobile(string PhoneNum)
        {
            // Nine patterns for mainland mobile numbers. The first seven also accept an optional
            // "86" or "+86" prefix, the eighth takes any 11 digits starting 1 then 3 to 9, and the
            // ninth allows one leading zero.
            Regex RegMobile1 = new Regex(@"^(?:\+?86)?1(?:3\d{3}|5[^4\D]\d{2}|8\d{3}|7[^29\D](?(?<=4)(?:0\d|1[0-2]|9\d)|\d{2})|9[189]\d{2}|6[567]\d{2}|4(?:[14]0\d{3}|[68]\d{4}|[579]\d{2}))\d{6}$");
            Regex RegMobile2 = new Regex(@"^(?:\+?86)?1(?:3[^0-3\D](?(?<=4)[^9\D]|\d)|5[^3-6\D]\d|8[23478]\d|(?:78|98)\d)\d{7}$");
            Regex RegMobile3 = new Regex(@"^(?:\+?86)?1(?:3[0-2]|[578][56]|66)\d{8}$");
            Regex RegMobile4 = new Regex(@"^(?:\+?86)?1(?:3[34](?(?<=4)(?:9)|\d)\d|53\d{2}|8[019]\d{2}|7[347](?(?<=4)(?:0[0-5])|\d{2})|9[19]\d{2})\d{6}$");
            Regex RegMobile5 = new Regex(@"^(?:\+?86)?1(?:7[01]|6[57])\d{8}$");
            Regex RegMobile6 = new Regex(@"^(?:\+?86)?14(?:[14]0|[68]\d)\d{9}$");
            Regex RegMobile7 = new Regex(@"^(?:\+?86)?14[579]\d{8}$");
            Regex RegMobile8 = new Regex(@"^1[3-9]\d{9}$");
            Regex RegMobile9 = new Regex(@"^0{0,1}(13[4-9]|15[7-9]|15[0-2]|18[7-8])[0-9]{8}$");
            
            // A match on any one pattern is enough. For example, "13912345678" already matches the
            // eighth.
            if (RegMobile9.IsMatch(PhoneNum) || RegMobile1.IsMatch(PhoneNum) || RegMobile2.IsMatch(PhoneNum) || RegMobile3.IsMatch(PhoneNum) || RegMobile4.IsMatch(PhoneNum)
                || RegMobile5.IsMatch(PhoneNum) || RegMobile6.IsMatch(PhoneNum) || RegMobile7.IsMatch(PhoneNum) || RegMobile8.IsMatch(PhoneNum))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 邮箱合法性验证  
        /// </summary>
        /// <returns></returns>
        private bool CheckMail()
        {
            string Email = this.textBoxAccount.Text.Trim(); ;
            bool isRight = true;
            Regex reg = new Regex(@"^\s*([A-Za-z0-9_-]+(\.\w+)*@(\w+\.)+\w{2,5})\s*$");
            if (!reg.IsMatch(Email))
                isRight = false;

            return isRight;
        }

        //微信登录
        private void WeChatButton_Click(object sender, RoutedEventArgs e)
        {
            int sysState = 0;
            // The WeChat and QQ flows check connectivity before opening their modal forms; when it
            // fails they show a fixed message and stop.
            if (!InternetGetConnectedState(out sysState, 0))
            {
                MessageBox.Show("没有连接到网络,请检查本地网络!");
                return;
            }

            WeChatForm wechatWindow = new WeChatForm();
            wechatWindow.Owner = Window.GetWindow(this);
            wechatWindow.ShowDialog();
            // The child dialog's result becomes this window's result, so a value of 1 is reported
            // on close like a password login.
            isSuccessed = wechatWindow.IsSuccessed;
            if (isSuccessed.Equals(1))
            {
                // This mirrors the password path: it fetches the extra details and then closes,
                // which triggers the result callback.
                GetServiceUserInfo();
                CloseCurrentWindow();
            }
        }

        /// <summary>
        /// QQ账号登录
        /// </summary>
        private void QQButton_Click(object sender, RoutedEventArgs e)
        {
            //网络状态
            int sysState = 0;
            // This is the same connectivity gate as the WeChat route.
            if (!InternetGetConnectedState(out sysState, 0))
            {
                MessageBox.Show("没有连接到网络,请检查本地网络!");
                return;
            }
            QQForm qqWindow = new QQForm();
            qqWindow.Owner = Window.GetWindow(this);
            qqWindow.ShowDialog();
            isSuccessed = qqWindow.IsSuccessed;
            if (isSuccessed.Equals(1))
            {
                GetServiceUserInfo();
                CloseCurrentWindow();
            }
        }

        /// <summary>
        /// 验证码获取
        /// </summary>
        private void ValidateButton_Click(object sender, RoutedEventArgs e)
        {
            string PhoneNum = PhoneNumTextBox.Text.Trim();
            // The countdown starts before the request, so the button locks even if the server call
            // then fails or returns nothing.
            if (CheckMobile(PhoneNum))
            {
                //开始倒数计时
                CountDown();

                // This builds the GET query by hand, with the phone number and language appended
                // to the request-code URL.
                string ps = String.Format("?phone={0}&lang={1}", PhoneNum, langName);
                string strResponse = PostData.HttpGet(UrlHelper.GetUrl(UrlEnum.Service_User_ReqCode) + ps);

                if (string.IsNullOrEmpty(strResponse))
                    return;

                var result = JSONHelper.ParseFromJson<ReqPhoneCodeJson>(strResponse);

                // A flag other than "0" shows the server's failure message. An empty response
                // returns silently.
                if (result.ResponseFlag != "0")
                {
                    UserUtility.MyMessageBox(result.FailureMsg);
                }
            }
            else
            {
                UserUtility.MyMessageBox(ControlResource.FindString("PhoneNumIncorrectTips"));
            }
        }


        #region 短信验证码登录
        /// <summary>
        /// 倒数一分钟
        /// </summary>
        private void CountDown()
        {
            // Removing the handler before adding it keeps one subscription, so repeated calls do
            // not make the count drop faster.
            timer.Tick -= new EventHandler(Timer_Tick);
            timer.Tick += new EventHandler(Timer_Tick);
            timer.Interval = new TimeSpan(0, 0, 0, 1);
            timer.Start();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // The first tick shows "60" and counts down to show "1". The next tick sees 0,
            // restores the caption, enables the button, stops and resets to 60, so a full cycle is
            // 61 ticks one second apart.
            if (countSecond.Equals(0))
            {
                ValidateButton.Content = ControlResource.FindString("GetVerificationCode");
                ValidateButton.IsEnabled = true;
                timer.Stop();
                countSecond = 60;
            }
            else
            {
                ValidateButton.Content = countSecond.ToString();
                ValidateButton.IsEnabled = false;
                countSecond--;
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Stopping the timer prevents ticks on a closed window. ResultHander then reports the
            // outcome whichever way the window closed.
            timer.Stop();
            ResultHander();
        }

        //手机验证码登录接口
        private void PhoneNumVerityButton_Click(object sender, RoutedEventArgs e)
        {
            //判断是否为空
            if (this.PhoneNumTextBox.Text == "")
            {
                UserUtility.MyMessageBox(ControlResource.FindString("InsertNameTips"));
                return;
            }
            if (this.ValidateTextBox.Text == "")
            {
                UserUtility.MyMessageBox(ControlResource.FindString("EnterVerificationCode"));
                return;
            }

            this.Dispatcher.Invoke(new Action(() =>
            {
                LoadingForm.Visibility = Visibility.Visible;
                var parent = LoadingForm.Parent;
                Panel.SetZIndex(LoadingForm, 9999);
            }));
            string computerInf = Computer.Instance().MacAddress;
            string ps = "";
            // The phone number decides whether a request body is built. CheckMail still inspects
            // the account tab's box.
            bool isPhone = CheckMobile(PhoneNumTextBox.Text);
            bool isEmail = CheckMail();
            if (isPhone)
            {
                // Here the values go into the body without URL escaping, unlike Login.
                ps = string.Format("type=phone&phone={0}&verify_code={1}&device_type=PC&device_id={2}&lang={3}", PhoneNumTextBox.Text, ValidateTextBox.Text, computerInf, langName);
            }

            string strResponse = PostData.HttpPost(UrlHelper.GetUrl(UrlEnum.Service_User_Login), ps);
            if (string.IsNullOrEmpty(strResponse))
            {
                LoadingForm.Visibility = Visibility.Hidden;
                UserUtility.MyMessageBox(ControlResource.FindString("ErrorServierURL"));
                return;
            }
            InterfaceLoginResult result = null;
            // This is parsed by product type exactly as in Login, so both routes fill
            // LoginUserGlobal the same way.
            switch (UrlHelper.CurType)
            {
                case ProductType.HybirdWebEmbedApp:
                    result = JSONHelper.ParseFromJson<LoginJson>(strResponse);
                    break;
                case ProductType.HybirdWebEmbedEnterprise:
                    result = JSONHelper.ParseFromJson<LoginJsonEnt>(strResponse);
                    break;
            }

            // This is the same success rule as Login: flag "0" plus a non-blank online id.
            // isSuccessed is set before closing for the same reason.
            if (result.ResponseFlag == "0")
            {
                LoginUserGlobal.OnlineId = result.onlineid;
                LoginUserGlobal.UserId = result.userid;
                LoginUserGlobal.UserInfo = result.UserInfo;
                if (!string.IsNullOrWhiteSpace(LoginUserGlobal.OnlineId))
                {
                    GetServiceUserInfo();
                    isSuccessed = 1;
                    CloseCurrentWindow();
                }
                else
                {
                    LoadingForm.Visibility = Visibility.Hidden;

                    MessageBox.Show(ControlResource.FindString("Login_failed"));
                }
            }
            else
            {
                LoadingForm.Visibility = Visibility.Hidden;
                UserUtility.MyMessageBox(result.FailureMsg);
                return;
            }
            LoadingForm.Visibility = Visibility.Hidden;
        }

        private void RegistButton_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process proc = new System.Diagnostics.Process();
            // This opens the portal's registration path as a new process. The reset-password
            // button does the same with its own path.
            proc.StartInfo.FileName = UserUtility.GetPortalPath() + "/windows/register";
            proc.Start();
        }

        //新浪微博登录
        private void SinaButton_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 窗体拖动
        /// </summary>
        private void LoginWindow_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove may only run while the left button is down, so other buttons are ignored.
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                //判断鼠标左键被按下 
                //使用拖动方法 
                this.DragMove();
            }
        }

        private void ForgetPsswordButton_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process proc = new System.Diagnostics.Process();
            proc.StartInfo.FileName = UserUtility.GetPortalPath() + "/windows/resetpassword";
            proc.Start();
        }

        private void CloseImage_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            Button bt = sender as System.Windows.Controls.Button;
            if (bt!=null)
            {
                // Closing first runs Window_Closing, which reports isSuccessed. In App mode the
                // whole application is then asked to shut down, while enterprise mode only closes
                // the dialog.
                this.Close();
                if (ElviLio.SViewUser.Utils.UrlHelper.CurType == ElviLio.SViewUser.Utils.ProductType.HybirdWebEmbedApp)
                {
                    PluginManager.GetInstance().ExecuteCmd("ApplicationShutDown");
                }
            }
        }
    }
}
        #endregion
