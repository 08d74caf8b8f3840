/*
 * Plays the animation in a chosen play mode. The constructor seeds Type with the manager's current
 * mode. ExecuteAction switches the mode only when Type differs, then starts playback through a new
 * AnimationControl.
 */
using System;

namespace ElviLio.Frame.Actions
{
    public class PlayAction : ActionsJson
    {
        /// <summary>
        ///  Type:动画类型(0:单步播放支持时间轴  1:全序列播放  2:关键帧 &&动作播放 3:关键帧播放支持中途可进入下一个关键帧动画(旋转动画不适用) 4:关键帧不使用Setting恢复环境 5:选定部件播放)
        /// </summary>
        public int Type { get; set; }
        public PlayAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {
            JsonActionType = JsonAction_Type.JsonActionType_Play;
            // The constructor reads viewControl without checking it, so the frame must already
            // have one. A missing animation manager leaves Type at its default of 0.
            if (sviewFrame.viewControl.GetAnimationManager() != null)
            {
                Type = sviewFrame.viewControl.GetAnimationManager().GetPlayMode();
            }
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

            // Unlike the constructor, this assumes the animation manager exists.
            if (Type != sviewFrame.viewControl.GetAnimationManager().GetPlayMode())
                sviewFrame.viewControl.GetAnimationManager().SetPlayMode(Type);

            this.Play();
            return true;
        }
        private void Play()
        {
            // A new control is built for each play and is not kept by the action.
            AnimationControl animationControl = new AnimationControl(sviewFrame);
            animationControl.Play();
        }

        #endregion
    }
}
