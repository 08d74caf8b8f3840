/*
 * Calls Activate on the SViewFrame that hosts the manager's view control, found by walking up the
 * view's parents, and then closes the command at once; if no frame encloses the view, nothing is
 * called but the command still closes.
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
    public class ActivateCommand : SAsyncCommand
    {

        private SViewControl _sviewControl = null;

        protected override void OnAsyncExecute(string[] arg0)
        {
           
        }

        public override void OnExecute()
        {

            _sviewControl = GetManager().GetSView();
            SViewFrame sviewFrame = null;

            // GetSView must return a control, because its Parent is read without a null check; the
            // first SViewFrame ancestor wins.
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
                sviewFrame.Activate();
            }

            this.Close(); 
        }

       
    }
}
