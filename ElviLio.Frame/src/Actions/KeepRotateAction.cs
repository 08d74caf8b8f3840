/*
 * Turns the view control's IsConRotate parameter on or off from Value. A missing frame or view
 * control makes the action return false; otherwise the flag is written and the action reports
 * true.
 */
using M3DCLI;
using SyriNex;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;

namespace ElviLio.Frame.Actions
{
    public class KeepRotateAction : ActionsJson
    {
        public bool Value { set; get; }

        public KeepRotateAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {

        }

        public override bool ExecuteAction()
        {
            if (sviewFrame == null)
                return false;
            return KeepRotate();
        }

        /// <summary>
        /// 保持方向旋转
        /// </summary>
        /// <returns></returns>
        private bool KeepRotate()
        {
            if (sviewFrame.viewControl == null)
                return false;

            // The write goes straight into the object that GetParameters returns, and the old
            // value is not kept.
            sviewFrame.viewControl.GetParameters().IsConRotate = Convert.ToBoolean(Value);
            return true;
        }
    }
}
