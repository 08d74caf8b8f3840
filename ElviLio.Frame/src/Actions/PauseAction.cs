/*
 * Pauses animation playback on the frame's animation player after the shared base check passes.
 * The constructor tags the action with the Pause type.
 */
namespace ElviLio.Frame.Actions
{
    public class PauseAction : ActionsJson
    {
        public PauseAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {
            JsonActionType = JsonAction_Type.JsonActionType_Pause;
        }

        #region ExecuteAction

        /// <summary>
        /// 执行动作
        /// </summary>
        public override bool ExecuteAction()
        {
            bool isSuccess = base.ExecuteAction();
            if (!isSuccess)
                return false;

            return Pause();
        }

        private bool Pause()
        {
            // A missing view control fails the action.
            if (sviewFrame.viewControl == null)
                return false;

            sviewFrame.viewControl.GetAnimationPlayerManager().Pause();
            return true;
        }
        #endregion
    }
}
