namespace ElviLio.Frame.Actions
{
    /// <summary>
    /// A true Value starts one play through AnimationControl; false starts nothing.
    /// </summary>
    public class SetAnimationSinglePlayAction : ActionsJson
    {
        /// <summary>
        /// Value:是否单步播放状态
        /// </summary>
        public bool Value { set; get; }
        public SetAnimationSinglePlayAction(SViewFrame sviewFrame)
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

            return SetAnimationSinglePlay();
        }

        private bool SetAnimationSinglePlay()
        {
            if (Value)
            {
                AnimationControl animationControl = new AnimationControl(sviewFrame);
                animationControl.Play();
            }
            return true;
        }
        #endregion
    }
}
