/*
 * Packages the seal and arrow images shown in a screen's HUD layer into an SVLX archive.
 * WriteImageFile derives a staging folder and a JSON descriptor path from the archive path. It
 * copies seal pictures into the staging folder's seal subfolder and records each image's ID, name,
 * archive-relative path, position and size. AddImageToSVLX then opens the archive as a zip,
 * replaces any existing .image entry with the new descriptor, adds the staged seal files under
 * seal, saves, and removes the staging folder. WriteImageFile finally deletes the temporary
 * descriptor and returns 0 on success or -1 when the zip step throws.
 */
using System;
using System.Collections.Generic;
using System.Text;
using M3DCLI;
using System.IO;
using SyriNex;
using Ionic.Zip;
using Newtonsoft.Json.Linq;

namespace ElviLio.Base.Extern
{
    /// <summary>
    /// 图像写入类
    /// 保存电子印章和箭头图像
    /// </summary>
    public class SImageWriter
    {
        ScreenUILayerManager _screenUILayerManager = null;
        /// <summary>
        /// Archive path read by both methods; it must contain a dot, since everything after the
        /// last dot is cut off to build the staging paths.
        /// </summary>
        private string _svlxFilePath;

        public SImageWriter(ScreenUILayerManager screenUILayerManager, string filePath)
        {
            _screenUILayerManager = screenUILayerManager;
            _svlxFilePath = filePath;
        }

        public int WriteImageFile()
        {
            int nRet = 0;

            // Example: D:\m\part.svlx yields the staging folder D:\m\part_image and the descriptor
            // D:\m\part.image.
            string imageLocalFilePath = _svlxFilePath.Substring(0, _svlxFilePath.LastIndexOf('.'));
            string imageFilePath = imageLocalFilePath + "_image";
            if (!Directory.Exists(imageFilePath))
                Directory.CreateDirectory(imageFilePath);

            string jsonFilePath = imageLocalFilePath + ".image";
            string imageFilePathInSvlx = "";

            string seal_imageFilePath = imageFilePath + "\\seal";
            if (!Directory.Exists(seal_imageFilePath))
                Directory.CreateDirectory(seal_imageFilePath);

            JObject writeLogoSealJsonObject = new JObject();
            JArray imagesJsonArray = new JArray();

            List<SModel> huds = _screenUILayerManager.HudModels;
            for (int i = 0; i < huds.Count; i++)
            {
                SImage Logoimage = huds[i] as SImage;
                if (Logoimage == null)
                    continue;

                String strModelName = Logoimage.GetName();

                // Names containing IMAGE: are skipped before the SEAL:/ARROW: checks, so such a
                // model is dropped even if its name also holds one of those tags; names with none
                // of the three tags fall to the final else.
                if (strModelName.IndexOf("IMAGE:") >= 0) //只生成电子印章和箭头，辅助显示去掉
                    continue;

                string strLogoImagePath = Logoimage.GetImagePath();
                // The file name keeps its leading backslash, e.g. C:\img\a.png gives \a.png, so it
                // is appended to folders without another separator.
                String logoPicName = strLogoImagePath.Substring(strLogoImagePath.LastIndexOf("\\"));
                if (strModelName.IndexOf("SEAL:") >= 0)
                {
                    string logoPicTargetPath = seal_imageFilePath + logoPicName;
                    // This archive-relative path matches the ./seal folder where AddImageToSVLX
                    // places the staged files.
                    imageFilePathInSvlx = "\\seal" + logoPicName;

                    // An older staged file with the same name is removed first because File.Copy
                    // without overwrite throws when the target exists.
                    if (File.Exists(logoPicTargetPath) && strLogoImagePath != logoPicTargetPath)
                        File.Delete(logoPicTargetPath);

                    // When the source already is the staged copy, it is kept and no copy follows.
                    if (strLogoImagePath != logoPicTargetPath)
                        File.Copy(strLogoImagePath, logoPicTargetPath); //图像复制到image目录下
                }
                else if (strModelName.IndexOf("ARROW:") >= 0)
                {
                    // Arrow pictures are not copied; the descriptor only points at a data\Arrow
                    // path inside the archive.
                    imageFilePathInSvlx = "\\data\\Arrow" + logoPicName;
                }
                else
                {
                    continue;
                }

                Vector3 logoPosition = Logoimage.GetImagePosition();
                Vector2 logoSize = Logoimage.GetImageSize();

                JObject imageJsonObject = new JObject();
                imageJsonObject.Add("ID", new JValue(Logoimage.GetSVLId().ToString()));
                imageJsonObject.Add("name", new JValue(strModelName));
                imageJsonObject.Add("path", new JValue(imageFilePathInSvlx));

                JArray jaPosition = new JArray();
                jaPosition.Add(logoPosition.m_x);
                jaPosition.Add(logoPosition.m_y);
                jaPosition.Add(logoPosition.m_z);

                imageJsonObject.Add("position", jaPosition);

                // Images with zero width or height are left out of the descriptor, though a seal
                // picture has already been copied and will still be added to the archive.
                if (logoSize.m_x != 0.0f && logoSize.m_y != 0.0f)
                {
                    JArray jaSize = new JArray();
                    jaSize.Add(logoSize.m_x);
                    jaSize.Add(logoSize.m_y);

                    imageJsonObject.Add("size", jaSize);

                    imagesJsonArray.Add(imageJsonObject);
                }
            }

            writeLogoSealJsonObject.Add("images", imagesJsonArray);


            string outputJson = writeLogoSealJsonObject.ToString();
            // The descriptor is written to disk only so it can be added to the zip as a file; it
            // is deleted afterwards whether or not adding succeeded.
            File.WriteAllText(jsonFilePath, outputJson);

            //将配置文件加入svlx
            nRet = AddImageToSVLX(jsonFilePath);

            File.Delete(jsonFilePath);
            return nRet;
        }

