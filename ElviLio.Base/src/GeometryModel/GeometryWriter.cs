using M3DCLI;
using Newtonsoft.Json.Linq;
using SyriNex;
using System.Collections.Generic;

namespace ElviLio.Base.GeometryModel
{
    /// <summary>
    /// Writes the points under "Basic Geometry" as JSON into the .geometry entry of the package.
    /// </summary>
    public class GeometryWriter
    {
        private SViewControl sviewControl;
        private string svlxFileName;

        public GeometryWriter(SViewControl sviewControl, string fileName)
        {
            this.sviewControl = sviewControl;
            svlxFileName = fileName;
        }

        /// <summary>
        /// 生成几何文件 .geometry
        /// </summary>
        public int WriteFile()
        {
            GeometryModelManager manager = sviewControl?.GetGeometryModelManager();
            // A missing manager or an empty file name returns -1 before anything is written.
            if (manager == null || string.IsNullOrEmpty(svlxFileName))
                return -1;
            JArray pointArray = new JArray();
            // Only point shapes are gathered, so other geometry under the manager is not saved in
            // this entry.
            foreach (SBaseGeoData data in manager.GetGeoData(new List<int> { (int)ShapeType.SHAPETYPE_POINT }))
            {
                SPoint point = (SPoint)data;
                Vector3 position = point.GetPoint();
                JObject pointObject = new JObject();
                pointObject.Add("name", new JValue(point.GetName()));
                // The position is stored as [x, y, z], the order in which GeometryReader indexes
                // it.
                pointObject.Add("point", new JArray(position.m_x, position.m_y, position.m_z));
                pointObject.Add("size", new JValue(point.GetSize()));
                pointObject.Add("style", new JValue(point.GetDrawType()));
                pointObject.Add("visible", new JValue(point.Visible()));
                pointArray.Add(pointObject);
            }
            JObject rootObject = new JObject();
            rootObject.Add("points", pointArray);
            // With no points, a root holding an empty "points" array is still written. The result
            // is 0 when the write succeeds and -1 otherwise.
            return Loader.SVLXEntry.Write(svlxFileName, "geometry", rootObject.ToString()) ? 0 : -1;
        }
    }
}
