using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ElviLio.Base.Loader
{
    /// <summary>
    /// Reads and writes one text entry of an .svlx package, found by its extension, the way the
    /// .group, .measure and .attribute writers do: the text goes to "&lt;package&gt;.&lt;ext&gt;" beside
    /// the package, replaces every entry with that extension at the package root, and the loose
    /// file is deleted again.
    /// </summary>
    public static class SVLXEntry
    {
        /// <summary>
        /// Returns the text of the first entry with this extension, or null when the package or
        /// the entry is missing, or the file is no package (an opened .stl, say).
        /// </summary>
        public static string Read(string svlxFile, string fileExt)
        {
            if (string.IsNullOrEmpty(svlxFile) || !File.Exists(svlxFile))
            {
                return null;
            }
            try
            {
                using (ZipFile zip = new ZipFile(svlxFile, Encoding.UTF8))
                {
                    foreach (ZipEntry entry in zip.Entries)
                    {
                        if (GetExt(entry.FileName) == fileExt)
                        {
                            MemoryStream ms = new MemoryStream();
                            entry.Extract(ms);
                            ms.Seek(0, SeekOrigin.Begin);
                            return new StreamReader(ms).ReadToEnd();
                        }
                    }
                }
            }
            catch (ZipException)
            {
            }
            return null;
        }

        /// <summary>
        /// Puts the text into the package as its single entry with this extension. Returns false
        /// when the package can't be updated.
        /// </summary>
        public static bool Write(string svlxFile, string fileExt, string text)
        {
            bool result = false;
            string entryFile = svlxFile.Substring(0, svlxFile.LastIndexOf('.')) + "." + fileExt;
            File.WriteAllText(entryFile, text);
            try
            {
                using (ZipFile zipFile = new ZipFile(svlxFile, Encoding.UTF8))
                {
                    List<ZipEntry> removed = new List<ZipEntry>();
                    foreach (ZipEntry zipEntry in zipFile.Entries)
                    {
                        if (GetExt(zipEntry.FileName) == fileExt)
                        {
                            removed.Add(zipEntry);
                        }
                    }
                    foreach (ZipEntry zipEntry in removed)
                    {
                        zipFile.RemoveEntry(zipEntry);
                    }
                    zipFile.AddFile(entryFile, "./");
                    zipFile.Save();
                    result = true;
                }
            }
            catch (Exception)
            {
            }
            File.Delete(entryFile);
            return result;
        }

        private static string GetExt(string fileName)
        {
            return fileName.Substring(fileName.LastIndexOf('.') + 1);
        }
    }
}
