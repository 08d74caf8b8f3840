/*
 * Wraps the frame's progress bar base and starts it at zero progress. It forwards the bar's name
 * and percent to SetTitle and SetProgress, and tracks visibility in Showing through the Show and
 * Hide overrides.
 */
using System.Windows;
using System.Windows.Controls;
using ElviLio.Base.Native;

namespace ElviLio.Frame
{
    class Progressbar : ElviLio.Frame.Net.SViewFrameProgressbar
    {
        private bool Showing = false;

        /// <summary>
        /// Writing IsShowing changes only the flag; the bar itself is shown or hidden only through
        /// Show and Hide.
        /// </summary>
        public bool IsShowing
        {
            get { return Showing; }
            set { Showing = value; }
        }

        public Progressbar(SViewFrame sViewFrame)
            : base(sViewFrame)
        {
            InitializeComponent();
            Init();
        }
        
        public Progressbar()
        {
            InitializeComponent();
            Init();
        }

        private void Init()
        {
            SetProgress(0.0f);
        }

        /// <summary>
        /// Set bar name.
        /// </summary>
        /// <param name="name"></param>
        public void SetName(string name)
        {
            SetTitle(name);
        }


        /// <summary>
        /// Set bar percent progress.
        /// </summary>
        /// <param name="progress"></param>
        public void SetBarProgress(float progress)
        {
            SetProgress(progress);
        }

        public override void Show()
        {
            Showing = true;
            base.Show();
        }

        public override void Hide()
        {
            Showing = false;
            base.Hide();
        }
    }
}
