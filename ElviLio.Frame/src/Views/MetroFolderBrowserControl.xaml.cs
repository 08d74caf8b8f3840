/*
 * Builds the control from its XAML, then binds it to a new view model that keeps a reference back
 * to this control.
 */
using System.Windows.Controls;
using ElviLio.Frame.ViewModels;

namespace ElviLio.Frame.Views
{
    /// <summary>
    /// 资源管理控件：列出桌面、计算机和桌面上的文件夹，供选择存储路径
    /// </summary>
    public partial class MetroFolderBrowserControl : UserControl
    {
        public MetroFolderBrowserControl()
        {
            InitializeComponent();
            DataContext = new MetroFolderBrowserControlViewModel { View = this };
        }
    }
}
