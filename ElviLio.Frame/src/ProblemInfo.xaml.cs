/*
 * Shows one problem record as a collapsible panel. SetInitInfo stores the code, name, reason,
 * investigation and solution text, and SetProblemInfo then rebuilds the panel's text blocks from
 * those stored values. GetIsInitData compares the stored code and name with a given pair, and the
 * toggle button shows or collapses the details area.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ElviLio.Frame
{
    /// <summary>
    /// 问题记录的信息面板
    /// </summary>
    public partial class ProblemInfo : UserControl
    {
        private string _code;

        private string _name;

        private string _reason;

        private string _investigate;

        private string _solve;

        public ProblemInfo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 记录初始化数据信息
        /// </summary>
        public void SetInitInfo(string code, string name, string reason, string investigate, string solve)
        {
            _code = code;
            _name = name;
            _reason = reason;
            _investigate = investigate;
            _solve = solve;
        }

        /// <summary>
        /// 是否初始化过数据
        /// </summary>
        public bool GetIsInitData(string code, string name)
        {
            // Returns true when nothing is stored yet or when the code or name differ. It returns
            // false only when both match.
            if (_code == null || _name == null)
            {
                return true;
            }
            else if (_code.Equals(code) && _name.Equals(name))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 打开或者隐藏界面
        /// </summary>
        private void buttonOpen_Click(object sender, RoutedEventArgs e)
        {
            bool? isShow = buttonOpen.IsChecked;
            // A null IsChecked falls to the else branch and collapses the details, as true does.
            // When the details are shown, the title border's bottom corners are squared so it
            // joins the details grid below.
            if (isShow == false)
            {
                gridMore.Visibility = Visibility.Visible;
                borderTitle.CornerRadius = new CornerRadius(10, 10, 0, 0);
                imageOpen.Source = new BitmapImage(new System.Uri(@"pack://application:,,,/SViewFrame;Component/image/sview_trainning_steptipbox_close.png", UriKind.Absolute));
            }
            else
            {
                gridMore.Visibility = Visibility.Collapsed;
                borderTitle.CornerRadius = new CornerRadius(10, 10, 10, 10);
                imageOpen.Source = new BitmapImage(new System.Uri(@"pack://application:,,,/SViewFrame;Component/image/sview_trainning_steptipbox_open.png", UriKind.Absolute));
            }
        }

        /// <summary>
        /// 设置问题记录的信息
        /// </summary>
        public void SetProblemInfo()
        {
            // Clearing first keeps repeated calls from stacking duplicate blocks. Call SetInitInfo
            // beforehand: unset fields format as empty text, so the title becomes "+".
            stackpanel.Children.Clear();

            labelTitle.Text = string.Format("{0}+{1}", _code, _name);
            // FindResource throws if the application has no resource with these keys. The reason
            // text stays on the label's line, while the investigation and solution text start on a
            // new line after the label.
            string reason = string.Format("{0}:{1}", (string)Application.Current.FindResource("ProblemReason"), _reason);
            string investigate = string.Format("{0}:\r\n{1}", (string)Application.Current.FindResource("ProblemInvestigate"), _investigate);
            string solve = string.Format("{0}:\r\n{1}", (string)Application.Current.FindResource("ProblemSolve"), _solve);

            DoDisplay(reason);
            DoDisplay(investigate);
            DoDisplay(solve);
        }

        /// <summary>
        /// 显示文字信息
        /// </summary>
        private void DoDisplay(string info)
        {
            TextBlock text = new TextBlock();
            text.Text = info;
            // The fixed width and wrapping make long text grow downward, not sideways.
            text.Width = 200;
            text.Margin = new Thickness(10, 10, 0, 0);
            text.Foreground = new SolidColorBrush(Colors.Black);
            text.TextWrapping = TextWrapping.Wrap;
            stackpanel.Children.Add(text);
        }
    }
}
