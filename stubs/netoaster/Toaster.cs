// Stand-in for the netoaster toast library (not served here): the two enums the callers spell and
// one call that shows a toast, a small borderless window that shows a title and a text for the
// given seconds near the place the position names, then closes.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace netoaster
{
    /// <summary>
    /// Where the toast shows: Application* on the owner window, the others on the screen's work
    /// area. The callers' numeric cast (ToasterPosition)4 means ApplicationBottomRight.
    /// </summary>
    public enum ToasterPosition
    {
        TopMost = 0,
        TopCenter = 1,
        TopRight = 2,
        MiddleCenter = 3,
        ApplicationBottomRight = 4,
        BottomCenter = 5,
        BottomRight = 6
    }

    /// <summary>
    /// How the toast comes and goes. (ToasterAnimation)1 means SlideInFromRight.
    /// </summary>
    public enum ToasterAnimation
    {
        FadeIn = 0,
        SlideInFromRight = 1,
        Fade = 2,
        FadeInOut = 3,
        FadeInAndOut = 4,
        FadeInAndFadeOut = 5
    }

    public static class Toaster
    {
        private const double Margin = 10;
        private const double AnimationSeconds = 0.3;

        public static void Toast(Window owner, string title, string message, Color background,
            ToasterPosition position, ToasterAnimation animation, double seconds)
        {
            StackPanel panel = new StackPanel { Margin = new Thickness(12, 8, 12, 10) };
            panel.Children.Add(new TextBlock { Text = title, FontWeight = FontWeights.Bold, Foreground = Brushes.White });
            panel.Children.Add(new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, Foreground = Brushes.White, Margin = new Thickness(0, 4, 0, 0) });
            Window toast = new Window
            {
                WindowStyle = WindowStyle.None,
                AllowsTransparency = true,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                ShowActivated = false,
                Topmost = true,
                SizeToContent = SizeToContent.WidthAndHeight,
                MaxWidth = 360,
                Background = new SolidColorBrush(background),
                Content = panel
            };
            if (owner != null && owner.IsVisible)
            {
                toast.Owner = owner;
            }
            toast.Show();

            Rect area = position == ToasterPosition.ApplicationBottomRight && owner != null && owner.IsVisible
                ? new Rect(owner.Left, owner.Top, owner.ActualWidth, owner.ActualHeight)
                : SystemParameters.WorkArea;
            double width = toast.ActualWidth;
            double height = toast.ActualHeight;
            double left;
            double top;
            switch (position)
            {
                case ToasterPosition.TopMost:
                case ToasterPosition.TopCenter:
                    left = area.Left + (area.Width - width) / 2;
                    top = area.Top + Margin;
                    break;
                case ToasterPosition.TopRight:
                    left = area.Right - width - Margin;
                    top = area.Top + Margin;
                    break;
                case ToasterPosition.MiddleCenter:
                    left = area.Left + (area.Width - width) / 2;
                    top = area.Top + (area.Height - height) / 2;
                    break;
                case ToasterPosition.BottomCenter:
                    left = area.Left + (area.Width - width) / 2;
                    top = area.Bottom - height - Margin;
                    break;
                default:
                    left = area.Right - width - Margin;
                    top = area.Bottom - height - Margin;
                    break;
            }
            toast.Top = top;
            toast.Left = left;

            Duration duration = new Duration(TimeSpan.FromSeconds(AnimationSeconds));
            if (animation == ToasterAnimation.SlideInFromRight)
            {
                toast.BeginAnimation(Window.LeftProperty, new DoubleAnimation(area.Right, left, duration));
            }
            else
            {
                toast.BeginAnimation(UIElement.OpacityProperty, new DoubleAnimation(0, 1, duration));
            }

            DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(Math.Max(seconds, AnimationSeconds)) };
            timer.Tick += (sender, e) =>
            {
                timer.Stop();
                if (animation == ToasterAnimation.FadeIn || animation == ToasterAnimation.SlideInFromRight)
                {
                    toast.Close();
                    return;
                }
                DoubleAnimation fadeOut = new DoubleAnimation(1, 0, duration);
                fadeOut.Completed += (s, a) => toast.Close();
                toast.BeginAnimation(UIElement.OpacityProperty, fadeOut);
            };
            timer.Start();
        }
    }
}
