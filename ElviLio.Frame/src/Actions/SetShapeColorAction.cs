/*
 * Builds a Color from the Colors list and applies it to the SModel found at PlcPath. A lookup that
 * yields no model returns false before any color is built.
 */
using M3DCLI;
using SyriNex;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;

namespace ElviLio.Frame.Actions
{
    public class SetShapeColorAction : ActionsJson
    {
        public string PlcPath { set; get; }

        public List<float> Colors { set; get; }

        public SetShapeColorAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {

        }

        public override bool ExecuteAction()
        {
            if (sviewFrame == null)
                return false;
            return SetShapeColor();
        }

        /// <summary>
        /// 设置图元颜色
        /// </summary>
        /// <returns></returns>
        private bool SetShapeColor()
        {
            SShape shape = sviewFrame.GetViewControl().GetShapBySVLPath(this.PlcPath);
            SModel model = shape as SModel;
            if (model == null)
                return false;
            Color color = new Color();
            // A non-null list must hold at least four values in r, g, b, a order, for example [1,
            // 0, 0, 1] for opaque red. Fewer values make the List indexer throw
            // ArgumentOutOfRangeException, and any extra values are ignored.
            if (Colors != null)
            {
                color.m_r = Colors[0];
                color.m_g = Colors[1];
                color.m_b = Colors[2];
                color.m_a = Colors[3];
            }
            // When Colors is null, the newly constructed Color is applied without any fields set
            // from the list.
            model.SetColor(color);
            return true;
        }
    }
}
