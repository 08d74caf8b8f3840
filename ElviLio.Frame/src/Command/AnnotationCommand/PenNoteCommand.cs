/*
 * Switches the enclosing frame into freehand pen drawing on its gesture note overlay and keeps
 * that state until the command is closed. OnExecute finds the SViewFrame through the logical
 * parent chain and stores it in sviewFrame. It closes any measure command that is running, then
 * shows the overlay and copies the frame's brush width and colour onto it. Close runs the
 * annotation panel's close handler and CloseMutexCommand on the stored frame.
 */
using System.Windows;
using System.Windows.Controls;
using M3DCLI;
using Newtonsoft.Json.Linq;
using ElviLio.Base;
using ElviLio.Base.Utils;
using ElviLio.Frame.UI;
using ElviLio.SViewUser;
using ElviLio.Base.Extern;
using ElviLio.Base.MeasureCommand;
namespace ElviLio.Frame.Command.AnnotationCommand
{
    class PenNoteCommand : SAsyncCommand
    {
        private SViewControl _sviewControl = null;
        protected override void OnAsyncExecute(string[] arg0)
        {
        }
        public override void OnExecute()
        {
            _sviewControl = this.GetManager().GetSView();
            DependencyObject reNode = (_sviewControl as FrameworkElement).Parent as FrameworkElement;
            while (reNode != null)
            {
                if (reNode is SViewFrame)
                {
                    sviewFrame = reNode as SViewFrame;
                    break;
                }
                reNode = (reNode as FrameworkElement).Parent as FrameworkElement;
            }
            if (sviewFrame != null)
            {
                MeasureCommandManager commandManager = sviewFrame.viewControl.GetMeasureCommandManager();
                // The running measure command is closed before the overlay is shown.
                commandManager.CloseCurrentCommand();
                sviewFrame.gestureNote.Visibility = System.Windows.Visibility.Visible;
                // The stroke mode value is set as given; width and colour come from the frame, so
                // the overlay uses the brush the frame currently holds.
                sviewFrame.gestureNote.mStrokeMode = 100;
                sviewFrame.gestureNote.width = sviewFrame.BrushWidth;
                sviewFrame.gestureNote.ChangeShapeColor(sviewFrame.BrushColor);
            }
        }
        SViewFrame sviewFrame = null;
        public override void Close()
        {
            // The cleanup after the base close runs only when OnExecute found a frame.
            base.Close();
            if (sviewFrame != null)
            {
                sviewFrame.GetAnnotationNoteControl().buttonClose_Click(null, null);
                sviewFrame.CloseMutexCommand();
            }
        }
    }
}
