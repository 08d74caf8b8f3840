/*
 * Manages the viewer's file lifecycle and the tool panels around the 3D view. ReceiveOpenFileMsg
 * first has UnzipSvp replace each local .svp archive path with a model file extracted to a cache
 * folder, then passes the array to OpenFile. The async reader's begin and model-loaded events show
 * and hide a shared progress control, and OpenFileFinished, run when loading ends, reloads
 * per-file data on the dispatcher and then starts any open queued in newReadPaths. CloseAll closes
 * the command panels and then calls CloseFile(0), which waits on openFileThread before releasing
 * the assembly tree and closing the view. The callout grids gridCallout, gridBottomCallout and
 * gridRBLayout are swapped by InsertControl, DeleteControl, ShowRoam and OpenVR, while
 * EnterCommand and QuitCommand toggle IsCommand and the toolbars.
 */
using ElviLio.Base;
using ElviLio.Base.Loader;
using ElviLio.Base.Utils;
using ElviLio.Frame.Conference;
using ElviLio.Frame.Utils;
using ElviLio.PluginBase;
using M3DCLI;
using netoaster;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Threading;
using TeamWorkCLI;


namespace ElviLio.Frame
{
    /// <summary>
    /// SViewFrame.xaml 的交互逻辑
    /// </summary>
    public partial class SViewFrame : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Moves the work onto the dispatcher, creates the progress control on first use and shows
        /// it. The handler then unsubscribes itself, so it fires once per subscription and the next
        /// read must attach it again.
        /// </summary>
        private void AsynReader_ReadBeginEvent(object sender, EventArgs arg)
        {
            this.Dispatcher.BeginInvoke(
                DispatcherPriority.Normal,//这是一个表示调用优先级的枚举，具体查看msdn
                new Action(
                           delegate
                           {
                               // Created once and reused for later opens;
                               // AsynReader_ModelLaodedEvent and OpenFileFinished hide this same
                               // instance.
                               if (poressBarControl == null)
                               {
                                   poressBarControl = new ReadProgressUI(this);
                               }

                               // porgessBar is a different field from poressBarControl and is
                               // null-checked here, whereas poressBarControl is certain to be set
                               // by the block above.
                               porgessBar?.SetName(ControlResource.FindString("IsOpening"));
                               poressBarControl.Show();
                               viewControl.AsynReader.ReadBeginEvent -= new AsynReader.ReadBeginEventHandler(AsynReader_ReadBeginEvent);
                           })
               );
        }

        /// <summary>
        /// Handler for the view's FileLoadEndEvent. It may first confirm a file switch during a
        /// recorded conference, then reads animations for a single-file open. In finally it queues
        /// the UI reload on the dispatcher, clears openFileThread and queues any pending open, so
        /// these steps still run if the try block throws.
        /// </summary>
        protected void OpenFileFinished(object sender, string parameter)
        {
            // bolRecord suppresses the confirmation for one finished load only, because it is
            // reset to false right after this block whichever branch ran.
            if ((GetMeetingUserManager().IsRecord()) && !bolRecord)
            {
                var  result =System.Windows.Forms.MessageBox.Show(ControlResource.FindString("Are_you_sure_you_want_to_switch_conference_collaboration_files"),"SView",MessageBoxButtons.OKCancel,MessageBoxIcon.Warning);
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    // OpenFilePreCheck runs on a new thread while RecordOpenMeetingFile runs at
                    // once on this thread; nothing here waits for the thread to finish.
                    Thread openMinethread = new Thread(MarcoProcessor.OpenFilePreCheck);
                    openMinethread.Start();
                    MarcoProcessor.RecordOpenMeetingFile();
                }
            }
            bolRecord = false;

