using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace ElviLio.Frame
{
    /// <summary>
    /// The Windows Forms form the ActiveX control shows: it hosts a new SViewFrame in an ElementHost
    /// that fills it, and tells the frame that it runs in the OCX, so that the frame's dialogs take
    /// this form's Handle as their owner.
    /// </summary>
    public class OcxForm : Form
    {
        private readonly SViewFrame sviewFrameControl;

        public OcxForm()
        {
            sviewFrameControl = new SViewFrame();
            ElementHost host = new ElementHost();
            host.Dock = DockStyle.Fill;
            host.Child = sviewFrameControl;
            Controls.Add(host);
            sviewFrameControl.SetOCXFrom(this);
            sviewFrameControl.IsOCXOpen = true;
        }

        public SViewFrame SViewFrameControl
        {
            get { return sviewFrameControl; }
        }
    }
}
