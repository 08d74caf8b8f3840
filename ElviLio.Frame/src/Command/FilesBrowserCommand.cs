/*
 * Opens the file browser tree for this command: it finds the SViewFrame that hosts the view
 * control, turns that frame's file browser tree on, and then, through the control's dispatcher,
 * turns the tree off again and closes the command.
 */
using ElviLio.Base;
using ElviLio.Base.Native;
using M3DCLI;
using System;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Threading;

namespace ElviLio.Frame.Command
{
    class FilesBrowserCommand : SAsyncCommand
    {
        protected override void OnAsyncExecute(string[] arg0)
        {
        }

        public override void OnExecute()
        {
            _sviewControl = GetManager().GetSView();

            SViewFrame frame = null;
            // Walks up the logical parents until an SViewFrame is found; if none is found, frame
            // stays null and only Close runs.
            FrameworkElement element = _sviewControl.Parent as FrameworkElement;
            while (element != null)
            {
                if (element is SViewFrame)
                {
                    frame = element as SViewFrame;
                    break;
                }
                element = element.Parent as FrameworkElement;
            }
            if (frame != null)
            {
                frame.SetFileBrowserTree(true);
            }
            _sviewControl.Dispatcher.Invoke(new Action(() =>
            {
                if (frame != null)
                {
                    frame.SetFileBrowserTree(false);
                }
                Close();
            }));
        }

        #region - Private Fields -

        private SViewControl _sviewControl = null;

        #endregion
    }
}
