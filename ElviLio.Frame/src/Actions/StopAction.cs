/*
 * Stops the animation player on the frame's view control after the shared base check passes. The
 * constructor tags the action with the Stop type.
 */
namespace ElviLio.Frame.Actions
{
    public class StopAction : ActionsJson
    {
        public StopAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {
            JsonActionType = JsonAction_Type.JsonActionType_Stop;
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

            return Stop();
        }

        private bool Stop()
        {
            // A missing view control fails the action.
            if (sviewFrame.viewControl == null)
                return false;

            sviewFrame.viewControl.GetAnimationPlayerManager().StopPlayer();
            return true;
        }
        #endregion
    }
}
