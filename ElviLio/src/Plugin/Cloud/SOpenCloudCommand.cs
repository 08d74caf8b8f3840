/*
 * Runs as a command that shows the cloud window and ends itself when that window closes. OnExecute
 * fetches the SViewControl from the manager and shows a single CloudMainFrame, reusing it while it
 * exists; the window's close callback clears the reference and calls Close, so a later run creates
 * a fresh window.
 */
using ElviLio.Base;

namespace ElviLio.Plugin.Cloud
{
    class SOpenCloudCommand : SAsyncCommand
    {
        private ElviLio.Base.SViewControl _sviewControl;
        private CloudMainFrame _cloudMainFrame;

        protected override void OnAsyncExecute(string[] arg0)
        {
            
        }

        public override void OnExecute()
        {
            //取得透传过来的SViewControl对象
            this._sviewControl = GetManager().GetSView();
            //初始化界面资源
            this.InitControl();
        }

        /// <summary>
        /// 初始化UI控件
        /// </summary>
        private void InitControl()
        {
            // Without a view control no window is created or shown.
            if (this._sviewControl == null)
            {
                return;
            }

            // A second OnExecute while the window exists only reassigns the control and calls Show
            // again, keeping one window and one handler.
            if (null == this._cloudMainFrame)
            {
                this._cloudMainFrame = new CloudMainFrame();
                this._cloudMainFrame._resultHandler = new PassResultHandler(this.ResultHander);
            }
            //对ViewControl赋值
            this._cloudMainFrame.ViewControl = this._sviewControl;
            
            this._cloudMainFrame.Show();
        }

        /// <summary>
        /// base函数
        /// </summary>
        public override void Close()
        {
            if ( this._cloudMainFrame != null)
            {
                this._cloudMainFrame.Close();
            }

            base.Close();
            
        }

        //处理回传对象，当关闭窗口时关闭命令
        private void ResultHander(object sender, int result)
        {
            // the window is closed already: Close must not close it again, and a next run opens a new one
            this._cloudMainFrame = null;
            this.Close();
        }

    }
}
