/*
 * Starts adding a text note by invoking the enclosing frame's bottom toolbar note button handler,
 * then closes at once. OnExecute finds the SViewFrame through the logical parent chain and stores
 * it in sviewFrame. Close only runs the base close, so unlike the gesture, number and pen commands
 * it does no panel cleanup.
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
    class TextNoteCommand : SAsyncCommand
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
                // The handler gets a null sender and null arguments; any work it starts continues
                // after this command has closed.
                sviewFrame.GetToolbarBottom().buttonNote_Click(null, null);
            }
            // Close is called even when no frame was found.
            Close();
        }
        SViewFrame sviewFrame = null;
        public override void Close()
        {
            base.Close();
        }
    }
}
