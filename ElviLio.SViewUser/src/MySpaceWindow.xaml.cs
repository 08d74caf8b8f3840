/*
 * Lets a logged-in user browse their online space folder by folder and act on the listed files.
 * Window_Loaded starts at the root folder id "0". MySpaceRequestData posts the current online id
 * and a parent folder id to the service, then fills the list with folders first and files after.
 * Double-clicking a folder pushes its id onto folderArrayList and reloads the list, and the back
 * button pops that id again; the static folderNum indexes the current level. Download and share
 * act on the selected file, and results leave this window through the OpenFileDelegate and
 * SaveModelPathDelegate events.
 */
using System;
using System.IO;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media.Imaging;


using Newtonsoft.Json;
using ElviLio.SViewUser.Utils;
using ElviLio.Base.Utils;

namespace ElviLio.SViewUser
{
    /// <summary>
    /// MySpaceWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MySpaceWindow : Window
    {

        //文件夹计数器
        private static int folderNum = 0; //初始为0

        /// <summary>
        /// ModelType and ModelName are set by downLoadModelIsExist from the selected file: the
        /// type, and a local file name built as base name plus type. downLoadButton_Click then
        /// copies them into the download model.
        /// </summary>
        private string ModelType;
        private string ModelName;

        //文件夹数组列表
        ArrayList folderArrayList = new ArrayList();
        /// <summary>
        /// Both values are read once, when the window is constructed, from LoginUserGlobal and
        /// UserUtility. savePath is the default folder shown in the download dialog and the one the
        /// existence check looks in.
        /// </summary>
        private string CurOnlinId = LoginUserGlobal.OnlineId;
        public string savePath = UserUtility.DownloadDirectory;
        //自定义事件
        public delegate void OpenFileHandler(string[] fileNames);
        /// <summary>
        /// Raised with a single local path once a model has been downloaded or was found already on
        /// disk.
        /// </summary>
        public event OpenFileHandler OpenFileDelegate;

        public delegate void SaveModelPathHandler(string saveModelPath);
        /// <summary>
        /// Raised with the folder chosen in the download dialog, only when its trimmed text differs
        /// from savePath.
        /// </summary>
        public event SaveModelPathHandler SaveModelPathDelegate;

        /// <summary>
        /// 构造函数
        /// </summary>
        public MySpaceWindow()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 根据文件夹Id查询个人空间信息
        /// </summary>
        /// <param name="folderId"></param>
        private void MySpaceRequestData(string folderId)
        {
            // Folder id "0" is the root level here, as Window_Loaded and backButton_Click use it.
            String strSendArgs = String.Format("online_id={0}&parent_folder_id={1}", CurOnlinId, folderId);
            string response = PostData.HttpPost(UserUtility.GetServicePath() + "userspace/folders", strSendArgs);

            // An empty reply leaves the list as it is. Callers clear the list before calling, so
            // the view then shows nothing.
            if (string.IsNullOrEmpty(response))
            {
                return;
            }
            UserSpaceJson userSpace = JSONHelper.ParseFromJson<UserSpaceJson>(response);


            // Only ResponseFlag "0" fills the list; any other flag also leaves it empty, with no
            // message.
            if (userSpace.ResponseFlag == "0")
            {
                // Folders are added before files, and both kinds get an icon built from the same
                // pack URI. Later handlers tell folders from files by the item's type, not by its
                // icon.
                foreach (var temp in userSpace.folders)
                {
                    var imageUrl = "pack://application:,,,/SViewFrame;Component/Image/icon_list_folder.png";
                    temp.curImg = IconImage(imageUrl);
                    MySpacelistView.Items.Add(temp);
                }
                foreach (var temp in userSpace.files)
                {
                    var imageUrl = "pack://application:,,,/SViewFrame;Component/Image/icon_list_folder.png";
                    temp.curImg = IconImage(imageUrl);
                    MySpacelistView.Items.Add(temp);
                }
            }
        }

        /// <summary>
        /// 根据图片路径返回图片
        /// </summary>
        /// <param name="imageStr"></param>
        /// <returns></returns>
        private BitmapImage IconImage(string imageStr)
        {
            // Decoding at 80 by 80 pixels keeps each list icon bitmap small, whatever the size of
            // the source image.
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            image.UriSource = new Uri(imageStr, UriKind.RelativeOrAbsolute);
            image.DecodePixelWidth = 80;
            image.DecodePixelHeight = 80;
            image.EndInit();
            return image;
        }
        private void MySpacelistView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only a SpaceFoldersJson item navigates; double-clicking a file does nothing here.
            if (MySpacelistView.SelectedItem != null)
            {

                if (MySpacelistView.SelectedItem.GetType() == typeof(SpaceFoldersJson))
                {

                    backButton.IsEnabled = true;
                    // Delete is turned off because the list is about to be cleared, so no item
                    // stays selected.
                    deleteButton.IsEnabled = false;

                    SpaceFoldersJson folder = MySpacelistView.SelectedItem as SpaceFoldersJson;
                    // Incrementing first makes the insert index equal to the list length, so the
                    // folder id is appended. For example, at the root the list is ["0"] with
                    // folderNum 0; opening folder A gives ["0","A"] with folderNum 1.
                    ++folderNum;
                    folderArrayList.Insert(folderNum, folder.folderid);
                    MySpacelistView.Items.Clear();
                    MySpaceRequestData(folder.folderid);

                }
            }
        }

