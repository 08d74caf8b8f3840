/*
 * Acts as a launcher for meeting features: each button or image handler closes this window and
 * then opens one modal dialog (create, join list, records or settings) that is given the shared
 * SViewFrame. Before the create and join dialogs, it runs a conference setup through the frame.
 * Every dialog gets its owner the same way: when the frame's IsOCXOpen is true, the owner is the
 * native handle of OcxFrom; otherwise it is the WPF window that hosts the frame.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;

namespace ElviLio.Frame
{
    /// <summary>
    /// MeetingInitWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MeetingInitWindow : Window
    {
        /// <summary>
        /// Static, so all instances share it, and each constructor call overwrites the frame used
        /// by every instance.
        /// </summary>
        private static SViewFrame mainwin = null;
        /// <summary>
        /// Per-instance flag, so the setup in InitMeetingSDK runs at most once per window object.
        /// </summary>
        private bool meetingSDKInited = false;

        public MeetingInitWindow(SViewFrame sViewFrame)
        {
            mainwin = sViewFrame;
            // With a null frame, InitializeComponent is skipped and the window has no XAML
            // content.
            if (mainwin == null)
                return;
            
            InitializeComponent();
        }

        /// <summary>
        /// 启动会议SDK
        /// </summary>
        private void InitMeetingSDK()
        {
            // InitConference runs before InitSetting, and the flag is set only after both return,
            // so an exception in either leaves it false.
            if (!meetingSDKInited)
            {
                mainwin.InitConference();
                mainwin.MeetingFunctionInit.InitSetting();
                meetingSDKInited = true;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Closing first removes the launcher, but the handler keeps running and shows the next
            // dialog afterwards.
            Close();
            if (!meetingSDKInited)
            {
                //启动会议SDK
                InitMeetingSDK();
            }
            MeetingCreateWindow meetingCreateWindow = new MeetingCreateWindow(mainwin);
            //判断SViewext是否打开,添加为模态窗口
            if (mainwin.IsOCXOpen)
            {
                meetingCreateWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                // A non-WPF host can only be given as owner through its native handle via
                // WindowInteropHelper, and the dialog is centred on the screen.
                WindowInteropHelper wih = new WindowInteropHelper(meetingCreateWindow);
                wih.Owner = mainwin.OcxFrom.Handle;
            }
            else
            {
                // GetWindow returns the WPF window that contains the frame, and that window
                // becomes the dialog's owner.
                meetingCreateWindow.Owner = GetWindow(mainwin);
            }
            // ShowDialog blocks here until the create dialog is closed.
            meetingCreateWindow.ShowDialog();
        }

        private void image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Controls.Image img = sender as System.Windows.Controls.Image;
            // Only a click raised by an Image closes the window.
            if (img == null)
                return;
            this.Close();
        }

        private void JoinMeetingButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
            if (!meetingSDKInited)
            {
                //启动会议SDK
                InitMeetingSDK();
            }
            MeetingListWindow meetingListWindow = new MeetingListWindow(mainwin);
            //判断SViewext是否打开,添加为模态窗口
            if (mainwin.IsOCXOpen)
            {
                meetingListWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                WindowInteropHelper wih = new WindowInteropHelper(meetingListWindow);
                wih.Owner = mainwin.OcxFrom.Handle;
            }
            else
            {
                meetingListWindow.Owner = GetWindow(mainwin);
            }
            meetingListWindow.ShowDialog();
        }

        private void MeetingRecordButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
            // Unlike the create and join paths, opening records does not run the conference setup
            // first.
            MeetingRecordWindow recordWindow = new MeetingRecordWindow(mainwin);
            //判断SViewext是否打开,添加为模态窗口
            if (mainwin.IsOCXOpen)
            {
                recordWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                WindowInteropHelper wih = new WindowInteropHelper(recordWindow);
                wih.Owner = mainwin.OcxFrom.Handle;
            }
            else
            {
                recordWindow.Owner = GetWindow(mainwin);
            }
            recordWindow.ShowDialog();
        }

        private void image1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Controls.Image img = sender as System.Windows.Controls.Image;
            if (img == null)
                return;
            this.Close();
            MeetingSetWindow meetingSetWindow = new MeetingSetWindow(mainwin);
            //判断SViewext是否打开,添加为模态窗口
            if (mainwin.IsOCXOpen)
            {
                meetingSetWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                WindowInteropHelper wih = new WindowInteropHelper(meetingSetWindow);
                wih.Owner = mainwin.OcxFrom.Handle;
            }
            else
            {
                meetingSetWindow.Owner = GetWindow(mainwin);
            }
            meetingSetWindow.ShowDialog();
        }
    }
}
