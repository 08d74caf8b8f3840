/*
 * Switches the view in and out of VR mode from a toolbar button: checking sets IsVRMode and calls
 * SetStereo(1), and unchecking goes through CloseVR.
 */
using System.Windows;
using System.Windows.Controls;

namespace ElviLio.Frame
{
    /// <summary>
    /// 虚拟现实工具栏：打开时视图进入VR（立体）模式，关闭时退出
    /// </summary>
    public partial class ToolVRControl : UserControl
    {
        private SViewFrame mainwin;

        public ToolVRControl(SViewFrame sViewFrame)
        {
            InitializeComponent();
            mainwin = sViewFrame;
        }

        private void buttonVROpen_Checked(object sender, RoutedEventArgs e)
        {
            mainwin.viewControl.IsVRMode = true;
            mainwin.viewControl.SetStereo(1);
        }

        private void buttonVROpen_Unchecked(object sender, RoutedEventArgs e)
        {
            CloseVR();
        }

        /// <summary>
        /// The frame can also call this. The IsVRMode check makes a second call do nothing, so
        /// SetStereo(0) runs once for each opening.
        /// </summary>
        public void CloseVR()
        {
            if (mainwin.viewControl.IsVRMode)
            {
                mainwin.viewControl.IsVRMode = false;
                mainwin.viewControl.SetStereo(0);
            }
        }
    }
}
