// Stand-in for the Xceed WPF toolkit's PropertyGrid (Extended.Wpf.Toolkit, not served here): lists the
// selected object's properties (as TypeDescriptor gives them, so added dynamic properties count) under
// their categories, in the order the type's CategoryOrderAttributes give, each as a name and its value.
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace Xceed.Wpf.Toolkit.PropertyGrid
{
    /// <summary>
    /// Unlike the toolkit's grid, which picks an editor by property type, this stub edits every
    /// value as plain text, written back through the property's type converter when the box loses
    /// focus.
    /// </summary>
    public class PropertyGrid : ContentControl
    {
        private object _selectedObject;
        private double _nameColumnWidth = 150;
        private readonly StackPanel _categories = new StackPanel();

        public PropertyGrid()
        {
            Content = new ScrollViewer { VerticalScrollBarVisibility = ScrollBarVisibility.Auto, Content = _categories };
        }

        /// <summary>
        /// ShowSearchBox, ShowSortOptions, ShowTitle and ShowSummary are only stored here, since
        /// this grid has no search box, sort buttons, title or summary to show.
        /// </summary>
        public bool ShowSearchBox { get; set; }
        public bool ShowSortOptions { get; set; }
        public bool ShowTitle { get; set; }
        public bool ShowSummary { get; set; }
        public bool IsReadOnly { get; set; }

        public double NameColumnWidth
        {
            get { return _nameColumnWidth; }
            set { _nameColumnWidth = value; Refresh(); }
        }

        public object SelectedObject
        {
            get { return _selectedObject; }
            set { _selectedObject = value; Refresh(); }
        }

        /// <summary>
        /// Collapses the properties that expand into sub-properties; this grid shows each property
        /// as one line, so the categories stay as they are.
        /// </summary>
        public void CollapseAllProperties()
        {
        }

        private void Refresh()
        {
            _categories.Children.Clear();
            if (_selectedObject == null)
            {
                return;
            }
            Dictionary<string, int> order = TypeDescriptor.GetAttributes(_selectedObject).OfType<CategoryOrderAttribute>()
                .GroupBy(a => a.CategoryValue).ToDictionary(g => g.Key, g => g.First().Order);
            var groups = TypeDescriptor.GetProperties(_selectedObject).Cast<PropertyDescriptor>()
                .Where(p => p.IsBrowsable)
                .GroupBy(p => p.Category)
                .OrderBy(g => order.ContainsKey(g.Key) ? order[g.Key] : int.MaxValue);
            foreach (var group in groups)
            {
                Grid rows = new Grid();
                rows.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(_nameColumnWidth) });
                rows.ColumnDefinitions.Add(new ColumnDefinition());
                foreach (PropertyDescriptor property in group)
                {
                    rows.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    TextBlock name = new TextBlock { Text = property.DisplayName, Margin = new Thickness(2), TextTrimming = TextTrimming.CharacterEllipsis };
                    object value = property.GetValue(_selectedObject);
                    TextBox text = new TextBox { Text = value == null ? "" : value.ToString(), IsReadOnly = IsReadOnly || property.IsReadOnly, Margin = new Thickness(2) };
                    PropertyDescriptor target = property;
                    text.LostFocus += (s, e) =>
                    {
                        if (!text.IsReadOnly && target.Converter.CanConvertFrom(typeof(string)))
                        {
                            target.SetValue(_selectedObject, target.Converter.ConvertFromString(text.Text));
                        }
                    };
                    Grid.SetRow(name, rows.RowDefinitions.Count - 1);
                    Grid.SetRow(text, rows.RowDefinitions.Count - 1);
                    Grid.SetColumn(text, 1);
                    rows.Children.Add(name);
                    rows.Children.Add(text);
                }
                _categories.Children.Add(new Expander { Header = group.Key, IsExpanded = true, Content = rows });
            }
        }
    }
}
