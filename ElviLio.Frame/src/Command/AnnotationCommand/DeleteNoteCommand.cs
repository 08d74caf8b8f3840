/*
 * Removes the selected measurements and annotations from the enclosing frame's view and can record
 * each removal as a macro. OnExecute finds the SViewFrame by walking up the logical parent chain
 * from the view control, then keeps only the selected shapes that are SMeasure or SAnnotation. It
 * detaches each kept shape from the selector and deletes it through the matching manager. For
 * gesture notes and annotations it then raises an operation-changed event, and records a delete
 * macro when the meeting user manager is recording. The command closes itself at the end, whether
 * or not a frame or a selection was found.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using M3DCLI;
using Newtonsoft.Json.Linq;
using TeamWorkCLI;
using ElviLio.Base;
using ElviLio.Base.Utils;
using ElviLio.Frame.UI;
using ElviLio.SViewUser;
using ElviLio.Base.Native;
using ElviLio.Base.Extern;
namespace ElviLio.Frame.Command.AnnotationCommand
{
    class DeleteNoteCommand : SAsyncCommand
    {
        private SViewControl _sviewControl = null;
        protected override void OnAsyncExecute(string[] arg0)
        {
        }
        public override void OnExecute()
        {
            _sviewControl = this.GetManager().GetSView();
            SViewFrame currentWindow = null;
            // The walk follows FrameworkElement.Parent upward; it stops at the first SViewFrame,
            // or when a parent is missing or is not a FrameworkElement, which leaves currentWindow
            // null.
            DependencyObject reNode = (_sviewControl as FrameworkElement).Parent as FrameworkElement;
            while (reNode != null)
            {
                if (reNode is SViewFrame)
                {
                    currentWindow = reNode as SViewFrame;
                    break;
                }
                reNode = (reNode as FrameworkElement).Parent as FrameworkElement;
            }

            if (currentWindow != null)
            {
                NoteControl Note = new NoteControl(currentWindow);
                Selector selector = currentWindow.viewControl.Selector;
                //返回将要进行操作的Shape集合
                CLICMacrosManager MacroManager = currentWindow.GetMeetingUserManager().GetMacroManager();
                List<SShape> shapes = selector.GetShapes();
                // Matching shapes are first copied into this separate list, so the removal loop
                // iterates deleteShapes rather than the list GetShapes returned.
                List<SShape> deleteShapes = new List<SShape>();
                if (shapes != null && shapes.Count > 0)
                {
                    MeasureManager measureManager = currentWindow.viewControl.GetMeasureManager();
                    SAnnotationManager annontationManager = currentWindow.viewControl.AnnotationManager;

                    foreach (SShape shape in shapes)
                    {
                        // Shapes of any other type stay selected and are not touched.
                        if (shape is SMeasure || shape is SAnnotation)
                        {
                            deleteShapes.Add(shape);
                        }
                    }
                    foreach (SShape shape in deleteShapes)
                    {
                        //若为文本批注删除，获取编号
                        string guid = "";
                        // The shape leaves the selection before its manager deletes it.
                        selector.RemoveShape(shape);
                        // SMeasure is tested first, so the else branch handles only shapes that
                        // are not SMeasure, which the filter above guarantees are SAnnotation.
                        if (shape is SMeasure)
                        {
                            SMeasure measure = (SMeasure)shape;
                            measureManager.Remove(measure);
                            guid = measure.GetGUID();
                            // Plain measures are removed without an event or a macro; only gesture
                            // notes get both.
                            if (measure is SThreeDGestureNote)
                            {
                                OcxHelper.OperationChangedEndEvent(guid, "Gesture", "Remove", true);
                                // An empty guid skips only the recording for this shape; later
                                // shapes in the list are still processed.
                                if (string.IsNullOrEmpty(guid)) continue;
                                if (currentWindow.GetMeetingUserManager().IsRecord())
                                {
                                    CLICGestureNoteMacro macroManager = CLICGestureNoteMacro.CreateDeleteGestureNote(guid);
                                    macroManager.SetDescription("删除手势批注");
                                    MacroManager.Record(macroManager);
                                }
                            }
                        }
                        else
                        {
                            SAnnotation currentShape = shape as SAnnotation;
                            // The event and the deletion use the annotation's create ID, while the
                            // macro below uses its GUID.
                            OcxHelper.OperationChangedEndEvent(currentShape.GetCreateID().ToString(), "Note", "Remove", true);
                            annontationManager.DeleteAnnotation(currentShape.GetCreateID());
                            guid = currentShape.GetGUID();
                            if (string.IsNullOrEmpty(guid)) continue;
                            // The recording state is checked again for each shape rather than once
                            // before the loop.
                            if (currentWindow.GetMeetingUserManager().IsRecord())
                            {
                                CLICTextNoteMacro macroManager = CLICTextNoteMacro.CreateDeleteTextNote(guid);
                                string delete = ElviLio.Base.Utils.ControlResource.FindString("textNoteMacroDel");
                                macroManager.SetDescription(delete);
                                MacroManager.Record(macroManager);
                            }
                        }
                    }
                }
            }
            this.Close();
        }

    }
}
