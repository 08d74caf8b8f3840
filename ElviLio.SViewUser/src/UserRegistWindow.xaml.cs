/*
 * Registers a new account by phone or by email against the user service, then opens a login
 * window. The phone path needs a verification code. ValidateButton_Click checks the number's
 * format, starts a one-second DispatcherTimer that disables the button for a 60-second countdown,
 * and then requests the code. Both register handlers read trimmed fields, reject empty ones with a
 * message, post a form body and treat a ResponseFlag of "0" as success. The SViewControl given to
 * the constructor is used only to create UserLoginWindow.
 */
using ElviLio.Base;
using ElviLio.SViewUser.Utils;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Text.RegularExpressions;
using ElviLio.Base.Utils;

namespace ElviLio.SViewUser
{
    /// <summary>
    /// RegistWindow.xaml 的交互逻辑
    /// </summary>
    public partial class UserRegistWindow : Window
    {
        private SViewControl _sviewControl;
        public UserRegistWindow(SViewControl sviewControl)
        {
            _sviewControl = sviewControl;
            InitializeComponent();
        }
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        #region 手机注册
        /// <summary>
        /// Shared by every code request; CountDown reattaches its handler and Window_Closing stops
        /// it.
        /// </summary>
        private DispatcherTimer timer = new DispatcherTimer();//倒计时

        /// <summary>
        /// Seconds left; Timer_Tick counts it down and sets it back to 60 when it reaches 0.
        /// </summary>
        private int countSecond = 60;//倒计时总秒数
        /// <summary>
        /// 获取手机验证码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ValidateButton_Click(object sender, RoutedEventArgs e)
        {
            //验证手机号
            string phoneNum = textBoxPhone.Text.Trim();
            // The countdown starts before the request is sent, so it runs even when the reply is
            // empty or reports failure.
            if (CheckMobile(phoneNum))
            {
                CountDown();
                // Only the trimmed phone number is sent; the reply is parsed as ReqPhoneCodeJson.
                string param = $"&phone={phoneNum}";
                string JsonResult = PostData.HttpPost(UrlHelper.GetUrl(UrlEnum.Service_User_ReqCode), param);
                if (string.IsNullOrEmpty(JsonResult))
                {
                    return;
                }
                else
                {
                    ReqPhoneCodeJson myObject = JSONHelper.ParseFromJson<ReqPhoneCodeJson>(JsonResult);
                    // "0" marks success; otherwise the service's own FailureMsg is shown.
                    if (myObject.ResponseFlag == "0")
                    {              
                        UserUtility.MyMessageBox(ControlResource.FindString("SendSuccessTips"));
                    }
                    else
                    {
                        UserUtility.MyMessageBox(myObject.FailureMsg);
                        //从服务器获取失败
                    }
                }
            }
            else
            {
                UserUtility.MyMessageBox(ControlResource.FindString("PhoneNumIncorrectTips"));
            }
        }
        private void CountDown()
        {
            // Removing the handler before adding it keeps exactly one attached on repeated
            // requests, so the count never drops faster than once per tick.
            timer.Tick -= new EventHandler(Timer_Tick);
            timer.Tick += new EventHandler(Timer_Tick);
            // One tick per second.
            timer.Interval = new TimeSpan(0, 0, 0, 1);
            timer.Start();
        }
        private void Timer_Tick(object sender, EventArgs e)
        {
            //按钮文字变化,令按钮不可用
            if (countSecond.Equals(0))
            {
                // Reached only on the tick after 1 is shown. The first tick shows 60 and leaves
                // 59, the sixtieth shows 1 and leaves 0, so the sixty-first re-enables the button,
                // stops the timer and resets the count.
                ValidateButton.Content = "获取验证码";
                ValidateButton.IsEnabled = true;
                timer.Stop();
                countSecond = 60;
                return;
            }
            // From the first tick on, the button is disabled and shows the seconds left before the
            // count is lowered.
            ValidateButton.Content = countSecond.ToString();
            ValidateButton.IsEnabled = false;
            countSecond -= 1;

        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Stops the timer so its ticks no longer change the button after the window closes.
            timer.Stop();
        }
        private void passwordBoxPhone_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // PassBox serves as placeholder text, shown only while the password box is empty.
            if (!string.IsNullOrEmpty(passwordBoxPhone.Password))
            {
                PassBox.Text = "";
            }
            else
            {
                PassBox.Text = "请设置密码";
            }
        }

