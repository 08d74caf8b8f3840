using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Ionic.Zip;
using Newtonsoft.Json.Linq;

namespace ElviLio.SViewExtension.HotSpot
{
    /// <summary>
    /// Serializes the manager's hotspots to JSON and stores them as the .hotspot entry inside the
    /// package, with their voice files under "hotspotres/".
    /// </summary>
    public class SHotspotWriter
    {
        private SHotSpotManager _hotSpotManager;
        private string svlxFileName;
        /// <summary>
        /// 读入的svlx文件，热点资源位于其_hotspotres目录
        /// </summary>
        private string oldSvlxFileName;
        private string hotspotFile;

        public SHotspotWriter(SHotSpotManager hotSpotManager, string fileName, string oldFileName)
        {
            _hotSpotManager = hotSpotManager;
            svlxFileName = fileName;
            oldSvlxFileName = oldFileName;
        }

        public int WriteHotspotFile()
        {
            int iRet = 0;
            // For example, "d/m.svlx" gives the temporary file "d/m.hotspot". It sits beside the
            // package during the save. Its write is outside any try, so a failure here throws
            // instead of returning -1.
            hotspotFile = svlxFileName.Substring(0, svlxFileName.LastIndexOf('.')) + ".hotspot";

            string json = GetHotSpotJson(_hotSpotManager.GetAllHotSpotList());
            // 先写入svlx旁的临时文件，再从磁盘加入svlx
            File.WriteAllText(hotspotFile, json);
            //将hotspot文件添加至svlx中
            iRet = AddFileToSVLX();
            return iRet;
        }

        /// <summary>
        /// 获取热点的json，SHotSpotReader.CreateHotSpotFromJson可读回
        /// </summary>
        /// <param name="hotSpots">热点集合</param>
        /// <returns>json字符串</returns>
        public string GetHotSpotJson(List<SHotSpot> hotSpots)
        {
            JObject jsonObject = new JObject();
            // CreateHotSpotFromJson never reads "version".
            jsonObject.Add("version", new JValue("1.0.0"));

            JArray hotspotArray = new JArray();
            foreach (SHotSpot hotSpot in hotSpots)
            {
                JObject hotspotObject = new JObject();
                // These key names must stay identical to the ones SHotSpotReader.CreateHotSpot
                // reads. Renaming one here silently breaks loading.
                hotspotObject.Add("id", new JValue(hotSpot.ID));
                hotspotObject.Add("name", hotSpot.name);
                hotspotObject.Add("type", hotSpot.type);
                hotspotObject.Add("refs", hotSpot.refs);
                hotspotObject.Add("describe", hotSpot.describe);
                hotspotObject.Add("isEnable", hotSpot.isEnable);
                hotspotObject.Add("isVisible", hotSpot.isVisible);
                hotspotObject.Add("startPos", hotSpot.startPos);
                hotspotObject.Add("endPos", hotSpot.endPos);
                hotspotObject.Add("position", new JArray(hotSpot.posX, hotSpot.posY, hotSpot.posZ));
                hotspotObject.Add("cameraPosition", new JArray(hotSpot.cameraPositionX, hotSpot.cameraPositionY,
                    hotSpot.cameraPositionZ));
                hotspotObject.Add("cameraRotation", new JArray(hotSpot.cameraRotationX, hotSpot.cameraRotationY,
                    hotSpot.cameraRotationZ, hotSpot.cameraRotationW));
                hotspotObject.Add("cameraZoom", new JArray(hotSpot.cameraZoomX, hotSpot.cameraZoomY,
                    hotSpot.cameraZoomZ));
                hotspotObject.Add("cameraProjectionType", hotSpot.cameraProjectionType);
                hotspotObject.Add("modelViewID", hotSpot.modelViewID);
                hotspotObject.Add("animationProcessID", hotSpot.AnimationProcessID);
                hotspotObject.Add("animationStepID", hotSpot.AnimationStepID);
                hotspotObject.Add("voiceFile", hotSpot.voiceFileName);
                hotspotObject.Add("links", new JArray(hotSpot.GetLinkStr()));
                hotspotArray.Add(hotspotObject);
            }
            jsonObject.Add("hotspots", hotspotArray);

            return jsonObject.ToString();
        }

        /// <summary>
        /// 将hotspot文件及热点语音文件添加至svlx中
        /// </summary>
        /// <returns>0：成功；-1：svlx不能写入</returns>
        private int AddFileToSVLX()
        {
            int iRet = 0;
            // Voice files come from the folder extracted from the package that was read in. Saving
            // under a new name therefore still finds them.
            string resDir = oldSvlxFileName.Substring(0, oldSvlxFileName.LastIndexOf('.')) + "_hotspotres";
            try
            {
                using (ZipFile zipFile = new ZipFile(svlxFileName, Encoding.UTF8))
                {
                    // RemoveFile must run first, since AddFile throws when an entry of that name
                    // already exists. It also leaves exactly one .hotspot entry, which is the one
                    // the reader uses.
                    RemoveFile(zipFile, "hotspot");
                    zipFile.AddFile(hotspotFile, "./");

                    foreach (SHotSpot hotSpot in _hotSpotManager.GetAllHotSpotList())
                    {
                        // A null voice name makes Combine throw, which fails the whole save with
                        // -1. Existing "hotspotres/" entries are never removed here; voice files
                        // are only added or replaced.
                        string voiceFile = Path.Combine(resDir, hotSpot.voiceFileName);
                        if (hotSpot.voiceFileName != "" && File.Exists(voiceFile))
                        {
                            // UpdateFile replaces an entry of the same name from an earlier save.
                            zipFile.UpdateFile(voiceFile, "hotspotres");
                        }
                    }
                    // Nothing reaches the package until Save. Any earlier failure leaves it
                    // unchanged.
                    zipFile.Save();
                }
            }
            catch (Exception)
            {
                iRet = -1;
            }
            // Runs on success and on failure alike, so the temporary .hotspot file never outlives
            // the call.
            File.Delete(hotspotFile);
            return iRet;
        }

        /// <summary>
        /// 如果压缩文件中已经存在，则先删除
        /// </summary>
        private void RemoveFile(ZipFile zipFile, string fileExt)
        {
            // Matches are collected first, because removing entries while enumerating Entries
            // would change the collection being walked.
            ICollection<ZipEntry> entrys = zipFile.Entries;
            List<ZipEntry> RemoveEntryCol = new List<ZipEntry>();
            foreach (ZipEntry entry in entrys)
            {
                // For example, "hotspot" matches "m.hotspot" in any folder of the archive.
                if (entry.FileName.EndsWith("." + fileExt))
                {
                    RemoveEntryCol.Add(entry);
                }
            }
            foreach (ZipEntry entry in RemoveEntryCol)
            {
                zipFile.RemoveEntry(entry);
            }
        }
    }
}
