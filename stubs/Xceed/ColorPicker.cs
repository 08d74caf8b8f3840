// Stand-in for the Xceed WPF toolkit's ColorPicker (Extended.Wpf.Toolkit, not served here): a drop-down
// of the framework's named colours; the chosen one is SelectedColor, and setting SelectedColor shows it.
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]
[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit.PropertyGrid")]

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// Unlike the toolkit's picker, which also lets any colour be mixed on a canvas, this stub only
    /// lists the named colours of Colors, and a SelectedColor matching none of them leaves no item
    /// selected.
    /// </summary>
    public class ColorPicker : ComboBox
    {
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register(
            "SelectedColor", typeof(Color?), typeof(ColorPicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedColorChanged));

        public ColorPicker()
        {
            foreach (PropertyInfo property in typeof(Colors).GetProperties(BindingFlags.Public | BindingFlags.Static))
            {
                Color color = (Color)property.GetValue(null, null);
                StackPanel item = new StackPanel { Orientation = Orientation.Horizontal, Tag = color, ToolTip = property.Name };
                item.Children.Add(new Rectangle { Width = 14, Height = 14, Margin = new Thickness(0, 0, 4, 0), Fill = new SolidColorBrush(color), Stroke = Brushes.Gray });
                item.Children.Add(new TextBlock { Text = property.Name });
                Items.Add(item);
            }
            SelectionChanged += (s, e) =>
            {
                if (SelectedItem is FrameworkElement item)
                {
                    SelectedColor = (Color)item.Tag;
                }
            };
        }

        public Color? SelectedColor
        {
            get { return (Color?)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        private static void OnSelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ColorPicker picker = (ColorPicker)d;
            Color? color = (Color?)e.NewValue;
            picker.SelectedItem = picker.Items.Cast<FrameworkElement>().FirstOrDefault(i => color.HasValue && (Color)i.Tag == color.Value);
        }
    }
}
