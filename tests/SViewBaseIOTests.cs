using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ElviLio.Base.Loader;
using Ionic.Zip;
using Xunit;

namespace ElviLio.Tests
{
    /// <summary>
    /// The saving side of SViewBase that Mono can load: the package entries under the .svlx
    /// writers. The writers themselves hold an SViewControl (WPF) and are followed through the code.
    /// </summary>
    public class SViewBaseIOTests
    {
        /// <summary>A fresh folder holding a package "m.svlx" with a model entry and an old light entry.</summary>
        private static string NewPackage()
        {
            string dir = Path.Combine(Path.GetTempPath(), "sviewbase" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string package = Path.Combine(dir, "m.svlx");
            using (var zip = new ZipFile())
            {
                zip.AddEntry("m.bom", "model");
                zip.AddEntry("old.light", "{}");
                zip.Save(package);
            }
            return package;
        }

        private static List<string> Entries(string package)
        {
            using (var zip = ZipFile.Read(package))
                return zip.Entries.Select(e => e.FileName).OrderBy(n => n).ToList();
        }

        [Fact]
        public void PackageEntriesAreAddedReplacedByExtensionAndReadBack()
        {
            string package = NewPackage();

            Assert.True(SVLXEntry.Write(package, "light", "{\"lights\":[]}"));
            Assert.True(SVLXEntry.Write(package, "scene", "<Scene />"));
            // every entry of that extension is replaced by the one new entry, and the loose file is gone
            Assert.Equal(new[] { "m.bom", "m.light", "m.scene" }, Entries(package));
            Assert.False(File.Exists(Path.ChangeExtension(package, "light")));
            Assert.Equal("{\"lights\":[]}", SVLXEntry.Read(package, "light"));
            Assert.Equal("model", SVLXEntry.Read(package, "bom"));

            // a package without the entry, or no package at all, gives nothing
            Assert.Null(SVLXEntry.Read(package, "measure"));
            Assert.Null(SVLXEntry.Read(package + ".missing", "light"));
            // a file that is not a package can't take the entry
            File.WriteAllText(package, "not a zip");
            Assert.False(SVLXEntry.Write(package, "light", "{}"));
        }
    }
}
