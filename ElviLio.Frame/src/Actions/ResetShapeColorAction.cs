/*
 * Finds the shape at PlcPath and, when it is an SModel, calls RestoreColor on it. A lookup that
 * yields no model returns false without changing anything; otherwise the action reports true.
 */
using M3DCLI;
using SyriNex;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;

namespace ElviLio.Frame.Actions
{
    public class ResetShapeColorAction : ActionsJson
    {
        public string PlcPath { set; get; }

        public ResetShapeColorAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {

        }

        public override bool ExecuteAction()
        {
            if (sviewFrame == null)
                return false;
            return ResetShapeColor();
        }

        /// <summary>
        /// 重置图元颜色
        /// </summary>
        /// <returns></returns>
        private bool ResetShapeColor()
        {
            SShape shape = sviewFrame.GetViewControl().GetShapBySVLPath(this.PlcPath);
            // A shape of another type becomes null through the as-cast and fails the same way a
            // missing path does.
            SModel model = shape as SModel;
            if (model == null)
                return false;
            model.RestoreColor();
            return true;
        }
    }
}
