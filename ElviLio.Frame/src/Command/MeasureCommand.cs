/*
 * Drives measurement tools for an SViewFrame's 3D view. Each public measuring method shows a
 * prompt in the frame's measureTip label, then works with the view's MeasureCommandManager. If the
 * current command already measures the requested type, that command is switched to edit and the
 * prompt hidden. Otherwise any current command is closed and a new one started with a category
 * (distance, angle or attribute) and a measure type. The exit and close paths shut down commands,
 * reset selection, hide the prompt and empty a temporary measure folder. DeleteMeasureMenu removes
 * selected measures and, while a meeting recording runs, records a delete macro for each one.
 */
using System;
using System.Collections.Generic;
using netoaster;
using System.Windows.Controls;
using System.Windows;
using M3DCLI;
using ElviLio.Base.Utils;
using System.Windows.Forms;
using ElviLio.Base;
using System.IO;
using TeamWorkCLI;

namespace ElviLio.Frame.Command
{
    /// <summary>
    /// Every method except ExecuteAction dereferences sviewFrame without a null check, so an
    /// instance must be built with a frame before any measuring method is called.
    /// </summary>
    public class MeasureCommand
    {
        public SViewFrame sviewFrame = null;

        /// <summary>
        /// Property panel hosted in the frame's gridLeftTree; ClosePropertyForm detaches it and
        /// resets this field, so a non-null value means the panel is still in that grid.
        /// </summary>
        public PropertyInfo propertyInfo = null;

        public MeasureCommand(SViewFrame sviewFrame)
        {

            this.sviewFrame = sviewFrame;
        }

        /// <summary>
        /// Reports only whether a frame is attached; it starts or changes no measurement.
        /// </summary>
        public virtual bool ExecuteAction()
        {
            if (this.sviewFrame == null)
                return false;
            return true;
        }
        #region 点-点
        /// <summary>
        /// Three outcomes: a current point-to-point distance command is put into edit mode and the
        /// prompt hidden; a current command of another type is closed and replaced; no current
        /// command starts point-to-point distance directly. Each distance, angle and attribute
        /// method below follows this same pattern with its own measure type.
        /// </summary>
        public void PtToPtCommand()
        {
            // 显示测量提示
            Measure_MeasureChangedTip((int)SMeasure.MEASURE_FRIST_SHAPE_PNT);

            // 点、点测量命令
            ElviLio.Base.MeasureCommand.MeasureCommandManager mgr = sviewFrame.viewControl.GetMeasureCommandManager();
            // GetMeasureCommandManager is looked up on each call rather than cached, so the
            // manager in use is whatever the view control returns at that moment.
            ElviLio.Base.MeasureCommand.SMeasureCommand currentCmd = mgr.GetCurrentCommand();
            if (currentCmd != null)
            {
                if (currentCmd.Measure.GetMeasureType() == (int)SMeasure.MEASURE_TYPE_PNT_PNT_DISTANCE)
                {
                    mgr.ExecuteEditCommand();

                    // In this branch the prompt shown at the top of the method is hidden again,
                    // and HideMeasureTip also detaches the property panel.
                    HideMeasureTip();
                }
                else
                {
                    // The current command is closed before the replacement starts, so the old tool
                    // does not stay current alongside the new one.
                    mgr.CloseCurrentCommand();
                    mgr.ExcuateCmmand(ElviLio.Base.MeasureCommand.MeasureCommandType.MEASURE_DIST,SMeasure.MEASURE_TYPE_PNT_PNT_DISTANCE);
                }
            }
            else
            {
                mgr.ExcuateCmmand(ElviLio.Base.MeasureCommand.MeasureCommandType.MEASURE_DIST,SMeasure.MEASURE_TYPE_PNT_PNT_DISTANCE);
            }
            
        }
        #endregion

