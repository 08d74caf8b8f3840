/*
 * Owns the in-memory list of hotspots for one model file and the resource folder stored beside it.
 * That folder's path is the file path cut at its last dot, followed by "_hotspotres". Callers must
 * call SetViewer before GetHotSpotByPart and before AddHotSpotLoadedEvent or RequestHotSpot can
 * take effect, because these work through the viewer. The viewer's hotspot-loaded callback is
 * re-raised as HotspotLoadedEvent with the raw data and true. Lookups scan the list linearly by
 * name, image or id. Deletions raise deleteEvent with the hotspot's name before removing it, and
 * the SHotSpot overload also removes a voice file that no remaining hotspot uses.
 */
using M3DCLI;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElviLio.SViewExtension.HotSpot
{
    public class SHotSpotManager
    {
        private List<SHotSpot> hotSpots=new List<SHotSpot>();
        /// <summary>
        /// Created once in the constructor. Changing SVLXFileName later does not recreate it.
        /// </summary>
        SHotSpotReader reader;
        /// <summary>
        /// Fixed size of 0.5 in each direction, exposed read-only through HotspotWidth and
        /// HotspotHeight.
        /// </summary>
        float hotspotWidth = 0.5f;
        float hotspotHeight = 0.5f;

        public event DeleteHotspotHandler deleteEvent;
        public delegate void HotspotLoadedHandler(string hotSpotData, bool isLoaded);
        public event HotspotLoadedHandler HotspotLoadedEvent;

        Viewer viewer;
        string fileName;
        public float HotspotWidth
        {
            get { return hotspotWidth; }
        }
        public float HotspotHeight
        {
            get { return hotspotHeight; }
        }
        /// <summary>
        /// Changing this moves the folder that DeleteHotspot cleans up, but not the reader's file.
        /// </summary>
        public string SVLXFileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        public SHotSpotManager(string fileName)
        {
            this.fileName = fileName;
            reader = new SHotSpotReader(this, fileName);
        }
        public void SetViewer(Viewer viewer)
        {
            this.viewer = viewer;
        }
        /// <summary>
        /// Without a viewer, nothing is subscribed. Each call adds one more handler, so calling
        /// this twice raises HotspotLoadedEvent twice per load.
        /// </summary>
        public void AddHotSpotLoadedEvent()
        {
            if (viewer != null)
            {
                viewer.GetCallbackManager().HotSpotLoadedEvent += SViewControl_HotSpotLoadedEvent;
            }
            
        }

        private void SViewControl_HotSpotLoadedEvent(CLICallbackManager callbackManager, string hotSpotData)
        {
            if (HotspotLoadedEvent != null)
                HotspotLoadedEvent(hotSpotData, true);
        }
        public void RequestHotSpot(string filePath)
        {
            if (viewer != null)
            {
                viewer.RequestHotSpot(filePath);
            }
        }
        /// <summary>
        /// Returns one more than the largest existing ID, or 1 when the list is empty. For example,
        /// IDs 3, 7 and 5 give 8. Gaps left by deletions are not reused.
        /// </summary>
        public ulong RegisterHotspotID()
        {
            ulong countId = 1;
            foreach (SHotSpot hotSpot in hotSpots)
            {
                if (hotSpot.GetID() >= countId)
                {
                    countId = hotSpot.GetID() + 1;
                }
            }
            return countId;
        }
        public List<SHotSpot> GetHotSpotByPart(string modelPath)
        {
            List<SHotSpot> partHotSpotCollection = new List<SHotSpot>();
            // A hotspot matches when any of its link strings contains "INS:" and the text after
            // the last colon, converted by the viewer, equals modelPath exactly (case-sensitive).
            // For example, a link "X:INS:12" passes "12" to AnimationPathToM3D. Each hotspot is
            // added at most once, even if several of its links match.
            foreach (SHotSpot hotSpot in GetAllHotSpotList())
            {
                var linkstrList = hotSpot.GetLinkStr();
                foreach (var str in linkstrList)
                {
                    if (str.Contains("INS:"))
                    {
                        var strTTemp2 = str.Substring(str.LastIndexOf(":") + 1);

                        var path = viewer.AnimationPathToM3D(strTTemp2);
                        if (modelPath.Equals(path))
                        {
                            if (!partHotSpotCollection.Contains(hotSpot))
                                partHotSpotCollection.Add(hotSpot);
                        }
                    }
                }
            }
            return partHotSpotCollection;
        }
        /// <summary>
        /// 获取热点集合
        /// </summary>
        /// <returns> 热点集合 </returns>
        public List<SHotSpot> GetAllHotSpotList()
        {

            // Returns the live list, not a copy, so changes made by callers affect the manager
            // directly.
            return hotSpots;
        }
        /// <summary>
        /// 清除数据
        /// </summary>
        /// <param name="filePath"></param>
        public void ClearData(string filePath)
        {
	        // The list is always emptied, but the resource folder is removed only when a path is
	        // given. The folder name replaces everything from the last dot, so "dir\model.svlx"
	        // gives "dir\model_hotspotres".
	        hotSpots.Clear();
            if (filePath == null||filePath=="")
            {
                return;
            }
            string strGroupFile;
           
            var index = filePath.LastIndexOf('.');
            strGroupFile = filePath.Substring(0, index) + "_hotspotres";
            DeleteDirectory(strGroupFile);
        }
        /// <summary>
        /// 删除文件夹
        /// </summary>
        /// <param name="srcPath"></param>
        private void DeleteDirectory(string srcPath)
        {
            // A missing folder is not an error. Any failure of the recursive delete propagates to
            // the caller unchanged.
            if (!System.IO.Directory.Exists(srcPath)) 
            { 
                return ;
            } 
            try
            {
                System.IO.Directory.Delete(srcPath,true);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 添加热点
        /// </summary>
        /// <param name="hotspot"> 被添加的热点 </param>
        public void AddHotspot(SHotSpot hotspot)
        {

            // Appends without checking for duplicate names or IDs. Lookups by name return the
            // first match.
            hotSpots.Add(hotspot);
        }

        /// <summary>
        /// 删除热点
        /// </summary>
        /// <param name="hotspot"> 被删除的热点 </param>
        public void DeleteHotspot(SHotSpot hotspot)
        {
            // Without a file name, nothing happens: no event is raised and nothing is removed.
            if (fileName == null)
            {
                return;
            }
            if (deleteEvent != null)
                deleteEvent(hotspot.GetName());

            string dir = fileName.Substring(0, fileName.LastIndexOf('.')) + "_hotspotres";
       
            // Removing the last hotspot deletes the whole resource folder, including any files
            // still in it, and skips the voice-file check.
            hotSpots.Remove(hotspot);
            if (hotSpots.Count <= 0)
            {
                DeleteDirectory(dir);
                return;
            }
            // The voice file is kept if any remaining hotspot uses exactly the same name.
            string voiceFile = hotspot.voiceFileName;
            bool isExistVoice = false;
            SHotSpot[] hots = hotSpots.ToArray();
            foreach (SHotSpot h in hots)
            {
                if (h != hotspot)
                {
                    if (h.voiceFileName == voiceFile)
                    {
                        isExistVoice = true;
                        break;
                    }
                }
            }
            
            if (!isExistVoice)
            {
                // The resolved voice path must lie inside the resource folder. A name such as
                // "..\x.wav" resolves outside it and is left alone. baseDir ends with a separator,
                // so a sibling folder whose name merely begins the same way does not pass the
                // check. An empty voice name resolves to the folder itself and is skipped as well.
                string baseDir = System.IO.Path.GetFullPath(dir).TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
                string voicePath = System.IO.Path.GetFullPath(System.IO.Path.Combine(dir, voiceFile));
                if (voicePath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase)
                    && System.IO.File.Exists(voicePath))
                {
                    System.IO.File.Delete(voicePath);
                }
            }
        }
        /// <summary>
        /// 删除热点
        /// </summary>
        /// <param name="hotspot"> 被删除的热点 </param>
        public void DeleteHotspot(string hotspotName)
        {
            // Unlike the other overload, this one raises deleteEvent even when no hotspot has that
            // name. It removes only the first match, clears that hotspot's image and touches no
            // files. Returning right after Remove stops the foreach before it continues over the
            // changed list.
            if (deleteEvent != null)
                deleteEvent(hotspotName);
            foreach (SHotSpot h in hotSpots)
            {
                if (h.name == hotspotName)
                {
                    hotSpots.Remove(h);
                    h.hotspotImage.Clear();
                    return;
                }
            }
        }
        /// <summary>
        /// 通过热点名字查找热点
        /// </summary>
        /// <param name="hotspot">名称name</param>
        public SHotSpot GetHotspot(string hotspotName)
        {
            // Returns the first hotspot with exactly this name, or null.
            foreach (SHotSpot h in hotSpots)
            {
                if (h.name == hotspotName)
                {
                    return h;
                }
            }
            return null;
        }
        /// <summary>
        /// 根据图元对象查找热点
        /// </summary>
        /// <param name="image">热点图元</param>
        /// <returns></returns>
        public SHotSpot GetHotspot(SImage image)
        {
            foreach (SHotSpot hotSpot in hotSpots)
            {
                if (hotSpot.hotspotImage == image)
                {
                    return hotSpot;
                }
            }
            return null;
        }
        /// <summary>
        /// 通过热点id查找热点
        /// </summary>
        /// <param name="hotspot">名称id</param>
        public SHotSpot GetHotspot(int id)
        {
            // The ID is cast to a signed 64-bit value before it is compared with the int, so an ID
            // between int.MaxValue and long.MaxValue can never match.
            foreach (SHotSpot h in hotSpots)
            {
                if ((Int64)h.ID == id)
                {
                    return h;
                }
            }
            return null;
        }
    }
}
