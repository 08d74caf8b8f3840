/*
 * Shows one recorded meeting's title, id, host, attenders and its list of operations, and lets the
 * user reopen what an operation refers to. Double-clicking an operation reads its text as a file
 * name and branches on the extension. Model files open from the samples workspace or the download
 * directory, .views files load from the meeting's history folder into the matching model, and .png
 * files show in a picture window. Files open through the main frame's CloseFileCB and then
 * OpenFile.
 */
using ElviLio.Frame.Utils;
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;

namespace ElviLio.Frame
{
    /// <summary>
    /// Record Info Window.
    /// </summary>
    public partial class MeetingDetailsWindow : Window
    {
        /// <summary>
        /// Main frame used to read the workspace path and the current model name, and to open
        /// files.
        /// </summary>
        private SViewFrame mainwin;

        /// <summary>
        /// Meeting id from the record; it names the history subfolder holding this meeting's views
        /// and pictures. It stays empty when the record has no info, and double-click handling then
        /// stops early.
        /// </summary>
        private string strConfId = "";

        public MeetingDetailsWindow(SViewFrame sViewFrame, Meeting curMeeting)
        {
            mainwin = sViewFrame;
            if (null == mainwin)
            {
                return;
            }
            
            InitializeComponent();

            if (curMeeting.info != null)
            {
                lbConfTitleValue.Content = curMeeting.info.theme;
                lbConfNumValue.Content = curMeeting.info.meetingId;
                strConfId = curMeeting.info.meetingId;

                lbConfHostValue.Content = curMeeting.info.host;

                // Attenders show as one comma-joined string, e.g. a, b and c become a,b,c.
                lbAttendersValue.Content = string.Join(",", curMeeting.info.attenders.ToArray());
            }
            if (curMeeting.operations != null)
            {
                // Each operation becomes one row; only its operator and operation text are shown,
                // and the operation time is not used here.
                foreach (Operation onePoration in curMeeting.operations.operation)
                {
                    MeetingOperations data = new MeetingOperations();
                    data.strOperator = onePoration.operatoror;
                    data.strOperation = onePoration.operate;
                    listView.Items.Add(data);
                }
            }
            
        }


        /// <summary>
        ///  Meeting (between) mouse double click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (listView.SelectedItems.Count == 0)
            {
                return;
            }
            MeetingOperations data = (MeetingOperations)listView.SelectedItems[0];

            string filename = data.strOperation;
            // The extension is whatever follows the last dot, e.g. Gear.SVL gives SVL, which is
            // lowered to svl below. With no dot the index is -1 and the whole name becomes the
            // extension.
            int index = filename.LastIndexOf(".");
            string FileExt = filename.Substring(index + 1);

            string path = SViewUtility.HistoryDirectory;
            if (!Directory.Exists(path))
            {
                return;
            }

            if (string.IsNullOrEmpty(strConfId))
            {
                return;
            }
            // Views and pictures are looked up in <history>\<meeting id>; without that folder
            // nothing opens, not even model files.
            string confPath = path + "\\" + strConfId;
            if (!Directory.Exists(confPath))
            {
                return;
            }

            FileExt = FileExt.ToLower();

