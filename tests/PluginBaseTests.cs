/*
 * Tests PluginManager against the Config XML copied beside the test binaries and against small XML
 * files written to the temp folder. The XML covers command lookup and execution codes, menu trees
 * filtered by version level, and conflict rules between running and requested commands. Recent
 * documents are saved to a file in the user's Documents folder; the test restores that file in a
 * finally block. A reflection-only loader then checks that every class the registry names derives
 * from ElviLio.Base.SCommand in its own DLL.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using ElviLio.Base;
using ElviLio.PluginBase;
using Xunit;

namespace ElviLio.Tests
{
    public class PluginBaseTests
    {
        private static string Shipped(string name)
        {
            // Shipped configuration lives in a Config folder under the test's base directory.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", name);
        }

        private static string TempXml(string xml)
        {
            string path = Path.Combine(Path.GetTempPath(), "pluginbase" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(path, xml);
            return path;
        }

        private static List<string> Names(IEnumerable<LocalControl> controls)
        {
            // The names keep the list's order, so every Equal on them also checks the order.
            return controls.Select(c => c.name).ToList();
        }

        [Fact]
        public void CommandRegistryIsReadThroughThePluginManager()
        {
            var manager = new PluginManager();
            // A missing file makes loading return false instead of throwing.
            Assert.False(manager.loadCommandConfig(Shipped("Missing.xml")));
            Assert.True(manager.loadCommandConfig(Shipped("Command.xml")));

            // A registered name is found (no command manager yet: nothing runs, 0); any other gives -1.
            foreach (string name in new[] { "CloseFile", "MutexCommand", "ApplicationShutDown", "OpenUserHybirdWeb", "SOpenCloudCommand" })
            {
                Assert.Equal(0, manager.ExecuteCmd(name));
            }
            Assert.Equal(-1, manager.ExecuteCmd("NoSuchCommand"));
            // The overload that takes parameters also answers -1 for an unknown name.
            Assert.Equal(-1, manager.ExecuteCmd("NoSuchCommand", new Dictionary<string, object>()));

            PluginBase.Plugin frame = manager.GetPlugin("SViewFrame");
            Assert.Equal("SViewFrame.dll", frame.AssebmlyName);
            CommandConfig clear = frame.GetCommandConfig("ClearMeasure");
            Assert.Equal("ElviLio.Frame.Command.ClearCommand", clear.FullClassName);
            Assert.Equal("ClearType", clear.ParaList.Single().Name);
            // Parameter values are kept as strings, so the number is compared as "3".
            Assert.Equal("3", clear.ParaList.Single().Value);
            Assert.False(frame.GetCommandConfig("Clip").DoOther);
        }

        [Fact]
        public void ShippedMenuShowsWhatThePermissionLevelAllows()
        {
            var lite = new PluginManager();
            lite.LoadMenuConfig(Shipped("Menu.xml"), VersionType.SVIEWLITE);
            var engineer = new PluginManager();
            // The same menu file, loaded at a different version level, yields a different tree.
            engineer.LoadMenuConfig(Shipped("Menu.xml"), VersionType.SVIEWENGINEER);

            Assert.Equal(new[] { "CommonTab", "MeetingDetailsWindowOperation" }, Names(lite.controlList));
            Assert.Equal(new[] { "ViewGroup", "DisplayGroup", "CloudGroup", "ShowHideGroup" }, Names(lite.controlList[0].subControlList));
            // The ribbon's close and meeting handlers use these without a check.
            Assert.Equal(new[] { "OpenUserHybirdWeb", "SOpenCloudCommand", "Conference" }, Names(lite.controlList[0].subControlList[2].subControlList));
            // The engineer level adds MeasureGroup and AnnotationGroup between DisplayGroup and
            // CloudGroup.
            Assert.Equal(new[] { "ViewGroup", "DisplayGroup", "MeasureGroup", "AnnotationGroup", "CloudGroup", "ShowHideGroup" }, Names(engineer.controlList[0].subControlList));
            Assert.Equal(new[] { "Undo", "Redo" }, Names(lite.qucikAccessControlList[0].subControlList));

            // Every command the tabs and the application menu offer is registered.
            var registry = new PluginManager();
            registry.loadCommandConfig(Shipped("Command.xml"));
            var commands = new List<string>();
            // The delegate is declared null first so the lambda can call itself; it walks
            // depth-first and collects each control's Command, including those of tabs and groups.
            Action<LocalControl> walk = null;
            walk = c => { commands.Add(c.Command); c.subControlList.ForEach(walk); };
            engineer.controlList.ForEach(walk);
            commands.AddRange(engineer.applicationList[0].ChildMenuItem.Select(a => a.Command));
            // Empty commands belong to containers and are skipped; any other command that gives a
            // nonzero code, such as -1, is unregistered.
            Assert.Empty(commands.Where(c => c != "" && registry.ExecuteCmd(c) != 0));
            // The application menu's items that LayoutManager and ToolBar enable by name each run one.
            Dictionary<string, string> items = engineer.applicationList[0].ChildMenuItem.Where(a => a.name != "").ToDictionary(a => a.name, a => a.Command);
            foreach (string name in new[] { "menu_Open", "menu_OpenAssembly", "menu_Sample", "menu_Save", "menu_SaveAs", "menu_ScreenShot", "menu_Close", "menu_Options" })
            {
                // The indexer throws when a name is missing, so this checks that each item is
                // present as well as bound to a command.
                Assert.NotEqual("", items[name]);
            }
        }

        [Fact]
        public void MenuPermissionRules()
        {
            // Traced below: at the lite level, AdminGroup stays because ForAll names no class, and
            // ForDesigner (2) is dropped; EmptyAdminGroup is dropped because its only child (1) is
            // hidden. At the designer level, both groups and all their buttons are kept.
            string menu = TempXml(@"<Root>
  <Control Type='RibbonTab' Name='Tab'>
    <Control Type='RibbonGroup' Name='AdminGroup' PermissionClass='3'>
      <Control Type='RibbonButton' Name='ForAll' />
      <Control Type='RibbonButton' Name='ForDesigner' PermissionClass='2' />
    </Control>
    <Control Type='RibbonGroup' Name='EmptyAdminGroup' PermissionClass='3'>
      <Control Type='RibbonButton' Name='ForEngineer' PermissionClass='1' Width='40' IsEnabled='true' />
    </Control>
  </Control>
</Root>");
            var lite = new PluginManager();
            lite.LoadMenuConfig(menu, VersionType.SVIEWLITE);
            var designer = new PluginManager();
            designer.LoadMenuConfig(menu, VersionType.SVIEWDESIGNER);

            // An item naming no class is shown at every level; a parent above the level is kept for a
            // visible child, and dropped when none is left.
            Assert.Equal(new[] { "AdminGroup" }, Names(lite.controlList[0].subControlList));
            Assert.Equal(new[] { "ForAll" }, Names(lite.controlList[0].subControlList[0].subControlList));
            Assert.Equal(new[] { "AdminGroup", "EmptyAdminGroup" }, Names(designer.controlList[0].subControlList));
            Assert.Equal(new[] { "ForAll", "ForDesigner" }, Names(designer.controlList[0].subControlList[0].subControlList));
            LocalControl engineer = designer.controlList[0].subControlList[1].subControlList.Single();
            Assert.Equal(40, engineer.width);
            // Width and IsEnabled come from the attributes; IsVisible and IsEnabledAfterOpen are
            // true even though the XML does not set them.
            Assert.True(engineer.IsEnabled && engineer.IsVisible && engineer.IsEnabledAfterOpen);
        }

        [Fact]
        public void CommandConflictRules()
        {
            // Panel sets neither list and DoOther false, and it leaves StopOther unset, so the
            // default applies. Tool keeps a white list, Guard keeps a black list, and About and
            // Measure differ only in StopOther.
            string registry = TempXml(@"<Root><Plugins><Plugin Id='1' Name='P' DLL='P.dll'><Commands>
  <Command Name='Panel' ClassName='P.Panel' UnDo='false' DoOther='false' />
  <Command Name='Tool' ClassName='P.Tool' UnDo='false' DoOther='true'><WhiteList><Command Name='Measure' /></WhiteList></Command>
  <Command Name='Guard' ClassName='P.Guard' UnDo='false' DoOther='true'><BlackList><Command Name='About' /></BlackList></Command>
  <Command Name='About' ClassName='P.About' UnDo='false' StopOther='false' DoOther='true' />
  <Command Name='Measure' ClassName='P.Measure' UnDo='false' StopOther='true' DoOther='true' />
</Commands></Plugin></Plugins></Root>");
            var manager = new PluginManager();
            manager.loadCommandConfig(registry);

            // A command that stops others conflicts with one that lets none beside it (StopOther
            // defaults to true); one that does not stop others runs beside it.
            Assert.True(manager.IsCommandConflict("Panel", "Measure"));
            // A command that lets none run beside it conflicts with itself too.
            Assert.True(manager.IsCommandConflict("Panel", "Panel"));
            Assert.False(manager.IsCommandConflict("Panel", "About"));
            // A white list lets only its names beside the running command.
            Assert.False(manager.IsCommandConflict("Tool", "Measure"));
            Assert.True(manager.IsCommandConflict("Tool", "Panel"));
            // A black list stops its names even when they do not stop others.
            Assert.True(manager.IsCommandConflict("Guard", "About"));
            // Measure stops others, yet Guard allows it, because Guard's black list names only
            // About and its DoOther is true.
            Assert.False(manager.IsCommandConflict("Guard", "Measure"));
            // A running command that is not registered conflicts with everything.
            Assert.True(manager.IsCommandConflict("Unknown", "About"));
        }

        [Fact]
        public void RecentDocumentsAreAddedCappedAndReloaded()
        {
            // This is the user's real store, so its content is saved first and put back, or the
            // file deleted, in the finally block.
            string store = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"TalraTo\SView\RecentDocument\RecentDocument.json");
            string saved = File.Exists(store) ? File.ReadAllText(store) : null;
            try
            {
                var operation = new DocumentOperation();
                RecentDocuments documents = null;
                for (int i = 0; i < 12; i++)
                {
                    var next = new RecentDocuments();
                    // Each add builds the new list from the previous one; the first call passes
                    // null, so it starts from an empty list.
                    operation.AddRecentDocument(documents, next, "model" + i + ".svlx");
                    documents = next;
                }
                // The newest comes first and the list keeps ten; reopening one moves it to the top.
                var reopened = new RecentDocuments();
                operation.AddRecentDocument(documents, reopened, "model5.svlx");
                List<string> labels = reopened.GalleryItemDataCollection.Select(d => d.Label).ToList();
                // After twelve adds the list holds model11 down to model2. Reopening model5 moves
                // it to the top, giving 5, 11, 10, 9, 8, 7, 6, 4, 3, 2.
                Assert.Equal(new[] { 5, 11, 10, 9, 8, 7, 6, 4, 3, 2 }.Select(i => "model" + i + ".svlx"), labels);
                operation.SetInsertedDocument("inserted.svlx");

                var reloaded = new RecentDocuments();
                var again = new DocumentOperation();
                var opened = new List<string>();
                again.SetOpenEvent(path => opened.Add(path));
                // A new DocumentOperation can only see the earlier entries and the inserted
                // document if they were written to the store.
                again.GetRecentDocument(reloaded);
                Assert.Equal(labels, reloaded.GalleryItemDataCollection.Select(d => d.Label));
                // Reloaded entries are numbered from 1, in list order.
                Assert.Equal(Enumerable.Range(1, 10), reloaded.GalleryItemDataCollection.Select(d => d.Index));
                Assert.Equal("inserted.svlx", again.GetInsertedDocument());

                // Picking an entry hands its path to the open handler.
                reloaded.GalleryItemDataCollection[1].Command.Execute("model11.svlx");
                Assert.Equal(new[] { "model11.svlx" }, opened);
            }
            finally
            {
                if (saved != null)
                {
                    File.WriteAllText(store, saved);
                }
                else
                {
                    File.Delete(store);
                }
            }
        }
        /// <summary>
        /// Whether the DLL holds the class and it derives from SViewBase's command base: read
        /// reflection-only, since Mono can't load classes that name WPF types.
        /// </summary>
        private static bool IsCommandClass(string dll, string className)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            // A reflection-only load does not resolve dependencies by itself. This handler loads
            // each one from the test folder when a file is found there, and otherwise by its full
            // name.
            ResolveEventHandler resolve = (sender, e) =>
            {
                string file = Path.Combine(folder, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.ReflectionOnlyLoadFrom(file) : Assembly.ReflectionOnlyLoad(e.Name);
            };
            AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += resolve;
            try
            {
                // An assembly that an earlier check already loaded into the reflection-only
                // context is reused rather than loaded again.
                Assembly assembly = AppDomain.CurrentDomain.ReflectionOnlyGetAssemblies().FirstOrDefault(a => a.GetName().Name + ".dll" == dll)
                    ?? Assembly.ReflectionOnlyLoadFrom(Path.Combine(folder, dll));
                // GetType with false returns null for a missing class, which ends the loop with
                // false. Types are compared by full name, because a reflection-only type is not
                // equal to the runtime SCommand type.
                for (Type type = assembly.GetType(className, false); type != null; type = type.BaseType)
                {
                    if (type.FullName == "ElviLio.Base.SCommand")
                    {
                        return true;
                    }
                }
                return false;
            }
            finally
            {
                // The handler is removed on every exit, so repeated calls do not stack up
                // handlers.
                AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve -= resolve;
            }
        }

        [Fact]
        public void EveryRegisteredCommandIsACommandClassOfItsDll()
        {
            var manager = new PluginManager();
            Assert.True(manager.loadCommandConfig(Shipped("Command.xml")));
            // The XML is read directly so that every command in the file is checked. White and
            // black list entries carry no ClassName, so the filter excludes them.
            foreach (XElement pluginNode in XDocument.Load(Shipped("Command.xml")).Descendants("Plugin"))
            {
                PluginBase.Plugin plugin = manager.GetPlugin((string)pluginNode.Attribute("Name"));
                foreach (XElement commandNode in pluginNode.Descendants("Command").Where(c => c.Attribute("ClassName") != null))
                {
                    CommandConfig config = plugin.GetCommandConfig((string)commandNode.Attribute("Name"));
                    // The failure message names the command and its class.
                    Assert.True(IsCommandClass(plugin.AssebmlyName, config.FullClassName), config.Name + " -> " + config.FullClassName);
                }
            }
        }
    }
}
