/*
 * Dialog for picking a color, with its button and label texts loaded from localized string
 * resources. OK raises SaveColoc with the picker's selected color and then closes; Cancel closes
 * without raising the event.
 */
using ElviLio.Base.Utils;
using System.Windows;
using System.Windows.Media;
using Xceed.Wpf.Toolkit;

namespace ElviLio.Frame
{
    /// <summary>
    /// ColorWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ColorWindow : Window
    {
        #region 事件

        public delegate void PaletteColoc(Color color);
        /// <summary>
        /// Raised only from the OK handler, with the color chosen at that moment.
        /// </summary>
        public event PaletteColoc SaveColoc;

        #endregion 事件
        public ColorWindow()
        {
            InitializeComponent();
            modelColorLabel.Content = ControlResource.FindString("ModelColor");
            OkButton.Content = ControlResource.FindString("OK");
            CancelButton.Content = ControlResource.FindString("CancelBtn");
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            Color color = (Color)modelColorPicker.SelectedColor;
            SaveColoc(color);
            this.Close();
        }
    }
}
