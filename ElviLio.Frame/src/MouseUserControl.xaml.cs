/*
 * Displays a UUID in a text box the user cannot edit. Setting Uuid stores the value and writes it
 * to the box at once, so the box shows the last value set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ElviLio.Frame
{
    /// <summary>
    /// Interaction logic for MouseUserControl.xaml
    /// </summary>
    public partial class MouseUserControl : UserControl
    {
        private string strUuid;

        public MouseUserControl()
        {
            InitializeComponent();
            this.textBox.IsReadOnly = true;
        }

        /// <summary>
        /// Mouse UUID(Universally Unique Identifier).
        /// </summary>
        public string Uuid
        {
            get
            {
                return strUuid;
            }
            set
            {
                strUuid = value;
                this.textBox.Text = strUuid;
            }
        }
    }
}
