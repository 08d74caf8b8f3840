namespace ElviLio.Frame.Actions
{
    /// <summary>
    /// Value is not read here; executing this starts playback through AnimationControl whatever
    /// Value holds.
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
            AnimationControl animationControl = new AnimationControl(sviewFrame);
            animationControl.Play();
            return true;
        }
        #endregion
    }
}
