/*
 * A fixed-size About window, centered on its owner, that shows the product name with
 * SViewParameters.SViewVersion and an OK button. The title and the button text come from the
 * language resources, and each falls back to its key.
 */
using System.Windows;
using System.Windows.Controls;
using ElviLio.Base;
using ElviLio.Base.Utils;

namespace ElviLio.Frame
{
    /// <summary>
    /// 关于: the product and the version it runs as (SViewParameters.SViewVersion, the version the
    /// update check compares).
    /// </summary>
    public class About : Window
    {
        public About()
        {
            Title = ControlResource.FindString("MenuHelpAbout");
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ResizeMode = ResizeMode.NoResize;
            StackPanel panel = new StackPanel { Margin = new Thickness(16) };
            panel.Children.Add(new TextBlock { Text = "SView " + SViewParameters.SViewVersion, Margin = new Thickness(0, 0, 0, 12) });
            // The button has no Click handler. Enter presses it through IsDefault, and IsCancel
            // makes a click or Escape close the window with a false DialogResult when it was
            // opened with ShowDialog.
            panel.Children.Add(new Button { Content = ControlResource.FindString("OK"), Width = 70, IsDefault = true, IsCancel = true, HorizontalAlignment = HorizontalAlignment.Right });
            Content = panel;
        }
    }
}
