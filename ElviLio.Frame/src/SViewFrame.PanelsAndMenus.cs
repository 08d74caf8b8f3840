/*
 * Drives the frame's side panels, ribbon menu actions, full-screen mode, keyboard shortcuts and
 * macro recording for the 3D viewer. Panel menu clicks and the Set…Tree/View methods change bits
 * in the shared SviewFrameParameter.ShowMode flag value, then call RefreshPanel, which rebuilds
 * tab visibility, the selected tab and the matching ribbon check boxes from those bits.
 * RefreshPanel can also queue load-on-demand work through OpenLoadThread. Save, share and
 * screenshot actions first require an opened model with readPaths set. Camera, transparency,
 * colour and walkthrough changes are turned into TeamWorkCLI macro objects and passed to the
 * meeting user manager's macro recorder.
 */
namespace ElviLio.Frame
{
    using ElviLio.Base;
    using ElviLio.Base.MeasureCommand;
    using ElviLio.Base.Utils;
    using ElviLio.ControlDataLibrary;
    using ElviLio.Frame.Command;
    using ElviLio.Frame.Conference;
    using ElviLio.Frame.Utils;
    using ElviLio.PluginBase;
    using ElviLio.SViewExtension;
    using ElviLio.SViewUser;
    using M3DCLI;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Management;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Controls.Ribbon;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Threading;
    using TeamWorkCLI;
    using Newtonsoft.Json.Linq;
    using System.Windows.Resources;

