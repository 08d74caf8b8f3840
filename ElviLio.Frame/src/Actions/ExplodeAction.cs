/*
 * Drives the exploded view. ExplodeAction places an ExplosiveControl panel in the frame's grid and
 * calls SetExplosiveView for each queued entry. CancelExplodeAction asks the view control to close
 * the exploded view and returns that call's result. The panel is kept in a field, so repeated runs
 * of the same action reuse one panel.
 */
using System;
using System.Collections;
using System.Windows.Controls;

namespace ElviLio.Frame.Actions
{
    public class ExplodeAction : ActionsJson
    {
        //爆炸视图列表
        public ArrayList jsonActionExplodeList = null;
        /// <summary>
        /// Created on the first processed entry and reused afterwards.
        /// </summary>
        public ExplosiveControl explosiveControl = null;

        public ExplodeAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {
            jsonActionExplodeList = new ArrayList();
        }

        public void AddExplode(ActionExplode jsonActionExplode)
        {
            jsonActionExplodeList.Add(jsonActionExplode);
        }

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
            return CreateExplode();
        }

        private bool CreateExplode()
        {
            // An empty queue or a missing view control fails before the panel is touched.
            if (sviewFrame.viewControl == null || jsonActionExplodeList.Count <= 0)
                return false;

            bool isSuccess = true;
            foreach (ActionExplode jsonActionExplode in jsonActionExplodeList)
            {
                if (jsonActionExplode == null)
                    return false;

                if (explosiveControl == null)
                {
                    explosiveControl = new ExplosiveControl(sviewFrame);
                }

                // Each entry first closes the panel's exploded view, enters command mode on the
                // frame, then replaces every child of the grid with this panel.
                explosiveControl.CloseExplisiveView();
                sviewFrame.EnterCommand();
                sviewFrame.gridControl.Children.Clear();
                sviewFrame.gridControl.Children.Add(explosiveControl);
                int item = explosiveControl.comboBoxExplosive.SelectedIndex;
                int value = (int)(explosiveControl.sliderExplosive.Value * 10);
                // If Type and Position are fractional numbers, Convert.ToInt32 rounds them to the
                // nearest integer with halves going to even, so 2.5 becomes 2 and 3.5 becomes 4.
                sviewFrame.viewControl.SetExplosiveView(Convert.ToInt32(jsonActionExplode.Type),
                                                        Convert.ToInt32(jsonActionExplode.Position),
                                                        jsonActionExplode.IsUseAnimation);
                isSuccess = true;
            }
            return isSuccess;
        }
        #endregion
    }

    /// <summary>
    /// 取消爆炸视图
    /// </summary>
    public class CancelExplodeAction : ActionsJson
    {
        public CancelExplodeAction(SViewFrame sviewFrame)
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
            return CancelExplode();
        }

        private bool CancelExplode()
        {
            if (sviewFrame.viewControl == null)
                return false;

            // Success here is whatever CloseExplisiveView reports.
            return sviewFrame.viewControl.CloseExplisiveView();
        }
        #endregion
    }
}
