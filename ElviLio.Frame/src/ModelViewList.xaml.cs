/*
 * Keeps a list panel of saved model views in step with the 3D view. RefreshListView rebuilds the
 * rows from the top model's view list, and the add, save, delete and rename handlers change views
 * through the frame's ModelViewManager and then update the rows. Each row is a ModelViewUI holding
 * the view ID, name and thumbnail path. Thumbnails are PNG files found by view name or ID, with a
 * packaged image as the fallback. The host frame must first be set by SetSViewFrame or
 * LoadModelViewList. xmlFilePath, set on load, is where renames save the list. Extract unpacks
 * ViewImages entries from a .svlx archive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Ionic.Zip;
using ElviLio.Base;
using System.Windows.Media.Animation;
using AnimationDesignerCLI;
using ElviLio.Base.Utils;
using ElviLio.Frame.Utils;
using ElviLio.Frame.Meetings;
using System.Windows.Threading;
using M3DCLI;
using netoaster;

namespace ElviLio.Frame
{
    /// <summary>
    /// ModelViewList.xaml 的交互逻辑
    /// </summary>
    public partial class ModelViewList : UserControl
    {
        /// <summary>
        /// Host frame whose viewControl supplies the view manager, paths and rendering; most
        /// methods dereference it directly, so it must be set before any handler runs.
        /// </summary>
        private SViewFrame _sViewFrame = null;

        /// <summary>
        /// Target view for ChangeModelView, which returns at once while this is null.
        /// </summary>
        private SModelView _currentSModelView = null;
        /// <summary>
        /// Cached by ChangeModelView so the play-end callback can reach the same control's
        /// dispatcher and animation manager.
        /// </summary>
        private SViewControl sviewControl = null;
        /// <summary>
        /// Transition duration read from the designer parameters; ChangeModelView turns it into a
        /// key frame count.
        /// </summary>
        private float _changeTime = 1f;

        /// <summary>
        /// Kept so the same delegate instance can later be passed to RemovePlayEndCB; non-null
        /// means a play-end callback is currently registered.
        /// </summary>
        private CLIPlayEndCB _playEndCB = null;

        /// <summary>
        /// View list file used by renames and as the prefix of renamed thumbnail files
        /// ("&lt;xmlFilePath&gt;.&lt;name&gt;.png").
        /// </summary>
        private string xmlFilePath;

        public ModelViewList()
        {
            InitializeComponent();
            HeaderColumn.Header = ControlResource.FindString("MenuView");
        }

        public void SetSViewFrame(SViewFrame sViewFrame)
        {
            _sViewFrame = sViewFrame;
        }

        #region list操作

        /// <summary>
        /// 清空list中的东西,并额外处理一些东西
        /// </summary>
        public void Clear()
        {
            // Resetting the path here makes LoadModelViewList fall back to the manager's default
            // view file on every load.
            xmlFilePath = null;
            listView?.Items?.Clear();
        }

        /// <summary>
        /// 加载视点列表
        /// </summary>
        public void LoadModelViewList(SViewFrame sViewFrame)
        {
            Clear();
            _sViewFrame = sViewFrame;

            // With no frame or no read paths, the list is left empty after Clear.
            if (_sViewFrame ==null || _sViewFrame.GetReadPaths() == null)
                return;

            // Clear has just nulled the path, so this branch always runs and the default view file
            // path is used.
            if (string.IsNullOrEmpty(xmlFilePath))
            {
                xmlFilePath = _sViewFrame.viewControl.ModelViewManager.DefaultViewFilePath;
            }
            
            RefreshListView();//重新加载视图
        }

        /// <summary>
        /// Captures the current scene into the default view and writes all user views to
        /// xmlFilePath; does nothing if no default view exists.
        /// </summary>
        private void AddDefaultModelView()
        {
            //创建默认视图并立即刷新，首先要保障从创建模型到加载viewlist的顺序，这是一个讨论后的结果
            SModelView view = _sViewFrame.viewControl.GetDefaultModelView();
            if (view != null)
            {
                _sViewFrame.viewControl.UpdateViewByCurrentScene(view);
                _sViewFrame.viewControl.SaveAllUserViews(xmlFilePath);
            }
        }

        private void menuAdd_Click(object sender, RoutedEventArgs e)
        {
            AddModelView();
        }

        public void AddModelView()
        {
            // Adding a view needs an open model; otherwise the user is prompted and nothing is
            // created.
            if (!_sViewFrame.IsOpendModel())
            {
                _sViewFrame.ShowOpenModelFirst();
                return;
            }

            // Hyphens replace colons so the timestamp name can appear in file names; "ff" adds
            // hundredths of a second, so two quick adds still get different names.
            string name = DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss-ff");

            // The view must be created and added to the manager first, because its ID is needed
            // for the screenshot file name.
            SModelView curView = _sViewFrame.viewControl.ModelViewManager.Create(SModelViewType.SMODEL_VIEW_TYPE_USER, name);
            _sViewFrame.viewControl.ModelViewManager.Add(curView);//视点管理中添加视点

            string imgPath = "";

            // The path must match the one GetImagePathBySModelView builds, or the new row would
            // show the fallback image; e.g. ID 7 in normal mode gives
            // "<temp>\ViewImages\View_7.png". In load-on-demand mode the cache directory string is
            // joined directly to "ViewImages/".
            if (!_sViewFrame.viewControl.GetParameters().IsUseLoadOnDemand)
            {
                imgPath = _sViewFrame.viewControl.GetSViewTempPath();
                imgPath += "\\ViewImages";
                imgPath += "\\View_" + curView.GetID().ToString() + ".png";
            }
            else
            {
                imgPath = _sViewFrame.viewControl.GetNViewer().GetFileCacheTempManager().GetFileCacheDir();
                imgPath += "ViewImages/" + "View_" + curView.GetID().ToString() + ".png";
            }

            // Ensures the temp ViewImages folder exists before the screenshot is written.
            string sviewPath = _sViewFrame.viewControl.GetSViewTempPath() + "\\ViewImages";

            if (!System.IO.Directory.Exists(sviewPath))
            {
                System.IO.Directory.CreateDirectory(sviewPath);
            }

            // The screenshot is taken before switching the current view, so it shows the scene
            // being saved.
            SViewUtility.SaveScreenShot(imgPath, _sViewFrame);//保存截图
            _sViewFrame.viewControl.SetCurrentModelView(curView);//将视点保存成为当前视点

            ModelViewUI mvUI = new ModelViewUI();
            mvUI.ID = curView.GetID();
            mvUI.Name = curView.GetName();
            // Looks the thumbnail up again instead of reusing imgPath, so the packaged image is
            // used if the screenshot file is missing.
            mvUI.ImgPath = GetImagePathBySModelView(curView);

            listView.Items.Add(mvUI);

            GridView gv = listView.View as GridView;

            if (gv != null)
            {
                // Setting Width to its actual value and then to NaN forces each auto-sized
                // GridView column to measure again for the new row's content.
                foreach (var c in gv.Columns)
                {
                    c.Width = c.ActualWidth;
                    c.Width = double.NaN;
                }
            }           
            listView.Items.Refresh();
        }

        /// <summary>
        /// 保存视点列表
        /// </summary>
        public void SaveModelView(SViewFrame sViewFrame)
        {
            _sViewFrame = sViewFrame;
            // Saving needs an open model; otherwise the user is prompted and the list is only
            // refreshed by the early return path.
            if (!_sViewFrame.IsOpendModel())
            {
                _sViewFrame.ShowOpenModelFirst();
                return;
            }

            string modelName = _sViewFrame.GetCurModelName();
            // The history save runs only when there is no model name or a conference is active;
            // otherwise the method just refreshes the list.
            if (null == modelName || _sViewFrame.GetMeetingUserManager().IsConference)
            {
                MeetingUserManager meetingUserManager = _sViewFrame.GetMeetingUserManager();
                var confObj = meetingUserManager.GetCTeamWorkCLIApi().GetConferenceObject();
                string confrID = "";
                if (confObj != null)
                {
                    confrID = confObj.GetConferenceID();
                }
                Operation operation = new Operation();
                int ID = meetingUserManager.GetCTeamWorkCLIApi().GetOwerId();
                operation.operatoror = meetingUserManager.GetCTeamWorkCLIApi().GetNameFormId(ID);
                string tempTime = DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss-ff");
                string modelTime = tempTime.Replace(':', '-');
                // History file name has the form "<conferenceID>_<modelName>_<time>.views";
                // confrID stays empty when there is no conference object.
                operation.operate = confrID + "_" + modelName + "_" + modelTime + ".views";

                string path = SViewUtility.HistoryDirectory;
                if (!System.IO.Directory.Exists(path))
                {
                    System.IO.Directory.CreateDirectory(path);
                }
                // HistoryDirectory is joined by plain concatenation, so it is expected to end with
                // a separator.
                string historyViewsPath = path + confrID + "\\";
                if (!System.IO.Directory.Exists(historyViewsPath))
                {
                    System.IO.Directory.CreateDirectory(historyViewsPath);
                }

                string historyFilePath = historyViewsPath + operation.operate;//创建历史记录，视图列表文件
                string XmlPath = this.xmlFilePath;
                XmlPath = historyFilePath;
                // Takes the part after the last backslash; it equals operation.operate unless the
                // model name itself contains a backslash.
                string string2 = historyFilePath.Substring(historyFilePath.LastIndexOf("\\") + 1);

                string modelName1 = "";

                // Normal case, e.g. operate "c1_m_T.views": the screenshot goes to
                // "<xmlFilePath>.T.png" and the view is named T, which matches the pattern
                // HistoryGetImgPath rebuilds from the name.
                if (string2 == operation.operate)
                {
                    XmlPath = this.xmlFilePath + "." + modelTime + ".png";
                    modelName1 += tempTime;
                }
                else
                {
                    // When the name held a backslash, only the trailing segment is kept: its
                    // ".views" becomes ".png" for the screenshot, and its name without the
                    // extension becomes the view name.
                    operation.operate = confrID + "_" + modelName + "_" + string2;
                    string string3 = string2.Replace(".views", ".png");
                    XmlPath = this.xmlFilePath + "." + string3;
                    string string4 = string2.Remove(string2.LastIndexOf('.'));
                    modelName1 += string4;
                }

                // A new user view named by the timestamp records the current scene in the manager
                // before the list is written.
                SModelView curView = _sViewFrame.viewControl.ModelViewManager.Create(SModelViewType.SMODEL_VIEW_TYPE_USER, modelName1);
                _sViewFrame.viewControl.ModelViewManager.Add(curView);

                string FilePath = System.IO.Path.Combine(historyViewsPath, operation.operate);//创建历史记录，视图列表路径

                // The screenshot must exist and be attached as the preview before SaveToFile
                // writes the list to the history folder.
                SViewUtility.SaveScreenShot(XmlPath, _sViewFrame);
                curView.SetPreviewImagePath(XmlPath);
                bool result = _sViewFrame.viewControl.ModelViewManager.SaveToFile(FilePath);//视图列表文件路径，             

                // Only a successful write is logged in the meeting record and confirmed to the
                // user.
                if (result == true)
                {
                    _sViewFrame.MarcoProcessor.meetingRec.operations.operation.Add(operation);
                    SViewUtility.MyMessageBox("保存成功");
                }
                RefreshListView();
            }
            RefreshListView();//重新加载视图
        }

        /// <summary>
        /// Lists every view the manager holds, with thumbnails resolved against the given
        /// screenshot path instead of the temp image folder.
        /// </summary>
        public void HistoryRefreshListView(string strPngPath)//传入截图路径以便确定截图名
        {
            listView.Items.Clear();
            List<SModelView> views = _sViewFrame.viewControl.ModelViewManager.GetViews();

            if (views != null && views.Count > 0)
            {
                foreach (SModelView v in views)
                {
                    ModelViewUI mvUI = new ModelViewUI();
                    mvUI.ID = v.GetID();
                    mvUI.Name = v.GetName();
                    // The stored default view name is shown as its localized text; the thumbnail
                    // lookup below then uses the localized name.
                    if ("DefaultView" == mvUI.Name)
                    {
                        mvUI.Name = ControlResource.FindString("Default_view");
                    }
                    mvUI.ImgPath = HistoryGetImgPath(mvUI.Name, strPngPath);

                    listView.Items.Add(mvUI);
                }
            }
        }

        /// <summary>
        /// Names with ':' are looked up beside the screenshot's folder, e.g. strPngPath
        /// "D:\h\a.png" and name "10:20" give "D:\h.10-20.png". Other names use
        /// "&lt;xmlFilePath&gt;.&lt;name&gt;.png". Any missing file yields the packaged image.
        /// </summary>
        private string HistoryGetImgPath(string name, string strPngPath)
        {
            string name1 = "";
            string name2 = "";
            if (name.Contains(":"))
            {
                int index = strPngPath.LastIndexOf(@"\");
                // A screenshot path with no backslash gives an empty image path.
                if (index == -1) return "";
                name1 = strPngPath.Substring(index + 1, strPngPath.Length - index - 1);
                // The prefix is the directory of strPngPath.
                string name3 = strPngPath.Substring(0, index);
                name1 = name.Replace(':', '-');
                name2 = name3 + "." + name1 + ".png";
            }
            else
            {
                name1 = name;
                name2 = xmlFilePath + "." + name1 + ".png";
            }
            if (!System.IO.File.Exists(name2))
            {
                return "pack://application:,,,/SViewFrame;Component/Image/sview_assembly_assembly_assembly.png";
            }

            return name2;
        }

        private void menuDelete_Click(object sender, RoutedEventArgs e)
        {
            // Delete needs a selected row; otherwise a toast asks the user to pick one.
            ModelViewUI selectItem = listView.SelectedItem as ModelViewUI;
            if (selectItem == null)
            {
                string info = ControlResource.FindString("SelectOneView");
                UIHelper.ShowInfo(_sViewFrame, (string)Application.Current.FindResource("MsgInfo"), info, ToasterPosition.BottomRight, ToasterAnimation.FadeInOut);
                return;
            }

            // The view is removed from the manager and the list only after the user confirms.
            if (MessageBox.Show(ControlResource.FindString("MessageViewMsg"), ControlResource.FindString("prompt"), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                _sViewFrame.viewControl.ModelViewManager.RemoveView(selectItem.ID);
                listView.Items.Remove(selectItem);
                RestoreModel();
            }
        }

        /// <summary>
        /// Closes open measure commands, clears measurements and restores the view, so no
        /// measurement remains after its view is deleted.
        /// </summary>
        private void RestoreModel()
        {
            _sViewFrame.viewControl.GetMeasureCommandManager().CloseAllCommand();
            _sViewFrame.viewControl.GetMeasureManager().Clear();
            _sViewFrame.viewControl.RestoreView();
        }

        private void listView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ModelViewUI selectItem = listView.SelectedItem as ModelViewUI;
            if (selectItem == null)
                return;

            //如果是剖切面或爆炸，则先推出，再定位视图
            if (_sViewFrame.gridControl.Children.Contains(_sViewFrame.toolbarBottom.GetClipPlaneControl()))
            {
                _sViewFrame.QuitCommand();
                _sViewFrame.viewControl.ClearClipPlane();
            }
            if (_sViewFrame.gridControl.Children.Contains(_sViewFrame.toolbarBottom.GetExplosiveControl()))
            {
                _sViewFrame.QuitCommand();
                _sViewFrame.viewControl.CloseExplisiveView();
            }

            //如果视图是半透明的，显示视图也应该是半透明
            if (_sViewFrame.GetAssemblyViewControl().buttonTransparent.IsChecked == true)
            {
                _sViewFrame.viewControl.SetDrawMode(1);
            }
            if (_sViewFrame.GetAssemblyViewControl().buttonSolid.IsChecked == true)
            {
                _sViewFrame.viewControl.SetDrawMode(0);
            }

            // The view is fetched from the top model by the row's ID, and then set as current on
            // both the control and the manager.
            SModelView mview = _sViewFrame.viewControl.GetTopModel().GetModleView(selectItem.ID);

            //切换视点
            _sViewFrame.viewControl.SetCurrentModelView(mview);
            _sViewFrame.viewControl.ShowModelView(selectItem.ID);
            _sViewFrame.viewControl.ModelViewManager.SetCurrentModelView(mview);//其内部调用了CurrentModelView

            // Projection type 0 unchecks the camera type toggle and any other value checks it, so
            // the toolbar matches the view just shown.
            if (mview.GetCameraProjectionType() == 0)
            {
                _sViewFrame.GetAssemblyViewControl().buttonViewCameraType.IsChecked = false;
            }
            else
            {
                _sViewFrame.GetAssemblyViewControl().buttonViewCameraType.IsChecked = true;
            }
        }

        /// <summary>
        /// Switches to _currentSModelView with an animated camera move. Clip planes and explosion
        /// are cleared first. A play-end callback is registered once. The auto key frame count is
        /// changed only around SetCurrentModelView, so other animations keep their original count.
        /// </summary>
        private void ChangeModelView()
        {
            if (_currentSModelView == null)
                return;
            sviewControl = _sViewFrame.viewControl;
            if (sviewControl == null)
                return;

            // This is the view being left; its recorded instance attributes are compared with the
            // live models below.
            SModelView currentSModelView = sviewControl.ModelViewManager.GetCurrentModelView();

            sviewControl.ClearClipPlane();
            sviewControl.CloseExplisiveView();           

            SViewDesignerParameters sParameter = sviewControl.GetDesignerParameters();
            _changeTime = sParameter.ChangeViewTimes;

            //生成相机动画才管剖切面
            if (sParameter.ChangeViewConfirm
                && currentSModelView != null 
                && currentSModelView.GetUpDataModelState() 
                && SViewDesignerParameters.DesignerMode == SViewDesignerParameters.EditMode.View)
            {
                // Walks the models and stops at the first one whose current placement matrix
                // differs from the one stored for its SVL ID in the outgoing view.
                List<SModel> models = sviewControl.ModelManager.GetAllModels();
                Dictionary<int, SInstanceAttribute> dic = currentSModelView.GetInstanceAttributeDictionary();
                if (dic != null)//获得视点属性里记录的模型属性
                {
                    for (int i = 0; i < models.Count; i++)
                    {
                        var model = models[i];
                        if (model == null)
                            continue;

                        SyriNex.Matrix3x4 plaMatrix3X4 = model.GetPlcMatrix();//获得3d窗口的模型的变化矩阵

                        SInstanceAttribute sAtibute = null;
                        if (dic.TryGetValue(model.GetSVLId(), out sAtibute))//属性字典通过该Model的ID找出唯一值
                        {
                            if (null != sAtibute && !sAtibute.GetPlaceMatrix().Equals(plaMatrix3X4.ToMatrix4()))
                            {
                                //该算法的作用是为了查找出需要动画过渡的Model
                                break;
                            }
                        }
                    }
                }
            }

            //注册动画播放结束回调
            CCLIAnimationCallBack callBack = sviewControl.GetAnimationManager().GetCLIAnimationCallBack();
            // Registration happens only while no callback is held, so repeated switches before the
            // animation ends do not add duplicates.
            if (_playEndCB == null)
            {
                _playEndCB = new CLIPlayEndCB(AnimationPlayEnd);
                callBack.AddPlayEndCB(_playEndCB);
            }                       

            int autoKeyframeNum = sviewControl.AnimationAPI.GetAutoKeyFrameNum();

            // The count is time × 10 × play speed, truncated; e.g. ChangeViewTimes 1.5 at speed 2
            // gives (int)(15 × 2) = 30 key frames.
            sviewControl.AnimationAPI.SetAutoKeyFrameNum((int)((_changeTime * 10) * sviewControl.SAManager.GetAnimationPlaySpeed()));

            sviewControl.ModelViewManager.SetCurrentModelView(_currentSModelView);

            // Restores the previous count so the change applies only to this transition.
            sviewControl.AnimationAPI.SetAutoKeyFrameNum(autoKeyframeNum);

            sviewControl.Refresh();
        }
        /// <summary>
        /// The work is queued on the control's dispatcher. It first moves the action to its last
        /// tick, so the view settles on the final frame. It then unregisters and clears _playEndCB,
        /// so the next ChangeModelView registers a fresh callback.
        /// </summary>
        private void AnimationPlayEnd(AnimationDesignerCLI.CLISBehaviorAction pBehaviorAction, IntPtr pInstance)
        {
            sviewControl.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                if (pBehaviorAction.GetCurrentTick() != pBehaviorAction.GetAllAniLastTick())
                {
                    pBehaviorAction.SetCurrentTick(pBehaviorAction.GetAllAniLastTick());
                }
                if (_playEndCB != null)
                {
                    CCLIAnimationCallBack callBack = sviewControl.GetAnimationManager().GetCLIAnimationCallBack();
                    callBack.RemovePlayEndCB(this._playEndCB);
                    _playEndCB = null;
                }
            })); 
        }
        #endregion

        #region BitmapImage

        /// <summary>
        /// 根据解压后的路径刷新视图面板
        /// </summary>
        public void RefreshListView()
        {
            listView?.Items?.Clear();

            var topModel = _sViewFrame.viewControl?.GetTopModel();
            ArrayList views = topModel?.GetModelViewList();
            if (views != null && views.Count > 0)//下载离线包时先删除本地截图信息，防止视点NAME相同而截图无法刷新
            {
                // The ArrayList is converted to a typed array, so every element must be an
                // SModelView.
                SModelView[] mvs = (SModelView[])views.ToArray(typeof(SModelView));

                List<SModelView> mvList = new List<SModelView>(mvs);
                _sViewFrame.viewControl.ModelViewManager.SetModleViews(mvList);

                foreach (var v in mvList)
                {
                    // Default and Today views are skipped before the type check, so they never
                    // appear even when their type is user.
                    if (v.GetSvlUseType() == SModelViewSvlUseType.SModelViewSvlUseDefault || v.GetSvlUseType() == SModelViewSvlUseType.SModelViewSvlUseToday)
                    {
                        continue;
                    }
                    // A view is shown if it is a user view, or if its use type is Upload, Empty or
                    // Save.
                    if (v.GetViewType() == (int)SModelViewType.SMODEL_VIEW_TYPE_USER
                        || v.GetSvlUseType() == SModelViewSvlUseType.SModelViewSvlUseUpload
                        || v.GetSvlUseType() == SModelViewSvlUseType.SModelViewSvlUseEmpty
                        || v.GetSvlUseType() == SModelViewSvlUseType.SModelViewSvlUseSave)
                    {
                        ModelViewUI mvUI = new ModelViewUI();
                        mvUI.ID = v.GetID();
                        mvUI.Name = v.GetName();
                        mvUI.ImgPath = GetImagePathBySModelView(v);
                        listView.Items.Add(mvUI);

                    }
               }

                GridView gv = listView.View as GridView;


                if (gv != null)
                {
                    foreach (var c in gv.Columns)
                    {
                        c.Width = c.ActualWidth;
                        c.Width = double.NaN;
                    }
                }

                listView.Items.Refresh();
            }
        }

        /// <summary>
        /// Finds a thumbnail by view name. Names with ':' have it replaced by '-' and are split on
        /// '_'. Three parts use the third, e.g. "c1_m_12-30" gives "&lt;ViewImages&gt;.12-30.png".
        /// One part uses the whole name, and any other count gives the packaged image. Other names
        /// try "&lt;folder above ViewImages&gt;\&lt;name&gt;.png" and then
        /// "&lt;ViewImages&gt;.&lt;name&gt;.png".
        /// </summary>
        private string GetImgPath(string name)
        {
            string xmlString = "";
            if (!_sViewFrame.viewControl.GetParameters().IsUseLoadOnDemand)
            {
                xmlString = _sViewFrame.viewControl.GetSViewTempPath() + "\\ViewImages";
            }
            else
            {
                xmlString = _sViewFrame.viewControl.GetNViewer().GetFileCacheTempManager().GetFileCacheDir();
                xmlString += "ViewImages";
            }
            string name1 = xmlString;
            string name2 = name;
            if (name.Contains(":"))
            {
                name2 = name.Replace(':', '-');
                string[] name3 = name2.Split('_');
                if (name3.Length == 3)
                {
                    string name5 = name3[2];
                    name1 = xmlString + "." + name5 + ".png";
                }
                else if (name3.Length == 1 && !name2.Contains('_'))
                {
                    name1 = xmlString + "." + name2 + ".png";
                }
                else
                {
                    return "pack://application:,,,/SViewFrame;Component/Image/sview_assembly_assembly_assembly.png";
                }

            }
            else
            {
                // Cuts the folder path at its last backslash, e.g. "T\ViewImages" becomes "T\", so
                // the first try is "T\<name>.png".
                string path = name1.Substring(0, name1.LastIndexOf(@"\") + 1);
                name1 = path + name2 + ".png";

                if (!System.IO.File.Exists(name1))
                {
                    name1 = xmlString + "." + name2 + ".png";
                }
            }

            // Any candidate that is not on disk falls back to the packaged image.
            if (!System.IO.File.Exists(name1))
            {
                return "pack://application:,,,/SViewFrame;Component/Image/sview_assembly_assembly_assembly.png";
            }

            return name1;
        }

        private void menuRename_Click(object sender, RoutedEventArgs e)
        {
            ModelViewUI selectItem = listView.SelectedItem as ModelViewUI;
            if (selectItem == null)
            {
                string info = ControlResource.FindString("SelectOneView");
                UIHelper.ShowInfo(_sViewFrame, (string)Application.Current.FindResource("MsgInfo"), info, ToasterPosition.BottomRight, ToasterAnimation.FadeInOut);
                return;
            }
            // The exact name "defaultview" cannot be renamed.
            if (selectItem.Name.Equals("defaultview"))
            {
                UIHelper.ShowInfo(_sViewFrame, (string)Application.Current.FindResource("MsgInfo"), "默认视图请勿修改", ToasterPosition.BottomRight, ToasterAnimation.FadeInOut);
                return;
            }
            int id = selectItem.ID;
            SModelView vw = _sViewFrame.viewControl.ModelViewManager.GetView(id);
            if (vw != null)
            {
                ModelViewListRename dlg = new ModelViewListRename();
                dlg.SetSviewFrame(_sViewFrame);
                bool? result = dlg.ShowDialog();
                if (result == true)
                {
                    string oldname = selectItem.Name;
                    string NewName = dlg.newItemValue;
                    List<SModelView> list = _sViewFrame.viewControl.ModelViewManager.GetViews();

                    // Rejects a new name already used by another view; the view being renamed is
                    // excluded, so keeping the same name is allowed.
                    foreach (SModelView vw1 in list)
                    {
                        if (vw1.GetID() != vw.GetID() && vw1.GetName() == NewName)
                        {
                            SViewUtility.MyMessageBox(ControlResource.FindString("A_view_with_the_same_name_exists"));
                            return;
                        }
                    }

                    vw.SetName(NewName);
                    selectItem.Name = NewName;

                    // The renamed thumbnail is stored as "<xmlFilePath>.<new name>.png", which
                    // GetImgPath's second try can find.
                    string newimgpath = xmlFilePath + "." + NewName + ".png";

                    string imghit = GetImgPath(oldname);

                    // A path containing "SViewFrame" is the packaged fallback image, so there is
                    // no file to copy.
                    if (!imghit.Contains("SViewFrame"))
                    {
                        System.IO.FileInfo fiImgPath = new System.IO.FileInfo(GetImgPath(oldname));
                        System.IO.FileInfo fi1 = new System.IO.FileInfo(newimgpath);
                        // Any existing target is deleted first because FileInfo.CopyTo without
                        // overwrite throws if the target exists.
                        if (fi1.Exists)
                        {
                            fi1.Delete();
                        }
                        fiImgPath.CopyTo(newimgpath);
                    }
                    // The renamed list is written back to xmlFilePath before the rows are rebuilt.
                    if (_sViewFrame.viewControl.ModelViewManager.SaveToFile(xmlFilePath))
                    {

                    }
                    RefreshListView();
                }
            }
        }

        /// <summary>
        /// Only .svlx files are handled, and other paths return false. Entries whose names contain
        /// "ViewImages" and that resolve inside the temp folder are extracted there, overwriting
        /// existing files. Any exception returns false.
        /// </summary>
        public bool Extract(SViewControl viewControl)
        {
            string filePath = viewControl.ReadFilePath;
            if (filePath != null && filePath.ToLower().EndsWith(".svlx"))//如果是本地文件则传入svl路径，否则为md5加密后路径
            {
                if (filePath == null || filePath.Length == 0)
                {
                    return false;
                }
                try
                {
                    string curPath = "";
                    curPath = viewControl.GetSViewTempPath();//解压文件到本地临时文件夹路径下
                    string dir = curPath;
                    // Entry names are read as UTF-8 so non-ASCII file names are extracted
                    // correctly.
                    using (ZipFile zip = new ZipFile(filePath, System.Text.Encoding.UTF8))
                    {
                        ICollection<ZipEntry> iczip = zip.Entries;
                        foreach (ZipEntry entry in iczip)
                        {
                            string matchValues = entry.FileName;
                            bool isMatch = matchValues.Contains("ViewImages");
                            if (isMatch && IsEntryInsideFolder(dir, matchValues))
                            {
                                entry.Extract(dir, ExtractExistingFileAction.OverwriteSilently);
                            }
                        }
                        return true;
                    }
                }
                catch (Exception)
                {
                    return false;

                }
            }
            return false;
        }

        /// <summary>
        /// Resolves the entry against the base folder and checks that the full path stays under it.
        /// For example, "..\x.png" resolves outside and returns false. Invalid paths throw and also
        /// return false.
        /// </summary>
        private static bool IsEntryInsideFolder(string baseDir, string entryName)
        {
            try
            {
                string root = System.IO.Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
                // The trailing separator keeps a sibling folder such as "<base>X" from passing the
                // prefix test.
                if (!root.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                {
                    root += System.IO.Path.DirectorySeparatorChar;
                }
                string target = System.IO.Path.GetFullPath(System.IO.Path.Combine(root, entryName));
                return target.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Null input returns null, as does an empty ReadFilePath. Svl, Default and Today views
        /// always get the packaged image. Other views use "View_&lt;ID&gt;.png" in the same folder
        /// AddModelView writes to, falling back to the packaged image when the file is missing.
        /// </summary>
        private string GetImagePathBySModelView(SModelView modelView)
        {
            if (modelView != null)
            {
                if (modelView.GetSvlUseType() == SModelViewSvlUseType.SModelViewSvlUseSvl
                    || modelView.GetSvlUseType() == SModelViewSvlUseType.SModelViewSvlUseDefault
                    || modelView.GetSvlUseType() == SModelViewSvlUseType.SModelViewSvlUseToday)

                {
                    return "pack://application:,,,/SViewFrame;Component/Image/sview_assembly_assembly_assembly.png";
                }
                else
                {
                    string readFilePath = _sViewFrame.viewControl.ReadFilePath;
                    if (readFilePath == null || readFilePath.Length == 0)
                        return null;

                    string imgPath = "";

                    if (!_sViewFrame.viewControl.GetParameters().IsUseLoadOnDemand)
                    {
                        imgPath = _sViewFrame.viewControl.GetSViewTempPath();
                        imgPath += "\\ViewImages";
                        imgPath += "\\View_" + modelView.GetID().ToString() + ".png";
                    }
                    else
                    {
                        imgPath = _sViewFrame.viewControl.GetNViewer().GetFileCacheTempManager().GetFileCacheDir();
                        imgPath += "ViewImages/" + "View_" + modelView.GetID().ToString() + ".png";
                    }
                    if (!System.IO.File.Exists(imgPath))
                    {
                        imgPath = "pack://application:,,,/SViewFrame;Component/Image/sview_assembly_assembly_assembly.png";
                    }

                    return imgPath;
                }
            }

            return null;

        }
        #endregion

    }
}
