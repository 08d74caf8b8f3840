/*
 * Shows a red circle with a number in the top right corner of any element that has the attached
 * PromptCount property set. When the count changes, the callback finds this element's
 * PromptAdorner in its adorner layer, or adds one, and asks it to redraw. OnRender then reads the
 * current count straight from the adorned element, so the adorner keeps no count of its own. If
 * the element has no adorner layer yet, the callback waits for the element's Loaded event once and
 * then runs again.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace ElviLio.Frame.Conference.ConfMemNum
{
    /// <summary>
    /// A count badge on a button (the meeting button shows the number of members, the clip panel
    /// the number of selected models). Setting the attached PromptCount above 0 shows the badge in
    /// the element's top right corner; 0 hides it.
    /// </summary>
    public class PromptAdorner : Adorner
    {
        public static readonly DependencyProperty PromptCountProperty = DependencyProperty.RegisterAttached(
            "PromptCount", typeof(int), typeof(PromptAdorner), new PropertyMetadata(0, OnPromptCountChanged));

        public static int GetPromptCount(DependencyObject obj)
        {
            return (int)obj.GetValue(PromptCountProperty);
        }

        public static void SetPromptCount(DependencyObject obj, int value)
        {
            obj.SetValue(PromptCountProperty, value);
        }

        public PromptAdorner(UIElement adornedElement) : base(adornedElement)
        {
            // The badge lets clicks pass through, so pressing on the circle still reaches the
            // button under it.
            IsHitTestVisible = false;
        }

        private static void OnPromptCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UIElement element = d as UIElement;
            if (element == null)
            {
                return;
            }
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(element);
            if (layer == null)
            {
                // Not yet in a visual tree: the badge is added once the element is loaded.
                FrameworkElement fe = element as FrameworkElement;
                // An element that is already loaded but still has no adorner layer gets no badge.
                if (fe != null && !fe.IsLoaded)
                {
                    RoutedEventHandler onLoaded = null;
                    // The handler unhooks itself first, so it runs only once. It replays the saved
                    // arguments, which is harmless because OnRender reads the current count.
                    onLoaded = (s, a) => { fe.Loaded -= onLoaded; OnPromptCountChanged(d, e); };
                    fe.Loaded += onLoaded;
                }
                return;
            }
            Adorner[] adorners = layer.GetAdorners(element);
            PromptAdorner adorner = null;
            if (adorners != null)
            {
                // If more than one PromptAdorner is found, the last one wins. This callback only
                // ever adds one per element.
                foreach (Adorner a in adorners)
                {
                    if (a is PromptAdorner)
                    {
                        adorner = (PromptAdorner)a;
                    }
                }
            }
            if (adorner == null)
            {
                adorner = new PromptAdorner(element);
                layer.Add(adorner);
            }
            adorner.InvalidateVisual();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            int count = GetPromptCount(AdornedElement);
            // A count of 0 or less draws nothing. This is how 0 hides the badge, even though the
            // adorner stays in the layer.
            if (count <= 0)
            {
                return;
            }
            FormattedText text = new FormattedText(count.ToString(), CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                new Typeface("Arial"), 10, Brushes.White);
            // For example, text measuring 6 by 12 gives a radius of 12/2+2 = 8. The center is then
            // at (Width-8, 8), so the circle touches the element's top and right edges.
            double radius = System.Math.Max(text.Width, text.Height) / 2 + 2;
            Point center = new Point(AdornedElement.RenderSize.Width - radius, radius);
            drawingContext.DrawEllipse(Brushes.Red, null, center, radius, radius);
            drawingContext.DrawText(text, new Point(center.X - text.Width / 2, center.Y - text.Height / 2));
        }
    }
}
