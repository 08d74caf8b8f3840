/*
 * A small dialog centred on screen, fixed at 300 by 140, whose title, label and button texts are
 * looked up by key from string resources. Cancel sets DialogResult to false and Commit sets it to
 * true, which is what the caller gets back from ShowDialog.
 */
using ElviLio.Base;
using ElviLio.Base.Utils;
using System.Windows;

namespace ElviLio.SViewUser.Resources
{
    public partial class TextViewWindow : Window
    {
        public TextViewWindow()
        {
            //设置窗口的位置
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            // InitializeComponent creates the named elements, so it has to run before the text
            // assignments below touch them.
            InitializeComponent();
            this.RenameWindow.Title = ControlResource.FindString("Rename");
            this.Input.Content = ControlResource.FindString("Name");
            this.CancelRename.Content = ControlResource.FindString("Cancel");
            this.SaveRename.Content = ControlResource.FindString("Save");
            this.Width = 300;
            this.Height = 140;
        }
        private void Cancel(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void Commit(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }
        private void id_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
        }
    }
}