         #region 点-线
        /// <summary>
        /// Same edit-or-replace switch as PtToPtCommand, keyed on point-to-line distance, with the
        /// MEASURE_SHAPE_PNT prompt.
        /// </summary>
        public void PntToLineCommand()
        {
            // 显示测量提示
            Measure_MeasureChangedTip((int)SMeasure.MEASURE_SHAPE_PNT);

            // 点、线测量命令
            ElviLio.Base.MeasureCommand.MeasureCommandManager mgr = sviewFrame.viewControl.GetMeasureCommandManager();
            ElviLio.Base.MeasureCommand.SMeasureCommand currentCmd = mgr.GetCurrentCommand();
            if (currentCmd != null)
            {
                if (currentCmd.Measure.GetMeasureType() == (int)SMeasure.MEASURE_TYPE_PNT_LINE_DISTANCE)
                {
                    mgr.ExecuteEditCommand();

                    HideMeasureTip();
                }
                else
                {
                    mgr.CloseCurrentCommand();
                    mgr.ExcuateCmmand(ElviLio.Base.MeasureCommand.MeasureCommandType.MEASURE_DIST, SMeasure.MEASURE_TYPE_PNT_LINE_DISTANCE);
                }
            }
            else
            {
                mgr.ExcuateCmmand(ElviLio.Base.MeasureCommand.MeasureCommandType.MEASURE_DIST,SMeasure.MEASURE_TYPE_PNT_LINE_DISTANCE);
            }
        }
        #endregion

         #region 点-面
        /// <summary>
        /// Same switch, keyed on point-to-face distance; the prompt code is the same one
        /// PtToPtCommand uses.
        /// </summary>
        public void PntToFaceCommand()
        {
            // 显示测量提示
            Measure_MeasureChangedTip((int)SMeasure.MEASURE_FRIST_SHAPE_PNT);

            // 点、面测量命令
            ElviLio.Base.MeasureCommand.MeasureCommandManager mgr = sviewFrame.viewControl.GetMeasureCommandManager();
            ElviLio.Base.MeasureCommand.SMeasureCommand currentCmd = mgr.GetCurrentCommand();
            if (currentCmd != null)
            {
                if (currentCmd.Measure.GetMeasureType() == (int)SMeasure.MEASURE_TYPE_PNT_FACE_DISTANCE)
                {
                    mgr.ExecuteEditCommand();

                    HideMeasureTip();
                }
                else
                {
                    mgr.CloseCurrentCommand();
                    mgr.ExcuateCmmand(ElviLio.Base.MeasureCommand.MeasureCommandType.MEASURE_DIST, SMeasure.MEASURE_TYPE_PNT_FACE_DISTANCE);
                }
            }
            else
            {
                mgr.ExcuateCmmand(ElviLio.Base.MeasureCommand.MeasureCommandType.MEASURE_DIST,SMeasure.MEASURE_TYPE_PNT_FACE_DISTANCE);
            }
        }
        #endregion

         #region 线-线
        /// <summary>
        /// Same switch, keyed on line-to-line distance, starting the prompt from the line shape
        /// code.
        /// </summary>
        public void LineToLineLCommand()
        {
            // 显示测量提示
            Measure_MeasureChangedTip((int)SMeasure.MEASURE_SHAPE_LINE);

            // 线、线测量命令
            ElviLio.Base.MeasureCommand.MeasureCommandManager mgr = sviewFrame.viewControl.GetMeasureCommandManager();
            ElviLio.Base.MeasureCommand.SMeasureCommand currentCmd = mgr.GetCurrentCommand();
            if (currentCmd != null)
            {
                if (currentCmd.Measure.GetMeasureType() == (int)SMeasure.MEASURE_TYPE_LINE_LINE_DISTANCE)
                {
                    mgr.ExecuteEditCommand();

                    HideMeasureTip();
                }
                else
                {
                    mgr.CloseCurrentCommand();
                    mgr.ExcuateCmmand(ElviLio.Base.MeasureCommand.MeasureCommandType.MEASURE_DIST, SMeasure.MEASURE_TYPE_LINE_LINE_DISTANCE);
                }
            }
            else
            {
                mgr.ExcuateCmmand(ElviLio.Base.MeasureCommand.MeasureCommandType.MEASURE_DIST,SMeasure.MEASURE_TYPE_LINE_LINE_DISTANCE);
            }
        }
        #endregion

