/*
 * Drives interactive measuring in the 3D view. Each toolbar button, and the combo box that
 * switches between the distance, angle, attribute and circular toolbars, shows a prompt and then
 * starts, restarts or re-edits a command through the view control's measure command manager. The
 * constructor subscribes to the view control's prompt-code and property-string events and to its
 * distance and angle result callbacks; while the meeting user manager is recording, results and
 * deletions become macros. Closing tears commands down and restores the selection mode, and when
 * no macro recording is active it also closes all commands and empties the temporary measure
 * folder under the application work path.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using M3DCLI;
using ElviLio.Base;
using ElviLio.Base.MeasureCommand;
using ElviLio.Base.Native;
using ElviLio.Base.Utils;
using ElviLio.Frame;
using ElviLio.PluginBase;
using System.Collections.Generic;
using System.Windows.Controls.Ribbon;
using TeamWorkCLI;

namespace ElviLio.Frame
{
    /// <summary>
    /// 测量菜单界面
    /// </summary>
    public partial class MeasureControl : UserControl
    {
        /// <summary>
        /// Host frame. Every handler reaches the view control, the prompt label, the property panel
        /// and the meeting user manager through this field, so it must be set before any event can
        /// arrive.
        /// </summary>
        private SViewFrame mainwin;
        /// <summary>
        /// Null until the first property string arrives. After that it holds the frame's property
        /// panel, which ClosePropertyForm removes and nulls again. HidePropertyInfo skips its work
        /// while this is null.
        /// </summary>
        public PropertyInfo propertyInfo = null;
        /// <summary>
        /// Order matters here: mainwin is assigned before InitializeComponent because the
        /// Initialized and SelectionChanged handlers read it. The handlers are subscribed only
        /// after the named elements exist, and the temporary measure folder is prepared last.
        /// </summary>
        public MeasureControl(SViewFrame sViewFrame)
        {
            this.mainwin = sViewFrame;
            // With no frame, the constructor returns before InitializeComponent, so the control
            // has no loaded content, no event subscriptions and no temporary folder work.
            if (mainwin == null)
                return;
            InitializeComponent();
            // These two result callbacks are subscribed once here and are not part of AddDelegate
            // or CloseDelegate, so toggling those two methods leaves the callbacks in place.
            mainwin.viewControl.GetMeasureDistanceValueString += GetMeasureDistanceXmlValueString;
            mainwin.viewControl.GetMeasureAngleValueString += GetMeasureAngleXmlValueString; ;
            // Adds the prompt-code and property-string handlers. Each further AddDelegate call
            // without a matching CloseDelegate would add a second invocation, making every prompt
            // run twice.
            AddDelegate();
            // If the temporary measure folder is missing it is created; otherwise its current
            // contents are removed.
            ClearSaveFile();
        }

        #region 事件

        /// <summary>
        /// 角度测量结果回调
        /// </summary>
        /// <param name="xmlValue"></param>
        private void GetMeasureAngleXmlValueString(string xmlValue)
        {
            // A null or empty result string records nothing, even while recording.
            if (string.IsNullOrEmpty(xmlValue)) return;
            //添加宏
            if (mainwin.GetMeetingUserManager().IsRecord())
            {
                // Angle results are recorded through the distance macro factory too; only the
                // description resource key, measureAngleMacro, marks the macro as an angle.
                CLICMacrosManager recordMacroManager = mainwin.GetMeetingUserManager().GetMacroManager();
                CLIMeasureDistanceMacro addMeasureDistanceMacro = CLIMeasureDistanceMacro.CreateAddMeasureDistance(xmlValue);
                string description = ControlResource.FindString("measureAngleMacro");
                addMeasureDistanceMacro.SetDescription(description);
                recordMacroManager.Record(addMeasureDistanceMacro);
            }
        }

        /// <summary>
        /// 距离测量结果回调
        /// </summary>
        /// <param name="xmlValue"></param>
        private void GetMeasureDistanceXmlValueString(string xmlValue)
        {
            if (string.IsNullOrEmpty(xmlValue)) return;

            // The callback takes the newest measure to be the last entry the manager returns.
            // Enumerable.Last throws InvalidOperationException if that list is empty.
            MeasureManager measureManager = mainwin.viewControl.GetMeasureManager();
            SMeasure measure = measureManager.GetMeasures().Last();
            // The external host is told about the new measure through its creation id, with
            // category "Measure" and action "Add". This happens whether or not recording is
            // active, and before the macro check.
            OcxHelper.OperationChangedEndEvent(measure.GetCreateID().ToString(), "Measure", "Add", true);

            //添加宏
            if (mainwin.GetMeetingUserManager().IsRecord())
            {
                CLICMacrosManager recordMacroManager = mainwin.GetMeetingUserManager().GetMacroManager();
                CLIMeasureDistanceMacro addMeasureDistanceMacro = CLIMeasureDistanceMacro.CreateAddMeasureDistance(xmlValue);
                // The description starts as the generic distance key and is overridden by measure
                // type. For example, a radius measure ends up with the measureRadiusMacro text,
                // while a point-to-point distance keeps measureDistanceMacroClose.
                string description = ControlResource.FindString("measureDistanceMacroClose");
                if (measure.GetMeasureType() == SMeasure.MEASURE_TYPE_DIAMETRE)
                {
                    description = ControlResource.FindString("measureDiameterMacro");
                }
                else if (measure.GetMeasureType() == SMeasure.MEASURE_TYPE_RADIUS)
                {
                    description = ControlResource.FindString("measureRadiusMacro");
                }
                // The chosen description is attached before Record, so the recorded macro carries
                // it.
                addMeasureDistanceMacro.SetDescription(description);
                recordMacroManager.Record(addMeasureDistanceMacro);
            }
        }
        #endregion

        #region 回调函数

        /// <summary>
        /// 清除缓存文件
        /// </summary>
        public void ClearSaveFile()
        {
            // The path is joined by plain string concatenation. A work path of C:/work becomes
            // C:/work/data/temp/measure/, and the trailing slash is kept.
            string measureFilePath = SParameters.GetParameter("app_default_work_path") + "/data/temp/measure/";
            // ClearTempSource removes the folder's contents but keeps the folder itself, so later
            // measure output still has a place to go.
            ClearTempSource(measureFilePath);
        }


        //属性字符串通知前台修改信息
        private void Measure_MeasurePropertyString(string properString)
        {
            // The panel is fetched again from the frame on every notification, so after
            // ClosePropertyForm nulls the field, the next property string brings it back.
            propertyInfo = mainwin.PropertyInfoControl;

            // Only the Hidden state is switched to Visible; a panel that is Collapsed stays
            // Collapsed.
            if (propertyInfo.Visibility.Equals(Visibility.Hidden))
            {
                propertyInfo.Visibility = Visibility.Visible;
            }
            // The panel's own close button is hidden each time measure properties are shown in it.
            propertyInfo.CloseButton.Visibility = Visibility.Hidden;
            // The raw property string is handed to the panel unchanged; parsing happens there.
            propertyInfo.SetProertyString(properString);
        }
        /// <summary>
        /// 获取测量状态
        /// </summary>
        /// <param name="message"></param>
        public void Measure_MeasureChangedTip(int tipType)
        {
            // The prompt label is made visible before the switch for every code. Codes that only
            // raise a toast, and codes matching no case, leave it showing whatever text it last
            // had.
            mainwin.measureTip.Visibility = Visibility.Visible;
            // Codes arrive from the view control's MeasureChangedTipMessageType event and from the
            // SMeasure constants that the buttons pass in before starting a command.
            switch (tipType)
            {
                // Codes 1 and 7 both show the first-point prompt text.
                case 1:
                    {
                        string message = ControlResource.FindString("MeasureControl_First_Point");   //第一点
                        mainwin.measureTip.Content = message;
                    }
                    break;
                case 4:
                    {
                        string message = ControlResource.FindString("MeasureControl_Second_Point");  //第二点
                        mainwin.measureTip.Content = message;
                    }
                    break;
                case 5:
                    {
                        string message = ControlResource.FindString("MeasureControl_Second_Line");  //第二直线
                        mainwin.measureTip.Content = message;
                    }
                    break;
                case 6:
                    {
                        string message = ControlResource.FindString("MeasureControl_Second_Plane");  //第二平面
                        mainwin.measureTip.Content = message;
                    }
                    break;
                case 7:
                    {
                        string message = ControlResource.FindString("MeasureControl_First_Point");   //第一点
                        mainwin.measureTip.Content = message;
                    }
                    break;
                case 8:
                    {
                        string message = ControlResource.FindString("MeasureControl_First_Line");     //第一直线
                        mainwin.measureTip.Content = message;
                    }
                    break;
                case 9:
                    {
                        string message = ControlResource.FindString("MeasureControl_First_Plane");   //第一平面
                        mainwin.measureTip.Content = message;
                    }
                    break;
                case 10:
                    {
                        string message = ControlResource.FindString("MeasureControl_Measure_Arc");   //请选择一个圆弧
                        mainwin.measureTip.Content = message;
                    }
                    break;
                case 12:
                    {
                        string message = ControlResource.FindString("MeasureControl_Measure_Model");   //请选择一个零件
                        mainwin.measureTip.Content = message;
                    }
                    break;
                // Code 200 shows a toast at top centre with a fade-in, titled by the MsgInfo
                // application resource, instead of changing the label text.
                case 200:
                    {
                        string message = ControlResource.FindString("MeasureControl_Invalid_Measurement");   //无效测量
                        UIHelper.ShowInfo(mainwin, (string)Application.Current.FindResource("MsgInfo"), message, netoaster.ToasterPosition.TopCenter, netoaster.ToasterAnimation.FadeIn, 10);
                    }
                    break;
                // Code 501 shows the result caption in the prompt label.
                case 501:
                    {
                        string message = ControlResource.FindString("MeasureControl_Result");   //结果
                        mainwin.measureTip.Content = message;
                    }
                    break;
                // Codes 201 to 206 each show their own fixed literal text in the toast rather than
                // text looked up from ControlResource.
                case 201:
                    {
                        string message = ControlResource.FindString("MeasureControl_Invalid_Measurement");   //无效测量,请选择直线
                        UIHelper.ShowInfo(mainwin, (string)Application.Current.FindResource("MsgInfo"), "无法进行弧线测量,请选择直线", netoaster.ToasterPosition.TopCenter, netoaster.ToasterAnimation.FadeIn, 10);
                    }
                    break;
                case 202:
                    {
                        string message = ControlResource.FindString("MeasureControl_Invalid_Measurement");   //无效测量
                        UIHelper.ShowInfo(mainwin, (string)Application.Current.FindResource("MsgInfo"), "同一对象无法测量", netoaster.ToasterPosition.TopCenter, netoaster.ToasterAnimation.FadeIn, 10);
                    }
                    break;
                case 203:
                    {
                        string message = ControlResource.FindString("MeasureControl_Invalid_Measurement");   //无效测量
                        UIHelper.ShowInfo(mainwin, (string)Application.Current.FindResource("MsgInfo"), "选择对象平行或不在同一平面", netoaster.ToasterPosition.TopCenter, netoaster.ToasterAnimation.FadeIn, 10);
                        break;
                    }
                case 204:
                    {
                        string message = ControlResource.FindString("MeasureControl_Invalid_Measurement");   //无效测量
                        UIHelper.ShowInfo(mainwin, (string)Application.Current.FindResource("MsgInfo"), "未找到弧线圆心", netoaster.ToasterPosition.TopCenter, netoaster.ToasterAnimation.FadeIn, 10);
                        break;
                    }
                case 205:
                    {
                        string message = ControlResource.FindString("MeasureControl_Invalid_Measurement");   //无效测量
                        UIHelper.ShowInfo(mainwin, (string)Application.Current.FindResource("MsgInfo"), "弧所在轴线相交", netoaster.ToasterPosition.TopCenter, netoaster.ToasterAnimation.FadeIn, 10);
                        break;
                    }
                case 206:
                    {
                        string message = ControlResource.FindString("MeasureControl_Invalid_Measurement");   //无效测量
                        UIHelper.ShowInfo(mainwin, (string)Application.Current.FindResource("MsgInfo"), "选择对象相交", netoaster.ToasterPosition.TopCenter, netoaster.ToasterAnimation.FadeIn, 10);
                        break;
                    }
                // Unknown codes change nothing beyond the visibility already set above.
                default:
                    break;
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Initialized(object sender, EventArgs e)
        {
            // An index of -1 means nothing is selected, so index 0 makes the distance toolbar the
            // default. Setting SelectedIndex raises SelectionChanged, which uses mainwin.
            if (comboBoxMeasure.SelectedIndex == -1)
            {
                comboBoxMeasure.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// 区域改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBoxMeasure_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // All four toolbars and the prompt are hidden first. The running command is closed and
            // every button is unchecked, so switching groups never leaves a command or a checked
            // button from the previous group.
            toolbarDistance.Visibility = Visibility.Hidden;
            toolbarAngle.Visibility = Visibility.Hidden;
            toolbarAttributes.Visibility = Visibility.Hidden;
            toolbarCircular.Visibility = Visibility.Hidden;
            mainwin.measureTip.Visibility = Visibility.Hidden;
            CloseCurrentCmd();
            ClearButtonCheck();

            // After the previous command is closed, the manager is put into edit mode, so no
            // measure command is active until a button in the new group is clicked.
            MeasureCommandManager measureCommandManager = mainwin.viewControl.GetMeasureCommandManager();
            measureCommandManager.ExecuteEditCommand();

            // The index selects a toolbar and sizes the border and close button to it. For
            // example, index 3 shows the circular toolbar, sets the border to 310 wide and moves
            // the close button to a left margin of 295.
            switch (comboBoxMeasure.SelectedIndex)
            {
                case 0:
                    toolbarDistance.Visibility = Visibility.Visible;
                    border.Width = 387;
                    buttonClose.Margin = new Thickness(370, -17, -25, 37);
                    break;
                case 1:
                    toolbarAngle.Visibility = Visibility.Visible;
                    border.Width = 263;
                    buttonClose.Margin = new Thickness(245, -17, 110, 37);
                    break;
                // The attribute group also folds the assembly view's detail panel if its property
                // toggle is on, unchecking the toggle first.
                case 2:
                    toolbarAttributes.Visibility = Visibility.Visible;
                    border.Width = 263;
                    buttonClose.Margin = new Thickness(245, -17, 110, 37);
                    //是否展开细节
                    if (mainwin.GetAssemblyViewControl().buttonPorperty.IsChecked == true)
                    {
                        mainwin.GetAssemblyViewControl().buttonPorperty.IsChecked = false;
                        mainwin.GetAssemblyViewControl().CloseShowPorperty();
                    }
                    break;
                case 3:
                    toolbarCircular.Visibility = Visibility.Visible;
                    border.Width = 310;
                    buttonClose.Margin = new Thickness(295, -17, 110, 37);
                    break;
                // Any other index falls back to the distance toolbar but keeps the border width
                // and close button margin from the previous selection.
                default:
                    toolbarDistance.Visibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// 进入子菜单，部分操作要退出
        /// 1.隔离查看
        /// 2.零件
        /// 3.导航相机
        /// 4.层次树
        /// </summary>
        public void SetInitSection()
        {
            //2.是否展开细节
            if (mainwin.GetAssemblyViewControl().buttonPorperty.IsChecked == true)
            {
                // The toggle is unchecked before the panel is closed, so the button state matches
                // the panel.
                mainwin.GetAssemblyViewControl().buttonPorperty.IsChecked = false;
                mainwin.GetAssemblyViewControl().CloseShowPorperty();
            }
            //3.導航相机
            mainwin.WearingManual?.HideHotSpot();

            // Closing the problem info comes last, after the detail panel and the hot spots have
            // been dealt with.
            mainwin.CloseProblemInfo();
        }
        #endregion

        #region 操作类

        /// <summary>
        /// Unchecks the other distance buttons and the two centre and axis buttons of the circular
        /// toolbar, then starts point-to-point distance.
        /// </summary>
        public void buttonDD_Click(object sender, RoutedEventArgs e)
        {
            buttonDL.IsChecked = false;
            buttonPS.IsChecked = false;
            buttonLL.IsChecked = false;
            buttonLS.IsChecked = false;
            buttonSS.IsChecked = false;
            buttonDiameter.IsChecked = false;
            buttonRadius.IsChecked = false;
            buttondiametercircle.IsChecked = false;
            buttonradiusaxis.IsChecked = false;
            
            OpenPtToPtCommand();
        }
        /// <summary>
        /// The pattern shared by every Open method and button handler starts here. The prompt is
        /// shown first. If a command of another measure type is running, it is closed and a new
        /// Distance command with point-to-point type is started. If the running command already has
        /// this type, the manager returns to edit mode and the prompt is hidden, so a second click
        /// ends picking. With no running command, a new one is started directly.
        /// </summary>
        public void OpenPtToPtCommand()
        {
            // The prompt code asks for the first point before any command state is checked.
            Measure_MeasureChangedTip(SMeasure.MEASURE_FRIST_SHAPE_PNT);
            MeasureCommandManager measureCommandManager = mainwin.viewControl.GetMeasureCommandManager();
            SMeasureCommand command = measureCommandManager.GetCurrentCommand();
            if (command != null)
            {
                if (command.Measure.GetMeasureType() != SMeasure.MEASURE_TYPE_PNT_PNT_DISTANCE)
                {
                    measureCommandManager.CloseCurrentCommand();
                    // Close must come before ExcuateCmmand, so only one measure command is current
                    // at a time.
                    measureCommandManager.ExcuateCmmand(MeasureCommandType.Distance, SMeasure.MEASURE_TYPE_PNT_PNT_DISTANCE);
                }
                else
                {
                    measureCommandManager.ExecuteEditCommand();
                    HideMeasureTip();
                }
            }
            else
            {
                measureCommandManager.ExcuateCmmand(MeasureCommandType.Distance, SMeasure.MEASURE_TYPE_PNT_PNT_DISTANCE);
            }
        }
        /// <summary>
        /// Unlike Close, this keeps the existing measures and the panel visible. It only ends the
        /// current command, resets the viewer to the SELECT_NOREAL select type, allows picking of
        /// all shape types again and hides the prompt.
        /// </summary>
        public void CloseCommand()
        {
            MeasureCommandManager measureCommandManager = mainwin.viewControl.GetMeasureCommandManager();
            measureCommandManager.CloseCurrentCommand();
            measureCommandManager.GetSviewControl().GetNViewer().SetSelectType((int)ViewParameter.SelectType.SELECT_NOREAL);
            mainwin.viewControl.PickShapeType = (int)PickShapeType.SHAPE_TYPE_ALL;
            HideMeasureTip();
        }
        /// <summary>
        /// The prompt for the first point of a point-to-line distance is shown before the sibling
        /// buttons are unchecked. Then the shared pattern runs with the point-to-line distance
        /// type.
        /// </summary>
        public void buttonDL_Click(object sender, RoutedEventArgs e)
        {
            Measure_MeasureChangedTip(SMeasure.MEASURE_SHAPE_PNT);
            buttonDD.IsChecked = false;
            buttonPS.IsChecked = false;
            buttonLL.IsChecked = false;
            buttonLS.IsChecked = false;
            buttonSS.IsChecked = false;
            buttonDiameter.IsChecked = false;
            buttonRadius.IsChecked = false;
            MeasureCommandManager measureCommandManager = mainwin.viewControl.GetMeasureCommandManager();
            SMeasureCommand command = measureCommandManager.GetCurrentCommand();
            if (command != null)
            {
                if (command.Measure.GetMeasureType() != SMeasure.MEASURE_TYPE_PNT_LINE_DISTANCE)
                {
                    measureCommandManager.CloseCurrentCommand();
                    measureCommandManager.ExcuateCmmand(MeasureCommandType.Distance, SMeasure.MEASURE_TYPE_PNT_LINE_DISTANCE);
                }
                else
                {
                    measureCommandManager.ExecuteEditCommand();
                    HideMeasureTip();
                }
            }
            else
            {
                measureCommandManager.ExcuateCmmand(MeasureCommandType.Distance, SMeasure.MEASURE_TYPE_PNT_LINE_DISTANCE);
            }
        }

        /// <summary>
        /// Unchecks the other distance and circular buttons, then hands over to
        /// OpenPntToFaceCommand.
        /// </summary>
        public void buttonPS_Click(object sender, RoutedEventArgs e)
        {
            buttonDL.IsChecked = false;
            buttonDD.IsChecked = false;
            buttonLL.IsChecked = false;
            buttonLS.IsChecked = false;
            buttonDL.IsChecked = false;
            buttonSS.IsChecked = false;
            buttonDiameter.IsChecked = false;
            buttonRadius.IsChecked = false;

            OpenPntToFaceCommand();
        }

        /// <summary>
        /// Follows the shared pattern with the point-to-face distance type, asking for the first
        /// point first.
        /// </summary>
        public void OpenPntToFaceCommand()
        {
            Measure_MeasureChangedTip(SMeasure.MEASURE_FRIST_SHAPE_PNT);
            MeasureCommandManager measureCommandManager = mainwin.viewControl.GetMeasureCommandManager();
            SMeasureCommand command = measureCommandManager.GetCurrentCommand();
            if (command != null)
            {
                if (command.Measure.GetMeasureType() != SMeasure.MEASURE_TYPE_PNT_FACE_DISTANCE)
                {
                    measureCommandManager.CloseCurrentCommand();
                    measureCommandManager.ExcuateCmmand(MeasureCommandType.Distance, SMeasure.MEASURE_TYPE_PNT_FACE_DISTANCE);
                }
                else
                {
                    measureCommandManager.ExecuteEditCommand();
                    HideMeasureTip();
                }
            }
            else
            {
                measureCommandManager.ExcuateCmmand(MeasureCommandType.Distance, SMeasure.MEASURE_TYPE_PNT_FACE_DISTANCE);
            }
        }

        /// <summary>
        /// Follows the shared pattern with the line-to-line distance type, asking for a line first.
        /// </summary>
        public void buttonLL_Click(object sender, RoutedEventArgs e)
        {
            Measure_MeasureChangedTip(SMeasure.MEASURE_SHAPE_LINE);
            buttonDL.IsChecked = false;
            buttonPS.IsChecked = false;
            buttonDD.IsChecked = false;
            buttonLS.IsChecked = false;
            buttonDL.IsChecked = false;
            buttonSS.IsChecked = false;
            buttonDiameter.IsChecked = false;
            buttonRadius.IsChecked = false;
            MeasureCommandManager measureCommandManager = mainwin.viewControl.GetMeasureCommandManager();
            SMeasureCommand command = measureCommandManager.GetCurrentCommand();
            if (command != null)
            {
                if (command.Measure.GetMeasureType() != SMeasure.MEASURE_TYPE_LINE_LINE_DISTANCE)
                {
                    measureCommandManager.CloseCurrentCommand();
                    measureCommandManager.ExcuateCmmand(MeasureCommandType.Distance, SMeasure.MEASURE_TYPE_LINE_LINE_DISTANCE);
                }
                else
                {
                    measureCommandManager.ExecuteEditCommand();
                    HideMeasureTip();
                }
            }
            else
            {
                measureCommandManager.ExcuateCmmand(MeasureCommandType.Distance, SMeasure.MEASURE_TYPE_LINE_LINE_DISTANCE);
            }
        }

        /// <summary>
        /// Follows the shared pattern with the line-to-face distance type. The first prompt still
        /// asks for a line.
        /// </summary>
        public void buttonLS_Click(object sender, RoutedEventArgs e)
        {
            Measure_MeasureChangedTip(SMeasure.MEASURE_SHAPE_LINE);
            buttonDL.IsChecked = false;
            buttonPS.IsChecked = false;
            buttonLL.IsChecked = false;
            buttonDD.IsChecked = false;
            buttonDL.IsChecked = false;
            buttonSS.IsChecked = false;
            buttonDiameter.IsChecked = false;
            buttonRadius.IsChecked = false;
            MeasureCommandManager measureCommandManager = mainwin.viewControl.GetMeasureCommandManager();
            SMeasureCommand command = measureCommandManager.GetCurrentCommand();
            if (command != null)
            {
                if (command.Measure.GetMeasureType() != SMeasure.MEASURE_TYPE_LINE_FACE_DISTANCE)
                {
                    measureCommandManager.CloseCurrentCommand();
                    measureCommandManager.ExcuateCmmand(MeasureCommandType.Distance, SMeasure.MEASURE_TYPE_LINE_FACE_DISTANCE);
                }
                else
                {
                    measureCommandManager.ExecuteEditCommand();
                    HideMeasureTip();
                }
            }
            else
            {
                measureCommandManager.ExcuateCmmand(MeasureCommandType.Distance, SMeasure.MEASURE_TYPE_LINE_FACE_DISTANCE);
            }
        }

        /// <summary>
        /// Unchecks the other distance and circular buttons, then hands over to
        /// OpenFaceToFaceCommand.
        /// </summary>
        public void buttonSS_Click(object sender, RoutedEventArgs e)
        {
            buttonDL.IsChecked = false;
            buttonPS.IsChecked = false;
            buttonLL.IsChecked = false;
            buttonLS.IsChecked = false;
            buttonDL.IsChecked = false;
            buttonDD.IsChecked = false;
            buttonDiameter.IsChecked = false;
            buttonRadius.IsChecked = false;

            OpenFaceToFaceCommand();
        }

        /// <summary>
        /// The button is set checked explicitly, so a second click leaves it checked even though
        /// the command underneath switches to edit mode. Only the four circular buttons are
        /// unchecked here.
        /// </summary>
        public void buttonDiameter_Click(object sender, RoutedEventArgs e)
        {
            buttonDiameter.IsChecked = true;
            buttonRadius.IsChecked = false;
            buttondiametercircle.IsChecked = false;
            buttonradiusaxis.IsChecked = false;

            OpenDiameterCommand();
        }
        /// <summary>
        /// Same as the diameter handler, but for radius. The four circular buttons keep exactly one
        /// checked.
        /// </summary>
        public void buttonRadius_Click(object sender, RoutedEventArgs e)
        {
            buttonDiameter.IsChecked = false;
            buttonRadius.IsChecked = true;
            buttondiametercircle.IsChecked = false;
            buttonradiusaxis.IsChecked = false;

            OpenRadiusCommand();
        }

        /// <summary>
        /// Checks only the centre-to-centre button among the circular four, then starts that
        /// distance command.
        /// </summary>
        public void buttonDiameterCircle_Click(object sender, RoutedEventArgs e)
        {
            buttonDiameter.IsChecked = false;
            buttonRadius.IsChecked = false;
            buttondiametercircle.IsChecked = true;
            buttonradiusaxis.IsChecked = false;

            OpenDisCenterToCenter();
        }
        /// <summary>
        /// Checks only the axis button among the circular four, then starts the shaft-to-shaft
        /// distance command.
        /// </summary>
        public void buttonRadiusAxis_Click(object sender, RoutedEventArgs e)
        {
            buttonDiameter.IsChecked = false;
            buttonRadius.IsChecked = false;
            buttondiametercircle.IsChecked = false;
            buttonradiusaxis.IsChecked = true;

            OpenAxisCommand();
        }
        /// <summary>
        /// Follows the shared pattern with the face-to-face distance type, asking for a face first.
        /// </summary>
        public void OpenFaceToFaceCommand()
        {
            Measure_MeasureChangedTip(SMeasure.MEASURE_SHAPE_FACE);
            MeasureCommandManager measureCommandManager = mainwin.viewControl.GetMeasureCommandManager();
            SMeasureCommand command = measureCommandManager.GetCurrentCommand();
            if (command != null)
            {
                if (command.Measure.GetMeasureType() != SMeasure.MEASURE_TYPE_FACE_FACE_DISTANCE)
                {
                    measureCommandManager.CloseCurrentCommand();
                    measureCommandManager.ExcuateCmmand(MeasureCommandType.Distance, SMeasure.MEASURE_TYPE_FACE_FACE_DISTANCE);
                }
                else
                {
                    measureCommandManager.ExecuteEditCommand();
                    HideMeasureTip();
                }
            }
            else
            {
                measureCommandManager.ExcuateCmmand(MeasureCommandType.Distance, SMeasure.MEASURE_TYPE_FACE_FACE_DISTANCE);
            }
        }

        /// <summary>
        /// Starts a Circular command, not a Distance command, with the diameter measure type. An
        /// arc is requested first.
        /// </summary>
        public void OpenDiameterCommand()
        {

            Measure_MeasureChangedTip(SMeasure.MEASURE_SHAPE_ARC);
            MeasureCommandManager measureCommandManager = mainwin.viewControl.GetMeasureCommandManager();
            SMeasureCommand command = measureCommandManager.GetCurrentCommand();
            if (command != null)
            {
                if (command.Measure.GetMeasureType() != SMeasure.MEASURE_TYPE_DIAMETRE)
                {
                    measureCommandManager.CloseCurrentCommand();
                    measureCommandManager.ExcuateCmmand(MeasureCommandType.Circular, SMeasure.MEASURE_TYPE_DIAMETRE);
                }
                else
                {
                    measureCommandManager.ExecuteEditCommand();
                    HideMeasureTip();
                }
            }
            else
            {
                measureCommandManager.ExcuateCmmand(MeasureCommandType.Circular, SMeasure.MEASURE_TYPE_DIAMETRE);
            }
        }

        /// <summary>
        /// Although it lives on the circular toolbar, this runs as a Distance command with the
        /// centre-to-centre type. The first prompt asks for an arc.
        /// </summary>
        public void OpenDisCenterToCenter()
        {
            Measure_MeasureChangedTip(SMeasure.MEASURE_SHAPE_ARC);
            MeasureCommandManager measureCommandManager = mainwin.viewControl.GetMeasureCommandManager();
            SMeasureCommand command = measureCommandManager.GetCurrentCommand();
            if (command != null)
            {
                if (command.Measure.GetMeasureType() != SMeasure.MEASURE_TYPE_CENTER_CENTER_DISTANCE)
                {
                    measureCommandManager.CloseCurrentCommand();
                    measureCommandManager.ExcuateCmmand(MeasureCommandType.Distance, SMeasure.MEASURE_TYPE_CENTER_CENTER_DISTANCE);
                }
                else
                {
                    measureCommandManager.ExecuteEditCommand();
                    HideMeasureTip();
                }
            }
            else
            {
                measureCommandManager.ExcuateCmmand(MeasureCommandType.Distance, SMeasure.MEASURE_TYPE_CENTER_CENTER_DISTANCE);
            }
        }
        

        /// <summary>
        /// Uses the Radius command type with the radius measure type, asking for an arc first.
        /// </summary>
        public void OpenRadiusCommand()
        {
            Measure_MeasureChangedTip(SMeasure.MEASURE_SHAPE_ARC);
            MeasureCommandManager measureCommandManager = mainwin.viewControl.GetMeasureCommandManager();
            SMeasureCommand command = measureCommandManager.GetCurrentCommand();
            if (command != null)
            {
                if (command.Measure.GetMeasureType() != SMeasure.MEASURE_TYPE_RADIUS)
                {
                    measureCommandManager.CloseCurrentCommand();
                    measureCommandManager.ExcuateCmmand(MeasureCommandType.Radius, SMeasure.MEASURE_TYPE_RADIUS);
                }
                else
                {
                    measureCommandManager.ExecuteEditCommand();
                    HideMeasureTip();
                }
            }
            else
            {
                measureCommandManager.ExcuateCmmand(MeasureCommandType.Radius, SMeasure.MEASURE_TYPE_RADIUS);
            }
        }

        /// <summary>
        /// Runs as a Distance command with the shaft-to-shaft type, after asking for an arc.
        /// </summary>
        private void OpenAxisCommand()
        {
            Measure_MeasureChangedTip(SMeasure.MEASURE_SHAPE_ARC);
            MeasureCommandManager measureCommandManager = mainwin.viewControl.GetMeasureCommandManager();
            SMeasureCommand command = measureCommandManager.GetCurrentCommand();
            if (command != null)
            {
                if (command.Measure.GetMeasureType() != SMeasure.MEASURE_TYPE_SHAFT_SHAFT_DISTANCE)
                {
                    measureCommandManager.CloseCurrentCommand();
                    measureCommandManager.ExcuateCmmand(MeasureCommandType.Distance, SMeasure.MEASURE_TYPE_SHAFT_SHAFT_DISTANCE);
                }
                else
                {
                    measureCommandManager.ExecuteEditCommand();
                    HideMeasureTip();
                }
            }
            else
            {
                measureCommandManager.ExcuateCmmand(MeasureCommandType.Distance, SMeasure.MEASURE_TYPE_SHAFT_SHAFT_DISTANCE);
            }
        }

        /// <summary>
        /// Despite the close-like name of its target, this deletes the selected measures.
        /// </summary>
        private void buttonDelete_Click(object sender, RoutedEventArgs e)
        {
            CloseMeasureMenu();
        }

        /// <summary>
        /// 删除相应的测量距离
        /// </summary>
        public void CloseMeasureMenu()
        {
            // Removes every selected measure from both the selector and the measure manager. When
            // recording, it records a delete macro per measure that has a GUID.
            Selector selector = mainwin.viewControl.Selector;
            // The macro manager is fetched once, before the loop, even when recording is off.
            CLICMacrosManager recordMacroManager = mainwin.GetMeetingUserManager().GetMacroManager();

            List<SShape> shape = selector.GetShapes();
            // Measures are gathered into their own list first. The removal loop then walks this
            // list, so it is unaffected if RemoveShape changes the list that GetShapes returned.
            List<SShape> measures = new List<SShape>();
            if (shape != null && shape.Count > 0)
            {
                MeasureManager measureManager = mainwin.viewControl.GetMeasureManager();

                foreach (SShape s in shape)
                {
                    // Selected shapes that are not measures stay selected and are left alone.
                    if (s is SMeasure)
                    {
                        measures.Add(s);
                    }
                }
                foreach (SShape s in measures)
                {
                    SMeasure measure = (SMeasure)s;
                    // The measure is dropped from the selection before it is removed from the
                    // manager.
                    selector.RemoveShape(s);
                    measureManager.Remove(measure);

                    // guid存在就是删除存在的，如果guid不存在就是要创建的，因为创建的没注册guid所以为null
                    string guid = measure.GetGUID();
                    // A measure without a GUID was never registered, so it gets no delete macro.
                    // The loop then goes on, so any measures after it in the list are still
                    // removed.
                    if (string.IsNullOrEmpty(guid)) continue;
                    // Recording is checked per measure, inside the loop.
                    if (mainwin.GetMeetingUserManager().IsRecord())
                    {
                        // The delete macro identifies the measure by GUID alone.
                        CLIMeasureDistanceMacro macro = CLIMeasureDistanceMacro.CreateDeleteMeasureDistance(guid);
                        string description = ControlResource.FindString("measureDistanceMacroDel");
                        macro.SetDescription(description);
                        recordMacroManager.Record(macro);
                    }
                }
            }

        }
        #endregion
        #region 清理缓存文件
        /// <summary>
        /// 清理缓存文件夹
        /// </summary>
        /// <param name="dir"></param>
        private void ClearTempSource(string dir)
        {
            //创建文件夹
            if (!Directory.Exists(dir))
            {
                // A missing folder is created and the method returns at once, since there is
                // nothing to delete.
                DirectoryInfo di = new DirectoryInfo(dir);
                di.Create();
                return;
            }
            //获取这个文件名目录下的信息
            string[] fileDir = Directory.GetFileSystemEntries(dir);

            // Entries are read once up front, so items created during the loop are not visited.
            for (int n = 0; n < fileDir.Length; n++)
            {
                // File.Exists separates files from folders; anything that is not a file is treated
                // as a folder.
                if (File.Exists(fileDir[n]))
                {
                    // The read-only check searches the attribute enum's text. For example,
                    // "ReadOnly, Archive" contains ReadOnly, so the attributes are reset to Normal
                    // before deletion, because File.Delete refuses read-only files.
                    FileInfo file = new FileInfo(fileDir[n]);
                    //将文件属性设置为标准文件
                    if (!(file.Attributes.ToString().IndexOf("ReadOnly") == -1))
                        file.Attributes = FileAttributes.Normal;
                    File.Delete(fileDir[n]);
                }
                else
                {
                    // A subfolder is recursed into only when it holds files directly, and then it
                    // is deleted by its path without the recursive flag. That call requires the
                    // subfolder to be empty by then.
                    DirectoryInfo info = new DirectoryInfo(fileDir[n]);
                    if (info.GetFiles().Length != 0)
                    {
                        //如果缓存文件下有文件夹，继续信息到文件夹
                        ClearTempSource(info.FullName);
                    }
                    Directory.Delete(fileDir[n]);
                }
            }
        }

        #endregion

        #region 角度
        /// <summary>
        /// Only the other two angle buttons are unchecked. Then the shared pattern runs with the
        /// line-to-line angle type, asking for a line first.
        /// </summary>
        private void buttonAngleLL_Click(object sender, RoutedEventArgs e)
        {
            Measure_MeasureChangedTip(SMeasure.MEASURE_SHAPE_LINE);
            buttonAngleLF.IsChecked = false;
            buttonAngleFF.IsChecked = false;
            MeasureCommandManager measureCommandManager = mainwin.viewControl.GetMeasureCommandManager();
            SMeasureCommand command = measureCommandManager.GetCurrentCommand();
            if (command != null)
            {
                if (command.Measure.GetMeasureType() != SMeasure.MEASURE_TYPE_LINE_LINE_ANGLE)
                {
                    measureCommandManager.CloseCurrentCommand();
                    measureCommandManager.ExcuateCmmand(MeasureCommandType.Angle, SMeasure.MEASURE_TYPE_LINE_LINE_ANGLE);
                }
                else
                {
                    measureCommandManager.ExecuteEditCommand();
                    HideMeasureTip();
                }
            }
            else
            {
                measureCommandManager.ExcuateCmmand(MeasureCommandType.Angle, SMeasure.MEASURE_TYPE_LINE_LINE_ANGLE);
            }
        }
        /// <summary>
        /// Follows the shared pattern with the line-to-face angle type, asking for a line first.
        /// </summary>
        private void buttonAngleLF_Click(object sender, RoutedEventArgs e)
        {
            Measure_MeasureChangedTip(SMeasure.MEASURE_SHAPE_LINE);
            buttonAngleLL.IsChecked = false;
            buttonAngleFF.IsChecked = false;
            MeasureCommandManager measureCommandManager = mainwin.viewControl.GetMeasureCommandManager();
            SMeasureCommand command = measureCommandManager.GetCurrentCommand();
            if (command != null)
            {
                if (command.Measure.GetMeasureType() != SMeasure.MEASURE_TYPE_LINE_FACE_ANGLE)
                {
                    measureCommandManager.CloseCurrentCommand();
                    measureCommandManager.ExcuateCmmand(MeasureCommandType.Angle, SMeasure.MEASURE_TYPE_LINE_FACE_ANGLE);
                }
                else
                {
                    measureCommandManager.ExecuteEditCommand();
                    HideMeasureTip();
                }
            }
            else
            {
                measureCommandManager.ExcuateCmmand(MeasureCommandType.Angle, SMeasure.MEASURE_TYPE_LINE_FACE_ANGLE);
            }
        }
        /// <summary>
        /// Follows the shared pattern with the face-to-face angle type, asking for a face first.
        /// </summary>
        private void buttonAngleFF_Click(object sender, RoutedEventArgs e)
        {
            Measure_MeasureChangedTip(SMeasure.MEASURE_SHAPE_FACE);
            buttonAngleLL.IsChecked = false;
            buttonAngleLF.IsChecked = false;
            MeasureCommandManager measureCommandManager = mainwin.viewControl.GetMeasureCommandManager();
            SMeasureCommand command = measureCommandManager.GetCurrentCommand();
            if (command != null)
            {
                if (command.Measure.GetMeasureType() != SMeasure.MEASURE_TYPE_FACE_FACE_ANGLE)
                {
                    measureCommandManager.CloseCurrentCommand();
                    measureCommandManager.ExcuateCmmand(MeasureCommandType.Angle, SMeasure.MEASURE_TYPE_FACE_FACE_ANGLE);
                }
                else
                {
                    measureCommandManager.ExecuteEditCommand();
                    HideMeasureTip();
                }
            }
            else
            {
                measureCommandManager.ExcuateCmmand(MeasureCommandType.Angle, SMeasure.MEASURE_TYPE_FACE_FACE_ANGLE);
            }
        }
        /// <summary>
        /// Does the same removal as CloseMeasureMenu, but fetches the macro manager inside the loop
        /// and only while recording.
        /// </summary>
        private void buttonAngleDelete_Click(object sender, RoutedEventArgs e)
        {
            Selector selector = mainwin.viewControl.Selector;
            List<SShape> shape = selector.GetShapes();
            List<SShape> measures = new List<SShape>();
            if (shape != null && shape.Count > 0)
            {
                MeasureManager measureManager = mainwin.viewControl.GetMeasureManager();

                // Non-measure shapes are skipped and stay selected.
                foreach (SShape s in shape)
                {
                    if (s is SMeasure)
                    {
                        measures.Add(s);
                    }
                }
                // The removal loop walks the separate list, not the selector's list.
                foreach (SShape s in measures)
                {
                    SMeasure measure = (SMeasure)s;
                    selector.RemoveShape(s);
                    measureManager.Remove(measure);

                    // guid存在就是删除存在的，如果guid不存在就是要创建的，因为创建的没注册guid所以为null
                    string guid = measure.GetGUID();
                    // A measure without a GUID was never registered, so it gets no delete macro.
                    // The loop then goes on, so any measures after it in the list are still
                    // removed.
                    if (string.IsNullOrEmpty(guid)) continue;
                    if (mainwin.GetMeetingUserManager().IsRecord())
                    {
                        CLICMacrosManager macroManager = mainwin.GetMeetingUserManager().GetMacroManager();
                        CLIMeasureDistanceMacro macro = CLIMeasureDistanceMacro.CreateDeleteMeasureDistance(guid);
                        string description = ControlResource.FindString("measureDistanceMacroDel");
                        macro.SetDescription(description);
                        macroManager.Record(macro);
                    }
                }
            }
        }
        #endregion
        #region 属性
        /// <summary>
        /// 重置按钮状态
        /// </summary>
        public void AttributesButtonReset()
        {
            // Unchecks the four attribute buttons, clears the whole selection and hides the
            // property panel and prompt. It then runs ClearButtonCheck, which unchecks all other
            // toolbar buttons as well.
            buttonAttributesHole.IsChecked = false;
            buttonAttributesLine.IsChecked = false;
            buttonAttributesSurface.IsChecked = false;
            buttonAttributesDot.IsChecked = false;
            mainwin.viewControl.Selector.Clear();
            HidePropertyInfo();
            HideMeasureTip();
            ClearButtonCheck();
        }
        /// <summary>
        /// The property panel is hidden before the command starts. Then the shared pattern runs
        /// with the point-coordinate type, asking for a point.
        /// </summary>
        private void buttonAttributesDot_Click(object sender, RoutedEventArgs e)
        {
            Measure_MeasureChangedTip(SMeasure.MEASURE_SHAPE_PNT);
            buttonAttributesHole.IsChecked = false;
            buttonAttributesLine.IsChecked = false;
            buttonAttributesSurface.IsChecked = false;
            HidePropertyInfo();
            MeasureCommandManager measureCommandManager = mainwin.viewControl.GetMeasureCommandManager();
            SMeasureCommand command = measureCommandManager.GetCurrentCommand();
            if (command != null)
            {
                if (command.Measure.GetMeasureType() != SMeasure.MEASURE_TYPE_PNT_COORD)
                {
                    measureCommandManager.CloseCurrentCommand();  
                    measureCommandManager.ExcuateCmmand(MeasureCommandType.Attributes, SMeasure.MEASURE_TYPE_PNT_COORD);
                }
                else
                {
                    measureCommandManager.ExecuteEditCommand();
                    HideMeasureTip();
                }
            }
            else
            {
                measureCommandManager.ExcuateCmmand(MeasureCommandType.Attributes, SMeasure.MEASURE_TYPE_PNT_COORD);
            }
        }
        /// <summary>
        /// Hides the property panel, then follows the shared pattern with the length type, asking
        /// for a line.
        /// </summary>
        private void buttonAttributesLine_Click(object sender, RoutedEventArgs e)
        {
            Measure_MeasureChangedTip(SMeasure.MEASURE_SHAPE_LINE);
            buttonAttributesHole.IsChecked = false;
            buttonAttributesDot.IsChecked = false;
            buttonAttributesSurface.IsChecked = false;
            HidePropertyInfo();
            MeasureCommandManager measureCommandManager = mainwin.viewControl.GetMeasureCommandManager();
            SMeasureCommand command = measureCommandManager.GetCurrentCommand();
            if (command != null)
            {
                if (command.Measure.GetMeasureType() != SMeasure.MEASURE_TYPE_LENGTH)
                {
                    measureCommandManager.CloseCurrentCommand();
                    measureCommandManager.ExcuateCmmand(MeasureCommandType.Attributes, SMeasure.MEASURE_TYPE_LENGTH);
                }
                else
                {
                    measureCommandManager.ExecuteEditCommand();
                    HideMeasureTip();
                }
            }
            else
            {
                measureCommandManager.ExcuateCmmand(MeasureCommandType.Attributes, SMeasure.MEASURE_TYPE_LENGTH);
            }
        }
        /// <summary>
        /// Hides the property panel, then follows the shared pattern with the circle type, asking
        /// for a face.
        /// </summary>
        private void buttonAttributesSurface_Click(object sender, RoutedEventArgs e)
        {
            Measure_MeasureChangedTip(SMeasure.MEASURE_SHAPE_FACE);
            buttonAttributesHole.IsChecked = false;
            buttonAttributesDot.IsChecked = false;
            buttonAttributesLine.IsChecked = false;
            HidePropertyInfo();
            MeasureCommandManager measureCommandManager = mainwin.viewControl.GetMeasureCommandManager();
            SMeasureCommand command = measureCommandManager.GetCurrentCommand();
            if (command != null)
            {
                if (command.Measure.GetMeasureType() != SMeasure.MEASURE_TYPE_CIRCLE)
                {
                    measureCommandManager.CloseCurrentCommand();
                    measureCommandManager.ExcuateCmmand(MeasureCommandType.Attributes, SMeasure.MEASURE_TYPE_CIRCLE);
                }
                else
                {
                    measureCommandManager.ExecuteEditCommand();
                    HideMeasureTip();
                }
            }
            else
            {
                measureCommandManager.ExcuateCmmand(MeasureCommandType.Attributes, SMeasure.MEASURE_TYPE_CIRCLE);
            }
        }
        /// <summary>
        /// The selection is cleared before the model property command starts. The property panel is
        /// hidden afterwards, not before.
        /// </summary>
        private void buttonAttributesHole_Click(object sender, RoutedEventArgs e)
        {
            mainwin.viewControl.Selector.Clear();
            MeasureModelProperty();
            HidePropertyInfo();
        }
        /// <summary>
        /// 零件属性
        /// </summary>
        public void MeasureModelProperty()
        {
            // Public, so it can start the model attribute command from outside. It unchecks the
            // other three attribute buttons but not the hole button, then follows the shared
            // pattern with the model type.
            Measure_MeasureChangedTip(SMeasure.MEASURE_SHAPE_MODEL);
            buttonAttributesLine.IsChecked = false;
            buttonAttributesDot.IsChecked = false;
            buttonAttributesSurface.IsChecked = false;
            MeasureCommandManager measureCommandManager = mainwin.viewControl.GetMeasureCommandManager();
            SMeasureCommand command = measureCommandManager.GetCurrentCommand();
            if (command != null)
            {
                if (command.Measure.GetMeasureType() != SMeasure.MEASURE_TYPE_MODEL)
                {
                    measureCommandManager.CloseCurrentCommand();
                    measureCommandManager.ExcuateCmmand(MeasureCommandType.Attributes, SMeasure.MEASURE_TYPE_MODEL);
                }
                else
                {
                    measureCommandManager.ExecuteEditCommand();
                    HideMeasureTip();
                }
            }
            else
            {
                measureCommandManager.ExcuateCmmand(MeasureCommandType.Attributes, SMeasure.MEASURE_TYPE_MODEL);
            }
        }
        #endregion

        #region 按钮事件

        /// <summary>
        /// 关闭面板
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void buttonClose_Click(object sender, RoutedEventArgs e)
        {

            // There are two close paths. When the bottom toolbar reports its OCX state as open,
            // Close does the full teardown that hides this control and removes every measure.
            // Otherwise the measures stay and only the command, selection mode, ribbon and panels
            // are reset.
            if (mainwin.toolbarBottom.isOCXOpen == true)
            {
                Close();
            }
            else
            {
                // The Clear split button is looked up by name in the main ribbon and re-enabled.
                // FindName returns null if it is not there, and the null check then skips it.
                RibbonSplitButton buttonOther = ((FrameworkElement)PluginToolBar.MainRibbonMenu).FindName("Clear") as RibbonSplitButton;
                if (null != buttonOther)
                {
                    buttonOther.IsEnabled = true;
                }
                // The current command ends and the viewer returns to the SELECT_NOREAL select type
                // with every shape type pickable, before the frame quits its command.
                MeasureCommandManager manager = mainwin.viewControl.GetMeasureCommandManager();
                manager.CloseCurrentCommand();
                manager.GetSviewControl().GetNViewer().SetSelectType((int)ViewParameter.SelectType.SELECT_NOREAL);
                mainwin.viewControl.PickShapeType = (int)PickShapeType.SHAPE_TYPE_ALL;
                HideMeasureTip();
                mainwin.QuitCommand();

                // With no macro manager, or while not recording, all commands are closed and the
                // temporary measure folder is emptied. During recording both are kept.
                CLICMacrosManager macroManager = mainwin.GetMeetingUserManager().GetMacroManager();
                if (macroManager == null || !macroManager.IsRecord())
                {
                    ClearMeasureCommand();
                    ClearSaveFile();
                }
                //由于测量工具打开的时候，底部工具栏会关闭，而下面又没有改变底部工具栏的值，所以在这边先直接更改底部工具栏的值
                if (mainwin.GetMeetingUserManager().IsRecord())
                {
                    // Both the main and the bottom toolbars are shown again only while recording.
                    mainwin.toolbarMain.Visibility = Visibility.Visible;
                    mainwin.toolbarBottom.Visibility = Visibility.Visible;
                }
                // IsShowPorperty is static, so the detail panel reopens if it was on before the
                // measure panel took over.
                if (ToolAssemblyViewControl.IsShowPorperty)
                {
                    ToolAssemblyViewControl control = mainwin.GetAssemblyViewControl();
                    control.OpenShowPorperty();
                }
                ClearButtonCheck();
                HidePropertyInfo();

                mainwin.viewControl.GetParameters().SelectionEffect = 1;
            }
            // Mutex commands are released on both close paths.
            mainwin.CloseMutexCommand();
        }
        /// <summary>
        /// Full teardown. It ends the current and all other commands, resets the selection mode,
        /// removes every measure from the manager and empties the temporary folder. It also clears
        /// IsCommand, empties the frame's gridControl children and hides this control.
        /// </summary>
        public void CloseMeasureCommand()
        {
           
            MeasureCommandManager manager = mainwin.viewControl.GetMeasureCommandManager();
            manager.CloseCurrentCommand();
            manager.GetSviewControl().GetNViewer().SetSelectType((int)ViewParameter.SelectType.SELECT_NOREAL);
            mainwin.viewControl.PickShapeType = (int)PickShapeType.SHAPE_TYPE_ALL;
            // CloseAllCommand runs after the current command has been closed and the selection
            // mode reset.
            manager.CloseAllCommand();
            mainwin.viewControl.GetMeasureManager().Clear();
            ClearSaveFile();
            HideMeasureTip();
            mainwin.IsCommand = false;
            mainwin.gridControl.Children.Clear();
            this.Visibility = Visibility.Hidden;
            ClearButtonCheck();
        }
        public void Close()
        {
            // CloseMeasureCommand already closes all commands and empties the folder. The
            // conditional block below repeats both when not recording.
            CloseMeasureCommand();
            CLICMacrosManager macroManager = mainwin.GetMeetingUserManager().GetMacroManager();
            if (macroManager == null || !macroManager.IsRecord())
            {
                ClearMeasureCommand();
                ClearSaveFile();
            }
            //如果打开了细节面板
            if (ToolAssemblyViewControl.IsShowPorperty)
            {
                // The detail panel is reopened last, after the teardown, if the static flag says
                // it was showing.
                ToolAssemblyViewControl control = mainwin.GetAssemblyViewControl();
                control.OpenShowPorperty();
            }
        }
        /// <summary>
        /// Removes only the two handlers that AddDelegate adds. Call it once per AddDelegate, since
        /// removing a handler that was never added has no effect and leaves nothing to undo.
        /// </summary>
        public void CloseDelegate()
        {
            mainwin.viewControl.MeasureChangedTipMessageType -= Measure_MeasureChangedTip; //状态改变事件
            mainwin.viewControl.MeasurePropertyString -= Measure_MeasurePropertyString;    //属性信息
        }
        /// <summary>
        /// Called by the constructor. The handler then receives the prompt codes that
        /// Measure_MeasureChangedTip maps to label text or toasts.
        /// </summary>
        public void AddDelegate()
        {
            mainwin.viewControl.MeasureChangedTipMessageType += Measure_MeasureChangedTip; //状态改变事件
            mainwin.viewControl.MeasurePropertyString += Measure_MeasurePropertyString;    //属性信息
        }

        /// <summary>
        /// 清理当前的状态
        /// </summary>
        private void ClearMeasureCommand()
        {
            // Closes every command the manager holds, not only the current one.
            mainwin.viewControl.GetMeasureCommandManager().CloseAllCommand();
        }
        /// <summary>
        /// 重置为默认选择项
        /// </summary>
        private void ClearButtonCheck()
        {
            // Unchecks all seventeen buttons across the distance, angle, attribute and circular
            // toolbars. It changes no command state.
            buttonDL.IsChecked = false;
            buttonPS.IsChecked = false;
            buttonLL.IsChecked = false;
            buttonLS.IsChecked = false;
            buttonSS.IsChecked = false;
            buttonDD.IsChecked = false;
            buttonDiameter.IsChecked = false;
            buttonRadius.IsChecked = false;
            buttonAngleLL.IsChecked = false;
            buttonAngleLF.IsChecked = false;
            buttonAngleFF.IsChecked = false;
            buttonAttributesDot.IsChecked = false;
            buttonAttributesLine.IsChecked = false;
            buttonAttributesSurface.IsChecked = false;
            buttonAttributesHole.IsChecked = false;
            buttondiametercircle.IsChecked = false;
            buttonradiusaxis.IsChecked = false;
        }
        /// <summary>
        /// 关闭测量tip
        /// </summary>
        public void HideMeasureTip()
        {
            // Only hides the label; its text stays until the next prompt code replaces it.
            mainwin.measureTip.Visibility = Visibility.Hidden;
        }

        private void CloseCurrentCmd()
        {
            // Closes the current command only when one exists, so calling it with nothing running
            // does nothing.
            MeasureCommandManager measureCommandManager = mainwin.viewControl.GetMeasureCommandManager();
            SMeasureCommand command = measureCommandManager.GetCurrentCommand();
            if (command != null)
            {
                measureCommandManager.CloseCurrentCommand();
            }
        }
        // 关闭属性面板
        public void ClosePropertyForm()
        {
            // Removes the panel from the frame's left tree grid and forgets it. The next property
            // string fetches the frame's panel again.
            if (propertyInfo != null)
            {
                mainwin.gridLeftTree.Children.Remove(propertyInfo);
                propertyInfo = null;
            }
        }

        private void HidePropertyInfo()
        {
            // Does nothing until a property string has set the field.
            if (propertyInfo != null)
            {
                propertyInfo.Visibility = Visibility.Hidden;
            }
        }


        /// <summary>
        /// 底部打开测量命令时生成宏
        /// </summary>
        public void addMacro()
        {
            // Records an open macro described by the measureDistanceMacroOpenToolbar text, only
            // while recording. Otherwise it does nothing.
            if (mainwin.GetMeetingUserManager().IsRecord())
            {
                CLICMacrosManager recordMacroManager = mainwin.GetMeetingUserManager().GetMacroManager();
                CLIMeasureDistanceMacro measureOpenMacro = CLIMeasureDistanceMacro.Open();
                string description = ControlResource.FindString("measureDistanceMacroOpenToolbar");
                measureOpenMacro.SetDescription(description);
                recordMacroManager.Record(measureOpenMacro);
            }
        }
        #endregion
    }
}
