/*
 * Shows conference chat in a window. Text typed in the input box is sent through the shared
 * TeamWorkCLI API and echoed locally. Messages from others arrive through a callback that the
 * constructor registers with the API's notify object. Incoming callbacks run on the window's
 * dispatcher, messages equal to four fixed strings are dropped, and each public message is
 * appended as a blue name-and-time line followed by a text line. Closing the window only hides it,
 * so the callback keeps receiving messages; DesdroyWindow unregisters the callback and then lets
 * the close complete.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using ElviLio.Base.Utils;

namespace ElviLio.Frame.Conference
{
    /// <summary>
    /// ChatWindow.xaml Interaction
    /// </summary>
    public partial class ChatWindow : Window
    {
        /**
       * /brief	Call the TeamWorkSDK host receives the video and audio data
       *               (Statement Host and access to all processing logic code IS_HOST (receiveRequestFromAccess)
       */
        TeamWorkCLI.CTeamWorkCLIApi TeamWorkCLIApi = null;
        /// <summary>
        /// Held in a field so that the same delegate instance that was registered can later be
        /// passed to RemoveReceiveChatMsgCB.
        /// </summary>
        public TeamWorkCLI.CLIReceiveChatMsgCB receiveChatMsgCB = null;

        /// <summary>
        /// A single document that accumulates every message. UpdateOutPutBox appends two paragraphs
        /// to it for each message and then assigns it to the output box.
        /// </summary>
        FlowDocument doc = new FlowDocument();

        /// <summary>
        /// The frame whose chat button image is swapped when a public message arrives while the
        /// window is hidden. It stays null when the parameterless constructor is used.
        /// </summary>
        SViewFrame sviewFrame;
        /**
         * /brief	Whether to destroy the window
         */
        bool m_bIsDisdroyWindow = false;

        /// <summary>
        /// GetNotifyCB must return a non-null object here, because the callback is registered on it
        /// directly without a check.
        /// </summary>
        public ChatWindow(SViewFrame sviewFrame)
        {
            InitializeComponent();

            this.richTextBoxOutput.Document.Blocks.Clear();
            doc.LineHeight = 1.0;

            this.sviewFrame = sviewFrame;

            TeamWorkCLIApi = TeamWorkCLI.CTeamWorkCLIApi.GetInstance();

            if (receiveChatMsgCB == null)
            {
                receiveChatMsgCB = new TeamWorkCLI.CLIReceiveChatMsgCB(ChatMsgCB);
            }
            TeamWorkCLIApi.GetNotifyCB().AddReceiveChatMsgCB(receiveChatMsgCB);

        }
        /// <summary>
        /// Does the same setup without a frame, so messages that arrive while the window is hidden
        /// change no button image.
        /// </summary>
        public ChatWindow()
        {
            InitializeComponent();

            this.richTextBoxOutput.Document.Blocks.Clear();
            doc.LineHeight = 1.0;

            TeamWorkCLIApi = TeamWorkCLI.CTeamWorkCLIApi.GetInstance();

            if (receiveChatMsgCB == null)
            {
                receiveChatMsgCB = new TeamWorkCLI.CLIReceiveChatMsgCB(ChatMsgCB);
            }
            TeamWorkCLIApi.GetNotifyCB().AddReceiveChatMsgCB(receiveChatMsgCB);


        }
        /// <summary>
        /// Unregisters when the window is collected unless DesdroyWindow already did, so the
        /// callback stays active while the window is merely hidden.
        /// </summary>
        ~ChatWindow()
        {
            if (TeamWorkCLIApi != null && receiveChatMsgCB != null)
            {
                TeamWorkCLIApi.GetNotifyCB().RemoveReceiveChatMsgCB(receiveChatMsgCB);
            }


        }

        /**
         * /brief	Whether and after closing the window, destroy yourself
         *  Parameters bIsDisdroyWindow bIsDisdroyWindow true: Destroy window, false is not destroyed
         */
        public void DesdroyWindow()
        {
            // The flag is set first so that the Close call at the end of this method is not
            // cancelled by OnClosing.
            m_bIsDisdroyWindow = true;
            if (TeamWorkCLIApi != null && receiveChatMsgCB != null)
            {
                TeamWorkCLIApi.GetNotifyCB().RemoveReceiveChatMsgCB(receiveChatMsgCB);
                // Cleared so that the finalizer skips the removal and does not unregister the
                // callback a second time.
                receiveChatMsgCB = null;
            }
            Close();
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // The window is hidden in every case. The close itself is cancelled unless
            // DesdroyWindow set the flag, so the window object and its registered callback stay
            // alive for reuse.
            Hide();

            if (!m_bIsDisdroyWindow)
            {
                e.Cancel = true;
            }
        }

        /**
              * /brief	Chat Information to send yourself 
            */
        private void buttonSend_Click(object sender, RoutedEventArgs e)
        {
            Send();
        }

        private void Send()
        {
            // Input that is empty or whitespace only is ignored, and the box is left as it is.
            string message = textBoxInput.Text.Trim();
            if (string.IsNullOrEmpty(message))
            {
                return;
            }

            //As if you remember your userId
            int iOwerId = TeamWorkCLIApi.GetOwerId();

            //Chat
            TeamWorkCLIApi.Chat(message, 0);

            // Echoes the sent text locally under the current user's name. UpdateOutPutBox then
            // clears the input box, because the ID passed to it matches the owner ID.
            string userNameFormID = TeamWorkCLIApi.GetNameFormId(iOwerId);

            UpdateOutPutBox(iOwerId, userNameFormID, message);
        }

        /**
         * /brief	Time to update the output box
         */
        private void UpdateOutPutBox(Int32 userID, String userName, String strMsg)
        {
            //Ensure that the maximum display messages
            richTextBoxOutput.ScrollToEnd();
            DateTime t = DateTime.Now;
            // The header line is the user name followed by the local time in parentheses, written
            // with a four-digit year and a 24-hour clock.
            string nowTime = t.ToString("yyyy-MM-dd HH:mm:ss");
            string info = userName + "(" + nowTime + ")";
            Run p = new Run(info);
            var defaultAction = new Action(() =>
            {
                Paragraph p1 = new Paragraph();
                p1.Foreground = Brushes.Blue;
                p1.Inlines.Add(p);
                doc.Blocks.Add(p1);


                Run p_strMsg = new Run(strMsg);
                Paragraph p2 = new Paragraph();
                p2.Inlines.Add(p_strMsg);
                doc.Blocks.Add(p2);

                // The accumulated document is assigned on every call, since the constructor only
                // cleared the box's original document.
                richTextBoxOutput.Document = doc;
            });
            defaultAction();

            // The input box is cleared only for the current user's own messages, so an incoming
            // message does not wipe text that is still being typed.
            int iOwerId = TeamWorkCLIApi.GetOwerId();
            if (iOwerId == userID)
                textBoxInput.Clear();
        }

        /**
          * /brief	The output message callback
          *  Returns chatMsgInfo Chat information payload
          */
        public unsafe void ChatMsgCB(IntPtr chatMsgInfo, IntPtr userData)
        {
            // Invoke runs the body on the window's dispatcher thread and blocks the caller until
            // it finishes, so the native pointer is read while the callback is still in progress.
            this.Dispatcher.Invoke(new Action(() =>
            {
                TeamWorkCLI.CLIReceiveChatMsgInfo newInfo = new TeamWorkCLI.CLIReceiveChatMsgInfo();
                // chatMsgInfo points to a pointer-sized value that holds the address of the message
                // struct.
                newInfo.UnmanagedPtr2ManagedStru(*(IntPtr*)chatMsgInfo);
                // Messages whose text equals one of these four fixed strings are never displayed.
                if (newInfo.strMsg == "apply_permission_from_host" ||
                    newInfo.strMsg == "apply_video_and_audio_permission_from_host" ||
                    newInfo.strMsg == "host_open_forbidden_mode" ||
                    newInfo.strMsg == "host_close_forbidden_mode")
                {
                    return;
                }

                // ChatInfo is filled here, but only the user ID, name and message text are passed
                // on.
                ChatInfo chatInfo = new ChatInfo();
                chatInfo.strUserName = newInfo.userName;
                chatInfo.userId = newInfo.userID;
                chatInfo.strMsg = newInfo.strMsg;
                chatInfo.bPublic = newInfo.bIsPublic;

                // Messages that are not public are not shown at all.
                if (newInfo.bIsPublic)
                {
                    UpdateOutPutBox(newInfo.userID, chatInfo.strUserName, chatInfo.strMsg);

                    // Only a hidden window triggers the red-point button image, and nothing in
                    // this class resets it.
                    if (this.Visibility == Visibility.Hidden)
                    {
                        if (sviewFrame != null)
                            sviewFrame.imageBtnChart.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_conference_chart_redPoint.png", UriKind.Absolute));
                    }
                }
            }));
        }

        private void text_WindowKeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+Enter returns here without sending; a plain Enter sends the message.
            if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.Return)
                return;

            if (e.Key == Key.Return)
            {
                Send();
            }
        }

        private void text_KeyDown(object sender, KeyEventArgs e)
        {
            // Alt+Enter, which WPF reports through SystemKey, or Ctrl+Enter appends CRLF and moves
            // the caret to the end. A plain Enter sends instead.
            if (e.SystemKey == Key.Return || ((Keyboard.Modifiers == ModifierKeys.Control) && e.Key == Key.Return))
            {
                this.textBoxInput.Text += "\r\n";
                this.textBoxInput.SelectionStart = this.textBoxInput.Text.Length;
            }
            else if (e.Key == Key.Return)
            {
                Send();
            }
        }
    }
}
