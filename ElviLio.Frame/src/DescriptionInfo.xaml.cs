/*
 * Shows three strings stacked vertically inside a WPF user control. SetDescriptionInfo rebuilds
 * the panel on each call, with the name first, a bold heading second and the description last, and
 * DoDisplay builds one wrapping TextBlock for each string.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace ElviLio.Frame
{
    /// <summary>
    /// DescriptionInfo.xaml 的交互逻辑
    /// </summary>
    public partial class DescriptionInfo : UserControl
    {
        public DescriptionInfo()
        {
            // This call builds the XAML content, including stackpanel, so SetDescriptionInfo must
            // not run before the constructor finishes.
            InitializeComponent();
        }
        #region 设置内容
        /// <summary>
        /// 设置描述信息
        /// </summary>
        /// <param name="name">名称</param>
        /// <param name="text">大标题</param>
        /// <param name="description">描述信息</param>
        public void SetDescriptionInfo(string name,string text,string description)
        {
            // Without this clear, each call would add three more blocks below the earlier ones.
            stackpanel.Children.Clear();
            DoDisplay(name, false);
            DoDisplay(text, true);
            DoDisplay(description, false);
        }
        /// <summary>
        /// 正式显示
        /// </summary>
        /// <param name="info">信息</param>
        /// <param name="isBold">是否是大标题</param>
        private void DoDisplay(string info, bool isBold)
        {
            TextBlock textBlock = new TextBlock();
            textBlock.Text = info;
            // The fixed 340 width, together with wrapping, makes long text break onto more lines
            // instead of widening the control.
            textBlock.Width = 340;
            textBlock.Margin = new Thickness(10, 10, 0, 0);
            textBlock.Foreground = new SolidColorBrush(Colors.Black);
            textBlock.TextWrapping = TextWrapping.Wrap;
            if (isBold)
            {
                textBlock.FontWeight = FontWeights.UltraBold;
            }
            stackpanel.Children.Add(textBlock);
        }
        #endregion
    }
}
