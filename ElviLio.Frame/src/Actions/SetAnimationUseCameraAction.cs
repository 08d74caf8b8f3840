/*
 * Turns camera animation on or off in the animation manager according to Value.
 */
namespace ElviLio.Frame.Actions
{
    public class SetAnimationUseCameraAction : ActionsJson
    {
        /// <summary>
        /// Value:是否使用相机动画
        /// </summary>
        public bool Value { set; get; }
        public SetAnimationUseCameraAction(SViewFrame sviewFrame)
            : base(sviewFrame) 
        {
            // Camera playback stays off unless the caller sets Value.
            Value = false;
        }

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

            return SetAnimationUseCamera();
        }

        private bool SetAnimationUseCamera()
        {
            // The view control and manager are used without null checks.
            sviewFrame.viewControl.GetAnimationManager().SetCameraPlay(Value);
            return true;
        }
        #endregion
    }
}
