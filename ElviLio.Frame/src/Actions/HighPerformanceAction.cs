/*
 * Switches the view control's high-performance view setting on or off from Value. The action fails
 * when the frame or its view control is missing. Otherwise it writes IsHighPerformanceView and
 * reports true.
 */
using M3DCLI;
using SyriNex;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;

namespace ElviLio.Frame.Actions
{
    public class HighPerformanceAction : ActionsJson
    {
        public bool Value { set; get; }

        public HighPerformanceAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {

        }

        public override bool ExecuteAction()
        {
            if (sviewFrame == null)
                return false;
            return HighPerformance();
        }

        /// <summary>
        /// 高性能模式
        /// </summary>
        /// <returns></returns>
        private bool HighPerformance()
        {
            if (sviewFrame.viewControl == null)
                return false;

            // The parameters object from GetParameters is changed in place, and nothing here keeps
            // the previous setting.
            sviewFrame.viewControl.GetParameters().IsHighPerformanceView = Convert.ToBoolean(Value);
            return true;
        }
    }
}
