using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ElviLio.Base;
using ElviLio.Base.Loader;
using ElviLio.Frame.HotSpot;
using ElviLio.Frame.Meetings;
using ElviLio.Frame.Net;
using ElviLio.Frame.UI;
using ElviLio.Frame.Utils;
using ElviLio.SViewUser;
using M3DCLI;

namespace ElviLio.Frame
{
    /// <summary>
    /// The frame's accessors over its backing fields, the open entry points and the members the
    /// OCX wrapper, the commands and the panels call on it.
    /// </summary>
    public partial class SViewFrame
    {
        /// <summary>
        /// The frame holding the view, found by walking up its logical parents (null outside a frame);
        /// the plug-in commands find their frame this way.
        /// </summary>
        internal static SViewFrame FromView(SViewControl view)
        {
            for (FrameworkElement obj = view.Parent as FrameworkElement; obj != null; obj = obj.Parent as FrameworkElement)
            {
                if (obj is SViewFrame)
                {
                    return obj as SViewFrame;
                }
            }
            return null;
        }

        #region 成员对象

        /// <summary>
        /// 框架参数（SViewFrame.config）
        /// </summary>
        public SViewFrameParameter SviewFrameParameter
        {
            get
            {
                if (_sviewFrameParameter == null)
                {
                    _sviewFrameParameter = new SViewFrameParameter(this);
                }
                return _sviewFrameParameter;
            }
        }

        /// <summary>
        /// 沉浸式（错件/热点）手册
        /// </summary>
        public SWearingManual WearingManual
        {
            get
            {
                if (_wearingManual == null)
                {
                    _wearingManual = new SWearingManual(this);
                }
                return _wearingManual;
            }
        }

        /// <summary>
        /// 会议宏处理
        /// </summary>
        public MeetingMarcoProcessor MarcoProcessor
        {
            get
            {
                if (_meetingMarcoProcessor == null)
                {
                    _meetingMarcoProcessor = new MeetingMarcoProcessor(this);
                }
                return _meetingMarcoProcessor;
            }
        }

        /// <summary>
        /// 会议功能初始化
        /// </summary>
        public MeetingFunctionInit MeetingFunctionInit
        {
            get
            {
                if (meetingFunctionInit == null)
                {
                    meetingFunctionInit = new MeetingFunctionInit(this);
                }
                return meetingFunctionInit;
            }
        }

        /// <summary>
        /// 右键菜单管理
        /// </summary>
        public ContextMenuManager ContextMenuManager
        {
            get
            {
                if (_contextMenuManager == null)
                {
                    _contextMenuManager = new ContextMenuManager(this);
                }
                return _contextMenuManager;
            }
        }

        public MeetingUserManager GetMeetingUserManager()
        {
            if (meetingUserManager == null)
            {
                meetingUserManager = new MeetingUserManager(this);
            }
            return meetingUserManager;
        }

        public DownLoadManager GetDownLoadManager()
        {
            if (downLoadManager == null)
            {
                downLoadManager = new DownLoadManager(this);
            }
            return downLoadManager;
        }

        public MoveControl GetMoveControl()
        {
            if (moveControl == null)
            {
                moveControl = new MoveControl(this);
            }
            return moveControl;
        }

        public LayoutManager GetLayoutManager()
        {
            if (layoutManager == null)
            {
                layoutManager = new LayoutManager(this);
            }
            return layoutManager;
        }

        public ToolBarBottom GetToolbarBottom()
        {
            return toolbarBottom;
        }

        public SViewControl GetViewControl()
        {
            return viewControl;
        }

        public NoteControl GetAnnotationNoteControl()
        {
            return toolbarBottom.GetNoteControl();
        }

        public ClipPlaneControl GetClipPlaneControl()
        {
            return toolbarBottom.GetClipPlaneControl();
        }

        #endregion

        #region 打开文件

        /// <summary>
        /// Opens the paths in this.readPaths (set by the caller) after unpacking .svp packages.
        /// </summary>
        public void OpenFileCor(string[] readPaths)
        {
            UnzipSvp(this.readPaths);
            OpenFile(this.readPaths);
        }

        /// <summary>
        /// One path opens as it is; several open together, as OpenFiles opens them.
        /// </summary>
        public void OpenFile(string[] readPaths)
        {
            newReadPaths = null;
            this.readPaths = readPaths;
            if (readPaths.Length == 1)
            {
                OpenFile(new ReadParameter(readPaths[0]));
            }
            else if (readPaths.Length > 1)
            {
                OpenFiles(readPaths);
            }
        }

