using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace ElviLio.SViewUser
{
    /// <summary>
    /// 带图标按钮: a button showing its Icon before its text.
    /// </summary>
    public class ButtonEx : Button
    {
        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register("Icon", typeof(ImageSource), typeof(ButtonEx));

        public ButtonEx()
        {
            ContentTemplate = IconTemplate.Create(typeof(ButtonEx), "Icon");
        }

        public ImageSource Icon
        {
            get { return (ImageSource)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }
    }

    /// <summary>
    /// 菜单选项卡: a tab whose header shows the image at ImagePath before its text; the window
    /// changes ImagePath to show which tab is checked.
    /// </summary>
    public class MenuTabItem : TabItem
    {
        public static readonly DependencyProperty ImagePathProperty =
            DependencyProperty.Register("ImagePath", typeof(string), typeof(MenuTabItem));

        public MenuTabItem()
        {
            HeaderTemplate = IconTemplate.Create(typeof(MenuTabItem), "ImagePath");
        }

        public string ImagePath
        {
            get { return (string)GetValue(ImagePathProperty); }
            set { SetValue(ImagePathProperty, value); }
        }
    }

    /// <summary>
    /// 主选项卡: a top-level tab of the user centre.
    /// </summary>
    public class CustomTabItem : TabItem
    {
    }

    /// <summary>
    /// 加载中: the overlay shown over a page while it loads.
    /// </summary>
    public class LoadingForm : UserControl
    {
        public LoadingForm()
        {
            Background = new SolidColorBrush(Color.FromArgb(0x80, 0xFF, 0xFF, 0xFF));
            StackPanel panel = new StackPanel { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
            panel.Children.Add(new ProgressBar { IsIndeterminate = true, Width = 160, Height = 6 });
            panel.Children.Add(new TextBlock { Text = "Loading...", HorizontalAlignment = HorizontalAlignment.Center, Margin = new Thickness(0, 6, 0, 0) });
            Content = panel;
        }
    }

    /// <summary>
    /// An image (bound to a property of the owning control) before the text.
    /// </summary>
    internal static class IconTemplate
    {
        public static DataTemplate Create(System.Type owner, string imageProperty)
        {
            FrameworkElementFactory panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            FrameworkElementFactory image = new FrameworkElementFactory(typeof(Image));
            image.SetValue(FrameworkElement.WidthProperty, 16.0);
            image.SetValue(FrameworkElement.HeightProperty, 16.0);
            image.SetValue(FrameworkElement.MarginProperty, new Thickness(0, 0, 4, 0));
            image.SetBinding(Image.SourceProperty, new Binding(imageProperty) { RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, owner, 1) });
            FrameworkElementFactory text = new FrameworkElementFactory(typeof(ContentPresenter));
            text.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
            text.SetBinding(ContentPresenter.ContentProperty, new Binding());
            panel.AppendChild(image);
            panel.AppendChild(text);
            return new DataTemplate { VisualTree = panel };
        }
    }
}
