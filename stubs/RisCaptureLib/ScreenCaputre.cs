// Stand-in for RisCaptureLib (screen region capture, not served here): StartCaputre shows the screen
// as it is in a full-screen window, the user drags a rectangle, and ScreenCaputred hands the chosen
// region on as a bitmap. Escape, a right click or the time-out cancel (ScreenCaputreCancelled).
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace RisCaptureLib
{
    public class ScreenCaputredEventArgs : EventArgs
    {
        public ScreenCaputredEventArgs(BitmapSource bmp)
        {
            Bmp = bmp;
        }

        public BitmapSource Bmp { get; private set; }
    }

    public class ScreenCaputre
    {
        public event EventHandler<ScreenCaputredEventArgs> ScreenCaputred;
        public event EventHandler ScreenCaputreCancelled;

        /// <summary>
        /// Starts a capture that is cancelled after timeOutSeconds; a click without a drag takes a
        /// region of defaultSize (when given) at the click.
        /// </summary>
        public void StartCaputre(int timeOutSeconds, Size? defaultSize)
        {
            System.Drawing.Rectangle bounds = System.Windows.Forms.SystemInformation.VirtualScreen;
            BitmapSource screen;
            using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(bounds.Width, bounds.Height))
            {
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap))
                {
                    g.CopyFromScreen(bounds.Left, bounds.Top, 0, 0, bounds.Size);
                }
                IntPtr hBitmap = bitmap.GetHbitmap();
                screen = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                DeleteObject(hBitmap);
            }

            Canvas canvas = new Canvas { Background = new ImageBrush(screen) };
            Rectangle selection = new Rectangle { Stroke = Brushes.Red, StrokeThickness = 1, Fill = new SolidColorBrush(Color.FromArgb(40, 0, 120, 255)) };
            canvas.Children.Add(selection);
            Window window = new Window
            {
                WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                Topmost = true,
                Left = bounds.Left,
                Top = bounds.Top,
                Width = bounds.Width,
                Height = bounds.Height,
                Cursor = Cursors.Cross,
                Content = canvas
            };
            DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(timeOutSeconds) };
            bool done = false;
            Action<Int32Rect?> finish = region =>
            {
                if (done)
                {
                    return;
                }
                done = true;
                timer.Stop();
                window.Close();
                if (region.HasValue && region.Value.Width > 0 && region.Value.Height > 0)
                {
                    ScreenCaputred?.Invoke(this, new ScreenCaputredEventArgs(new CroppedBitmap(screen, region.Value)));
                }
                else
                {
                    ScreenCaputreCancelled?.Invoke(this, EventArgs.Empty);
                }
            };
            Point? start = null;
            Func<Point, Point, Int32Rect> rect = (a, b) =>
            {
                double scaleX = screen.PixelWidth / canvas.ActualWidth, scaleY = screen.PixelHeight / canvas.ActualHeight;
                int x = (int)(Math.Max(0, Math.Min(a.X, b.X)) * scaleX), y = (int)(Math.Max(0, Math.Min(a.Y, b.Y)) * scaleY);
                int w = (int)Math.Min(Math.Abs(b.X - a.X) * scaleX, screen.PixelWidth - x), h = (int)Math.Min(Math.Abs(b.Y - a.Y) * scaleY, screen.PixelHeight - y);
                return new Int32Rect(x, y, w, h);
            };
            canvas.MouseLeftButtonDown += (s, e) => { start = e.GetPosition(canvas); canvas.CaptureMouse(); };
            canvas.MouseMove += (s, e) =>
            {
                if (start.HasValue)
                {
                    Point p = e.GetPosition(canvas);
                    Canvas.SetLeft(selection, Math.Min(p.X, start.Value.X));
                    Canvas.SetTop(selection, Math.Min(p.Y, start.Value.Y));
                    selection.Width = Math.Abs(p.X - start.Value.X);
                    selection.Height = Math.Abs(p.Y - start.Value.Y);
                }
            };
            canvas.MouseLeftButtonUp += (s, e) =>
            {
                if (!start.HasValue)
                {
                    return;
                }
                canvas.ReleaseMouseCapture();
                Point end = e.GetPosition(canvas);
                if (end == start.Value && defaultSize.HasValue)
                {
                    end = new Point(end.X + defaultSize.Value.Width, end.Y + defaultSize.Value.Height);
                }
                finish(rect(start.Value, end));
            };
            canvas.MouseRightButtonUp += (s, e) => finish(null);
            window.KeyDown += (s, e) =>
            {
                if (e.Key == Key.Escape)
                {
                    finish(null);
                }
            };
            timer.Tick += (s, e) => finish(null);
            timer.Start();
            window.Show();
            window.Activate();
        }

        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);
    }
}