        /// <summary>
        /// 打开多个文件
        /// </summary>
        public void OpenFiles(string[] readPaths)
        {
            newReadPaths = null;
            this.readPaths = readPaths;
            OpenFile(new ReadParameter(readPaths));
        }

        /// <summary>
        /// Opens through the view control with the frame's load handlers wired: the read progress,
        /// the load-begin waiting box, and OpenFileFinished, which loads the model's notes, hot
        /// spots, measures, sections, groups, lights and views once the file is in.
        /// </summary>
        public void OpenFile(ReadParameter readParameter)
        {
            viewControl.FileLoadEndEvent += new SViewBase_FileLoadEnd(OpenFileFinished);
            viewControl.AsynReader.ReadBeginEvent += new AsynReader.ReadBeginEventHandler(AsynReader_ReadBeginEvent);
            viewControl.AsynReader.ModelLaodedEvent -= new AsynReader.ModelLoadedHandler(AsynReader_ModelLaodedEvent);
            viewControl.AsynReader.ModelLaodedEvent += new AsynReader.ModelLoadedHandler(AsynReader_ModelLaodedEvent);
            if (viewControl.GetNViewer() != null)
            {
                BeaginLoad();
            }
            viewControl.OpenFile(readParameter);
        }

        /// <summary>
        /// Loads a views file into the model being opened once the file is in, as the file is
        /// read on a reader thread.
        /// </summary>
        public void LoadUserViewsOnLoadEnd(string viewsPath)
        {
            SViewBase_FileLoadEnd loadViews = null;
            loadViews = (sender, info) =>
            {
                viewControl.FileLoadEndEvent -= loadViews;
                viewControl.LoadAllUserViews(viewsPath);
                modelViewList.RefreshListView();
            };
            viewControl.FileLoadEndEvent += loadViews;
        }

        /// <summary>
        /// Every load end (local or remote): the scene (lights) and layers of the model, and with
        /// load on demand the extended data the list names.
        /// </summary>
        private void ViewControl_FileLoadEndEvent(object sender, string loadEndEventInfo)
        {
            if (viewControl.GetTopModel() == null)
                return;
            LoadScene();
            LoadModelLayer();
            if (viewControl.GetParameters().IsUseLoadOnDemand)
            {
                LoadExtendedData();
            }
        }

        /// <summary>
        /// A remotely loaded file is in: the load-end event carries its name.
        /// </summary>
        public void OpenFilesLoadEndEvent(string fileName)
        {
            viewControl.FireLoadEndEvent(fileName);
        }

        /// <summary>
        /// 重新加载装配树
        /// </summary>
        public void ReloadAssembly()
        {
            SModel topModel = viewControl.GetTopModel();
            _AssemblyTree = topModel == null ? null : new AssemblyTreeViewModel(topModel, this);
            DataContext = _AssemblyTree;
        }

        /// <summary>
        /// 恢复配置中的背景色（模型文件可能带有自己的背景）
        /// </summary>
        public void SetConfigBackgroundColor()
        {
            SViewParameters parameters = viewControl.GetParameters();
            viewControl.SetBackgroundColor(parameters.BackgroundTopColor, parameters.BackgroundBottomColor);
        }

        public void RestoreView(bool useAni)
        {
            viewControl.RestoreView(useAni);
        }

        private void ChangeViewControlSize()
        {
            viewControl.Width = SViewLayout.ActualWidth;
            viewControl.Height = SViewLayout.ActualHeight;
        }

        #endregion

        #region 进度条

        private Progressbar ProgressBarControl
        {
            get
            {
                if (porgessBar == null)
                {
                    porgessBar = new Progressbar(this);
                }
                return porgessBar;
            }
        }

        public void ShowProgressBar()
        {
            ProgressBarControl.Show();
        }

        public void HideProgressBar()
        {
            if (porgessBar != null)
            {
                porgessBar.Hide();
            }
        }

        public void SetProgressBarProgress(string name, float progress)
        {
            ProgressBarControl.SetName(name);
            ProgressBarControl.SetBarProgress(progress);
        }

        public void SetProgressBarProgressName(string name)
        {
            ProgressBarControl.SetName(name);
        }

        #endregion

        #region 模型接口（OCX）

        public void FoucsModelBySvlPath(int viewID, string svlPath)
        {
            SModel model = viewControl.GetModelBySVLPath(svlPath);
            if (model != null)
            {
                viewControl.FocusModel(model);
            }
        }

