/*
 * Shows one meeting's record: its title, number, host and attenders, plus a list of who did which
 * operation. Double-clicking a row treats the operation text as a file name and acts on it by
 * extension. Model files are looked up first in the samples folder under the work path, then in
 * the download folder, and opened in the main frame. .views files are read from the meeting's
 * history folder and either loaded into the current model or loaded after opening the model named
 * in the file name; .png files are shown in a picture dialog. The window closes after handling
 * unless a branch returns early.
 */
using ElviLio.Base.Utils;
using ElviLio.Frame.Utils;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;

namespace ElviLio.Frame
{
    /// <summary>
    /// One list row: who acted, and the file name that a double-click works on.
    /// </summary>
    public class MeetingOperations
    {
        public string strOperator { get; set; }
        public string strOperation { get; set; }
    }

    /// <summary>
    /// MeetingRecInfoWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MeetingRecInfoWindow : Window
    {

        /// <summary>
        /// Main frame that receives every open and view-loading request; the constructor returns
        /// before InitializeComponent when it is null.
        /// </summary>
        private SViewFrame mainwin = null;
        /// <summary>
        /// Meeting number used to find the history folder. It stays empty when the meeting has no
        /// info, and double-click then does nothing.
        /// </summary>
        string strConfId = "";
        public MeetingRecInfoWindow(SViewFrame sViewFrame, Meeting curMeeting)
        {
            mainwin = sViewFrame;
            if (mainwin == null)
                return;
            InitializeComponent();
            if (curMeeting.info != null)
            {
                lbConfTitleValue.Content = curMeeting.info.theme;
                lbConfNumValue.Content = curMeeting.info.meetingId;
                this.strConfId = curMeeting.info.meetingId;
                lbConfHostValue.Content = curMeeting.info.host;
                // attenders must be non-null here; names are joined with commas and no spaces.
                lbAttendersValue.Content = string.Join(",",curMeeting.info.attenders.ToArray());
            }
            if (curMeeting.operations != null)
            {
                // Rows are added straight into Items in the order the record holds them.
                foreach (Operation op in curMeeting.operations.operation)
                {
                    MeetingOperations meetingop = new MeetingOperations();
                    meetingop.strOperator = op.operatoror;
                    meetingop.strOperation = op.operate;
                    listView.Items.Add(meetingop);
                }
            }
        }
        
        /// <summary>
        /// 双击获得第一个选中记录,无视其它的
        /// </summary>
        private void listView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (listView.SelectedItems.Count == 0)
                return;
            // Only the first selected row is used.
            MeetingOperations option =(MeetingOperations)listView.SelectedItems[0];
            string strFile = option.strOperation;
            int last = strFile.LastIndexOf(".");
            // The extension is the text after the last dot; with no dot, LastIndexOf gives -1 and
            // the whole name is taken.
            string extension = strFile.Substring(last + 1);

            string myPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            string historyDir = SViewUtility.HistoryDirectory;
            // These checks run before the extension branches, so even a plain model file is not
            // opened when the history folder or the meeting number is missing, and the window
            // stays open.
            if (!Directory.Exists(historyDir))
                return;
            if (string.IsNullOrEmpty(this.strConfId))
                return;
            historyDir = historyDir + @"\" + strConfId;
            if (!Directory.Exists(historyDir))
                return;

            // Lower-cased once so the ordinal comparisons below match any case: "House.SVL" gives
            // "svl".
            extension = extension.ToLower();
            if ((string.Equals(extension, "svl", StringComparison.Ordinal)) ||
                (string.Equals(extension, "svlx", StringComparison.Ordinal)) ||
                (string.Equals(extension, "svp", StringComparison.Ordinal)) ||
                (string.Equals(extension, "stl", StringComparison.Ordinal)) ||
                (string.Equals(extension, "obj", StringComparison.Ordinal)) ||
                (string.Equals(extension, "3ds", StringComparison.Ordinal)))
            { 
                string work_path = mainwin.viewControl.GetParameters().GetNativeParameter("app_default_work_path");
                // A copy in the samples folder wins over one in the download folder.
                string myModelPath = Path.Combine(work_path, "samples", strFile);
                if (!File.Exists(myModelPath))
                {
                    //下载目录下查找
                    string downloadPath = Path.Combine(SViewUtility.DownloadDirectory, strFile);
                    if (!File.Exists(downloadPath) && !File.Exists(myModelPath))
                    {
                        // Neither copy exists: a message is shown and the window stays open.
                        ShowNotFoundMessage();
                        return;
                    }
                    else
                    {
                        // Reached only when the samples copy is absent, so this opens the download
                        // copy.
                        if (File.Exists(downloadPath))
                            OpenFile(downloadPath);
                        else if (File.Exists(myModelPath))
                            OpenFile(myModelPath);
                    }
                }
                else
                {
                    OpenFile(myModelPath);
                }
            }
            else if ((string.Equals(extension, "views", StringComparison.Ordinal))) 
            { 
                //视角文件在历史目录下的会议ID目录中
                string historyViews = Path.Combine(historyDir, strFile);
                if (!File.Exists(historyViews))
                {
                    //视角文件不存在
                    string message = ControlResource.FindString("RecordModelNotExist");
                    SViewUtility.MyMessageBox(message);
                    return;
                }
                
                // The model name comes from the underscores. With one underscore it is the part
                // before it, so "a.svl_1.views" gives "a.svl". With two it is the middle part:
                // "x_a.svl_1.views" gives "a.svl". With more it is everything between the first
                // and last underscore, so "x_my_a.svl_1.views" gives "my_a.svl".
                int ncount = System.Text.RegularExpressions.Regex.Matches(strFile, @"_").Count;
                string modelName = "";
                if (ncount == 1)
                {
                    string []array = strFile.Split('_');
                    if (array.Length == 2)
                        modelName = array[0];
                }
                else if (ncount == 2)
                {
                    string []array = strFile.Split('_');
                    if (array.Length >= 2)
                        modelName = array[1];
                }
                else if (ncount > 2)
                {
                    string[] array = strFile.Split('_');
                    string fileName = "";
                    for (int i = 1; i < array.Length - 1; i++)
                    {
                        if (i == (array.Length - 2))
                            fileName = fileName + array[i];
                        else
                        {
                            fileName = fileName + array[i] + "_";
                        }
                    }
                    modelName = fileName;
                }

                // With no underscore modelName stays empty, nothing happens, and the window stays
                // open.
                if (string.IsNullOrEmpty(modelName))
                    return;
                string strCurModelName = mainwin.GetCurModelName();
                if (string.IsNullOrEmpty(strCurModelName))
                {
                    // No model is open: open the named model, then load the views once loading
                    // ends.
                    OpenModel(historyViews, modelName);
                    return;
                }
                else
                {
                    if (!modelName.Equals(strCurModelName))
                    {
                        string message = ControlResource.FindString("SureOpenModel");
                        // Declining leaves the current model as it is and keeps this window open.
                        if (SViewUtility.MyMessageBoxOK(message))
                        {
                            OpenModel(historyViews, modelName);
                        }
                        else
                            return;
                    }
                    else
                    {
                        // The same model is already open, so the views load straight into it and
                        // the frame's view list is redrawn to show them.
                        bool flag = mainwin.viewControl.LoadAllUserViews(historyViews);
                        mainwin.modelViewList.RefreshListView();
                    }
                }
            }
            else if ((string.Equals(extension, "png", StringComparison.Ordinal)))
            {
                string pngDesplayPath = Path.Combine(historyDir, strFile);
                if (!File.Exists(pngDesplayPath))
                {
                    //图片文件不存在
                    string message = ControlResource.FindString("RecordModelNotExist");
                    SViewUtility.MyMessageBox(message);
                    return;
                }
                // Modal, so this window closes only after the picture dialog is closed.
                ConfPicDisplayWindow confPicWnd = new ConfPicDisplayWindow(pngDesplayPath);
                confPicWnd.ShowDialog();
            }
            // Rows with any other extension fall through to here and just close the window.
            Close();
        }

