/*
 * Turns the view control's IsShowPmi parameter on or off from Value. It returns false when the
 * frame or view control is missing and true after the flag is written.
 */
using M3DCLI;
using SyriNex;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;

namespace ElviLio.Frame.Actions
{
    public class ShowPMIAction : ActionsJson
    {
        public bool Value { set; get; }

        public ShowPMIAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {

        }

        public override bool ExecuteAction()
        {
            if (sviewFrame == null)
                return false;
            return ShowPMI();
        }

        /// <summary>
        /// 显示PMI
        /// </summary>
        /// <returns></returns>
        private bool ShowPMI()
        {
            if (sviewFrame.viewControl == null)
                return false;

            // Value is already a bool, so the conversion leaves it as it is.
            sviewFrame.viewControl.GetParameters().IsShowPmi = Convert.ToBoolean(Value);
            return true;
        }

    }
}