        /// <summary>
        /// Selects the models whose SVL paths are given, joined by ";;".
        /// </summary>
        public void SetSelectedShapeBySvlPath(int viewID, string svlPaths)
        {
            foreach (string svlPath in svlPaths.Split(new string[] { ";;" }, StringSplitOptions.RemoveEmptyEntries))
            {
                SModel model = viewControl.GetModelBySVLPath(svlPath);
                if (model != null)
                {
                    viewControl.Selector.AddShape(model);
                }
            }
        }

        /// <summary>
        /// Deselects the models whose SVL paths are given, joined by ";;".
        /// </summary>
        public void SetDeselectModelsShapeBySvlPath(int viewID, string svlPaths)
        {
            foreach (string svlPath in svlPaths.Split(new string[] { ";;" }, StringSplitOptions.RemoveEmptyEntries))
            {
                SModel model = viewControl.GetModelBySVLPath(svlPath);
                if (model != null)
                {
                    viewControl.Selector.RemoveShape(model.GetID());
                }
            }
        }

        public void RestoreSelectedModle()
        {
            viewControl.RestoreSelectedModle();
        }

        public string ModelGetName(int viewID, string svlPath)
        {
            SModel model = viewControl.GetModelBySVLPath(svlPath);
            return model == null ? "" : model.GetName();
        }

        /// <summary>
        /// The SVL path of the first model (depth first from the top model) with the name; "" when
        /// none has it.
        /// </summary>
        public string GetModelPathByName(string name)
        {
            SModel model = FindModelByName(viewControl.GetTopModel(), name);
            return model == null ? "" : model.GetSVLPath();
        }

        private SModel FindModelByName(SModel model, string name)
        {
            if (model == null || model.GetName() == name)
                return model;
            ArrayList children = model.GetChildren();
            if (children != null)
            {
                foreach (SModel child in children)
                {
                    SModel found = FindModelByName(child, name);
                    if (found != null)
                        return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Saves the view as an image at savePath (the extension gives the format). Returns the
        /// path written, or "" when nothing was written.
        /// </summary>
        public string Snapshot(int viewID, string savePath, int imgType)
        {
            return SViewUtility.SaveScreenShot(savePath, this) ? savePath : "";
        }

        #endregion

        #region 命令与窗口

        /// <summary>
        /// 关闭控件时停止渲染
        /// </summary>
        public void CloseControl()
        {
            viewControl.StopRender();
        }

        /// <summary>
        /// A tool panel was closed: the plug-in command that opened it ends.
        /// </summary>
        public void CloseMutexCommand()
        {
            pluginManager.CloseCurrentCommand();
        }

        /// <summary>
        /// 体积重量面板
        /// </summary>
        public void MeasureVolumeWeightCommand()
        {
            if (volumeWeightInfo == null)
            {
                volumeWeightInfo = new VolumeWeightInfo(this);
            }
            // Over the view, in the panel host the measure panels show in (the left tree's column
            // is 0 wide unless a tree tab is shown); a panel inserted there clears the host, so the
            // panel goes in again when it is not there.
            if (!gridControl.Children.Contains(volumeWeightInfo))
            {
                gridControl.Children.Add(volumeWeightInfo);
            }
            volumeWeightInfo.Visibility = Visibility.Visible;
            volumeWeightInfo.getVolumeWeightdata();
        }

        /// <summary>
        /// 待转换的装配模型（AssemblyWindow的列表）
        /// </summary>
        public List<AssemblyModelInfo> GetData()
        {
            return assemblyModels;
        }

        /// <summary>
        /// Adds a conversion task on the cloud service for the user file (as the user centre's
        /// space does) and keeps the task's id; isAssembly marks an assembly conversion.
        /// </summary>
        public void AddConvert(string userFileId, bool isAssembly)
        {
            _userFileid = userFileId;
            _isAssemblyConvert = isAssembly;
            string param = string.Format("onlineid={0}&userfileid={1}", LoginUserGlobal.OnlineId, userFileId);
            string result = PostData.HttpPost(UserUtility.GetServicePath() + "convert/task/add", param);
            if (string.IsNullOrEmpty(result))
            {
                return;
            }
            ConvertModelFile task = JSONHelper.ParseFromJson<ConvertModelFile>(result);
            if (task.ReturnState == "0")
            {
                taskid = task.taskid;
            }
        }

        /// <summary>
        /// 激活：显示激活码到期时间，可更换激活码
        /// </summary>
        public void Activate()
        {
            ActivateTipWindow tipWindow = new ActivateTipWindow(this);
            tipWindow.Owner = Window.GetWindow(this);
            tipWindow.ShowDialog();
        }

        #endregion
    }
}
