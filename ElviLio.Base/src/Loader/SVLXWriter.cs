/*
 * Works with svlx packages, which are zip archives, for a view control. Saving goes through the
 * engine in SaveAllToSVLX, with the control's ReadFilePath as the source and the given path as the
 * destination, and SaveAs maps the engine's 0 result to true. Other members open the archive named
 * by ReadFilePath to find, read, add or remove entries by extension. SaveToByIncrease unpacks a
 * package into a temp folder and hands it to the engine's incremental save, named after the
 * package's .bom file. It then zips the folder to the destination, with UnZipFile and ZipFile
 * doing the unpack and repack.
 */
using Ionic.Zip;
using netoaster;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using ElviLio.Base.Utils;
using M3DCLI;

namespace ElviLio.Base.Loader
{
    /*This class is for all files save into SVLX file
     * So using this class can save all file into SVLX file & Zip it.
     * We call the NViewer to save the properties and features. 
   * In all, We use method (saveAllToSVLX) to save into SVLX file begin with 
   * C++ code in NViewer Engine 
     */
    public  class SVLXWriter
    {
        private String _destFileName;
        public  String _srcFileName;
        public String DestFileName
        {
            get { return _destFileName;}
            set { this._destFileName = value; }
        }
        public String SrcFileName
        {
            get { return _srcFileName; }
            set { this._srcFileName = value; }
        }
        public void UnZipFile(string unZipFileAddress, string unZipFileExistAssress,string pass = null)
        {
            using (var zipFile = new Ionic.Zip.ZipFile(unZipFileAddress, Encoding.UTF8))
            {
                if (pass != null)
                {
                    zipFile.Password = pass; 
                }                
                // The target folder is created if needed before any entry is extracted.
                if (Directory.Exists(unZipFileExistAssress) == false)
                {
                    Directory.CreateDirectory(unZipFileExistAssress);
                }
                foreach (ZipEntry entry in
                    zipFile)
                {
                    // Entries whose resolved path would fall outside the target folder, such as
                    // "../x.dat", are skipped instead of extracted.
                    if (!IsInsideDirectory(unZipFileExistAssress, entry.FileName))
                    {
                        continue;
                    }
                    entry.Extract(unZipFileExistAssress);
                }
            }
        }

        private static bool IsInsideDirectory(string baseDir, string entryName)
        {
            string basePath = Path.GetFullPath(baseDir);
            // The trailing separator keeps a sibling folder from matching by prefix: base
            // "C:\out\" is not a prefix of "C:\outside\a.txt", while "C:\out" would be.
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                basePath += Path.DirectorySeparatorChar;
            }
            string targetPath = Path.GetFullPath(Path.Combine(basePath, entryName));
            // Case-insensitive prefix test on fully resolved paths, so ".." segments in the entry
            // name are resolved before the comparison.
            return targetPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Packs the folder into a new archive at the destination path. Any failure is shown as a
        /// toast and then rethrown, so callers can detect a failed zip.
        /// </summary>
        public void ZipFile(string srcZipFileDir, string DestZipFileAssress, string pass = null)
        {
            try
            {
                using (var zipFile = new Ionic.Zip.ZipFile())
                {
                    zipFile.AddDirectory(srcZipFileDir);
                    DirectoryInfo dir_info = new DirectoryInfo(srcZipFileDir);
                    FileInfo[] files = dir_info.GetFiles();
                    DirectoryInfo[] childDirs = dir_info.GetDirectories();
                    // Top-level files are then placed at the archive root and each subfolder under
                    // its own name, replacing same-named entries added by AddDirectory.
                    foreach (FileInfo item in files)
                    {
                        zipFile.UpdateFile(item.FullName, "");
                    }
                    foreach (DirectoryInfo item in childDirs)
                    {
                        zipFile.UpdateDirectory(item.FullName, item.Name);
                    }                    
                    zipFile.Save(DestZipFileAssress);
                }
            }
            catch (Exception e)
            {
                UIHelper.ShowError(sViewControl, "Error", "ZipFile Error..." + e.Message.ToString(), ToasterPosition.ApplicationBottomRight, ToasterAnimation.SlideInFromRight, 10);
                throw;
            }     
        }

