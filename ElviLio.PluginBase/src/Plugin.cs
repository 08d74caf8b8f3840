using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace ElviLio.PluginBase
{
    /// <summary>
    /// 插件：Command.xml 中的一个 Plugin 节点，及其命令配置
    /// </summary>
    public class Plugin
    {
        public string Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// The DLL attribute, for example "SViewFrame.dll", relative to the program folder.
        /// </summary>
        public string AssebmlyName { get; set; }

        private List<CommandConfig> _commandConfigs = new List<CommandConfig>();
        private Assembly _assembly = null;
        private PluginToolBar _toolBar = null;

        public void AddCommandConfig(CommandConfig commandConfig)
        {
            _commandConfigs.Add(commandConfig);
        }

        public CommandConfig GetCommandConfig(string commandName)
        {
            return _commandConfigs.Find(c => c.Name == commandName);
        }

        /// <summary>
        /// Loads the plugin's DLL from the program folder once. A DLL that is missing or can't be
        /// loaded gives null.
        /// </summary>
        public Assembly GetAssembly()
        {
            if (_assembly == null)
            {
                try
                {
                    _assembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AssebmlyName));
                }
                catch (Exception)
                {
                    _assembly = null;
                }
            }
            return _assembly;
        }

        /// <summary>
        /// The plugin's tool bar is the first PluginToolBar subclass in its DLL, created once. A
        /// plugin without one gives null.
        /// </summary>
        public PluginToolBar GetToolBar()
        {
            Assembly assembly = GetAssembly();
            if (_toolBar == null && assembly != null)
            {
                foreach (Type type in assembly.GetTypes())
                {
                    if (type.IsSubclassOf(typeof(PluginToolBar)) && !type.IsAbstract)
                    {
                        _toolBar = (PluginToolBar)Activator.CreateInstance(type, true);
                        break;
                    }
                }
            }
            return _toolBar;
        }
    }
}
