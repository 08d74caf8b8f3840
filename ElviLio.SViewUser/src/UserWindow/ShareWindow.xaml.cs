/*
 * Code-behind for a WPF window: the constructor builds the controls declared in the window's
 * markup, and four click-event handler methods use the standard sender and RoutedEventArgs
 * signature.
 */
using System.Windows;
using System.Drawing.Imaging;

namespace ElviLio.SViewUser.UserWindow
{
    /// <summary>
    /// ShareWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ShareWindow : Window
    {
        public ShareWindow()
        {
            // InitializeComponent loads the compiled XAML and must run before any control named in
            // the markup is used.
            InitializeComponent();
        }

        private void UploadModelImageClick(object sender, RoutedEventArgs e)
        {
            
        }

        private void OpenFileButtonClick(object sender, RoutedEventArgs e)
        {
        }

        private void UploadModelFileClick(object sender, RoutedEventArgs e)
        {
            
        }

        private void CloseFileButtonClick(object sender, RoutedEventArgs e)
        {
        }
    }
}