        private SViewControl sViewControl;
        public SVLXWriter(SViewControl sViewControl)
        {
            this.sViewControl = sViewControl;
        }
        private string GetDestFileNameWithoutSuffix(string destDir)
        {
            // A missing folder returns null.
            if(Directory.Exists(destDir))
            {
                DirectoryInfo dirInfo = new System.IO.DirectoryInfo(destDir);
                foreach (var file in dirInfo.GetFiles())
                {
                    // Lowercased, so "Pump.BOM" yields "pump"; the first .bom file in the listing
                    // wins, and subfolders are not searched.
                    string fileName = file.Name.ToLower();
                    if (fileName.EndsWith(".bom"))
                    {
                        return fileName.Substring(0, fileName.LastIndexOf(".bom"));
                    }
                }
            }          
            return null;
        }
        //根据NViewer 保存到SVLX
        public int SaveAllToSVLX(String destFile)
        {
            // -1 is returned when there is no control, or when destFile is null or does not end in
            // ".svlx" in any letter case.
            int result = -1;
            if (this.sViewControl == null)
            {
                return result;
            }
            if (destFile != null && destFile.ToLower().EndsWith(".svlx"))
            {
                // The engine reads from whatever ReadFilePath names at call time and writes to the
                // destination.
                string srcFile = sViewControl.ReadFilePath;
                result = sViewControl.GetNViewer().SaveAllToSVLX(srcFile, destFile);
            }
            return result;
        }

        public bool Save()
        {
            bool result = false;
            if (sViewControl == null)
            {
                return result;
            }

            // Save writes the engine's output back over the file named by ReadFilePath.
            string filePath = sViewControl.ReadFilePath;
            result = SaveAs(filePath);
            return result;
        }

        public bool SaveAs(String strFilePath)
        {
            bool result = false;
            // An empty path returns false without calling the engine.
            if (strFilePath.Count() <= 0)
            {
                  return result;
            }
            if (sViewControl == null)
            {
                return result;
            }
            /*save all to svlx */
            int saveResult = this.SaveAllToSVLX(strFilePath);
            // Only an engine result of 0 counts as success; -1 from SaveAllToSVLX, or any other
            // value, returns false.
            if (saveResult == 0)
            {
                result = true;
            }
            return result;
        }

        public bool FindFile(string extName)
        {
            bool result = false;
            // Searches the archive at ReadFilePath; extensions compare exactly, so "xml" does not
            // match "XML".
            using (var zipFile =new ZipFile(sViewControl.ReadFilePath, Encoding.UTF8 ))
            {
                var files = zipFile.Entries;
                foreach (ZipEntry file in files)
                {
                    string file_Text = file.FileName.Substring(file.FileName.LastIndexOf('.') + 1, file.FileName.Length - file.FileName.LastIndexOf('.') - 1);
                    if (file_Text == extName)
                    {
                        result = true;
                        break;
                    }
                }
            }            
            return result;
        }

        public string GetFileData(string extName)
        {
            string result = "";
            using (var zipFile = new ZipFile(sViewControl.ReadFilePath, Encoding.UTF8))
            {
                var files = zipFile.Entries;
                ZipEntry entry = null;
                foreach (ZipEntry file in files)
                {
                    string file_Text = file.FileName.Substring(file.FileName.LastIndexOf('.') + 1, file.FileName.Length - file.FileName.LastIndexOf('.') - 1);
                    // Only the first matching entry is read.
                    if (file_Text == extName)
                    {
                        entry = file;
                        break;
                    }
                }
                if (entry != null)
                {
                    MemoryStream ms = new MemoryStream();
                    entry.Extract(ms);
                    ms.Seek(0, System.IO.SeekOrigin.Begin);
                    // Read as text with StreamReader's default UTF-8 decoding; when no entry
                    // matches, the empty string is returned.
                    result = new StreamReader(ms).ReadToEnd();
                }
            }
            return result;
        }