         #region 线-面
        /// <summary>
        /// Same switch, keyed on line-to-face distance; the prompt starts from the line shape code.
        /// </summary>
        public void LineToFaceCommand()
        {
            // 显示测量提示
            Measure_MeasureChangedTip((int)SMeasure.MEASURE_SHAPE_LINE);

            // 线、面测量命令
            ElviLio.Base.MeasureCommand.MeasureCommandManager mgr = sviewFrame.viewControl.GetMeasureCommandManager();
            ElviLio.Base.MeasureCommand.SMeasureCommand currentCmd = mgr.GetCurrentCommand();
            if (currentCmd != null)
            {
                if (currentCmd.Measure.GetMeasureType() == (int)SMeasure.MEASURE_TYPE_LINE_FACE_DISTANCE)
                {
                    mgr.ExecuteEditCommand();
                    HideMeasureTip();
                }
                else
                {
                    mgr.CloseCurrentCommand();
                    mgr.ExcuateCmmand(ElviLio.Base.MeasureCommand.MeasureCommandType.MEASURE_DIST, SMeasure.MEASURE_TYPE_LINE_FACE_DISTANCE);
                }
            }
            else
            {
                mgr.ExcuateCmmand(ElviLio.Base.MeasureCommand.MeasureCommandType.MEASURE_DIST, SMeasure.MEASURE_TYPE_LINE_FACE_DISTANCE);
            }
        }
        #endregion

         #region 面-面
        /// <summary>
        /// Same switch, keyed on face-to-face distance, with the face shape prompt.
        /// </summary>
        public void FaceToFaceCommand()
        {
            // 显示测量提示
            Measure_MeasureChangedTip((int)SMeasure.MEASURE_SHAPE_FACE);

            // 面、面测量命令
            ElviLio.Base.MeasureCommand.MeasureCommandManager mgr = sviewFrame.viewControl.GetMeasureCommandManager();
            ElviLio.Base.MeasureCommand.SMeasureCommand currentCmd = mgr.GetCurrentCommand();
            if (currentCmd != null)
            {
                if (currentCmd.Measure.GetMeasureType() == (int)SMeasure.MEASURE_TYPE_FACE_FACE_DISTANCE)
                {
                    mgr.ExecuteEditCommand();

                    HideMeasureTip();
                }
                else
                {
                    mgr.CloseCurrentCommand();
                    mgr.ExcuateCmmand(ElviLio.Base.MeasureCommand.MeasureCommandType.MEASURE_DIST, SMeasure.MEASURE_TYPE_FACE_FACE_DISTANCE);
                }
            }
            else
            {
                mgr.ExcuateCmmand(ElviLio.Base.MeasureCommand.MeasureCommandType.MEASURE_DIST,SMeasure.MEASURE_TYPE_FACE_FACE_DISTANCE);
            }
        }
        #endregion

         #region 夹角测量-线-线
        /// <summary>
        /// Angle variant: a replacement is started under the MEASURE_ANGLE category instead of
        /// MEASURE_DIST, here for line-to-line angles.
        /// </summary>
        public void AngleLineToLineCommand()
        {
            // 显示测量提示
            Measure_MeasureChangedTip((int)SMeasure.MEASURE_SHAPE_LINE);

            // 线、线测量命令
            ElviLio.Base.MeasureCommand.MeasureCommandManager mgr = sviewFrame.viewControl.GetMeasureCommandManager();
            ElviLio.Base.MeasureCommand.SMeasureCommand currentCmd = mgr.GetCurrentCommand();
            if (currentCmd != null)
            {
                if (currentCmd.Measure.GetMeasureType() == (int)SMeasure.MEASURE_TYPE_LINE_LINE_ANGLE)
                {
                    mgr.ExecuteEditCommand();

                    HideMeasureTip();
                }
                else
                {
                    mgr.CloseCurrentCommand();
                    mgr.ExcuateCmmand(ElviLio.Base.MeasureCommand.MeasureCommandType.MEASURE_ANGLE, SMeasure.MEASURE_TYPE_LINE_LINE_ANGLE);
                }
            }
            else
            {
                mgr.ExcuateCmmand(ElviLio.Base.MeasureCommand.MeasureCommandType.MEASURE_ANGLE, SMeasure.MEASURE_TYPE_LINE_LINE_ANGLE);
            }
        }
        #endregion

