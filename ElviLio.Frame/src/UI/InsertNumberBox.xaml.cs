/*
 * Asks the user for a whole number up to 99 and reports it as text through GetTextEvent. Cancel
 * and the close request report null, and the window is hidden rather than closed so it can be
 * reused. The OK handler parses the entry and either reports it and hides the window, or shows a
 * localized message and leaves the dialog open with its text. textBox_TextChanged filters the
 * entry down to digits. InitializeComponent loads the XAML, and the loader calls Connect to attach
 * the buttons and the text box.
 */
namespace ElviLio.Frame.UI
{
    using ElviLio.Frame.Utils;
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;

    public class InsertNumberBox : Window, IComponentConnector
    {
        internal Button cancleButton;
        internal Button okButton;
        internal PerfectWateMarkTextBox noteTextBox;
        private bool _contentLoaded;

        public event GetTextHandler GetTextEvent;

        public InsertNumberBox()
        {
            this.InitializeComponent();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.GetTxet(null);
            base.Hide();
            this.noteTextBox.Text = "";
        }

        public void GetTxet(string text)
        {
            if (this.GetTextEvent != null)
            {
                this.GetTextEvent(text);
            }
        }

        [DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (!this._contentLoaded)
            {
                this._contentLoaded = true;
                Uri resourceLocator = new Uri("/SViewFrame;component/ui/insertnumberbox.xaml", UriKind.Relative);
                Application.LoadComponent(this, resourceLocator);
            }
        }

        [DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        internal Delegate _CreateDelegate(Type delegateType, string handler)
        {
            return Delegate.CreateDelegate(delegateType, this, handler);
        }

        [EditorBrowsable(EditorBrowsableState.Never), DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    this.cancleButton = (Button)target;
                    this.cancleButton.Click += new RoutedEventHandler(this.CancelButton_Click);
                    return;

                case 2:
                    this.okButton = (Button)target;
                    this.okButton.Click += new RoutedEventHandler(this.OkButton_Click);
                    return;

                case 3:
                    this.noteTextBox = (PerfectWateMarkTextBox)target;
                    return;
            }
            this._contentLoaded = true;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // TryParse overwrites this starting value and sets it to 0 when parsing fails.
            int result = 1;
            if (int.TryParse(this.noteTextBox.Text, out result))
            {
                // 0x63 is 99, so 100 and above are rejected with a message and the dialog stays
                // open.
                if (result > 0x63)
                {
                    Utils.SViewUtility.MyMessageBox(ElviLio.Base.Utils.ControlResource.FindString("Enter_a_number_less_than_100"));
                }
                else
                {
                    // Writing back the parsed value normalizes the text, so "007" is reported as
                    // "7" and "0" as "0".
                    this.noteTextBox.Text = result.ToString();
                    this.GetTxet(this.noteTextBox.Text);
                    base.Hide();
                    this.noteTextBox.Text = "";
                }
            }
            else if (result == 0)
            {
                // Reached whenever parsing fails, because result is then 0. This covers empty text
                // and digit strings too large for an int, such as "99999999999".
                Utils.SViewUtility.MyMessageBox(ElviLio.Base.Utils.ControlResource.FindString("Enter_correct_value"));
            }
        }

        private void textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox box = sender as TextBox;
            int selectionStart = box.SelectionStart;
            int selectionLength = box.SelectionLength;
            string str = string.Empty;
            // Keeps only digit and control characters, so "a1-b2" becomes "12" and minus signs
            // never survive.
            foreach (char ch in box.Text.ToCharArray())
            {
                if (char.IsDigit(ch) || char.IsControl(ch))
                {
                    str = str + ch;
                }
            }
            box.Text = str;
            // Moves the caret to the end of the text after the text has been replaced.
            this.noteTextBox.SelectionStart = 100000;
        }

        public delegate void GetTextHandler(string text);
    }
}
