using System;
using System.Windows;
using System.Windows.Data;
using ElviLio;
using ElviLio.Frame;
using ElviLio.PluginBase;

namespace SView
{
    /// <summary>
    /// The program: one main window whose content is the viewer frame. The ribbon (Config\Menu.xml)
    /// and the plug-in commands (Config\Command.xml) are read for the version the product runs as,
    /// then the files named on the command line are opened through the frame.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            Window window = new Window();
            // What a host gives the frame (SViewWrap.SetParameters): its layout. The frame starts
            // with its menus and tool bars hidden and shows those the layout names.
            SViewFrameParameter.Config = "{\"Layout\":[{\"MainMenu\":\"true\",\"ToolBar\":\"true\"}]}";
            SViewFrame frame = new SViewFrame();
            window.Content = frame;
            window.KeyDown += frame.Window_KeyDown;
            window.KeyUp += frame.Window_KeyUp;
            window.Deactivated += (sender, args) => frame.Window_Deactivated();
            frame.ReadToolControlData(frame.GetViewControl().VersionType);
            // The title follows the ribbon's ("SView[file]" once a file is open).
            window.SetBinding(Window.TitleProperty, new Binding("Title") { Source = PluginToolBar.MainRibbonMenu, TargetNullValue = "SView" });
            if (e.Args.Length > 0)
            {
                // The view makes its viewer when it is loaded; the files open after that.
                frame.GetViewControl().ControlLoadedEvent += (sender, args) =>
                    frame.Dispatcher.BeginInvoke(new Action(() => frame.ReceiveOpenFileMsg(e.Args)));
            }
            MainWindow = window;
            window.Show();
        }
    }
}
