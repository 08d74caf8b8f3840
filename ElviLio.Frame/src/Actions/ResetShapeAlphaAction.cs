/*
 * Looks up a shape by PlcPath through the view control and restores its alpha when the shape is an
 * SModel. A failed lookup or a shape of another type leaves the scene unchanged. Only RestoreAlpha
 * is called, so color and other state are not touched.
 */
using M3DCLI;
using SyriNex;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;

namespace ElviLio.Frame.Actions
{
    public class ResetShapeAlphaAction : ActionsJson
    {
        public string PlcPath { set; get; }

        public ResetShapeAlphaAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {

        }

        public override bool ExecuteAction()
        {
            if (sviewFrame == null)
                return false;
            return ResetShapeAlpha();
        }

        /// <summary>
        /// 还原图元透明度
        /// </summary>
        /// <returns></returns>
        private bool ResetShapeAlpha()
        {
            // False when the path names no model.
            bool result = true;
            SShape shape = sviewFrame.GetViewControl().GetShapBySVLPath(this.PlcPath);
            // The as-cast turns a shape that is not an SModel into null, so that case is handled
            // the same as a failed lookup.
            SModel model = shape as SModel;
            if (model == null)
                return false;
            model.RestoreAlpha();
            return result;
        }
    }
}
