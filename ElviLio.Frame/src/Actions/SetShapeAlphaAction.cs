/*
 * Finds the shape at PlcPath and, when it is an SModel, applies Alpha to it through SetAlpha. A
 * path that yields no model returns false without changing anything.
 */
using M3DCLI;
using SyriNex;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;

namespace ElviLio.Frame.Actions
{
    public class SetShapeAlphaAction : ActionsJson
    {
        public string PlcPath { set; get; }

        public float Alpha { set; get; }

        public SetShapeAlphaAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {

        }

        public override bool ExecuteAction()
        {
            if (sviewFrame == null)
                return false;
            return SetShapeAlpha();
        }

        /// <summary>
        /// 设置图元透明度
        /// </summary>
        /// <returns></returns>
        private bool SetShapeAlpha()
        {
            SShape shape = sviewFrame.GetViewControl().GetShapBySVLPath(this.PlcPath);
            SModel model = shape as SModel;
            if (model == null)
                return false;
            // Alpha is passed on as it is; no range check or clamping happens here.
            model.SetAlpha(Alpha);
            return true;
        }
    }
}
