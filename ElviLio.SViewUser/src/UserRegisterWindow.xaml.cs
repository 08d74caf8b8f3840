/*
 * Registers a user by phone or by email through a remote service, and requests the verification
 * codes those forms need. Each register handler trims the three inputs, stops at the first empty
 * one with a localized message, and posts them form-encoded to the "user/reg" path under
 * UserUtility.GetServicePath(). The JSON reply's ResponseFlag decides between a success message
 * followed by a modal LoginWindow, or a failure message. The code buttons first check the address
 * format with a regex and then post to "user/reqvcode". A nested multi-value converter turns two
 * bound flags into a Visibility.
 */
using ElviLio.SViewUser.Utils;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Net;
using Microsoft.Win32;
using Newtonsoft.Json;
using System.Text.RegularExpressions;
using ElviLio.Base.Utils;

namespace ElviLio.SViewUser
{
    /// <summary>
    /// 用户注册窗口
    /// </summary>
    public partial class UserRegisterWindow : Window
    {
        public static CookieContainer cookieCon = new CookieContainer();

        public UserRegisterWindow()
        {
            InitializeComponent();
        }
        
        private void TitleBar_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, so the button is checked first;
            // double-clicks are skipped so the second press does not start another drag.
            if (e.ChangedButton == MouseButton.Left && e.ClickCount != 2)
            {
                this.DragMove();
            }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void hyperlinkAgree_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// 手机号注册
        /// </summary>
        private void buttonPhoneRegister_Click(object sender, RoutedEventArgs e)
        {
            string PhoneNum = textBoxPhone.Text.Trim();
            string PhoneCode = textBoxPhoneValidate.Text.Trim();
            string Password = passwordBoxPhone.Password.Trim();

            // The checks run in form order and return at the first empty field, so only one
            // message is ever shown per click.
            if (PhoneNum == "")
            {
                UserUtility.MyMessageBox(ControlResource.FindString("EnterPhoneNum"));
                return;
            }
            if (PhoneCode == "")
            {
                UserUtility.MyMessageBox(ControlResource.FindString("EnterVerificationCode"));
                return;
            }
            if (Password == "")
            {
                UserUtility.MyMessageBox(ControlResource.FindString("EnterPassword"));
                return;
            }

            // Every value is percent-encoded so separators typed by the user stay inside their
            // field; a password "a&b=c" is sent as "a%26b%3Dc" instead of adding a stray key.
            string dataString = string.Format("type=phone&usertype=1&phone={0}&verify_code={1}&password={2}", Uri.EscapeDataString(PhoneNum), Uri.EscapeDataString(PhoneCode), Uri.EscapeDataString(Password));
            string resMess = PostData.HttpPost(UserUtility.GetServicePath() + "user/reg",dataString);
            // A null or empty reply ends the handler without any message, leaving the form as it
            // was.
            if (string.IsNullOrEmpty(resMess))
            {
                return;
            }
            RegisterJson regRes = JSONHelper.ParseFromJson<RegisterJson>(resMess);
            // The server reports success as the string "0"; any other flag, including a missing
            // one, takes the failure branch.
            if (regRes.ResponseFlag == "0")
            {
                UserUtility.MyMessageBox(ControlResource.FindString("RegisterSuceessTips"));

                // ShowDialog blocks this handler until the login window closes, and this
                // registration window stays open behind it.
                LoginWindow loginWin = new LoginWindow();
                loginWin.ShowDialog();
            }
            else
            {
                // The phone path shows the server's own FailureMsg text.
                UserUtility.MyMessageBox(regRes.FailureMsg);
            }
        }

        /// <summary>
        /// 邮箱注册
        /// </summary>
        private void buttonEmailRegister_Click(object sender, RoutedEventArgs e)
        {
            string Email = textBoxEmail.Text.Trim();
            string EmailCode = textBoxEmailValidate.Text.Trim();
            string Password = passwordBoxEmail.Password.Trim();

            // Only emptiness is checked here; the email format is checked only when a code is
            // requested.
            if (Email == "")
            {
                UserUtility.MyMessageBox(ControlResource.FindString("EnterEmail"));
                return;
            }
            if (EmailCode == "")
            {
                UserUtility.MyMessageBox(ControlResource.FindString("EnterVerificationCode"));
                return;
            }
            if (Password == "")
            {
                UserUtility.MyMessageBox(ControlResource.FindString("EnterPassword"));
                return;
            }

            string dataString = string.Format("type=email&usertype=1&email={0}&verify_code={1}&password={2}",Uri.EscapeDataString(Email), Uri.EscapeDataString(EmailCode),Uri.EscapeDataString(Password));
            string resMess = PostData.HttpPost(UserUtility.GetServicePath() + "user/reg",dataString);
            if (string.IsNullOrEmpty(resMess))
            {
                return;
            }
            RegisterJson regRes = JSONHelper.ParseFromJson<RegisterJson>(resMess);
            if (regRes.ResponseFlag == "0")
            {
                UserUtility.MyMessageBox(ControlResource.FindString("RegisterSuceessTips"));

                LoginWindow loginWin = new LoginWindow();
                loginWin.ShowDialog();
            }
            else 
            {
                // Unlike the phone path, a failed email registration shows a fixed localized text
                // and ignores the server's message.
                UserUtility.MyMessageBox(ControlResource.FindString("RegisterFailureTips"));
            }
        }