        /// <summary>
        /// 加载图片到svlx场景
        /// </summary>
        /// <param name="strImagePath"></param>
        /// <returns></returns>
        private int AddImageToSVLX(string strImagePath)
        {
            int nRet = 0;

            // Recomputes the same staging paths as WriteImageFile, so both must derive them from
            // the archive path the same way.
            string imageLocalFilePath = _svlxFilePath.Substring(0, _svlxFilePath.LastIndexOf('.')) + "_image";
            string seal_imageFilePath = imageLocalFilePath + "\\seal";

            try
            {
                using (ZipFile svlxZipFile = new ZipFile(_svlxFilePath, System.Text.Encoding.UTF8))
                {
                    if (File.Exists(strImagePath))
                    {
                        // Every entry with the extension image is removed before the new
                        // descriptor is added at the archive root, so the archive ends with a
                        // single .image entry.
                        RemoveFile(svlxZipFile, "image");
                        svlxZipFile.AddFile(strImagePath, "./");
                    }

                    if (Directory.Exists(seal_imageFilePath))
                    {
                        DirectoryInfo dirInfo = new DirectoryInfo(seal_imageFilePath);
                        //返回目录中所有文件
                        FileInfo[] files = dirInfo.GetFiles();
                        foreach (FileInfo file in files)
                        {
                            // UpdateFile, unlike AddFile, replaces an entry of the same name, so
                            // seal pictures left from earlier runs are overwritten instead of
                            // causing an error.
                            svlxZipFile.UpdateFile(file.FullName, "./seal");
                        }
                    }

                    svlxZipFile.Save();
                }
            }
            catch (Exception)
            {
                // Any failure opening, changing or saving the archive becomes -1; the exception
                // itself is discarded.
                nRet = -1;
            }

            // The staging folder is deleted only when the archive was saved.
            if (nRet == 0 && Directory.Exists(imageLocalFilePath))
                Directory.Delete(imageLocalFilePath, true);

            return nRet;
        }

        /// <summary>
        /// 移除文件
        /// </summary>
        /// <param name="zipFile"></param>
        /// <param name="fileExt"></param>
        private void RemoveFile(ZipFile zipFile, string fileExt)
        {
            ICollection<ZipEntry> sentries = zipFile.Entries;
            List<ZipEntry> removeEntries = new List<ZipEntry>();
            foreach (var sentry in sentries)
            {
                // The extension is the text after the last dot, and a name with no dot yields the
                // whole name. Matching is exact and case-sensitive, so data.image matches but
                // data.IMAGE does not.
                string sFileExt = sentry.FileName.Substring(sentry.FileName.LastIndexOf('.') + 1, sentry.FileName.Length - sentry.FileName.LastIndexOf('.') - 1);
                if (sFileExt == fileExt)
                {
                    removeEntries.Add(sentry);
                }
            }

            // Removal happens in a second pass so the Entries collection is not changed while it
            // is being enumerated.
            foreach (var removeEntry in removeEntries)
            {
                zipFile.RemoveEntry(removeEntry);
            }
        }
    }

}
