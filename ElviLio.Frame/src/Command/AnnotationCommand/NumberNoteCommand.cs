/*
 * Opens the sequence number mode of the enclosing frame's annotation panel and keeps it active
 * until the command is closed. OnExecute finds the SViewFrame through the logical parent chain,
 * keeps it in sviewFrame and calls the panel's button handler with null arguments. Close uses the
 * stored frame to run the panel's close handler and call CloseMutexCommand, and does nothing extra
 * when no frame was found.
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
    class NumberNoteCommand : SAsyncCommand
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
                // OnExecute does not call Close, so the mode stays active after this call.
                sviewFrame.GetAnnotationNoteControl().buttonSequencenumber_Click(null, null);
            }
        }
        SViewFrame sviewFrame = null;
        public override void Close()
        {
            base.Close();
            if (sviewFrame != null)
            {
                sviewFrame.GetAnnotationNoteControl().buttonClose_Click(null, null);
                sviewFrame.CloseMutexCommand();
            }
        }
    }


}
