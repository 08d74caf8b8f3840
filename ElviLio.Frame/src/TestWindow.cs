using System.Windows;
using ElviLio.Base;

namespace ElviLio.Frame
{
    /// <summary>
    /// The developer's test window behind the frame's hidden Test button; it is handed the view.
    /// </summary>
    public class TestWindow : Window
    {
        public SViewControl ViewControl { get; set; }

        public TestWindow()
        {
            Title = "Test";
            Width = 300;
            Height = 200;
        }
    }
}
