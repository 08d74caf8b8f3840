namespace ElviLio.PluginBase
{
    /// <summary>
    /// The main ribbon the plug-ins are joined into (PluginToolBar.MainRibbonMenu): the framework's
    /// ribbon with the two members the frame sets on it, the interface language flag and the
    /// title shown over it ("SView[file]").
    /// </summary>
    public class Ribbon : System.Windows.Controls.Ribbon.Ribbon
    {
        /// <summary>
        /// 中文界面
        /// </summary>
        public bool IsChinese { get; set; }

        /// <summary>
        /// 居中标题
        /// </summary>
        public string CenterTitle
        {
            get { return Title as string; }
            set { Title = value; }
        }
    }
}
