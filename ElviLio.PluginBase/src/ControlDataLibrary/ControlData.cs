/*
 * Plain data objects that menu controls use as their DataContext. The derived types add nothing or
 * only check flags, and they serve to tell control kinds apart. None of them raises change
 * notification, so a binding sees a property's value when it reads it and not later changes.
 */
using System;
using System.Windows.Input;

namespace ElviLio.ControlDataLibrary
{
    /// <summary>
    /// 菜单控件的数据（DataContext）：标签、图标、提示和命令
    /// </summary>
    public class ControlData
    {
        public string Label { get; set; }

        public Uri LargeImage { get; set; }

        public Uri SmallImage { get; set; }

        public string ToolTipTitle { get; set; }

        public ICommand Command { get; set; }

        /// <summary>
        /// The command name, as registered in Command.xml.
        /// </summary>
        public string CommandName { get; set; }

        public bool IsEnabledAfterOpen { get; set; }

        public bool IsEnabledWithSelector { get; set; }
    }

    public class ButtonData : ControlData
    {
    }

    public class ToggleButtonData : ControlData
    {
        public bool IsChecked { get; set; }
    }

    public class CheckBoxData : ToggleButtonData
    {
    }

    public class MenuItemData : ControlData
    {
    }

    /// <summary>
    /// This type has its own IsChecked, separate from the one on ToggleButtonData, because it
    /// derives from MenuItemData.
    /// </summary>
    public class SplitMenuItemData : MenuItemData
    {
        public bool IsCheckable { get; set; }

        public bool IsChecked { get; set; }
    }

    public class ApplicationSplitMenuItemData : MenuItemData
    {
    }

    public class MenuButtonData : ControlData
    {
    }

    public class SplitButtonData : MenuButtonData
    {
    }

    public class ComboBoxData : ControlData
    {
    }

    public class TextBoxData : ControlData
    {
    }
}
