/*
 * Prompts for a conference password. The caller sets the expected value with SetRightPW, shows the
 * window, and afterwards reads bContinue, which becomes true only when the entered password equals
 * the expected one. Pressing Enter in the password box acts like OK, and the box receives keyboard
 * focus when the window loads.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using ElviLio.Base.Utils;

namespace ElviLio.Frame.Conference
{
    /// <summary>
    /// Interaction logic for EnterPw.xaml
    /// </summary>
    public partial class EnterPw : Window
    {
        SViewFrame _sViewFrame;

        private string rightPW = "";

        public bool bContinue = false;
        public EnterPw(SViewFrame sViewFrame)
        {
            _sViewFrame = sViewFrame;

            InitializeComponent();
        }

        public void SetRightPW(string pw)
        {
            rightPW = pw;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // If the expected password is empty, an empty entry skips this message and then
            // matches the check below, so the dialog accepts it.
            if (string.IsNullOrEmpty(PWtBox.Password) && !string.IsNullOrEmpty(rightPW))
            {
                //Please enter a password
                string content = ControlResource.FindString("ConfPasswordEmpty");
                UIHelper.ShowInfo(this, Application.Current.FindResource("MsgInfo") as string, content);
                return;
            }

            if (PWtBox.Password != rightPW)
            {
                //Password Error
                string content = ControlResource.FindString("ConfPasswordCorrect");
                UIHelper.ShowInfo(_sViewFrame, Application.Current.FindResource("MsgInfo") as string, content);
                return;
            }

            // bContinue is set only on this path, after Close. Cancel or the window's close button
            // leaves it false.
            Close();

            bContinue = true;
        }

        private void PWtBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                btnOK_Click(sender, e);
            }

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(PWtBox);
        }


    }
}
