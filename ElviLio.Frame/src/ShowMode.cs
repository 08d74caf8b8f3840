namespace ElviLio.Frame
{
    /// <summary>
    /// The bits of SViewFrameParameter.ShowMode: which left-panel tabs are shown (assembly tree,
    /// model views, wearing parts, groups). Hide (no bit) hides the left panel.
    /// </summary>
    public static class ShowMode
    {
        public const int Hide = 0;
        public const int TabControl_tabItem1_Index_0 = 1;
        public const int TabControl_tabItem2_Index_1 = 2;
        public const int TabControl_tabItem3_Index_2 = 4;
        public const int TabControl_tabItem4_Index_3 = 8;
    }
}
