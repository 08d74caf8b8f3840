/*
 * Asks the enclosing SViewFrame to quit: OnExecute locates the frame above the manager's view
 * control, calls Quit on it when it is found, and then closes the command; OnAsyncExecute does
 * nothing.
 */
using ElviLio.PluginBase;
using ElviLio.Base;
using ElviLio.Frame;
using ElviLio.Frame.UI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using Microsoft.Win32;




namespace ElviLio.Frame.Command
{
    public class ApplicationShutDownCommand : SAsyncCommand
    {
        private SViewControl _sviewControl = null;
   

        public override void OnExecute()
        {
            _sviewControl = GetManager().GetSView();
            SViewFrame sviewFrame = null;

            // Stops at the nearest SViewFrame; if the chain runs out first, Quit is skipped.
            FrameworkElement obj = _sviewControl.Parent as FrameworkElement;
            for (; obj !=null; obj = obj.Parent as FrameworkElement)
            {
                if (obj is SViewFrame)
                {
                    sviewFrame = obj as SViewFrame;
                    break;
                }
            }

            if (sviewFrame != null)
            {
                sviewFrame.Quit();

            }

            // Close runs after Quit returns, and also when no frame was found.
            Close(); 
        }

        protected override void OnAsyncExecute(string[] arg0)
        {
           
        }

    }
}
