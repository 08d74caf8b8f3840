using System;
using System.Globalization;
using System.Windows;
using System.Windows.Threading;

namespace ElviLio.Base
{
    public delegate void SViewBase_MouseHover(object sender, string mouseX, string mouseY);
}

namespace ElviLio.Base.Utils
{
    /// <summary>
    /// Tells MouseHoverEvent where the mouse rests over the view: each position sent restarts the
    /// system's hover time, and a position held that long is told once.
    /// </summary>
    public class MouseHover
    {
        private readonly SViewControl _viewControl;
        private readonly DispatcherTimer _timer;
        private Point _position;

        public event SViewBase_MouseHover MouseHoverEvent;

        public MouseHover(SViewControl viewControl)
        {
            _viewControl = viewControl;
            _timer = new DispatcherTimer { Interval = SystemParameters.MouseHoverTime };
            _timer.Tick += Timer_Tick;
        }

        public void SendMousePosition(Point position)
        {
            _position = position;
            _timer.Stop();
            _timer.Start();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            _timer.Stop();
            MouseHoverEvent?.Invoke(_viewControl, _position.X.ToString(CultureInfo.InvariantCulture),
                _position.Y.ToString(CultureInfo.InvariantCulture));
        }
    }
}
