using M3DCLI;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace ElviLio.Base.Native
{
    /// <summary>
    /// Rebuilds measures from the JSON that MeasureWriter writes ({"measures":[...]}), either
    /// handed in by the viewer's measure-loaded callback or read from the .measure entry of the
    /// open package, and adds them to the control's MeasureManager.
    /// </summary>
    public class MeasureReader
    {
        private SViewControl sviewControl;
        /// <summary>
        /// The measures the last read created, in their order.
        /// </summary>
        public List<SMeasure> TempAddMeasureList = new List<SMeasure>();

        public MeasureReader(SViewControl sviewControl)
        {
            this.sviewControl = sviewControl;
        }

        /// <summary>
        /// 读取测量文件 .measure
        /// </summary>
        public int ReadMeasureFile(bool isClear)
        {
            if (sviewControl == null)
                return -1;
            string json = Loader.SVLXEntry.Read(sviewControl.ReadFilePath, "measure");
            if (json == null)
                return -1;
            return CreateMasuresFromJson(json, isClear);
        }

        /// <summary>
        /// Returns the number of measures created; -1 for JSON that can't be read. With isClear
        /// the manager's measures are removed first.
        /// </summary>
        public int CreateMasuresFromJson(string json, bool isClear)
        {
            JArray measuresArray;
            try
            {
                measuresArray = (JArray)JObject.Parse(json)["measures"];
            }
            catch (Exception)
            {
                return -1;
            }
            MeasureManager measureManager = sviewControl.GetMeasureManager();
            if (isClear)
            {
                measureManager.Clear();
            }
            TempAddMeasureList.Clear();
            if (measuresArray == null)
                return 0;
            foreach (JObject measureObject in measuresArray)
            {
                int type = (int)measureObject["type"];
                SMeasure measure = type == SMeasure.MEASURE_VOICE_NOTE ? new SVoiceNote() : new SMeasure();
                measure.SetView(sviewControl.GetNViewer());
                measure.SetMeasureType(type);
                if (!measure.CreateMeasure())
                    continue;
                measure.SetCreateID((ulong)measureObject["createID"]);
                JObject attributes = measureObject["attributes"] as JObject;
                if (attributes != null)
                {
                    measure.SetGUID((string)attributes["guid"]);
                    measure.SetAuthor((string)attributes["author"]);
                }
                measureManager.Add(measure);
                sviewControl.NativeShapeManager.Cache(measure);
                TempAddMeasureList.Add(measure);
            }
            return TempAddMeasureList.Count;
        }
    }
}