         #region 夹角测量(线-面)
        /// <summary>
        /// Angle measure between a line and a face, started under MEASURE_ANGLE when no matching
        /// command is current.
        /// </summary>
        public void AngleLineToFaceCommand()
        {
            // 显示测量提示
            Measure_MeasureChangedTip((int)SMeasure.MEASURE_SHAPE_LINE);

            // 线、面测量命令
            ElviLio.Base.MeasureCommand.MeasureCommandManager mgr = sviewFrame.viewControl.GetMeasureCommandManager();
            ElviLio.Base.MeasureCommand.SMeasureCommand currentCmd = mgr.GetCurrentCommand();
            if (currentCmd != null)
            {
                if (currentCmd.Measure.GetMeasureType() == (int)SMeasure.MEASURE_TYPE_LINE_FACE_ANGLE)
                {
                    mgr.ExecuteEditCommand();

                    HideMeasureTip();
                }
                else
                {
                    mgr.CloseCurrentCommand();
                    mgr.ExcuateCmmand(ElviLio.Base.MeasureCommand.MeasureCommandType.MEASURE_ANGLE, SMeasure.MEASURE_TYPE_LINE_FACE_ANGLE);
                }
            }
            else
            {
                mgr.ExcuateCmmand(ElviLio.Base.MeasureCommand.MeasureCommandType.MEASURE_ANGLE,SMeasure.MEASURE_TYPE_LINE_FACE_ANGLE);
            }
        }
        #endregion

         #region /// <summary>夹角测量(面-面)
        /// <summary>
        /// Angle measure between two faces, started under MEASURE_ANGLE when no matching command is
        /// current.
        /// </summary>
        public void AngleFaceToFaceCommand()
        {
            // 显示测量提示
            Measure_MeasureChangedTip((int)SMeasure.MEASURE_SHAPE_FACE);

            // 面、面测量命令
            ElviLio.Base.MeasureCommand.MeasureCommandManager mgr = sviewFrame.viewControl.GetMeasureCommandManager();
            ElviLio.Base.MeasureCommand.SMeasureCommand currentCmd = mgr.GetCurrentCommand();
            if (currentCmd != null)
            {
                if (currentCmd.Measure.GetMeasureType() == (int)SMeasure.MEASURE_TYPE_FACE_FACE_ANGLE)
                {
                    mgr.ExecuteEditCommand();

                    HideMeasureTip();
                }
                else
                {
                    mgr.CloseCurrentCommand();
                    mgr.ExcuateCmmand(ElviLio.Base.MeasureCommand.MeasureCommandType.MEASURE_ANGLE, SMeasure.MEASURE_TYPE_FACE_FACE_ANGLE);
                }
            }
            else
            {
                mgr.ExcuateCmmand(ElviLio.Base.MeasureCommand.MeasureCommandType.MEASURE_ANGLE,SMeasure.MEASURE_TYPE_FACE_FACE_ANGLE);
            }
        }
        #endregion