        private void OpenFile(string modelPath)
        {
            // CloseFileCB runs first, then the single path goes to the frame's OpenFile as a
            // one-element array.
            mainwin.CloseFileCB();
            string[] strPath = new string[] { modelPath };
            mainwin.OpenFile(strPath);
        }

        private void ShowNotFoundMessage()
        {
            string message = ControlResource.FindString("ModelNotExist");
            SViewUtility.MyMessageBox(message);
        }

        private void ShowNotFoundViewModelMessage()
        {
            string message = ControlResource.FindString("ViewModelNotExist");
            SViewUtility.MyMessageBox(message);
        }
        /// <summary>
        /// Opens the model, then loads the strView file into it once it is in.
        /// </summary>
        private void OpenModel(string strView, string viewModelName)
        {
            //打开视角对应的模型
            string work_path = mainwin.viewControl.GetParameters().GetNativeParameter("app_default_work_path");
            // viewModelName is used directly as the file name in both folders, in the same lookup
            // order as a model row.
            string myModelPath = Path.Combine(work_path, "samples", viewModelName);
            if (!File.Exists(myModelPath))
            {
                //下载目录下查找
                string downloadPath = Path.Combine(SViewUtility.DownloadDirectory, viewModelName);
                if (!File.Exists(downloadPath))
                {
                    ShowNotFoundViewModelMessage();
                    return;
                }
                else
                {
                    OpenFile(downloadPath);
                    
                }
            }
            else
            {
                OpenFile(myModelPath);
            }
            // Reached only after OpenFile was called; when the model is missing the method returns
            // before this line, so the views are not loaded.
            mainwin.LoadUserViewsOnLoadEnd(strView);
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
