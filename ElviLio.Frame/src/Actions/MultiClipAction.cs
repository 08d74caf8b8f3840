/*
 * Sets or clears a clip plane on the frame's view control. MultiClipAction passes a direction, a
 * point and three display flags to SetMultiClipPlane, and CancelClipAction clears the clip plane.
 * Both return false for a missing frame and true after their call completes.
 */
using System;

namespace ElviLio.Frame.Actions
{
    public class MultiClipAction : ActionsJson
    {
        /// <summary>
        /// DirectionX:X轴方向
        /// </summary>
        public float DirectionX { set; get; }

        /// <summary>
        /// DirectionY:Y轴方向
        /// </summary>
        public float DirectionY { set; get; }

        /// <summary>
        /// DirectionZ:Z轴方向
        /// </summary>
        public float DirectionZ { set; get; }

        /// <summary>
        ///  PositionX:X点
        /// </summary>
        public float PositionX { set; get; }

        /// <summary>
        ///  PositionY:Y点
        /// </summary>
        public float PositionY { set; get; }

        /// <summary>
        ///  PositionZ:Z点
        /// </summary>
        public float PositionZ { set; get; }

        /// <summary>
        /// ShowClipPlane:是否显示剖切面（true=显示 false=不显示）
        /// </summary>
        public bool ShowClipPlane { set; get; }

        /// <summary>
        /// ShowCutPlane:是否显示剖切体素（true=显示 false=不显示）
        /// </summary>
        public bool ShowCutPlane { set; get; }

        /// <summary>
        /// ReverseClip:是否反向剖切（true=反向剖切 false=不反向剖切）
        /// </summary>
        public bool ReverseClip { set; get; }

        public MultiClipAction(SViewFrame sviewFrame)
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
            return CreateMultiClip();
        }

        /// <summary>
        /// The direction components are floats but are converted to integers, rounded to the
        /// nearest whole number with halves to even. A direction of (0.5, 0.7, 1.5) is passed as
        /// (0, 1, 2). The view control is used without a null check.
        /// </summary>
        private bool CreateMultiClip()
        {
            //Direction:0-X轴向，1-Y轴向,2-Z轴向
            sviewFrame.viewControl.SetMultiClipPlane(Convert.ToInt32(DirectionX),
                Convert.ToInt32(DirectionY),
                Convert.ToInt32(DirectionZ),
                Convert.ToSingle(PositionX),
                Convert.ToSingle(PositionY),
                Convert.ToSingle(PositionZ),
                ShowClipPlane,
                ShowCutPlane,
                ReverseClip);

            return true;
        }
        #endregion
    }

    public class CancelClipAction : ActionsJson
    {
        public CancelClipAction(SViewFrame sviewFrame)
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
            return CancelClip();
        }

        private bool CancelClip()
        {
            // A frame without a view control throws here instead of returning false.
            sviewFrame.viewControl.ClearClipPlane();
            return true;
        }
        #endregion
    }
}
