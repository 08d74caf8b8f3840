/*
 * Writes Value into the IsUseLod flag of the view control's parameters. It fails with false when
 * the frame or view control is missing and reports true once the flag is set.
 */
using M3DCLI;
using SyriNex;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;

namespace ElviLio.Frame.Actions
{
    public class SetLODAction : ActionsJson
    {
        public bool Value { set; get; }

        public SetLODAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {

        }

        public override bool ExecuteAction()
        {
            if (sviewFrame == null)
                return false;
            return SetLOD();
        }

        /// <summary>
        /// 使用细节层次
        /// </summary>
        /// <returns></returns>
        private bool SetLOD()
        {
            if (sviewFrame.viewControl == null)
                return false;

            // Value is already a bool, so the conversion leaves it as it is.
            sviewFrame.viewControl.GetParameters().IsUseLod = Convert.ToBoolean(Value);
            return true;
        }
    }
}
