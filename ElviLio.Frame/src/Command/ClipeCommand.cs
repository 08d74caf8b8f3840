/*
 * Opens the clip-plane panel as a command that stays open. OnExecute finds the enclosing
 * SViewFrame, disables the ribbon's Clear button, puts the frame into command mode, replaces the
 * frame's grid content with the clip-plane control and shows its default clip. Close later tells
 * that control to close through the cached frame.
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
    class ClipeCommand : SAsyncCommand
    {
        private SViewControl _sviewControl = null;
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
                CloseClearButton();
             
                sviewFrame.EnterCommand();

                // Children.Clear removes whatever the grid held, so the clip-plane control is its
                // only child afterwards.
                sviewFrame.gridControl.Children.Clear();
                sviewFrame.gridControl.Children.Add(sviewFrame.GetClipPlaneControl());

                sviewFrame.GetClipPlaneControl().ShowDefaultClip();

            }
        }

        private void CloseClearButton()
        {
            // FindName looks up an element named Clear in the main ribbon menu; if it is missing
            // or of another type, the cast yields null and nothing changes.
            System.Windows.Controls.Ribbon.RibbonSplitButton ClearButton = (PluginToolBar.MainRibbonMenu.FindName("Clear") as System.Windows.Controls.Ribbon.RibbonSplitButton);

            if (ClearButton != null)
            {
                 ((UIElement)ClearButton).IsEnabled = false;
            }
        }

        public override void Close()
        {
            base.Close();
            if (sviewFrame != null)
            {
                sviewFrame.GetClipPlaneControl().buttonClose_Click(null, null);
            }
        }
    }
}