        /// <summary>
        /// Replaces every entry with the same extension as the file, then adds the file at the
        /// package root. Returns true once the file has been added and the package saved.
        /// </summary>
        public bool AddFile(string strFilePath)
        {
            bool result = false;
            int dot_index = strFilePath.LastIndexOf('.');
            // For "C:\tmp\scene.xml" this gives "xml", so every .xml entry in the package is
            // replaced by this one file.
            string fileExt = strFilePath.Substring(dot_index + 1, strFilePath.Count() - dot_index - 1);

            using (var zipFile = new ZipFile(this.sViewControl.ReadFilePath, Encoding.UTF8))
            {
                // If the file is missing, the archive is neither changed nor saved, and false is
                // returned.
                if (File.Exists(strFilePath))
                {
                    RemoveFile(zipFile, fileExt);
                    zipFile.AddFile(strFilePath, "./");
                    zipFile.Save();
                    result = true;
                }
            }
            return result;
        }

        public bool RemoveFile(string strExt)
        {
            bool result = false;
            string srcFilePath = sViewControl.ReadFilePath;
            int dot_index = srcFilePath.LastIndexOf('.');
            string strFilePath = srcFilePath.Substring(0, dot_index + 1) + strExt;

            using (var zipFile = new ZipFile(this.sViewControl.ReadFilePath, Encoding.UTF8))
            {
                // Saved only when at least one entry matched; otherwise false is returned and the
                // archive is untouched.
                if (RemoveFile(zipFile, strExt))
                {
                    zipFile.Save();
                    result = true;
                }
            }
            return result;
        }
        private bool RemoveFile(ZipFile zipFile, string fileExt)
        {
            // Becomes true once any entry matches.
            bool result = false;
            var files = zipFile.Entries;
            List<ZipEntry> paths = new List<ZipEntry>();
            foreach (ZipEntry file in files)
            {
                // Text after the last dot; an entry name with no dot is compared whole.
                string file_Text = file.FileName.Substring(file.FileName.LastIndexOf('.') + 1, file.FileName.Length - file.FileName.LastIndexOf('.') - 1);
                if (file_Text == fileExt)
                {
                    paths.Add(file);
                    result = true;
                }
            }
            foreach (ZipEntry item in paths)
            {
                zipFile.RemoveEntry(item);
            }
            return result;
        }

        /// <summary>
        /// Unpacks to a random temp folder, lets the engine update it in place, then re-zips the
        /// result to destFileName. Returns false only when there is no control.
        /// </summary>
        public bool SaveToByIncrease(string scrPath, string destFileName)
        {
            if (this.sViewControl != null)
            {
                string tempDir = System.IO.Path.GetTempPath();//获取%userprofile%\AppData\Local\Temp目录
                string filename = System.IO.Path.GetRandomFileName();//返回一个随机生成的目录名或文件名
                // A random name under the user temp folder, so each call unpacks into a fresh
                // folder.
                string d = System.IO.Path.Combine(tempDir, filename);
                UnZipFile(scrPath,d); //解压缩到临时目录
                // Name of the package's .bom file without its suffix; without one, the engine step
                // is skipped and the unpacked contents are re-zipped as they were.
                string destDir = GetDestFileNameWithoutSuffix(d);
                if (!string.IsNullOrEmpty(destDir))
                {
                    this.sViewControl.GetNViewer().SaveToByIncrease(d, scrPath, destDir);
                }
                // ZipFile rethrows on failure, which leaves this method before the cleanup below.
                ZipFile(d, destFileName); //重新压缩

                // The files and subfolders of the temp folder are deleted; the folder itself
                // stays.
                DirectoryInfo dirInfo = new System.IO.DirectoryInfo(d);
                foreach (FileInfo file in dirInfo.GetFiles())
                {
                    file.Delete();
                }

                foreach (DirectoryInfo subDir in dirInfo.GetDirectories())
                {
                    subDir.Delete(true);
                }
                return true;
            }
            return false;
        }
    }
}
