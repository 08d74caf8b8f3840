/*
 * Lets the user name and create a conference, then tracks the result on the main frame. The
 * constructor logs in through the frame's meeting user manager and pre-fills the name box. OK
 * calls Create, records the name as TempTheme, closes this window, and then either shows a failure
 * message or shows the frame's loading overlay. When the overlay is shown, a worker thread waits
 * 40 seconds and, if the overlay is still visible by then, hides it and reports failure.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using System.IO;

using ElviLio.Base.Utils;
using ElviLio.Frame.Conference;

namespace ElviLio.Frame
{
    /// <summary>
    /// CreatConfWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CreateConfWindow : Window
    {
        /// <summary>
        /// Frame that owns the meeting user manager and the loading overlay; if it is null the
        /// dialog never initializes its controls.
        /// </summary>
        private SViewFrame mainwin;  // 主窗体指针

        public CreateConfWindow(SViewFrame sViewFrame)
        {
            mainwin = sViewFrame;
            // Returning here skips InitializeComponent, so the buttons never exist; the handlers
            // still check for null themselves.
            if (mainwin == null)
            {
                return;
            }
            InitializeComponent();
            // Login runs every time the dialog is built, so it has already happened before OK can
            // call Create.
            mainwin.GetMeetingUserManager().Login();             
            string strTemp = ControlResource.FindString("OnesConf");
            textBoxConferenceName.Text = Environment.UserName + strTemp;
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (mainwin == null)
                return;
            // Create receives the name, the raw password text and the fixed client tag "pc"; its
            // result chooses between the overlay and the failure message.
            bool bCreateRet = mainwin.GetMeetingUserManager().Create(textBoxConferenceName.Text, textBoxPassword.Password, "pc");
            // TempTheme is stored whether or not Create succeeded.
            mainwin.GetMeetingUserManager().TempTheme = textBoxConferenceName.Text;
            // The dialog closes before any feedback, so the overlay and message are placed on the
            // main frame.
            Close();

            if (bCreateRet)
            {
                // 显示等待界面
                mainwin.loadingWait.Visibility = Visibility.Visible;
                string strTips = ControlResource.FindString("CreatingConf");
                mainwin.loadingWait.TipContent = strTips;

                //开启线程检查是否超时
                System.Threading.Thread th = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(timeFunc));
                // A default Thread is a foreground thread, so it keeps the process alive for up to
                // 40 seconds.
                th.Start();
            }
            else
            {
                string strTips = ControlResource.FindString("CreateFailure");
                UIHelper.ShowInfo(mainwin, Application.Current.FindResource("MsgInfo") as string, strTips);
            }
        }

        //委托
        private delegate void DelegateTimeFunc(Object o);
        public void timeFunc(Object o)
        {
            // Started from buttonOK_Click on a non-dispatcher thread, where CheckAccess is false,
            // so the else branch queues the check onto the UI dispatcher.
            System.Threading.Thread.Sleep(40000);

            //在子线程调用，需要用到，当子线程访问主线程中的控件时。、
            if (this.CheckAccess())  //判定是否有访问当前界面的权限
            {
                this.Dispatcher.Invoke(new DelegateTimeFunc(timeFunc), new object[] { o });

            }
            else
            {
                //如果在此过程中，已经创建成功了，则不操作。
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(
                    ()=>
                    {
                        // The overlay's visibility is the only signal used: if other code hid it
                        // within the 40 seconds, no failure is shown.
                        if (mainwin.loadingWait.Visibility == System.Windows.Visibility.Visible)
                        {
                            mainwin.loadingWait.Visibility = Visibility.Collapsed;
                            string strTips = ControlResource.FindString("CreateFailure");
                            UIHelper.ShowInfo(mainwin, Application.Current.FindResource("MsgInfo") as string, strTips);
                        }
                    }
                ));

            }
        }

        //取消操作
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without creating; the login done in the constructor is left as is.
            Close();
        }
    }
}
