/*
 * Gives the parts under the top model random opaque colors, then reapplies draw mode 1 if the
 * assembly view's transparency button is checked. RandomColor starts the recursive walk in
 * SetModelColor, which gets each node's color from GetModelRandomColor. colorMap keeps one color
 * per runtime ID for the length of a run, so a node reached twice keeps its first color. The map
 * is emptied after the walk, so the next run draws new colors.
 */
using M3DCLI;
using SyriNex;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls.Ribbon;

namespace ElviLio.Frame.Actions
{
    public class RandomColorAction : ActionsJson
    {
        Dictionary<ulong, Color> colorMap = new Dictionary<ulong, Color>(); //随机颜色的key为零件运行时ID 
        Random random = new Random();

        public RandomColorAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {

        }

        public override bool ExecuteAction()
        {
            if (sviewFrame == null)
                return false;
            return RandomColor();
        }

        /// <summary>
        /// 随机部件的颜色
        /// </summary>
        /// <returns></returns>
        private bool RandomColor()
        {
            bool result = true;

            SModel model = sviewFrame.viewControl.GetTopModel();
            SetModelColor(model);
            colorMap.Clear();
            // The transparency check runs after coloring, so a checked button leads to
            // SetDrawMode(1) after every recolor.
            SetTransparent();

            return result;
        }

        /// <summary>
        /// 设置透明
        /// </summary>
        private void SetTransparent()
        {
            if (sviewFrame.toolAssemblyView != null)
            {
                if (sviewFrame.toolAssemblyView.buttonTransparent.IsChecked == true)
                {
                    sviewFrame.viewControl.SetDrawMode(1);
                }
            }
        }

        /// <summary>
        /// 设置随机颜色
        /// </summary>
        /// <param name="models"></param>
        private void SetModelColor(SModel models)
        {
            // 没有子节点即为零件
            if ((models.GetChildren() == null || models.GetChildren().Count == 0))
            {
                models.SetInitColor(GetModelRandomColor(models));
            }
            else
            {
                // A top model that has children is not colored itself; only its descendants
                // receive colors.
                foreach (SModel chdModel in models.GetChildren())
                {
                    // Each child is colored before the recursion. If the child is a leaf, the
                    // recursive call colors it again, and the cached entry makes that second call
                    // return the same color.
                    chdModel.SetInitColor(GetModelRandomColor(chdModel));
                    SetModelColor(chdModel);
                }
            }
        }

        private Color GetModelRandomColor(SModel model)
        {
            Color color = null;
            // Nodes that share a runtime ID also share one color within a run.
            if (!colorMap.ContainsKey(model.GetID()))
            {
                color = GetRandomColor();
                colorMap.Add(model.GetID(), color);
            }
            else
            {
                color = colorMap[model.GetID()];
            }
            return color;
        }

        /// <summary>
        /// 获取随机颜色
        /// </summary>
        /// <returns></returns>
        public Color GetRandomColor()
        {
            Color color;
            int r, g, b;
            // Next(256) yields 0 to 255, and dividing by 255f maps that to 0..1; for example, 51
            // becomes 0.2. Alpha 1 makes the color fully opaque.
            r = Math.Abs(random.Next(256));
            g = Math.Abs(random.Next(256));
            b = Math.Abs(random.Next(256));
            int[] array = new int[] { r, g, b };
            color = new Color(array[0] / 255f, array[1] / 255f, array[2] / 255f, 1);
            return color;
        }
    }
}
