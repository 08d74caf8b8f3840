
/*
 * Holds the text Value for a watermark-text background action. Executing it returns false when the
 * frame or its view control is missing and true otherwise.
 */
namespace ElviLio.Frame.Actions
{
    public class SetBackgroundWaterMarkTextAction : ActionsJson
    {
        /// <summary>
        /// 水印文字内容
        /// </summary>
        public string Value { set; get; }


        public SetBackgroundWaterMarkTextAction(SViewFrame sviewFrame)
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

            return SetBackgroundWaterMarkText();
        }

        private bool SetBackgroundWaterMarkText()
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
