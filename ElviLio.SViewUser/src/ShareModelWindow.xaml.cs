/*
 * Shares a model, either a local file or one already in the user's online space. isFromMySpace
 * must be set before InitData, which stores the name, image, file and description and fills in the
 * title and size. shareButton_Click does nothing until InitData has run. A my-space file goes
 * straight to ShareModel. A local file's MD5 is sent to the reference endpoint; the file is
 * uploaded when the reply asks for it, optionally shared, and ThirdShareModelWindow then opens
 * with the model id.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

using ElviLio.SViewUser.Utils;
using ElviLio.Base.Utils;

namespace ElviLio.SViewUser
{
    /// <summary>
    /// ShareModelWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ShareModelWindow : Window
    {
        /// <summary>
        /// Set only by InitData; until then the share button does nothing.
        /// </summary>
        private bool dataReady = false;
        private string imgPath = "";
        private string modelName = "";
        private string ModelFilePath = "";
        private string description = "";
        private string onlineID = "";
        /// <summary>
        /// Byte count of a local file as text. It stays empty for a my-space file, whose size
        /// arrives through InitData's filePath argument.
        /// </summary>
        private string fileSize = "";
        private string fileName = "";
        /// <summary>
        /// InitData reads this to choose between the local-file and my-space branches, so it must
        /// be set first.
        /// </summary>
        public bool isFromMySpace = false;

        public ShareModelWindow()
        {
            InitializeComponent();
        }

        public void InitData(string name, string imgPath, string filePath, string desc, string curOnlineId)
        {
            modelName = name;
            this.imgPath = imgPath;

            // The preview loads only when an image path is given. That path must be absolute,
            // because new Uri(string) rejects relative text.
            if (!string.IsNullOrEmpty(imgPath))
            {
                BitmapImage bi3 = new BitmapImage();
                bi3.BeginInit();
                bi3.UriSource = new Uri(imgPath);
                bi3.EndInit();
                imagePreview.Source = bi3;
            }

            ModelFilePath = filePath;
            description = desc;
            onlineID = curOnlineId;
            dataReady = true;
            string mbFileSize = "";
            // From my space, filePath carries the size in bytes, shown in megabytes with two
            // decimals; 5242880 becomes "5.00". The share section box is checked and disabled, and
            // the my-space path shares without reading it.
            if (isFromMySpace)
            {
                fileName = name;
                mbFileSize = (Convert.ToDouble(filePath) / 1024 / 1024).ToString("F2");
                shareSectionCheckBox.IsChecked = true;
                shareSectionCheckBox.IsEnabled = false;
            }
            else
            {
                // A local file's size and name come from the file itself, so ModelFilePath must
                // point to an existing file or FileInfo.Length throws.
                FileInfo modelInfo = new FileInfo(ModelFilePath);
                fileSize = modelInfo.Length.ToString();
                fileName = modelInfo.Name;
                mbFileSize = (Convert.ToDouble(fileSize) / 1024 / 1024).ToString("F2");
            }
            modelTitleTextBlock.Text = fileName;
            modelSizeTextBlock.Text = mbFileSize + "M";
        }
        //分享按钮
        private void shareButton_Click(object sender, RoutedEventArgs e)
        {
            if (!dataReady)
            {
                return;
            }
            if (isFromMySpace)
            {
                // For my space, description holds the user file id passed by MySpaceWindow, and
                // ShareModel sends it as user_file_id.
                ShareModel(description);
                return;
            }
            // The reference request sends this MD5 with the size and name; its ResponseFlag
            // decides whether a full upload follows.
            string mixMD5 = FilesHelper.GetFileMD5(ModelFilePath);

            HttpUploader http = new HttpUploader();
            if (!string.IsNullOrEmpty(imgPath))
            {
                http.SetFile("upimage", imgPath);
            }

            http.SetFieldValue("online_id", onlineID);
            http.SetFieldValue("file_md5sum", mixMD5);
            http.SetFieldValue("file_size", fileSize);
            http.SetFieldValue("file_name", fileName);
            http.SetFieldValue("name", fileName);
            http.SetFieldValue("description", description);
            string referenceUrl = UserUtility.GetServicePath() + "userspace/files/reference";
            string result;
            if (!http.Upload(referenceUrl, out result))
            {
                MessageBox.Show(result);
                return;
            }
            if (string.IsNullOrEmpty(result))
            {
                return;
            }
            UploadReference uploadModel = JSONHelper.ParseFromJson<UploadReference>(result);
            if (uploadModel.ResponseFlag == "1001")//第一次上传资源
            {
                // The uploader is cleared and refilled, this time with the model file, the text
                // box description, folder id "0" and empty tags. The window closes before the
                // upload call.
                http.Clear();
                if (!string.IsNullOrEmpty(imgPath))
                {
                    http.SetFile("upimage", imgPath);
                }
                if (!string.IsNullOrEmpty(ModelFilePath))
                {
                    http.SetFile("modelfile", ModelFilePath);
                }
                http.SetFieldValue("online_id", onlineID);
                http.SetFieldValue("file_md5sum", mixMD5);
                http.SetFieldValue("name", fileName);
                http.SetFieldValue("description", tbDesc.Text);
                http.SetFieldValue("folder_id", "0");
                http.SetFieldValue("tags", "");
                string uploadUrl = UserUtility.GetServicePath() + "userspace/files/upload";
                Close();
                if (!http.Upload(uploadUrl, out result))
                {
                    MessageBox.Show(result);
                    return;
                }
                if (string.IsNullOrEmpty(result))
                {
                    return;
                }
                SpaceUploadExist exist = JSONHelper.ParseFromJson<SpaceUploadExist>(result);
                // After a successful upload, the new user file id is shared when the share section
                // box is checked, and ThirdShareModelWindow opens either way.
                if (exist.ResponseFlag == "0")
                {
                    if (shareSectionCheckBox.IsChecked == true)
                    {
                        ShareModel(exist.UserFileId);
                    }
                    ShowThirdShareWindow(exist.ModelId);
                }
            }
            else if (uploadModel.ResponseFlag == "1002" || uploadModel.ResponseFlag == "1101" || uploadModel.ResponseFlag == "1102" || uploadModel.ResponseFlag == "1")
            {
                // These flags show the service's failure text and keep the window open; any flag
                // not listed here does nothing.
                MessageBox.Show(uploadModel.FailureMsg);
            }
            else if (uploadModel.ResponseFlag == "0")
            {
                // Flag "0" skips the upload and uses the user file id and model id returned by the
                // reference request.
                Close();
                if (shareSectionCheckBox.IsChecked == true)
                {
                    ShareModel(uploadModel.user_file_id);
                }
                ShowThirdShareWindow(uploadModel.model_id);

            }
        }

        public void ShowThirdShareWindow(string modelId) {
            // Shown modally, so this call returns only after that window closes.
            ThirdShareModelWindow thirdShareWindow = new ThirdShareModelWindow();
            thirdShareWindow.InitData(modelId);
            thirdShareWindow.ShowDialog();
        }

        private void ShareModel(string userFileId)
        {
            // Share type and folder id are both sent as "0". The title and description are escaped
            // for the form body; the online id and file id go in as they are.
            String strSendArgs = String.Format("online_id={0}&share_type={1}&user_file_id={2}" +
                                               "&folder_id={3}&title={4}&share_desc={5}",
                                               onlineID, "0", userFileId, "0", Uri.EscapeDataString(fileName),
                                               Uri.EscapeDataString(tbDesc.Text));

            string response = PostData.HttpPost(UserUtility.GetServicePath() + "userspace/shares/add", strSendArgs);

            // With no reply, the window stays open. Any reply closes it, and only a my-space share
            // with flag "0" shows the success tip.
            if (string.IsNullOrEmpty(response))
            {
                return;
            }
            UploadConferenceInfoJson shareModel = JSONHelper.ParseFromJson<UploadConferenceInfoJson>(response);
            Close();
            if (isFromMySpace && shareModel.ResponseFlag == "0")
            {
                UserUtility.MyMessageBox(ControlResource.FindString("ShareSuccessTips"));
            }
        }

        private void TitleBar_MouseDown(object sender, MouseButtonEventArgs e)
        {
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
        private void MaxButton_Click(object sender, RoutedEventArgs e)
        {
            // Toggles between maximized and normal; a minimized window also goes back to normal.
            if (this.WindowState == WindowState.Normal)
            {
                this.WindowState = WindowState.Maximized;
            }
            else
            {
                this.WindowState = WindowState.Normal;
            }
        }
        #region tbDesc_TextChanged
        /// <summary>
        /// 描述前面的字数统计
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbDesc_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textbox = sender as TextBox;
            if (textbox != null)
            {
                // Shows how many of 140 characters remain. For example, 25 typed characters show
                // 115, and text over 140 shows a negative number.
                tBlockDescLimit.Text = (140 - textbox.Text.Length).ToString();
            }
        }
        #endregion
    }
}