        /// <summary>
        /// 获取验证码：手机号
        /// </summary>
        private void buttonGetPhoneValidate_Click(object sender, RoutedEventArgs e)
        {
            string PhoneNum = textBoxPhone.Text.Trim();
            // The number must pass CheckMobile before any request is sent, so a malformed number
            // never reaches the service.
            if (CheckMobile(PhoneNum))
            {
               string dataString = string.Format("type=verifyCode&phone={0}",PhoneNum);
               string resMess = PostData.HttpPost(UserUtility.GetServicePath() + "user/reqvcode", dataString);
               if (string.IsNullOrEmpty(resMess))
               {
                   return;
               }
               // The reply is read as ReqPhoneCodeJson, and "0" again means the code was sent.
               ReqPhoneCodeJson Reqcode = JSONHelper.ParseFromJson<ReqPhoneCodeJson>(resMess);
               if(Reqcode.ResponseFlag == "0")
               {
                   UserUtility.MyMessageBox(ControlResource.FindString("SendSuccessTips"));
               }
               else
               {
                   UserUtility.MyMessageBox(Reqcode.FailureMsg);
               }
            }
            else
            {
                UserUtility.MyMessageBox(ControlResource.FindString("PhoneNumIncorrectTips"));
            }      
        }

        /// <summary>
        /// 检查号码
        /// </summary>
        private bool  CheckMobile(string PhoneNum)
        {
             // Accepts exactly 11 digits starting with 1 and then 3 to 9: "17012345678" passes,
             // while "12012345678", "+8613812345678" or a number with inner spaces fails, since
             // Trim only strips the ends.
             Regex reg = new Regex("^[1][3-9]\\d{9}$");
             string value = PhoneNum;
             // A null or empty value returns false before the regex runs.
             if (string.IsNullOrEmpty(value))
             {
                 return false;
             }
             else
             {
                 if (reg.IsMatch(value))
                 {
                     return true;
                 }
                 else
                 {
                     return false;
                 }
             }
        }

        /// <summary>
        /// 获取验证码:邮箱
        /// </summary>
        private void buttonGetEmailValidate_Click(object sender, RoutedEventArgs e)
        {
            string Email = textBoxEmail.Text.Trim();
            // The address must pass CheckMail before the request; otherwise only the format
            // message is shown.
            if (CheckMail(Email))
            {
                string dataString = string.Format("type=verifyCode&phone={0}", Uri.EscapeDataString(Email));
                string resMess = PostData.HttpPost(UserUtility.GetServicePath() + "user/reqvcode", dataString);
                if (string.IsNullOrEmpty(resMess))
                {
                    return;
                }
                // The email path reads its reply with the same ReqPhoneCodeJson type and the same
                // "0" success rule as the phone path.
                ReqPhoneCodeJson Reqcode = JSONHelper.ParseFromJson<ReqPhoneCodeJson>(resMess);
                if (Reqcode.ResponseFlag == "0")
                {
                    UserUtility.MyMessageBox(ControlResource.FindString("SendSuccessTips"));
                }
                else
                {
                    UserUtility.MyMessageBox(Reqcode.FailureMsg);
                }
            }
            else
            {
                UserUtility.MyMessageBox(ControlResource.FindString("EamilIncorrectTips"));
            }
        }

          /// <summary>
        /// 检查邮箱
        /// </summary>
        private bool CheckMail(string email)
        {
            bool reSult = true;
            Regex reg = new Regex(@"^\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$");
            if (!reg.IsMatch(email))
            {
                reSult = false;
            }
            return reSult;
        }

        /// <summary>
        /// Produces Collapsed when the first value is false or the second is true, and Visible
        /// otherwise. So (true, false) gives Visible, while (false, false) and (true, true) both
        /// give Collapsed.
        /// </summary>
        public class TextInputToVisibilityConverter : IMultiValueConverter
        {
            public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
            {
                // When either value is not a bool, for example while a binding is still unset, the
                // result falls through to Visible; fewer than two values would throw on indexing.
                if (values[0] is bool && values[1] is bool)
                {
                    bool answer1 = !((bool)values[0]);
                    if (((bool)values[1]) || answer1)
                    {
                        return Visibility.Collapsed;
                    }
                }
                return Visibility.Visible;
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
            {
                // The converter is one-way only, so a binding that tries to write back through it
                // throws.
                throw new NotSupportedException();
            }
           
        }


    }
}