            // Any exception from detaching or reading animations is shown in an error box and not
            // rethrown; the finally block below runs either way.
            try
            {
                // Detaching keeps this handler from running again on a later load end unless it is
                // subscribed again.
                viewControl.FileLoadEndEvent -= new SViewBase_FileLoadEnd(OpenFileFinished);
                // Animations are read only when exactly one path was opened; a multi-file open
                // skips this step.
                if (readPaths.Length == 1)
                {
                    if (viewControl.GetAnimationManager() != null)
                        viewControl.GetAnimationManager().ReadAnimation();
                }
            }
            catch (Exception ex)
            {
                UIHelper.ShowInfo(this, (string)System.Windows.Application.Current.FindResource("MsgError"), ex.Message);
            }
            finally
            {

                // Queued so the UI-bound loading runs on the dispatcher thread. It runs after this
                // handler returns, so openFileThread is already null by then.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(delegate
                {
                    // A null top model means the load produced no model; only the progress control
                    // is hidden in that case.
                    SModel topModel = viewControl.GetTopModel();
                    if (topModel != null)
                    {

                        // With load-on-demand, none of the stored view, note, hotspot, geometry,
                        // section, measure, annotation, group or attribute data is loaded here.
                        // Panel refresh, background color, view restore, lights and PMI still run.
                        if (!viewControl.GetParameters().IsUseLoadOnDemand)//非按需加载时，加载所有
                        {
                            if (viewControl.GetParameters().UseModelViewData)
                            {
                                modelViewList.Extract(viewControl);
                                modelViewList.LoadModelViewList(this);
                            }

                            // Notes come from strFileObject. After them come hotspots, geometry,
                            // section planes, measures, annotations, groups and user-defined
                            // attributes, after model views when those are enabled.
                            MarcoProcessor.CreateNotesFromXML(strFileObject, 0);
                            LoadHotspot();
                            LoadGeometry();
                            LoadSectionPlane();
                            LoadMeasure();
                            LoadAnnotation();
                            LoadGroup();
                            LoadUserDefinedAttribute();
                        }

                        RefreshPanel();
                        SetConfigBackgroundColor();

                        if (!viewControl.GetConstraintMode())//不是约束模式时恢复视图
                        {
                            viewControl.RestoreView();
                        }
                        // Default lights are created only when the file brought none, so lights
                        // stored with the model are kept.
                        if (viewControl.LightManager != null
                            && viewControl.LightManager.Lights.Count == 0)
                        {
                            viewControl.LightManager.CreateDefaultLights();
                        }
                        viewControl.PMIManager.InitDefaultPMis();
                    }
                    else
                    {
                        if (poressBarControl != null)
                        {
                            poressBarControl.Hide();
                        }
                    }
                }));
                // CloseFile(int) reads this field to decide whether it must wait on a load thread;
                // clearing it here marks the load as done.
                openFileThread = null;

                // newReadPaths is an open requested while this one loaded. It is queued at the
                // same priority after the reload block above, so the reload runs first.
                if (newReadPaths != null)
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(delegate
                    {
                        OpenFile(newReadPaths);
                    }));
            }
        }
        private void LoadModelLayer()
        {
            viewControl.LayerManager.ConstructLayers();
        }


        /// <summary>
        /// Hidden at ApplicationIdle priority, so it waits until queued work of higher priority has
        /// run. It expects AsynReader_ReadBeginEvent to have created poressBarControl already.
        /// </summary>
        private void AsynReader_ModelLaodedEvent(object sender, EventArgs arg)
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(delegate
            {
                poressBarControl.Hide();
            }));
        }


        /// <summary>
        /// Joins the lower-cased full path, the UTC last-write ticks and the length with '|',
        /// hashes the result with MD5, and returns the 16 bytes as 32 uppercase hex characters with
        /// BitConverter's dashes removed. A change in size or timestamp gives a new key and a new
        /// cache folder; paths that differ only in case give the same key.
        /// </summary>
        internal static string GetSvpCacheKey(FileInfo info)
        {
            using (var md5 = MD5.Create())
            {
                var bytes = md5.ComputeHash(Encoding.UTF8.GetBytes(info.FullName.ToLowerInvariant() + "|" + info.LastWriteTimeUtc.Ticks + "|" + info.Length));
                return BitConverter.ToString(bytes).Replace("-", "");
            }
        }

        /// <summary>
        /// Edits rPath in place, so the caller's array holds the new paths afterwards. Each local
        /// .svp entry becomes the full path of the first supported model file found in its
        /// extraction folder; URLs and other extensions are left as they are.
        /// </summary>
        public void UnzipSvp(string[] rPath)
        {
            for (var i = 0; i < rPath.Length; i++)
            {
                string readPath = rPath[i];
                //url读取
                if (readPath.Contains("http://") || readPath.Contains("https://"))
                {
                    continue;
                }
                FileInfo readFileInfo = new FileInfo(readPath);
                // The extension is lower-cased before the compare, so "Pump.SVP" is unpacked as
                // well.
                if (readFileInfo.Extension.ToLower().Equals(".svp"))
                {
                    // The folder is CacheDirectory + file name + "_" + key, for example
                    // "pump.svp_" followed by 32 hex characters. No separator is added, so
                    // CacheDirectory must end with one.
                    var unZipDir = SViewUtility.CacheDirectory + readFileInfo.Name + "_" + GetSvpCacheKey(readFileInfo);
                    // An existing folder means this path, timestamp and size were already
                    // unpacked, so extraction is skipped and the folder is searched again.
                    if (!Directory.Exists(unZipDir))
                    {
                        var file = readFileInfo.FullName;
                        var destPath = unZipDir;
                        // Entry names are decoded with the system default code page instead of
                        // UTF-8.
                        Ionic.Zip.ReadOptions options = new Ionic.Zip.ReadOptions { Encoding = Encoding.Default };
                        using (var zip1 = Ionic.Zip.ZipFile.Read(file, options))
                        {
                            foreach (var entry in zip1)
                            {
                                var entryName = entry.FileName;
                                // Each invalid file-name character except '/' and '\' becomes '_',
                                // which keeps the archive's folder structure. For example,
                                // "sub/a:b.stp" is written as "sub/a_b.stp".
                                foreach (var chr in Path.GetInvalidFileNameChars())
                                {
                                    if (chr == '/' || chr == '\\')
                                        continue;
                                    entryName = entryName.Replace(chr, '_');
                                }
                                entry.FileName = entryName;
                                // Files left from an earlier extraction into the same folder are
                                // overwritten without prompting.
                                entry.Extract(destPath, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
                            }
                        }
                    }


                    var svpDir = new DirectoryInfo(unZipDir);
                    // Searches every subfolder and compares lower-cased extensions with
                    // SupportFileExtensions. The query is lazy, so each Count() and First() call
                    // enumerates the directory again.
                    var query = from f in svpDir.EnumerateFiles("*.*", SearchOption.AllDirectories)
                                where SViewUtility.SupportFileExtensions.Contains(f.Extension.ToLower())
                                select f;
                    // When no supported file is found, rPath[i] keeps the .svp path.
                    if (query.Count() > 0)
                    {

                        // With several candidates the user gets a message, and the first file in
                        // enumeration order is still used.
                        if (query.Count() > 1)
                        {
                            string msg = ControlResource.FindString("svpFileFirst");
                            SViewUtility.MyMessageBox(msg);
                        }
                        var tempFile = query.First();
                        rPath[i] = tempFile.FullName;
                    }
                }

            }
        }

        /// <summary>
        /// UnzipSvp must run first because OpenFile reads the rewritten entries of the same array.
        /// </summary>
        public void ReceiveOpenFileMsg(string[] RecivePaths)
        {
            UnzipSvp(RecivePaths);
            OpenFile(RecivePaths);
        }

        /// <summary>
        /// 重新刷新装配树
        /// </summary>
        public void RefreshAssemblyTree()
        {
            // Assigning DataContext again rebinds the view to the tree so the check states
            // refresh; with no tree nothing changes.
            if (_AssemblyTree != null)
            {
                //刷新对应树节点的checked数据
                DataContext = _AssemblyTree;
            }
        }

        /// <summary>
        /// 设置装配树选中状态
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="isChecked"></param>
        public void SetAssemblyTreeChecked(SShape shape, bool isChecked)
        {
            // Builds the tree model from the current top model on first use. If no model is
            // loaded, the tree stays null and the rest does nothing.
            if (_AssemblyTree == null)
            {
                SModel SMODEL = viewControl.GetTopModel();
                if (SMODEL != null)
                {
                    _AssemblyTree = new AssemblyTreeViewModel(SMODEL, this);
                }
            }
            // Only SModel shapes are handled; any other shape is ignored.
            if (shape is SModel && _AssemblyTree != null)
            {
                // The viewer shows or hides the model and all below it; a shown model's assemblies
                // are shown too, since a hidden assembly hides what it holds.
                SetVisible((SModel)shape, isChecked);
                for (SModel parent = ((SModel)shape).GetParent(); isChecked && parent != null; parent = parent.GetParent())
                {
                    parent.SetVisible(true);
                }
                if (isChecked)
                {
                    // ExecuteType and SearchID must both be set before SearchCommand runs, since
                    // together they tell it which node to update and whether it was checked (4) or
                    // unchecked (3).
                    _AssemblyTree.ExecuteType = 4u;
                }
                else
                {
                    _AssemblyTree.ExecuteType = 3u;
                }
                _AssemblyTree.SearchID = shape.GetID();
                _AssemblyTree.SearchCommand.Execute(null);
            }
        }

        /// <summary>
        /// 关闭文件
        /// </summary>
        public void CloseFile()
        {
            // Everything is torn down before ReadFilePath is cleared. ExitRoam and ExitVR call
            // ButtonHomeClick only while that path is non-empty.
            CloseAll();
            viewControl.ReadFilePath = "";
            // While a conference session records, the close is also stored as a file macro with
            // its localized description.
            if (GetMeetingUserManager().IsRecord())
            {
                CLICMacrosManager macroManager = GetMeetingUserManager().GetMacroManager();
                CLIFileMacro macro = CLIFileMacro.CreateClose();
                string strMacroDesc = ControlResource.FindString("fileMacroCloseFile");
                macro.SetDescription(strMacroDesc);
                macroManager.Record(macro);
            }
        }

        /// <summary>
        /// Full teardown for a file close. Each bottom-toolbar panel is closed only if it was
        /// created, and the walkthrough only if its panel exists. The view, clip planes, model
        /// views, hotspots, groups and toolbar are then reset, and CloseFile(0) waits for any load
        /// thread before the view is closed. Only after that are the begin-load handler, geometry
        /// models and paths released.
        /// </summary>
        public void CloseAll()
        {

            if (toolbarBottom.animationControl != null)
            {
                toolbarBottom.animationControl.CloseAnimation();
            }
            if (toolbarBottom.noteControl != null)
            {
                toolbarBottom.noteControl.Close();
                toolbarBottom.noteControl.ClearMeasureCommand();
            }
            if (toolbarBottom.explosiveControl != null)
            {
                toolbarBottom.explosiveControl.btnCloseAction();
            }
            if (toolbarBottom.measureControl != null)
            {
                toolbarBottom.measureControl.Close();
            }
            if (toolbarBottom.clipPlane != null)
            {
                toolbarBottom.clipPlane.CloseClipPlane();
            }
            if (toolWalkthrough != null)
            {
                // The measure tip is cleared together with the walkthrough because the walkthrough
                // tools share that label.
                measureTip.Visibility = Visibility.Collapsed;
                measureTip.Content = "";
                viewControl.GetWalkThroughManager().CloseBirdeye();
                viewControl.GetWalkThroughManager().CloseFixedPointRotate();
                toolWalkthrough.CloseWalkThrough();
            }
            if (PropertyInfoControl.Visibility.Equals(Visibility.Visible))
            {
                PropertyInfoControl.Visibility = Visibility.Collapsed;
            }
            if (volumeWeightInfo != null && volumeWeightInfo.Visibility.Equals(Visibility.Visible))
            {
                volumeWeightInfo.Visibility = Visibility.Collapsed;
            }
            // Sets the same walkthrough value as CloseAllCommandDetail and resets the camera
            // projection type to 0.
            viewControl.SetWalkThrough(1);
            viewControl.SetCameraProjectionType(0);
            gridControl.Children.Clear();
            // The operation type is the combo's selected index plus one, so index 0 gives 1.
            // GetAssemblyViewControl creates the panel first if it does not exist yet.
            viewControl.SetOperaType(GetAssemblyViewControl().comboBoxOperaType.SelectedIndex + 1);
            CloseAllNoteMeasure();
            QuitCommand();
            viewControl.ClearClipPlane();
            modelViewList.Clear();
            ClearModelViewTemp();
            //视点漫游
            WearingManual.ClearHotSpotData();
            groupViewList.Clear();
            ClearToolBar();
            if (toolbarBottom.measureControl != null && toolbarBottom.measureControl.propertyInfo != null)
            {
                toolbarBottom.measureControl.propertyInfo.Visibility = Visibility.Collapsed;
            }
            if (ToolAssemblyViewControl.IsShowPorperty)
            {
                toolAssemblyView.CloseShowPorperty();
            }
            if (toolAssemblyView != null)
            {
                toolAssemblyView.ToolAssemblyButtonReset();
            }
            CloseProblemInfo();

            // Called before the managers below are closed, so a running load thread has been
            // joined by the time geometry and paths are released.
            CloseFile(0);
            viewControl.GetNViewer().GetCallbackManager().BeginLoadEvent -= new CLICallbackManager.BeginLoadEventHandler(SViewFrame_BegainLoadEvent);
            //当关闭文件时，释放几何体
            viewControl.GetGeometryModelManager().Close();
            viewControl.GetPathManager().Clear();
        }

        public void SetToolBarMainVisible()
        {
            // Only a recording session restores the main toolbar and enables the explosion toggle
            // here.
            if (GetMeetingUserManager().IsRecord())
            {
                toolbarMain.Visibility = Visibility.Visible;
                toolbarBottom.isOCXOpen = false;
                buttonExplosion.IsChecked = true;
            }
        }

        /// <summary>
        /// problemInfo is static and shared. Removing it from gridLeftTree and nulling it means the
        /// next problem panel is built new.
        /// </summary>
        public void CloseProblemInfo()
        {
            if (SWearingPartUI.problemInfo != null)
            {
                gridLeftTree.Children.Remove(SWearingPartUI.problemInfo);
                SWearingPartUI.problemInfo = null;
            }
        }

        /// <summary>
        /// 当新模型打开时
        /// 关闭上个命令的详细页面
        /// </summary>
        public void CloseAllCommandDetail()
        {
            // A lighter reset than CloseAll that leaves the model open. The animation panel is
            // closed only if visible, and notes, gesture notes, the current command, clip planes,
            // the walkthrough and the control grid are reset.
            if (toolbarBottom.animationControl != null)
            {
                if (toolbarBottom.animationControl.IsVisible)
                {
                    toolbarBottom.animationControl.CloseAnimation();
                }
            }
            if (toolbarBottom.noteControl != null)
            {
                toolbarBottom.noteControl.Close();
                toolbarBottom.noteControl.ClearMeasureCommand();
            }
            CloseAllNoteMeasure();
            QuitCommand();
            viewControl.ClearClipPlane();
            viewControl.SetWalkThrough(1);
            gridControl.Children.Clear();
        }

        /// <summary>
        /// Clears the gesture canvas and hides it; the canvas object itself is kept for reuse.
        /// </summary>
        public void CloseAllNoteMeasure()
        {
            //遍历清空单型对象
            gestureNote.ClearMyCanvas();
            gestureNote.Visibility = Visibility.Collapsed;
        }

        public void CloseFile(int viewID)
        {
            // When a load thread exists, pending UI work is processed first, through
            // UIHelper.DoEvents except in active stereo mode. Join then blocks this thread until
            // the load ends.
            if (openFileThread != null)
            {
                colDescription.BeginInit();
                colDescription.EndInit();
                if (!viewControl.IsActiveStereoMod)
                {
                    UIHelper.DoEvents();
                }
                openFileThread.Join();//确保任务线程完成
            }
            // The tree is dropped only after any load has finished. Setting DataContext to null
            // detaches the bindings from the old model before the view closes.
            _AssemblyTree = null;
            if (viewControl.Selector != null)
            {
                viewControl.Selector.Clear();
            }
            DataContext = _AssemblyTree;

            DeleteControl();
            viewControl.CloseFile();
            // The download cache is cleared after the view has closed the file.
            GetDownLoadManager().ClearCacheFiles();
        }

        public string[] GetReadPaths()
        {
            // Returns the field itself, not a copy, so changes made by a caller affect the frame's
            // own path list.
            return readPaths;
        }

        public void Quit()
        {
            Window.GetWindow(this).Close();
        }

        //帮助
        private void menuHelp_Click(object sender, RoutedEventArgs e)
        {
            // If the help page cannot be started, the exception message appears in a message box.
            try
            {
                System.Diagnostics.Process.Start("https://help.viewer.example/help/");
            }
            catch (Exception ex)
            {
                SViewUtility.MyMessageBox(ex.Message.ToString());
            }
        }

        /// <summary>
        /// 关于
        /// </summary>
        public void About()
        {
            About about = new About();
            about.Owner = Window.GetWindow(this);
            about.ShowDialog();
        }

        private void testbutton_Click(object sender, RoutedEventArgs e)
        {
            TestWindow window = new TestWindow();
            window.ViewControl = GetViewControl();
            window.Owner = Window.GetWindow(this);
            window.Show();
        }

        private void buttonHome_Click(object sender, RoutedEventArgs e)
        {
            ButtonHomeClick();
        }

        /// <summary>
        /// When GetWalkThrough() returns 0, the user only gets a notice and no reset happens.
        /// Otherwise the view is reset, a restore-view macro is recorded while a session records,
        /// and every hidden annotation is made visible again.
        /// </summary>
        public void ButtonHomeClick()
        {
            if (viewControl.GetWalkThrough().Equals(0))
            {
                UIHelper.ShowInfo(this, (string)System.Windows.Application.Current.FindResource("MsgInfo"), "复位功能会对漫游产生影响，将暂时失效");
            }
            else
            {
                HomeClick();
                if (GetMeetingUserManager().IsRecord())
                {
                    CLICMacrosManager macroManager = GetMeetingUserManager().GetMacroManager();
                    CLICViewMacro macro = CLICViewMacro.CreateRestoreView();
                    string strMacroDesc = ControlResource.FindString("viewMacroRestore");
                    macro.SetDescription(strMacroDesc);
                    macroManager.Record(macro);
                    // While recording, both toolbars are forced visible after the restore.
                    toolbarMain.Visibility = Visibility.Visible;
                    toolbarBottom.Visibility = Visibility.Visible;
                }

                // Annotations that are already visible are left alone; only hidden ones are
                // switched on.
                List<SAnnotation> annotationList = viewControl.NoteManager.GetAnnotationList();
                foreach (SAnnotation annotation in annotationList)
                {
                    bool bVisible = annotation.Visible();
                    if (bVisible == false)
                    {
                        annotation.SetVisible(true);
                    }
                }
            }
        }

        /// <summary>
        /// Shows the text at once; each call starts its own thread, which clears the text and hides
        /// the border after 2000 ms.
        /// </summary>
        public void ShowDescMessage(String strDesc)
        {
            borderDes.Visibility = Visibility.Visible;
            colDescription.Content = strDesc;
            //开启线程，改变属性
            Thread thrd = new Thread(new ParameterizedThreadStart(HideDescMessageLater));
            thrd.Start();
        }

        /// <summary>
        /// Sleeps 2000 ms on the calling thread; the hide itself is queued on the dispatcher when
        /// called from another thread.
        /// </summary>
        public void HideDescMessageLater(object o)
        {
            Thread.Sleep(2000);
            if (this.CheckAccess())
            {
                this.Dispatcher.Invoke(new DelayedHideHandler(HideDescMessageLater), o);
            }
            else
            {
                this.Dispatcher.BeginInvoke(
                    DispatcherPriority.Normal,//这是一个表示调用优先级的枚举，具体查看msdn
                    new Action(
                               delegate
                               {
                                   colDescription.Content = "";
                                   borderDes.Visibility = Visibility.Collapsed;
                               })
                   );
            }
        }

        /// <summary>
        /// Returns the file name of a single open file. It returns null when no model is open, when
        /// there are no paths or more than one, or when the path has no backslash;
        /// "models/pump.stp" gives null because only '\' is searched.
        /// </summary>
        public String GetCurModelName()
        {
            if (!IsOpendModel())
            {
                return null;
            }
            if (readPaths == null)
            {
                return null;
            }
            if (readPaths.Length == 0)
            {
                return null;
            }

            string[] readPathss = readPaths;
            if (readPathss.Length > 1)
            {
                return null;
            }
            string readPath = readPathss[0];
            int iIndex = readPath.LastIndexOf("\\");
            if (iIndex == -1)
                return null;
            // Takes everything after the last backslash. For "C:\models\pump.stp" (length 18, last
            // '\' at 9) this is Substring(10, 8), which is "pump.stp".
            string strName = readPath.Substring(iIndex + 1, readPath.Length - iIndex - 1);
            return strName;
        }

        public void ShowOpenModelFirst()
        {
            string msg = ControlResource.FindString("OpenModelFirst");
            UIHelper.ShowInfo(this, (string)System.Windows.Application.Current.FindResource("MsgInfo"), msg);
        }

        /// <summary>
        /// Without a model it prompts and resets the toolbar. Otherwise it ends the current command
        /// and clip planes, restores the view, unticks transparency and sets draw mode 6, in that
        /// order.
        /// </summary>
        public void HomeClick()
        {
            if (!IsOpendModel())
            {
                ShowOpenModelFirst();
                ClearToolBar();
                return;
            }
            //退出止漫游或视点漫游，连通沉浸式漫游退出
            QuitCommand();
            viewControl.ClearClipPlane();

            RestoreView(true);
            if (toolAssemblyView != null)
            {
                if (toolAssemblyView.buttonTransparent.IsChecked == true)
                {
                    toolAssemblyView.buttonTransparent.IsChecked = false;
                }
            }
            viewControl.SetDrawMode(6);
        }

        /// <summary>
        /// Toggles the assembly panel in gridCallout; unticking removes every callout panel.
        /// </summary>
        private void buttonAssemblyView_Click(object sender, RoutedEventArgs e)
        {
            if (!IsOpendModel())
            {
                ShowOpenModelFirst();
                ClearToolBar();
                return;
            }
            if (buttonAssemblyView.IsChecked == true)
            {
                InsertControl(GetAssemblyViewControl());
                // The tick is set again because InsertControl unticks all three panel toggles,
                // including this one.
                buttonAssemblyView.IsChecked = true;
            }
            else
            {
                DeleteControl();
            }
        }

        /// <summary>
        /// Created on first request and reused; CloseAll and HomeClick also go through this
        /// instance.
        /// </summary>
        public ToolAssemblyViewControl GetAssemblyViewControl()
        {
            if (toolAssemblyView == null)
            {
                toolAssemblyView = new ToolAssemblyViewControl(this);
            }
            return toolAssemblyView;
        }

        public void buttonDisplay_Click(object sender, RoutedEventArgs e)
        {
            if (!IsOpendModel())
            {
                ShowOpenModelFirst();
                ClearToolBar();
                return;
            }

            if (buttonDisplay.IsChecked == true)
            {
                if (toolDisplay == null)
                {
                    toolDisplay = new ToolDisplayControl(this);
                }

                InsertControl(toolDisplay);
                // The tick is set again for the same reason: InsertControl unticks all toggles.
                buttonDisplay.IsChecked = true;
            }
            else
            {
                DeleteControl();
            }
        }

        public ToolDisplayControl GetToolDisplayControl()
        {
            if (toolDisplay == null)
            {
                toolDisplay = new ToolDisplayControl(this);
            }
            return toolDisplay;
        }
        //界面右下角浏览工具的实现
        public void ShowWalkthrough(bool bVisible)
        {
            // Opening the panel clears the callouts through DeleteControl and adds the walkthrough
            // panel to gridBottomCallout. It starts the walkthrough in the viewer's stored
            // direction when GetWalkThrough() is 0. Closing unticks the panel toggles and empties
            // the bottom grid.
            if (!IsOpendModel())
            {
                ShowOpenModelFirst();
                ClearToolBar();
                return;
            }
            // 创建漫游控制面板控件
            if (bVisible)
            {
                if (toolWalkthrough == null)
                {
                    toolWalkthrough = new ToolWalkthroughControl(this);
                }

                DeleteControl();
                gridBottomCallout.Children.Add(toolWalkthrough);

                if (viewControl.GetWalkThrough() == 0)
                {
                    int iWalkthroughDirection = viewControl.GetWalkThroughDirection();
                    toolWalkthrough.OpenWalkThrough(iWalkthroughDirection);
                }
            }
            else
            {
                buttonAssemblyView.IsChecked = false;
                buttonDisplay.IsChecked = false;
                buttonVR.IsChecked = false;
                gridBottomCallout.Children.Clear();
            }
        }
        //修改漫游界面位置
        public void ShowRoam(bool bVisible)
        {
            // Same panel as ShowWalkthrough, but placed in gridRBLayout. The move control and VR
            // are closed first, and because ExitVR may call ButtonHomeClick, the view can be reset
            // before the panel appears.
            if (!IsOpendModel())
            {
                ShowOpenModelFirst();
                ClearToolBar();
                return;
            }
            // 创建漫游控制面板控件
            if (bVisible)
            {
                GetMoveControl().buttonClose_Click(null, null);
                ExitVR();
                if (toolWalkthrough == null)
                {
                    toolWalkthrough = new ToolWalkthroughControl(this);
                }
                gridRBLayout.Children.Clear();
                gridRBLayout.Children.Add(toolWalkthrough);

                if (viewControl.GetWalkThrough() == 0)
                {
                    int iWalkthroughDirection = viewControl.GetWalkThroughDirection();
                    toolWalkthrough.OpenWalkThrough(iWalkthroughDirection);
                }
            }
            else
            {
                gridRBLayout.Children.Clear();
            }
        }
        /// <summary>
        /// 虚拟现实
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void buttonVR_Click(object sender, RoutedEventArgs e)
        {
            // Without license state 3 the click does nothing, with no message.
            if (!LicMan.GetLicenseState(3))
            {
                return;
            }
            if (!IsOpendModel())
            {
                ShowOpenModelFirst();
                ClearToolBar();
                return;
            }
            if (buttonVR.IsChecked == true)
            {
                if (toolVR == null)
                {
                    toolVR = new ToolVRControl(this);
                }
                InsertControl(toolVR);
                buttonVR.IsChecked = true;
            }
            else
            {
                DeleteControl();
            }
        }
        /// <summary>
        /// Exits roaming before placing the VR panel in gridRBLayout. Because ExitRoam may call
        /// ButtonHomeClick, the view can be reset on the way.
        /// </summary>
        public void OpenVR()
        {
            if (toolVR == null)
            {
                toolVR = new ToolVRControl(this);
            }

            ExitRoam();
            //退出漫游与退出视点漫游

            gridRBLayout.Children.Clear();
            gridRBLayout.Children.Add(toolVR);
            if (gridBottomCallout.Children.Count > 0)
                gridBottomCallout.Children.Clear();
        }
        /// <summary>
        /// Resets the walkthrough panel to angle index 5 and upward index 2, field of view 70 and
        /// default direction 2. It then disables the ribbon's camera-type toggle, clears both panel
        /// grids and resets the view if a file path is set.
        /// </summary>
        public void ExitRoam()
        {
            if ((toolWalkthrough != null) && (toolWalkthrough.buttonWalkthroughOpen.IsChecked == true))
            {
                toolWalkthrough.buttonWalkthroughOpen.IsChecked = false;
            }
            if (toolWalkthrough != null)
            {
                toolWalkthrough.CloseWalkThrough();
                toolWalkthrough.SetRecord(false);
                toolWalkthrough.comboboxWalkthroughAngle.SelectedIndex = 5;
                toolWalkthrough.comboboxWalkthroughUpward.SelectedIndex = 2;
                viewControl.SetCameraFov(70.0f);
                viewControl.SetDefaultModelDirection(2);
                toolbarBottom.buttonWalkthrough.IsChecked = false;
                if (toolWalkthrough.command != null)
                {
                    toolWalkthrough.CloseSurround();
                }
            }
            // The ribbon toggle is looked up by name; if it is missing or of another type, the
            // as-cast yields null and the step is skipped.
            System.Windows.Controls.Ribbon.RibbonToggleButton toggleCameraProject = PluginToolBar.MainRibbonMenu.FindName("CameraType") as System.Windows.Controls.Ribbon.RibbonToggleButton;
            if (toggleCameraProject != null)
            {
                toggleCameraProject.IsEnabled = false;
            }
            gridRBLayout.Children.Clear();
            if (gridBottomCallout.Children.Count > 0)
                gridBottomCallout.Children.Clear();

            if (!string.IsNullOrEmpty(viewControl.ReadFilePath))
            {
                ButtonHomeClick();
            }
        }
        public void ExitVR()
        {
            // VR is closed only when its open button is ticked; the panel grids are cleared either
            // way.
            if ((toolVR != null) && toolVR.buttonVROpen.IsChecked == true)
            {
                toolVR.buttonVROpen.IsChecked = false;
                toolVR.CloseVR();
            }
            gridRBLayout.Children.Clear();
            if (gridBottomCallout.Children.Count > 0)
                gridBottomCallout.Children.Clear();

            if (!string.IsNullOrEmpty(viewControl.ReadFilePath))
            {
                ButtonHomeClick();
            }
        }
        private void buttonFullScreen_Click(object sender, RoutedEventArgs e)
        {
            SetFullScreen(true);
        }

        public void buttonConference_Click(object sender, RoutedEventArgs e)
        {        
            // Initialization runs on the first click only; every click opens the conference
            // window.
            if (!conferenceInitialized)
            {
                InitConference();
            }
            showConferenceWindow();
        }

        public void InitConference()
        {
            // conferenceInitialized keeps repeated calls from initializing again. The meeting
            // manager, macros and animation callback are set up only when no conference is active,
            // and the site is set only when not logged in.
            if (!conferenceInitialized)
            {
                if (!GetMeetingUserManager().IsConference)
                {
                    GetMeetingUserManager().Init();
                    MarcoProcessor.Init();
                    toolbarBottom.GetAnimationControl();
                    toolbarBottom.animationControl.SetReceiveMacroCB();
                    if (!GetMeetingUserManager().GetCTeamWorkCLIApi().IsLogin())
                    {
                        GetMeetingUserManager().GetCTeamWorkCLIApi().SetSite(curConfSet.Site);
                    }
                }

                // The native view pointer goes to the team-work API whenever a viewer exists, even
                // if a conference is already running.
                if (viewControl.GetNViewer() != null)
                    GetMeetingUserManager().GetCTeamWorkCLIApi().SetView((IntPtr)viewControl.GetNViewer().GetViewPtr());
                conferenceInitialized = true;
            }
        }
        public void showConferenceWindow()
        {
            if (!GetMeetingUserManager().IsConference)
            {

                MeetingInitWindow window = new MeetingInitWindow(this);
                // In OCX mode the dialog's owner is set as a native window handle through
                // WindowInteropHelper and the dialog is centered on screen.
                if (IsOCXOpen)
                {
                    window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    var wih = new System.Windows.Interop.WindowInteropHelper(window);
                    wih.Owner = OcxFrom.Handle;
                }
                else
                {
                    window.Owner = Window.GetWindow(this);
                }
                window.ShowDialog();
            }
            else
            {
                if (IsOCXOpen)
                {
                    MeetingInfoWindow infoWindow = new MeetingInfoWindow(this);
                    infoWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;

                    var wih = new System.Windows.Interop.WindowInteropHelper(infoWindow);
                    wih.Owner = OcxFrom.Handle;
                    infoWindow.ShowDialog();
                }
                else
                {
                    
                    // In the WPF host, the info window is kept in the window field: the first call
                    // creates it and shows it modally, and later calls only make it visible again.
                    if (window == null)
                    {
                        window = new MeetingInfoWindow(this);
                        window.Owner = Window.GetWindow(this);
                        window.ShowDialog();
                    }
                    else
                    {
                        window.Visibility = Visibility.Visible;
                    }
                }


            }
        }

        /// <summary>
        /// Callback for joining a conference; nResult 0 means success. A host with an open model
        /// creates the upload of that model, the open file is recorded, and the UI switches to host
        /// or attendee layout before the timer starts. Any other result shows the join-failure
        /// message.
        /// </summary>
        private void JoinInConferenceCB(int nResult, IntPtr userData)
        {
            if (nResult == 0)
            {
                if (GetMeetingUserManager().IsMeetingHost())
                {
                    if (IsOpendModel())
                    {
                        MarcoProcessor.CreateCofUploadModel();
                    }
                }
                MarcoProcessor.RecordOpenMeetingFile();
                if (loadingWait.Visibility == Visibility.Visible)
                {
                    loadingWait.Visibility = Visibility.Hidden;
                }
                if (GetMeetingUserManager().IsConference)
                {
                    DeleteControl();
                    // The API's IsHost result decides both the layout and HasAuthority, so
                    // attendees lose authority here.
                    if (GetMeetingUserManager().GetCTeamWorkCLIApi().IsHost())
                    {
                        GetLayoutManager().ShowHostUI();
                        GetMeetingUserManager().HasAuthority = true;
                    }
                    else
                    {
                        GetLayoutManager().ShowAttendeeUI();
                        GetMeetingUserManager().HasAuthority = false;
                    }
                }
                time.aTimer.Start();


            }
            else
            {
                string strFailure = ControlResource.FindString("JoinFailure");
                SViewUtility.MyMessageBox(strFailure);
            }
        }

        /// <summary>
        /// Unticks all three panel toggles, puts the given control alone in gridCallout and clears
        /// the bottom grid. Callers must tick their own button again afterwards.
        /// </summary>
        public void InsertControl(System.Windows.Controls.UserControl control)
        {
            buttonAssemblyView.IsChecked = false;
            buttonDisplay.IsChecked = false;
            buttonVR.IsChecked = false;
            gridCallout.Children.Clear();
            gridCallout.Children.Add(control);
            if (gridBottomCallout.Children.Count > 0)
                gridBottomCallout.Children.Clear();
        }

        /// <summary>
        /// Same unticking and clearing as InsertControl, without adding a panel.
        /// </summary>
        public void DeleteControl()
        {
            buttonAssemblyView.IsChecked = false;
            buttonDisplay.IsChecked = false;
            buttonVR.IsChecked = false;
            gridCallout.Children.Clear();
            if (gridBottomCallout.Children.Count > 0)
                gridBottomCallout.Children.Clear();
        }

        public bool IsOpendModel()
        {
            // A non-null top model counts as an open model; most panel commands check this before
            // doing anything.
            SModel model = viewControl.GetTopModel();
            if (model != null)
            {
                return true;
            }
            return false;
        }


        public void ClearToolBar()
        {
            // DeleteControl unticks these too. This method also unticks the explosion toggle and
            // collapses the bottom toolbar.
            buttonAssemblyView.IsChecked = false;
            buttonDisplay.IsChecked = false;
            buttonVR.IsChecked = false;
            DeleteControl();

            buttonExplosion.IsChecked = false;

            toolbarBottom.Visibility = Visibility.Collapsed;
        }

        private void buttonExplosion_Click(object sender, RoutedEventArgs e)
        {
            if (!IsOpendModel())
            {
                ShowOpenModelFirst();
                ClearToolBar();
                return;
            }
            // While a command runs, the bottom toolbar cannot be opened; the toggle is unticked
            // again and the user is told to finish first.
            if (IsCommand)
            {
                string msg = ControlResource.FindString("FinishCurOperFirst");
                UIHelper.ShowInfo(this, (string)System.Windows.Application.Current.FindResource("MsgInfo"), msg);
                buttonExplosion.IsChecked = false;
                return;
            }
            if (buttonExplosion.IsChecked == true)
            {
                // The control grid is emptied before the bottom toolbar is shown, so no command
                // panel stays over it.
                gridControl.Children.Clear();

                toolbarBottom.isOCXOpen = false;
                toolbarBottom.Visibility = Visibility.Visible;
            }
            else
            {
                toolbarBottom.Visibility = Visibility.Collapsed;
                toolbarBottom.gridOption.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 开显所有命令
        /// </summary>
        public void EnterCommand()
        {
            // Marks a command as active, which buttonExplosion_Click checks. It also hides both
            // toolbars and all callouts and sets the conference badge count to 0.
            IsCommand = true;
            buttonExplosion.IsChecked = false;
            toolbarBottom.Visibility = Visibility.Collapsed;
            DeleteControl();
            toolbarMain.Visibility = Visibility.Collapsed;
            buttonConference.SetValue(Conference.ConfMemNum.PromptAdorner.PromptCountProperty, 0);
        }

        /// <summary>
        /// 退出状态
        /// </summary>
        public void QuitCommand()
        {
            // Clears the command flag and the bottom toolbar's panel. Outside recording it ticks
            // the explosion toggle again and leaves the main toolbar collapsed. In every case the
            // conference badge shows MarcoProcessor.iConfMemNum again.
            IsCommand = false;

            toolbarBottom.DeleteControl();
            if (!GetMeetingUserManager().IsRecord())
            {
                buttonExplosion.IsChecked = true;
                if (isOCXOpen)
                {
                    toolbarMain.Visibility = Visibility.Collapsed;
                }
                toolbarMain.Visibility = Visibility.Collapsed;

                if (!isFullScreen)
                {
                    if (isOCXOpen)
                    {
                        toolbarMain.Visibility = Visibility.Collapsed;
                    }
                    toolbarMain.Visibility = Visibility.Collapsed;
                }

            }
            buttonConference.SetValue(Conference.ConfMemNum.PromptAdorner.PromptCountProperty, MarcoProcessor.iConfMemNum);
        }
    }


}
