/*
 * Carries a step and process position within an animation. Executing it returns false for a
 * missing frame and true otherwise.
 */
using System.Windows.Controls;

namespace ElviLio.Frame.Actions
{
    public class ActiveAnimationAction : ActionsJson
    {
        /// <summary>
        /// 进程排列序号 Anime->Step->Process
        ///  stepID:动画分步ID
        /// </summary>
        public int StepID { set; get; }

        /// <summary>
        /// 进程排列序号 Anime->Step->Process
        ///  processID:动画分步进程ID
        /// </summary>
        public int ProcessID { set; get; }

        public ActiveAnimationAction(SViewFrame sviewFrame)
            : base(sviewFrame) 
        {
            // Both positions start at -1 and keep that value until the caller assigns them.
            StepID = -1;
            ProcessID = -1;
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

            return ActiveAnimation();
        }

        private bool ActiveAnimation()
        {
            return true;
        }
        #endregion
    }
}
