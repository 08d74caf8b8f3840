/*
 * Provides a progress overlay with a title label, a percentage bar and a cancel button that asks
 * the viewer to cancel opening a file. When shown, it places itself centered in the frame's
 * SViewLayout panel; when hidden, it removes itself from that panel. Show and Hide first check
 * whether the control is already in the panel, so repeated calls add or remove it at most once,
 * and both do nothing when there is no frame.
 */
using ElviLio.Base.Utils;
using System.Windows;
using System.Windows.Controls;

namespace ElviLio.Frame.Net
{
    public partial class SViewFrameProgressbar:UserControl
    {
        protected SViewFrame sViewFrame;
        public SViewFrameProgressbar()
        {
            InitializeComponent();
            this.canclebutton.Content = ControlResource.FindString("CancelBtn");
        }

        /// <summary>
        /// Unlike the parameterless constructor, this one does not set the cancel button's
        /// localized caption.
        /// </summary>
        public SViewFrameProgressbar(SViewFrame sViewFrame)
        {
            this.sViewFrame = sViewFrame;
            InitializeComponent();
        }

        /// <summary>
        /// Set the file title
        /// </summary>
        public void SetTitle(string title)
        {
            Title.Content = title;
        }

        /// <summary>
        /// Configure the progress bar percentage
        /// </summary>
        /// <param name="percent">0-100%</param> 
        public void SetProgress(float percent)
        {
            progressBarPercent.Value = percent;
        }
        public virtual void Show()
        {
            if (sViewFrame != null && !sViewFrame.SViewLayout.Children.Contains(this))
            {
                this.HorizontalAlignment = HorizontalAlignment.Center;
                this.VerticalAlignment = VerticalAlignment.Center;
                sViewFrame.SViewLayout.Children.Add(this);
            }
        }
        public virtual void Hide()
        {
            if (sViewFrame != null && sViewFrame.SViewLayout.Children.Contains(this))
            {
                sViewFrame.SViewLayout.Children.Remove(this);
            }
        }

        /// <summary>
        /// Cancel open button
        /// </summary>

        private void button_Click(object sender, RoutedEventArgs e)
        {
            // Requires sViewFrame to be set; the parameterless constructor leaves it null.
            sViewFrame.viewControl.GetNViewer().CancelOpenFile();
            this.SetTitle(ControlResource.FindString("Canceling"));
        }



    }
}
