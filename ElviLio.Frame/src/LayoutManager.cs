/*
 * Switches the visible parts of an SViewFrame window between layouts: the ribbon and its tabs,
 * four tree tabs, the main and bottom toolbars, single toolbar buttons, and the enabled state of
 * application menu items. The constructor stores the frame, and Init copies the tabs' and the
 * toolbar's current visibility into static flags that every instance shares. Each Show method for
 * a panel writes its flag first and then applies the change through the frame. ShowHostUI,
 * ShowAttendeeUI and RestoreBaseUI are whole-layout presets: they find ribbon groups and menu
 * items by name and set each button to a fixed state. Toolbars are shown in two independent ways,
 * by Visibility or by adding and removing them from SViewLayout. A call of one kind does not undo
 * the other, so the order of calls decides what appears.
 */
using M3DCLI;
using System.Windows.Controls.Ribbon;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ElviLio.Frame
{
    /// <summary>
    /// The static flags below are shared by every instance and by any code that reads them
    /// directly. Two managers over different frames would therefore overwrite each other's flags.
    /// </summary>
    public class LayoutManager
    {
        /// <summary>
        /// 显示、隐藏主菜单
        /// </summary>
        public static bool MainMenu = false;
        /// <summary>
        /// 导航树默认隐藏
        /// </summary>
        public static bool AssemblyTree = false;
        /// <summary>
        /// 节点树默认隐藏
        /// </summary>
        public static bool ModelView = false;
        /// <summary>
        /// 审查树，默认隐藏
        /// </summary>
        public static bool SwearingView = false;
        /// <summary>
        /// 分组树，默认隐藏
        /// </summary>
        public static bool GroupTree = false;
        /// <summary>
        /// 显示、隐藏工具栏
        /// </summary>
        public static bool Toolbar = false;

        public static bool TreeNodeVisible = true;

        public static bool AutoLeftToolbarWith = true;

        public static bool LeftToolVrButton = false;

        public static bool LeftToolMettingButton = false;

        public static bool RightShowAllMenu = false;

        public static bool ShowReadProgressBar = false;

        public static int LeftToolbarWith = 180;

        /// <summary>
        /// The frame whose named controls every method reads and changes; it is set once in the
        /// constructor and never replaced.
        /// </summary>
        private SViewFrame _sviewFrame;

        /// <summary>
        /// 获取是否显示主菜单状态
        /// </summary>
        public bool IsShowMainMenu()
        {
            // Returns the shared flag, which tracks the last ShowMainMenu or ShowAllMenu call.
            // Init does not refresh it from the ribbon, so it can differ from what is on screen.
            return MainMenu;
        }

        /// <summary>
        /// 获取是否显示节点树状态
        /// </summary>
        /// <returns></returns>
        public bool IsShowAssemblyTree()
        {
            // Reflects Init or the last ShowAssemblyTree call. ShowAttendeeUI hides the tree
            // through the frame without clearing this flag, so true here does not guarantee the
            // tab is visible.
            return AssemblyTree;
        }

        /// <summary>
        /// 获取是否显示导航树状态
        /// </summary>
        public bool IsShowModelView()
        {
            // Same as IsShowAssemblyTree: Init or ShowModelView set it, while ShowAttendeeUI hides
            // the model view without touching it.
            return ModelView;
        }

        /// <summary>
        /// 获取是否显示工具栏状态
        /// </summary>
        public bool IsShowToolbar()
        {
            // Also set by ShowToolbar, which changes layout membership rather than Visibility.
            // True means the toolbars were last added to SViewLayout, not that they are currently
            // Visible.
            return Toolbar;
        }

        public LayoutManager(SViewFrame sviewFrame)
        {
            _sviewFrame = sviewFrame;
            // Init runs immediately, so the static flags describe this frame's tabs and toolbar
            // before any Show call. The frame's named controls must already exist when the manager
            // is built.
            Init();
        }

        public void Init()
        {
            // Only Visibility.Visible counts as shown; Hidden and Collapsed both give false. For
            // example, a tab collapsed in markup yields AssemblyTree = false. MainMenu is not read
            // from the ribbon here and keeps its static value.
            if (_sviewFrame.tabItem1.Visibility == Visibility.Visible)
            {
                AssemblyTree = true;
            }
            else
            {
                AssemblyTree = false;
            }
            if (_sviewFrame.tabItem2.Visibility == Visibility.Visible)
            {
                ModelView = true;
            }
            else
            {
                ModelView = false;
            }
            if (_sviewFrame.tabItem3.Visibility == Visibility.Visible)
            {
                SwearingView = true;
            }
            else
            {
                SwearingView = false;
            }
            if (_sviewFrame.tabItem4.Visibility == Visibility.Visible)
            {
                GroupTree = true;
            }
            else
            {
                GroupTree = false;
            }
            // The toolbar's Visibility is read, not whether it is in SViewLayout. A toolbar
            // removed by ShowToolbar(false) but still marked Visible therefore gives true here.
            if (_sviewFrame.toolbarMain.Visibility == Visibility.Visible)
            {
                Toolbar = true;
            }
            else
            {
                Toolbar = false;
            }

        }

        public void ShowAllMenu(bool isShowAll)
        {
            // AssemblyTree and ModelView are not taken from isShowAll. They are reapplied below
            // with their current flag values, so those panels keep their last state.
            MainMenu = isShowAll;
            SwearingView = isShowAll;
            GroupTree = isShowAll;
            Toolbar = isShowAll;
            ShowMainMenu(MainMenu);
            ShowAssemblyTree(AssemblyTree);
            ShowModelView(ModelView);
            // The swearing and group trees are hidden whatever the argument, and these calls set
            // SwearingView and GroupTree back to false, replacing the values assigned above. With
            // isShowAll true, the ribbon and toolbars end shown and those two trees hidden.
            ShowSwearingView(false);
            ShowGroupTree(false);
            ShowToolbar(Toolbar);
        }

        /// <summary>
        /// 显示主菜单
        /// </summary>
        public void ShowMainMenu(bool isShowMainMenu)
        {
            // The flag is written before the ribbon changes, so IsShowMainMenu agrees with the
            // request even while the layout updates.
            MainMenu = isShowMainMenu;
            // The ribbon uses Hidden rather than Collapsed, so it keeps its layout space.
            // SViewLayout's margin is zeroed in both branches, so only the ribbon's visibility
            // depends on the argument.
            if (isShowMainMenu)
            {
                ((UIElement)_sviewFrame.Ribbon).Visibility = Visibility.Visible;

                Thickness margin = new Thickness(0, 0, 0, 0);
                _sviewFrame.SViewLayout.Margin = margin;
            }
            else
            {
                ((UIElement)_sviewFrame.Ribbon).Visibility = Visibility.Hidden;

                Thickness margin = new Thickness(0, 0, 0, 0);
                _sviewFrame.SViewLayout.Margin = margin;
            }
        }

        public void ShowAssemblyTree(bool isShowAssemblyTree)
        {
            // The flag is stored here and the frame's SetAssemblyTree does the visual change. Code
            // that calls SetAssemblyTree directly, as ShowAttendeeUI does, leaves this flag
            // unchanged.
            AssemblyTree = isShowAssemblyTree;

            _sviewFrame.SetAssemblyTree(isShowAssemblyTree);
        }

        public void ShowGroupTree(bool bShowGroupTree)
        {
            // Same pattern as ShowAssemblyTree: the flag is written first, then the frame applies
            // it; ShowModelView and ShowSwearingView below follow it too.
            GroupTree = bShowGroupTree;

            _sviewFrame.SetGroupTree(bShowGroupTree);
        }

        public void ShowModelView(bool isShowModelView)
        {
            ModelView = isShowModelView;
            _sviewFrame.SetModelView(isShowModelView);
        }

        public void ShowSwearingView(bool isShowSwearingView)
        {
            SwearingView = isShowSwearingView;
            _sviewFrame.SetSwearingView(isShowSwearingView);
        }

        /// <summary>
        /// 显示 VR
        /// </summary>
        public void ShowVRButton(bool isShowToolbar)
        {
            // Collapsed removes the button from layout, so neighbouring toolbar buttons close the
            // gap. No flag records this state, and ShowHostUI, ShowAttendeeUI and RestoreBaseUI
            // each set the VR button again.
            if (isShowToolbar)
            {
                _sviewFrame.buttonVR.Visibility = Visibility.Visible;
            }
            else
            {
                _sviewFrame.buttonVR.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 显示视频会议
        /// </summary>
        /// <param name="isShowToolbar"></param>
        public void ShowMettingButton(bool isShowToolbar)
        {
            // Works like ShowVRButton but for the conference button. ShowHostUI and ShowAttendeeUI
            // later force this button visible whatever was set here.
            if (isShowToolbar)
            {
                _sviewFrame.buttonConference.Visibility = Visibility.Visible;
            }
            else
            {
                _sviewFrame.buttonConference.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 显示底部菜单栏
        /// </summary>
        public void ShowBottomBar(bool isShowToolbar)
        {
            // Only Visibility changes. If ShowToolbar(false) or ShowBottomToolbar(false) has taken
            // toolbarBottom out of SViewLayout, setting Visible here does not put it back on
            // screen.
            if (isShowToolbar)
            {
                _sviewFrame.toolbarBottom.Visibility = Visibility.Visible;
            }
            else
            {
                _sviewFrame.toolbarBottom.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 显示Host UI
        /// </summary>
        public void ShowHostUI()
        {
            // FindName searches the ribbon's name scope and returns null when the name is absent,
            // so the open-file split item is enabled only if it exists.
            RibbonApplicationSplitMenuItem menuOpenFile = ((FrameworkElement)_sviewFrame.Ribbon).FindName("menuOpenFile") as RibbonApplicationSplitMenuItem;
            if (menuOpenFile != null)
            {
                menuOpenFile.IsEnabled = true;
            }

            RibbonTab tab;
            RibbonGroup group;
            // Every group of CommonTab is collapsed except those whose name contains
            // CloudModelLibraryGroup, leaving the cloud library groups as the tab's only visible
            // content. The same loop appears in ShowAttendeeUI and, setting Visible, in
            // RestoreBaseUI.
            tab = ((FrameworkElement)_sviewFrame.Ribbon).FindName("CommonTab") as RibbonTab;
            foreach (Object item in tab.Items)
            {
                group = item as RibbonGroup;
                if (!group.Name.Contains("CloudModelLibraryGroup"))
                {
                    group.Visibility = Visibility.Collapsed;
                }
            }
            // The meeting-details tab is collapsed and the ribbon minimized, so this layout relies
            // on the floating toolbars instead of ribbon tabs.
            tab = ((FrameworkElement)_sviewFrame.Ribbon).FindName("MeetingDetailsWindowOperation") as RibbonTab;
            tab.Visibility = Visibility.Collapsed;

            _sviewFrame.Ribbon.IsMinimized = true;

            //显示工具栏
            _sviewFrame.toolbarMain.Visibility = Visibility.Visible;
            // The explosion toggle is unchecked before its button is made visible further down, so
            // it appears unchecked in this layout.
            _sviewFrame.buttonExplosion.IsChecked = false;

            // Each line changes Visibility only when it differs, so buttons already in the target
            // state are left alone. Home, VR and full screen end collapsed; assembly view,
            // display, conference, chart and explosion end visible.
            if (_sviewFrame.buttonHome.Visibility == Visibility.Visible) _sviewFrame.buttonHome.Visibility = Visibility.Collapsed;
            if (_sviewFrame.buttonAssemblyView.Visibility == Visibility.Collapsed) _sviewFrame.buttonAssemblyView.Visibility = Visibility.Visible;
            if (_sviewFrame.buttonDisplay.Visibility == Visibility.Collapsed) _sviewFrame.buttonDisplay.Visibility = Visibility.Visible;
            if (_sviewFrame.buttonConference.Visibility == Visibility.Collapsed) _sviewFrame.buttonConference.Visibility = Visibility.Visible;
            if (_sviewFrame.buttonChart.Visibility == Visibility.Collapsed) _sviewFrame.buttonChart.Visibility = Visibility.Visible;
            if (_sviewFrame.buttonVR.Visibility == Visibility.Visible) _sviewFrame.buttonVR.Visibility = Visibility.Collapsed;
            if (_sviewFrame.buttonFullScreen.Visibility == Visibility.Visible) _sviewFrame.buttonFullScreen.Visibility = Visibility.Collapsed;
            if (_sviewFrame.buttonExplosion.Visibility == Visibility.Collapsed) _sviewFrame.buttonExplosion.Visibility = Visibility.Visible;

            // The bottom toolbar is forced Visible along with note, clip plane, explosive,
            // measure, animation, walkthrough, home, save picture and clear. All-model colour and
            // screenshot are collapsed just below.
            if (_sviewFrame.toolbarBottom.Visibility == Visibility.Collapsed) _sviewFrame.toolbarBottom.Visibility = Visibility.Visible;
            if (_sviewFrame.toolbarBottom.buttonNote.Visibility == Visibility.Collapsed) _sviewFrame.toolbarBottom.buttonNote.Visibility = Visibility.Visible;
            if (_sviewFrame.toolbarBottom.buttomClipPlane.Visibility == Visibility.Collapsed) _sviewFrame.toolbarBottom.buttomClipPlane.Visibility = Visibility.Visible;
            if (_sviewFrame.toolbarBottom.buttonExplosive.Visibility == Visibility.Collapsed) _sviewFrame.toolbarBottom.buttonExplosive.Visibility = Visibility.Visible;
            if (_sviewFrame.toolbarBottom.buttonMeasure.Visibility == Visibility.Collapsed) _sviewFrame.toolbarBottom.buttonMeasure.Visibility = Visibility.Visible;
            if (_sviewFrame.toolbarBottom.buttonAnimation.Visibility == Visibility.Collapsed) _sviewFrame.toolbarBottom.buttonAnimation.Visibility = Visibility.Visible;
            if (_sviewFrame.toolbarBottom.buttonWalkthrough.Visibility == Visibility.Collapsed) _sviewFrame.toolbarBottom.buttonWalkthrough.Visibility = Visibility.Visible;
            if (_sviewFrame.toolbarBottom.buttonHome.Visibility == Visibility.Collapsed) _sviewFrame.toolbarBottom.buttonHome.Visibility = Visibility.Visible;
            if (_sviewFrame.toolbarBottom.buttonSavePic.Visibility == Visibility.Collapsed) _sviewFrame.toolbarBottom.buttonSavePic.Visibility = Visibility.Visible;
            if (_sviewFrame.toolbarBottom.buttonClear.Visibility == Visibility.Collapsed) _sviewFrame.toolbarBottom.buttonClear.Visibility = Visibility.Visible;

            if (_sviewFrame.toolbarBottom.buttonAllModelColor.Visibility == Visibility.Visible) _sviewFrame.toolbarBottom.buttonAllModelColor.Visibility = Visibility.Collapsed;
            if (_sviewFrame.toolbarBottom.buttonScreenshot.Visibility == Visibility.Visible) _sviewFrame.toolbarBottom.buttonScreenshot.Visibility = Visibility.Collapsed;
            // The apply-permission button is collapsed here, whereas ShowAttendeeUI makes it
            // visible.
            if (_sviewFrame.buttonApplyPermission.Visibility == Visibility.Visible) _sviewFrame.buttonApplyPermission.Visibility = Visibility.Collapsed;

            #region 特殊处理 ，手动排序会议按钮、剖切按钮，以达到隐藏部分工具按钮的时候 保持按钮美观的效果
            // Removing before inserting is needed because a WPF panel will not accept an element
            // that is already its child. The result puts conference at index 0 and chart at index
            // 1 of toolbarMain, ahead of the other buttons, whatever their earlier positions.
            _sviewFrame.toolbarMain.Children.Remove(_sviewFrame.buttonConference);
            _sviewFrame.toolbarMain.Children.Insert(0, _sviewFrame.buttonConference);
            _sviewFrame.toolbarMain.Children.Remove(_sviewFrame.buttonChart);
            _sviewFrame.toolbarMain.Children.Insert(1, _sviewFrame.buttonChart);

            // The top model is read once and is used only to decide whether the save items may be
            // enabled.
            M3DCLI.SModel model = _sviewFrame.viewControl.GetTopModel();

            //设定权限
            RibbonApplicationMenuItem menuItem;
            // Menu items are looked up on the plugin ribbon menu, not on the frame's ribbon, and a
            // name that is not found is skipped.
            menuItem = ((FrameworkElement)ElviLio.PluginBase.PluginToolBar.MainRibbonMenu).FindName("menu_Open") as RibbonApplicationMenuItem;
            if (menuItem != null) menuItem.IsEnabled = true;

            menuItem = ((FrameworkElement)ElviLio.PluginBase.PluginToolBar.MainRibbonMenu).FindName("menu_Sample") as RibbonApplicationMenuItem;
            if (menuItem != null) menuItem.IsEnabled = true;

            menuItem = ((FrameworkElement)ElviLio.PluginBase.PluginToolBar.MainRibbonMenu).FindName("menu_OpenAssembly") as RibbonApplicationMenuItem;
            // Open-assembly stays disabled in this layout even though open and sample are enabled.
            if (menuItem != null) menuItem.IsEnabled = false;

            menuItem = ((FrameworkElement)ElviLio.PluginBase.PluginToolBar.MainRibbonMenu).FindName("menu_Save") as RibbonApplicationMenuItem;
            // When no model is open, save and save-as are not disabled; they keep whatever enabled
            // state they already had, for example false after ShowAttendeeUI.
            if (menuItem != null && model != null) menuItem.IsEnabled = true; // 目前保存是保存顶层模型，所以必须有模型打开才有权限保存。

            menuItem = ((FrameworkElement)ElviLio.PluginBase.PluginToolBar.MainRibbonMenu).FindName("menu_SaveAs") as RibbonApplicationMenuItem;
            if (menuItem != null && model != null) menuItem.IsEnabled = true; // 必须有模型打开才有权限另存。

            menuItem = ((FrameworkElement)ElviLio.PluginBase.PluginToolBar.MainRibbonMenu).FindName("menu_ScreenShot") as RibbonApplicationMenuItem;
            if (menuItem != null) menuItem.IsEnabled = true;

            menuItem = ((FrameworkElement)ElviLio.PluginBase.PluginToolBar.MainRibbonMenu).FindName("menu_Options") as RibbonApplicationMenuItem;
            if (menuItem != null) menuItem.IsEnabled = true;

            #endregion
        }

        /// <summary>
        /// 显示host的属性方法（检阅）
        /// </summary>
        public void ShowHostAttendeeUI()
        {
            // ShowAttendeeUI runs first and makes apply-permission visible; the next line hides it
            // again. The result is the attendee layout minus that button.
            ShowAttendeeUI();
            if (_sviewFrame.buttonApplyPermission.Visibility == Visibility.Visible) _sviewFrame.buttonApplyPermission.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 恢复插件编辑属性
        /// </summary>
        public void ShowAttendeeUI()
        {
            // This opening mirrors ShowHostUI's, except that the open-file item is disabled; the
            // non-cloud groups of CommonTab are collapsed, the meeting tab collapsed and the
            // ribbon minimized.
            RibbonApplicationSplitMenuItem menuOpenFile = ((FrameworkElement)_sviewFrame.Ribbon).FindName("menuOpenFile") as RibbonApplicationSplitMenuItem;
            if (menuOpenFile != null)
            {
                menuOpenFile.IsEnabled = false;
            }

            RibbonTab tab;
            RibbonGroup group;
            tab = ((FrameworkElement)_sviewFrame.Ribbon).FindName("CommonTab") as RibbonTab;
            foreach (Object item in tab.Items)
            {
                group = item as RibbonGroup;
                if (!group.Name.Contains("CloudModelLibraryGroup"))
                {
                    group.Visibility = Visibility.Collapsed;
                }
            }
            tab = ((FrameworkElement)_sviewFrame.Ribbon).FindName("MeetingDetailsWindowOperation") as RibbonTab;
            tab.Visibility = Visibility.Collapsed;

            _sviewFrame.Ribbon.IsMinimized = true;

            //显示工具栏
            _sviewFrame.toolbarMain.Visibility = Visibility.Visible;
            if (_sviewFrame.toolbarMain.Visibility == Visibility.Hidden || _sviewFrame.toolbarMain.Visibility == Visibility.Collapsed) _sviewFrame.toolbarMain.Visibility = Visibility.Visible;

            // Of these main-toolbar buttons, only conference, chart and apply-permission end
            // visible; home, assembly view, display, VR, full screen and explosion end collapsed.
            if (_sviewFrame.buttonHome.Visibility == Visibility.Visible) _sviewFrame.buttonHome.Visibility = Visibility.Collapsed;
            if (_sviewFrame.buttonAssemblyView.Visibility == Visibility.Visible) _sviewFrame.buttonAssemblyView.Visibility = Visibility.Collapsed;
            if (_sviewFrame.buttonDisplay.Visibility == Visibility.Visible) _sviewFrame.buttonDisplay.Visibility = Visibility.Collapsed;
            if (_sviewFrame.buttonConference.Visibility == Visibility.Collapsed) _sviewFrame.buttonConference.Visibility = Visibility.Visible;
            if (_sviewFrame.buttonChart.Visibility == Visibility.Collapsed) _sviewFrame.buttonChart.Visibility = Visibility.Visible;
            if (_sviewFrame.buttonApplyPermission.Visibility == Visibility.Collapsed) _sviewFrame.buttonApplyPermission.Visibility = Visibility.Visible;
            if (_sviewFrame.buttonVR.Visibility == Visibility.Visible) _sviewFrame.buttonVR.Visibility = Visibility.Collapsed;
            if (_sviewFrame.buttonFullScreen.Visibility == Visibility.Visible) _sviewFrame.buttonFullScreen.Visibility = Visibility.Collapsed;
            if (_sviewFrame.buttonExplosion.Visibility == Visibility.Visible) _sviewFrame.buttonExplosion.Visibility = Visibility.Collapsed;

            // Any command still in progress is ended before the bottom toolbar and its tools are
            // hidden.
            if (_sviewFrame.IsCommand)
            {
                _sviewFrame.QuitCommand();
            }

            //隐藏底部工具栏
            if (_sviewFrame.toolbarBottom.Visibility == Visibility.Visible) _sviewFrame.toolbarBottom.Visibility = Visibility.Collapsed;
            // Children of gridBottomCallout are removed and the walkthrough toggle unchecked along
            // with hiding the bottom bar.
            if (_sviewFrame.gridBottomCallout.Children.Count > 0) _sviewFrame.gridBottomCallout.Children.Clear();
            if (_sviewFrame.toolbarBottom.buttonWalkthrough.IsChecked == true) _sviewFrame.toolbarBottom.buttonWalkthrough.IsChecked = false;

            // The trees are hidden through the frame directly, so the static AssemblyTree,
            // ModelView and GroupTree flags keep their previous values. The swearing view is not
            // changed here.
            _sviewFrame.SetAssemblyTree(false);
            _sviewFrame.SetModelView(false);
            _sviewFrame.SetGroupTree(false);

            RibbonApplicationMenuItem menuItem;
            // All seven plugin menu items are disabled, without the model check that the host and
            // base layouts use for save and save-as.
            menuItem = ((FrameworkElement)ElviLio.PluginBase.PluginToolBar.MainRibbonMenu).FindName("menu_Open") as RibbonApplicationMenuItem;
            if (menuItem != null) menuItem.IsEnabled = false;

            menuItem = ((FrameworkElement)ElviLio.PluginBase.PluginToolBar.MainRibbonMenu).FindName("menu_Sample") as RibbonApplicationMenuItem;
            if (menuItem != null) menuItem.IsEnabled = false;

            menuItem = ((FrameworkElement)ElviLio.PluginBase.PluginToolBar.MainRibbonMenu).FindName("menu_OpenAssembly") as RibbonApplicationMenuItem;
            if (menuItem != null) menuItem.IsEnabled = false;

            menuItem = ((FrameworkElement)ElviLio.PluginBase.PluginToolBar.MainRibbonMenu).FindName("menu_Save") as RibbonApplicationMenuItem;
            if (menuItem != null) menuItem.IsEnabled = false;

            menuItem = ((FrameworkElement)ElviLio.PluginBase.PluginToolBar.MainRibbonMenu).FindName("menu_SaveAs") as RibbonApplicationMenuItem;
            if (menuItem != null) menuItem.IsEnabled = false;

            menuItem = ((FrameworkElement)ElviLio.PluginBase.PluginToolBar.MainRibbonMenu).FindName("menu_ScreenShot") as RibbonApplicationMenuItem;
            if (menuItem != null) menuItem.IsEnabled = false;

            menuItem = ((FrameworkElement)ElviLio.PluginBase.PluginToolBar.MainRibbonMenu).FindName("menu_Options") as RibbonApplicationMenuItem;
            if (menuItem != null) menuItem.IsEnabled = false;
            // DeleteControl is the last step, called after the layout and menus have been
            // switched.
            _sviewFrame.DeleteControl();
        }

        public void RestoreBaseUI()
        {
            // Returns to the ribbon-driven layout, starting with the open-file item enabled again.
            // Among the main-toolbar buttons listed below, chart is the only one collapsed.
            RibbonApplicationSplitMenuItem menuOpenFile = ((FrameworkElement)_sviewFrame.Ribbon).FindName("menuOpenFile") as RibbonApplicationSplitMenuItem;
            if (menuOpenFile != null)
            {
                menuOpenFile.IsEnabled = true;
            }

            if (_sviewFrame.buttonHome.Visibility == Visibility.Collapsed) _sviewFrame.buttonHome.Visibility = Visibility.Visible;
            if (_sviewFrame.buttonAssemblyView.Visibility == Visibility.Collapsed) _sviewFrame.buttonAssemblyView.Visibility = Visibility.Visible;
            if (_sviewFrame.buttonDisplay.Visibility == Visibility.Collapsed) _sviewFrame.buttonDisplay.Visibility = Visibility.Visible;
            if (_sviewFrame.buttonConference.Visibility == Visibility.Collapsed) _sviewFrame.buttonConference.Visibility = Visibility.Visible;
            if (_sviewFrame.buttonChart.Visibility == Visibility.Visible) _sviewFrame.buttonChart.Visibility = Visibility.Collapsed;
            if (_sviewFrame.buttonApplyPermission.Visibility == Visibility.Collapsed) _sviewFrame.buttonApplyPermission.Visibility = Visibility.Visible;
            if (_sviewFrame.buttonVR.Visibility == Visibility.Collapsed) _sviewFrame.buttonVR.Visibility = Visibility.Visible;
            if (_sviewFrame.buttonFullScreen.Visibility == Visibility.Collapsed) _sviewFrame.buttonFullScreen.Visibility = Visibility.Visible;
            if (_sviewFrame.buttonExplosion.Visibility == Visibility.Collapsed) _sviewFrame.buttonExplosion.Visibility = Visibility.Visible;

            // toolbarBottom is collapsed unconditionally while its buttons are still reset. The
            // next time it is shown it already has the base button set: home, save view and save
            // picture hidden, the rest visible.
            _sviewFrame.toolbarBottom.Visibility = Visibility.Collapsed;
            if (_sviewFrame.toolbarBottom.buttonNote.Visibility == Visibility.Collapsed) _sviewFrame.toolbarBottom.buttonNote.Visibility = Visibility.Visible;
            if (_sviewFrame.toolbarBottom.buttomClipPlane.Visibility == Visibility.Collapsed) _sviewFrame.toolbarBottom.buttomClipPlane.Visibility = Visibility.Visible;
            if (_sviewFrame.toolbarBottom.buttonExplosive.Visibility == Visibility.Collapsed) _sviewFrame.toolbarBottom.buttonExplosive.Visibility = Visibility.Visible;
            if (_sviewFrame.toolbarBottom.buttonMeasure.Visibility == Visibility.Collapsed) _sviewFrame.toolbarBottom.buttonMeasure.Visibility = Visibility.Visible;
            if (_sviewFrame.toolbarBottom.buttonAnimation.Visibility == Visibility.Collapsed) _sviewFrame.toolbarBottom.buttonAnimation.Visibility = Visibility.Visible;
            if (_sviewFrame.toolbarBottom.buttonAllModelColor.Visibility == Visibility.Collapsed) _sviewFrame.toolbarBottom.buttonAllModelColor.Visibility = Visibility.Visible;
            if (_sviewFrame.toolbarBottom.buttonScreenshot.Visibility == Visibility.Collapsed) _sviewFrame.toolbarBottom.buttonScreenshot.Visibility = Visibility.Visible;
            if (_sviewFrame.toolbarBottom.buttonWalkthrough.Visibility == Visibility.Collapsed) _sviewFrame.toolbarBottom.buttonWalkthrough.Visibility = Visibility.Visible;
            if (_sviewFrame.toolbarBottom.buttonHome.Visibility == Visibility.Visible) _sviewFrame.toolbarBottom.buttonHome.Visibility = Visibility.Collapsed;
            if (_sviewFrame.toolbarBottom.buttonSaveView.Visibility == Visibility.Visible) _sviewFrame.toolbarBottom.buttonSaveView.Visibility = Visibility.Collapsed;
            if (_sviewFrame.toolbarBottom.buttonSavePic.Visibility == Visibility.Visible) _sviewFrame.toolbarBottom.buttonSavePic.Visibility = Visibility.Collapsed;
            if (_sviewFrame.toolbarBottom.buttonClear.Visibility == Visibility.Collapsed) _sviewFrame.toolbarBottom.buttonClear.Visibility = Visibility.Visible;
            if (_sviewFrame.toolbarBottom.buttonWalkthrough.IsChecked == true) _sviewFrame.toolbarBottom.buttonWalkthrough.IsChecked = false;

            if (_sviewFrame.gridBottomCallout.Children.Count > 0) _sviewFrame.gridBottomCallout.Children.Clear();

            // The ribbon is made visible here and again after toolbarMain is collapsed, so it ends
            // visible whether it was Collapsed or Hidden before.
            if (((UIElement)_sviewFrame.Ribbon).Visibility == Visibility.Collapsed)//在会议中
            {
                ((UIElement)_sviewFrame.Ribbon).Visibility = Visibility.Visible;
            }
            _sviewFrame.toolbarMain.Visibility = Visibility.Collapsed;

            //显示Ribbon界面
            ((UIElement)_sviewFrame.Ribbon).Visibility = Visibility.Visible;

            //显示操作模型界面
            RibbonTab tab;
            RibbonGroup group;
            tab = ((FrameworkElement)_sviewFrame.Ribbon).FindName("CommonTab") as RibbonTab;
            // Unlike the host and attendee layouts, this loop makes every non-cloud group of
            // CommonTab visible. Cloud library groups are not changed by any of the three loops.
            foreach (Object item in tab.Items)
            {
                group = item as RibbonGroup;
                if (!group.Name.Contains("CloudModelLibraryGroup"))
                {
                    group.Visibility = Visibility.Visible;
                }
            }
            //显示MeetingDetailsWindowOperation的分组面板
            tab = ((FrameworkElement)_sviewFrame.Ribbon).FindName("MeetingDetailsWindowOperation") as RibbonTab;
            tab.Visibility = Visibility.Visible;

            // The ribbon is expanded, and the SelectedIndex assignment through the Selector base
            // class then selects its first tab.
            _sviewFrame.Ribbon.IsMinimized = false;

            ((Selector)_sviewFrame.Ribbon).SelectedIndex = 0;

            M3DCLI.SModel model = _sviewFrame.viewControl.GetTopModel();

            RibbonApplicationMenuItem menuItem;
            menuItem = ((FrameworkElement)ElviLio.PluginBase.PluginToolBar.MainRibbonMenu).FindName("menu_Open") as RibbonApplicationMenuItem;
            if (menuItem != null) menuItem.IsEnabled = true;

            menuItem = ((FrameworkElement)ElviLio.PluginBase.PluginToolBar.MainRibbonMenu).FindName("menu_Sample") as RibbonApplicationMenuItem;
            if (menuItem != null) menuItem.IsEnabled = true;

            menuItem = ((FrameworkElement)ElviLio.PluginBase.PluginToolBar.MainRibbonMenu).FindName("menu_OpenAssembly") as RibbonApplicationMenuItem;
            if (menuItem != null) menuItem.IsEnabled = true;

            menuItem = ((FrameworkElement)ElviLio.PluginBase.PluginToolBar.MainRibbonMenu).FindName("menu_Save") as RibbonApplicationMenuItem;
            // Same model check as in ShowHostUI: without an open top model, the save items are
            // left as they were.
            if (menuItem != null && model != null) menuItem.IsEnabled = true; // 目前保存是保存顶层模型，所以必须有模型打开才有权限保存。

            menuItem = ((FrameworkElement)ElviLio.PluginBase.PluginToolBar.MainRibbonMenu).FindName("menu_SaveAs") as RibbonApplicationMenuItem;
            if (menuItem != null && model != null) menuItem.IsEnabled = true; // 必须有模型打开才有权限另存。

            menuItem = ((FrameworkElement)ElviLio.PluginBase.PluginToolBar.MainRibbonMenu).FindName("menu_ScreenShot") as RibbonApplicationMenuItem;
            if (menuItem != null) menuItem.IsEnabled = true;

            menuItem = ((FrameworkElement)ElviLio.PluginBase.PluginToolBar.MainRibbonMenu).FindName("menu_Options") as RibbonApplicationMenuItem;
            if (menuItem != null) menuItem.IsEnabled = true;
        }

        /// <summary>
        /// 对右侧(策划，设计，审查)按钮显示进行控制
        /// </summary>
        /// <param name="isShowToolbar">是否显示</param>
        public void SetRightShowAllMenu(bool isShowToolbar)
        {
            // Writes only to the frame's parameter object; the static RightShowAllMenu field is
            // not changed by this call.
            _sviewFrame.SviewFrameParameter.RightMenuShowOrHideMen = isShowToolbar;
        }

        public void SetShowRaadProgressBar(bool isShow)
        {
            // Writes only to the frame's parameter object; the static ShowReadProgressBar field is
            // not changed by this call.
            _sviewFrame.SviewFrameParameter.AllowShowReadProgerss = isShow;
        }

        /// <summary>
        /// 显示工具栏
        /// </summary>
        public void ShowToolbar(bool isShowToolbar)
        {
            // Shows or hides both toolbars by changing their membership in SViewLayout rather than
            // their Visibility. The Contains checks keep an element from being added twice, which
            // WPF rejects.
            Toolbar = isShowToolbar;
            if (isShowToolbar)
            {
                if (!_sviewFrame.SViewLayout.Children.Contains(_sviewFrame.toolbarMain))
                {
                    _sviewFrame.SViewLayout.Children.Add(_sviewFrame.toolbarMain);
                }
                if (!_sviewFrame.SViewLayout.Children.Contains(_sviewFrame.toolbarBottom))
                {
                    _sviewFrame.SViewLayout.Children.Add(_sviewFrame.toolbarBottom);
                }

                // The callout and control grids follow the toolbars, switching between Visible and
                // Hidden. Hidden keeps their layout space reserved.
                _sviewFrame.gridCallout.Visibility = Visibility.Visible;
                _sviewFrame.gridControl.Visibility = Visibility.Visible;
            }
            else
            {
                if (_sviewFrame.SViewLayout.Children.Contains(_sviewFrame.toolbarMain))
                {
                    _sviewFrame.SViewLayout.Children.Remove(_sviewFrame.toolbarMain);
                }
                if (_sviewFrame.SViewLayout.Children.Contains(_sviewFrame.toolbarBottom))
                {
                    _sviewFrame.SViewLayout.Children.Remove(_sviewFrame.toolbarBottom);
                }
                _sviewFrame.gridCallout.Visibility = Visibility.Hidden;
                _sviewFrame.gridControl.Visibility = Visibility.Hidden;
            }
        }

        public void ShowBottomToolbar(bool isShowBottomToolbar)
        {
            // Unlike ShowToolbar, this also sets toolbarBottom's Visibility, which matters because
            // ShowAttendeeUI and RestoreBaseUI collapse it while it stays in the layout.
            // gridCallout and toolbarMain are left alone, and no flag is updated.
            if (isShowBottomToolbar)
            {
                if (!_sviewFrame.SViewLayout.Children.Contains(_sviewFrame.toolbarBottom))
                {
                    _sviewFrame.SViewLayout.Children.Add(_sviewFrame.toolbarBottom);
                }
                _sviewFrame.toolbarBottom.Visibility = Visibility.Visible;
                _sviewFrame.gridControl.Visibility = Visibility.Visible;
            }
            else
            {
                if (_sviewFrame.SViewLayout.Children.Contains(_sviewFrame.toolbarBottom))
                {
                    _sviewFrame.SViewLayout.Children.Remove(_sviewFrame.toolbarBottom);
                }
                _sviewFrame.toolbarBottom.Visibility = Visibility.Hidden;
                _sviewFrame.gridControl.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// 显示会议模式
        /// </summary>
        /// <param name="isShow">true:show froze buttons  false:hide others</param>
        public void ShowMeetingMode(bool isShow)
        {
            // Walks the direct children of toolbarMain in their current order, including the
            // conference and chart buttons that ShowHostUI moves to the front.
            UIElementCollection elements = _sviewFrame?.toolbarMain.Children;

            foreach (Object element in elements)
            {
                ButtonBase button = null;
                // ToggleButton and Button both derive from ButtonBase, so one variable holds
                // either. Other children, including other ButtonBase kinds such as RepeatButton,
                // are left unchanged.
                if (element is ToggleButton)
                {
                    button = (ToggleButton)element;
                }
                else if (element is Button)
                {
                    button = (Button)element;
                }

                if (button != null)
                {
                    // buttonAssemblyView is skipped, so it keeps its visibility in both modes;
                    // every other Button or ToggleButton is set Visible for true and Collapsed for
                    // false. For example, ShowMeetingMode(false) leaves the assembly view button
                    // as the only such button that may still show.
                    if (button.Name.Equals("buttonAssemblyView"))
                    {
                        continue;
                    }

                    if (isShow)
                    {
                        button.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        button.Visibility = Visibility.Collapsed;
                    }
                }
            }
        }
    }
}
