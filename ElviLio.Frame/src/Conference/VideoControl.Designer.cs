namespace ElviLio.Frame.Conference
{
    partial class VideoControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VideoControl));
            this.panel_Video = new System.Windows.Forms.Panel();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel_UserName = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButton_Cam = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Audio = new System.Windows.Forms.ToolStripButton();
            this.imageList2 = new System.Windows.Forms.ImageList(this.components);
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_Video
            // 
            this.panel_Video.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel_Video.BackgroundImage")));
            this.panel_Video.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel_Video.Location = new System.Drawing.Point(0, 25);
            this.panel_Video.Margin = new System.Windows.Forms.Padding(0);
            this.panel_Video.Name = "panel_Video";
            this.panel_Video.Size = new System.Drawing.Size(160, 120);
            this.panel_Video.TabIndex = 1;
            this.panel_Video.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.panel_Video_MouseDoubleClick);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "button_Conference_cam_off.png");
            this.imageList1.Images.SetKeyName(1, "button_Conference_cam_on.png");
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel_UserName,
            this.toolStripButton_Cam,
            this.toolStripButton_Audio});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(160, 25);
            this.toolStrip1.TabIndex = 2;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripLabel_UserName
            // 
            this.toolStripLabel_UserName.Name = "toolStripLabel_UserName";
            this.toolStripLabel_UserName.Size = new System.Drawing.Size(56, 22);
            this.toolStripLabel_UserName.Text = "用户昵称";
            // 
            // toolStripButton_Cam
            // 
            this.toolStripButton_Cam.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton_Cam.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_Cam.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton_Cam.Image")));
            this.toolStripButton_Cam.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_Cam.Name = "toolStripButton_Cam";
            this.toolStripButton_Cam.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.toolStripButton_Cam.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton_Cam.Text = "toolStripButton1";
            this.toolStripButton_Cam.ToolTipText = "视频";
            this.toolStripButton_Cam.Visible = false;
            this.toolStripButton_Cam.Click += new System.EventHandler(this.toolStripButton_Cam_Click);
            // 
            // toolStripButton_Audio
            // 
            this.toolStripButton_Audio.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton_Audio.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_Audio.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton_Audio.Image")));
            this.toolStripButton_Audio.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_Audio.Name = "toolStripButton_Audio";
            this.toolStripButton_Audio.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton_Audio.Text = "toolStripButton1";
            this.toolStripButton_Audio.ToolTipText = "音频";
            this.toolStripButton_Audio.Visible = false;
            this.toolStripButton_Audio.Click += new System.EventHandler(this.toolStripButton_Audio_Click);
            // 
            // imageList2
            // 
            this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
            this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList2.Images.SetKeyName(0, "button_Conference_mic_off.png");
            this.imageList2.Images.SetKeyName(1, "button_Conference_mic_on.png");
            // 
            // VideoControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.panel_Video);
            this.Name = "VideoControl";
            this.Size = new System.Drawing.Size(160, 145);
            this.Load += new System.EventHandler(this.VideoControl_Load);
            this.Resize += new System.EventHandler(this.VideoControl_Resize);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion


        private System.Windows.Forms.Panel panel_Video;
        public System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel_UserName;
        public System.Windows.Forms.ToolStripButton toolStripButton_Cam;
        public System.Windows.Forms.ToolStripButton toolStripButton_Audio;
        public System.Windows.Forms.ImageList imageList2;
    }
}
