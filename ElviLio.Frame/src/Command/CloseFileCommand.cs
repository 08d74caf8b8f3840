/*
 * Closes the current file in the enclosing SViewFrame: OnExecute takes the manager's view control,
 * walks up its parents to the first SViewFrame, calls CloseFile on it, and then closes the
 * command, which also happens when no frame is found.
 */
using ElviLio.PluginBase;
using ElviLio.Base;
using ElviLio.Frame;
using ElviLio.Frame.UI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using Microsoft.Win32;



namespace ElviLio.Frame.Command
{
    public class CloseFileCommand : SAsyncCommand
    {
        private SViewControl _sviewControl = null;
 

        protected override void OnAsyncExecute(string[] arg0)
        {
           
        }

        public override void OnExecute()
        {

            _sviewControl = this.GetManager().GetSView();
            SViewFrame sviewFrame = null;

            FrameworkElement obj = _sviewControl.Parent as FrameworkElement;
            for (; obj != null; obj = obj.Parent as FrameworkElement)
            {
                if (obj is SViewFrame)
                {
                    sviewFrame = obj as SViewFrame;
                    break;
                }
            }

            // A view control that is not hosted in an SViewFrame makes this a no-op apart from
            // Close.
            if (sviewFrame != null)
            {
                sviewFrame.CloseFile();
            }

            this.Close(); 
        }

       
    }
}
