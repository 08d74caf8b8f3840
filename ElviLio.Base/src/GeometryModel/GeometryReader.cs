using M3DCLI;
using Newtonsoft.Json.Linq;
using SyriNex;
using System;

namespace ElviLio.Base.GeometryModel
{
    /// <summary>
    /// Rebuilds the points that GeometryWriter writes, from the .geometry entry of the package or
    /// from the JSON the viewer's geometry-loaded callback hands on, under "Basic Geometry".
    /// </summary>
    public class GeometryReader
    {
        private GeometryModelManager _geometryModelManager;
        private string svlxFileName;

        public GeometryReader(GeometryModelManager geometryModelManager, string fileName)
        {
            _geometryModelManager = geometryModelManager;
            svlxFileName = fileName;
        }

        /// <summary>
        /// 读取几何文件 .geometry
        /// </summary>
        public int ReadGeometryFile()
        {
            string json = Loader.SVLXEntry.Read(svlxFileName, "geometry");
            if (json == null)
                return -1;
            return InitGeometryByJsonString(json);
        }

        /// <summary>
        /// Returns the number of points added; -1 for JSON that can't be read.
        /// </summary>
        public int InitGeometryByJsonString(string json)
        {
            JArray pointArray;
            try
            {
                pointArray = (JArray)JObject.Parse(json)["points"];
            }
            catch (Exception)
            {
                return -1;
            }
            int count = 0;
            if (_geometryModelManager == null || pointArray == null)
                return count;
            foreach (JObject pointObject in pointArray)
            {
                JArray position = (JArray)pointObject["point"];
                SPoint point = new SPoint();
                point.SetName((string)pointObject["name"]);
                point.SetPoint(new Vector3((float)position[0], (float)position[1], (float)position[2]));
                point.SetSize((float)pointObject["size"]);
                point.SetStyle((int)pointObject["style"]);
                _geometryModelManager.AddGeoDataTreeRoot(point);
                point.SetVisible((bool)pointObject["visible"]);
                count++;
            }
            return count;
        }
    }
}
