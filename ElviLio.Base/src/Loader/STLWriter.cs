/*
 * Saves the viewer's content and repackages zip-based files. SaveAs and Save send the viewer's
 * geometry for the current read file to an .stl destination through the native SaveAllToSTL and
 * turn its status into a bool. SaveToByIncrease unpacks the source archive into a random temp
 * folder and lets the viewer write an incremental save there, named after the .bom file it finds.
 * It then zips the folder to the destination and empties the temp folder. UnZipFile and ZipFile
 * are the helpers it uses, and extraction skips entries that resolve outside the target folder.
 */
using ElviLio.Base.Utils;
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;

namespace ElviLio.Base.Loader
{
    public class STLWriter
    {
        private string _destFileName;
        public string _srcFileName;
        private SViewControl sViewControl;

        public string DestFileName
        {
            get { return _destFileName; }
            set { _destFileName = value; }
        }

        public string SrcFileName
        {
            get { return _srcFileName; }
            set { _srcFileName = value; }
        }

        /// <summary>
        /// 多重解压，解压到不存在的文件夹
        /// </summary>
        /// <param name="unZipFileAddress">压缩文件目录</param>
        /// <param name="unZipFileExistAssress">解压的目录，若是不存在会自动创建</param>
        /// <param name="pass"></param>
        public void UnZipFile(string unZipFileAddress, string unZipFileExistAssress, string pass = null)
        {
            // Entry names in the archive are read as UTF-8.
            using (ZipFile zip = new ZipFile(unZipFileAddress, System.Text.Encoding.UTF8))
            {
                if (pass != null)
                {
                    zip.Password = pass;
                }
                if (!Directory.Exists(unZipFileExistAssress))
                {
                    Directory.CreateDirectory(unZipFileExistAssress);
                }
                // The trailing separator makes the prefix test in IsEntryInsideFolder match whole
                // folder names. For example, base C:\t\ accepts C:\t\a.txt but not C:\tx\a.txt.
                string baseFullPath = Path.GetFullPath(unZipFileExistAssress);
                if (!baseFullPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    baseFullPath += Path.DirectorySeparatorChar;
                }
                foreach (ZipEntry theEntry in zip)
                {
                    // Entries with empty names, or whose resolved path leaves the folder (for
                    // example "../x.txt"), are skipped, not extracted.
                    if (!IsEntryInsideFolder(baseFullPath, theEntry.FileName))
                    {
                        continue;
                    }
                    theEntry.Extract(unZipFileExistAssress);    //目录不存在会自动创建
                }
            }
        }

