using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ElviLio.Base.Extern;
using ElviLio.Base.Loader;
using ElviLio.Base.Native;
using M3DCLI;
using Newtonsoft.Json.Linq;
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
            // a file that is not a package neither takes nor gives the entry
            File.WriteAllText(package, "not a zip");
            Assert.False(SVLXEntry.Write(package, "light", "{}"));
            Assert.Null(SVLXEntry.Read(package, "light"));
        }
    
        [Fact]
        public void MaterialCategoriesAreAddedUpdatedRemovedAndReloaded()
        {
            // the file shipped beside the program holds no category in its plainest form
            SMaterialCategroyManager shipped = new SMaterialCategroyManager(null);
            // (the test host's base folder has no trailing separator, so the path is joined here)
            shipped.Path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "materialTemplate", "materialCategroy.material");
            Assert.True(shipped.Load());
            Assert.Empty(shipped.TemplateMaterials);

            SMaterialCategroyManager manager = new SMaterialCategroyManager(null);
            manager.Path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".material");
            SMaterialCategroyData metal = new SMaterialCategroyData { Name = "metal", DisplayName = "Metal" };
            metal.CategroyList.Add("steel");
            metal.DetailList.Add(new SMaterialCategroyDeatilData { DetailName = "rough", DisplayDetailName = "Rough" });
            metal.DetailList.Add(new SMaterialCategroyDeatilData { DetailName = "polished", DisplayDetailName = "Polished" });
            manager.AddMaterialCategroyData(metal);
            manager.AddMaterialCategroyData(new SMaterialCategroyData { Name = "wood", DisplayName = "Wood" });

            SMaterialCategroyData update = new SMaterialCategroyData { Name = "metal", DisplayName = "ignored" };
            update.DetailList.Add(new SMaterialCategroyDeatilData { DetailName = "rough", DetailCategroyList = { "iron" } });
            update.DetailList.Add(new SMaterialCategroyDeatilData { DetailName = "polished", DetailCategroyList = { "chrome" } });
            manager.UpdateMaterialCategroyData(update);
            // an update lacking a stored sub-category leaves that one's list as it was
            SMaterialCategroyData polishedOnly = new SMaterialCategroyData { Name = "metal" };
            polishedOnly.DetailList.Add(new SMaterialCategroyDeatilData { DetailName = "polished", DetailCategroyList = { "gold" } });
            manager.UpdateMaterialCategroyData(polishedOnly);
            manager.RemoveCatogryDetailData("metal", "polished");
            manager.RemoveCatogryData("wood");
            Assert.True(manager.Write());

            SMaterialCategroyManager reloaded = new SMaterialCategroyManager(null) { Path = manager.Path };
            Assert.True(reloaded.Load());
            SMaterialCategroyData loaded = Assert.Single(reloaded.TemplateMaterials.Values);
            Assert.Equal("Metal", loaded.DisplayName);
            Assert.Equal(new[] { "steel" }, loaded.CategroyList);
            SMaterialCategroyDeatilData detail = Assert.Single(loaded.DetailList);
            Assert.Equal(new[] { "iron" }, detail.DetailCategroyList);

            // a file that is not the category JSON, or without its list, loads nothing
            File.WriteAllText(manager.Path, "{ not json");
            Assert.False(reloaded.Load());
            File.WriteAllText(manager.Path, "{}");
            Assert.False(reloaded.Load());
            Assert.Empty(reloaded.TemplateMaterials);
        }

        [Fact]
        public void MeasureTextHoldsTypeValueLinesPointsAndAttributes()
        {
            Viewer viewer = new Viewer();
            SPath flat = new SPath(), rising = new SPath();
            flat.AddPoint(new SyriNex.Vector3(0, 0, 0), null);
            flat.AddPoint(new SyriNex.Vector3(1, 0, 0), null);
            rising.AddPoint(new SyriNex.Vector3(0, 0, 0), null);
            rising.AddPoint(new SyriNex.Vector3(1, 1, 0), null);
            SMeasureAngle angle = new SMeasureAngle();
            angle.SetView(viewer);
            angle.SetMeasureType(SMeasure.MEASURE_TYPE_LINE_LINE_ANGLE);
            angle.SetFirstShape((uint)flat.GetID());
            angle.SetSecondShape((uint)rising.GetID());
            Assert.True(angle.CreateTempMeasure());
            angle.SetCreateID(9);
            angle.SetAuthor("ann");

            MeasureWriter writer = new MeasureWriter(null, "m.svlx");
            JObject measure = (JObject)Assert.Single(JObject.Parse(writer.GetMeasureText(new List<SMeasure> { angle }))["measures"]);
            Assert.Equal(9, (int)measure["createID"]);
            Assert.Equal(SMeasure.MEASURE_TYPE_LINE_LINE_ANGLE, (int)measure["type"]);
            Assert.StartsWith("45.00", (string)measure["text"]);
            Assert.Equal(3, ((JArray)measure["position"]).Count);
            Assert.Equal(angle.GetLines().Count, ((JArray)measure["lines"]).Count);
            Assert.Equal(new[] { 1f, 1f, 0f }, ((JArray)measure["lines"][1]["endPoint"]).Select(v => (float)v));
            Assert.Equal(angle.GetGUID(), (string)measure["attributes"]["guid"]);
            Assert.Equal("ann", (string)measure["attributes"]["author"]);
            Assert.Empty((JArray)JObject.Parse(writer.GetMeasureText(new List<SMeasure>()))["measures"]);
        }
    }
}