         #region 测量点坐标
        /// <summary>
        /// Attribute variant: the property panel is detached after the prompt is shown but before
        /// the manager is consulted, and a new command uses the MEASURE_ATTRIBUTE category, here
        /// for point coordinates.
        /// </summary>
        public void AttributesDotCommand()
        {
            Measure_MeasureChangedTip((int)SMeasure.MEASURE_SHAPE_PNT);

            ClosePropertyForm();

            // 点、坐标测量命令
            ElviLio.Base.MeasureCommand.MeasureCommandManager mgr = sviewFrame.viewControl.GetMeasureCommandManager();
            ElviLio.Base.MeasureCommand.SMeasureCommand currentCmd = mgr.GetCurrentCommand();
            if (currentCmd != null)
            {
                if (currentCmd.Measure.GetMeasureType() == (int)SMeasure.MEASURE_TYPE_PNT_COORD)
                {
                    mgr.ExecuteEditCommand();

                    HideMeasureTip();
                }
                else
                {
                    mgr.CloseCurrentCommand();
                    mgr.ExcuateCmmand(ElviLio.Base.MeasureCommand.MeasureCommandType.MEASURE_ATTRIBUTE, SMeasure.MEASURE_TYPE_PNT_COORD);
                }
            }
            else
            {
                mgr.ExcuateCmmand(ElviLio.Base.MeasureCommand.MeasureCommandType.MEASURE_ATTRIBUTE,SMeasure.MEASURE_TYPE_PNT_COORD);
            }
        }
        #endregion

         #region 测量直线参数
        /// <summary>
        /// Attribute measure of a line's length; the panel is detached before the edit-or-replace
        /// switch.
        /// </summary>
        public void AttributesLineCommand()
        {
            Measure_MeasureChangedTip((int)SMeasure.MEASURE_SHAPE_LINE);

            ClosePropertyForm();

            // 直线测量命令
            ElviLio.Base.MeasureCommand.MeasureCommandManager mgr = sviewFrame.viewControl.GetMeasureCommandManager();
            ElviLio.Base.MeasureCommand.SMeasureCommand currentCmd = mgr.GetCurrentCommand();
            if (currentCmd != null)
            {
                if (currentCmd.Measure.GetMeasureType() == (int)SMeasure.MEASURE_TYPE_LENGTH)
                {
                    mgr.ExecuteEditCommand();

                    HideMeasureTip();
                }
                else
                {
                    mgr.CloseCurrentCommand();
                    mgr.ExcuateCmmand(ElviLio.Base.MeasureCommand.MeasureCommandType.MEASURE_ATTRIBUTE, SMeasure.MEASURE_TYPE_LENGTH);
                }
            }
            else
            {
                mgr.ExcuateCmmand(ElviLio.Base.MeasureCommand.MeasureCommandType.MEASURE_ATTRIBUTE,SMeasure.MEASURE_TYPE_LENGTH);
            }
        }
        #endregion

        #region 测量圆参数
        /// <summary>
        /// Attribute measure of a circle, started from the face shape prompt; the panel is detached
        /// before the switch.
        /// </summary>
        public void AttributesSurfaceCommand()
        {
            Measure_MeasureChangedTip((int)SMeasure.MEASURE_SHAPE_FACE);

            ClosePropertyForm();

            // 圆测量命令
            ElviLio.Base.MeasureCommand.MeasureCommandManager mgr = sviewFrame.viewControl.GetMeasureCommandManager();
            ElviLio.Base.MeasureCommand.SMeasureCommand currentCmd = mgr.GetCurrentCommand();
            if (currentCmd != null)
            {
                if (currentCmd.Measure.GetMeasureType() == (int)SMeasure.MEASURE_TYPE_CIRCLE)
                {
                    mgr.ExecuteEditCommand();

                    HideMeasureTip();
                }
                else
                {
                    mgr.CloseCurrentCommand();
                    mgr.ExcuateCmmand(ElviLio.Base.MeasureCommand.MeasureCommandType.MEASURE_ATTRIBUTE, SMeasure.MEASURE_TYPE_CIRCLE);
                }
            }
            else
            {
                mgr.ExcuateCmmand(ElviLio.Base.MeasureCommand.MeasureCommandType.MEASURE_ATTRIBUTE,SMeasure.MEASURE_TYPE_CIRCLE);
            }
        }
        #endregion
        
         #region 测量模型参数
        /// <summary>
        /// Unlike the other attribute methods, the measure is started first and the property panel
        /// detached afterwards.
        /// </summary>
        public void AttributesModelCommand()
        {
            MeasureModelProperty();

            ClosePropertyForm();
        }

