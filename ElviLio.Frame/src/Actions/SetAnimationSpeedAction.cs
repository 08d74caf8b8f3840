/*
 * Passes Value to the animation manager as the play speed.
 */
namespace ElviLio.Frame.Actions
{
    public class SetAnimationSpeedAction : ActionsJson
    {
        /// <summary>
        /// Value:动画速度
        /// </summary>
        public int Value { set; get; }

        public SetAnimationSpeedAction(SViewFrame sviewFrame)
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

            return SetAnimationSpeed();
        }

        private bool SetAnimationSpeed()
        {
            // No range check is made here; Value reaches SetPlaySpeed as given. A missing view
            // control or manager throws.
            sviewFrame.viewControl.GetAnimationManager().SetPlaySpeed(Value);
            return true;
        }
        #endregion
    }
}
