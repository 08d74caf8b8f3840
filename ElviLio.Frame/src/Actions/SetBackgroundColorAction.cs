/*
 * Switches the background to color mode and sets a two-color background from Start and End, each
 * read as r, g, b, a.
 */
using System;
using System.Collections.Generic;
using SyriNex;

using BOOL = System.Int32;

namespace ElviLio.Frame.Actions
{
    public class SetBackgroundColorAction : ActionsJson
    {
        /// <summary>
        /// Start:背景起始颜色
        /// </summary>
        public List<float> Start { set; get; }

        /// <summary>
        /// End:背景终止颜色
        /// </summary>
        public List<float> End { set; get; }

        public SetBackgroundColorAction(SViewFrame sviewFrame)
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

            return SetBackgroundColor();
        }

        private bool SetBackgroundColor()
        {
            if (sviewFrame.viewControl == null)
                return false;

            bool isSuccess = true;

            //设置背景色需把背景色状态置为使用
            sviewFrame.viewControl.SetBackgroundUseColor(true);
            // Start and End must each hold at least four entries. A null or shorter list throws
            // after color mode has already been switched on.
            Color start = new Color();
            start.m_r = Convert.ToSingle(Start[0].ToString());
            start.m_g = Convert.ToSingle(Start[1].ToString());
            start.m_b = Convert.ToSingle(Start[2].ToString());
            start.m_a = Convert.ToSingle(Start[3].ToString());

            // Each channel is printed to a string and parsed back as a float under the current
            // culture.
            Color end = new Color();
            end.m_r = Convert.ToSingle(End[0].ToString());
            end.m_g = Convert.ToSingle(End[1].ToString());
            end.m_b = Convert.ToSingle(End[2].ToString());
            end.m_a = Convert.ToSingle(End[3].ToString());
            sviewFrame.viewControl.SetBackgroundColor(start, end);
            return isSuccess;
        }
        #endregion
    }
}