        /// <summary>
        /// Performs the model measure switch without touching the property panel, except through
        /// HideMeasureTip in the edit branch.
        /// </summary>
        public void MeasureModelProperty()
        {
            Measure_MeasureChangedTip((int)SMeasure.MEASURE_SHAPE_MODEL);

            // 测量模型命令
            ElviLio.Base.MeasureCommand.MeasureCommandManager mgr = sviewFrame.viewControl.GetMeasureCommandManager();
            ElviLio.Base.MeasureCommand.SMeasureCommand currentCmd = mgr.GetCurrentCommand();
            if (currentCmd != null)
            {
                if (currentCmd.Measure.GetMeasureType() == (int)SMeasure.MEASURE_TYPE_MODEL)
                {
                    mgr.ExecuteEditCommand();

                    HideMeasureTip();
                }
                else
                {
                    mgr.CloseCurrentCommand();
                    mgr.ExcuateCmmand(ElviLio.Base.MeasureCommand.MeasureCommandType.MEASURE_ATTRIBUTE, SMeasure.MEASURE_TYPE_MODEL);
                }
            }
            else
            {
                mgr.ExcuateCmmand(ElviLio.Base.MeasureCommand.MeasureCommandType.MEASURE_ATTRIBUTE,SMeasure.MEASURE_TYPE_MODEL);
            }
        }
        #endregion

         #region 测量提示
        /// <summary>
        /// The label is made visible before the switch, so codes with no case of their own (2, 3,
        /// 10, 11 and any other value) show the label with whatever text it already held. Code 200
        /// leaves the label text unchanged and instead shows a fade-in toast at the top right with
        /// the invalid-measurement text and the "MsgInfo" resource as its title.
        /// </summary>
        public void Measure_MeasureChangedTip(int tipType)
        {
            sviewFrame.measureTip.Visibility = (System.Windows.Visibility)Visibility.Visible;
            switch (tipType)
            {
                case 1:
                    string textPointFirst = ControlResource.FindString("MeasureControl_First_Point");
                    sviewFrame.measureTip.Content = textPointFirst;
                    break;
                case 4:
                    string textPointSecond = ControlResource.FindString("MeasureControl_Second_Point");
                    sviewFrame.measureTip.Content = textPointSecond;
                    break;
                case 5:
                    string textLineSecond = ControlResource.FindString("MeasureControl_Second_Line");
                    sviewFrame.measureTip.Content = textLineSecond;
                    break;
                case 6:
                    string textFaceSecond = ControlResource.FindString("MeasureControl_Second_Plane");
                    sviewFrame.measureTip.Content = textFaceSecond;
                    break;
                case 7:
                    // Code 7 uses the first-point text, the same resource as code 1.
                    string textLineFirst = ControlResource.FindString("MeasureControl_First_Point");
                    sviewFrame.measureTip.Content = textLineFirst;
                    break;
                case 8:
                    string textFaceFirst = ControlResource.FindString("MeasureControl_First_Line");
                    sviewFrame.measureTip.Content = textFaceFirst;
                    break;
                case 9:
                    string textSurfaceFirst = ControlResource.FindString("MeasureControl_First_Plane");
                    sviewFrame.measureTip.Content = textSurfaceFirst;
                    break;
                case 12:
                    string textMeasureModel = ControlResource.FindString("MeasureControl_Measure_Model");
                    sviewFrame.measureTip.Content = textMeasureModel;
                    break;
                case 200:
                    string text = ControlResource.FindString("MeasureControl_Invalid_Measurement");

                    UIHelper.ShowInfo(sviewFrame, System.Windows.Application.Current.FindResource("MsgInfo") as string, text, ToasterPosition.TopRight, ToasterAnimation.FadeIn, 10.0);
                    break;
                case 501:
                    string textResult = ControlResource.FindString("MeasureControl_Result");
                    sviewFrame.measureTip.Content = textResult;
                    break;
                case 2:
                case 3:
                case 10:
                case 11:
                default:
                    break;
            }
        }
        #endregion

