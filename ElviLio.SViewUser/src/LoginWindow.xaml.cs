/*
 * Runs the login dialog. It checks that the account and password boxes are filled and sorts the
 * account into mobile number, email or user name. It then posts a form-encoded login request that
 * carries the device MAC address. On a "0" response flag it sets DialogResult to true and stores
 * the online id and user id in LoginUserGlobal; on any other flag it shows the server's message.
 * The other handlers open the QQ, WeChat and registration windows, drag the borderless window and
 * toggle the password placeholder.
 */
using ElviLio.SViewUser.Utils;
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ElviLio.Base.Utils;

namespace ElviLio.SViewUser
{
    /// <summary>
    /// LoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWindow : Window
    {
        public bool isChec = false;
        public LoginWindow()
        {
            InitializeComponent();
        }

        private void buttonLogin_Click(object sender, RoutedEventArgs e)
        {
            Computer c = new Computer();
            string mac = c.GetMacAddress();
            string phonenum = textBoxAccount.Text.Trim();
            string password = textBoxPassword.Password.Trim();
            // The emptiness checks read the raw control values, while the request uses the trimmed
            // copies taken above.
            if (textBoxAccount.Text == "")
            {
                UserUtility.MyMessageBox(ControlResource.FindString("InsertNameTips"));
                return;
            }
            if(textBoxPassword.Password== "")
            {
                UserUtility.MyMessageBox(ControlResource.FindString("InsertPasswordTips"));
                return;
            }
            string str = "";
            // The phone pattern is tried first, so an account matching both patterns is sent as a
            // phone login. Anything matching neither falls back to namePass.
            bool b = CheckMobile(phonenum);
            bool mail = CheckMail();
            if (b == true)
            {
                // Values are escaped before going into the form body, so an account or password
                // containing '&' or '=' stays within its own field.
                str = String.Format("type=phonePass&phone={0}&password={1}&device_type=PC&device_id={2}", Uri.EscapeDataString(phonenum), Uri.EscapeDataString(password), mac);
            }
            else if (mail == true)
            {
                str = String.Format("type=email&email={0}&password={1}&device_type=PC&device_id={2}", Uri.EscapeDataString(phonenum), Uri.EscapeDataString(password), mac);
            }
            else
            {
                str= String.Format("type=namePass&user_name={0}&password={1}&device_type=PC&device_id={2}", Uri.EscapeDataString(phonenum), Uri.EscapeDataString(password), mac);
            }
            // The endpoint is the service path plus "user/login". A null or empty reply is
            // reported as a server address error before any parsing.
            string json = ElviLio.SViewUser.PostData.HttpPost(UserUtility.GetServicePath() + "user/login", str);
            if (string.IsNullOrEmpty(json))
            {
                UserUtility.MyMessageBox(ControlResource.FindString("ErrorServierURL"));
                return;
            }
            LoginJson result = (LoginJson)ElviLio.SViewUser.JSONHelper.ParseFromJson<LoginJson>(json);
            // When the window was opened with ShowDialog, setting DialogResult closes it and hands
            // true back to the caller.
            if (result.ResponseFlag == "0") 
            {
                DialogResult = true;
                LoginUserGlobal.OnlineId = result.onlineid;
                LoginUserGlobal.UserId = result.userid;
            }
            else
            {
                // The server's failure text is shown as it is, and the dialog stays open for
                // another try.
                UserUtility.MyMessageBox(result.FailureMsg);
            }
        }

        private bool CheckMobile(string PhoneNum)
        {
            // Accepts exactly 11 digits starting with 1 and then 3 to 9, e.g. "13812345678".
            Regex reg = new Regex("^[1][3-9]\\d{9}$");
            if (string.IsNullOrEmpty(PhoneNum))
            {
                return false;
            }
            else if (reg.IsMatch(PhoneNum))
            {
                return true;
            }
            return false;
        }
        private bool CheckMail()
        {
            //电子邮件的验证
            string str = textBoxAccount.Text.Trim();
            bool result = true;

            Regex reg = new Regex(@"^\s*([A-Za-z0-9_-]+(\.\w+)*@(\w+\.)+\w{2,5})\s*$");
            if (!reg.IsMatch(str))
            {
                result = false;
            }
            return result;
        }

        private void buttonMufeng_Click(object sender, RoutedEventArgs e)
        {
        }

        private void buttonQQ_Click(object sender, RoutedEventArgs e)
        {
            QQForm qq = new QQForm();
            // Owning the dialog keeps it above the login window while it is modal.
            qq.Owner = Window.GetWindow(this);
            qq.ShowDialog();
        }

        private void buttonWeixin_Click(object sender, RoutedEventArgs e)
        {
            WeChatForm chat = new WeChatForm();
            chat.Owner = Window.GetWindow(this);
            chat.ShowDialog();
        }

        private void buttonWeibo_Click(object sender, RoutedEventArgs e)
        {

        }

        private void hyperlinkRegister_Click(object sender, RoutedEventArgs e)
        {
            // Opened modally without an owner, and its result is not read.
            UserRegisterWindow win = new UserRegisterWindow();
            win.ShowDialog();
        }

        private void hyperlinkForget_Click(object sender, RoutedEventArgs e)
        {

        }
        //关闭
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void TitleBar_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, which this check ensures. Double-clicks
            // are ignored.
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left && e.ClickCount != 2)
                this.DragMove();
        }
        private void textBoxPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // A PasswordBox has no built-in placeholder, so the hint text block is cleared once
            // the box has text and restored when it becomes empty.
            if (!string.IsNullOrEmpty(textBoxPassword.Password))
            {
                this.passwordHintTextBlock.Text = "";
            }
            else
            {
                this.passwordHintTextBlock.Text = "密码";
            }
        }
    }
}
