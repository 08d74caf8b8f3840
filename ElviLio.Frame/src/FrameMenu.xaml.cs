using System.Windows.Controls;

namespace ElviLio.Frame
{
    /// <summary>
    /// 框体菜单
    /// </summary>
    public partial class FramwMenuControl : UserControl
    {
        
    }
}
