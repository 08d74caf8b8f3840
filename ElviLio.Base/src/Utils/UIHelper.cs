/*
 * Shows colored toast messages at four levels and can pump the WPF dispatcher on the calling
 * thread. The four public Show methods differ only in the background color they pass to Show. Show
 * queues the toast on a dispatcher rather than running it at once, so callers on any thread can
 * use it. The toast appears when that dispatcher gets to the queued work. DoEvents runs a nested
 * dispatcher loop on the calling thread and returns once the work queued above Background priority
 * has run.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using netoaster;

namespace ElviLio.Base.Utils
{
    /// <summary>
    /// Short messages shown as toasts over the window of the given element, on that element's
    /// thread; without position, animation and time they slide in at the application's bottom
    /// right for 10 seconds.
    /// </summary>
    public static class UIHelper
    {
        public static void ShowInfo(DependencyObject owner, string title, string message,
            ToasterPosition position = ToasterPosition.ApplicationBottomRight,
            ToasterAnimation animation = ToasterAnimation.SlideInFromRight, double seconds = 10)
        {
            Show(owner, title, message, Color.FromRgb(0x1E, 0x6F, 0xB8), position, animation, seconds);
        }

        public static void ShowSuccess(DependencyObject owner, string title, string message,
            ToasterPosition position = ToasterPosition.ApplicationBottomRight,
            ToasterAnimation animation = ToasterAnimation.SlideInFromRight, double seconds = 10)
        {
            Show(owner, title, message, Color.FromRgb(0x2E, 0x8B, 0x3E), position, animation, seconds);
        }

        public static void ShowWarning(DependencyObject owner, string title, string message,
            ToasterPosition position = ToasterPosition.ApplicationBottomRight,
            ToasterAnimation animation = ToasterAnimation.SlideInFromRight, double seconds = 10)
        {
            Show(owner, title, message, Color.FromRgb(0xD8, 0x8A, 0x10), position, animation, seconds);
        }

        public static void ShowError(DependencyObject owner, string title, string message,
            ToasterPosition position = ToasterPosition.ApplicationBottomRight,
            ToasterAnimation animation = ToasterAnimation.SlideInFromRight, double seconds = 10)
        {
            Show(owner, title, message, Color.FromRgb(0xC0, 0x2B, 0x2B), position, animation, seconds);
        }

        private static void Show(DependencyObject owner, string title, string message, Color background,
            ToasterPosition position, ToasterAnimation animation, double seconds)
        {
            // The dispatcher is the owner's, then the application's, then the calling thread's
            // own. With the last one, the toast appears only if that thread runs a dispatcher
            // loop.
            Dispatcher dispatcher = owner?.Dispatcher ?? Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher;
            dispatcher.BeginInvoke(new System.Action(() =>
            {
                // This runs inside the queued delegate, so Window.GetWindow reads the owner on its
                // own thread. When the owner has no window, the application's main window is used,
                // and that may be null.
                Window window = (owner == null ? null : Window.GetWindow(owner)) ?? Application.Current?.MainWindow;
                Toaster.Toast(window, title, message, background, position, animation, seconds);
            }));
        }

        /// <summary>
        /// Lets WPF draw and process the work queued above Background priority.
        /// </summary>
        public static void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            // The callback runs at Background priority and ends the frame. Everything queued at
            // higher priorities, such as rendering and input, runs before it.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
                (DispatcherOperationCallback)delegate (object f)
                {
                    ((DispatcherFrame)f).Continue = false;
                    return null;
                }, frame);
            // Blocks here in a nested loop until the callback above sets Continue to false.
            Dispatcher.PushFrame(frame);
        }
    }
}