        /// <summary>
        /// Resolves the entry against the base, which normalises "." and ".." segments. It accepts
        /// the entry only if the result still starts with the base, ignoring case.
        /// </summary>
        private static bool IsEntryInsideFolder(string baseFullPath, string entryName)
        {
            if (string.IsNullOrEmpty(entryName))
            {
                return false;
            }
            string targetPath = Path.GetFullPath(Path.Combine(baseFullPath, entryName));
            return targetPath.StartsWith(baseFullPath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>  
        /// 压缩指定目录  
        /// </summary>  
        /// <param name="srcZipFileDir">源压缩文件目录</param>  
        /// <param name="DestZipFileAssress">压缩文件保存目录（包含后缀名）</param>  
        /// <param name="pass">密码</param>  
        /// <returns></returns>  
        public void ZipFile(string srcZipFileDir, string DestZipFileAssress, string pass = null)
        {
            try
            {
                //压缩文件指定文件夹
                using (ZipFile zip = new ZipFile())
                {
                    // AddDirectory already adds the whole tree; the loops below only refresh the
                    // same entries in place.
                    zip.AddDirectory(srcZipFileDir);

                    DirectoryInfo d = new DirectoryInfo(srcZipFileDir);
                    FileInfo[] fileList = d.GetFiles();
                    DirectoryInfo[] folderList = d.GetDirectories();

                    foreach (FileInfo file in fileList)
                    {
                        // An empty directory path in the archive is its root, the same place
                        // AddDirectory put these files.
                        zip.UpdateFile(file.FullName, "");
                    }
                    foreach (DirectoryInfo folder in folderList)
                    {
                        // Each subfolder keeps its own name at the top level of the archive.
                        zip.UpdateDirectory(folder.FullName, folder.Name);
                    }

                    zip.Save(DestZipFileAssress);
                }
            }
            catch (Exception err)
            {
                // Errors are shown to the user and then rethrown, so callers can detect a failed
                // zip.
                UIHelper.ShowError(sViewControl, "Error", "ZipFile Error..."+ err.Message.ToString());
                throw;
            }
        }

        public STLWriter(SViewControl sViewControl)
        {
            this.sViewControl = sViewControl;
        }
        /// <summary>
        /// Looks only at files directly in destDir and returns the lower-cased name of the first
        /// .bom file found, without its extension; for example, "Ring.BOM" gives "ring". Returns
        /// null when the folder is missing or has no .bom file.
        /// </summary>
        private string GetDestFileNameWithoutSuffix(string destDir)
        {
            if (Directory.Exists(destDir))
            {
                //遍历
                DirectoryInfo info = new DirectoryInfo(destDir);
                FileInfo[] fileInfos = info.GetFiles();
                foreach (var fileInfo in fileInfos)
                {
                    string fileNames = fileInfo.Name.ToLower();
                    if (fileNames.EndsWith(".bom"))
                    {
                        return fileNames.Substring(0, fileNames.LastIndexOf(".bom"));
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns -1 when there is no view or destFile does not end in .stl (in any case).
        /// Otherwise it returns the native status, which SaveAs counts as success only when it is
        /// 0.
        /// </summary>
        public int SaveAllToSTL(string destFile)
        {
            int res = -1;
            if (sViewControl == null)
            {
                return res;
            }
            if (destFile != null && destFile.ToLower().EndsWith(".stl"))
            {
                string srcPath = sViewControl.ReadFilePath;
                res = sViewControl.GetNViewer().SaveAllToSTL(srcPath, destFile);
            }
            return res;
        }

        /// <summary>
        /// Writes back to ReadFilePath, so the result is false unless that path ends in .stl.
        /// </summary>
        public bool Save()
        {
            bool flag = false;
            if (sViewControl == null)
            {
                return flag;
            }
            string strPath = sViewControl.ReadFilePath;
            flag = SaveAs(strPath);
            return flag;
        }

        public bool SaveAs(string strFilePath)
        {
            bool flag = false;
            // An empty path returns false here.
            if (strFilePath.Count() <= 0)
            {
                return flag;
            }
            if (sViewControl == null)
            {
                return flag;
            }
            flag = SaveAllToSTL(strFilePath) == 0;
            return flag;
        }

        /// <summary>
        /// 遍历zip包中的文件列表
        /// </summary>
        /// <param name="zipFile"></param>
        /// <param name="fileExt"></param>
        private void RemoveFile(ZipFile zipFile, string fileExt)
        {
            var entries = zipFile.Entries;
            // Matches are collected first and removed afterwards, because removing inside the
            // first loop would change the collection being enumerated.
            List<ZipEntry> fileList = new List<ZipEntry>();
            foreach (ZipEntry element in entries)
            {
                // The extension is the text after the last dot, without the dot, compared
                // case-sensitively. A name with no dot yields the whole name: LastIndexOf gives
                // -1, so "readme" stays "readme".
                string ext = element.FileName.Substring(element.FileName.LastIndexOf('.') + 1, element.FileName.Length - element.FileName.LastIndexOf('.') - 1);
                if (ext == fileExt)
                {
                    fileList.Add(element);
                }
            }

            foreach (ZipEntry zipEntry in fileList)
            {
                zipFile.RemoveEntry(zipEntry);
            }
        }

        /// <summary>
        /// Returns false only when there is no view. Otherwise it returns true after zipping, and
        /// errors from ZipFile reach the caller as exceptions.
        /// </summary>
        public bool SaveToByIncrease(string scrPath, string destFileName)
        {
            if (sViewControl != null)
            {
                //先解压原文件
                string tempPath = Path.GetTempPath();
                string randomFileName = Path.GetRandomFileName();
                string unZipPath = Path.Combine(tempPath, randomFileName);
                UnZipFile(scrPath, unZipPath);
                string destFileNameWithOutSuffix = GetDestFileNameWithoutSuffix(unZipPath);
                // Without a .bom file the viewer writes nothing, and the unpacked content is
                // re-zipped unchanged.
                if (!string.IsNullOrEmpty(destFileNameWithOutSuffix))
                {
                    sViewControl.GetNViewer().SaveToByIncrease(unZipPath, scrPath, destFileNameWithOutSuffix);
                }
                ZipFile(unZipPath, destFileName);
                // Only the contents are deleted; the temporary folder itself remains.
                DirectoryInfo dInfo = new DirectoryInfo(unZipPath);
                foreach (FileInfo fileInfo in dInfo.GetFiles())
                {
                    fileInfo.Delete();
                }
                foreach (DirectoryInfo directoryInfo in dInfo.GetDirectories())
                {
                    directoryInfo.Delete(true);
                }
                return true;
            }
            return false;
        }
    }
}
