using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace ElviLio.Tests
{
    public class ResourceTests
    {
        // The names an assembly's WPF resources hold, lower-cased as the build stores them (pages as .baml).
        private static HashSet<string> Resources(string assembly)
        {
            using (Stream stream = Assembly.Load(assembly).GetManifestResourceStream(assembly + ".g.resources"))
            using (var reader = new ResourceReader(stream))
            {
                return new HashSet<string>(reader.Cast<DictionaryEntry>().Select(e => (string)e.Key));
            }
        }

        // Each image or layout the code names by pack URI, and each ribbon image Menu.xml names, is a
        // resource of its assembly: BitmapImage and LoadComponent throw on a missing one.
        [Fact]
        public void EveryImageAndLayoutTheCodeNamesIsAResourceOfItsAssembly()
        {
            var named = new List<Tuple<string, string>>();
            foreach (string part in new[] { "ElviLio.Base", "ElviLio.Frame", "ElviLio.SViewUser", "ElviLio" })
            {
                foreach (string file in Directory.GetFiles(Path.Combine(SViewBaseCommandTests.RepoDir(), part, "src"), "*.*", SearchOption.AllDirectories)
                    .Where(f => (f.EndsWith(".cs") || f.EndsWith(".xaml")) && !f.Contains(Path.DirectorySeparatorChar + "obj" + Path.DirectorySeparatorChar)))
                {
                    foreach (Match m in Regex.Matches(File.ReadAllText(file), "/(\\w+);component/([\\w/.-]+\\.(?:png|ico|xaml))\"", RegexOptions.IgnoreCase))
                    {
                        named.Add(Tuple.Create(m.Groups[1].Value, m.Groups[2].Value.ToLowerInvariant().Replace(".xaml", ".baml")));
                    }
                }
            }
            string menu = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", "Menu.xml");
            foreach (XAttribute image in XDocument.Load(menu).Descendants().Attributes("SmallImage"))
            {
                named.Add(Tuple.Create("SViewFrame", "ribbonimages/" + image.Value.ToLowerInvariant()));
            }
            Assert.Contains(Tuple.Create("SViewFrame", "ribbonimages/soliddrawmode.png"), named);
            Assert.Empty(named.Where(n => !Resources(n.Item1).Contains(n.Item2)));
        }

        // A video tile's InitializeComponent reads these five through ComponentResourceManager(typeof(VideoControl)),
        // under the class's full name; the tile shows image 0 or 1 of each list.
        [Fact]
        public void VideoTileResourcesAreReadUnderItsClassName()
        {
            var resources = new ResourceManager("ElviLio.Frame.Conference.VideoControl", Assembly.Load("SViewFrame"));
            foreach (string image in new[] { "panel_Video.BackgroundImage", "toolStripButton_Cam.Image", "toolStripButton_Audio.Image" })
                Assert.IsType<System.Drawing.Bitmap>(resources.GetObject(image));
            foreach (string list in new[] { "imageList1.ImageStream", "imageList2.ImageStream" })
            {
                var images = new ImageList { ImageStream = (ImageListStreamer)resources.GetObject(list) };
                Assert.Equal(2, images.Images.Count);
                Assert.Equal(new System.Drawing.Size(16, 16), images.Images[1].Size);
            }
        }
    }
}
