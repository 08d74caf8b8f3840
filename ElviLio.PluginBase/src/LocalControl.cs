using System.Collections.Generic;

namespace ElviLio.PluginBase
{
    /// <summary>
    /// 菜单控件数据：Menu.xml 中 Control 或 QuickAccessToolBar 下的一个节点
    /// </summary>
    public class LocalControl
    {
        public string name = "";
        public string label = "";
        public string tooltip = "";
        public string SmallImage = "";
        public string LargeImage = "";
        public double height = 0;
        public double width = 0;
        public string margin = "";
        /// <summary>
        /// RibbonTab, RibbonGroup, RibbonButton, RibbonToggleButton, RibbonMenuButton, ...
        /// </summary>
        public string type = "";
        public bool IsCheckable = false;
        public bool IsChecked = false;
        public string CommandParameter = "";
        /// <summary>
        /// The command name, as registered in Command.xml.
        /// </summary>
        public string Command = "";
        public string AssemblyName = "";
        public bool IsEnabled = false;
        public bool IsVisible = true;
        public string KeyBinding = "";
        public bool IsEnabledAfterOpen = true;
        public bool IsEnabledWithSelector = false;
        //子控件
        public List<LocalControl> subControlList = new List<LocalControl>();
    }

    /// <summary>
    /// 应用菜单数据：Menu.xml 中 ApplicationMenu 下的一个节点
    /// </summary>
    public class LocalApplication
    {
        /// <summary>
        /// ApplicationMenu, ApplicationSplitMenuItem, ApplicationMenuItem or separator.
        /// </summary>
        public string type = "";
        public string name = "";
        public string label = "";
        public string tooltip = "";
        public string SmallImage = "";
        public string Command = "";
        public bool IsEnabled = false;
        public string CommandParameter = "";
        public string KeyBinding = "";
        public bool IsEnabledAfterOpen = true;
        //子菜单
        public List<LocalApplication> ChildMenuItem = new List<LocalApplication>();
    }
}
