/*
 * Shows the logged-in user's details, keyed by the online id read when the window is created. If
 * that id is non-empty, the constructor posts it to user/getinfo. A ResponseFlag other than "0"
 * shows the server's FailureMsg in a message box, and headerImgPath is then reset to null.
 * Clicking the avatar lets the user pick an image file, shows it in place and records its full
 * path in headerImgPath. CheckMobile tests the mainland-style 11-digit mobile format. The save
 * button only closes the window.
 */
using System;
using System.IO;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Forms;
using System.Text.RegularExpressions;

using Newtonsoft.Json;

namespace ElviLio.SViewUser
{
    /// <summary>
    /// UserInfoWindow.xaml 的交互逻辑
    /// 用户详细信息窗口
    /// </summary>
    public partial class UserInfoWindow : Window
    {
        /// <summary>
        ///当前在线用户所拥有的云创ID
        /// </summary>
        private string CurOnlinId = LoginUserGlobal.OnlineId;

        /// <summary>
        /// Per-window user fields. Of these, only headerImgPath is written here: reset after
        /// loading and set by the avatar picker.
        /// </summary>
        private string nickName = "";
        private string image = "";
        private string email = "";
        private string phone = "";
        private string headerImgPath = "";

        #region 初始化窗口

        public UserInfoWindow()
        {
            InitializeComponent();

            // An empty online id skips the request, so the window opens without server data.
            if (CurOnlinId.Length > 0)
            {
                getUserInfo();
                UILoadData();
                // Cleared after loading, so headerImgPath only holds a path once the user has
                // picked an avatar in this window.
                this.headerImgPath = null;
            }
        }
        /// <summary>
        /// 向服务器获取用户信息
        /// </summary>
        private void getUserInfo()
        {
            // The online id is sent as a form parameter to the user/getinfo service.
            string paras = string.Format("online_id={0}", CurOnlinId);
            string strRsp = PostData.HttpPost(UserUtility.GetServicePath() + "user/getinfo", paras);
            // With no reply, no message is shown and the window keeps its defaults.
            if (string.IsNullOrEmpty(strRsp))
            {
                return;
            }
            // ResponseFlag "0" means success; any other value shows FailureMsg in a message box.
            GetInfoJson jsonRsp = JSONHelper.ParseFromJson<GetInfoJson>(strRsp);
            //请求成功
            if (jsonRsp.ResponseFlag == "0")
            {
            }
            else//请求失败
            {
                System.Windows.MessageBox.Show(jsonRsp.FailureMsg);
            }
        }

        /// <summary>
        /// 重载数据
        /// </summary>
        private void UILoadData()
        { }

        #endregion 初始化窗口

        #region 操作

        /// <summary>
        /// 保存设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void phoneVerifyCode_Click(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// 验证手机号码是否正确
        /// </summary>
        /// <param name="PhoneNum"></param>
        /// <returns></returns>
        private bool CheckMobile(string PhoneNum)
        {
            // Matches 11 digits starting with 1 then 3 to 9. For example, "17812345678" passes
            // and "12812345678" fails.
            Regex regex = new Regex(@"^[1][3-9]\d{9}$");
            // Null or empty input returns false before the pattern is tried.
            if (string.IsNullOrEmpty(PhoneNum))
                return false;
            // The result is exactly the regex match.
            if (regex.IsMatch(PhoneNum))
                return true;
            else
                return false;
        }

        /// <summary>
        /// 验证邮箱是否正确
        /// </summary>
        /// <returns></returns>
        private bool CheckMail()
        {
            return true;
        }

        private void emailVerifyCode_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 选择头像
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imageUserHead_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Uses the Windows Forms dialog: one image file only, filtered to common image types.
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = "选择图片";
            openFileDialog.Filter = "所有图片文件|*.png; *.ico; *.gif; *.jpeg; *.jpg; *.bmp; *.tif; *.tiff";
            openFileDialog.Multiselect = false;
            // FileName starts empty, so a cancelled dialog leaves it "" and the check below skips
            // the update.
            openFileDialog.FileName = string.Empty;
            openFileDialog.FilterIndex = 1;
            openFileDialog.RestoreDirectory = true;
            openFileDialog.ShowDialog();
            if (openFileDialog.FileName != "")
            {
                string imagePathFile = openFileDialog.FileName;
                // The picked file is loaded by absolute path and shown as the avatar right away.
                imageUserHead.Source = new BitmapImage(new Uri(imagePathFile, UriKind.Absolute));
                // GetFullPath normalizes the chosen path before it is stored.
                this.headerImgPath = System.IO.Path.GetFullPath(openFileDialog.FileName);
                
            }
        }
        #endregion  操作
        #region 顶部操作栏

        /// <summary>
        /// 拖拽移动窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TitleBar_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                // A double click is left out so only a single left press starts DragMove.
                if (e.ClickCount != 2)
                {
                    DragMove();
                }
            }
        }

        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion 顶部操作栏

    }
}
