/*
 * Locates the SViewFrame that hosts the manager's view control and keeps it in a field; OnExecute
 * does not close the command, and Close only defers to the base implementation.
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
    class MutexCommand : SAsyncCommand
    {
        private SViewControl _sviewControl = null;
        /// <summary>
        /// Set by OnExecute to the first SViewFrame ancestor; it is assigned only on a match, so a
        /// repeat run that finds no frame keeps the previous value.
        /// </summary>
        private SViewFrame sviewFrame = null;
        
        protected override void OnAsyncExecute(string[] arg0)
        {
          
        }


        public override void OnExecute()
        {
            _sviewControl = this.GetManager().GetSView();
            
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
            }
        }

        public override void Close()
        {
            base.Close();
        }
    }
}
