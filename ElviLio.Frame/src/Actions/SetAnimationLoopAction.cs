/*
 * Turns continuous animation playback on or off in the animation manager according to Value.
 */
namespace ElviLio.Frame.Actions
{
    public class SetAnimationLoopAction : ActionsJson
    {
        /// <summary>
        /// Value:是否循环播放动画
        /// </summary>
        public bool Value { set; get; }

        public SetAnimationLoopAction(SViewFrame sviewFrame)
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

            return SetAnimationLoop();
        }

        private bool SetAnimationLoop()
        {
            // The view control and animation manager are used without null checks, so both must
            // exist.
            sviewFrame.viewControl.GetAnimationManager().SetContinuousPlay(Value);
            return true;
        }
        #endregion
    }
}
