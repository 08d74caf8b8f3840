/*
 * Runs About on the enclosing SViewFrame as a one-shot command: OnExecute gets the view control
 * from the manager, climbs its parent chain to the nearest SViewFrame, calls About on it, and then
 * closes itself even when no frame was found.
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
    public class AboutCommand : SAsyncCommand
    {

        private SViewControl _sviewControl = null;

        /// <summary>
        /// Empty; all of this command's work happens in OnExecute.
        /// </summary>
        protected override void OnAsyncExecute(string[] arg0)
        {
           
        }

        public override void OnExecute()
        {

            _sviewControl = GetManager().GetSView();
            SViewFrame sviewFrame = null;

            // Climbs Parent links to the first SViewFrame ancestor; the walk ends at null when a
            // parent is missing or is not a FrameworkElement.
            FrameworkElement obj = _sviewControl.Parent as FrameworkElement;
            for (; obj != null; obj = obj.Parent as FrameworkElement)
            {
                if (obj is SViewFrame)
                {
                    sviewFrame = obj as SViewFrame;
                    break;
                }
            }

            if (sviewFrame != null)
            {
                sviewFrame.About();
            }

            this.Close(); 
        }

       
    }
}
