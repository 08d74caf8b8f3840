using System.Windows.Controls.Primitives;

namespace ElviLio.Frame
{
    /// <summary>
    /// An on/off switch (the meeting window's "sync operations" switch): a toggle button whose
    /// IsChecked is the state and whose Checked/Unchecked events report a change.
    /// </summary>
    public class ToggleSwitchButton : ToggleButton
    {
    }
}
