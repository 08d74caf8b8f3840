/*
 * Stores the integer Value as the MeasureUnit parameter of the view control. A null frame or view
 * control makes the action fail; otherwise it assigns the unit and returns true.
 */
using M3DCLI;
using SyriNex;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;

namespace ElviLio.Frame.Actions
{
    public class SetMeasureUnitAction : ActionsJson
    {
        public int Value { set; get; }

        public SetMeasureUnitAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {

        }

        public override bool ExecuteAction()
        {
            if (sviewFrame == null)
                return false;
            return SetMeasureUnit();
        }

        /// <summary>
        /// 设置测量单位
        /// </summary>
        /// <returns></returns>
        private bool SetMeasureUnit()
        {
            if (sviewFrame.viewControl == null)
                return false;

            // The number is written unchanged, and no check here ties it to a known unit.
            sviewFrame.viewControl.GetParameters().MeasureUnit = Convert.ToInt32(Value);
            return true;
        }
    }
}
