/*
 * Supplies button descriptions for the license, about and help entries of the help menu. Each one
 * pairs a label looked up by resource key with a small image from the SViewFrame assembly. Every
 * property read builds a new ButtonData, so callers never share an instance.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ElviLio.ControlDataLibrary;
using ElviLio.Base.Utils;

namespace ElviLio.Frame
{
    /// <summary>
    /// 帮助菜单项配置
    /// </summary>
    public static class HelpControlData
    {
        public static ControlData License
        {
            get
            {
                // The label is looked up on each read, so it reflects whatever ControlResource
                // returns at that moment. The image URI is relative and points into the SViewFrame
                // component.
                ButtonData sw1 = new ButtonData()
                {
                    Label = ControlResource.FindString("MenuHelpActivate"),
                    SmallImage = new Uri("/SViewFrame;component/RibbonImages/menu_perssion.png", UriKind.Relative)
                };
                return sw1;
            }
        }
        public static ControlData About
        {
            get
            {
                ButtonData sw1 = new ButtonData()
                {
                    Label = ControlResource.FindString("MenuHelpAbout"),
                    SmallImage = new Uri("/SViewFrame;component/RibbonImages/menu_about.png", UriKind.Relative)
                };
                return sw1;
            }
        }
        public static ControlData Help
        {
            get
            {
                // Same shape as the entries above; only the resource key and image file differ.
                ButtonData sw1 = new ButtonData()
                {
                    Label = ControlResource.FindString("MenuHelpHelp"),
                    SmallImage = new Uri("/SViewFrame;component/RibbonImages/menu_help.png", UriKind.Relative)
                };
                return sw1;
            }
        }
    }
}
