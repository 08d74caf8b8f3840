/*
 *备注个人空间
 */

using ElviLio.SViewUser.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using ElviLio.Base.Utils;

namespace ElviLio.SViewUser.UserWindow.MineSpace
{
    public partial class MineSpaceView : UserControl
    {
        /// <summary>
        /// Read from LoginUserGlobal on every access and sent as onlineid with each request.
        /// </summary>
        private static string OnlineId => LoginUserGlobal.OnlineId;

        /// <summary>
        /// Static, so the depth counter is shared by every instance; each load sets it back to
        /// zero.
        /// </summary>
        private static int folderNum = 0;
        /// <summary>
        /// Set by downLoadModelIsExist when the local file is missing. Both download handlers call
        /// it before building their model, so the value is current when it is copied in.
        /// </summary>
        private String ModelType;
        private String ModelName;
        private UserMainWindow mainWindow;
        public void setMainWindow(UserMainWindow window){ mainWindow = window; }
        /// <summary>
        /// Holds folder ids at position folderNum. ArrayList.Insert shifts any entry already at
        /// that index forward rather than replacing it.
        /// </summary>
        private ArrayList folderArrayList = new ArrayList();
        public string savePath = UserUtility.DownloadDirectory;
        /// <summary>
        /// The breadcrumb path: one entry for each folder opened below the root, the last being the
        /// folder on show. When it is empty, the root is on show.
        /// </summary>
        private List<SpaceFoldersJson> titleFolderList = new List<SpaceFoldersJson>();

        public MineSpaceView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Folder id on show; "0" stands for the root and is sent as parentfolderid.
        /// </summary>
        private string currentFolderId = "0";

        public void Window_Loaded(object sender, RoutedEventArgs e)
        {
            currentFolderId = "0";
            // Loading starts again at the root, so the shared depth counter goes back to zero.
            folderNum = 0;
            // Records the root id at position 0 before the first request.
            folderArrayList.Insert(folderNum, "0");
            MySpaceRequestData("0");
            // Starts in the list view; IconButtonSwitch toggles between the two views.
            this.SpacelistBox.Visibility = Visibility.Collapsed;
        }


        /// 返回响应数据
        public void MySpaceRequestData(string folderId)
        {
            // Both views are cleared and then filled with the same items, so IconButtonSwitch can
            // swap them without a new request. An empty or failed reply leaves both empty.
            this.SpacelistView.Items.Clear(); //清空数据
            this.SpacelistBox.Items.Clear();//清空数据
            // For the root this sends parentfolderid=0; otherwise it sends the opened folder's
            // folderid.
            string param = string.Format("onlineid={0}&parentfolderid={1}", OnlineId, folderId);
            string result = PostData.HttpPost(UserUtility.GetServicePath() + "userspace/files", param);
            if (string.IsNullOrEmpty(result))
            {
                return;
            }
            UserSpaceJson Json = JSONHelper.ParseFromJson<UserSpaceJson>(result);
            if (Json.ResponseFlag == "0")
            {
                // Folders are added before files, so folders always come first. Folders get the
                // folder icon and files a loading image, both decoded by IconImage.
                foreach (SpaceFoldersJson readFolders in Json.folders)
                {
                    string strImg = "pack://application:,,,/SViewFrame;Component/Image/icon_list_folder.png";
                    readFolders.curImg = IconImage(strImg);
                    this.SpacelistView.Items.Add(readFolders);
                    this.SpacelistBox.Items.Add(readFolders);
                }
                foreach (SpaceFilesJson readfiles in Json.files)
                {
                    String strImg = "pack://application:,,,/SViewFrame;Component/Image/isloading.jpg";
                    readfiles.curImg = IconImage(strImg);
                    this.SpacelistView.Items.Add(readfiles);
                    this.SpacelistBox.Items.Add(readfiles);

                }
                // Only SpacelistView is refreshed here.
                this.SpacelistView.Items.Refresh();
            }
        }


        /// <summary>
        /// Expects a file row to be selected in SpacelistView: a folder row fails the cast, and
        /// with nothing selected reading userfileid fails.
        /// </summary>
        public void AddConvert()
        {
            SpaceFilesJson fileModel = (SpaceFilesJson)this.SpacelistView.SelectedItem;
            string param = string.Format("onlineid={0}&userfileid={1}", OnlineId, fileModel.userfileid);
            string result = PostData.HttpPost(UserUtility.GetServicePath() + "convert/task/add", param);
            if (string.IsNullOrEmpty(result))
            {
                return;
            }
            // Only ResponseFlag is read from the reply. Success shows a fixed message and any
            // other flag shows nothing.
            UserSpaceJson Json = JSONHelper.ParseFromJson<UserSpaceJson>(result);
            if (Json.ResponseFlag == "0")
            {
                UserUtility.MyMessageBox("转换任务已添加！");
            }
        }

