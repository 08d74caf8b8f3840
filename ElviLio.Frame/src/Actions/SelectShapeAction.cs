/*
 * Selects a shape at a screen position by passing the first two Position entries, the Type code
 * and a fixed 0 to the view control's SelectShape.
 */
using System;
using System.Collections.Generic;
using ElviLio.SViewExtension.HotSpot;
using ElviLio.Base;
using M3DCLI;
using SyriNex;

using BOOL=System.Int32;

namespace ElviLio.Frame.Actions
{
    public class SelectShapeAction : ActionsJson
    {
        /// <summary>
        ///  Type:形状类型(1:全部 2:批注 3:测量 4:PMI 5:HotSpot)
        /// </summary>
        public int Type { set; get; }

        /// <summary>
        ///  Position:点击位置
        /// </summary>
        public List<float> Position { set; get; }

        public SelectShapeAction(SViewFrame sviewFrame)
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
            return SelectShape();
        }

        private bool SelectShape()
        {
            bool isSuccess = false;
            // Position needs at least two entries; a null or shorter list throws before anything
            // is selected.
            sviewFrame.GetViewControl().SelectShape(Position[0], Position[1], Convert.ToInt32(Type),0);
            return isSuccess;
        }
        #endregion
    }
}