          #region 删除测量菜单
        /// <summary>
        /// 删除测量菜单项
        /// </summary>
        public void DeleteMeasureMenu()
        {
            // The macro manager is fetched before the selection is checked, so this line runs even
            // when nothing is selected.
            ElviLio.Base.Selector selector = sviewFrame.viewControl.Selector;
            CLICMacrosManager macrosManager = sviewFrame.GetMeetingUserManager().GetMacroManager();
            List<SShape> shapes = selector.GetShapes();
            // Measures are gathered into their own list first, so the removals below happen in a
            // loop that is not iterating the selector's shapes.
            List<SShape> types = new List<SShape>();
            // With no selection, or a null list, nothing is removed and no macro is recorded.
            if (shapes != null && shapes.Count > 0)
            {
                ElviLio.Base.Native.MeasureManager nativeManager = sviewFrame.viewControl.GetMeasureManager();

                foreach (SShape shape in shapes)
                {
                    if (shape is SMeasure)
                    {
                        types.Add(shape);
                    }
                }

                foreach (SShape shape in types)
                {
                    SMeasure measure = (SMeasure)shape;
                    // Each measure is dropped from both the selection and the native measure
                    // manager before its GUID is read, so removal happens whether or not a macro
                    // follows.
                    selector.RemoveShape(shape);
                    nativeManager.Remove(measure);
                    string guid = measure.GetGUID();
                    // A measure with no GUID gets no delete macro; later selected measures are
                    // still removed.
                    if (String.IsNullOrEmpty(guid))
                        continue;
                    // The recorded macro is built with CreateDeleteMeasureDistance for every
                    // measure, whatever its measure type, and carries a localized description.
                    if (sviewFrame.GetMeetingUserManager().IsRecord())
                    {
                        CLIMeasureDistanceMacro macro = CLIMeasureDistanceMacro.CreateDeleteMeasureDistance(guid);
                        string des = ControlResource.FindString("measureDistanceMacroDel");//删除操作
                        macro.SetDescription(des);
                        macrosManager.Record(macro);
                    }
                }
            }
        }
        #endregion

          #region 退出测量
        /// <summary>
        /// 退出测量
        /// </summary>
        public void ExitMeasureClick()
        {
            // The order is: close the current command, reset the viewer's selection type to none,
            // hide the prompt, then tell the frame to quit its command.
            ElviLio.Base.MeasureCommand.MeasureCommandManager mgr = sviewFrame.viewControl.GetMeasureCommandManager();

            mgr.CloseCurrentCommand();
            mgr.GetSviewControl().GetNViewer().SetSelectType((int)SView.SelectType.SelectType_None);
            HideMeasureTip();
            sviewFrame.QuitCommand();
            //记录宏
            CLICMacrosManager macrosManager = sviewFrame.GetMeetingUserManager().GetMacroManager();
            // The branch runs when there is no macro manager or it is not recording; during a
            // recording, other open commands and the temporary measure files are kept.
            if (macrosManager == null || (macrosManager != null && !macrosManager.IsRecord()))
            {
                ClearMeasureCommand();
                ClearSaveFile();
            }

            // IsShowPorperty is a static flag on ToolAssemblyViewControl; when it is set, the
            // assembly view's property display is reopened once measuring ends.
            if (ToolAssemblyViewControl.IsShowPorperty)
            {
                ToolAssemblyViewControl toolAssemblyViewControl = sviewFrame.GetAssemblyViewControl();
                toolAssemblyViewControl.OpenShowPorperty();
            }
        }
        #endregion

