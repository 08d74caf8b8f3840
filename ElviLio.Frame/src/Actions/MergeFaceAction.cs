/*
 * Passes Value to the SetMergeFace method of the view control's parameters. It returns false when
 * the frame or view control is absent and true once the call has been made.
 */
using M3DCLI;
using SyriNex;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;

namespace ElviLio.Frame.Actions
{
    public class MergeFaceAction : ActionsJson
    {
        public bool Value { set; get; }

        public MergeFaceAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {

        }

        public override bool ExecuteAction()
        {
            if (sviewFrame == null)
                return false;
            return MergeFace();
        }

        /// <summary>
        /// 图元合并
        /// </summary>
        /// <returns></returns>
        private bool MergeFace()
        {
            if (sviewFrame.viewControl == null)
                return false;

            // Unlike the neighbouring flag actions, this one goes through a setter method instead
            // of assigning a property.
            sviewFrame.viewControl.GetParameters().SetMergeFace(Convert.ToBoolean(Value));
            return true;
        }
    }
}
