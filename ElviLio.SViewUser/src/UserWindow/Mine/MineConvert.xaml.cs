/*
 * A user control showing the signed-in user's conversion tasks in two lists: one for tasks still
 * running and one for finished tasks. Each list is filled by a POST carrying the online id, and
 * its rows are added only when the JSON reply's ResponseFlag is "0". Double-clicking a finished
 * task opens an already downloaded copy, or else leads the user through a download dialog and then
 * a progress dialog. After that it raises the open-file event, and the save-path event if the
 * folder changed. The host handles both events; with no subscriber they do nothing.
 */
using ElviLio.SViewUser.Utils;
using System;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Management;  // 添加 WMI 相关 
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using ElviLio.Base.Utils;

namespace ElviLio.SViewUser.UserWindow.Mine
{
    /// 转换工具
    public partial class MineConvert : UserControl
    {
        /// <summary>
        /// The signed-in user's online id, sent as onlineid with every request below.
        /// </summary>
        private static string OnlineId => LoginUserGlobal.OnlineId;

        public MineConvert()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Read once per instance when the control is built. The download dialog starts with this
        /// folder, and a different folder chosen there is only reported through
        /// MineSpaceSaveModelPath; it is not written back here.
        /// </summary>
        public string savePath = UserUtility.DownloadDirectory;

        //空间转换请求
        public void SpaceConvertReques()
        {
            // Loads the running tasks first, then shows that list and collapses the finished one.
            SpaceConvertingRequestData();
            listView.Visibility = Visibility.Visible;
            listViewFinish.Visibility = Visibility.Collapsed;
        }

        /// 返回响应数据
        public void SpaceConvertingRequestData()
        {
            // The list is cleared before the request, so an empty reply or a non-"0" flag leaves
            // it empty instead of showing old rows.
            listView.Items.Clear(); //清空数据
            string param = string.Format("onlineid={0}", OnlineId);
            string result = PostData.HttpPost(UserUtility.GetServicePath() + "convert/task/list", param);
            if (string.IsNullOrEmpty(result))
            {
                return;
            }
            UserSpaceConvertJson Json = JSONHelper.ParseFromJson<UserSpaceConvertJson>(result);
            // Any flag other than "0" is dropped without a message.
            if (Json.ResponseFlag == "0")
            {
                foreach (SpaceConvertJson readConvert in Json.rows)
                {
                    listView.Items.Add(readConvert);
                }
                listView.Items.Refresh();

            }
        }

        /// 请求数据
        public void SpaceConvertRequestData()
        {
            // Same steps as SpaceConvertingRequestData, but against the finished-task endpoint and
            // filling listViewFinish.
            listViewFinish.Items.Clear(); //清空数据
            string param = string.Format("onlineid={0}", OnlineId);
            string result = PostData.HttpPost(UserUtility.GetServicePath() + "convert/task/converted", param);
            if (string.IsNullOrEmpty(result))
            {
                return;
            }
            UserSpaceConvertJson Json = JSONHelper.ParseFromJson<UserSpaceConvertJson>(result);
            if (Json.ResponseFlag == "0")
            {
                foreach (SpaceConvertJson readConvertFiles in Json.rows)
                {
                    listViewFinish.Items.Add(readConvertFiles);
                }
                listViewFinish.Items.Refresh();
            }
        }

        private void ConvertFineshFilesClick(object sender, RoutedEventArgs e)
        {
            // Hidden keeps the running list's layout space, whereas SpaceConvertReques collapses
            // the other list.
            listView.Visibility = Visibility.Hidden;
            listViewFinish.Visibility = Visibility.Visible;
            SpaceConvertRequestData();
        }


        private void ConvertingFilesClick(object sender, RoutedEventArgs e)
        {
            listViewFinish.Visibility = Visibility.Hidden;
            listView.Visibility = Visibility.Visible;
            SpaceConvertingRequestData();
        }

        private void ConvertTaskStartAll(object sender, RoutedEventArgs e)
        {

        }

        private void ConvertTaskPauseAll(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 判断是否存在任务文件
        /// </summary>
        /// <returns></returns>
        private bool ConvertFilesType()
        {
            //转换任务是否存在
            return false;

        }

        private void MylistViewFinish_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Acts only when a finished task is selected.
            if (null != listViewFinish && listViewFinish.SelectedItem != null)
            {
                SpaceConvertJson fileModel = (SpaceConvertJson)listViewFinish.SelectedItem;
                // If the file is already in savePath it is handed to the open-file event and no
                // download starts.
                if (downLoadModelIsExist(savePath, fileModel))
                { return; }

                DownLoadDataModel dataModel = new DownLoadDataModel()
                {
                    img = "",
                    name = fileModel.filename,
                    size = fileModel.filesize,
                };
                DownLoadMessageWindow downLoadWindow = new DownLoadMessageWindow(dataModel);
                downLoadWindow.Owner = Window.GetWindow(this);
                downLoadWindow.downLoadPathTextBox.Text = this.savePath;
                // The progress window is shown only when the download dialog returns true, and it
                // works from the model that dialog returns.
                bool? result = downLoadWindow.ShowDialog();
                if (result == true)
                {
                    DownLoadFileProgressWindow progressWindow = new DownLoadFileProgressWindow(downLoadWindow.downLoadDataModel);
                    bool? pResult = progressWindow.ShowDialog();
                    if (pResult == true)
                    {
                        // The file is opened only if the user confirms the completion message.
                        bool? messageResult = UserUtility.MyMessageBoxOK(ControlResource.FindString("DownLoadComplete"));
                        if (messageResult == true)
                        {
                            string[] fileNames = { progressWindow.saveModelPath };
                            OpenFile(fileNames);
                        }
                        // The dialog's path box is trimmed and compared with savePath, so the
                        // save-path event fires only when the user picked another folder.
                        if (!this.savePath.Equals(downLoadWindow.downLoadPathTextBox.Text.Trim()))
                        {
                            MineSpaceSaveModelPath(downLoadWindow.downLoadPathTextBox.Text.Trim());
                        }

                    }
                }
            }

        }

        /// <summary>
        /// Looks for the task's file name unchanged under the folder; for example "D:\dl" with
        /// "part.stl" checks "D:\dl\part.stl". If it is found, the file is opened and true is
        /// returned.
        /// </summary>
        private bool downLoadModelIsExist(string saveModelPath, SpaceConvertJson fileModel)
        {
            string type = fileModel.filename;
            var temp = type.Split('.').ToList().First();
            string fileName = string.Format("{0}\\{1}", saveModelPath, fileModel.filename);
            if (File.Exists(fileName))
            {
                string[] fileNames = { fileName };
                OpenFile(fileNames);
                return true;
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
        /// Raises MineSpaceSaveModelPathDelegate with the new folder; with no subscriber, nothing
        /// happens.
        /// </summary>
        public void MineSpaceSaveModelPath(string saveModelPath)
        {
            if (MineSpaceSaveModelPathDelegate != null)
                MineSpaceSaveModelPathDelegate(saveModelPath);
        }

        private void ConvertFineshViewItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
