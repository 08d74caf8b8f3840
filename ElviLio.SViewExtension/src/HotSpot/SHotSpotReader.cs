/*
 * Restores the hotspots saved in a zip package and registers each one with the given manager.
 * ReadHotspotFile reads the package once. It writes the entries under hotspotres/ to a folder
 * beside the package and buffers the first .hotspot entry in memory. After the zip is closed, it
 * passes that text to CreateHotSpotFromJson, which builds one hotspot per element of the
 * "hotspots" array and adds each one to hotSpotList and to the manager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Ionic.Zip;
using Newtonsoft.Json.Linq;

namespace ElviLio.SViewExtension.HotSpot
{
    /// <summary>
    /// Loads hotspots from a package (ReadHotspotFile) or from hotspot JSON (CreateHotSpotFromJson)
    /// into the manager; the package's "hotspotres/" files go to the "&lt;package&gt;_hotspotres" folder.
    /// </summary>
    public class SHotSpotReader
    {
        private SHotSpotManager _hotSpotManager;
        private string svlxFile;

        /// <summary>
        /// Holds the .hotspot text between the zip pass and parsing. It is reset to null at each
        /// ReadHotspotFile call so that a second call does not reuse old text.
        /// </summary>
        private MemoryStream hotspotStream;

        /// <summary>
        /// 本读取器创建的热点
        /// </summary>
        public List<SHotSpot> hotSpotList = new List<SHotSpot>();

        public SHotSpotReader(SHotSpotManager hotSpotManager, string fileName)
        {
            _hotSpotManager = hotSpotManager;
            svlxFile = fileName;
        }

        /// <summary>
        /// 读取svlx中的hotspot文件，并将热点资源解压至_hotspotres目录
        /// </summary>
        /// <returns>0：成功；-1：文件不是zip格式</returns>
        public int ReadHotspotFile()
        {
            int iRet = 0;
            hotspotStream = null;
            // The folder name drops the package's extension: for C:\m\car.svlx it is
            // C:\m\car_hotspotres.
            string resDir = svlxFile.Substring(0, svlxFile.LastIndexOf('.')) + "_hotspotres";
            try
            {
                using (ZipFile zipFile = new ZipFile(svlxFile, Encoding.UTF8))
                {
                    foreach (ZipEntry entry in zipFile.Entries)
                    {
                        if (entry.IsDirectory)
                            continue;

                        if (entry.FileName.StartsWith("hotspotres/"))
                        {
                            //热点资源（语音文件等）
                            Directory.CreateDirectory(resDir);
                            // Only the entry's file name is kept, so subfolders under hotspotres/
                            // are flattened into one folder, and File.Create replaces an existing
                            // file with the same name. Only the first .hotspot entry is buffered;
                            // later ones are skipped.
                            using (FileStream fileStream = File.Create(Path.Combine(resDir, Path.GetFileName(entry.FileName))))
                            {
                                entry.Extract(fileStream);
                            }
                        }
                        else if (hotspotStream == null && entry.FileName.EndsWith(".hotspot"))
                        {
                            hotspotStream = new MemoryStream();
                            entry.Extract(hotspotStream);
                        }
                    }
                }
            }
            catch (Exception)
            {	//文件不是zip格式
                // Any exception during the pass gives -1, not only a non-zip file. A .hotspot
                // entry that was buffered before the exception is still parsed below.
                iRet = -1;
            }

            if (hotspotStream != null)
            {	//文件存在
                // Extract leaves the stream position at the end, so it is rewound before reading.
                hotspotStream.Seek(0, SeekOrigin.Begin);
                StreamReader streamReader = new StreamReader(hotspotStream);
                CreateHotSpotFromJson(streamReader.ReadToEnd());
            }
            return iRet;
        }

        /// <summary>
        /// 根据json创建热点，加入hotSpotList和热点管理器
        /// 空串直接返回；json格式错误时保留出错前已创建的热点
        /// </summary>
        /// <param name="hotSpotJson">SHotspotWriter.GetHotSpotJson生成的json</param>
        public void CreateHotSpotFromJson(string hotSpotJson)
        {
            try
            {
                if (hotSpotJson.Equals(""))
                    return;

                JObject jsonObject = JObject.Parse(hotSpotJson);
                JArray jsonArray = (JArray)jsonObject["hotspots"];
                foreach (JObject node in jsonArray)
                {
                    SHotSpot hotSpot = CreateHotSpot(node);
                    // The hotspot is added to the list before the manager, so if AddHotspot
                    // throws, the hotspot is in hotSpotList but not in the manager.
                    hotSpotList.Add(hotSpot);
                    _hotSpotManager.AddHotspot(hotSpot);
                }
            }
            catch (Exception)
            { }
        }

        private SHotSpot CreateHotSpot(JObject node)
        {
            // A missing string field comes back as null, but a missing id, isEnable, isVisible or
            // numeric field throws, which ends the caller's loop at this node.
            SHotSpot hotSpot = new SHotSpot((ulong)node["id"], (string)node["name"], (string)node["refs"],
                (string)node["describe"], (bool)node["isEnable"], (bool)node["isVisible"],
                (string)node["startPos"], (string)node["endPos"]);
            hotSpot.type = (string)node["type"];

            // Position, camera position and zoom are three-element arrays read as x, y, z, and
            // cameraRotation has a fourth element, w. A shorter array throws.
            JArray position = (JArray)node["position"];
            hotSpot.posX = (float)position[0];
            hotSpot.posY = (float)position[1];
            hotSpot.posZ = (float)position[2];

            JArray cameraPosition = (JArray)node["cameraPosition"];
            hotSpot.cameraPositionX = (float)cameraPosition[0];
            hotSpot.cameraPositionY = (float)cameraPosition[1];
            hotSpot.cameraPositionZ = (float)cameraPosition[2];

            JArray cameraRotation = (JArray)node["cameraRotation"];
            hotSpot.cameraRotationX = (float)cameraRotation[0];
            hotSpot.cameraRotationY = (float)cameraRotation[1];
            hotSpot.cameraRotationZ = (float)cameraRotation[2];
            hotSpot.cameraRotationW = (float)cameraRotation[3];

            JArray cameraZoom = (JArray)node["cameraZoom"];
            hotSpot.cameraZoomX = (float)cameraZoom[0];
            hotSpot.cameraZoomY = (float)cameraZoom[1];
            hotSpot.cameraZoomZ = (float)cameraZoom[2];

            hotSpot.cameraProjectionType = (int)node["cameraProjectionType"];
            hotSpot.modelViewID = (int)node["modelViewID"];
            hotSpot.AnimationProcessID = (int)node["animationProcessID"];
            hotSpot.AnimationStepID = (int)node["animationStepID"];
            hotSpot.voiceFileName = (string)node["voiceFile"];

            List<string> linkStr = new List<string>();
            // The links array is required: if it is missing, the cast gives null and the foreach
            // throws.
            foreach (JToken link in (JArray)node["links"])
            {
                linkStr.Add((string)link);
            }
            hotSpot.SetLinkStr(linkStr);
            return hotSpot;
        }
    }
}