    public partial class SViewFrame : UserControl
    {
        /// <summary>
        /// Shows the product tip message when the viewer parameters report product type "2".
        /// </summary>
        public void SetSViewVIPFeature()
        {
            // Queued at Loaded priority, so the check runs after the control's pending layout and
            // loading work rather than inside the caller.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, new Action(() =>
            {
                String productType = viewControl.GetParameters().ProductType;
                if(productType.Equals("2")) 
                {
                    if (SViewUtility.MyMessageTipBoxOK(ControlResource.FindString("vipTip")))
		            {
                        return;
		            }
                }
            }));
        }
        /// <summary>
        /// Maps a checkable menu item to a panel or overlay by comparing its Label with localized
        /// resource strings, so only labels that exactly match those strings have any effect.
        /// Non-CheckBoxData items are ignored. The four panel branches set a ribbon check box name
        /// and go through the ShowMode setters. The PMI, measure and annotation branches change
        /// overlay visibility on viewControl directly and leave name empty. At the end the named
        /// ribbon check box is synced to the menu item's state.
        /// </summary>
        public void SetLayoutPaneVisiblity(ControlDataLibrary.ControlData data)
        {
            // Only CheckBoxData carries IsChecked, which every branch below reads.
            CheckBoxData menuData = data as CheckBoxData;
            if (menuData == null)
                return;
            string name = "";

            if (data.Label.Equals(ElviLio.Base.Utils.ControlResource.FindString("MenuViewAssembly")))
            {
                name = "menuAssemblytree";
                if (!menuData.IsChecked)
                {
                    SetAssemblyTree(false);
                }
                else
                    SetAssemblyTree(true);
           }
            else if (data.Label.Equals(ElviLio.Base.Utils.ControlResource.FindString("MenuViewView")))
            {
                name = "menuModelView";
                if (!menuData.IsChecked)
                {
                    SetModelView(false);
                }
                else
                {
                    SetModelView(true);
                }
            }
            else if (data.Label.Equals(ElviLio.Base.Utils.ControlResource.FindString("MenuViewSWearing")))
            {
                name = "menuModelSwearing";
                if (!menuData.IsChecked)
                {
                    SetSwearingView(false);
                    CloseProblemInfo();
                }
                else
                {
                    SetSwearingView(true);
                    // IsReadSwearingData makes the hotspot and wearing-part files load only on the
                    // first show. After a successful read it is cleared, so later toggles just
                    // show or hide the tab.
                    if (IsReadSwearingData)
                    {
                        // When the data cannot be created, a wait message is shown and the method
                        // returns before the flag is cleared and before the ribbon check box is
                        // synced. The next time the pane is checked, the read is attempted again.
                        if (!WearingManual.CreateSwearingData())
                        {
                            String info = ControlResource.FindString("PleaseWait");
                            ElviLio.Base.Utils.UIHelper.ShowInfo(this, Application.Current.FindResource("MsgInfo") as String,
                                info, netoaster.ToasterPosition.MiddleCenter, netoaster.ToasterAnimation.Fade, 10);
                            return;
                        }
                        // The two reads run between CreateSwearingData and CloseSwearingData, so
                        // they rely on the data opened by the first call.
                        WearingManual.ReadHotSpotFile();
                        WearingManual.ReadWearingPartFile();
                        WearingManual.CloseSwearingData();
                        IsReadSwearingData = false;
                    }
                }
            }
            else if (data.Label.Equals(ElviLio.Base.Utils.ControlResource.FindString("MenuGroup")))
            {
                name = "menuGrouptree";
                if (!menuData.IsChecked)
                {
                    SetGroupTree(false);
                }
                else
                    SetGroupTree(true);
            }
            else if (data.Label.Equals(ElviLio.Base.Utils.ControlResource.FindString("MenuPMI")))
            {
                // The null-conditional means a null viewControl leaves pmis null, so nothing is
                // changed and no refresh happens.
                var pmis = viewControl?.PMIManager.Pmis;
                if (pmis != null)
                {
                    foreach (var pmi in pmis)
                    {
                        // Null entries in the PMI collection are skipped rather than dereferenced.
                        if (pmi == null)
                            continue;
                        pmi.SetVisible(menuData.IsChecked);
                    }
                    // A single refresh after all PMIs are updated, instead of one for each item.
                    viewControl.Refresh();
                }
            }
            else if(data.Label.Equals(ElviLio.Base.Utils.ControlResource.FindString("MenuMeasure")))
            {
                viewControl.GetMeasureManager().SetMeasureVisible(menuData.IsChecked);
                viewControl.Refresh();
            }
            else if (data.Label.Equals(ElviLio.Base.Utils.ControlResource.FindString("MenAnotation")))
            {
                viewControl.AnnotationManager.SetAnnotationVisible(menuData.IsChecked);
                viewControl.Refresh();
            }

            // Keeps the ribbon check box with the same name in step with the menu item, so both
            // controls show the same state.
            RibbonCheckBox btn = Ribbon.FindName(name) as RibbonCheckBox;
            if (btn != null)
            {
                btn.IsChecked = menuData.IsChecked;
            }
        }

        /// <summary>
        /// Sets or clears the assembly tree tab bit in ShowMode and rebuilds the panels. Clearing
        /// works by masking with the other three tab bits. Any ShowMode bits outside the four tab
        /// bits are cleared as well.
        /// </summary>
        public void SetAssemblyTree(bool isVisibility)
        {
            if (isVisibility)
            {
                SviewFrameParameter.ShowMode = SviewFrameParameter.ShowMode | ShowMode.TabControl_tabItem1_Index_0;
            }
            else
            {
                SviewFrameParameter.ShowMode = SviewFrameParameter.ShowMode & (ShowMode.TabControl_tabItem2_Index_1 | ShowMode.TabControl_tabItem3_Index_2 | ShowMode.TabControl_tabItem4_Index_3);
            }
            RefreshPanel();
        }

        /// <summary>
        /// Same pattern for the group tree tab bit: OR to show, AND with the other three tab bits
        /// to hide, then RefreshPanel.
        /// </summary>
        public void SetGroupTree(bool isVisibility)
        {
            if (isVisibility)
            {
                SviewFrameParameter.ShowMode = SviewFrameParameter.ShowMode | ShowMode.TabControl_tabItem4_Index_3;
            }
            else
            {
                SviewFrameParameter.ShowMode = SviewFrameParameter.ShowMode & (ShowMode.TabControl_tabItem1_Index_0 | ShowMode.TabControl_tabItem2_Index_1 | ShowMode.TabControl_tabItem3_Index_2);
            }
            RefreshPanel();
        }

        /// <summary>
        /// Same pattern for the model view tab bit. RefreshPanel may also queue "ModelView" for
        /// load-on-demand when this bit becomes set.
        /// </summary>
        public void SetModelView(bool isModelView)
        {
            if (isModelView)
            {
                SviewFrameParameter.ShowMode = SviewFrameParameter.ShowMode | ShowMode.TabControl_tabItem2_Index_1;
            }
            else
            {
                SviewFrameParameter.ShowMode = SviewFrameParameter.ShowMode & (ShowMode.TabControl_tabItem1_Index_0 | ShowMode.TabControl_tabItem3_Index_2 | ShowMode.TabControl_tabItem4_Index_3);
            }
            RefreshPanel();
        }

        /// <summary>
        /// Same pattern for the wearing view tab bit. Reading the wearing data and closing the
        /// problem info are done by the caller, not here.
        /// </summary>
        public void SetSwearingView(bool isSwearingView)
        {
            if (isSwearingView)
            {
                SviewFrameParameter.ShowMode = SviewFrameParameter.ShowMode | ShowMode.TabControl_tabItem3_Index_2;
            }
            else
            {
                SviewFrameParameter.ShowMode = SviewFrameParameter.ShowMode & (ShowMode.TabControl_tabItem1_Index_0 | ShowMode.TabControl_tabItem2_Index_1 | ShowMode.TabControl_tabItem4_Index_3);
            }
            RefreshPanel();
        }

        /// <summary>
        /// Shows the assembly and group tabs together in one step, then RefreshPanel applies both.
        /// </summary>
        public void SetFileBrowserTree(bool isVisibility)
        {
            if (isVisibility)
            {
                SviewFrameParameter.ShowMode = SviewFrameParameter.ShowMode | ShowMode.TabControl_tabItem1_Index_0 | ShowMode.TabControl_tabItem4_Index_3;
            }
            else
            {
                // Hiding clears the assembly and group tab bits and keeps the other two.
                SviewFrameParameter.ShowMode = SviewFrameParameter.ShowMode & (ShowMode.TabControl_tabItem2_Index_1 | ShowMode.TabControl_tabItem3_Index_2);
            }
            RefreshPanel();
        }

        /// <summary>
        /// Base entries copied into each load-on-demand request that includes the model view.
        /// RefreshPanel only copies this list and never changes it.
        /// </summary>
        List<string> panelLoadList = new List<string>();
        /// <summary>
        /// Rebuilds the left panel from ShowMode. It hides the splitter and collapses column 0 when
        /// the mode is Hide, and otherwise restores the width. For each of the four tabs it sets
        /// the ribbon check box, tab visibility and selected index from its bit. Tabs are handled
        /// in the order model view, wearing, group, assembly, so the last visible one stays
        /// selected. With the model view and assembly bits both set, index 0 (assembly) ends up
        /// selected. The collected load list is started only when the viewer exists and the list is
        /// not empty.
        /// </summary>
        public void RefreshPanel()
        {
            List<string> loadList = new List<string>();
            if (SviewFrameParameter.ShowMode == ShowMode.Hide)
            {
                gridsplitter.Visibility = Visibility.Hidden;
                gridColumn0.Width = new GridLength(0, GridUnitType.Star);
            }
            else
            {
                gridsplitter.Visibility = Visibility.Visible;
                // The auto setting uses a fixed 250-pixel column. Otherwise the width stored in
                // LayoutManager is restored.
                if (LayoutManager.AutoLeftToolbarWith)
                {
                    gridColumn0.Width = new GridLength(250);
                }
                else
                {
                    gridColumn0.Width = new GridLength(LayoutManager.LeftToolbarWith);
                }
            }
            //Model视图
            RibbonCheckBox menuModel = Ribbon.FindName("menuModelView") as RibbonCheckBox;
            if ((SviewFrameParameter.ShowMode & ShowMode.TabControl_tabItem2_Index_1) == ShowMode.TabControl_tabItem2_Index_1)
            {
                if (menuModel != null)
                {
                    menuModel.IsChecked = true;
                }
                tabItem2.Visibility = Visibility.Visible;
                tabControl.SelectedIndex = 1;

                if (viewControl.GetParameters().IsUseLoadOnDemand)
                {
                    // A copy of the panelLoadList field, so each refresh queues "ModelView" once.
                    loadList = new List<string>(panelLoadList);
                    // "ModelView" goes to the front. With an empty panelLoadList and the assembly
                    // tab also shown, the list becomes ["ModelView", "InstanceName"].
                    loadList.Insert(0, "ModelView");
                }
            }
            else
            {
                if (menuModel != null)
                {
                    menuModel.IsChecked = false;
                }
                tabItem2.Visibility = Visibility.Collapsed;
            }
            //错件
            menuModel = Ribbon.FindName("menuModelSwearing") as RibbonCheckBox;
            if ((SviewFrameParameter.ShowMode & ShowMode.TabControl_tabItem3_Index_2) == ShowMode.TabControl_tabItem3_Index_2)
            {
                if (menuModel != null)
                {
                    menuModel.IsChecked = true;
                }
                tabItem3.Visibility = Visibility.Visible;
                tabControl.SelectedIndex = 2;
            }
            else
            {
                if (menuModel != null)
                {
                    menuModel.IsChecked = false;
                }
                tabItem3.Visibility = Visibility.Collapsed;
            }

            //分组
            menuModel = Ribbon.FindName("menuGrouptree") as RibbonCheckBox;
            if ((SviewFrameParameter.ShowMode & ShowMode.TabControl_tabItem4_Index_3) == ShowMode.TabControl_tabItem4_Index_3)
            {
                if (menuModel != null)
                {
                    menuModel.IsChecked = (true);
                }
                tabItem4.Visibility = Visibility.Visible;
                tabControl.SelectedIndex = 3;
            }
            else
            {
                if (menuModel != null)
                {
                    menuModel.IsChecked = (false);
                }
                tabItem4.Visibility = Visibility.Collapsed;
            }
            //组件
            menuModel = Ribbon.FindName("menuAssemblytree") as RibbonCheckBox;
            if ((SviewFrameParameter.ShowMode & ShowMode.TabControl_tabItem1_Index_0) == ShowMode.TabControl_tabItem1_Index_0)
            {
                if (menuModel != null)
                {
                    menuModel.IsChecked = (true);
                }
                tabItem1.Visibility = Visibility.Visible;
                tabControl.SelectedIndex = 0;

                // With load-on-demand, instance names join the background load list. Without it,
                // the assembly tree is reloaded at once on the UI thread.
                if (viewControl.GetParameters().IsUseLoadOnDemand)
                {
                    loadList.Add("InstanceName");
                }
                else
                {
                    ReloadAssembly();
                }
            }
            else
            {
                if (menuModel != null)
                {
                    menuModel.IsChecked = (false);
                }
                tabItem1.Visibility = Visibility.Collapsed;
            }
            // No load thread starts before a viewer exists. The queued names are simply dropped on
            // this refresh.
            if (viewControl.GetNViewer() != null)
            {
                if (loadList.Count > 0)
                {
                    OpenLoadThread(loadList);
                }
            }
        }

        /// <summary>
        /// Shows the options dialog modally and raises OptionsChange only when the dialog returns
        /// true.
        /// </summary>
        public void Options()
        {
            if (optionsForm == null)
            {
                optionsForm = new OptionsWindow(this);
            }
            optionsForm.Owner = Window.GetWindow(this);
            bool result = optionsForm.ShowDialog().Value;
            // A WPF window cannot be shown again after it closes, so the field is cleared and the
            // next call builds a new OptionsWindow.
            optionsForm = null;
            if (result)
            {
                if (OptionsChange != null)
                {
                    OptionsChange();
                }
            }
        }

        /// <summary>
        /// Saves a PNG of the view after a save dialog that opens in the user's Pictures folder. It
        /// needs an opened model with readPaths set; otherwise the open-model-first prompt is
        /// shown.
        /// </summary>
        public void SaveScreenShot()
        {
            if (IsOpendModel() && readPaths != null)
            {
                String strPicPath = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                var saveDialog = new Microsoft.Win32.SaveFileDialog();
                DateTime time = DateTime.Now;
                // The default file name uses dashes in the time part because colons are not
                // allowed in Windows file names.
                string strPicName = time.ToString("yyyy-MM-dd HH-mm-ss");
                saveDialog.Title = ElviLio.Base.Utils.ControlResource.FindString("MenuFileSavePic");
                saveDialog.FileName = strPicName+".png";
                saveDialog.DefaultExt = ".png";
                saveDialog.Filter = "png|*.png";
                saveDialog.InitialDirectory = strPicPath;
                bool? open = saveDialog.ShowDialog();
                string path = saveDialog.FileName;
                // ShowDialog returns bool?, so only an explicit true (Save pressed) writes the
                // file and shows the confirmation toast.
                if (open == true)
                {
                    SViewUtility.SaveScreenShot(saveDialog.FileName, this);
                    String text = ControlResource.FindString("SaveFastPic");
                    ElviLio.Base.Utils.UIHelper.ShowInfo(this, Application.Current.FindResource("MsgInfo") as String,
                         text, netoaster.ToasterPosition.MiddleCenter, netoaster.ToasterAnimation.Fade, 10);
                }
            }
            else
            {
                ShowOpenModelFirst();
            }
        }

        /// <summary>
        /// Saves the opened model through SaveFile and then shows a success toast. Without an
        /// opened model and readPaths, it prompts to open one first.
        /// </summary>
        public void Save()
        {
            if (IsOpendModel() && readPaths != null)
            {
                SaveFile();
                string info = ControlResource.FindString("ModelSaveSuccessfully");
                ElviLio.Base.Utils.UIHelper.ShowInfo(this, Application.Current.FindResource("MsgInfo") as String,
                    info, netoaster.ToasterPosition.MiddleCenter, netoaster.ToasterAnimation.Fade, 10);
            }
            else
            {
                ShowOpenModelFirst();
            }
        }

        /// <summary>
        /// Asks for an .svlx path and writes the top assembly there. The success toast appears only
        /// when SaveTopAssembleToSVLXFile returns true. Requires at least one entry in readPaths.
        /// </summary>
        public void SaveAs()
        {
            if (IsOpendModel() && readPaths != null && readPaths.Length > 0)
            {
                var saveDialog = new Microsoft.Win32.SaveFileDialog();
                string strTitle = ElviLio.PluginBase.PluginToolBar.MainRibbonMenu.CenterTitle;
                if (!string.IsNullOrEmpty(strTitle))
                {
                    // Takes the text between the first '[' and the first ']' of the ribbon centre
                    // title. For example, "Viewer [part.svlx]" gives the default name "part.svlx".
                    saveDialog.FileName = strTitle.Substring(strTitle.IndexOf("[") + 1, strTitle.IndexOf("]") - strTitle.IndexOf("[") - 1);
                }
                else
                {
                    // With no title, the default name is the file name of the first opened path.
                    saveDialog.FileName = System.IO.Path.GetFileName(readPaths[0]);
                }
                saveDialog.DefaultExt = ".svlx";
                saveDialog.Filter = "svlx|*.svlx";
                string initDic = System.IO.Path.GetDirectoryName(@"d:\");
                saveDialog.InitialDirectory = initDic;
                bool? open = saveDialog.ShowDialog();
                string path = saveDialog.FileName;
                if (open == true)
                {
                    bool bSaveSVLX = SaveTopAssembleToSVLXFile(path);
                    if (bSaveSVLX)
                    {
                        string info = ControlResource.FindString("ModelSaveSuccessfully");
                        ElviLio.Base.Utils.UIHelper.ShowInfo(this, Application.Current.FindResource("MsgInfo") as String,
                            info, netoaster.ToasterPosition.MiddleCenter, netoaster.ToasterAnimation.Fade, 10);
                    }
                }
            }
            else
            {
                ShowOpenModelFirst();
            }
        }

        /// <summary>
        /// Share flow: it exits silently without the online licence and shows a toast when no model
        /// is open. Without an online id, the user must log in first. The share window opens only
        /// when the login dialog returns true.
        /// </summary>
        private void menuShareModel_Click(object sender, RoutedEventArgs e)
        {
            if (!LicMan.GetLicenseState(LicMan.Lic_Online))
            {
                return;
            }
            if (readPaths == null)
            {
                string info = ControlResource.FindString("OpenModelFirst");
                ElviLio.Base.Utils.UIHelper.ShowInfo(this, Application.Current.FindResource("MsgInfo") as String,
                    info, netoaster.ToasterPosition.MiddleCenter, netoaster.ToasterAnimation.Fade, 10);
                return;
            }
            string onLineId = LoginUserGlobal.OnlineId;
            if (string.IsNullOrEmpty(onLineId))
            {
                LoginWindow loginWin = new LoginWindow();
                if (loginWin.ShowDialog().Value)
                {
                    OpenShareModelWindow();
                }
            }
            else
            {
                OpenShareModelWindow();
            }
        }

        /// <summary>
        /// Prepares and shows the share dialog for the first opened file. Requires readPaths to
        /// hold at least one entry.
        /// </summary>
        public void OpenShareModelWindow()
        {
            // The thumbnail sits next to the model as "<path>.png" and is captured only if that
            // file does not exist yet, so an older image is reused.
            string picPath = readPaths[0] + ".png";
            if (!File.Exists(picPath))
            {
                SViewUtility.SaveScreenShot(picPath, this);
            }

            //模型名称
            string modelName = readPaths[0].Substring(readPaths[0].LastIndexOf("\\") + 1);
            ShareModelWindow shareWindow = new ShareModelWindow();
            string onlineId = LoginUserGlobal.OnlineId;

            string absolutePath = readPaths[0];
            // The last dot-separated part of the name is compared with "svl" case-sensitively. A
            // name ending in ".SVL" does not match.
            string[] dataName = modelName.Split('.');
            string sHareFilePath = readPaths[0];
            //判断打开的模型是否为svl文件类型
            if(dataName.Last().Equals("svl"))
            {
                // Converts the .svl to .svlx using the model path as both arguments. On any result
                // other than -1 the shared path becomes the model path plus ".svlx", for example
                // "part.svl" becomes "part.svl.svlx".
                int resultStr=viewControl.SaveSVLToSVLX(readPaths[0], readPaths[0]);

                if (resultStr != -1)
                {
                    sHareFilePath = absolutePath + ".svlx";
                }
            }

            shareWindow.InitData(modelName, picPath, sHareFilePath, "", onlineId);
            shareWindow.Owner = Window.GetWindow(this);
            shareWindow.ShowDialog();
        }

        private void menu_DragEnter(object sender, DragEventArgs e)
        {

        }

        /// <summary>
        /// Enters the viewer's own full-screen mode and shows the exit button. The frame's toolbars
        /// and window style are changed only by SetFullScreen.
        /// </summary>
        private void menuFullScreen_Click(object sender, RoutedEventArgs e)
        {
            buttonNofullwindow.Visibility = Visibility.Visible; 
            viewControl.FullScreen(true);
        }

        /// <summary>
        /// Leaves the viewer's full-screen mode and also restores the frame layout through
        /// SetFullScreen(false).
        /// </summary>
        private void buttonNofullwindow_Click(object sender, RoutedEventArgs e)
        {
            viewControl.FullScreen(false);
            SetFullScreen(false);
            buttonNofullwindow.Visibility = Visibility.Hidden; 
        }

        /// <summary>
        /// Stores the flag and switches the frame chrome. Full screen unchecks explosion, hides
        /// both toolbars and the left tree, zeroes the conference member badge, removes the top
        /// margin and maximizes a borderless window. Leaving full screen restores the 25-pixel top
        /// margin, a normal bordered window and the left tree. When IsCommand is false, it also
        /// hides the main toolbar and restores the badge from MarcoProcessor.iConfMemNum.
        /// </summary>
        private void SetFullScreen(bool isFullScreen)
        {
            this.isFullScreen = isFullScreen;
            if (isFullScreen)
            {
                buttonExplosion.IsChecked = false;
                toolbarBottom.Visibility = Visibility.Hidden;
                toolbarMain.Visibility = Visibility.Hidden;
                buttonConference.SetValue(ElviLio.Frame.Conference.ConfMemNum.PromptAdorner.PromptCountProperty, 0);
                SViewLayout.Margin = new Thickness(0, 0, 0, 0);
                buttonNofullwindow.Visibility = Visibility.Visible; 
                Window.GetWindow(this).WindowStyle = System.Windows.WindowStyle.None;
                // Setting Normal before Maximized forces a real state change, so the maximize is
                // applied again after the style switch to None.
                Window.GetWindow(this).WindowState = System.Windows.WindowState.Normal;
                Window.GetWindow(this).WindowState = System.Windows.WindowState.Maximized;
                gridLeftTree.Visibility = Visibility.Hidden;
            }
            else 
            { 
                // The toolbar and badge restore is skipped entirely when IsCommand is set.
                if (!IsCommand)
                {
                    if (isOCXOpen)
                    {
                        toolbarMain.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        toolbarMain.Visibility = Visibility.Hidden;
                    }
                    buttonConference.SetValue(ElviLio.Frame.Conference.ConfMemNum.PromptAdorner.PromptCountProperty, MarcoProcessor.iConfMemNum );
                }
                SViewLayout.Margin = new Thickness(0, 25, 0, 0);
                buttonNofullwindow.Visibility = Visibility.Hidden;
                Window.GetWindow(this).WindowState = System.Windows.WindowState.Normal;
                Window.GetWindow(this).WindowStyle = System.Windows.WindowStyle.SingleBorderWindow;
                gridLeftTree.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Records a walkthrough show or close macro with the current camera, only when a top model
        /// is loaded and the meeting user manager is recording.
        /// </summary>
        public void RecordOpenWalkThrough(bool isOpen)
        {
            if (viewControl != null)
            {
                if (viewControl.GetTopModel() != null)
                {
                    //test for macro
                    if (this.GetMeetingUserManager().IsRecord())
                    {
                        SyriNex.Vector3 cameraPostion = new SyriNex.Vector3();
                        SyriNex.Vector3 cameraTarget = new SyriNex.Vector3();
                        SyriNex.Quaternion cammeraQuat = new SyriNex.Quaternion();
                        // The three objects are passed in to be filled by GetCameraStates with the
                        // position, rotation and target.
                        this.GetViewControl().GetCameraStates(cameraPostion, cammeraQuat, cameraTarget);
                        JObject cameraObj = new JObject();
                        cameraObj.Add("PosX", new JValue(cameraPostion.m_x));
                        cameraObj.Add("PosY", new JValue(cameraPostion.m_y));
                        cameraObj.Add("PosZ", new JValue(cameraPostion.m_z));
                        cameraObj.Add("RotW", new JValue(cammeraQuat.m_w));
                        cameraObj.Add("RotX", new JValue(cammeraQuat.m_x));
                        cameraObj.Add("RotY", new JValue(cammeraQuat.m_y));
                        cameraObj.Add("RotZ", new JValue(cammeraQuat.m_z));
                        // The "Zoom" entry takes the x component of the camera target vector.
                        cameraObj.Add("Zoom", new JValue(cameraTarget.m_x));

                        // The camera JSON is turned into a string and then stored under "Camera"
                        // as a string value. Readers see escaped text there, not a nested object.
                        string alter = cameraObj.ToString();

                        TeamWorkCLI.CLICWalkThoughMacro walkMacro = new TeamWorkCLI.CLICWalkThoughMacro();
                        JObject jObj = new JObject();
                        // isOpen picks both the "Show" or "Close" operator and the localized
                        // description of the macro.
                        if (isOpen)
                        {
                            jObj.Add("Operator", "Show");
                            string strValue = ControlResource.FindString("OpenWalkthrough");
                            walkMacro.SetDescription(strValue);
                        }
                        else
                        {
                            jObj.Add("Operator", "Close");
                            string strValue = ControlResource.FindString("CloseWalkthrough");
                            walkMacro.SetDescription(strValue);
                        }
                        jObj.Add("Camera", alter);//向宏里添加
                        walkMacro.SetParameters(jObj.ToString());

                        string stateMacro = walkMacro.GetCameraState();

                        this.GetMeetingUserManager().GetCTeamWorkCLIApi().GetMacroManager().Record(walkMacro);
                    }
                }
            }
        }

        /// <summary>
        /// Records a transparency macro for a model that has an SVL path. Models without one are
        /// skipped.
        /// </summary>
        public void RecordTransparent(SModel smodel)
        {
            CLICMacrosManager macroManager = this.GetMeetingUserManager().GetMacroManager();
            string sSvlPath = smodel.GetSVLPath();
            if (!string.IsNullOrEmpty(sSvlPath))
            {
                float f = smodel.GetAlpha();
                bool isTransparent = false;
                // Alpha above 0.95 counts as opaque. For example, 0.96 records "untransparent",
                // while 0.95 or lower records "transparent".
                if (f > 0.95)
                {
                    isTransparent = false;
                }
                else
                {
                    isTransparent = true;
                }
                CLICShapeMacro shapeMacro = CLICShapeMacro.CreateSetShapeTransparent(sSvlPath, isTransparent);
                string strValue = ControlResource.FindString("shapeMacroSetUnTransparent");
                if (isTransparent)
                {
                    strValue = ControlResource.FindString("shapeMacroSetTransparent");
                }
                shapeMacro.SetDescription(strValue);
                macroManager.Record(shapeMacro);
            }
        }

        /// <summary>
        /// Records a colour macro for a model with an SVL path. The colour is packed as its channel
        /// values joined by semicolons in R;G;B;A order, so channels 1, 0, 0, 1 give "1;0;0;1".
        /// </summary>
        public void RecordSetModelColor(SModel smodel, SyriNex.Color color)
        {
            CLICMacrosManager macroManager = this.GetMeetingUserManager().GetMacroManager();
            string sSvlPath = smodel.GetSVLPath();
            if (!string.IsNullOrEmpty(sSvlPath))
            {
               string sR=color.m_r.ToString();
               string sG = color.m_g.ToString();
               string sB = color.m_b.ToString();
                string sA=color.m_a.ToString();
               string sColor = sR + ";" +sG + ";"+ sB + ";" + sA;

               CLICShapeMacro shapeMacro = CLICShapeMacro.CreateSetShapeColor(sSvlPath, sColor);
               string strValue = ControlResource.FindString("shapeMacroSetModelColor");
               shapeMacro.SetDescription(strValue);

               macroManager.Record(shapeMacro);
            }
        }

        /// <summary>
        /// Records the walkthrough up direction and view angle as a "SetParameters" macro, only
        /// while recording. Both integers are stored as strings.
        /// </summary>
        public void RecordOpenWalkThroughParam(int upDirector, int fieldSize)
        {
            //test for macro
            if (this.GetMeetingUserManager().IsRecord())
            {
                JObject cameraObj = new JObject();
                cameraObj.Add("Operator", "SetParameters");

                cameraObj.Add("UpDirection", upDirector.ToString());
                cameraObj.Add("Angle", fieldSize.ToString());

                TeamWorkCLI.CLICWalkThoughMacro walkMacro = new TeamWorkCLI.CLICWalkThoughMacro();

                walkMacro.SetParameters(cameraObj.ToString());

                string strValue = ControlResource.FindString("SetWalkthroughParam");
                walkMacro.SetDescription(strValue);
                this.GetMeetingUserManager().GetCTeamWorkCLIApi().GetMacroManager().Record(walkMacro);
            }
        }

        #region 键盘快捷键的使用
        /// <summary>
        /// Sends every key press to the view control first, then handles frame shortcuts. In
        /// walkthrough camera mode, each A, W, S, D, Q or E press records a walkthrough macro with
        /// the current camera. F focuses the selection. Ctrl turns on multi and frame selection.
        /// F12 and Escape enter and leave the frame's full screen.
        /// </summary>
        public void Window_KeyDown(object sender, KeyEventArgs e)
        {
            //将Send送到底层窗口
            viewControl.SViewBaseControlKeyDown(sender, e);
            if (viewControl.GetWalkThrough() == TeamWorkCLI.CCLICameraState.E_CAMERA_WALKTHROUGH)
            {
                if (e.Key == Key.A || e.Key == Key.W || e.Key == Key.S || e.Key == Key.D || e.Key == Key.Q || e.Key == Key.E)
                {
                    RecordOpenWalkThrough(true);
                }
            }
            if (e.Key == Key.F)//模型视点切换至选中模型快捷键F
            {
                SetSelectedModelCenter();
            }
            else if (e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl)
            {
                MeasureCommandManager commandManager = viewControl.GetMeasureCommandManager();
                SMeasureCommand measureCommand = commandManager.GetCurrentCommand();
                // While a measure command is active, Ctrl leaves the selection modes and
                // IsContrlDown unchanged.
                if (measureCommand != null)
                {
                    return;
                }
                IsContrlDown = true;
                viewControl.IsMultiSelect = true;
                viewControl.IsFrameSelect = true;
            }
            else if (e.Key == Key.F12)
            {
                // F12 acts only from the bordered window style, and Escape only from the
                // borderless style. This keeps repeated presses from reapplying the same mode.
                if (Window.GetWindow(this).WindowStyle == System.Windows.WindowStyle.SingleBorderWindow)
                {
                    SetFullScreen(true);
                }
            }
            else if (e.Key == Key.Escape)
            {
                if (Window.GetWindow(this).WindowStyle == System.Windows.WindowStyle.None)
                {
                    SetFullScreen(false);
                }
            }
            else if (e.Key == Key.T)
            {
            }
        }

        /// <summary>
        /// Releasing either Ctrl key turns both selection modes off and clears IsContrlDown.
        /// </summary>
        public void Window_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl )
            {
                viewControl.IsMultiSelect = false;
                viewControl.IsFrameSelect = false;
                IsContrlDown = false;
            }
        }

        /// <summary>
        /// If the window loses focus while Ctrl is held, the key-up may go to another window, so
        /// the selection modes are turned off here. IsContrlDown itself is left set.
        /// </summary>
        public void Window_Deactivated()
        {
            if (IsContrlDown)
            {
                viewControl.IsMultiSelect = false;
                viewControl.IsFrameSelect = false;
            }
        }

        /// <summary>
        /// Opens the login dialog modally; its result is not used here.
        /// </summary>
        public void menuLogin_Click(object sender, RoutedEventArgs e)
        {
            LoginWindow mine = new LoginWindow();
            mine.ShowDialog();
        }

        //动画列表双击事件
        private void listViewAnimationTasks_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // With no item selected nothing plays; the play control is found only when it is the
            // first child of gridControl.
            AnimationTaskInfo info = listViewAnimationTasks.SelectedItem as AnimationTaskInfo;
            if (info == null)
                return;
            // The play percent is read after Play starts and sent as a meeting message, so other
            // participants can follow.
            viewControl.GetAnimationPlayerManager().Play(info.Index);
            float percent = viewControl.GetAnimationPlayerManager().GetPercent(info.Index);
            
            if (gridControl.Children[0] is AnimationControl)
            {
                AnimationControl playControl = (gridControl.Children[0] as AnimationControl);
                playControl.SetIsPlaying(true);
                playControl.SendMeetingMessage(percent);
            }
        }

        //隐藏按钮事件
        private void menuHide_Click(object sender, RoutedEventArgs e)
        {
            List<SShape> shapes = viewControl.Selector.GetShapes();
            foreach (var shape in shapes)
            {
                SetAssemblyTreeChecked(shape, false);
            }
            RefreshAssemblyTree();
            viewControl.Refresh();
        }

        //隔离按钮事件
        private void menuIsolated_Click(object sender, RoutedEventArgs e)
        {
            SModel modelTop = viewControl.GetTopModel();
            if (modelTop != null)
            {
                SetAssemblyTreeChecked(modelTop, false);

                List<SShape> shapes = viewControl.Selector.GetShapes();
                foreach (var shape in shapes)
                {
                    SetAssemblyTreeChecked(shape, true);
                }
                RefreshAssemblyTree();
                viewControl.Refresh();
            }
        }
        //全显
        public void menuAllVisible_Click(object sender, RoutedEventArgs e)
        {
            SModel modelTop = viewControl.GetTopModel();
            if (modelTop != null)
            {
                SetAssemblyTreeChecked(modelTop, true);
                RefreshAssemblyTree();
                viewControl.Refresh();
            }
        }

        /// <summary>
        /// Applies visibility depth-first: children are set before the model itself, so the whole
        /// subtree ends in the same state.
        /// </summary>
        private void SetVisible(SModel model, bool visible)
        {
            ArrayList children = model.GetChildren();
            if (children != null)
            {
                foreach (SModel item in children)
                {
                    SetVisible(item, visible);
                }
            }
            model.SetVisible(visible);
        }
        //居中按钮事件
        private void menuCenter_Click(object sender, RoutedEventArgs e)
        {
            SetSelectedModelCenter();
        }
        //设置视点到选中的模型
        public void SetSelectedModelCenter()
        {
            List<SShape> pickShapes = viewControl.Selector.GetShapes();
            if (pickShapes.Count == 1)//单选
            {
                // A single picked shape that is not an SModel is not focused.
                SModel sModel = pickShapes[0] as SModel;
                if (sModel != null)
                {
                    viewControl.FocusModel(sModel);
                }
            }
            else if (pickShapes.Count >1)//多选
            {
                viewControl.FocusModels(pickShapes);
            }
            viewControl.Refresh();
        }
        #endregion

        /// <summary>
        /// 为SView打开文件提供接口
        /// </summary>
        /// <param name="fileNames"></param>
        public void OpenModelFile(string[] fileNames)
        {
            // Closes all open files first, then sets readPaths before OpenFileCor runs, so the
            // opening code and the save and share actions see the new paths.
            CloseAll();
            readPaths = fileNames;
            OpenFileCor(fileNames);
        }

        /// <summary>
        /// 设置右键菜单的选项是否隐藏
        /// </summary>
        private void UpdateRightMenu()
        {
            // During an active measure command the whole context menu is hidden. Otherwise
            // RightMenuShowOrHideMen decides whether the first menu item and the separator after
            // it are shown. Indexing Items[0] and Items[1] requires the context menu to have at
            // least two entries.
            MeasureCommandManager commandManager = viewControl.GetMeasureCommandManager();
            SMeasureCommand measureCommand = commandManager.GetCurrentCommand();
            if (measureCommand != null)
            {
                SViewLayout.ContextMenu.Visibility = Visibility.Hidden;
            }
            else
            {
                SViewLayout.ContextMenu.Visibility = Visibility.Visible;
                if (SViewLayout.ContextMenu.Visibility == Visibility.Visible)
                {
                    //用来判断是否隐藏
                    if (!SviewFrameParameter.RightMenuShowOrHideMen)
                    {
                        if (SViewLayout.ContextMenu.Items[0] is MenuItem)
                        {
                            (SViewLayout.ContextMenu.Items[0] as MenuItem).Visibility = Visibility.Collapsed;
                        }
                        if (SViewLayout.ContextMenu.Items[1] is Separator)
                        {
                            (SViewLayout.ContextMenu.Items[1] as Separator).Visibility = Visibility.Collapsed;
                        }
                    }
                    else
                    {
                        if (SViewLayout.ContextMenu.Items[0] is MenuItem)
                        {
                            (SViewLayout.ContextMenu.Items[0] as MenuItem).Visibility = Visibility.Visible;
                        }
                        if (SViewLayout.ContextMenu.Items[1] is Separator)
                        {
                            (SViewLayout.ContextMenu.Items[1] as Separator).Visibility = Visibility.Visible;
                        }
                    }
                }
            }
        }

        private void SViewLayout_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if ((e.LeftButton == MouseButtonState.Pressed) && (e.ClickCount == 2))
            {
            }
        }
        #region 会议
        /// <summary>
        /// Meeting callback that clears the model view list before closing file index 0.
        /// </summary>
        public void CloseFileCB()
        {
            modelViewList.Clear();
            CloseFile(0);
        }
        /// <summary>
        /// 保存图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void SaveFastPic(object sender, RoutedEventArgs e)
        {
            // Delegates the quick picture save to the meeting user manager.
            meetingUserManager.SaveFastPic(sender, e);
        }
        /// <summary>
        /// 通过MD5码比较小brower文件是否一直
        /// </summary>
        /// <param name="strFileMd5">打开文件的MD5码</param>
        /// <returns>返回是否一致</returns>
        private bool CompareCorFile(string strFileMd5)
        {
            // The MD5 comparison is done entirely by the meeting user manager.
            return meetingUserManager.CompareCorFile(strFileMd5);
        }

        private void exitUserManager_Click(object sender, RoutedEventArgs e)
        {
            // The leave-meeting click is handled by the meeting user manager.
            meetingUserManager.exitUserManager_Click(sender, e);
        }
        /// <summary>
        /// 打开文件
        /// </summary>
        /// <param name="fileName">打开文件名称</param>
        /// <param name="strMD5">打开文件的MD5码</param>
        public void OpenFileCB(string fileName, string strMD5)
        {
            // Opening a file for the meeting goes through the meeting user manager with the file's
            // MD5.
            meetingUserManager.OpenFileCB(fileName, strMD5);
        }
        #endregion
    }
}
