/*
 * Opens the voice note mode of the enclosing frame's annotation panel and keeps it active until
 * the command is closed. OnExecute finds the SViewFrame through the logical parent chain and calls
 * the panel's button handler with null arguments. Close runs the panel's close handler on the
 * stored frame. Unlike the gesture, number and pen commands, it does not call CloseMutexCommand.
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
namespace ElviLio.Frame.Command.AnnotationCommand
{
    class VoiceNoteCommand : SAsyncCommand
    {
        private SViewControl _sviewControl = null;
        protected override void OnAsyncExecute(string[] arg0)
        {
        }

        public override void OnExecute()
        {
            _sviewControl = this.GetManager().GetSView();
            // The frame is also stored in the sviewFrame field, so Close can
            // run the panel cleanup.
            SViewFrame currentWindow = null;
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
            sviewFrame = currentWindow;

            if (currentWindow != null)
            {
                // OnExecute does not close the command, so the voice note mode stays active after
                // this call.
                currentWindow.GetAnnotationNoteControl().buttonVoicenote_Click(null, null);
            }
        }
        SViewFrame sviewFrame = null;
        public override void Close()
        {
            base.Close();
            if (sviewFrame != null)
            {
                sviewFrame.GetAnnotationNoteControl().buttonClose_Click(null, null);
            }
        }
    }
}
