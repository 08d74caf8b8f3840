/*
 * Drives the main frame's progress bar while a file is being read. Show resets the bar to 0 and
 * starts a repeating 100 ms timer. Each tick posts a UI update to the frame's dispatcher, which
 * reads the read fraction and shows it as a percent. Hide stops that timer and hides the bar, so
 * it must follow Show.
 */
using System;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ElviLio.Frame
{
    public class ReadProgressUI
    {
        private bool Showing = false;

        /// <summary>
        /// Null after the parameterless constructor, in which case UpdateUi posts nothing.
        /// </summary>
        private SViewFrame sViewFrame;

        public bool IsShowing
        {
            get { return Showing; }
            set { Showing = value; }
        }

        System.Timers.Timer aTimer = null;
        public ReadProgressUI(SViewFrame sViewFrame)
        {
            this.sViewFrame = sViewFrame;

            Init();
        }

        public ReadProgressUI()
        {
            Init();
        }

        private void Init()
        {
            
        }


        private void OnTimedEvent(Object sender, EventArgs e)
        {
            UpdateUi();
        }


        private void UpdateUi()
        {
            if (null != sViewFrame)
            {
                // Timer ticks run off the UI thread, so the read is posted to the frame's
                // dispatcher; a read fraction of 0.42 is shown as 42.
                sViewFrame.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Action(() =>
                {
                    var v = sViewFrame.viewControl.GetReadPercent();
                    var sText = ElviLio.Base.Utils.ControlResource.FindString("IsOpening");
                    sViewFrame.SetProgressBarProgress(sText, v * 100);
                }));
            }
        }

        public void Show()
        {
            Showing = true;

            var sText = ElviLio.Base.Utils.ControlResource.FindString("IsOpening");
            sViewFrame.SetProgressBarProgress(sText, 0);

            aTimer = new System.Timers.Timer(100);
            
            aTimer.Elapsed += new ElapsedEventHandler(OnTimedEvent);
            aTimer.Interval = 100;
            aTimer.AutoReset = true;
            aTimer.Start();

            sViewFrame.ShowProgressBar();
        }

        public void Hide()
        {
            Showing = false;

            aTimer.Stop();

            sViewFrame.HideProgressBar();
        }

        private delegate void TimerDispatcherDelegate();
    }
}
