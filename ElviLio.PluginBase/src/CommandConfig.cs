using System.Collections.Generic;

namespace ElviLio.PluginBase
{
    /// <summary>
    /// 命令配置：Command.xml 中的一个 Command 节点
    /// </summary>
    public class CommandConfig
    {
        public string Name { get; set; }

        /// <summary>
        /// The UnDo attribute as written, "true" or "false".
        /// </summary>
        public string Undo { get; set; }

        public bool StopOther { get; set; }

        public bool DoOther { get; set; }

        public string AssemblyName { get; set; }

        public string FullClassName { get; set; }

        public List<CommandParameterConfig> ParaList { get; } = new List<CommandParameterConfig>();

        public List<string> WhiteList { get; } = new List<string>();

        public List<string> BlackList { get; } = new List<string>();
    }

    /// <summary>
    /// 命令参数配置：Parameter 节点，Type 为 int、double 或 bool
    /// </summary>
    public class CommandParameterConfig
    {
        public string Name { get; set; }

        public string Type { get; set; }

        public string Value { get; set; }
    }
}
