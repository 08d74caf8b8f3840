/*
 * Drives section cutting of the 3D view along X, Y and Z, with one plane per axis. Each axis keeps
 * three values: an on/off factor (xType and the like, 0 or 1), a flip sign (clipX and the like, 1
 * or -1) and a stored slider position. UI handlers update these fields and then call
 * SetMultiClipPlane. That method passes the signed directions, the positions times 10 and three
 * display flags to the view control, refreshes the view and records a section macro when the
 * meeting manager is recording. ReceiveMacroCB applies a played-back section macro straight to the
 * view, and UseSelected restricts clipping to chosen models through a leaf-only recursive walk.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using M3DCLI;
using ElviLio.Base.Utils;
using ElviLio.Frame.Conference;
using System.Windows.Controls.Ribbon;
using System.Collections;
using TeamWorkCLI;
using ElviLio.PluginBase;

namespace ElviLio.Frame
{
    /// <summary>
    /// ClipPlaneControl.xaml 的交互逻辑
    /// </summary>
    public partial class ClipPlaneControl : UserControl
    {

        private double sliderValue = 0; //当前slider的值
        private int clip = 1;
        /// <summary>
        /// Stored X slider position; SetMultiClipPlane and SetRecord multiply it by 10, so the
        /// default 5 reaches the view as 50.
        /// </summary>
        private double XDirectionSliderValue = 5;  //X区裁剪XSlider的值
        private double YDirectionSliderValue = 5;  //y区裁剪YSlider的值
        private double ZDirectionSliderValue = 5;  //Z区裁剪ZSlider的值
        private Base.SViewParameters parameters;
        /// <summary>
        /// 0 switches the X plane off and 1 switches it on; it is multiplied by clipX, so an off
        /// plane always sends direction 0 whatever its sign.
        /// </summary>
        private int xType = 0; //X区裁剪方向
        private int yTYpe = 0;
        private int zType = 0;
        /// <summary>
        /// Changed only while the X radio button is checked, so an active flipped plane gives clipX
        /// * xType = -1 * 1 = -1.
        /// </summary>
        private int clipX = 1; //X区裁剪状态   1未反向 -1 反向
        private int clipY = 1;
        private int clipZ = 1;
        /// <summary>
        /// The three display flags are passed to the view in this field order: cut, capping, rest.
        /// </summary>
        private bool isShowCutPlane = true;
        private bool isShowCappingPlane = true;
        private bool isShowRestPlane = false;
        private SViewFrame mainwin;
        private bool isUseSelected = false; // 只影响所选的模型
        /// <summary>
        /// Holds SModel instances; UseSelected adds to it without duplicates, and it is emptied by
        /// the clear button or by UseSelected(false).
        /// </summary>
        private ArrayList selectedModelList = new ArrayList();   //选中的对象
        /// <summary>
        /// Copy of RemoveSize taken at construction, before ShowDefaultClip or macro playback set
        /// the live value to 0.
        /// </summary>
        private int removeSize = 0;
        // 裁剪面的索引
        private int indexComboBox;


        /// <summary>
        /// Keeps the frame's parameters object itself, so later ShowSection writes act on the
        /// view's parameters; with a null frame it returns before InitializeComponent.
        /// </summary>
        public ClipPlaneControl(SViewFrame sViewFrame)
        {
            mainwin = sViewFrame;
            if (mainwin == null)
            {
                return;
            }
            parameters = mainwin.viewControl.GetParameters();
            removeSize = parameters.RemoveSize;
            InitializeComponent();
        }

        //UserControl初始化
        void UserControl_Initialized(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 默认面剖
        /// </summary>
        public void ShowDefaultClip()
        {
            UIHelper.DoEvents();
            // The live RemoveSize is zeroed on every call, even when the clip state is already set
            // up.
            mainwin.viewControl.GetParameters().RemoveSize = 0;
            // Only the first call, before anything is selected, seeds state: Z on at position 5,
            // giving SetMultiClipPlane(0, 0, 1, 50, 50, 50, true, true, false) with untouched
            // defaults.
            if (comboBoxClipPlane.SelectedIndex == -1)
            {
                // Selecting index 0 raises the selection handler for the Z page before the radio
                // button and zType are set here, so the explicit SetMultiClipPlane below is what
                // applies the default plane.
                comboBoxClipPlane.SelectedIndex = 0;
                ZDirectionRadioButton.IsChecked = true;
                zType = 1;
                // Setting a slider raises its ValueChanged handler; Z is already enabled at this
                // point, so a changed Z value can cause one extra apply before the final call.
                ZDirectionSliderClipPlanee.Value = ZDirectionSliderValue;
                XDirectionSliderClipPlanee.Value = XDirectionSliderValue;
                YDirectionSliderClipPlanee.Value = YDirectionSliderValue;

                SetMultiClipPlane();
            }
        }

        /// <summary>
        /// 面剖功能初始化
        /// </summary>
        public void ShowClip()
        {
            UIHelper.DoEvents();
            // Unlike ShowDefaultClip, this sets zType only, without checking the radio button or
            // sending the plane to the view; it refreshes and records the current fields.
            if (comboBoxClipPlane.SelectedIndex == -1)
            {
                // 默认为Z
                comboBoxClipPlane.SelectedIndex = 0;
                zType = 1;
                mainwin.viewControl.Refresh();
                SetRecord();
            }
        }

        /// <summary>
        /// 设置裁剪面的值
        /// </summary>
        public void SetClipData()
        {
            // Same seeding as ShowDefaultClip, but without touching RemoveSize and without an
            // explicit apply; the view changes only through slider handlers for enabled axes.
            if (comboBoxClipPlane.SelectedIndex == -1)
            {
                comboBoxClipPlane.SelectedIndex = 0;
                ZDirectionRadioButton.IsChecked = true;
                zType = 1;
                ZDirectionSliderClipPlanee.Value = ZDirectionSliderValue;
                XDirectionSliderClipPlanee.Value = XDirectionSliderValue;
                YDirectionSliderClipPlanee.Value = YDirectionSliderValue;
            }
        }

        //裁剪面类型选择
        private void comboBoxClipPlane_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            indexComboBox = comboBoxClipPlane.SelectedIndex;
            switch (comboBoxClipPlane.SelectedIndex)
            {
                case 0:

                    // Each page restores its slider from the stored value and sets the flip toggle
                    // from the stored sign (checked means -1). It reapplies only when that axis is
                    // enabled.
                    ZDirectionSliderClipPlanee.Value = ZDirectionSliderValue;
                    if (clipZ == 1)
                    {
                        ZDirectionButtonIsShowClipPlane.IsChecked = false;
                    }
                    else
                    {
                        ZDirectionButtonIsShowClipPlane.IsChecked = true;
                    }

                    if (ZDirectionRadioButton.IsChecked == true)
                    {
                        SetMultiClipPlane();
                    }
                    break;
                case 1:
                    XDirectionSliderClipPlanee.Value = XDirectionSliderValue;
                    if (clipX == 1)
                    {
                        XDirectionButtonIsShowClipPlane.IsChecked = false;
                    }
                    else
                    {
                        XDirectionButtonIsShowClipPlane.IsChecked = true;
                    }

                    if (XDirectionRadioButton.IsChecked == true)
                    {
                        SetMultiClipPlane();
                    }
                    break;
                case 2:
                    YDirectionSliderClipPlanee.Value = YDirectionSliderValue;
                    if (clipY == 1)
                    {
                        YDirectionButtonIsShowClipPlane.IsChecked = false;
                    }
                    else
                    {
                        YDirectionButtonIsShowClipPlane.IsChecked = true;
                    }

                    if (YDirectionRadioButton.IsChecked == true)
                    {
                        SetMultiClipPlane();
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 面剖三方向的方向信息
        /// </summary>
        public class CliPlaneDirection
        {
            /// <summary>
            /// Plain holder with one int per axis and no behaviour.
            /// </summary>
            public int X { get; set; }
            public int Y { get; set; }
            public int Z { get; set; }
        }

        /// <summary>
        /// 面剖三方向的大小信息
        /// </summary>
        public class CliPlanePercentage
        {
            /// <summary>
            /// Plain holder with one float per axis and no behaviour.
            /// </summary>
            public float X { get; set; }
            public float Y { get; set; }
            public float Z { get; set; }
        }
        
        //裁剪面值改变 通知slider值改变
        private void sliderClipPlanee_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }

        /// <summary>
        /// 面剖方法-三个面型
        /// </summary>
        private void SetMultiClipPlane()
        {
            // Example: X enabled and flipped with slider 3.5, Y off, Z enabled with slider 5 gives
            // directions (-1, 0, 1) and positions (35f, 50f, 50f).
            mainwin.viewControl.SetMultiClipPlane(clipX * xType, clipY * yTYpe, clipZ * zType, (float)XDirectionSliderValue * 10, (float)YDirectionSliderValue * 10, (float)ZDirectionSliderValue * 10, isShowCutPlane, isShowCappingPlane, isShowRestPlane);
            mainwin.viewControl.Refresh();
            // Recording after the refresh means each recorded step matches what was just applied;
            // SetRecord does nothing when not recording.
            SetRecord();
        }

        /// <summary>
        /// 面剖功能录制
        /// </summary>
        private void SetRecord()
        {
            if (mainwin.GetMeetingUserManager().IsRecord())
            {
                CLICMacrosManager mManager = mainwin.GetMeetingUserManager().GetMacroManager();
                // A new macro object is built on every call, so each UI change made while
                // recording becomes its own step.
                CLICSectionMacro macro = new CLICSectionMacro();

                // Directions become "-1", "0" or "1". Positions use slider * 10 formatted with
                // Convert.ToString in the current culture, e.g. 3.75 gives "37.5". ReceiveMacroCB
                // parses them back with float.Parse.
                string x = Convert.ToString(clipX * xType);
                string y = Convert.ToString(clipY * yTYpe);
                string z = Convert.ToString(clipZ * zType);

                string persentagex = Convert.ToString(XDirectionSliderValue * 10);
                string persentagey = Convert.ToString(YDirectionSliderValue * 10);
                string persentagez = Convert.ToString(ZDirectionSliderValue * 10);

                // Show true marks an active section; on playback a macro with Show false makes
                // ReceiveMacroCB quit the command and clear the planes.
                macro.SetShow(true);
                macro.SetPercentage("X", persentagex);
                macro.SetPercentage("Y", persentagey);
                macro.SetPercentage("Z", persentagez);
                macro.SetDirection("X", x);
                macro.SetDirection("Y", y);
                macro.SetDirection("Z", z);
                macro.SetShowCappingPlane(isShowCutPlane);
                macro.SetShowCutPlane(isShowCappingPlane);
                macro.SetShowRestPlane(isShowRestPlane);
                macro.SetUseSelected(isUseSelected);
                macro.SetSectionPara();

                // The description is a localized string looked up by the "Section" key.
                macro.SetDescription(ControlResource.FindString("Section"));
                mManager.Record(macro);
            }
        }

        //显示裁剪平面
        private void buttonIsShowCutPlane_Click(object sender, RoutedEventArgs e)
        {

            // The cut-plane flag is also written to the shared parameters' ShowSection.
            if (buttonIsShowCutPlane.IsChecked == true)
            {
                isShowCutPlane = true;
                parameters.ShowSection = true;
            }
            else
            {
                isShowCutPlane = false;
                parameters.ShowSection = false;
            }
            SetMultiClipPlane();
        }
        //关闭面剖控件
        public void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            // With isOCXOpen set, only the clip panel and planes are cleared. Otherwise the
            // command is quit, the ribbon "Clear" button is re-enabled and, when recording, the
            // toolbars are shown again. Both paths end with CloseMutexCommand.
            if (mainwin.toolbarBottom.isOCXOpen == true)
            {
                CloseClipPlane();
            }
            else
            {
                // FindName returns null when no element has that name, and the as-cast gives null
                // for another type; either way the button is left alone.
                RibbonSplitButton ctrl1 = PluginToolBar.MainRibbonMenu.FindName("Clear") as RibbonSplitButton;
                if (ctrl1 != null)
                {
                    ctrl1.IsEnabled = true;
                }

                mainwin.QuitCommand();
                if (mainwin.GetMeetingUserManager().IsRecord())
                {
                    mainwin.toolbarMain.Visibility = Visibility.Visible;
                    mainwin.toolbarBottom.Visibility = Visibility.Visible;
                }
            }
            mainwin.CloseMutexCommand();
        }

        /// <summary>
        /// 关闭面剖控件
        /// </summary>
        public void CloseClipPlane()
        {
            // Leaves command mode, removes every child of gridControl and clears the clip planes
            // in the view.
            mainwin.IsCommand = false;
            mainwin.gridControl.Children.Clear();
            mainwin.viewControl.ClearClipPlane();
        }

        //显示裁剪线
        private void buttonShowShowCappingPlane_Click(object sender, RoutedEventArgs e)
        {
            // This handler reads buttonShowShowClipPlane and stores it in isShowCappingPlane, the
            // second display flag passed to the view.
            if (buttonShowShowClipPlane.IsChecked == true)
            {
                isShowCappingPlane = true;
            }
            else
            {
                isShowCappingPlane = false;
            }
            SetMultiClipPlane();
        }

        //是否只影响所选模型
        private void buttonUseSelected_Click(object sender, RoutedEventArgs e)
        {
            // Only shows or hides the gridUseSelected panel; clipping itself is unchanged until a
            // model is added or cleared.
            if (buttonUseSelected.IsChecked == true)
            {
                gridUseSelected.Visibility = Visibility.Visible;

            }
            else
            {
                gridUseSelected.Visibility = Visibility.Collapsed;
            }
        }

        //增加模型
        private void buttonAddModel_Click(object sender, RoutedEventArgs e)
        {
            // When the toggle is checked, the current selection is merged into the list; otherwise
            // the list is emptied. The result is recorded either way.
            if (buttonUseSelected.IsChecked == true)
            {
                isUseSelected = true;
            }
            else
            {
                isUseSelected = false;
            }
            UseSelected(isUseSelected);
            SetRecord();
        }

        //清除模型
        private void buttonClearModel_Click(object sender, RoutedEventArgs e)
        {
            isUseSelected = false;
            selectedModelList.Clear();
            UseSelected(isUseSelected);
            SetRecord();
        }

        //根据选中的对象使用剖面
        private void UseSelected(bool value)
        {
            // The top model is fetched first because both branches below reset need-clip flags
            // across its whole tree.
            SModel top = mainwin.viewControl.GetTopModel();
            // false empties the list; true merges the selector's SModel shapes, skipping
            // non-models and ones already listed, so repeated adds accumulate.
            if (!value)
            {
                selectedModelList.Clear();
            }
            else
            {
                List<SShape> shapes = mainwin.viewControl.Selector.GetShapes();
                if (shapes != null && shapes.Count > 0)
                {
                    foreach (SShape shape in shapes)
                    {
                        SModel model = shape as SModel;
                        if (model != null)
                        {
                            if (!selectedModelList.Contains(model))
                                selectedModelList.Add(model);
                        }
                    }
                }
            }

            // Example: with two listed models, the badge shows 2, every leaf under the top model
            // is set to not clip, and then the two models are set to clip.
            if (selectedModelList.Count > 0)
            {
                isUseSelected = true;
                buttonUseSelected.SetValue(Conference.ConfMemNum.PromptAdorner.PromptCountProperty, selectedModelList.Count);
                SetNeedClip(top, false);
                // The reset must come before this loop, or it would undo the selected flags;
                // listed models are set directly even when they have children.
                for (int i = 0; i < selectedModelList.Count; i++)
                {
                    ((SModel)selectedModelList[i]).SetNeedClip(true);
                }
            }
            else
            {
                // With nothing listed, every leaf is clipped again and the badge goes back to 0.
                isUseSelected = false;
                buttonUseSelected.SetValue(Conference.ConfMemNum.PromptAdorner.PromptCountProperty, 0);
                SetNeedClip(top, true);
            }

            mainwin.viewControl.Refresh();
        }
        //递归该模型
        private void SetNeedClip(SModel model, bool value)
        {
            // Only leaves, meaning models whose child list is null or empty, get the flag; inner
            // models are only walked. foreach casts each child to SModel, so any other element
            // type throws InvalidCastException.
            if (model != null)
            {
                ArrayList a = model.GetChildren();
                if (a != null && a.Count > 0)
                {
                    foreach (SModel child in a)
                    {
                        SetNeedClip(child, value);
                    }
                }
                else
                {
                    model.SetNeedClip(value);
                }
            }
        }

        //Z方向裁剪面是否开启
        private void ZDirectionRadioButton_Click(object sender, RoutedEventArgs e)
        {
            // Turning Z on pushes the stored value back into the slider. Turning it off sets zType
            // to 0, which sends direction 0 while clipZ keeps its sign.
            if (ZDirectionRadioButton.IsChecked == true)
            {
                zType = 1;
                ZDirectionSliderClipPlanee.Value = ZDirectionSliderValue;
            }
            else
            {
                zType = 0;
            }
            SetMultiClipPlane();
        }

        //X方向裁剪面是否开启
        private void XDirectionRadioButton_Click(object sender, RoutedEventArgs e)
        {
            // Same as the Z handler, for the X plane.
            if (XDirectionRadioButton.IsChecked == true)
            {
                xType = 1;
                XDirectionSliderClipPlanee.Value = XDirectionSliderValue;
            }
            else
            {
                xType = 0;
            }
            SetMultiClipPlane();
        }

        //Y方向裁剪面是否开启
        private void YDirectionRadioButton_Click(object sender, RoutedEventArgs e)
        {
            // Same as the Z handler, for the Y plane.
            if (YDirectionRadioButton.IsChecked == true)
            {
                yTYpe = 1;
                YDirectionSliderClipPlanee.Value = YDirectionSliderValue;

            }
            else
            {
                yTYpe = 0;
            }
            SetMultiClipPlane();
        }

        //显示另外一侧裁剪面
        private void buttonShowRestClipPlan_Click(object sender, RoutedEventArgs e)
        {
            // Third display flag, passed last to the view.
            if (buttonShowRestClipPlan.IsChecked == true)
            {
                isShowRestPlane = true;
            }
            else
            {
                isShowRestPlane = false;
            }
            SetMultiClipPlane();
        }
        /// <summary>
        /// 接收宏回放的消息
        /// </summary>
        /// <param name="nOperation"></param>
        /// <param name="pMacro"></param>
        /// <param name="userData"></param>
        public void ReceiveMacroCB(int nOperation, IntPtr pMacro, IntPtr userData)
        {
            // 转换为宏对象
            CLICMacro macro = CLICMacroFactory.CreateByCMacro(pMacro);
            // The exact type comparison means only CLICSectionMacro itself is handled, not types
            // derived from it.
            if (macro != null && macro.GetType() == typeof(CLICSectionMacro))
            {
                CLICSectionMacro sectionMacro = (CLICSectionMacro)macro;
                bool isshow = sectionMacro.GetShow();
                if (isshow)
                {
                    //推拉不移除屏幕上内容
                    mainwin.viewControl.GetParameters().RemoveSize = 0;
                    //获取三个Direction方向
                    int xDirection = int.Parse(sectionMacro.GetDirection("X"));
                    // int.Parse and float.Parse throw on malformed text and use the current
                    // culture. Positions are passed on as is, already on the slider * 10 scale
                    // written by SetRecord, e.g. "50".
                    int yDirection = int.Parse(sectionMacro.GetDirection("Y"));
                    int zDirection = int.Parse(sectionMacro.GetDirection("Z"));

                    //获取三个方向的百分比
                    float percentageX = float.Parse(sectionMacro.GetPercentage("X"));
                    float percentageY = float.Parse(sectionMacro.GetPercentage("Y"));
                    float percentageZ = float.Parse(sectionMacro.GetPercentage("Z"));

                    //获取是否显示裁剪面
                    bool isShowCappingPlane = sectionMacro.GetShowCappingPlane();
                    //获取是否显示裁剪线
                    bool isShowCutPlane = sectionMacro.GetShowCutPlane();
                    //获取是否显示背面裁剪面
                    bool isShowRestPlane = sectionMacro.GetShowRestPlane();
                    //获取是否只影响所选模型

                    bool isUseSelected = sectionMacro.GetUseSelected();
                    // true merges this client's current selection, and false clears the list. The
                    // flag variables here are locals named like the fields, so playback leaves the
                    // fields and stored slider values unchanged.
                    UseSelected(isUseSelected);

                    // Setting IsChecked from code does not raise Click in WPF, so the toggle
                    // handlers do not run again here.
                    buttonUseSelected.IsChecked = isUseSelected;

                    buttonShowRestClipPlan.IsChecked = isShowRestPlane;
                    buttonIsShowCutPlane.IsChecked = isShowCappingPlane;
                    buttonShowShowClipPlane.IsChecked = isShowCutPlane;

                    // ShowSection follows the same value that buttonIsShowCutPlane is set to, as
                    // in that button's click handler.
                    parameters.ShowSection = isShowCappingPlane;
                   
                    //调用裁剪面API
                    mainwin.viewControl.SetMultiClipPlane(
                   xDirection,
                    yDirection,
                    zDirection,
                    percentageX,
                    percentageY,
                    percentageZ,
                    isShowCappingPlane,
                    isShowCutPlane,
                    isShowRestPlane);
                    // No SetRecord here, so playback does not record itself again.
                    mainwin.viewControl.Refresh();
                }
                else
                {
                    // Show false ends the command and removes all clip planes.
                    mainwin.QuitCommand();
                    mainwin.viewControl.ClearClipPlane();
                }
            }
        }

        //Z反向
        private void ZDirectionButtonIsShowClipPlane_Click(object sender, RoutedEventArgs e)
        {
            // Checked means flipped (-1). The sign is stored only while Z is enabled; otherwise
            // the toggle changes but clipZ does not, and the selection handler later resets the
            // toggle from clipZ.
            int index = 1;
            if (ZDirectionButtonIsShowClipPlane.IsChecked == true)
            {
                index = -1;
            }
            else
            {
                index = 1;
            }
            if (ZDirectionRadioButton.IsChecked == true)
            {
                clipZ = index;
                SetMultiClipPlane();
            }
        }

        //Z大小
        private void ZDirectionSliderClipPlanee_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Example: with Z off, dragging to 8 leaves the stored value at 5, and checking Z
            // later moves the slider back to 5.
            if (ZDirectionRadioButton.IsChecked == true)
            {
                ZDirectionSliderValue = ZDirectionSliderClipPlanee.Value;
                SetMultiClipPlane();
            }
        }

        //X反向
        private void XDirectionButtonIsShowClipPlane_Click(object sender, RoutedEventArgs e)
        {
            // Same flip rule as Z, for the X plane.
            int index = 1;
            if (XDirectionButtonIsShowClipPlane.IsChecked == true)
            {
                index = -1;
            }
            else
            {
                index = 1;
            }
            if (XDirectionRadioButton.IsChecked == true)
            {
                clipX = index;
                SetMultiClipPlane();
            }
        }

        //X大小
        private void XDirectionSliderClipPlanee_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Same stored-value rule as Z, for the X slider.
            if (XDirectionRadioButton.IsChecked == true)
            {
                XDirectionSliderValue = XDirectionSliderClipPlanee.Value;
                SetMultiClipPlane();
            }
        }

        //Y大小
        private void YDirectionSliderClipPlanee_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Same stored-value rule as Z, for the Y slider.
            if (YDirectionRadioButton.IsChecked == true)
            {
                YDirectionSliderValue = YDirectionSliderClipPlanee.Value;
                SetMultiClipPlane();
            }
        }

        //Y反向
        private void YDirectionButtonIsShowClipPlane_Click(object sender, RoutedEventArgs e)
        {
            // Same flip rule as Z, for the Y plane.
            int index = 1;
            if (YDirectionButtonIsShowClipPlane.IsChecked == true)
            {
                index = -1;
            }
            else
            {
                index = 1;
            }
            if (YDirectionRadioButton.IsChecked == true)
            {
                clipY = index;
                SetMultiClipPlane();
            }
        }
    }
}
