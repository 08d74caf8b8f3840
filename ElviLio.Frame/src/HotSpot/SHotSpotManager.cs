/*
 * Answers which parsed hotspots belong to a shape in the open model. readFile passes XML text to
 * an SHotSpotReader, which holds the resulting list. ShowHotSpotOnPart turns a shape ID into an
 * M3D path. GetHotSpotByPart then compares that path with the path each hotspot's "INS:" links
 * resolve to through the viewer's animation mapping. The manager and the reader share one list
 * object once GetAllHotSpotList has run.
 */
using M3DCLI;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElviLio.Frame.HotSpot
{
    /// <summary>
    /// 热点管理类
    /// </summary>
    public class SHotSpotManager
    {

        //SView主程序
        private SViewFrame sviewFrame;
        //解析器
        private SHotSpotReader reader;
        //热点数组
        private List<SHotSpot> hotSpots = new List<SHotSpot>();

        //构造函数
        public SHotSpotManager(SViewFrame sviewFrame)
        {
            this.sviewFrame = sviewFrame;
            if (sviewFrame == null)
            {
            }
            else
            {
                // The reader is only created when a frame is supplied, and it is created at most
                // once per manager.
                if (reader == null)
                {
                    reader = new SHotSpotReader(sviewFrame);
                }
            }

        }
        public void readFile(string xmlData)
        {
            reader.ReadHotSpotXml(xmlData);
        }
  
        /// <summary>
        /// Returns null when the ID does not resolve to an SModel. Returns an empty list when the
        /// shape is a model but no hotspot links to it.
        /// </summary>
        public List<SHotSpot> ShowHotSpotOnPart(int shpeId)
        {
            //根据ID获取零件路径
            SShape shape = sviewFrame.GetViewControl().NativeShapeManager.GetShape((ulong)shpeId);
            SModel shapeAsModel = shape as SModel;
            if (shapeAsModel != null)
            {
                string modelPath = sviewFrame.GetViewControl().GetNViewer().GetM3DPathByShape(shapeAsModel);
                return GetHotSpotByPart(modelPath);
            }
            return null;
        }

        /// <summary>
        /// 根据零件路径找到对应的热点
        /// </summary>
        /// <param name="modelPath"></param>
        /// <returns></returns>
        public List<SHotSpot> GetHotSpotByPart(string modelPath)
        {
            List<SHotSpot> hotSpotShapes = new List<SHotSpot>();

            foreach (SHotSpot hotSpot in GetAllHotSpotList())
            {

                // A hotspot can carry several links. Links without "INS:" are ignored here.
                List<string> str1List = hotSpot.GetLinkStr();

                foreach (string str1 in str1List)
                {

                    // Contains matches "INS:" anywhere in the link. For "INS:12", LastIndexOf
                    // finds the colon at index 3 and the substring from index 4 is "12", which is
                    // the instance ID handed to AnimationPathToM3D.
                    if (str1.Contains("INS:"))
                    {
                        //从关联名称中找出实例ID
                        string insStr = str1.Substring(str1.LastIndexOf(":") + 1);
                        //根据动画中的实例ID找到对应的零件路径
                        string model = sviewFrame.GetViewControl().GetNViewer().AnimationPathToM3D(insStr);

                        if (modelPath.Equals(model))
                        {
                            // Several links of one hotspot can resolve to the same path, and this
                            // check keeps that hotspot in the result only once.
                            if (!hotSpotShapes.Contains(hotSpot))
                            {
                                hotSpotShapes.Add(hotSpot);
                            }
                        }
                    }


                }
            }
            
            return hotSpotShapes;
        }

        /// <summary>
        /// 获取所有的热点
        /// </summary>
        /// <returns></returns>
        public List<SHotSpot> GetAllHotSpotList()
        {
            // Rebinds hotSpots to the reader's live list, so later reads that clear and refill it
            // show through here.
            hotSpots = reader.hotSpotList;
            return hotSpots;
        }


        /// <summary>
        /// 清除数据
        /// </summary>
        public void ClearData()
        {
            // Before any GetAllHotSpotList call this clears only the manager's own empty list.
            // After one, it clears the reader's list itself. That makes
            // SWearingManual.ReadHotSpotFile parse again on its next call.
            hotSpots.Clear();
        }

    }
}
