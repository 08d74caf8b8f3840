using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ElviLio.SViewExtension;
using ElviLio.SViewExtension.UserDefinedAttribute;
using Ionic.Zip;
using Xunit;

namespace ElviLio.Tests
{
    public class SViewExtensionTests
    {
        /// <summary>A fresh folder holding a package "m.svlx" with one model entry.</summary>
        private static string NewPackage()
        {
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
            Assert.Null(clipboard.GetData("modelscut"));
            Assert.Equal(new[] { models }, raised);

            // Another format replaces the data without raising the event.
            clipboard.SetData("ModelsCopy", "m");
            Assert.Null(clipboard.GetData("ModelsCut"));
            Assert.Single(raised);

            clipboard.Clear();
            Assert.Null(clipboard.GetData("ModelsCopy"));
            Assert.Null(clipboard.GetData(""));
        }

        [Fact]
        public void UserDefinedAttributesWrittenIntoPackageAndReadBack()
        {
            var attributes = SUserDefinedAttributeManager.GetUserDefinedAttributeManager();
            attributes.Clear();
            attributes.AddInstanceAttribute(5, "material", "steel");
            attributes.AddInstanceAttribute(5, "mass", "3");
            attributes.AddInstanceAttribute(5, "mass", "4");
            attributes.AddInstanceAttribute(9, "maker", "M");
            attributes.DeleteInstanceAttribute(9, "maker");

            string package = NewPackage();
            var writer = new SUserDefinedAttributeWriter(package);
            writer.WriteFile();
            writer.WriteFile();
            Assert.Equal(new[] { "m.bom", "m.attribute" }, Entries(package));
            Assert.False(File.Exists(Path.ChangeExtension(package, ".attribute")));

            // Insert mode keeps the store and shifts the read ids by the engine's id offset.
            attributes.Clear();
            attributes.AddInstanceAttribute(1, "left", "over");
            new SUserDefinedAttributeReader(package, true).ReadFile();
            Assert.Equal("over", attributes.GetInstanceAttribute(1, "left"));
            Assert.Equal("steel", attributes.GetInstanceAttribute(5 + M3DCLI.SIDCreator.GetSVLIDOffset(), "material"));

            new SUserDefinedAttributeReader(package, false).ReadFile();
            Assert.Equal("steel", attributes.GetInstanceAttribute(5, "material"));
            Assert.Equal("4", attributes.GetInstanceAttribute(5, "mass"));
            Assert.Null(attributes.GetInstanceAttributes(9));
            Assert.Null(attributes.GetInstanceAttributes(1));
        }

        [Fact]
        public void UserDefinedAttributesFromLooseFileAndJson()
        {
            var attributes = SUserDefinedAttributeManager.GetUserDefinedAttributeManager();
            attributes.Clear();
            string file = Path.ChangeExtension(NewPackage(), ".attribute");
            File.WriteAllText(file, "{\"version\":\"2.0.0\",\"Instances\":[{\"id\":\"8\",\"color\":\"red\"}]}");
            new SUserDefinedAttributeReader(file, false).ReadFile2();
            Assert.Equal("red", attributes.GetInstanceAttribute(8, "color"));

            // The JSON the engine calls back with adds to the store.
            var reader = new SUserDefinedAttributeReader("", false);
            reader.InitAttributeByJson("{\"Instances\":[{\"id\":9,\"size\":\"M4\"}]}");
            Assert.Equal("red", attributes.GetInstanceAttribute(8, "color"));
            Assert.Equal("M4", attributes.GetInstanceAttribute(9, "size"));

            // Bad JSON keeps what was added before the failure.
            reader.InitAttributeByJson("{\"Instances\":[{\"id\":10,\"a\":\"1\"},{\"id\":\"x\",\"b\":\"2\"}]}");
            reader.InitAttributeByJson("{\"Instances\":[");
            Assert.Equal("1", attributes.GetInstanceAttribute(10, "a"));
            Assert.Null(attributes.GetInstanceAttributes(11));

            // A package without the entry, or a loose file of another type, clears the store.
            new SUserDefinedAttributeReader(NewPackage(), false).ReadFile();
            Assert.Empty(attributes.GetInstancesAttributes());
            attributes.AddInstanceAttribute(2, "k", "v");
            new SUserDefinedAttributeReader(Path.ChangeExtension(file, ".txt"), false).ReadFile2();
            Assert.Empty(attributes.GetInstancesAttributes());
        }
    }
}
