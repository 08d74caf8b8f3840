using System.Windows;
using ElviLio.Frame.Utils;

namespace ElviLio.Frame
{
    /// <summary>
    /// 视图重命名对话框：确定时newItemValue为输入的新名称，DialogResult为true
    /// </summary>
    public partial class ModelViewListRename : Window
    {
        public string newItemValue;

        public ModelViewListRename()
        {
            InitializeComponent();
        }

        public void SetSviewFrame(SViewFrame sviewFrame)
        {
            Owner = Window.GetWindow(sviewFrame);
        }

        /// <summary>
        /// Surrounding spaces are dropped, so " a " is stored as "a"; whitespace-only input keeps
        /// the dialog open and newItemValue unchanged.
        /// </summary>
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(textBoxName.Text))
            {
                SViewUtility.MyMessageBox(ElviLio.Base.Utils.ControlResource.FindString("Enter_correct_value"));
                return;
            }
            newItemValue = textBoxName.Text.Trim();
            DialogResult = true;
        }
    }
}
