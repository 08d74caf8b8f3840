/*
 * Calls ButtonHomeClick on the SViewFrame found above the manager's view control and then closes
 * the command; the frame is kept in a field, but only OnExecute reads it.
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
    class RestoreCommand : SAsyncCommand
    {
        private SViewControl sviewControl = null;
        private SViewFrame sviewFrame = null;

        protected override void OnAsyncExecute(string[] arg0)
        {
          
        }


        public override void OnExecute()
        {
            sviewControl = this.GetManager().GetSView();

            // The walk stops at the first SViewFrame; if none is found, the home action is skipped
            // but Close still runs.
            FrameworkElement obj = sviewControl.Parent as FrameworkElement;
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
                sviewFrame.ButtonHomeClick();
            }

            this.Close();
        }

       
    }
}