        /// <summary>
        /// Builds an icon from a pack or relative URI. Setting both decode sizes makes WPF decode
        /// the image at 80 by 80, without keeping its aspect ratio.
        /// </summary>
        private BitmapImage IconImage(String imageStr)
        {
            //创建Bitmap对象
            BitmapImage bitmapImage = new BitmapImage();
            //BitmapImage.UriSource 必须在 BeginInit 和 EndInit 块中设置
            bitmapImage.BeginInit();
            bitmapImage.UriSource = new Uri(imageStr, UriKind.RelativeOrAbsolute);
            bitmapImage.DecodePixelWidth = 80;
            bitmapImage.DecodePixelHeight = 80;
            bitmapImage.EndInit();
            return bitmapImage;

        }

        /// <summary>
        /// 双击ListViewItem
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MySpacelistView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

            // The exact type test means only folder rows navigate; double-clicking a file row here
            // does nothing.
            if (this.SpacelistView.SelectedItem != null && (this.SpacelistView.SelectedItem.GetType() == typeof(SpaceFoldersJson)))
            {

                SpaceFoldersJson fileModel = this.SpacelistView.SelectedItem as SpaceFoldersJson;
                // The depth goes up on every folder opened and goes back to zero only in
                // Window_Loaded.
                folderNum++;
                folderArrayList.Insert(folderNum, fileModel.folderid);
                // The folder is appended before the request, so UpdateFolderTitle shows it as the
                // last, unlinked entry.
                this.titleFolderList.Add(fileModel);
                this.SpacelistView.Items.Clear();
                MySpaceRequestData(fileModel.folderid);
                UpdateFolderTitle();

            }
        }

