using M3DCLI;
using SyriNex;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;

namespace ElviLio.Frame.Actions
{
    /// <summary>
    /// 设置图元可见
    /// </summary>
    public class SetShapeVisibleAction : ActionsJson
    {
        /// <summary>
        /// Path handed to GetShapBySVLPath to find the shape; a path that names no model makes the
        /// action fail.
        /// </summary>
        public string PlcPath { set; get; }

        public bool Visible { set; get; }

        public SetShapeVisibleAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {
            
        }

        public override bool ExecuteAction()
        {
            if (sviewFrame == null)
                return false;
            return SetShapeVisible();
        }

        /// <summary>
        /// 设置图元可见性
        /// </summary>
        /// <returns></returns>
        private bool SetShapeVisible()
        {
            SShape shape = sviewFrame.GetViewControl().GetShapBySVLPath(this.PlcPath);
            SModel model = shape as SModel;
            if (model == null)
                return false;
            // Changes visibility only; selection, color and transparency of the shape are left as
            // they are.
            model.SetVisible(Visible);
            return true;
        }
    }
}
