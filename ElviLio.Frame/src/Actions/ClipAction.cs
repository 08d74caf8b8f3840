/*
 * Applies queued axis-aligned clip planes to the frame's view control. Entries are added with
 * AddClip before ExecuteAction runs, and each one becomes a SetClipPlane call in the order it was
 * added.
 */
using System;
using System.Collections;
using ElviLio.Base;

namespace ElviLio.Frame.Actions
{
    public class ClipAction : ActionsJson
    {
        /// <summary>
        /// Clip列表
        /// </summary>
        public ArrayList jsonActionClipList = null;

        public ClipAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {
            jsonActionClipList = new ArrayList();
        }

        public void AddClip(ActionClip jsonActionClip)
        {
            jsonActionClipList.Add(jsonActionClip);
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
            return CreateClip();
        }

        private bool CreateClip()
        {
            // Without a view control, or with no queued clips, nothing is applied and the action
            // fails.
            if (sviewFrame.viewControl == null || jsonActionClipList.Count <= 0)
                return false;

            bool isSuccess = true;
            // For each entry, Position is printed to a string and parsed back as a float, so it
            // must print as a number the current culture can read.
            foreach (ActionClip jsonActionClip in jsonActionClipList)
            {
                // A null entry stops the loop with false, but planes set by earlier entries stay
                // applied.
                if (jsonActionClip == null)
                    return false;

                //Direction:0-X轴向，1-Y轴向,2-Z轴向
                sviewFrame.viewControl.SetClipPlane(Convert.ToInt32(jsonActionClip.Direction),
                                                    Convert.ToSingle(jsonActionClip.Position.ToString()),
                                                    jsonActionClip.ShowClipPlane,
                                                    jsonActionClip.ShowCutPlane,
                                                    true);
                isSuccess = true;
            }
            return isSuccess;
        }
        #endregion
    }
}