        private void ListViewItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ListViewItem item = sender as ListViewItem;
            if (null != item && (item.Content.GetType() == typeof(SpaceFilesJson)))
            {
                //文件点击
            }
        }
        public void BackHyperlinkClick(object sender, RoutedEventArgs e)
        {
            string tmpFolderId = "";
            // With one entry left, going back means the root. With more, the target is the last
            // entry's parentfolderid. For example, a path [A(id 5, parent 0), B(id 9, parent 5)]
            // loads folder 5 and leaves [A].
            if (titleFolderList.Count - 1 == 0)
            {
                tmpFolderId = "0";
                titleFolderList.Remove(titleFolderList.Last());

            }
            else if (titleFolderList.Count - 1 > 0)
            {
                // With an empty path neither branch runs: tmpFolderId stays empty and the request
                // goes out with an empty parentfolderid.
                tmpFolderId = titleFolderList[titleFolderList.Count - 1].parentfolderid; titleFolderList.RemoveAt(titleFolderList.Count - 1);
            }
            SpacelistView.Items.Clear();
            currentFolderId = tmpFolderId;
            MySpaceRequestData(tmpFolderId);
            UpdateFolderTitle();
        }
        /// <summary>
        /// Rebuilds the breadcrumb panel with one TextBlock per entry; every entry except the last
        /// gets a hyperlink tagged with its folder id, followed by a ">" label.
        /// </summary>
        private void UpdateFolderTitle()
        {
            // The panel is rebuilt from scratch on each call, and an empty path leaves it empty.
            FolderTitlePanel.Children.Clear();
            if (titleFolderList.Count > 0)
            {
                for (int i = 0; i < titleFolderList.Count; i++)
                {
                    String pathName = titleFolderList[i].filename;
                    TextBlock block = new TextBlock();
                    block.Height = 20;
                    block.Margin = new Thickness(5, 3, 0, 0);
                    block.FontSize = 14;
                    FolderTitlePanel.Children.Add(block);
                    if (i != titleFolderList.Count - 1)
                    {

                        Run run = new Run(pathName);
                        Hyperlink hyperlink = new Hyperlink();
                        hyperlink.TextDecorations = null;
                        // Link_Click reads this folder id back as a string to find where to cut
                        // the path.
                        hyperlink.Tag = (titleFolderList[i].folderid);
                        hyperlink.Inlines.Add(run);
                        block.Inlines.Add(hyperlink);

                        // Handlers are attached to freshly made hyperlinks each time; the old ones
                        // are dropped with the panel's children.
                        hyperlink.MouseEnter += new MouseEventHandler(Link_MouseEnter);
                        hyperlink.MouseLeave += new MouseEventHandler(Link_MouseLeave);
                        hyperlink.Click += new RoutedEventHandler(Link_Click);
                        Label label = new Label();
                        label.HorizontalAlignment = HorizontalAlignment.Left;
                        // Colours the ">" separator that follows every linked entry.
                        label.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF569DE5"));
                        label.Width = 23;
                        label.Margin = new Thickness(2, -1, 0, 0);
                        label.FontSize = 14;
                        label.Content = ">";
                        FolderTitlePanel.Children.Add(label);
                    }
                    else
                    {
                        block.Text = pathName;
                    }
                }
            }
        }
        private void Link_Click(object sender, RoutedEventArgs e)
        {
            Hyperlink hyperlink = sender as Hyperlink;
            var test = hyperlink.Inlines;
            // The Tag holds the folderid string set in UpdateFolderTitle.
            string flag = (string)hyperlink.Tag;
            int k = -1;
            int temp = titleFolderList.Count;
            // Finds the first entry with that id. With the path [A, B, C], clicking A gives k = 0,
            // and RemoveRange(1, 2) leaves [A]. If no entry matches, the path stays as it is but
            // the folder is still loaded.
            for (int i = 0; i < temp; i++)
            {
                if (titleFolderList[i].folderid.Equals(flag))
                {
                    k = i;
                    break;
                }
            }
            if (k != -1)
            {
                titleFolderList.RemoveRange(k + 1, temp - k - 1);
            }
            SpacelistView.Items.Clear();
            currentFolderId = flag;
            MySpaceRequestData(flag);
            UpdateFolderTitle();
        }
        /// <summary>
        /// Underlines a breadcrumb link only while the mouse is over it.
        /// </summary>
        private void Link_MouseLeave(object sender, MouseEventArgs e)
        {
            (sender as Hyperlink).TextDecorations = null;
        }

        private void Link_MouseEnter(object sender, MouseEventArgs e)
        {
            (sender as Hyperlink).TextDecorations = System.Windows.TextDecorations.Underline;
        }


        private void AllFile_Click(object sender, RoutedEventArgs e)
        {
            // Loads the root and then empties the path, so the breadcrumb ends up blank.
            SpacelistView.Items.Clear();
            currentFolderId = "0";
            MySpaceRequestData("0");
            titleFolderList.Clear();
            UpdateFolderTitle();
        }

        private void listbox_MouseDoubleClick(object sender, RoutedEventArgs e)
        {
            ListBox listbox = sender as ListBox;
            if (null != listbox && listbox.SelectedItem != null)
            {
                // Expects a file row: a folder row in the box fails this cast.
                SpaceFilesJson fileModel = (SpaceFilesJson)listbox.SelectedItem;

                // Opens a copy already in savePath and returns; otherwise the call sets ModelType
                // for the model below.
                if (downLoadModelIsExist(savePath, fileModel))
                { return; };

                // The model name is the text before the first dot; "gear.v2.step" gives "gear".
                var tempname = fileModel.filename.Split('.').ToList();
                DownLoadDataModel dataModel = new DownLoadDataModel()
                {
                    img = "",
                    name = fileModel.filename,
                    type = fileModel.type,
                    user_file_id = fileModel.userfileid,
                    size = fileModel.filesize,
                    ModelType = ModelType,
                    ModelName = tempname.First(),
                };

                DownLoadMessageWindow downLoadWindow = new DownLoadMessageWindow(dataModel);
                downLoadWindow.Owner = Window.GetWindow(this);
                downLoadWindow.downLoadPathTextBox.Text = this.savePath;
                bool? result = downLoadWindow.ShowDialog();
                if (result == true)
                {
                    DownLoadFileProgressWindow progressWindow = new DownLoadFileProgressWindow(downLoadWindow.downLoadDataModel);
                    bool? pResult = progressWindow.ShowDialog();
                    if (pResult == true)
                    {
                        bool? messageResult = UserUtility.MyMessageBoxOK(ControlResource.FindString("DownLoadComplete"));
                        if (messageResult == true)
                        {
                            string[] fileNames = { progressWindow.saveModelPath };
                            OpenFile(fileNames);
                        }
                        if (!this.savePath.Equals(downLoadWindow.downLoadPathTextBox.Text.Trim()))
                        {
                            MineSpaceSaveModelPath(downLoadWindow.downLoadPathTextBox.Text.Trim());
                        }

                    }
                }
            }
        }

        ///云转换文件下载服务器
        private void mineSpaceDownloadFile(object sender, RoutedEventArgs e)
        {
            // Each row's button has that row's SpaceFilesJson as its DataContext. From here on the
            // flow matches listbox_MouseDoubleClick.
            SpaceFilesJson fileModel = (SpaceFilesJson)(sender as Button).DataContext;
            if (downLoadModelIsExist(savePath, fileModel))
            { return; }
            var tempname = fileModel.filename.Split('.').ToList();
            DownLoadDataModel dataModel = new DownLoadDataModel()
            {
                img = "",
                name = fileModel.filename,
                type = fileModel.type,
                user_file_id = fileModel.userfileid,
                size = fileModel.filesize,
                ModelType = ModelType,
                ModelName = tempname.First(),
            };
            DownLoadMessageWindow downLoadWindow = new DownLoadMessageWindow(dataModel);
            downLoadWindow.Owner = Window.GetWindow(this);
            downLoadWindow.downLoadPathTextBox.Text = this.savePath;
            bool? result = downLoadWindow.ShowDialog();
            if (result == true)
            {
                DownLoadFileProgressWindow progressWindow = new DownLoadFileProgressWindow(downLoadWindow.downLoadDataModel);
                bool? pResult = progressWindow.ShowDialog();
                if (pResult == true)
                {
                    bool? messageResult = UserUtility.MyMessageBoxOK(ControlResource.FindString("DownLoadComplete"));
                    if (messageResult == true)
                    {
                        string[] fileNames = { progressWindow.saveModelPath};
                        OpenFile(fileNames);
                    }
                    if (!this.savePath.Equals(downLoadWindow.downLoadPathTextBox.Text.Trim()))
                    {
                        MineSpaceSaveModelPath(downLoadWindow.downLoadPathTextBox.Text.Trim());
                    }

                }
            }
        }

        private bool downLoadModelIsExist(string saveModelPath, SpaceFilesJson fileModel)
        {
            // The local name is the text before the first dot plus the reply's type. For example,
            // "gear.v2.step" with type "obj" under "D:\dl" checks "D:\dl\gear.obj".
            string format = fileModel.type;
            string fileName = fileModel.filename;
            var temp = fileName.Split('.').ToList().First();
            fileName = string.Format("{0}.{1}", temp, format);

            string tempName = string.Format("{0}\\{1}", saveModelPath, fileName); //保存路径和文件名

            if (File.Exists(tempName))
            {
                string[] fileNames = { tempName};
                OpenFile(fileNames);
                return true;
            }
            else
            {
                // Kept only when no local copy exists, because the download handlers go on to use
                // them.
                ModelName = fileName;
                ModelType = format;
            }
            return false;
        }
        public event MineSpaceOpenFileHandler MineSpaceOpenFileDelegate;
        public delegate void MineSpaceOpenFileHandler(string[] fileNames);

        /// <summary>
        /// Raises MineSpaceOpenFileDelegate with the given paths; with no subscriber, nothing
        /// happens.
        /// </summary>
        public void OpenFile(string[] fileNames)
        {
            if (MineSpaceOpenFileDelegate != null)
                MineSpaceOpenFileDelegate(fileNames);
        }

        public event MineSpaceSaveModelPathHandler MineSpaceSaveModelPathDelegate;
        public delegate void MineSpaceSaveModelPathHandler(string saveModelPath);

        /// <summary>
        /// Raises MineSpaceSaveModelPathDelegate with the chosen folder; with no subscriber,
        /// nothing happens.
        /// </summary>
        public void MineSpaceSaveModelPath(string saveModelPath)
        {
            if (MineSpaceSaveModelPathDelegate != null)
                MineSpaceSaveModelPathDelegate(saveModelPath);
        }


        public void MineSpaceDelete()
        {
        }
        public void IconButtonSwitch()
        {
            // Swaps which view is shown. Both hold the same items from MySpaceRequestData, so
            // nothing is reloaded.
            if (SpacelistView.Visibility == Visibility.Visible)
            {
                SpacelistView.Visibility = Visibility.Collapsed;
                SpacelistBox.Visibility = Visibility.Visible;

                ImageBrush imageBrush = new ImageBrush();
                imageBrush.ImageSource = new BitmapImage(new Uri("/SViewUser;component/Image/shareImage.png", UriKind.Relative));
            }
            else
            {
                SpacelistView.Visibility = Visibility.Visible;
                SpacelistBox.Visibility = Visibility.Collapsed;

                ImageBrush imageBrush = new ImageBrush();
                imageBrush.ImageSource = new BitmapImage(new Uri("/SViewUser;component/Image/shareImage.png", UriKind.Relative));
            }
        }

        private void CheckBoxchecked(object sender, RoutedEventArgs e)
        {
            var getvalue = this.SpacelistView.SelectedItem;
        }
    }
}
