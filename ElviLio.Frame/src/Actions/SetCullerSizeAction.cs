/*
 * Copies Value into the RemoveSize parameter of the view control. The action reports false when
 * the frame or view control is null and true after the assignment.
 */
using M3DCLI;
using SyriNex;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;

namespace ElviLio.Frame.Actions
{
    public class SetCullerSizeAction : ActionsJson
    {
        public int Value { set; get; }

        public SetCullerSizeAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {

        }

        public override bool ExecuteAction()
        {
            if (sviewFrame == null)
                return false;
            return SetCullerSize();
        }

        /// <summary>
        /// 设置剔除尺寸
        /// </summary>
        /// <returns></returns>
        private bool SetCullerSize()
        {
            if (sviewFrame.viewControl == null)
                return false;

            // Value is already an int, so the conversion passes it through unchanged, and no range
            // is enforced here.
            sviewFrame.viewControl.GetParameters().RemoveSize = Convert.ToInt32(Value);
            return true;
        }
    }
}
