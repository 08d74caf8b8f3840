/*
 * Records a voice note from audio input through MCI commands on the alias recsound and returns it
 * as Base64. Recording starts in the constructor. OK stops it, saves it to the path in guId and
 * reads that file back into base64String; Cancel or closing the window stops the recording and
 * releases the device. Callers set guId before OK is pressed and read base64String after the
 * dialog returns true.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ElviLio.Frame.UI
{
    /// <summary>
    /// RecordVoiceNoteTipWindow.xaml 的交互逻辑
    /// </summary>
    public partial class RecordVoiceNoteTipWindow : Window
    {
        [DllImport("winmm.dll", EntryPoint = "mciSendStringA", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true)]
        private static extern int mciSendString(string lpstrCommand, string lpstrReturnString, int uReturnLength, int hwndCallback);

        /// <summary>
        /// This is used as the file path that the recording is saved to and then read back from.
        /// </summary>
        public string guId;
        //录制的语音数据
        public string base64String;
      
        public RecordVoiceNoteTipWindow()
        {
            InitializeComponent();

            RecordVoice();
        }

        //开始录制语音
        private void RecordVoice()
        {
            //使用mci命令
            //create an open new audio resource
            mciSendString("open new type WAVEAudio alias recsound", "", 0, 0);
            //start recording
            mciSendString("record recsound", "", 0, 0);
        }

        private void cancleButton_Click(object sender, RoutedEventArgs e)
        {
            //停止录音
            mciSendString("stop recsound", "", 0, 0);
            //释放该资源
            mciSendString("close recsound ", "", 0, 0);

            // Setting DialogResult on a window shown with ShowDialog also closes that window.
            this.DialogResult = false;
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            //停止录音
            mciSendString("stop recsound", "", 0, 0);
            //save recording in指定的路径
            string s = string.Format("save recsound \"{0}\"", guId);
            mciSendString(s, "", 0, 0);
            //释放该资源
            mciSendString("close recsound ", "", 0, 0);
    
            GetBase64Stringfromfile(guId);
        }

        /// <summary>
        /// 从文件中获取Base64String
        /// </summary>
        private void GetBase64Stringfromfile(string filePath)
        {
            //判断文件是否存在
            if (!File.Exists(filePath))
            {
                // When the save left no file, the window closes without DialogResult being set, so
                // base64String stays unset.
                Close();
                return;
            }
            byte[] bytes = File.ReadAllBytes(filePath);
            this.base64String = Convert.ToBase64String(bytes);

            this.DialogResult = true;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            mciSendString("stop recsound", "", 0, 0);
            //释放该资源
            mciSendString("close recsound ", "", 0, 0);
        }
    }
}
