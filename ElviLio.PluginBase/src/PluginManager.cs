/*
 * Reads plugin and command definitions from one XML file into Plugin objects and a command-name
 * lookup. It also builds ribbon menu, control and quick-access descriptions from a second XML
 * file, filtered by a permission level, and runs plugin commands by name through a shared
 * SCommandManager. One instance from GetInstance holds all of this state. loadCommandConfig must
 * run before the command methods can find anything, and sCommandManager must be set, or most
 * command methods return without acting. To run a command, the code finds its plugin and config
 * and loads the assembly, then lets ComplicateCommand settle things with the running command. It
 * then creates the command by reflection, fills its properties and attaches toolbar handlers
 * before calling Execute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ElviLio.Base;

namespace ElviLio.PluginBase
{
     //插件管理器
    public class PluginManager
    {
        /// <summary>
        /// The one shared instance, so the plugin list, the command map and the three menu lists
        /// are the same objects for every caller.
        /// </summary>
        private static PluginManager _instance = null; //使用单例模式   
        //插件列表
        private List<Plugin> _plugins = new List<Plugin>();
        // 命令列表
        private SCommandManager _sCommandManager = null;
        // 缓存命令
        private Dictionary<string, Plugin> mapCmdName2Plugin = new Dictionary<string, Plugin>();

        //应用菜单
        public List<LocalApplication> applicationList = new List<LocalApplication>();
        //子菜单
        public List<LocalControl> controlList = new List<LocalControl>();
        //快捷菜单
        public List<LocalControl> qucikAccessControlList = new List<LocalControl>();
        //文档操作类
        DocumentOperation operation = new DocumentOperation();

        //返回唯一实例
        public static PluginManager GetInstance()
        {
            // Built on the first call; later calls return the same object, so state loaded through
            // one caller is visible to every other.
            if (_instance == null)
            {
                _instance = new PluginManager();
            }
            return _instance;
        }

        #region Load Things

        /// <summary>
        /// Parses the command config file into Plugin and CommandConfig objects through
        /// FillPlugins. Each command name is also recorded in mapCmdName2Plugin, which every
        /// ExecuteCmd overload, StopCommand and the white-list methods use to find the owning
        /// plugin.
        /// </summary>
        public bool loadCommandConfig(string configName)
        {
            bool result = false;

            // A missing file returns false and leaves whatever an earlier call loaded untouched.
            if (!System.IO.File.Exists(configName))
            {
                return result;
            }

            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            //禁用载入外部DTD
            System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
            // With comments skipped by the reader, comment nodes never appear among the child
            // nodes that the fill methods walk.
            settings.IgnoreComments = true;
            System.Xml.XmlReader reader = System.Xml.XmlReader.Create(configName, settings);

            // A malformed file makes Load throw an XmlException, which leaves this method as an
            // exception rather than as a false result.
            xmlDoc.Load(reader);
            // Only the first Root/Plugins node is read. If it is absent, FillPlugins returns at
            // once and the method still reports true.
            System.Xml.XmlNode pluginsNode = xmlDoc.SelectSingleNode("Root/Plugins");
            FillPlugins(pluginsNode);

            // True once the file has parsed, even if it held no Plugin elements.
            result = true;

            return result;
        }

        /// <summary>
        /// Builds one Plugin per Plugin element, with a CommandConfig for each of its Command
        /// elements, and attaches parameters, white list and black list to each command.
        /// </summary>
        private void FillPlugins(System.Xml.XmlNode node)
        {
            if (node == null)
            {
                return;
            }
            // Each call creates fresh Plugin objects, so loading the same file twice gives new
            // plugins that AddPlugin does not treat as duplicates.
            foreach (System.Xml.XmlNode xn in node.SelectNodes("Plugin"))
            {
                // SelectNodes on an element name returns only element nodes, so this cast holds.
                System.Xml.XmlElement xe = (System.Xml.XmlElement)xn;
                Plugin plugin = new Plugin();

                plugin.Id = xe.GetAttribute("Id");
                plugin.Name = xe.GetAttribute("Name");

                // The DLL attribute is copied both onto the plugin and onto each of its command
                // configs.
                string dllNamae = xe.GetAttribute("DLL");
                plugin.AssebmlyName = dllNamae;

                System.Xml.XmlNode pluginCommands = xe.SelectSingleNode("Commands");
                // A Plugin element without a Commands child never reaches AddPlugin, so such a
                // plugin is not loaded at all.
                if (pluginCommands != null)
                {
                    foreach (System.Xml.XmlNode cmdconfigNode in pluginCommands.SelectNodes("Command"))
                    {
                        CommandConfig commandConfig = new CommandConfig();

                        System.Xml.XmlElement cmdconfigElement = cmdconfigNode as System.Xml.XmlElement;
                        if (cmdconfigElement != null)
                        {
                            commandConfig.Name = cmdconfigElement.GetAttribute("Name");
                            // Kept as text here; CreateCmd later runs bool.Parse on it, so a
                            // command must have UnDo set to true or false or its creation throws
                            // FormatException.
                            commandConfig.Undo = cmdconfigElement.GetAttribute("UnDo");
                            string stop = cmdconfigElement.GetAttribute("StopOther");
                            // A missing StopOther counts as true; any other value goes through
                            // bool.Parse, which ignores case, so "False" gives false and "no"
                            // throws.
                            commandConfig.StopOther = stop.Equals("") || bool.Parse(stop);
                            // DoOther has no default: a missing attribute gives an empty string
                            // and bool.Parse throws FormatException, which stops the load partway
                            // through.
                            commandConfig.DoOther = bool.Parse(cmdconfigElement.GetAttribute("DoOther"));
                            commandConfig.AssemblyName = dllNamae;
                            commandConfig.FullClassName = cmdconfigElement.GetAttribute("ClassName");
                            // Command names form one key space across all plugins. Dictionary.Add
                            // on the next statement throws ArgumentException for a name already
                            // present, whether it came from another plugin or from an earlier
                            // load.
                            plugin.AddCommandConfig(commandConfig);

                            // 命令名和插件键值对
                            mapCmdName2Plugin.Add(commandConfig.Name, plugin);

                            // Parameters, white list and black list are filled into the same
                            // config object after it was handed to the plugin and mapped.
                            FillCommandParas(cmdconfigElement, commandConfig);
                            FillWhiteList(cmdconfigElement, commandConfig);
                            FillBlackList(cmdconfigElement, commandConfig);
                        }
                    }

                    // Runs after every command of this plugin has been read; it adds nothing if
                    // the same object is already listed.
                    AddPlugin(plugin);
                }
            }
        }

        /// <summary>
        /// Copies Parameter elements in document order. The order matters because ComplicateCommand
        /// compares two commands' parameter lists position by position.
        /// </summary>
        private void FillCommandParas(System.Xml.XmlNode cmdElement, CommandConfig commandConfig)
        {
            if (cmdElement == null)
            {
                return;
            }

            System.Xml.XmlNode paraNode = cmdElement.SelectSingleNode("Parameters");
            if (paraNode == null)
            {
                return;
            }

            foreach (System.Xml.XmlNode xnode in paraNode.SelectNodes("Parameter"))
            {
                CommandParameterConfig paraConfig = new CommandParameterConfig();
                System.Xml.XmlElement xelement = xnode as System.Xml.XmlElement;
                if (xelement != null)
                {
                    // Type is kept as text; only "int", "double" and "bool" are acted on later
                    // (SetCmdParameters), and other types are skipped.
                    paraConfig.Name = xelement.GetAttribute("Name");
                    paraConfig.Type = xelement.GetAttribute("Type");
                    paraConfig.Value = xelement.GetAttribute("Value");
                    commandConfig.ParaList.Add(paraConfig);
                }
            }
        }

        /// <summary>
        /// Collects the command names under WhiteList in document order, with duplicates kept.
        /// IsCommandConflict reads this list for the current command, and ComplicateCommand reads
        /// it for the new one.
        /// </summary>
        private void FillWhiteList(System.Xml.XmlNode cmdElement, CommandConfig commandConfig)
        {
            if (cmdElement == null)
            {
                return;
            }

            System.Xml.XmlNode whiteCommandsNode = cmdElement.SelectSingleNode("WhiteList");
            if (whiteCommandsNode == null)
            {
                return;
            }

            foreach (System.Xml.XmlNode xn in whiteCommandsNode.SelectNodes("Command"))
            {
                System.Xml.XmlElement xe = xn as System.Xml.XmlElement;
                if (xe != null)
                {
                    string commandName = xe.GetAttribute("Name");
                    commandConfig.WhiteList.Add(commandName);
                }
            }
        }

        /// <summary>
        /// Collects the command names under BlackList. IsCommandConflict treats the new command as
        /// conflicting when its name is on the current command's black list.
        /// </summary>
        private void FillBlackList(System.Xml.XmlNode cmdElement, CommandConfig commandConfig)
        {
            if (cmdElement == null)
            {
                return;
            }

            System.Xml.XmlNode blackCommandsNode = cmdElement.SelectSingleNode("BlackList");
            if (blackCommandsNode == null)
            {
                return;
            }

            foreach (System.Xml.XmlNode xn in blackCommandsNode.SelectNodes("Command"))
            {
                System.Xml.XmlElement xe = xn as System.Xml.XmlElement;
                if (xe != null)
                {
                    string commandName = xe.GetAttribute("Name");
                    commandConfig.BlackList.Add(commandName);
                }
            }
        }

        /// <summary>
        /// Returns false for null, or for a plugin that List.Contains already finds, so a plugin
        /// object is listed at most once.
        /// </summary>
        public bool AddPlugin(Plugin plugin)
        {
            if (plugin != null && !_plugins.Contains(plugin))
            {
                _plugins.Add(plugin);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes the first plugin whose Name matches exactly. The break stops the foreach right
        /// after Remove, because moving on over a modified List throws InvalidOperationException.
        /// Reports true whether or not a match was found.
        /// </summary>
        public bool RemovePlugin(string pluginName)
        {
            foreach (Plugin plugin in _plugins)
            {
                if (plugin.Name.Equals(pluginName))
                {
                    _plugins.Remove(plugin);
                    break;
                }
            }
            return true;
        }

        /// <summary>
        /// Linear search by exact, case-sensitive name; returns the first match or null.
        /// </summary>
        public Plugin GetPlugin(string pluginName)
        {
            foreach (Plugin plugin in _plugins)
            {
                if (plugin.Name.Equals(pluginName))
                {
                    return plugin;
                }
            }
            return null;
        }

        /// <summary>
        /// The setter swaps the whole list, and ChangeLanguage and the all-plugins
        /// RegisterSCommandEventHandler then walk the new list.
        /// </summary>
        public List<Plugin> Plugins
        {
            get { return _plugins; }
            set { _plugins = value; }
        }
        #endregion

        #region Document Operation

        /// <summary>
        /// Fills a RecentDocuments control from DocumentOperation and routes its open action to
        /// ExcuteRecentDocument. It then shows the control in the ribbon's application menu side
        /// pane. ribbon and its ApplicationMenu must not be null.
        /// </summary>
        public void LoadRecentDocument(System.Windows.Controls.Ribbon.Ribbon ribbon)
        {
            RecentDocuments recentDocument = new RecentDocuments();
            // With a null operation, both calls are skipped and the pane gets an unfilled
            // RecentDocuments.
            operation?.GetRecentDocument(recentDocument); //获取最近的文档
            operation?.SetOpenEvent(new DocumentOperation.OpenCommandHandler(ExcuteRecentDocument));
            ribbon.ApplicationMenu.AuxiliaryPaneContent = recentDocument;
        }

        public void AddRecentDocument(RecentDocuments oldDocument, RecentDocuments newDocument, string path)
        {
            operation?.AddRecentDocument(oldDocument, newDocument, path);
        }

        public void SetInsertedDocument(string strInsertedPath)
        {
            operation?.SetInsertedDocument(strInsertedPath);
        }

        public string GetInsertedDocument()
        {
            return operation?.GetInsertedDocument();
        }

        public void SetReplacedDocument(string strReplacedPath)
        {
            operation?.SetReplacedDocument(strReplacedPath);
        }

        public string GetReplacedDocument()
        {
            return operation?.GetReplacedDocument();
        }

        /// <summary>
        /// Opening a recent file means running the "OpenFile" command with its FilePath property
        /// set to the path. The result code is dropped, so if no OpenFile command is loaded,
        /// nothing happens and nothing is reported.
        /// </summary>
        public void ExcuteRecentDocument(string filepath)
        {
            Dictionary<string, object> ExtParas = new Dictionary<string, object>();
            // The key must match a property name on the command class; SetCmdParameters skips keys
            // without a matching property.
            ExtParas.Add("FilePath", filepath);
            ExecuteCmd("OpenFile", ExtParas); //执行命令
        }
        #endregion

        #region 加载资源文件

        /// <summary>
        /// Reads the menu file into applicationList, controlList and qucikAccessControlList.
        /// Entries are appended on each call and the lists are not cleared first, so loading twice
        /// doubles the menus.
        /// </summary>
        public bool LoadMenuConfig(string configName, VersionType iPermission)
        {
            bool result = false;

            if (!System.IO.File.Exists(configName))
            {
                return result;
            }

            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            //禁用载入外部DTD
            System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
            settings.IgnoreComments = true;
            System.Xml.XmlReader reader = System.Xml.XmlReader.Create(configName, settings);

            xmlDoc.Load(reader);

            System.Xml.XmlNodeList applications = xmlDoc.SelectNodes("Root/ApplicationMenu");
            // A null parent tells getApplicationData that these entries are top-level and belong
            // in applicationList.
            getApplicationData(applications, null);

            System.Xml.XmlNodeList controls = xmlDoc.SelectNodes("Root/Control");
            // Control entries, and their nested controls, are kept only where iPermission allows
            // them or one of their descendants.
            getElementData(controls, null, iPermission);

            System.Xml.XmlNodeList quickControls = xmlDoc.SelectNodes("Root/QuickAccessToolBar");
            GetQuickElementData(quickControls, null, iPermission);

            return result;
        }

        /// <summary>
        /// Turns each element into a LocalApplication, recursing into its child nodes so that
        /// submenus come out as a tree. No permission filtering is done here.
        /// </summary>
        private void getApplicationData(System.Xml.XmlNodeList nodelist, LocalApplication localApplication)
        {
            if (nodelist != null)
            {
                foreach (System.Xml.XmlNode node in nodelist)
                {
                    System.Xml.XmlElement xtes = (System.Xml.XmlElement)node;
                    LocalApplication local = new LocalApplication();
                    local.type = xtes.GetAttribute("Type");
                    local.name = xtes.GetAttribute("Name");
                    local.label = xtes.GetAttribute("Label");
                    local.tooltip = xtes.GetAttribute("ToolTip");
                    local.SmallImage = xtes.GetAttribute("SmallImage");
                    local.Command = xtes.GetAttribute("Command");
                    string enable = xtes.GetAttribute("IsEnabled");
                    // IsEnabled defaults to false when absent; the attribute name here is
                    // "ToolTip", while control elements use "Tooltip", and XML names are
                    // case-sensitive.
                    local.IsEnabled = !enable.Equals("") && bool.Parse(enable);
                    local.CommandParameter = xtes.GetAttribute("CommandParameter");
                    local.KeyBinding = xtes.GetAttribute("KeyBinding");
                    string afterOpen = xtes.GetAttribute("IsEnabledAfterOpen");
                    // IsEnabledAfterOpen defaults to true when absent.
                    local.IsEnabledAfterOpen = afterOpen.Equals("") || bool.Parse(afterOpen);

                    // The children are built into local.ChildMenuItem before local is attached, so
                    // the parent receives a finished subtree.
                    getApplicationData(node.ChildNodes, local);

                    if (localApplication == null)
                    {
                        applicationList.Add(local);
                    }
                    else
                    {
                        localApplication.ChildMenuItem.Add(local);
                    }
                }
            }
        }

        /// <summary>
        /// Builds LocalControl trees and applies permission filtering. A node is kept when
        /// iPermission reaches its own PermissionClass or when any descendant is kept. The return
        /// value tells the caller whether anything at this level survived, which is what keeps an
        /// otherwise unpermitted parent menu.
        /// </summary>
        private bool getElementData(System.Xml.XmlNodeList list, LocalControl control, VersionType iPermission)
        {
            bool result = false;
            if (list != null)
            {

                foreach (System.Xml.XmlNode node in list)
                {
                    bool bHasOperationRight = false;
                    System.Xml.XmlElement xtes = (System.Xml.XmlElement)node;
                    LocalControl local = new LocalControl();
                    local.name = xtes.GetAttribute("Name");
                    local.label = xtes.GetAttribute("Label");
                    local.tooltip = xtes.GetAttribute("Tooltip");
                    local.SmallImage = xtes.GetAttribute("SmallImage");
                    local.LargeImage = xtes.GetAttribute("LargeImage");
                    string height = xtes.GetAttribute("Height");
                    string width = xtes.GetAttribute("Width");
                    // An empty Height or Width means 0; otherwise double.Parse uses the current
                    // culture's number format.
                    local.height = height.Equals("") ? 0 : double.Parse(height);
                    local.width = width.Equals("") ? 0 : double.Parse(width);
                    local.margin = xtes.GetAttribute("Margin");
                    local.type = xtes.GetAttribute("Type");
                    string isCheckable = xtes.GetAttribute("IsCheckable");
                    string isChecked = xtes.GetAttribute("IsChecked");
                    // IsCheckable, IsChecked, IsEnabled and IsEnabledWithSelector default to false
                    // when absent, while IsVisible and IsEnabledAfterOpen default to true.
                    local.IsCheckable = !isCheckable.Equals("") && bool.Parse(isCheckable);
                    local.IsChecked = !isChecked.Equals("") && bool.Parse(isChecked);
                    local.CommandParameter = xtes.GetAttribute("CommandParameter");
                    local.Command = xtes.GetAttribute("Command");
                    local.AssemblyName = xtes.GetAttribute("DLL");
                    string isEnabled = xtes.GetAttribute("IsEnabled");
                    local.IsEnabled = !isEnabled.Equals("") && bool.Parse(isEnabled);
                    string isVisible = xtes.GetAttribute("IsVisible");
                    local.IsVisible = isVisible.Equals("") || bool.Parse(isVisible);
                    local.KeyBinding = xtes.GetAttribute("KeyBinding");
                    string permissionClass = xtes.GetAttribute("PermissionClass");
                    string isEnabledAfterOpen = xtes.GetAttribute("IsEnabledAfterOpen");
                    local.IsEnabledAfterOpen = isEnabledAfterOpen.Equals("") || bool.Parse(isEnabledAfterOpen);
                    string isEndedWithSelector = xtes.GetAttribute("IsEnabledWithSelector");
                    local.IsEnabledWithSelector = !isEndedWithSelector.Equals("") && bool.Parse(isEndedWithSelector);

                    // Elements without PermissionClass are measured against SEED_VERSION_FULL.
                    VersionType buttonPermission = VersionType.SEED_VERSION_FULL; //要定制的按钮或菜单等权限，如果没有配置权限则该按钮可见

                    if (permissionClass != "")
                    {
                        // PermissionClass must be integer text, or Convert.ToInt32 throws
                        // FormatException. The cast does not check that the number is a defined
                        // VersionType member.
                        buttonPermission = (VersionType)Convert.ToInt32(permissionClass);
                    }

                   
                    // Compares the enum values numerically: for example, a PermissionClass of "2"
                    // is met by an iPermission whose value is 2 or more and not by one whose value
                    // is 1.
                    if (iPermission >= buttonPermission) //如果当前权限比所配置的按钮权限高则显示
                    {
                        bHasOperationRight = true;
                    }
                    
                    // The children are filtered first, into local.subControlList; if local itself
                    // is then dropped, the children it kept are dropped with it.
                    bool bResult = getElementData(node.ChildNodes, local, iPermission);
                    // A parent with no right of its own still stays when at least one child stays,
                    // so a menu shows as long as something under it is allowed.
                    if (bHasOperationRight|| bResult)
                    {
                        if (result == false)
                        {
                            // Once set, result stays true for the rest of the loop, so one kept
                            // sibling is enough for the caller.
                            result = true; //如果配置了子菜单则父菜单也可见，否则父菜单不可见
                        }
                        if (control == null)
                        {
                            controlList.Add(local);
                        }
                        else
                        {
                            control.subControlList.Add(local);
                        }
                    }
                   
                }
            }
            return result;
        }

        /// <summary>
        /// Does the same filtering for the quick-access toolbar, adding top-level survivors to
        /// qucikAccessControlList. It reads fewer attributes: no tooltip, IsEnabledAfterOpen or
        /// IsEnabledWithSelector.
        /// </summary>
        private bool GetQuickElementData(System.Xml.XmlNodeList list, LocalControl control, VersionType iPermission)
        {
            bool result = false;
            if (list != null)
            {

                foreach (System.Xml.XmlNode node in list)
                {
                    bool bHasOperationRight = false;
                    System.Xml.XmlElement xtes = (System.Xml.XmlElement)node;
                    LocalControl local = new LocalControl();
                    local.name = xtes.GetAttribute("Name");
                    local.label = xtes.GetAttribute("Label");
                    local.SmallImage = xtes.GetAttribute("SmallImage");
                    local.LargeImage = xtes.GetAttribute("LargeImage");
                    string height = xtes.GetAttribute("Height");
                    string width = xtes.GetAttribute("Width");
                    local.height = height.Equals("") ? 0 : double.Parse(height);
                    local.width = width.Equals("") ? 0 : double.Parse(width);
                    local.margin = xtes.GetAttribute("Margin");
                    local.type = xtes.GetAttribute("Type");
                    string isCheckable = xtes.GetAttribute("IsCheckable");
                    string isChecked = xtes.GetAttribute("IsChecked");
                    local.IsCheckable = !isCheckable.Equals("") && bool.Parse(isCheckable);
                    local.IsChecked = !isChecked.Equals("") && bool.Parse(isChecked);
                    local.CommandParameter = xtes.GetAttribute("CommandParameter");
                    local.Command = xtes.GetAttribute("Command");
                    local.AssemblyName = xtes.GetAttribute("DLL");
                    string isEnabled = xtes.GetAttribute("IsEnabled");
                    local.IsEnabled = !isEnabled.Equals("") && bool.Parse(isEnabled);
                    string isVisible = xtes.GetAttribute("IsVisible");
                    local.IsVisible = isVisible.Equals("") || bool.Parse(isVisible);
                    local.KeyBinding = xtes.GetAttribute("KeyBinding");
                    string permissionClass = xtes.GetAttribute("PermissionClass");

                    VersionType buttonPermission = VersionType.SEED_VERSION_FULL; //要定制的按钮或菜单等权限，如果没有配置权限则该按钮可见

                    if (permissionClass != "")
                    {
                        buttonPermission = (VersionType)Convert.ToInt32(permissionClass);
                    }

                    if (iPermission >= buttonPermission) //如果当前权限比所配置的按钮权限高则显示
                    {
                        bHasOperationRight = true;
                    }
                    
                    // Nested elements go through getElementData with local as the parent, so they
                    // land in local.subControlList, not controlList, and do get the fuller
                    // attribute set.
                    bool bResult = getElementData(node.ChildNodes, local, iPermission);
                    if (bHasOperationRight || bResult)
                    {
                        if (result == false)
                        {
                            result = true; //如果配置了子菜单则父菜单也可见，否则父菜单不可见
                        }
                        if (control == null)
                        {
                            qucikAccessControlList.Add(local);
                        }
                        else
                        {
                            control.subControlList.Add(local);
                        }
                    }

                }
            }
            return result;
        }
        #endregion

        #region 插件发布时资源

        /// <summary>
        /// Strips a trailing ".dll" in any letter case by dropping the last four characters, so
        /// "Draw.DLL" becomes "Draw"; other names come back unchanged.
        /// </summary>
        private string RemoveExtension(string name)
        {
            if (name.ToLower().EndsWith(".dll"))
            {
                name = name.PadRight(4);
                name = name.Remove(name.Length - 4, 4);
            }
            return name;
        }

        /// <summary>
        /// Turns a DLL path into a bare assembly name for a resource URI. The extension goes first,
        /// then everything up to the last '/' and then up to the last platform separator:
        /// "plugins\Draw.dll" becomes "Draw".
        /// </summary>
        private string GetPluginUriName(string pluginName)
        {
            string tmpName = RemoveExtension(pluginName);
            int index = tmpName.LastIndexOf(System.IO.Path.AltDirectorySeparatorChar);
            if (index > -1)
            {
                tmpName = tmpName.Substring(index + 1);
            }
            index = tmpName.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
            if (index > -1)
            {
                tmpName = tmpName.Remove(0, index + 1);
            }

            return tmpName;
        }

        #endregion

        #region 多语言支持
        /// <summary>
        /// Merges each plugin's language dictionary into the application resources. The language
        /// comes from SViewParameters.strLanguage: negative values use the thread culture name, 0
        /// to 4 map to fixed codes, and larger values keep "zh_CN".
        /// </summary>
        public void ChangeLanguage()
        {
            int iLang = ElviLio.Base.SViewParameters.strLanguage;
            string strLanguage = "zh_CN";

            string culStr = System.Threading.Thread.CurrentThread.CurrentCulture.Name;
            // Only a negative setting keeps the culture name, which uses a hyphen (for example
            // "en-US"), not the underscore of the fixed codes.
            if (iLang <= 0)
            {
                strLanguage = culStr;
            }
            if (iLang == 0)
            {
                strLanguage = "zh_CN";
            }
            else if (iLang == 1)
            {
                strLanguage = "en_US";
            }
            else if (iLang == 2)
            {
                strLanguage = "de_DE";
            }
            else if (iLang == 3)
            {
                strLanguage = "ko_KR";
            }
            else if (iLang == 4)
            {
                strLanguage = "ja_JP";
            }
            foreach (Plugin plugin in Plugins)
            {
                // The plugin's DLL attribute reduced to its file name without extension serves as
                // the assembly name in the component URI.
                string strDLLname = GetPluginUriName(plugin.AssebmlyName);                

                System.Windows.ResourceDictionary pluginRD = null;
                try
                {
                    // load Assembly
                    System.Reflection.Assembly assembly = plugin.GetAssembly();
                    // For a DLL "Draw.dll" and English this gives
                    // "/Draw;Component/lang/en_US.xaml". Setting Source loads the dictionary
                    // immediately, so a missing resource throws here, inside the try.
                    pluginRD = new System.Windows.ResourceDictionary()
                    {
                        Source = new Uri(System.IO.Path.AltDirectorySeparatorChar + strDLLname + ";Component/lang/" + strLanguage + ".xaml", UriKind.Relative)
                    };
                    
                }
                catch (Exception)
                {
                    // A failure for one plugin skips only that plugin; the rest are still
                    // processed.
                    continue;
                }

                if (pluginRD != null)
                {
                    // Dictionaries pile up across calls. WPF searches merged dictionaries from the
                    // last added back, so keys from the newest language win over those from
                    // earlier calls.
                    System.Windows.Application.Current.Resources.MergedDictionaries.Add(pluginRD);
                }
            }


        }
        #endregion

        #region ExecuteCommand
        /// <summary>
        /// While this is null, ExecuteCmd returns 0 without running anything, and StopCommand,
        /// EnableDoOther and the white-list methods make no changes.
        /// </summary>
        public SCommandManager sCommandManager
        {
            get { return _sCommandManager; }
            set
            {
                if (_sCommandManager != value)
                {
                    _sCommandManager = value;
                }
            }
        }

        //执行插件命令
        public int ExecuteCmd(string strCommandName)
        {
            // -1 无法获取命令或命令配置 -2 无法获取命令类 -3 创建Command实例失败
            if (!mapCmdName2Plugin.ContainsKey(strCommandName))
            {
                // Return codes: -1 for an unknown name or missing config, -2 when the plugin's
                // assembly is null, -3 when CreateCmd gives null, and 0 otherwise.
                return -1;
            }

            Plugin plugin = mapCmdName2Plugin[strCommandName];
            // A null plugin or manager also ends in 0, with nothing run.
            if (plugin != null && sCommandManager != null)
            {
                CommandConfig config = plugin.GetCommandConfig(strCommandName);
                if (config == null)
                {
                    return -1;
                }

                System.Reflection.Assembly assembly = plugin.GetAssembly();
                if (assembly == null)
                {
                    return -2;
                }

                // When ComplicateCommand refuses, the result is 0, the same as a successful run,
                // so callers cannot tell the two apart.
                if (!ComplicateCommand(strCommandName, assembly, config))
                {
                    return 0;
                }

                SCommand cmd = CreateCmd(assembly, config);
                if (cmd == null)
                {
                    return -3;
                }

                // Properties named in the config's Parameters are set before handlers are attached
                // and before Execute reads them.
                SetCmdParameters(cmd, config);
                RegisterSCommandEventHandler(cmd, plugin);// UI与Command交互
                RegisterListenerEventHandle(cmd); // 绑定Listener
                // The command still current in the manager is told about the new one with
                // COMMAND_ENABLEALL just before the new command executes.
                if (sCommandManager.GetCurCommand() != null)
                {
                    sCommandManager.GetCurCommand().OnOtherExecute(cmd, SCommandEvent.COMMAND_ENABLEALL);
                }
                cmd.Execute();
            }

            return 0;
        }

        // 带参数
        public int ExecuteCmd(string strCommandName, Dictionary<string, Object> externParameters)
        {
            // -1 无法获取命令或命令配置 -2 无法获取命令类 -3 创建Command实例失败
            if (!mapCmdName2Plugin.ContainsKey(strCommandName))
            {
                return -1;
            }

            Plugin plugin = mapCmdName2Plugin[strCommandName];
            if (plugin != null && sCommandManager != null)
            {
                CommandConfig config = plugin.GetCommandConfig(strCommandName);
                if (config == null)
                {
                    return -1;
                }

                System.Reflection.Assembly assembly = plugin.GetAssembly();
                if (assembly == null)
                {
                    return -2;
                }

                if (!ComplicateCommand(strCommandName, assembly, config))
                {
                    return 0;
                }

                SCommand cmd = CreateCmd(assembly, config);
                if (cmd == null)
                {
                    return -3;
                }

                SetCmdParameters(cmd, config);
                // Caller values are applied after config values, so they win: a config Color of
                // "1" with {"Color": 3} passed in leaves Color at 3.
                SetCmdParameters(cmd, externParameters);
                RegisterSCommandEventHandler(cmd, plugin);// UI与Command交互
                RegisterListenerEventHandle(cmd); // 绑定Listener
                // This overload does not call OnOtherExecute on the current command before
                // executing.
                cmd.Execute();
            }

            return 0;
        }

        // 带输入输出参数
        public int ExecuteCmd(string strCommandName, Dictionary<string, Object> externParameters, ref Dictionary<string, Object> outParameters)
        {
            // -1 无法获取命令或命令配置 -2 无法获取命令类 -3 创建Command实例失败
            if (!mapCmdName2Plugin.ContainsKey(strCommandName))
            {
                return -1;
            }

            Plugin plugin = mapCmdName2Plugin[strCommandName];
            if (plugin != null && sCommandManager != null)
            {
                CommandConfig config = plugin.GetCommandConfig(strCommandName);
                if (config == null)
                {
                    return -1;
                }

                System.Reflection.Assembly assembly = plugin.GetAssembly();
                if (assembly == null)
                {
                    return -2;
                }

                if (!ComplicateCommand(strCommandName, assembly, config))
                {
                    return 0;
                }

                SCommand cmd = CreateCmd(assembly, config);
                if (cmd == null)
                {
                    return -3;
                }

                SetCmdParameters(cmd, config);
                SetCmdParameters(cmd, externParameters);
                RegisterSCommandEventHandler(cmd, plugin);// UI与Command交互
                RegisterListenerEventHandle(cmd); // 绑定Listener
                cmd.Execute();
                // Out values are read after Execute returns. Only keys the caller put in
                // outParameters beforehand are filled; an empty dictionary stays empty.
                GetCmdOutParameters(cmd, ref outParameters);
            }

            return 0;
        }


        // 带Command Event Handler
        public int ExecuteCmd(string strCommandName, SCommandEventHandlerDelegate sCommandEventHandler)
        {
            // -1 无法获取命令或命令配置 -2 无法获取命令类 -3 创建Command实例失败
            if (!mapCmdName2Plugin.ContainsKey(strCommandName))
            {
                return -1;
            }

            Plugin plugin = mapCmdName2Plugin[strCommandName];
            if (plugin != null && sCommandManager != null)
            {
                CommandConfig config = plugin.GetCommandConfig(strCommandName);
                if (config == null)
                {
                    return -1;
                }

                System.Reflection.Assembly assembly = plugin.GetAssembly();
                if (assembly == null)
                {
                    return -2;
                }

                if (!ComplicateCommand(strCommandName, assembly, config))
                {
                    return 0;
                }

                SCommand cmd = CreateCmd(assembly, config);
                if (cmd == null)
                {
                    return -3;
                }

                SetCmdParameters(cmd, config);
                // The caller's handler is added before the plugin toolbar's handler.
                cmd.AddEventHandler(sCommandEventHandler);
                RegisterSCommandEventHandler(cmd, plugin);// UI与Command交互
                RegisterListenerEventHandle(cmd); // 绑定Listener
                if (sCommandManager.GetCurCommand() != null)
                {
                    sCommandManager.GetCurCommand().OnOtherExecute(cmd, SCommandEvent.COMMAND_ENABLEALL);
                }
                cmd.Execute();
            }

            return 0;
        }

        //是否冲突
        private bool ComplicateCommand(string strCommandName, System.Reflection.Assembly assembly, CommandConfig commandConfig)
        {
            // Decides whether the new command may run; true lets ExecuteCmd go on, false makes it
            // return 0 without executing. Despite the variable name, isConflict true means "run
            // it". Along the way the current command may be closed.
            bool isConflict = false;

            // The ExecuteCmd overloads test the manager before calling, so this branch is only
            // reached by other callers.
            if (sCommandManager == null)
            {
                return isConflict;
            }

            //获取当前正在执行的命令
            SCommand curCommand = sCommandManager.GetCurCommand();
            if (curCommand != null)
            {
                // A blocking current command refuses every new command and is left running.
                if (curCommand.IsBlock) //当前命令不允许其他命令执行（只有OpenFile命令有）
                {
                    return isConflict;
                }

                string curCommandName = curCommand.GetName();
                if (!string.IsNullOrEmpty(curCommandName) && curCommandName.Contains("."))
                {
                    // Drops everything up to the last dot, so "Tools.Paint" is looked up as
                    // "Paint", the form used as keys in mapCmdName2Plugin.
                    curCommandName = curCommandName.Substring(curCommandName.LastIndexOf(".") + 1);
                }

                // 命令之间互相冲突
                if (!IsCommandConflict(curCommandName, strCommandName))
                {
                    // No conflict between the two configs sets the flag to true, meaning the new
                    // command may run.
                    isConflict = true;
                }

                // Two commands count as the same kind when the new config's class resolves to
                // exactly the running command's type.
                System.Type type = assembly.GetType(commandConfig.FullClassName);
                System.Type typeCurCmd = curCommand.GetType();

                // 着色处命令，如果着色行和选择着色行不一致，重新着色，如果一致，保持不变，互斥（StopOther = true）
                if (type == typeCurCmd)
                {
                    CommandConfig curCommandConfig = null;
                    // The current command's stripped name must be in the map; the indexer throws
                    // KeyNotFoundException otherwise.
                    Plugin currentPlugin = mapCmdName2Plugin[curCommandName];
                    if (currentPlugin != null)
                    {
                        curCommandConfig = currentPlugin.GetCommandConfig(curCommandName);
                    }

                    bool bSameStyleCmd = true;
                    // The configs' stored parameter values are compared, not the running command's
                    // properties. Lists that are empty or of unequal length count as the same.
                    if (commandConfig.ParaList.Count > 0 && curCommandConfig != null && commandConfig.ParaList.Count == curCommandConfig.ParaList.Count)
                    {
                        for (int i = 0; i < commandConfig.ParaList.Count; i++)
                        {
                            CommandParameterConfig curParam = curCommandConfig.ParaList[i];
                            CommandParameterConfig inputParam = commandConfig.ParaList[i];

                            // Only pairs typed int or double on both sides are compared; a "bool"
                            // parameter never makes two commands differ.
                            if (inputParam.Type == "int" && curParam.Type == "int")
                            {
                                int inputValue = int.Parse(inputParam.Value);
                                int curValue = int.Parse(curParam.Value);
                                if (inputValue != curValue)
                                {
                                    bSameStyleCmd = false;
                                    break;
                                }
                            }

                            if (inputParam.Type == "double" && curParam.Type == "double")
                            {
                                double inputValue = double.Parse(inputParam.Value);
                                double curValue = double.Parse(curParam.Value);
                                if (inputValue != curValue)
                                {
                                    bSameStyleCmd = false;
                                    break;
                                }
                            }
                        }
                    }

                    // In both cases the current command is closed. Same parameters return false,
                    // so re-issuing a running command just stops it. Different ones return true,
                    // so for example a Color of 2 replaces a running Color of 1.
                    isConflict = bSameStyleCmd ? false : true;
                    curCommand.Close();
                }
                else
                {
                    // Different classes in conflict: the current command is closed and the new one
                    // is allowed.
                    if (!isConflict)
                    {
                        curCommand.Close(); //关闭当前命令
                        isConflict = true;

                        // 命令不冲突并且新命令允许和当前命令同时执行，则关闭当前命令
                        // 挤出出图线命令同时执行问题 2012-09-19
                        CommandConfig currentCommandConfig = null;
                        Plugin currentPlugin = mapCmdName2Plugin[strCommandName];
                        if (currentPlugin != null)
                        {
                            currentCommandConfig = currentPlugin.GetCommandConfig(strCommandName);
                            // Matches the current command's full GetName() value, not the stripped
                            // name, against the new command's white list.
                            if (currentCommandConfig != null && currentCommandConfig.DoOther && currentCommandConfig.WhiteList.Contains(curCommand.GetName()))
                            {
                                // When that white list allows the running command, any existing
                                // command registered under the new name is closed and the method
                                // returns false. The new command then does not start, and the
                                // current one has already been closed.
                                SCommand nextCommand = sCommandManager.FindCommandByName(strCommandName);
                                if (nextCommand != null)
                                {
                                    nextCommand.Close();  // 关闭保留的新命令
                                    isConflict = false;   // 能够继续执行
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Nothing running means nothing to settle, so the new command may go ahead.
                isConflict = true;
            }

            return isConflict;
        }

        /// <summary>
        /// Returns true when starting strNewCommandName must stop the current command. If the new
        /// command has StopOther, it conflicts when the current one forbids others (DoOther false),
        /// when the current white list is non-empty and lacks it, or when the current black list
        /// holds it. Without StopOther, only the black list counts.
        /// </summary>
        public bool IsCommandConflict(string strCurrentCommandName, string strNewCommandName)
        {
            bool isConflict = false;

            CommandConfig curCommandConfig = null;
            if (!mapCmdName2Plugin.Keys.Contains(strCurrentCommandName))
            {
                // A current name that is not in the map counts as a conflict.
                return true;
            }
            Plugin currentPlugin = mapCmdName2Plugin[strCurrentCommandName];
            if (currentPlugin != null)
            {
                curCommandConfig = currentPlugin.GetCommandConfig(strCurrentCommandName);
            }

            CommandConfig newCommandConfig = null;
            // strNewCommandName must be in the map, or the indexer throws KeyNotFoundException;
            // the ExecuteCmd overloads check this first.
            Plugin newPlugin = mapCmdName2Plugin[strNewCommandName];
            if (newPlugin != null)
            {
                newCommandConfig = newPlugin.GetCommandConfig(strNewCommandName);
            }

            // If either config is missing, the result is false.
            if (curCommandConfig != null && newCommandConfig != null)
            {
                // 当前命令是否与新命令互斥，即新命令启动以后，当前正在执行的命令自动停止
                if (newCommandConfig.StopOther)  
                {
                    // With StopOther set, a current command whose DoOther is false conflicts with
                    // every new command.
                    if (curCommandConfig.DoOther == false)
                    {
                        isConflict = true; // 与当前命令互斥，则不可以正常启用新命令
                    }
                    else if (curCommandConfig.WhiteList.Count > 0 && !curCommandConfig.WhiteList.Contains(strNewCommandName)) //白名单中不包含该命令
                    {
                        // A non-empty white list admits only the names it contains; an empty one
                        // admits all.
                        isConflict = true;
                    }
                    else if (curCommandConfig.BlackList.Count > 0 && curCommandConfig.BlackList.Contains(strNewCommandName)) //黑名单中包含该命令
                    {
                        isConflict = true;
                    }
                }
                else // 当前命令是否允许新命令启动
                {
                    // Without StopOther, a name on the current command's black list still
                    // conflicts.
                    if (curCommandConfig.BlackList.Count > 0 && curCommandConfig.BlackList.Contains(strNewCommandName)) //黑名单中包含该命令
                    {
                        isConflict = true;
                    }
                }
            }

            return isConflict;
        }

        //停止执行插件命令
        public bool StopCommand(string strCommandName)
        {
            // Closes the running command and reports whether it matched strCommandName. The match
            // needs the same class and, if the config lists parameters, int and double values
            // equal to the running command's properties. A running command of another class is
            // closed too, but the result is false. strCommandName must be in the map or the
            // indexer throws KeyNotFoundException.
            bool result = false;

            Plugin plugin = mapCmdName2Plugin[strCommandName];
            if (plugin != null && sCommandManager != null)
            {
                CommandConfig config = plugin.GetCommandConfig(strCommandName);
                if (config == null)
                {
                    return result;
                }

                System.Reflection.Assembly assembly = plugin.GetAssembly();
                if (assembly == null)
                {
                    return result;
                }

                SCommand curCommand = sCommandManager.GetCurCommand();
                if (curCommand != null)
                {
                    System.Type type = assembly.GetType(config.FullClassName);
                    System.Type typeCurCmd = curCommand.GetType();

                    // 着色处命令，如果着色行和选择着色行不一致，重新着色，如果一致，保持不变，互斥（StopOther = true）
                    if (type == typeCurCmd)
                    {
                        if (config.ParaList.Count > 0)
                        {
                            // Set to true on the first mismatch, so false after the loop means
                            // every compared value matched.
                            bool bSameStyleCmd = false;
                            for (int i = 0; i < config.ParaList.Count; i++)
                            {
                                // Parameters with no property of that name on the running command
                                // are skipped and count as matching.
                                PropertyInfo propertyInfo = typeCurCmd.GetProperty(config.ParaList[i].Name);
                                if (propertyInfo == null)
                                {
                                    continue;
                                }
                                CommandParameterConfig curParam = config.ParaList[i];
                                if (curParam.Type == "int")
                                {
                                    int inputValue = int.Parse(curParam.Value);
                                    // Reads the live property value by reflection; Convert.ToInt32
                                    // throws if it cannot convert the value.
                                    int curValue = Convert.ToInt32(propertyInfo.GetValue(curCommand, null));
                                    if (inputValue != curValue)
                                    {
                                        bSameStyleCmd = true;
                                        break;
                                    }
                                }
                                if (curParam.Type == "double")
                                {
                                    double inputValue = double.Parse(curParam.Value);
                                    double curValue = Convert.ToDouble(propertyInfo.GetValue(curCommand, null));
                                    if (inputValue != curValue)
                                    {
                                        bSameStyleCmd = true;
                                        break;
                                    }
                                }
                            }
                            // Everything matched: the command is closed and the result is true.
                            if (!bSameStyleCmd) //着色行相等
                            {
                                curCommand.Close();
                                return true;
                            }
                        }
                        else
                        {
                            // A config with no parameters matches on class alone.
                            curCommand.Close();
                            return true;
                        }
                    }
                    else
                    {
                        // A different class is closed, yet the method goes on to return false.
                        curCommand.Close();
                    }
                }
            }

            // False also when the class matched but a parameter differed; in that case the running
            // command stays open.
            return result;
        }

        // 创建命令
        private SCommand CreateCmd(System.Reflection.Assembly assembly, CommandConfig commandConfig)
        {
            // Resolves the configured class and registers it with the manager under its full name
            // on every call. The manager then builds the instance, which gets the config's name
            // and undo flag and is added to the manager before ExecuteCmd fills it.
            System.Type type = assembly.GetType(commandConfig.FullClassName);
            sCommandManager.RegisterCommand(commandConfig.FullClassName, type);
            SCommand cmd = sCommandManager.CreateCommand(commandConfig.FullClassName);
            cmd.SetName(commandConfig.Name);
            // An UnDo value that is empty or not true/false throws FormatException here.
            cmd.IsEnableUndo = bool.Parse(commandConfig.Undo);
            sCommandManager.AddCommand(cmd);

            return cmd;
        }

        /// <summary>
        /// Sets each configured parameter on the property of the same name, parsing Value by Type.
        /// For example, Type "int" with Value "5" stores 5. Parameters whose names match no
        /// property, and types other than int, double and bool, are skipped.
        /// </summary>
        private void SetCmdParameters(SCommand sCommand, CommandConfig commandConfig)
        {
            if (sCommand == null || commandConfig == null || commandConfig.ParaList == null)
            {
                return;
            }

            System.Type type = sCommand.GetType();
            for (int i = 0; i < commandConfig.ParaList.Count; i++)
            {
                PropertyInfo propertyInfo = type.GetProperty(commandConfig.ParaList[i].Name);
                if (propertyInfo == null)
                {
                    continue;
                }
                CommandParameterConfig paramConfig = commandConfig.ParaList[i];
                if (paramConfig.Type == "int")
                {
                    // A Value that does not parse as the stated Type throws FormatException, and
                    // ExecuteCmd does not catch it.
                    int value = int.Parse(paramConfig.Value);
                    propertyInfo.SetValue(sCommand, value, null);
                }
                if (paramConfig.Type == "double")
                {
                    double value = double.Parse(paramConfig.Value);
                    propertyInfo.SetValue(sCommand, value, null);
                }
                if (paramConfig.Type == "bool")
                {
                    bool value = bool.Parse(paramConfig.Value);
                    propertyInfo.SetValue(sCommand, value, null);
                }
            }
        }

        /// <summary>
        /// Sets caller-supplied values on same-named properties without conversion.
        /// PropertyInfo.SetValue throws ArgumentException when the value's type cannot be assigned
        /// to the property.
        /// </summary>
        private void SetCmdParameters(SCommand sCommand, Dictionary<string, Object> externParameters)
        {
            if (sCommand == null || externParameters == null || externParameters.Count <= 0)
            {
                return;
            }

            System.Type type = sCommand.GetType();
            foreach (KeyValuePair<string, object> kvp in externParameters)
            {
                PropertyInfo propertyInfo = type.GetProperty((kvp.Key));
                if (propertyInfo == null)
                {
                    continue;
                }
                propertyInfo.SetValue(sCommand, kvp.Value, null);
            }
        }

        /// <summary>
        /// Fills each existing key of the caller's dictionary with the value of the command's
        /// property of that name. Keys with no matching property keep their old value, and no keys
        /// are added.
        /// </summary>
        private void GetCmdOutParameters(SCommand sCommand, ref Dictionary<string, Object> externParameters)
        {
            if (sCommand == null || externParameters == null || externParameters.Count <= 0)
            {
                return;
            }

            System.Type type = sCommand.GetType();
            for (int i = 0; i < externParameters.Count; i++)
            {
                PropertyInfo propertyInfo = type.GetProperty(externParameters.ElementAt(i).Key);
                if (propertyInfo == null)
                {
                    continue;
                }
                // Assigning to an existing key only replaces its value, so the dictionary's keys
                // and their order stay as they were during the loop.
                externParameters[externParameters.ElementAt(i).Key] = propertyInfo.GetValue(sCommand, null);
            }
        }

        /// <summary>
        /// Subscribes the command to the toolbar handler of every non-null plugin in Plugins, not
        /// just the plugin that owns the command.
        /// </summary>
        public void RegisterSCommandEventHandler(SCommand sCommand)
        {
            Plugin currentPlugin = null;
            for (int iPlugin = 0; iPlugin < Plugins.Count; iPlugin++)
            {
                currentPlugin = Plugins[iPlugin];
                if (currentPlugin != null)
                {
                    RegisterSCommandEventHandler(sCommand, currentPlugin);
                }
            }
        }

        /// <summary>
        /// Nothing is subscribed when the plugin is null or has no toolbar.
        /// </summary>
        public void RegisterSCommandEventHandler(SCommand sCommand, Plugin plugin)
        {
            if (plugin == null)
            {
                return;
            }

            PluginToolBar toolBar = plugin.GetToolBar();
            if (toolBar != null)
            {
                sCommand.AddEventHandler(toolBar.SCommandEventHandler);
            }
        }

        public void RegisterListenerEventHandle(SCommand sCommand)
        {
        }

        //关闭当前正在执行的命令 -2012-09-23
        public void CloseCurrentCommand()
        {
            if (sCommandManager == null)
            {
                return;
            }
            SCommand curCommand = sCommandManager.GetCurCommand();
            if (curCommand != null)
            {
                // A blocking current command is left running here too, as in ComplicateCommand.
                if (curCommand.IsBlock) //当前命令不允许其他命令执行（只有OpenFile命令有）
                {
                    return;
                }
                curCommand.Close(); //关闭当前命令
            }
        }

        //允许命令并行执行 2012-07-26
        public bool EnableDoOther(string strCommandName, bool bEnable)
        {
            // Sets DoOther on a command's config and returns its previous value, so callers can
            // restore it later. For an unknown name, a missing config or a null manager, it
            // returns false and changes nothing. The new value takes effect on the next conflict
            // check.
            bool bOldValue = false;

            if (!mapCmdName2Plugin.ContainsKey(strCommandName))
            {
                return bOldValue;
            }

            Plugin plugin = mapCmdName2Plugin[strCommandName];
            if (plugin != null && sCommandManager != null)
            {
                CommandConfig config = plugin.GetCommandConfig(strCommandName);
                if (config == null)
                {
                    return bOldValue;
                }

                bOldValue = config.DoOther;
                config.DoOther = bEnable;
            }

            return bOldValue;
        }


        // 命令白名单 -2012-09-19  现在支持多个白名单
        // 挤出线时，选点保持开启状态 2012-09-24
        public int AddWhiteList(string strCommandName, ref List<string> whiteCommandList)
        {
            // Adds names to a command's white list and edits the caller's list so that it keeps
            // only the names actually added. With a white list of {A} and an input of [A, B, B],
            // the config ends with {A, B} and the input becomes [B]. Passing that list to
            // RemoveWhiteList later undoes exactly this call.
            if (!mapCmdName2Plugin.ContainsKey(strCommandName))
            {
                return -1;
            }

            Plugin plugin = mapCmdName2Plugin[strCommandName];
            if (plugin != null && sCommandManager != null)
            {
                CommandConfig config = plugin.GetCommandConfig(strCommandName);
                if (config == null)
                {
                    return -1;
                }

                for (int i = 0; i < whiteCommandList.Count; i++)
                {
                    if (config.WhiteList.Contains(whiteCommandList[i]))
                    {
                        whiteCommandList.RemoveAt(i);
                        // Stepping back after RemoveAt makes the next pass look at the item that
                        // moved into this slot.
                        i--;
                        continue;
                    }
                    config.WhiteList.Add(whiteCommandList[i]);
                }                
            }

            // Also 0 when the plugin or manager is null, even though nothing was added then.
            return 0;
        }

        /// <summary>
        /// Removes each listed name from the command's white list. List.Remove drops only the first
        /// occurrence, and names that are not present are ignored.
        /// </summary>
        public int RemoveWhiteList(string strCommandName, List<string> whiteCommandList)
        {
            if (!mapCmdName2Plugin.ContainsKey(strCommandName))
            {
                return -1;
            }

            Plugin plugin = mapCmdName2Plugin[strCommandName];
            if (plugin != null && sCommandManager != null)
            {
                CommandConfig config = plugin.GetCommandConfig(strCommandName);
                if (config == null)
                {
                    return -1;
                }

                for (int i = 0; i < whiteCommandList.Count; i++)
                {
                    config.WhiteList.Remove(whiteCommandList[i]);
                }
            }

            return 0;
        }
        #endregion


    }
}
