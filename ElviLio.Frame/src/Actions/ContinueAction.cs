/*
 * Resumes animation playback on the view control's animation player once the shared base check
 * passes. The constructor tags the action with the Continue type.
 */
namespace ElviLio.Frame.Actions
{
    public class ContinueAction : ActionsJson
    {
        public ContinueAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {
            JsonActionType = JsonAction_Type.JsonActionType_Continue;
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

            return Continue();
        }

        private bool Continue()
        {
            // A missing view control fails the action instead of resuming.
            if (sviewFrame.viewControl == null)
                return false;

            sviewFrame.viewControl.GetAnimationPlayerManager().Play();
            return true;
        }
        #endregion
    }
}
