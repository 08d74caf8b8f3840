/*
 * Fills the panel stackPanelDesc from the XAML with one TextBlock per string, in white and
 * wrapping, and rebuilds it on each SetDescription call.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ElviLio.Frame
{
    /// <summary>
    /// 动画播放时显示的步骤描述，每条描述一行
    /// </summary>
    public partial class AnimationStepDesc : UserControl
    {
        public AnimationStepDesc()
        {
            InitializeComponent();
        }

        public void SetDescription(List<string> descriptions)
        {
            // Clearing first makes each call replace the earlier lines instead of adding to them.
            // An empty list leaves the panel blank.
            stackPanelDesc.Children.Clear();
            foreach (string description in descriptions)
            {
                stackPanelDesc.Children.Add(new TextBlock { Text = description, Foreground = Brushes.White, TextWrapping = TextWrapping.Wrap });
            }
        }
    }
}