        /// <summary>
        /// 选中"下载按钮"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListViewItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // sender is the clicked list item, and this runs on the preview event. A file item
            // enables download, share and delete; a folder item enables only delete.
            ListViewItem listViewItem = sender as ListViewItem;
            if (listViewItem != null)
            {
                if (listViewItem.Content.GetType() == typeof(SpaceFilesJson))
                {
                    downLoadButton.IsEnabled = true;
                    shareButton.IsEnabled = true;
                    deleteButton.IsEnabled = true;
                }
                else
                {
                    downLoadButton.IsEnabled = false;
                    shareButton.IsEnabled = false;
                    deleteButton.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// 退回"上一级"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backButton_Click(object sender, RoutedEventArgs e)
        {
            //清空原有的
            folderArrayList.RemoveAt(folderNum);
            // Removing the current level's id and stepping back one makes
            // folderArrayList[folderNum] the parent. From ["0","A","B"] at level 2, one click
            // loads "A"; a second loads "0" and disables the button, which keeps the index from
            // going below zero.
            --folderNum;
            string folder = (string)folderArrayList[folderNum];
            if (folder.Equals("0"))
            {
                backButton.IsEnabled = false;
            }
            // The list is cleared first because MySpaceRequestData only adds items.
            MySpacelistView.Items.Clear();
            MySpaceRequestData(folder);

        }
        /// <summary>
        /// 下载Model
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void downLoadButton_Click(object sender, RoutedEventArgs e)
        {
            // The existence check must run first because it also stores ModelName and ModelType
            // for the download model. When the file is already present, it has closed this window
            // and opened the file instead.
            if (!downLoadModelIsExist(savePath))
            {
                // SelectedItem is taken as a file; the download button is enabled only by clicking
                // a file item.
                SpaceFilesJson spaceFiles = MySpacelistView.SelectedItem as SpaceFilesJson;
                DownLoadDataModel downLoadDataModel = new DownLoadDataModel();
                downLoadDataModel.img = "";
                downLoadDataModel.name = spaceFiles.name;
                downLoadDataModel.type = spaceFiles.type;
                downLoadDataModel.user_file_id = spaceFiles.userfileid;
                downLoadDataModel.size = spaceFiles.filesize;
                downLoadDataModel.ModelType = this.ModelType;
                // ModelName holds base name plus type, so its part before the first dot is the
                // base name. For example, a file named "gear.v2.stl" of type "stl" gives ModelName
                // "gear.stl" and here "gear".
                string[] modelName = this.ModelName.Split('.');//example.dae
                downLoadDataModel.ModelName = modelName.First();

                DownLoadMessageWindow downLoadMessageWindow = new DownLoadMessageWindow(downLoadDataModel);
                downLoadMessageWindow.Owner = this;
                // The dialog starts from savePath and the user may edit it. Its trimmed text is
                // compared with savePath once the download has finished.
                downLoadMessageWindow.downLoadPathTextBox.Text = savePath;
                if (downLoadMessageWindow.ShowDialog() == true)
                {
                    // The progress window is given the dialog's downLoadDataModel property rather
                    // than the local variable built above.
                    DownLoadFileProgressWindow dfp = new DownLoadFileProgressWindow(downLoadMessageWindow.downLoadDataModel);
                    if ((bool)dfp.ShowDialog())
                    {
                        // Only when the completion message is confirmed does this window close and
                        // the downloaded path go to OpenFileDelegate. The folder check below runs
                        // either way after a successful download.
                        if (UserUtility.MyMessageBoxOK(ControlResource.FindString("DownLoadComplete")))
                        {
                            Close();

                            string[] fileNames = { dfp.saveModelPath };
                            OpenFile(fileNames);
                        }
                        // A different trimmed folder is passed out through SaveModelPathDelegate.
                        if (!savePath.Equals(downLoadMessageWindow.downLoadPathTextBox.Text.Trim()))
                        {
                            SaveModelPath(downLoadMessageWindow.downLoadPathTextBox.Text.Trim());
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 下载模型的时候，判断文件是否存在
        /// </summary>
        /// <param name="saveModelPath"></param>
        /// <returns></returns>
        private bool downLoadModelIsExist(string saveModelPath)
        {
            // The expected local name is the server name's text before the first dot, plus the
            // file type, joined to the folder with a backslash. For example, folder F, name
            // "gear.v2.stl" and type "stl" give F\gear.stl.
            SpaceFilesJson spaceFiles = MySpacelistView.SelectedItem as SpaceFilesJson;
            string type = spaceFiles.type;
            string name = spaceFiles.name;
            var names = name.Split('.');
            name = string.Format("{0}.{1}", names.First(), type);
            string filePath = string.Format(@"{0}\{1}", saveModelPath, name);
            // A file already on disk is not downloaded again: the window closes, the path is
            // raised through OpenFileDelegate, and true tells the caller to stop.
            if (File.Exists(filePath))
            {
                Close();
                string[] fileNames = { filePath };
                OpenFile(fileNames);
                return true;
            }
            // Reached only when the file is missing; these fields feed the download model built in
            // downLoadButton_Click.
            ModelName = name;
            ModelType = type;

            return false;
        }

        /// <summary>
        /// Raises OpenFileDelegate only when a handler is attached, because invoking a null
        /// delegate would throw.
        /// </summary>
        public void OpenFile(string[] fileNames)
        {
            if (OpenFileDelegate != null)
                OpenFileDelegate(fileNames);
        }

        /// <summary>
        /// Raises SaveModelPathDelegate only when a handler is attached.
        /// </summary>
        public void SaveModelPath(string saveModelPath)
        {
            if (SaveModelPathDelegate != null)
                SaveModelPathDelegate(saveModelPath);
        }

        /// <summary>
        /// 分享按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void shareButton_Click(object sender, RoutedEventArgs e)
        {
            // isFromMySpace is set before InitData because InitData branches on it. The file size
            // goes into InitData's file path argument and the user file id into its description
            // argument. The my-space branch there reads these as a byte count and as the id to
            // share.
            SpaceFilesJson spaceFiles = MySpacelistView.SelectedItem as SpaceFilesJson;
            ShareModelWindow shareModelWindow = new ShareModelWindow();
            shareModelWindow.isFromMySpace = true;
            shareModelWindow.InitData(spaceFiles.name, "", spaceFiles.filesize, spaceFiles.userfileid, CurOnlinId);
            shareModelWindow.ShowDialog();
        }

        /// <summary>
        /// 删除按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void deleteButton_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// 全选按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // Clearing the check box with nothing selected turns off download, share and delete;
            // with a selection, they are left as they are.
            if (MySpacelistView.SelectedItem == null)
            {
                //下载按钮
                downLoadButton.IsEnabled = false;
                //分享按钮
                shareButton.IsEnabled = false;
                //删除按钮
                deleteButton.IsEnabled = false;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // folderNum is static and so shared by every instance of this window. Resetting it
            // here and putting root id "0" at index 0 makes each newly loaded window start at the
            // root.
            folderNum = 0;
            folderArrayList.Insert(folderNum, "0");
            MySpaceRequestData("0");
        }

        private void TitleBar_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only a single left click starts DragMove; a double click on the title bar is left
            // alone.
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
        /// <summary>
        /// 上传Model
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void upLoadButton_Click(object sender, RoutedEventArgs e)
        {
            // The upload window is modal, so this handler waits until it closes.
            UpLoadModelWindow upLoadModelWindow = new UpLoadModelWindow();
            upLoadModelWindow.ShowDialog();
        }

    }
}
