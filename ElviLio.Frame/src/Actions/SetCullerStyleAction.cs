/*
 * Sets the RemoveMode parameter of the view control from the integer Value. A missing frame or
 * view control returns false; otherwise the mode is assigned and the action returns true.
 */
using M3DCLI;
using SyriNex;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;

namespace ElviLio.Frame.Actions
{
    public class SetCullerStyleAction : ActionsJson
    {
        public int Value { set; get; }

        public SetCullerStyleAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {

        }

        public override bool ExecuteAction()
        {
            if (sviewFrame == null)
                return false;
            return SetCullerStyle();
        }

        /// <summary>
        /// 设置剔除样式
        /// </summary>
        /// <returns></returns>
        private bool SetCullerStyle()
        {
            if (sviewFrame.viewControl == null)
                return false;

            // The integer is stored as given, and nothing here checks it against a set of known
            // modes.
            sviewFrame.viewControl.GetParameters().RemoveMode = Convert.ToInt32(Value);
            return true;
        }
    }
}
