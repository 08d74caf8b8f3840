/*
 * Opens the gesture note mode of the enclosing frame's annotation panel and stays active until it
 * is closed. OnExecute finds the SViewFrame through the logical parent chain, stores it in the
 * sviewFrame field and invokes the panel's button handler directly. It does not close itself.
 * Close relies on the stored frame to run the panel's close handler and release the frame's mutex
 * command.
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
    class HandNoteCommand : SAsyncCommand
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
                // The handler is called with a null sender and null event arguments, as a direct
                // method call rather than a real click.
                sviewFrame.GetAnnotationNoteControl().buttonGestureNote_Click(null, null);
            }
        }
        SViewFrame sviewFrame = null;
        public override void Close()
        {
            // The base close runs first; the panel cleanup is skipped when OnExecute found no
            // frame.
            base.Close();
            if (sviewFrame != null)
            {
                sviewFrame.GetAnnotationNoteControl().buttonClose_Click(null, null);
                sviewFrame.CloseMutexCommand();
            }
        }
    }
}
