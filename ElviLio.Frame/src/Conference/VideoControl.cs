/*
 * Shows one conference participant as a tile: a tool strip with a name label and camera and
 * microphone toggle buttons, above a panel whose native handle is exposed as the video surface.
 * The constructor sets the tile to 160x145 after InitializeComponent, shows the off images and
 * localizes the tooltips from the SViewFrame parameters. Double-clicking the panel uses the Win32
 * SetParent call to detach it as a top-level window covering the primary screen. Escape or a
 * second double-click reattaches it and restores the same layout that Resize keeps. The two
 * buttons flip IsOpened and IsOpenedAudio, switching between image index 0 (off) and 1 (on), and
 * refuse to switch on while the meeting user manager reports Forbiddened.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using ElviLio.Base.Utils;

namespace ElviLio.Frame.Conference
{
    public partial class VideoControl : UserControl
    {
        /// <summary>
        /// 界面接口
        /// </summary>
        private SViewFrame _sViewFrame;
        /// <summary>
        /// 用于表示是否全屏
        /// </summary>
        private bool bIsFullScreen = false;
        /// <summary>
        /// 用户ID
        /// </summary>
        private int userID = 0;
        public int UserID
        {
            get { return userID; }
            set { userID = value; }
        }
        /// <summary>
        /// 频道ID
        /// </summary>
        private int channelID = 0;
        public int ChannelID
        {
            get { return channelID; }
            set { channelID = value; }
        }
        public string UserName
        {
            get { return toolStripLabel_UserName.Text; }
            set
            {
                // Names longer than 8 characters are cut to 7 plus an ellipsis, so "ABCDEFGHIJ"
                // shows as "ABCDEFG..." while an 8-character name is kept whole; value must not be
                // null, because Length is read first.
                if (value.Length > 8)
                {
                    toolStripLabel_UserName.Text = value.Substring(0, 7) + "...";
                }
                else
                {
                    toolStripLabel_UserName.Text = value;
                }
            }
        }
        /// <summary>
        /// 是否已经打开
        /// </summary>
        private bool bOpened = false;
        public bool IsOpened
        {
            get { return bOpened; }
            set { bOpened = value; }
        }
        public IntPtr VideoHandle
        {
            // Reading Handle makes WinForms create the panel's native window if it does not exist
            // yet, so the handle is valid even before the tile is shown.
            get { return panel_Video.Handle; }
        }
        /// <summary>
        /// 是否打开音频
        /// </summary>
        public bool bOpenedAudio = false;
        public bool IsOpenedAudio
        {
            get { return bOpenedAudio; }
            set { bOpenedAudio = value; }
        }

        /// <summary>
        /// Win32 call used to move the video panel's window out to the desktop (a null parent) and
        /// back under this control.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
        /// <summary>
        /// 界面接口获取或设置
        /// </summary>
        public SViewFrame ViewFrame
        {
            get
            {
                return _sViewFrame;
            }
            set
            {
                _sViewFrame = value;
            }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="userID">用户ID</param>
        /// <param name="channelID">频道ID</param>
        /// <param name="viewFrame">界面接口</param>
        public VideoControl(int userID, int channelID, SViewFrame viewFrame)
        {
            this.Width = 160;
            this.Height = 145;
            this.userID = userID;
            this.channelID = channelID;
            // Width, Height and ids are assigned before InitializeComponent, and the designer then
            // sets the same 160x145 size, so the layout below starts from that size.
            this.InitializeComponent();
            this.toolStrip1.Width = 160;
            // The panel sits directly under the tool strip, 25 pixels down at the designer height,
            // leaving 160x120 for video.
            this.panel_Video.Top = this.toolStrip1.Height;
            this.panel_Video.Width = 160;
            this.panel_Video.Height = 120;
            // Index 0 of each image list is the off image, so both buttons start in the closed
            // state that matches the false flags.
            this.toolStripButton_Cam.Image = this.imageList1.Images[0];
            this.toolStripButton_Audio.Image = this.imageList2.Images[0];
            this._sViewFrame = viewFrame;
            
            // Dereferences viewFrame straight away, so the constructor needs a non-null view frame
            // even though the click handlers check for null.
            int iInternationalLanguage = ViewFrame.viewControl.GetParameters().InternationalLanguage;
            // Only language value 1 replaces the designer tooltips with strings looked up in
            // ControlResource; any other value keeps them.
            if (iInternationalLanguage == 1)
            {
                string AudioStr = ControlResource.FindString("Audio");
                string VedioStr = ControlResource.FindString("Vedio");
                this.toolStripButton_Cam.ToolTipText = VedioStr;
                this.toolStripButton_Audio.ToolTipText = AudioStr;
            }
        }
        /// <summary>
        /// 界面改变大小事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void VideoControl_Resize(object sender, EventArgs e)
        {
            this.toolStrip1.Top = 0;
            this.toolStrip1.Width = this.Width;
            // The panel fills everything below the strip; for a 160x145 tile with a 25-pixel strip
            // it becomes 160x120.
            this.panel_Video.Top = this.toolStrip1.Height;
            this.panel_Video.Width = this.Width;
            this.panel_Video.Height = this.Height - this.toolStrip1.Height;
        }
        /// <summary>
        /// 界面加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void VideoControl_Load(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// 通过递归，为这个界面中的所有子组件添加KeyUp事件
        /// </summary>
        /// <param name="control"></param>
        private void AddEventKeyUp(Control control)
        {
            if (control != null)
            {
                // A handler is attached to every control in the tree so that Escape is caught
                // whichever child has focus.
                control.KeyUp += new KeyEventHandler(control_KeyUp);
                foreach (Control subControl in control.Controls)
                {
                    AddEventKeyUp(subControl);
                }
            }
        }
        /// <summary>
        /// 键盘弹起事件，用于按ESC键推出全屏模式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void control_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                if (panel_Video != null)
                {
                    ExitFullScreen();
                }
            }
        }
        /// <summary>
        /// 鼠标双击视频界面事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panel_Video_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // The same double-click both enters and leaves full screen, chosen by bIsFullScreen.
            if (bIsFullScreen)
            {
                ExitFullScreen();
            }
            else
            {
                FullScreen();
            }
        }
        /// <summary>
        /// 全屏
        /// </summary>
        private void FullScreen()
        {
            ///第一步，将视频显示控件设置为浮动。
            this.panel_Video.Dock = DockStyle.None;
            ///第二部，将视频显示控件设置为覆盖整个屏幕。
            this.panel_Video.Left = 0;
            this.panel_Video.Top = 0;
            // Width comes from the full screen bounds but height from the working area, so the
            // taskbar stays visible.
            this.panel_Video.Width = Screen.PrimaryScreen.Bounds.Width;
            this.panel_Video.Height = Screen.PrimaryScreen.WorkingArea.Height;
            this.panel_Video.Text = this.toolStripLabel_UserName.Text;

            ///为全屏的 VideoControl及其子窗口添加键盘事件
            this.AddEventKeyUp(this);

            // The panel takes focus before it is detached, so the Escape key-up reaches the
            // attached handlers.
            this.panel_Video.Focus();
            ///将视频窗口从VideoControl中分离出来，成为顶层窗口。
            SetParent(this.panel_Video.Handle, IntPtr.Zero);
            ///设置全屏开关
            this.bIsFullScreen = true;
        }
        /// <summary>
        /// 退出全屏
        /// </summary>
        private void ExitFullScreen()
        {
            ///将窗口指定为VideoControl的子窗口。
            SetParent(this.panel_Video.Handle, this.Handle);

            ///恢复原来的状态。
            this.panel_Video.Top = this.toolStrip1.Height;
            // The panel is put back under the strip with the same size formula as
            // VideoControl_Resize, so it matches the tile's current size, not the size it had when
            // it went full screen.
            this.panel_Video.Width = this.Width;
            this.panel_Video.Height = this.Height - this.toolStrip1.Height;

            ///全屏标志置否
            this.bIsFullScreen = false;
        }
        /// <summary>
        /// 视频图标点击事件，打开和关闭视频
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButton_Cam_Click(object sender, EventArgs e)
        {
            // Turning off always succeeds; turning on needs a view frame whose meeting user
            // manager is not Forbiddened, otherwise the flag and the off image stay unchanged.
            if (this.IsOpened)
            {
                this.IsOpened = false;
                this.toolStripButton_Cam.Image = this.imageList1.Images[0];
            }
            else
            {
                if (this._sViewFrame != null)
                {
                    if (!this._sViewFrame.GetMeetingUserManager().Forbiddened)
                    {
                        this.IsOpened = true;
                        this.toolStripButton_Cam.Image = this.imageList1.Images[1];
                    }
                }
            }
        }
        /// <summary>
        /// 音频开关控制按键的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButton_Audio_Click(object sender, EventArgs e)
        {
            // Follows the same rules as the camera button, using imageList2 and IsOpenedAudio.
            if (this.IsOpenedAudio)
            {
                this.IsOpenedAudio = false;
                this.toolStripButton_Audio.Image = this.imageList2.Images[0];
            }
            else
            {
                if (this._sViewFrame != null)
                {
                    if (!this._sViewFrame.GetMeetingUserManager().Forbiddened)
                    {
                        this.IsOpenedAudio = true;
                        this.toolStripButton_Audio.Image = this.imageList2.Images[1];
                    }
                }
            }
        }
    }
}
