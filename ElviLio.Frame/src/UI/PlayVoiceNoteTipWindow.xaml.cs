/*
 * Plays a measure's voice note in a small window and closes the window when playback ends. The
 * audio is a .3gp file in a temp folder, written from the note's Base64 data the first time it is
 * needed, and is played through MCI string commands under the alias MediaFile. The window hooks
 * its own message loop so that the MCI completion notice, posted to its handle, closes the media
 * and the window. Callers set shapeId before the content renders, because playback starts from
 * that event.
 */
using ElviLio.Base;
using ElviLio.Base.Native;
using M3DCLI;
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Threading;

namespace ElviLio.Frame.UI
{
    /// <summary>
    /// PlayVoiceNoteTipWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PlayVoiceNoteTipWindow : Window
    {
        [DllImport("winmm.dll", EntryPoint = "mciSendStringA", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true)]
        private static extern int mciSendString(string lpstrCommand, string lpstrReturnString, int uReturnLength, int hwndCallback);

        public string shapeId;
        private SViewFrame mainwin;

        IntPtr windowInPtr;

        /// <summary>
        /// This is the message MCI posts to the callback window when a command sent with notify
        /// completes.
        /// </summary>
        public const int MM_MCINOTIFY = 0x03b9;

        private string tempPath = AppDomain.CurrentDomain.BaseDirectory + "data\\temp\\voiceData\\";

        public PlayVoiceNoteTipWindow(SViewFrame sViewFrame)
        {
            mainwin = sViewFrame;
            if (mainwin == null)
                return;
            InitializeComponent();
            this.SourceInitialized += new EventHandler(PlayVoiceNoteTipWindow_SourceInitialized);
        }

        void PlayVoiceNoteTipWindow_SourceInitialized(object sender, EventArgs e)
        {
            // The handle is read here because it exists only once the source is initialized;
            // PlayVoice later passes it to MCI as the callback window.
            windowInPtr = new WindowInteropHelper(this).Handle;
            HwndSource source = HwndSource.FromHwnd(windowInPtr);
            source.AddHook(new HwndSourceHook(WndProc));
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Any other message is left to normal handling; handled stays false in both cases.
            if (msg != MM_MCINOTIFY)
                return IntPtr.Zero;
            cancleButton_Click(null,null);
            return IntPtr.Zero;
        }

        private void PlayVoice()
        {
            SViewControl viewControl = mainwin.viewControl;

            MeasureManager mManager = viewControl.GetMeasureManager();
            SMeasure m = mManager.GetMeasureByGUId(shapeId);
            // The cast requires the measure found by shapeId to be an SVoiceNote.
            SVoiceNote voiceNote = (SVoiceNote)m;

            string path = tempPath + shapeId + ".3gp";
            // A file already in the temp folder is reused, so the Base64 data is decoded only once
            // per shapeId.
            if(!File.Exists(path))
            {
                //写到临时文件夹
                string b64VoiceData = voiceNote.GetVoiceDataString();
                if (!string.IsNullOrEmpty(b64VoiceData))
                {
                    byte[] voicedata = Convert.FromBase64String(b64VoiceData);
                    if(!Directory.Exists(tempPath))
                    {
                        DirectoryInfo dirinfo = new DirectoryInfo(tempPath);
                        dirinfo.Create();
                    }
                    string s = string.Format("{0}{1}.3gp", tempPath, shapeId);
                    File.WriteAllBytes(s, voicedata);
                    path = s;
                }
            }
            //播放语音
            string strCommand = "open \"" + path + "\" type mpegvideo alias MediaFile";
            // The open and play commands share the alias MediaFile, which cancleButton_Click and
            // Window_Closing later close.
            mciSendString(strCommand, null, 0, 0);
            strCommand = "play MediaFile notify";
            int returnInt = mciSendString(strCommand, null, 0, (int)windowInPtr);
        }

        private void cancleButton_Click(object sender, RoutedEventArgs e)
        {
            string strCommand = "close MediaFile";
            mciSendString(strCommand, null, 0, 0);
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            //关闭媒体
            string strCommand = "close MediaFile";
            mciSendString(strCommand, null, 0, 0);
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            //窗口绘制好了再播放语音，避免语音未播放完就关闭窗口错误
            System.Threading.Thread.Sleep(200);
            // The sleep above blocks the UI thread for 200 ms before playback starts.
            PlayVoice();
        }
    }
}
