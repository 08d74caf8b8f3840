/*
 * Saves the annotations of the enclosing frame's view and then shows a confirmation to the user.
 * OnExecute finds the SViewFrame through the logical parent chain. When the view has an annotation
 * manager, an SAnnotationWriter built from that manager and the view's ReadFilePath writes the
 * annotation file. The success message is shown even when there is no manager and nothing is
 * written, and the command closes itself at the end.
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
    class SaveNoteCommand : SAsyncCommand
    {
        private SViewControl _sviewControl = null;
        protected override void OnAsyncExecute(string[] arg0)
        {
        }
        public override void OnExecute()
        {
            _sviewControl = this.GetManager().GetSView();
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

            if (currentWindow != null)
            {
                NoteControl Note = new NoteControl(currentWindow);
                // A null annotation manager skips the write, but the code still reaches the
                // success message.
                if (currentWindow.viewControl.AnnotationManager != null)
                {
                    SAnnotationWriter wtAnontationFile = new SAnnotationWriter(currentWindow.viewControl.AnnotationManager, currentWindow.viewControl.ReadFilePath);
                    wtAnontationFile.WriteAnnotationFile();
                }

                string successMsg = ControlResource.FindString("SaveSuccessfully");
                // The message text comes from the localized string resources, and the dialog is
                // shown over currentWindow.
                UIHelper.ShowInfo(currentWindow, Application.Current.FindResource("MsgInfo").ToString(), successMsg);
            }
            this.Close();
        }
    }
}