            if (string.Equals(FileExt, "svl") || string.Equals(FileExt, "svlx") || string.Equals(FileExt, "svp") ||
                string.Equals(FileExt, "stl") || string.Equals(FileExt, "obj") || string.Equals(FileExt, "3ds"))
            {//if is the file.
                // Model files are looked for first in the samples folder under the app's default
                // work path, then in the download directory.
                string appDefaultWorkspace = mainwin.viewControl.GetParameters().GetNativeParameter("app_default_work_path");
                string defaultWorkspace = System.IO.Path.Combine(appDefaultWorkspace, "samples");
                string realPath = System.IO.Path.Combine(defaultWorkspace, filename);
                if (!File.Exists(realPath))
                {
                    string downPath = System.IO.Path.Combine(ElviLio.Frame.Utils.SViewUtility.DownloadDirectory, filename);
                    if (!File.Exists(downPath))
                    {
                        // When neither location has the file, a message shows and the window still
                        // closes below.
                        ShowNotFoundMessage();
                    }
                    else
                    {
                        OpenFile(downPath);
                    }
                }
                else
                {
                    OpenFile(realPath);
                }
            }
            else if (string.Equals(FileExt, "views"))
            {//if is the model.
                string strView = System.IO.Path.Combine(confPath, filename);
                if (!File.Exists(strView))
                {
                    string strMessage = ElviLio.Base.Utils.ControlResource.FindString("RecordModelNotExist");
                    SViewUtility.MyMessageBox(strMessage);
                    return;
                }
                
                //Judge the modelViews name underscoreCount.
                int nCount = System.Text.RegularExpressions.Regex.Matches(filename, "_").Count;
                string viewModelName = "";
                // One underscore: the part before it names the model, e.g. gear.svl_v1.views gives
                // gear.svl.
                if (nCount == 1)
                {
                    string[] strStr = filename.Split('_');
                    if (strStr.Length == 2)
                    {
                        viewModelName = strStr[0];
                    }
                }
                else if (nCount == 2)
                {
                    // Two underscores: the middle part, e.g. 7_gear.svl_v1.views gives gear.svl.
                    string[] strStr = filename.Split('_');
                    if (strStr.Length >= 2)
                    {
                        viewModelName = strStr[1];
                    }
                }
                else if (nCount > 2)
                {
                    // More than two: everything between the first and last underscore, rejoined
                    // with underscores, e.g. 7_my_gear.svl_v1.views splits into 7, my, gear.svl,
                    // v1.views and gives my_gear.svl.
                    string[] strStr = filename.Split('_');
                    string TempStr = "";
                    for (int i = 1; i < strStr.Length - 1; i++)
                    {//first "_" is search ID
                        if (i == strStr.Length - 2)
                        {
                            TempStr = TempStr + strStr[i];
                        }
                        else
                        {
                            TempStr = TempStr + strStr[i] + "_";
                        }
                    }
                    viewModelName = TempStr;
                }

                // A name with no underscore leaves the model name empty and the window stays open.
                if (string.IsNullOrEmpty(viewModelName))
                {
                    return;
                }

                // With no model open, the model is opened and the views passed along without
                // asking.
                string strNow = mainwin.GetCurModelName();
                if (String.IsNullOrEmpty(strNow))
                {
                    OpenModel(strView, viewModelName);
                    return;
                }

                if (!viewModelName.Equals(strNow))
                {
                    string strInfo1 = ElviLio.Base.Utils.ControlResource.FindString("SureOpenModel");
                    // Replacing a different open model needs the user's confirmation; declining
                    // returns and keeps this window open.
                    if (SViewUtility.MyMessageBoxOK(strInfo1))
                    {
                        OpenModel(strView, viewModelName);
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {//Already opened.
                    // The same model is already open, so the views file is loaded into it directly
                    // and the main frame's view list is refreshed to show them.
                    bool bResult = mainwin.viewControl.LoadAllUserViews(strView);
                    mainwin.modelViewList.RefreshListView();
                }
                
            }
            else if(string.Equals(FileExt, "png")){
                // Pictures are read only from the meeting's history folder and shown modally
                // before this window closes.
                string filename2 = System.IO.Path.Combine(confPath, filename);
                if (!File.Exists(filename2))
                {
                    string strMessage = ElviLio.Base.Utils.ControlResource.FindString("RecordModelNotExist");
                    SViewUtility.MyMessageBox(strMessage);
                    return;
                }
                ConfPicDisplayWindow win = new ConfPicDisplayWindow(filename2);
                win.ShowDialog();
            }
            
            // Reached after every handled branch and for unrecognized extensions; only the early
            // returns above leave the window open.
            this.Close();
        }

        private void OpenFile(string modelPath)
        {
            // The current file is closed before the new one opens; OpenFile takes an array, here
            // holding a single path.
            mainwin.CloseFileCB();
            string[] array = { modelPath };
            mainwin.OpenFile(array);
        }

        private void ShowNotFoundMessage()
        {
            string strMessage = ElviLio.Base.Utils.ControlResource.FindString("ModelNotExist");
            SViewUtility.MyMessageBox(strMessage);
        }

        private void ShowNotFoundViewModelMessage()
        {
            string strMessage = ElviLio.Base.Utils.ControlResource.FindString("ViewModelNotExist");
            SViewUtility.MyMessageBox(strMessage);
        }

        /// <summary>
        /// Looks up the model in samples first, then in downloads. The views file is then loaded
        /// into the opened model once it is in.
        /// </summary>
        private void OpenModel(string strView, string viewModelName)
        {
            string appDefaultWorkspace = mainwin.viewControl.GetParameters().GetNativeParameter("app_default_work_path");
            string defaultWorkspace = System.IO.Path.Combine(appDefaultWorkspace, "samples");
            // The model name parsed from the views file name is used directly as a file name in
            // these folders.
            string realPath = System.IO.Path.Combine(defaultWorkspace, viewModelName);
            if (!File.Exists(realPath))
            {
                string downPath = System.IO.Path.Combine(ElviLio.Frame.Utils.SViewUtility.DownloadDirectory, viewModelName);
                if (!File.Exists(downPath))
                {
                    // The model is in neither folder, so the views file is not loaded and only a
                    // message shows.
                    ShowNotFoundViewModelMessage();
                }
                else
                {
                    OpenFile(downPath);
                    mainwin.LoadUserViewsOnLoadEnd(strView);
                }
            }
            else
            {
                OpenFile(realPath);
                mainwin.LoadUserViewsOnLoadEnd(strView);
            }
        }
    }
}
