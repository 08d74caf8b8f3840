/*
 * Lists assembly models supplied by an SViewFrame and lets the user send the selected one to that
 * frame's AddConvert, or close the window. ReloatData must be called before either button is used,
 * since both buttons go through the stored frame, which starts as null.
 */
using ElviLio.Base.Utils;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ElviLio.Frame
{
    public partial class AssemblyWindow : Window
    {
        public SViewFrame _sViewFrame = null;
        public AssemblyWindow()
        {
            InitializeComponent();
            AssemblyFileText.Text = ControlResource.FindString("Please_select_and_open_main_assembly_file");
        }

        public void ReloatData(SViewFrame sViewFrame)
        {
            _sViewFrame = sViewFrame;
            // Each call replaces the list with a fresh GetData result.
            this.listView.ItemsSource = sViewFrame.GetData();
            this.listView.Items.Refresh();
        }
        private void assemblyListbox_MouseRightDownClick(object sender, MouseButtonEventArgs e)
        {

        }
        private void assemblyListbox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

        }

        private void OpenFileButtonClick(object sender, RoutedEventArgs e)
        {
            SViewFrame.AssemblyModelInfo selectedModelInfo = this.listView.SelectedItem as SViewFrame.AssemblyModelInfo;
            if (selectedModelInfo == null)
                return;
            // With no row selected the click does nothing; otherwise the model's userfile_id is
            // passed with true.
            _sViewFrame.AddConvert(selectedModelInfo.userfile_id, true);
        }

        private void CloseOpenAssemblyClick(object sender, RoutedEventArgs e)
        {
            _sViewFrame.UploadingForm.Visibility = Visibility.Collapsed;
            this.Close();
        }
    }
}
