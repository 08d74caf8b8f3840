/*
 * Draws a grey hint inside an empty text box by painting a TextBlock as its background through a
 * VisualBrush. Both a text change and a WateMark change recompute the hint, so the two can be set
 * in either order.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ElviLio.Frame.Utils
{
    /// <summary>
    /// A text box that shows its WateMark text in grey while it is empty.
    /// </summary>
    public class PerfectWateMarkTextBox : TextBox
    {
        public static readonly DependencyProperty WateMarkProperty = DependencyProperty.Register(
            "WateMark", typeof(string), typeof(PerfectWateMarkTextBox), new PropertyMetadata("", (d, e) => ((PerfectWateMarkTextBox)d).ShowWateMark()));

        public PerfectWateMarkTextBox()
        {
            TextChanged += (s, e) => ShowWateMark();
        }

        public string WateMark
        {
            get { return (string)GetValue(WateMarkProperty); }
            set { SetValue(WateMarkProperty, value); }
        }

        private void ShowWateMark()
        {
            if (string.IsNullOrEmpty(Text) && !string.IsNullOrEmpty(WateMark))
            {
                TextBlock mark = new TextBlock { Text = WateMark, Foreground = Brushes.Gray, Margin = new Thickness(3, 1, 0, 0) };
                Background = new VisualBrush(mark) { Stretch = Stretch.None, AlignmentX = AlignmentX.Left, AlignmentY = AlignmentY.Top };
            }
            else
            {
                // ClearValue, rather than setting a brush, returns Background to the style or
                // default value, so the hint leaves no local value behind.
                ClearValue(BackgroundProperty);
            }
        }
    }
}
