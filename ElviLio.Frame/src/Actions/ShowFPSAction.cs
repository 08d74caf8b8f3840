/*
 * Turns the view control's IsShowFps parameter on or off from Value. A missing frame or view
 * control returns false; otherwise the flag is written and the action succeeds.
 */
using M3DCLI;
using SyriNex;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;

namespace ElviLio.Frame.Actions
{
    public class ShowFPSAction : ActionsJson
    {
        public bool Value { set; get; }

        public ShowFPSAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {

        }

        public override bool ExecuteAction()
        {
            if (sviewFrame == null)
                return false;
            return ShowFPS();
        }

        /// <summary>
        /// 显示FPS
        /// </summary>
        /// <returns></returns>
        private bool ShowFPS()
        {
            if (sviewFrame.viewControl == null)
                return false;

            // Value is already a bool, so Convert.ToBoolean returns it unchanged.
            sviewFrame.viewControl.GetParameters().IsShowFps = Convert.ToBoolean(Value);
            return true;
        }

    }
}