        /// <summary>
        /// 手机号码注册
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonPhoneRegister_Click(object sender, RoutedEventArgs e)
        {
            string phoneNumber = textBoxPhone.Text.Trim();
            string validateValue = textBoxPhoneValidate.Text.Trim();
            string password = passwordBoxPhone.Password.Trim();
            // Checks run in field order, so only the first empty field is reported.
            if (phoneNumber == "")
            {
                UserUtility.MyMessageBox(ControlResource.FindString("EnterPhoneNum"));
                return;
            }
            if (validateValue == "")
            {
                UserUtility.MyMessageBox(ControlResource.FindString("EnterVerificationCode"));
                return;
            }
            if (password == "")
            {
                UserUtility.MyMessageBox(ControlResource.FindString("EnterPassword"));
                return;
            }
            // The values go into the form body after trimming; the password is escaped for the form.
            string param = $"type=phone&usertype=1&phone={phoneNumber}&verify_code={validateValue}&password={Uri.EscapeDataString(password)}";
            string regJsonResult = PostData.HttpPost(UrlHelper.GetUrl(UrlEnum.Service_User_Reg), param);
            if (string.IsNullOrEmpty(regJsonResult))
            {
                //网络异常
                return;
            }
            else
            {
                RegisterJson regJson = JSONHelper.ParseFromJson<RegisterJson>(regJsonResult);
                // On success a LoginWindow opens modally; the email path opens UserLoginWindow
                // instead.
                if (regJson.ResponseFlag == "0")
                {
                    //注册成功
                    UserUtility.MyMessageBox(ControlResource.FindString("RegisterSuceessTips"));
                    LoginWindow _loginWin = new LoginWindow();
                    _loginWin.ShowDialog();
                }
                else
                {
                    //注册失败
                    UserUtility.MyMessageBox(regJson.FailureMsg);
                }
            }

        }
        /// <summary>
        ///  手机号码验证.不足11位无效
        /// </summary>
        /// <param name="PhoneNum">要验证的手机号码</param>
        /// <returns>是否为手机号码</returns>
        private bool CheckMobile(string PhoneNum)
        {
            //定义正则表达式
            //1开头，第2位是3到9其中一个，后面是9位数字
            Regex reg = new Regex(@"^[1][3-9]\d{9}$");
            //检查参数是否为空，如果为空，则返回不是手机号码
            if (string.IsNullOrEmpty(PhoneNum))
            {
                // Checked first because Regex.IsMatch throws on null.
                return false;
            }
            //如果符合正则表达式，则返回是手机号码
            else if (reg.IsMatch(PhoneNum))
            {
                // The pattern needs exactly 11 digits: a 1, then a digit from 3 to 9, then nine
                // more. A number starting with 12, or one with only 10 digits, fails.
                return true;
            }
            //都不是则返回 不是手机号码
            else
            {
                return false;
            }
        }
        #endregion

        #region 邮箱注册
        /// <summary>
        /// 邮箱注册-邮箱验证
        /// </summary>
        /// <returns></returns>
        private bool CheckMail()
        {
            // Reads the email text box directly instead of taking a parameter.
            string strEmail = this.textBoxEmail.Text.Trim();
            bool bl = true;
            Regex reg = new Regex(@"^\s*([A-Za-z0-9_-]+(\.\w+)*@(\w+\.)+\w{2,5})\s*$");
            if (!reg.IsMatch(strEmail))
            {
                bl = false;
            }
            return bl;
        }
        /// <summary>
        /// 提示设置密码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void passwordBoxEmail_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // Same placeholder rule as the phone password, with passwordBoxMail as the hint text.
            if (!string.IsNullOrEmpty(passwordBoxEmail.Password))
            {
                passwordBoxMail.Text = "";
            }
            else
            {
                passwordBoxMail.Text = "请设置密码";
            }
        }
        /// <summary>
        /// 邮箱注册
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonEmailRegister_Click(object sender, RoutedEventArgs e)
        {
            // Both fields are trimmed and must be non-empty; both are escaped in the form body.
            string email = textBoxEmail.Text.Trim();
            string password = passwordBoxEmail.Password.Trim();
            if (email == "")
            {
                UserUtility.MyMessageBox(ControlResource.FindString("EnterEmail"));
                return;
            }
            if (password == "")
            {
                UserUtility.MyMessageBox(ControlResource.FindString("EnterPassword"));
                return;
            }
            string param = $"type=email&usertype=1&email={Uri.EscapeDataString(email)}&password={Uri.EscapeDataString(password)}";
            string registerResult = PostData.HttpPost(UrlHelper.GetUrl(UrlEnum.Service_User_Reg), param);
            if (string.IsNullOrEmpty(registerResult))
            {
                //网络异常
                return;
            }
            else
            {
                RegisterJson regJson = JSONHelper.ParseFromJson<RegisterJson>(registerResult);
                // On failure a fixed resource message is shown, not the service's FailureMsg.
                if (regJson.ResponseFlag == "0")
                {
                    //注册成功
                    UserUtility.MyMessageBox(ControlResource.FindString("RegisterSuceessTips"));
                    UserLoginWindow _loginWin = new UserLoginWindow(_sviewControl);
                    _loginWin.ShowDialog();
                }
                else
                {
                    //注册失败
                    UserUtility.MyMessageBox(ControlResource.FindString("RegisterFailureTips"));
                }
            }
        }
        #endregion

        /// <summary>
        /// Opens the login window modally, passing on the same SViewControl.
        /// </summary>
        private void LoginButton_Click(object sender, RoutedEventArgs e)
        {
            UserLoginWindow _loginWin = new UserLoginWindow(_sviewControl);
            _loginWin.ShowDialog();
        }



    }
}
