/*
 * Hosts a view control and keeps it sized to the SViewLayout element; callers reach the control
 * through ViewControl().
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ElviLio.Base;
using M3DCLI;
using ElviLio.Base.Native;
using ElviLio.Frame.Command;
using Microsoft.Win32;
using RisCaptureLib;

namespace ElviLio.Frame.UI
{
    /// <summary>
    /// VRWindow.xaml 的交互逻辑
    /// </summary>
    public partial class VRWindow : Window
    {
        public VRWindow()
        {
            InitializeComponent();
            this.SizeChanged += (a, b) =>
            {
                // The resize is sent through the dispatcher at normal priority and copies
                // SViewLayout's current actual size, so the view control follows each change to
                // the window size.
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(
                () =>
                {
                    double newWidth = SViewLayout.ActualWidth;
                    double newHeight = SViewLayout.ActualHeight;
                    viewControl.Width = newWidth;
                    viewControl.Height = newHeight;
                }));

            };
        }
        private void viewControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        public SViewControl ViewControl()
        {
            return viewControl;
        }

    }
}
