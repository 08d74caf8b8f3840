/*
 * Sets or clears the selected state of the SModel found at PlcPath, using the Selected flag. A
 * lookup that yields no model returns false; otherwise SetSelected is called and the action
 * reports true.
 */
using M3DCLI;
using SyriNex;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;

namespace ElviLio.Frame.Actions
{
    public class SetShapeSelectedAction : ActionsJson
    {
        public string PlcPath { set; get; }

        public bool Selected { set; get; }

        public SetShapeSelectedAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {

        }

        public override bool ExecuteAction()
        {
            if (sviewFrame == null)
                return false;
            return SetShapeSelected();
        }

        /// <summary>
        /// 设置图元状态为高亮
        /// </summary>
        /// <returns></returns>
        private bool SetShapeSelected()
        {
            SShape shape = sviewFrame.GetViewControl().GetShapBySVLPath(this.PlcPath);
            SModel model = shape as SModel;
            if (model == null)
                return false;
            // The same call handles both directions: false clears the state and true sets it.
            model.SetSelected(Selected);
            return true;
        }
    }
}
