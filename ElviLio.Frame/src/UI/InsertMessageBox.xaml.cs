/*
 * Asks the user for a line of text and reports the result through GetTextEvent. The OK button
 * passes the typed text, while the cancel button and the window's close request both pass null.
 * Every path hides the window rather than closing it, then empties the text box, so the same
 * instance can be shown again. InitializeComponent loads the XAML, and the loader calls Connect to
 * attach the buttons and the text box.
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

    public class InsertMessageBox : Window, IComponentConnector
    {
        internal Button cancleButton;
        internal Button okButton;
        internal PerfectWateMarkTextBox noteTextBox;
        /// <summary>
        /// Guards InitializeComponent so the XAML is loaded at most once per instance.
        /// </summary>
        private bool _contentLoaded;

        public event GetTextHandler GetTextEvent;

        public InsertMessageBox()
        {
            this.InitializeComponent();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.GetTxet(null);
            base.Hide();
            this.noteTextBox.Text = "";
        }

        /// <summary>
        /// Raises GetTextEvent with the given text only when a handler is attached; null means the
        /// dialog was dismissed.
        /// </summary>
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
                Uri resourceLocator = new Uri("/SViewFrame;component/ui/insertmessagebox.xaml", UriKind.Relative);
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
            // Connection IDs come from the loaded XAML: 1 is the cancel button, 2 the OK button
            // and 3 the text box.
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
            // An empty entry becomes a single space, so the handler gets a non-empty string,
            // unlike the null sent on cancel.
            if ("" == this.noteTextBox.Text)
            {
                this.noteTextBox.Text = " ";
            }
            this.GetTxet(this.noteTextBox.Text);
            base.Hide();
            this.noteTextBox.Text = "";
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            this.GetTxet(null);
            // Cancelling the close keeps the window alive; it is only hidden, the same as with the
            // cancel button.
            e.Cancel = true;
            base.Hide();
            this.noteTextBox.Text = "";
        }

        public delegate void GetTextHandler(string text);
    }
}
