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
        /// Path handed to GetShapBySVLPath to find the shape; the result is cast straight to
        /// SModel, so the path must resolve to a model.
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
            SModel model = (SModel)shape;
            // Changes visibility only; selection, color and transparency of the shape are left as
            // they are.
            model.SetVisible(Visible);
            return true;
        }
    }
}
