/*
 * Switches the background to image mode and loads the image at Path.
 */
namespace ElviLio.Frame.Actions
{
    public class SetBackgroundImageAction : ActionsJson
    {
        /// <summary>
        ///  Path:背景图片路径
        /// </summary>
        public string Path { set; get; }

        public SetBackgroundImageAction(SViewFrame sviewFrame)
            : base(sviewFrame) { }

        #region ExecuteAction

        /// <summary>
        /// 执行动作
        /// </summary>
        public override bool ExecuteAction()
        {
            if (sviewFrame == null)
            {
                return false;
            }

            return SetBackgroundImage();
        }

        private bool SetBackgroundImage()
        {
            if (sviewFrame.viewControl == null)
                return false;

            bool isSuccess = true;

            //设置背景图片需把背景图片状态置为使用
            sviewFrame.viewControl.SetBackgroundUseImage(true);
            // Image mode is already on by this point, so a null Path throws at ToString after the
            // mode has changed. The second argument is passed as 0.
            sviewFrame.viewControl.SetBackgroundImage(Path.ToString(), 0);
            return isSuccess;
        }
        #endregion
    }
}
