/*
 * Drives the bottom toolbar's animation panel as a command that stays open. OnExecute finds the
 * enclosing SViewFrame, caches it and simulates a click on the animation button. Close later uses
 * the cached frame to simulate the panel's close button, so it only reaches the panel after
 * OnExecute has found a frame.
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
    public class AnimationCommand : SAsyncCommand
    {
        #region Fields
        private SViewControl _sviewControl = null;
        /// <summary>
        /// Set by OnExecute and read by Close; it is assigned only when a frame is found, so a
        /// later run that finds none keeps the previous value.
        /// </summary>
        private SViewFrame sviewFrame = null;

        #endregion

        protected override void OnAsyncExecute(string[] arg0)
        {

        }


        public override void OnExecute()
        {
            _sviewControl = this.GetManager().GetSView();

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
                // No Close call follows, so the command stays active until Close runs; the handler
                // receives null for both sender and args.
                sviewFrame.GetToolbarBottom().buttonAnimation_Click(null, null);          

            }
        }

        public override void Close()
        {
            base.Close();
            if (sviewFrame != null)
            {
                sviewFrame.GetToolbarBottom().GetAnimationControl().buttonClose_Click(null, null);    
            }
        }
    }
}
