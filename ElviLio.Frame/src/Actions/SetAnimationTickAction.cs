/*
 * Moves the animation manager to the process chosen by Value.
 */
using System;

namespace ElviLio.Frame.Actions
{
    /// <summary>
    /// 设置指定进程动画位置
    /// </summary>
    public class SetAnimationTickAction : ActionsJson
    {
        /// <summary>
        ///  进程动画位置 0—1的浮点值
        ///  Value:
        /// </summary>
        public float Value { set; get; }

        public SetAnimationTickAction(SViewFrame sviewFrame)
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

            return SetAnimationTick();
        }

        private bool SetAnimationTick()
        {
            // The float is rounded to an int with halves to even: 0.4 becomes 0, 0.6 becomes 1 and
            // 0.5 becomes 0. A fraction in the 0–1 range therefore selects process 0 or 1.
            sviewFrame.viewControl.GetAnimationManager().SetCurrentActiveProcess(Convert.ToInt32(Value));
            return true;
        }
        #endregion
    }
}
