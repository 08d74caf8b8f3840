/*
 * Tests for the extension part: the Clipboard class, hot spot management, hot spots and
 * user-defined attributes saved into and read from .svlx zip packages, loading hot spots through
 * the Viewer, and undo of hot spot changes. Hot spot voice files live in a folder named after the
 * package with "_hotspotres" in place of ".svlx", and the tests check when that folder and its
 * files go away. Each test that needs a package gets a fresh one from NewPackage, so tests share
 * no files. The attribute store is one shared instance from GetUserDefinedAttributeManager, so the
 * attribute tests other than the properties one clear it first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ElviLio.SViewExtension;
using ElviLio.SViewExtension.HotSpot;
using ElviLio.SViewExtension.UserDefinedAttribute;
using Ionic.Zip;
using M3DCLI;
using UnDoCLI;
using Xunit;

namespace ElviLio.Tests
{
    public class SViewExtensionTests
    {
        /// <summary>A fresh folder holding a package "m.svlx" with one model entry.</summary>
        private static string NewPackage()
        {
            // The "N" Guid format gives 32 hex digits without dashes, so each call gets its own
            // folder.
            string dir = Path.Combine(Path.GetTempPath(), "sviewext" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string package = Path.Combine(dir, "m.svlx");
            using (var zip = new ZipFile())
            {
                zip.AddEntry("m.bom", "model");
                zip.Save(package);
            }
            return package;
        }

        /// <summary>
        /// Names come back in the archive's own order; callers needing a fixed order sort them.
        /// </summary>
        private static List<string> Entries(string package)
        {
            using (var zip = ZipFile.Read(package))
                return zip.Entries.Select(e => e.FileName).ToList();
        }

        [Fact]
        public void ClipboardCutPasteAndClear()
        {
            var clipboard = new Clipboard();
            var raised = new List<object>();
            clipboard.setDataEvent += o => raised.Add(o);
            var models = new object();

            clipboard.SetData("ModelsCut", models);
            Assert.Same(models, clipboard.GetData("ModelsCut"));
            // Format names are compared case-sensitively: "modelscut" does not find data stored
            // under "ModelsCut".
            Assert.Null(clipboard.GetData("modelscut"));
            // The event passes the stored data object itself.
            Assert.Equal(new[] { models }, raised);

            // Another format replaces the data without raising the event.
            clipboard.SetData("ModelsCopy", "m");
            Assert.Null(clipboard.GetData("ModelsCut"));
            Assert.Single(raised);

            clipboard.Clear();
            Assert.Null(clipboard.GetData("ModelsCopy"));
            // After Clear even the empty format name gives nothing.
            Assert.Null(clipboard.GetData(""));
        }

        [Fact]
        public void HotSpotAddFindDeleteAndResourceFolder()
        {
            string package = NewPackage();
            // Dropping the last five characters removes ".svlx", so ".../m.svlx" gives
            // ".../m_hotspotres".
            string res = package.Substring(0, package.Length - 5) + "_hotspotres";
            Directory.CreateDirectory(res);
            File.WriteAllText(Path.Combine(res, "a.wav"), "a");
            File.WriteAllText(Path.Combine(res, "b.wav"), "b");

            var manager = new SHotSpotManager(package);
            var deleted = new List<string>();
            manager.deleteEvent += name => deleted.Add(name);
            // Each spec is "name:voice file"; A and B share a.wav so deletion can be checked with
            // the file still in use.
            foreach (var spec in new[] { "A:a.wav", "B:a.wav", "C:b.wav" })
            {
                // Registered IDs come out as 1, 2 and 3 here, which the lookup of B by ID 2 relies
                // on.
                var hotSpot = new SHotSpot(manager.RegisterHotspotID(), spec.Split(':')[0], "", "", true, true, "", "");
                hotSpot.voiceFileName = spec.Split(':')[1];
                manager.AddHotspot(hotSpot);
            }
            Assert.Equal("B", manager.GetHotspot(2).name);
            // IDs are ulong, so the expected value must be 2UL for the boxed values to compare
            // equal.
            Assert.Equal(2UL, manager.GetHotspot("B").ID);
            Assert.Null(manager.GetHotspot("D"));

            // A voice file still used by another hot spot stays; the last user takes it along.
            manager.DeleteHotspot(manager.GetHotspot("B"));
            Assert.True(File.Exists(Path.Combine(res, "a.wav")));
            manager.DeleteHotspot(manager.GetHotspot("A"));
            Assert.False(File.Exists(Path.Combine(res, "a.wav")));
            Assert.True(File.Exists(Path.Combine(res, "b.wav")));
            // With only C (ID 3) left, the next ID handed out is 4.
            Assert.Equal(4UL, manager.RegisterHotspotID());

            // Deleting the last hot spot removes the resource folder.
            manager.DeleteHotspot(manager.GetHotspot("C"));
            Assert.False(Directory.Exists(res));
            // deleteEvent fires once per deletion with the hot spot's name, in deletion order.
            Assert.Equal(new[] { "B", "A", "C" }, deleted);
            // With no hot spot left, IDs start again at 1.
            Assert.Equal(1UL, manager.RegisterHotspotID());

            // Without a package name nothing is deleted.
            var unnamed = new SHotSpotManager(null);
            var kept = new SHotSpot(1, "K", "", "", true, true, "", "");
            unnamed.AddHotspot(kept);
            unnamed.DeleteHotspot(kept);
            Assert.Same(kept, unnamed.GetHotspot(1));

            // The folder is recreated so that ClearData's removal of it can be observed.
            Directory.CreateDirectory(res);
            manager.AddHotspot(kept);
            manager.ClearData(package);
            Assert.Empty(manager.GetAllHotSpotList());
            Assert.False(Directory.Exists(res));
        }

        [Fact]
        public void HotSpotsWrittenIntoPackageAndReadBack()
        {
            // Save-as: the hot spots of the open file "m.svlx" go into a new package "n.svlx",
            // their voice files taken from the open file's resource folder.
            string oldPackage = NewPackage();
            // The new package starts as a copy of the old one, so it already holds m.bom.
            string package = Path.Combine(Path.GetDirectoryName(oldPackage), "n.svlx");
            File.Copy(oldPackage, package);
            string oldRes = oldPackage.Substring(0, oldPackage.Length - 5) + "_hotspotres";
            Directory.CreateDirectory(oldRes);
            File.WriteAllText(Path.Combine(oldRes, "v.wav"), "voice");

            var manager = new SHotSpotManager(oldPackage);
            // The fourth, fifth, sixth and eighth arguments come back as describe, isEnable,
            // isVisible and endPos in the check below.
            var hotSpot = new SHotSpot(7, "Valve", "r", "open it", true, false, "0,0,0", "1,2,3");
            hotSpot.posX = 1.5f;
            hotSpot.posZ = -2f;
            hotSpot.cameraRotationW = 0.5f;
            hotSpot.cameraProjectionType = 1;
            hotSpot.AnimationStepID = 4;
            hotSpot.voiceFileName = "v.wav";
            hotSpot.SetLinkStr(new List<string> { "INS:12" });
            manager.AddHotspot(hotSpot);

            var writer = new SHotspotWriter(manager, package, oldPackage);
            // Writing a second time still succeeds and leaves one hot spot entry and one voice
            // entry, as the entry list shows.
            Assert.Equal(0, writer.WriteHotspotFile());
            Assert.Equal(0, writer.WriteHotspotFile());
            // Sorting by length gives a fixed order because the three names have lengths 5, 9 and
            // 16. The hot spot entry takes the new package's name, and the voice file is copied in
            // from the old package's resource folder.
            Assert.Equal(new[] { "m.bom", "n.hotspot", "hotspotres/v.wav" }, Entries(package).OrderBy(e => e.Length));
            // No loose .hotspot file is left beside the package.
            Assert.False(File.Exists(Path.ChangeExtension(package, ".hotspot")));

            var readManager = new SHotSpotManager(package);
            var reader = new SHotSpotReader(readManager, package);
            Assert.Equal(0, reader.ReadHotspotFile());
            SHotSpot read = readManager.GetHotspot("Valve");
            // The reader's list holds the same instance it added to the manager.
            Assert.Same(read, reader.hotSpotList.Single());
            // Comparing as object arrays checks all fields in one assertion; each literal must
            // have the field's exact type (7UL, float, int), since boxed values of different types
            // are never equal.
            Assert.Equal(new object[] { 7UL, "open it", true, false, "1,2,3", 1.5f, -2f, 0.5f, 1, 4, "v.wav", "INS:12" },
                new object[] { read.ID, read.describe, read.isEnable, read.isVisible, read.endPos, read.posX, read.posZ,
                    read.cameraRotationW, read.cameraProjectionType, read.AnimationStepID, read.voiceFileName, read.GetLinkStr().Single() });
            // Reading extracts the voice file into the folder beside the new package.
            Assert.Equal("voice", File.ReadAllText(Path.Combine(package.Substring(0, package.Length - 5) + "_hotspotres", "v.wav")));
        }

        [Fact]
        public void HotSpotsLoadedThroughTheEngineAndFoundByPart()
        {
            // As SViewFrame loads them: the engine hands over the package's .hotspot item.
            string package = NewPackage();
            var saved = new SHotSpotManager(package);
            var hotSpot = new SHotSpot(1, "Valve", "", "", true, true, "", "");
            hotSpot.SetLinkStr(new List<string> { "A:INS:1" });
            saved.AddHotspot(hotSpot);
            // Old and new package are the same here, so the voice folder is read from and written
            // beside one file.
            new SHotspotWriter(saved, package, package).WriteHotspotFile();

            var viewer = new Viewer();
            ViewerTests.Open(viewer, package);
            var manager = new SHotSpotManager(package);
            manager.SetViewer(viewer);
            // The handler parses the data handed over into this manager; the lookup right after
            // RequestHotSpot relies on the handler having run by then.
            manager.AddHotSpotLoadedEvent();
            manager.HotspotLoadedEvent += (data, loaded) => new SHotSpotReader(manager, "").CreateHotSpotFromJson(data);
            manager.RequestHotSpot("");
            SHotSpot found = manager.GetHotspot("Valve");
            Assert.NotNull(found);

            // The instance id of the link resolves to the part's path.
            string partPath = viewer.GetM3DPathByShape(viewer.GetTopModel());
            // The link "A:INS:1" ties the hot spot to the part at this path.
            Assert.Equal(new[] { found }, manager.GetHotSpotByPart(partPath));
            // A path one level deeper finds nothing, as does the empty path.
            Assert.Empty(manager.GetHotSpotByPart(partPath + "|9"));
            Assert.Empty(manager.GetHotSpotByPart(""));
        }

        [Fact]
        public void HotSpotJsonFormAndErrorPaths()
        {
            // An empty package name is enough for building and parsing JSON, which touch no file.
            var manager = new SHotSpotManager("");
            manager.AddHotspot(new SHotSpot(3, "A", "", "d", true, true, "", ""));
            manager.AddHotspot(new SHotSpot(4, "B", "", "", false, true, "", ""));
            string json = new SHotspotWriter(manager, "", "").GetHotSpotJson(manager.GetAllHotSpotList());

            var target = new SHotSpotManager("");
            var reader = new SHotSpotReader(target, "");
            reader.CreateHotSpotFromJson(json);
            // Parsing keeps the order the hot spots were written in.
            Assert.Equal(new[] { "A", "B" }, target.GetAllHotSpotList().Select(h => h.name));
            Assert.Equal(reader.hotSpotList, target.GetAllHotSpotList());
            // The fifth constructor argument, false, is read back as isEnable.
            Assert.False(target.GetHotspot(4).isEnable);

            // Bad JSON, an empty string and a package without a .hotspot entry add nothing.
            reader.CreateHotSpotFromJson("{ hotspots: [");
            reader.CreateHotSpotFromJson("");
            string package = NewPackage();
            // A package without a .hotspot entry still reads as success (0) but adds nothing.
            Assert.Equal(0, new SHotSpotReader(target, package).ReadHotspotFile());
            Assert.Equal(2, target.GetAllHotSpotList().Count);

            // A file that is not a zip package is reported.
            string notZip = Path.ChangeExtension(package, ".txt");
            File.WriteAllText(notZip, "text");
            // A file that is not a zip gives -1.
            Assert.Equal(-1, new SHotSpotReader(target, notZip).ReadHotspotFile());
        }

        [Fact]
        public void HotSpotUndoOfCreateDeleteAndEdit()
        {
            var manager = new SHotSpotManager(NewPackage());
            manager.AddHotspot(new SHotSpot(1, "Keep", "", "", true, true, "", ""));
            var undo = new CLIUnDoManager();
            // Each step is bracketed by BeginRecord and EndRecord(true); the recorder comes from
            // the undo manager that later undoes and redoes it.
            CLIUnDoRecorder recorder = undo.GetCLIUnDoRecorder();

            var hotSpot = new SHotSpot(2, "A", "", "d", true, true, "", "");
            recorder.BeginRecord("create");
            manager.AddHotspot(hotSpot);
            // CreateObject follows the add and names the manager as owner; Undo takes the hot spot
            // out and Redo puts back the same instance.
            recorder.CreateObject(hotSpot, manager);
            recorder.EndRecord(true);
            undo.Undo();
            Assert.Null(manager.GetHotspot("A"));
            undo.Redo();
            Assert.Same(hotSpot, manager.GetHotspot("A"));

            recorder.BeginRecord("edit");
            // EditObject comes before the changes, and Undo restores the values the hot spot had
            // at that call.
            recorder.EditObject(hotSpot);
            hotSpot.name = "B";
            hotSpot.describe = "e";
            recorder.EndRecord(true);
            undo.Undo();
            Assert.Equal(new[] { "A", "d" }, new[] { hotSpot.name, hotSpot.describe });
            undo.Redo();
            Assert.Equal(new[] { "B", "e" }, new[] { hotSpot.name, hotSpot.describe });

            // An edit that changes neither name nor describe records no step.
            int steps = undo.GetUndoCount();
            recorder.BeginRecord("no change");
            recorder.EditObject(hotSpot);
            hotSpot.posX = 3;
            recorder.EndRecord(true);
            Assert.Equal(steps, undo.GetUndoCount());

            recorder.BeginRecord("delete");
            // Delete is recorded before DeleteHotspot, the reverse of create; Undo brings back the
            // same instance.
            recorder.DeleteObject(hotSpot, manager);
            manager.DeleteHotspot(hotSpot);
            recorder.EndRecord(true);
            Assert.Null(manager.GetHotspot("B"));
            undo.Undo();
            Assert.Same(hotSpot, manager.GetHotspot("B"));
            undo.Redo();
            Assert.Null(manager.GetHotspot("B"));
        }

        [Fact]
        public void UserDefinedAttributesWrittenIntoPackageAndReadBack()
        {
            var attributes = SUserDefinedAttributeManager.GetUserDefinedAttributeManager();
            attributes.Clear();
            attributes.AddInstanceAttribute(5, "material", "steel");
            attributes.AddInstanceAttribute(5, "mass", "3");
            // A second value for the same name replaces the first: the store later reads "4".
            attributes.AddInstanceAttribute(5, "mass", "4");
            attributes.AddInstanceAttribute(9, "maker", "M");
            // Deleting instance 9's only attribute leaves it with none, so it reads back as null.
            attributes.DeleteInstanceAttribute(9, "maker");

            string package = NewPackage();
            var writer = new SUserDefinedAttributeWriter(package);
            Assert.Equal(0, writer.WriteFile());
            writer.WriteFile();
            // The attribute entry is named after the package and follows the model entry.
            Assert.Equal(new[] { "m.bom", "m.attribute" }, Entries(package));
            Assert.False(File.Exists(Path.ChangeExtension(package, ".attribute")));

            // a package that can't be updated is reported, not taken as written
            string broken = NewPackage();
            File.WriteAllText(broken, "not a zip");
            Assert.Equal(-1, new SUserDefinedAttributeWriter(broken).WriteFile());

            // Insert mode keeps the store and shifts the read ids by the engine's id offset.
            attributes.Clear();
            attributes.AddInstanceAttribute(1, "left", "over");
            // Insert mode (true) keeps instance 1's attribute and stores the read ones under their
            // IDs plus the engine's offset.
            new SUserDefinedAttributeReader(package, true).ReadFile();
            Assert.Equal("over", attributes.GetInstanceAttribute(1, "left"));
            Assert.Equal("steel", attributes.GetInstanceAttribute(5 + SIDCreator.GetSVLIDOffset(), "material"));

            // Without insert mode the store is replaced: instance 1 is gone and 5 is read under
            // its own ID.
            new SUserDefinedAttributeReader(package, false).ReadFile();
            Assert.Equal("steel", attributes.GetInstanceAttribute(5, "material"));
            Assert.Equal("4", attributes.GetInstanceAttribute(5, "mass"));
            Assert.Null(attributes.GetInstanceAttributes(9));
            Assert.Null(attributes.GetInstanceAttributes(1));
        }

        [Fact]
        public void PropertiesGiveTheIdTheUserAttributesAreStoredUnder()
        {
            // OcxHelper stores a model's attributes under GetInstanceId(); PropertyInfo looks them up
            // under the "ID" of the model's properties.
            var viewer = new Viewer();
            ViewerTests.Open(viewer, NewPackage());
            var part = (SModel)viewer.GetTopModel().GetChildren()[0];
            var attributes = SUserDefinedAttributeManager.GetUserDefinedAttributeManager();
            attributes.AddInstanceAttribute(part.GetInstanceId(), "owner", "works");
            // The properties text is split on ";;"; its first field reads "ID::" followed by the
            // number.
            string id = ViewNatives.GetProperties(viewer, part.GetID()).Split(new[] { ";;" }, StringSplitOptions.None)[0];
            Assert.StartsWith("ID::", id);
            // Substring(4) drops "ID::", and the number left is the ID the attribute was stored
            // under via GetInstanceId.
            Assert.Equal("works", attributes.GetInstanceAttributes(Convert.ToInt32(id.Substring(4)))["owner"].attributeValue);
        }

        [Fact]
        public void UserDefinedAttributesFromLooseFileAndJson()
        {
            var attributes = SUserDefinedAttributeManager.GetUserDefinedAttributeManager();
            attributes.Clear();
            string file = Path.ChangeExtension(NewPackage(), ".attribute");
            // Each instance object holds an "id" (here a string) and name/value pairs for its
            // attributes.
            File.WriteAllText(file, "{\"version\":\"2.0.0\",\"Instances\":[{\"id\":\"8\",\"color\":\"red\"}]}");
            new SUserDefinedAttributeReader(file, false).ReadFile2();
            Assert.Equal("red", attributes.GetInstanceAttribute(8, "color"));

            // The JSON the engine calls back with adds to the store.
            var reader = new SUserDefinedAttributeReader("", false);
            // A numeric id is taken too, and reading adds to the store rather than replacing it.
            reader.InitAttributeByJson("{\"Instances\":[{\"id\":9,\"size\":\"M4\"}]}");
            Assert.Equal("red", attributes.GetInstanceAttribute(8, "color"));
            Assert.Equal("M4", attributes.GetInstanceAttribute(9, "size"));

            // Bad JSON keeps what was added before the failure.
            reader.InitAttributeByJson("{\"Instances\":[{\"id\":10,\"a\":\"1\"},{\"id\":\"x\",\"b\":\"2\"}]}");
            // Truncated JSON changes nothing that was already stored.
            reader.InitAttributeByJson("{\"Instances\":[");
            Assert.Equal("1", attributes.GetInstanceAttribute(10, "a"));

            // A package without the entry, or a loose file of another type, clears the store.
            new SUserDefinedAttributeReader(NewPackage(), false).ReadFile();
            Assert.Empty(attributes.GetInstancesAttributes());
            attributes.AddInstanceAttribute(2, "k", "v");
            // A loose file with the .txt extension clears the store the same way.
            new SUserDefinedAttributeReader(Path.ChangeExtension(file, ".txt"), false).ReadFile2();
            Assert.Empty(attributes.GetInstancesAttributes());
        }
    }
}
