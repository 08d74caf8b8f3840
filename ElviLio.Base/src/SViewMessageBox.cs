/*
 * Shows a borderless, draggable, topmost modal message dialog and returns which button the user
 * pressed. The static Show overloads fill in a default owner, title, button set and icon, and all
 * of them end in one method. That method builds the window, sets its text, icon and button labels,
 * and applies optional shared styling. It then stores the button mode and a default result in
 * static fields and blocks in ShowDialog. The click handlers overwrite the stored result based on
 * the mode and close the window, and Show returns whatever the field holds afterwards.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using ElviLio.Base.Utils;
using System.Windows.Threading;
using System.Windows.Media.Imaging;
using System.Windows.Media;

namespace ElviLio.Base
{
    /// <summary>
    /// 消息提示对话框
    /// </summary>
    public partial class SViewMessageBox : Window
    {
        //是否使用自定义信息
        private static bool B_USED_CUSTOM_BRUSHES = false;
        //默认消息框自定义模式
        private static MessageBoxCustomInfo MB_CUSTOMINFO = new MessageBoxCustomInfo();
        //消息框模式按钮提示
        private static MessageBoxResult messageBoxResult = MessageBoxResult.Cancel;
        //消息框模式按钮方式
        private static MessageBoxButton messageBoxButton = MessageBoxButton.OK;
        /// <summary>
        /// 消息框回复样式
        /// </summary>
        public enum MessageBoxResult
        {
            /// <summary>
            /// These numeric values match WPF's System.Windows.MessageBoxResult (None 0, OK 1,
            /// Cancel 2, Yes 6, No 7), so an integer cast between the two enums keeps the meaning.
            /// Inside this class, the nested name hides the WPF type.
            /// </summary>
            None = 0,
            /// <summary>
            /// 确认按钮
            /// </summary>
            OK = 1,
            /// <summary>
            /// 取消按钮
            /// </summary>
            Cancel = 2,
            /// <summary>
            /// 三态按钮之一确认键
            /// </summary>
            Yes = 6,
            /// <summary>
            /// 否定按钮
            /// </summary>
            No = 7
        }
        /// <summary>
        /// 消息框按钮类型
        /// </summary>
        public enum MessageBoxButton
        {
            /// <summary>
            /// These values match WPF's System.Windows.MessageBoxButton, which also has no member
            /// with value 2.
            /// </summary>
            OK = 0,
            OKCancel = 1,
            YesNoCancel = 3,
            YesNo = 4
        }
        /// <summary>
        /// 消息工作状态图标
        /// </summary>
        public enum MessageBoxImage
        {
            /// <summary>
            /// 惊叹号
            /// </summary>
            Exclamation,
            /// <summary>
            /// 信息
            /// </summary>
            Information,
            /// <summary>
            /// 问题
            /// </summary>
            Question,
            /// <summary>
            /// 停止
            /// </summary>
            StopSign
        }
        /// <summary>
        /// 消息提示框自定义信息
        /// </summary>
        public struct MessageBoxCustomInfo
        {
            /// <summary>
            /// Each flag records whether the matching property setter has been called. This lets a
            /// reader tell "never set" apart from "set to null or zero".
            /// </summary>
            private bool isBackgroundChanged,
                isTitleForegroundChanged, isForegroundChanged,
                isBorderBrushChanged, isBorderThicknessChanged;
            /// <summary>
            /// These two flags back IsMaxWidthChanged and IsMaxHeightChanged despite their
            /// different names.
            /// </summary>
            private bool isUseCustomWidth, isUseCustomHeight;
            /// <summary>
            /// Fully qualified as System.Windows.Media.Brush. The properties below use the short
            /// name Brush, which resolves through the System.Windows.Media using.
            /// </summary>
            private System.Windows.Media.Brush mb_background,
                mb_title_foreground, mb_foreground,
                mb_borderbrush;
            private Thickness mb_borderthickness;
            private double mb_maxWidth, mb_maxHeight;
            /// <summary>
            /// 背景是否修改过
            /// </summary>
            public bool IsBackgroundChanged
            {
                get
                {
                    return isBackgroundChanged;
                }
            }
            /// <summary>
            /// 标题前景是否是否修改过
            /// </summary>
            public bool IsTitleForegroundChanged
            {
                get
                {
                    return isTitleForegroundChanged;
                }
            }
            /// <summary>
            /// 全局内容前景样式是否是否修改过
            /// </summary>
            public bool IsForegroundChanged
            { 
                get
                {
                    return isForegroundChanged;
                }
            }
            /// <summary>
            /// 边框刷样式是否是否修改过
            /// </summary>
            public bool IsBorderBrushChanged
            {
                get
                {
                    return isBorderBrushChanged;
                }
            }
            /// <summary>
            /// 边框样式是否是否修改过
            /// </summary>
            public bool IsBorderThicknessChanged
            {
                get
                {
                    return isBorderThicknessChanged;
                }
            }
            /// <summary>
            /// 设置对话框宽度是否变化
            /// </summary>
            public bool IsMaxWidthChanged
            {
                get
                {
                    return isUseCustomWidth;
                }
            }
            /// <summary>
            /// 设置对话框高度是否变化
            /// </summary>
            public bool IsMaxHeightChanged
            {
                get
                {
                    return isUseCustomHeight;
                }
            }


            /// <summary>
            /// 消息框背景色
            /// <para>
            /// 设置消息框背景的画刷，画刷建议使用图片刷和渐变画刷以求
            /// 达到炫彩的造型
            /// </para>
            /// </summary>
            public Brush MB_Background
            {
                get
                {
                    return mb_background;
                }
                set
                {
                    mb_background = value;
                    // The flag is raised even when value is null. IsUseCustomInfoDefine would then
                    // assign null to the window's Background instead of keeping the default.
                    isBackgroundChanged = true;
                }
            }
            /// <summary>
            /// 设置消息框标题前景
            /// </summary>
            public Brush MB_Title_Foreground
            {
                get
                {
                    return mb_title_foreground;
                }
                set
                {
                    mb_title_foreground = value;
                    // Raising the flag is the only effect here; the stored title brush is read
                    // back only through this getter.
                    isTitleForegroundChanged = true;
                }
            }
            /// <summary>
            /// 设置消息框全局前景
            /// </summary>
            public Brush MB_Foreground
            {
                get
                {
                    return mb_foreground;
                }
                set
                {
                    mb_foreground = value;
                    isForegroundChanged = true;
                }
            }
            /// <summary>
            /// 设置消息框边框画刷
            /// <para>
            /// 准确地说是对整个对话框体的描边
            /// </para>
            /// </summary>
            public Brush MB_Borderbrush
            {
                get
                {
                    return mb_borderbrush;
                }
                set
                {
                    mb_borderbrush = value;
                    isBorderBrushChanged = true;
                }
            }
            /// <summary>
            /// 设置消息框边框的厚度
            /// </summary>
            public Thickness MB_BorderThickness
            {
                get
                {
                    return mb_borderthickness;
                }
                set
                {
                    mb_borderthickness = value;
                    isBorderThicknessChanged = true;
                }
            }
            /// <summary>
            /// 消息框最大宽度
            /// </summary>
            public double MB_MaxWidth
            {
                get
                {
                    return mb_maxWidth;
                }
                set
                {
                    mb_maxWidth = value;
                    // Any assignment, including 0 or NaN, marks the width as custom. No range
                    // check is done.
                    isUseCustomWidth = true;
                }
            }
            /// <summary>
            /// 消息框最大高度
            /// </summary>
            public double MB_MaxHeight
            {
                get
                {
                    return mb_maxHeight;
                }
                set
                {
                    mb_maxHeight = value;
                    // As with width, the value is stored unchecked and the flag is set
                    // unconditionally.
                    isUseCustomHeight = true;
                }
            }
        }


        /// <summary>
        /// 无参构造函数
        /// </summary>
        public SViewMessageBox()
        {
            InitializeComponent();

            // Applies the shared window chrome. Show may later replace the startup location with
            // CenterOwner when an owner is given.
            initWindow();
        }
        /// <summary>
        /// 构造函数，
        /// </summary>
        /// <param name="mess">需要显示的消息内容</param>
        public SViewMessageBox(string mess)
        {
            InitializeComponent();

            initWindow();
        }
        ~SViewMessageBox()
        {
        }
        private void initWindow()
        {
            //设置对话框属性
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // WPF requires WindowStyle.None whenever AllowsTransparency is true. Both are set here
            // before the window is shown, so the combination is valid when ShowDialog runs.
            this.AllowsTransparency = true;
            this.WindowStyle = System.Windows.WindowStyle.None;
            this.ShowInTaskbar = false;
            // Topmost keeps the dialog above other windows; ShowInTaskbar false keeps it off the
            // taskbar, so dragging and closing happen only through the window itself.
            this.Topmost = true;
            //对话框可拖拽
            this.MouseLeftButtonDown += (o, e) => { this.DragMove(); };

        }
        /// <summary>
        /// 用指定的消息框显示消息并返回一个结果
        /// </summary>
        /// <param name="messageBoxText"></param>
        /// <returns></returns>
        public static MessageBoxResult Show(string messageBoxText, MessageBoxImage image)
        {
            // With no owner, the dialog stays centred on the screen as set in initWindow. The
            // title falls back to "SView Designer" and the only button is OK.
            return SViewMessageBox.Show(null, messageBoxText, "SView Designer", MessageBoxButton.OK, image);
        }
        /// <summary>
        /// 用指定的消息框显示消息并返回一个结果
        /// </summary>
        /// <param name="messageBoxText"></param>
        /// <returns></returns>
        public static MessageBoxResult Show(string messageBoxText)
        {
            // The shortest form: default title, an OK button only, and the exclamation icon.
            return SViewMessageBox.Show(null, messageBoxText, "SView Designer", MessageBoxButton.OK, MessageBoxImage.Exclamation);
        }
        /// <summary>
        /// 用指定的消息框显示消息并返回一个结果
        /// </summary>
        /// <param name="textMessage">消息框中要显示的文本</param>
        /// <param name="textTitle">标题栏中要显示的文本</param>
        /// <param name="image">图标样式</param>
        /// <returns></returns>
        public static MessageBoxResult Show(string textMessage, string textTitle, MessageBoxImage image)
        {
            return SViewMessageBox.Show(null, textMessage, textTitle, MessageBoxButton.OK, image);
        }
        /// <summary>
        /// 用指定的消息框显示消息并返回一个结果
        /// </summary>
        /// <param name="textMessage">消息框中要显示的文本</param>
        /// <param name="textTitle">标题栏中要显示的文本</param>
        /// <returns></returns>
        public static MessageBoxResult Show(string textMessage, string textTitle)
        {
            return SViewMessageBox.Show(null, textMessage, textTitle, MessageBoxButton.OK, MessageBoxImage.Exclamation);
        }
        /// <summary>
        /// 用指定的消息框显示消息并返回一个结果
        /// </summary>
        /// <param name="textMessage">消息框中要显示的文本</param>
        /// <param name="textTitle">标题栏中要显示的文本</param>
        /// <param name="buttonStyle">对话框上显示的按钮样式</param>
        /// <param name="image">对话框上显示的图标样式</param>
        /// <returns></returns>
        public static MessageBoxResult Show(string textMessage, string textTitle,
            MessageBoxButton buttonStyle, MessageBoxImage image)
        {
            // Passes null as owner, so the position stays CenterScreen.
            return SViewMessageBox.Show(null, textMessage, textTitle, buttonStyle, image);
        }
        /// <summary>
        /// 用指定的消息框显示消息并返回一个结果
        /// <para>
        /// 需要强调的一点是，本函数的作用是 “显示消息并用户对某件事实进行操作后的返回结果”
        /// </para>
        /// </summary>
        /// <param name="textMessage">消息框中要显示的文本</param>
        /// <param name="textTitle">标题栏中要显示的文本</param>
        /// <param name="buttonStyle">对话框上显示的按钮样式</param>
        /// <returns></returns>
        public static MessageBoxResult Show(string textMessage, string textTitle,
            MessageBoxButton buttonStyle)
        {
            return SViewMessageBox.Show(null, textMessage, textTitle, buttonStyle, MessageBoxImage.Exclamation);
        }
        /// <summary>
        /// 用指定的消息框显示消息并返回一个结果
        /// </summary>
        /// <param name="owner">使用此参数可以指定拥有此消息框的窗体，以保证此窗体将居于主窗体的中心</param>
        /// <param name="messageBoxText">消息框中要显示的文本</param>
        /// <returns></returns>
        public static MessageBoxResult Show(Window owner, string messageBoxText, MessageBoxImage image)
        {
            // Same defaults as the owner-less overload, but the owner lets the dialog centre on
            // that window.
            return SViewMessageBox.Show(owner, messageBoxText, "SView Designer", MessageBoxButton.OK, image);
        }
        /// <summary>
        /// 用指定的消息框显示消息并返回一个结果
        /// </summary>
        /// <param name="owner">使用此参数可以指定拥有此消息框的窗体，以保证此窗体将居于主窗体的中心</param>
        /// <param name="messageBoxText">消息框中要显示的文本</param>
        /// <returns></returns>
        public static MessageBoxResult Show(Window owner, string messageBoxText)
        {
            return SViewMessageBox.Show(owner, messageBoxText, "SView Designer", MessageBoxButton.OK, MessageBoxImage.Exclamation);
        }
        /// <summary>
        /// 用指定的消息框显示消息并返回一个结果
        /// </summary>
        /// <param name="owner">使用此参数可以指定拥有此消息框的窗体，以保证此窗体将居于主窗体的中心</param>
        /// <param name="textMessage">消息框中要显示的文本</param>
        /// <param name="textTitle">标题栏中要显示的文本</param>
        /// <param name="image">对话框上显示的图标样式</param>
        /// <returns></returns>
        public static MessageBoxResult Show(Window owner, string textMessage, string textTitle,
            MessageBoxButton button, MessageBoxImage image)
        {
            // None survives only if button is not one of the four named values, for example an
            // out-of-range integer cast. Show then returns None when the window is closed without
            // a recognised button.
            MessageBoxResult _def = MessageBoxResult.None;
            // The default is what Show returns when the window closes without a handler changing
            // the result, such as through Exit_Click. Example: OKCancel gives Cancel, YesNo gives
            // No, YesNoCancel gives Cancel, and OK gives OK.
            switch(button)
            {
                case MessageBoxButton.OK:
                    _def = MessageBoxResult.OK;
                    break;
                case MessageBoxButton.OKCancel:
                    _def = MessageBoxResult.Cancel;
                    break;
                case MessageBoxButton.YesNo:
                    _def = MessageBoxResult.No;
                    break;
                case MessageBoxButton.YesNoCancel:
                    _def = MessageBoxResult.Cancel;
                    break;
            }
            return SViewMessageBox.Show(owner, textMessage, textTitle, button, _def, image);
        }
        /// <summary>
        /// 使用自定义消息框显示信息并返回一个结果
        /// <para>
        /// 在整个设计软件中使用相同的消息框方案，通过对对话框使用自定义消息进行样式化
        /// </para>
        /// </summary>
        /// <param name="owner">使用此参数可以指定拥有此消息框的窗体，以保证此窗体将居于主窗体的中心</param>
        /// <param name="textMessage">消息框中要显示的文本</param>
        /// <param name="textTitle">标题栏中要显示的文本</param>
        /// <param name="image">对话框上显示的图标样式</param>
        public static MessageBoxResult Show(Window owner, string textMessage, string textTitle,
            MessageBoxButton button, MessageBoxResult defaultResult, MessageBoxImage image)
        {
            // A new window is created for every call, so per-call text and buttons never leak
            // between dialogs. The mode and result fields below are static and shared, however.
            SViewMessageBox mbox = new SViewMessageBox();

            //设置用户自定义内容
            mbox.MessageContent.Text = textMessage;
            // labTitle replaces the system title bar, which WindowStyle.None removes.
            mbox.labTitle.Content = textTitle;
            // With owner null, the window has no owner and keeps the CenterScreen position set in
            // initWindow.
            mbox.Owner = owner;
            //检测用户是否使用自定义消息框设定参数
            IsUseCustomInfoDefine(ref mbox);

            // CenterOwner needs a non-null Owner, so the startup location is only switched when
            // one was passed.
            if(owner != null)
            {
                mbox.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }

            // Icon here is a named element with a Source property, not the window's inherited
            // Window.Icon ImageSource. An image value outside the four cases leaves its source
            // unchanged.
            switch(image)
            {
                case MessageBoxImage.Exclamation:
                    // These pack URIs load .ico resources compiled into the assembly named in the
                    // authority part. Each is decoded into a BitmapImage per call.
                    mbox.Icon.Source = new BitmapImage(new Uri("pack://application:,,,/SViewBase;Component/images/exclamation.ico", UriKind.Absolute));
                    break;
                case MessageBoxImage.Information:
                    mbox.Icon.Source = new BitmapImage(new Uri("pack://application:,,,/SViewBase;Component/Images/Information.ico", UriKind.Absolute));
                    break;
                case MessageBoxImage.Question:
                    mbox.Icon.Source = new BitmapImage(new Uri("pack://application:,,,/SViewBase;Component/Images/Question.ico", UriKind.Absolute));
                    break;
                case MessageBoxImage.StopSign:
                    mbox.Icon.Source = new BitmapImage(new Uri("pack://application:,,,/SViewBase;Component/Images/StopSign.ico", UriKind.Absolute));
                    break;
            }

            // Three buttons are reused across all modes. btnConfirm is always shown and reads
            // "Confirm" or "No" depending on the mode. btnYes and btnCancel are hidden when
            // unused; Hidden keeps their layout space, unlike Collapsed.
            switch(button)
            {
                case MessageBoxButton.OK:
                    // OK mode shows only btnConfirm, so Confirm_Click or Exit_Click are the only
                    // ways to close.
                    mbox.btnYes.Visibility = Visibility.Hidden;
                    mbox.btnConfirm.Visibility = Visibility.Visible;
                    mbox.btnCancel.Visibility = Visibility.Hidden;
                    mbox.btnConfirm.Content = ControlResource.FindString("Confirm");
                    break;
                case MessageBoxButton.OKCancel:
                    mbox.btnYes.Visibility = Visibility.Hidden;
                    mbox.btnConfirm.Visibility = Visibility.Visible;
                    mbox.btnCancel.Visibility = Visibility.Visible;
                    mbox.btnConfirm.Content = ControlResource.FindString("Confirm");
                    mbox.btnCancel.Content = ControlResource.FindString("Cancel");
                    break;
                case MessageBoxButton.YesNo:
                    // In Yes/No modes btnYes carries "Yes" and btnConfirm carries "No".
                    // Confirm_Click maps to No in these modes to match the label.
                    mbox.btnYes.Visibility = Visibility.Visible;
                    mbox.btnConfirm.Visibility = Visibility.Visible;
                    mbox.btnCancel.Visibility = Visibility.Hidden;
                    mbox.btnYes.Content = ControlResource.FindString("Yes");
                    mbox.btnConfirm.Content = ControlResource.FindString("No");
                    break;
                case MessageBoxButton.YesNoCancel:
                    mbox.btnYes.Visibility = Visibility.Visible;
                    mbox.btnConfirm.Visibility = Visibility.Visible;
                    mbox.btnCancel.Visibility = Visibility.Visible;
                    mbox.btnYes.Content = ControlResource.FindString("Yes");
                    mbox.btnConfirm.Content = ControlResource.FindString("No");
                    mbox.btnCancel.Content = ControlResource.FindString("Cancel");
                    break;
            }
            // Both statics must be written before ShowDialog, because the click handlers read
            // messageBoxButton and overwrite messageBoxResult while the dialog is open.
            messageBoxButton = button;
            // Example: Show(owner, "Save?", "Title", YesNoCancel) stores Cancel here. A click on
            // btnConfirm (labelled "No") sets No. ShowDialog returns, and No is returned below.
            messageBoxResult = defaultResult;
            //显示消息
            mbox.ShowDialog();

            //按钮回复值
            return messageBoxResult;
        }
        //对MBox消息框进行制定化修饰
        private static void IsUseCustomInfoDefine(ref SViewMessageBox mbox)
        {
            // Styling is applied only when the shared flag is on, and then only for properties
            // whose changed flag is set. Untouched properties keep the window's own values.
            if(B_USED_CUSTOM_BRUSHES)
            {
                // Passing by ref allows a null check on the caller's variable; the window instance
                // itself is not replaced here.
                if(mbox != null)
                {
                    if(MB_CUSTOMINFO.IsBackgroundChanged)
                    {
                        // The brush is read from the shared static struct, so the same styling
                        // applies to every dialog shown while the flag is on.
                        mbox.Background = MB_CUSTOMINFO.MB_Background;
                    }
                    if(MB_CUSTOMINFO.IsBorderBrushChanged)
                    {
                        mbox.BorderBrush = MB_CUSTOMINFO.MB_Borderbrush;
                    }
                    if(MB_CUSTOMINFO.IsBorderThicknessChanged)
                    {
                        // A Thickness of zero is still applied when its flag is set, removing any
                        // border from the window.
                        mbox.BorderThickness = MB_CUSTOMINFO.MB_BorderThickness;
                    }
                    if(MB_CUSTOMINFO.IsForegroundChanged)
                    {
                        mbox.Foreground = MB_CUSTOMINFO.MB_Foreground;
                    }
                }
            }
        }
        /// <summary>
        /// btnYes is visible only in the YesNo and YesNoCancel modes. In other modes the result is
        /// left as set by Show before the window closes.
        /// </summary>
        private void Yes_Click(object sender, RoutedEventArgs e)
        {
            if(messageBoxButton == MessageBoxButton.YesNo)
            {
                messageBoxResult = MessageBoxResult.Yes;
            }else if(messageBoxButton == MessageBoxButton.YesNoCancel)
            {
                messageBoxResult = MessageBoxResult.Yes;
            }
            // Closing ends ShowDialog in Show, which then returns the value just written.
            this.Close();
        }

        /// <summary>
        /// btnConfirm is visible in every mode, and its meaning follows the label set in Show. It
        /// means OK in the OK and OKCancel modes and No in the YesNo and YesNoCancel modes.
        /// </summary>
        private void Confirm_Click(object sender, RoutedEventArgs e)
        {
            if(messageBoxButton == MessageBoxButton.OK ||
                messageBoxButton == MessageBoxButton.OKCancel)
            {
                messageBoxResult = MessageBoxResult.OK;
            }else if(messageBoxButton == MessageBoxButton.YesNo||
                messageBoxButton == MessageBoxButton.YesNoCancel)
            {
                // In both Yes/No modes, btnConfirm is labelled "No", so No is recorded here rather
                // than OK.
                messageBoxResult = MessageBoxResult.No;
            }
            this.Close();
        }

        /// <summary>
        /// The result changes only in modes where the cancel button is shown. Otherwise the default
        /// from Show stays.
        /// </summary>
        private void Cancle_Click(object sender, RoutedEventArgs e)
        {
            if(messageBoxButton == MessageBoxButton.YesNoCancel ||
                messageBoxButton == MessageBoxButton.OKCancel)
            {
                messageBoxResult = MessageBoxResult.Cancel;
            }

            this.Close();
        }

        /// <summary>
        /// Closes without writing messageBoxResult, so Show returns the default for the mode.
        /// Example: YesNo returns No, and OK returns OK.
        /// </summary>
        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            //消息框关闭按钮默认归类于“取消”方式关闭
            this.Close();
        }
    }
}