         #region 关闭测量窗口
        /// <summary>
        /// CloseMeasureCommand already closes every command and empties the temp folder
        /// unconditionally, so the recording check below only repeats those steps when not
        /// recording.
        /// </summary>
        public void Close()
        {
            CloseMeasureCommand();
            //记录宏
            CLICMacrosManager macrosManager = sviewFrame.GetMeetingUserManager().GetMacroManager();
            if (macrosManager == null || (macrosManager != null && !macrosManager.IsRecord()))
            {
                ClearMeasureCommand();
                ClearSaveFile();
            }

            if (ToolAssemblyViewControl.IsShowPorperty)
            {
                ToolAssemblyViewControl toolAssemblyViewControl = sviewFrame.GetAssemblyViewControl();
                toolAssemblyViewControl.OpenShowPorperty();
            }
        }
        #endregion

         #region 关闭测量命令
        /// <summary>
        /// Fuller shutdown than ExitMeasureClick: all commands are closed and every measure is
        /// cleared from the measure manager. The frame's IsCommand flag is reset, and every child
        /// of gridControl is removed, not only measure UI.
        /// </summary>
        public void CloseMeasureCommand()
        {
            ElviLio.Base.MeasureCommand.MeasureCommandManager mgr = sviewFrame.viewControl.GetMeasureCommandManager();

            mgr.CloseCurrentCommand();
            mgr.GetSviewControl().GetNViewer().SetSelectType((int)SView.SelectType.SelectType_None);
            mgr.CloseAllCommand();
            sviewFrame.viewControl.GetMeasureManager().Clear();

            ClearSaveFile();
            HideMeasureTip();
            sviewFrame.IsCommand = false;
            sviewFrame.gridControl.Children.Clear();
        }
        #endregion

        #region 隐藏测量提示窗口
        /// <summary>
        /// Hidden keeps the label's layout space in WPF, unlike Collapsed; the property panel is
        /// detached as part of hiding.
        /// </summary>
        public void HideMeasureTip()
        {
            sviewFrame.measureTip.Visibility = (System.Windows.Visibility)Visibility.Hidden;

            ClosePropertyForm();
        }
        #endregion

         #region 关闭属性窗口
        /// <summary>
        /// The null check makes repeated calls harmless; the panel is removed from gridLeftTree
        /// only once.
        /// </summary>
        private void ClosePropertyForm()
        {
            if (propertyInfo != null)
            {
                sviewFrame.gridLeftTree.Children.Remove(propertyInfo);
                propertyInfo = null;
            }
        }
        #endregion

        #region 清除测量命令
        private void ClearMeasureCommand()
        {
            sviewFrame.viewControl.GetMeasureCommandManager().CloseAllCommand();
        }
        #endregion

        #region 清除保存文件
        /// <summary>
        /// The path is built by appending to the work path parameter with forward slashes. For
        /// example, "C:\Work" becomes "C:\Work/data/temp/measure/".
        /// </summary>
        public void ClearSaveFile()
        {
            String path = SParameters.GetParameter("app_default_work_path") + "/data/temp/measure/";
            ClearTempSource(path);
        }

        /// <summary>
        /// Empties the directory but keeps the directory itself. A missing directory is created
        /// first, so the enumeration below does not throw DirectoryNotFoundException.
        /// </summary>
        private void ClearTempSource(String dir)
        {
            if (!Directory.Exists(dir))
            {
                DirectoryInfo info = new DirectoryInfo(dir);
                info.Create();
            }
            foreach (String file in Directory.GetFileSystemEntries(dir))
            {
                if (File.Exists(file))
                {
                    FileInfo info = new FileInfo(file);
                    // The attribute check matches "ReadOnly" in the flags' text, for example
                    // "ReadOnly, Archive". Setting Normal clears every attribute, because
                    // File.Delete throws on read-only files.
                    if (info.Attributes.ToString().IndexOf("ReadOnly") != -1)
                        info.Attributes = FileAttributes.Normal;
                    File.Delete(file);
                }
                else
                {
                    DirectoryInfo info = new DirectoryInfo(file);
                    // Non-empty subdirectories are emptied recursively first, because
                    // Directory.Delete without the recursive flag throws on a directory that still
                    // has entries.
                    if (info.GetFileSystemInfos().Length != 0)
                    {
                        ClearTempSource(info.FullName);
                    }
                    Directory.Delete(file);
                }
            }
        }
        #endregion

    }
}
