/*
 * Signs a user in with a QQ account through an embedded browser. The constructor opens the QQ
 * OAuth authorize page and asks for the token to come back in the redirect URL.
 * QQWebBrowser_Navigating watches each navigation; once a URL carries access_token, UserLoin uses
 * it to fetch the QQ open id and profile and posts them to the service login. A successful login
 * stores the session in LoginUserGlobal, sets IsSuccessed to 1 and closes the window. Other URLs
 * are kept in addressList and addressList2.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Reflection;

using ElviLio.SViewUser.Utils;
using ElviLio.Base.Utils;

namespace ElviLio.SViewUser
{
    /// <summary>
    /// QQForm.xaml 的交互逻辑
    /// </summary>
    public partial class QQForm : Window
    {
        /// <summary>
        /// Set to 1 only after a login whose online id is not blank; otherwise it stays 0, readable
        /// after the window closes.
        /// </summary>
        private int isSuccessed; //是否成功登陆过
        public int IsSuccessed
        {
            get { return isSuccessed; }
            set { isSuccessed = value; }
        }
        /// <summary>
        /// addressList gets the URLs from Navigating that carry no token. addressList2 gets every
        /// URL reported as navigated, in order.
        /// </summary>
        ArrayList addressList = new ArrayList();
        ArrayList addressList2 = new ArrayList();
        /// <summary>
        /// app_id is sent as oauth_consumer_key when the user profile is requested.
        /// </summary>
        private string app_id = "YOUR_QQ_APP_ID";
        private string app_secret = "YOUR_QQ_APP_SECRET";
        private string myredirect_uri = "http%3a%2f%2fportal.example";
        private string state = "1";
        /// <summary>
        /// 构造函数
        /// </summary>
        public QQForm()
        {
            InitializeComponent();
            // response_type=token makes QQ put the access token into the redirect URL itself,
            // which is what the Navigating handler looks for.
            Uri uri = new Uri("https://graph.qq.com/oauth2.0/authorize?response_type=token&client_id=YOUR_QQ_APP_ID&redirect_uri=http://portal.example/myspace&scope=get_user_info");
            QQWebBrowser.Navigate(uri);

        }

        protected string Get_AuthorizationCode()
        {
            // Reads the fourth navigated address, so addressList2 needs at least four entries. An
            // empty entry, or one without "code", gives null.
            string strRedirectResult = addressList2[3].ToString();
            if (string.IsNullOrEmpty(strRedirectResult))
            {
                return null;
            }
            string code = "";
            if (strRedirectResult.Contains("code"))
            {
                // The value starts five characters after "code", just past "code=", and ends at
                // the last '&'. For example, "?code=ABC&state=S" gives "ABC"; a URL with no '&'
                // after the code leaves code empty.
                int startLocation = strRedirectResult.IndexOf("code");
                int endLocation = strRedirectResult.LastIndexOf('&');
                if (startLocation < endLocation)
                {
                    int length = endLocation - startLocation - 5;
                    code = strRedirectResult.Substring(startLocation + 5, length);
                }
            }
            else
            {
                return null;
            }
            return code;
        }

        /// <summary>
        /// 得到AccessToken
        /// </summary>
        /// <param name="strTempToken"></param>
        /// <returns></returns>
        protected string Get_AccessToken(string strTempToken)
        {
            if (string.IsNullOrEmpty(strTempToken))
            {
                return null;
            }
      
            string accessToken = "";
            // Takes the text between the first '=' and the last '&'. For example,
            // "...#access_token=XYZ&expires_in=N" gives "XYZ". A URL with no '&' after the '='
            // gives an empty string, which UserLoin treats as no token.
            int startLocation = strTempToken.IndexOf("=");
            int endLocation = strTempToken.LastIndexOf('&');
            if (startLocation < endLocation)
            {
                int length = endLocation - startLocation - 1;
                accessToken = strTempToken.Substring(startLocation + 1, length);
            }
            return accessToken;
        }
        /// <summary>
        /// 得到OpenID
        /// </summary>
        /// <param name="Access_token"></param>
        /// <returns></returns>
        protected string Get_OpenID(string Access_token)
        {
            // The reply is cut from the first '{' through the first '}', so only that JSON object
            // is parsed and any text around it is dropped. This holds only while the object has no
            // nested braces.
            string json = JSONHelper.GetJson("https://graph.qq.com/oauth2.0/me?access_token=" + Access_token);
            int indx = json.IndexOf("{");
            int idxx = json.IndexOf("}");
            int length = 0;
            if (indx < idxx)
            {
                length = idxx - indx;
            }
            QQCallBack callBack = JSONHelper.ParseFromJson<QQCallBack>(json.Substring(indx, length + 1));
            return callBack.openid;
        }
        /// <summary>
        /// 获取qq用户信息
        /// </summary>
        /// <param name="Access_token"></param>
        /// <param name="openId"></param>
        /// <returns></returns>
        protected QQUser Get_qqUserInfo(string Access_token, string openId)
        {
            // The profile request combines the token, the app id as consumer key and the open id;
            // the reply is parsed straight into QQUser.
            return JSONHelper.ParseFromJson<QQUser>(JSONHelper.GetJson("https://graph.qq.com/user/get_user_info?access_token=" + Access_token + "&oauth_consumer_key=" + app_id + "&openid=" + openId));
        }
        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="access_token"></param>
        private void UserLoin(string access_token)
        {
            if (string.IsNullOrEmpty(access_token))
            {
                return;
            }
            // Each step stops silently on an empty result: no token, no open id or no service
            // reply ends the attempt with the window still open.
            string openId = Get_OpenID(access_token);//获取openid
            if (string.IsNullOrEmpty(openId))
            {
                return;
            }
            QQUser qqUser = Get_qqUserInfo(access_token, openId);//获取用户个人信息
            // The device id sent to the service is the machine's MAC address as reported by
            // Computer.Instance().
            string mac = Computer.Instance().MacAddress;
            string qqStr = string.Format("type=qq&union_id={0}&device_type=PC&device_id={1}&nick_name={2}&sex={3}&image={4}", openId, mac, qqUser.nickname, qqUser.gender, qqUser.figureurl);
            string qqResult = PostData.HttpPost(UrlHelper.GetUrl(UrlEnum.Service_User_Login), qqStr);
            if (string.IsNullOrEmpty(qqResult))
            {
                return;
            }
            LoginJson loginResult = JSONHelper.ParseFromJson<LoginJson>(qqResult);
            // Flag "0" means the service accepted the login. Only a non-blank online id then
            // counts as success and closes the window; otherwise a failure text is shown. Any
            // other flag shows the service's FailureMsg.
            if (loginResult.ResponseFlag == "0")
            {
                //设置登陆成功信息
                LoginUserGlobal.OnlineId = loginResult.onlineid;
                LoginUserGlobal.UserId = loginResult.userid;
                LoginUserGlobal.UserInfo = loginResult.UserInfo;
                if (!string.IsNullOrWhiteSpace(LoginUserGlobal.OnlineId))
                {
                    IsSuccessed = 1;
                    Close();
                }
                else
                {
                    MessageBox.Show(ControlResource.FindString("Login_failed"));
                }
            }
            else
            {
                UserUtility.MyMessageBox(loginResult.FailureMsg);
            }
        }

        private void QQWebBrowser_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            string onlineId = LoginUserGlobal.OnlineId;
            // Once an online id exists, every later navigation is ignored, so no second login
            // starts.
            if (!string.IsNullOrEmpty(onlineId) && onlineId.Length > 0)
            {
                return;
            }

            string url = e.Uri.ToString();
            // The token URL triggers the login and returns before recording, so it never enters
            // addressList.
            if (url.Contains("access_token"))
            {
                //获取用户信息接口跳转
                string access_token = Get_AccessToken(url);//获取AccessToken
                UserLoin(access_token);
                return;
            }
            //界面上请求URL
            addressList.Add(url);
            //网页静默
            SetWebBrowserSilent(sender as WebBrowser, true);
        }
        private void QQWebBrowser_Navigated(object sender, NavigationEventArgs e)
        {
            string address = e.Uri.ToString();
            // Get_AuthorizationCode relies on the order in which navigated addresses are kept
            // here.
            addressList2.Add(address);
        }
        private void QQWebBrowser_LoadCompleted(object sender, NavigationEventArgs e)
        {
        }

        private void SetWebBrowserSilent(WebBrowser webBrowser, bool silent)
        { 
            // Reaches the WPF WebBrowser's private ActiveX field by reflection and sets its Silent
            // property through late binding, which stops the browser from showing script error
            // dialogs. If the field is absent or not yet created, nothing happens.
            FieldInfo fi = typeof(WebBrowser).GetField("_axIWebBrowser2", BindingFlags.Instance | BindingFlags.NonPublic); 
            if (fi != null) 
            { 
                object obj = fi.GetValue(webBrowser); 
                if (obj != null) 
                { 
                    obj.GetType().InvokeMember("Silent", BindingFlags.SetProperty, null, obj, new object[] { silent }); 
                } 
            } 
        } 

        private void TitleBar_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Dragging starts only on a single left click.
            if (e.ChangedButton == MouseButton.Left)
            {
                if (e.ClickCount != 2)
                {
                    this.DragMove();
                }
            }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
