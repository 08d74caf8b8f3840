/*
 * Thin wrapper over SWearingPartReader. ReadFile hands XML text straight to the reader. The
 * getters rebind this manager's fields to the reader's public lists and return them. Since the
 * reader clears and refills those same list objects on each read, lists returned earlier also show
 * the newest data.
 */
using System.Collections.Generic;

namespace ElviLio.Frame.HotSpot
{
    /// <summary>
    /// 维护件管理类
    /// </summary>
    public class SWearingPartManager
    {

        //sview主框架
        private SViewFrame sViewFrame;
        //解析器
        private SWearingPartReader reader;
        //维护件数组
        private List<SWearingPart> wearingPartList = new List<SWearingPart>();
        //零件数组
        private List<SPart> partList = new List<SPart>();

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="sViewFrame"></param>
        public SWearingPartManager(SViewFrame sViewFrame)
        {

            this.sViewFrame = sViewFrame;
            // The reader is always null at this point, so every manager gets its own reader.
            if (reader == null)
            {
                reader = new SWearingPartReader();
            }

        }

        /// <summary>
        /// 读取维护件
        /// </summary>
        /// <param name="wearingPartFilePath"></param>
        public void ReadFile(string wearingPartFilePath)
        {
            // The argument is the XML content itself, which the reader trims and loads with
            // LoadXml.
            reader.ReadWearingPartxml(wearingPartFilePath);
        }


        /// <summary>
        /// 获取所有维护件
        /// </summary>
        /// <returns></returns>
        public List<SWearingPart> GetAllSWearingPartList()
        {
            // After this call the manager field and the reader field point to the same list.
            wearingPartList = reader.wearingPartList;
            return wearingPartList;
        }


        /// <summary>
        /// 获取所有零件
        /// </summary>
        /// <returns></returns>
        public List<SPart> GetAllPartList()
        {
            partList = reader.partList;
            return partList;
        }
    }
}
