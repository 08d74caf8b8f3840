
/*
 * Holds the image Path for a watermark-image background action. Executing it returns false when
 * the frame or its view control is missing and true otherwise.
 */
namespace ElviLio.Frame.Actions
{
    public class SetBackgroundWaterMarkImageAction : ActionsJson
    {
        /// <summary>
        /// Path:水印图片路径 
        /// </summary>
        public string Path { set; get; }


        public SetBackgroundWaterMarkImageAction(SViewFrame sviewFrame)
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

            return SetBackgroundWaterMarkImage();
        }

        private bool SetBackgroundWaterMarkImage()
        {
            // Success depends on the view control being present.
            if (sviewFrame.viewControl == null)
                return false;

            bool isSuccess = true;
            return isSuccess;
        }
        #endregion
    }
}
