/*
 * Serialises every measure held by a MeasureManager to JSON, then writes it either to a chosen
 * path or into the zip archive named by the constructor's file name. WriteMeasureFile writes a
 * temporary .measure file beside the archive, replaces any entry ending in "measure" inside the
 * zip with it, and afterwards deletes the temporary file. GetMeasureText and GetSingleObject
 * define the JSON layout that both paths share.
 */
using M3DCLI;
using SyriNex;
using Newtonsoft.Json.Linq;
using ElviLio.SViewExtension;
using ElviLio.Base.Native;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;

namespace ElviLio.Base.Native
{
    public class MeasureWriter
    {
        private MeasureManager _measureManager;
        /// <summary>
        /// Path of the zip archive that receives the measure file, set once in the constructor.
        /// </summary>
        string svlxFileName = null;
        /// <summary>
        /// Temporary file path derived in WriteMeasureFile and read by AddMeasureToSVLX, so
        /// WriteMeasureFile must run first.
        /// </summary>
        string measureFile = null;
        string measureFileName = null;
        public MeasureWriter(MeasureManager measureManager, string fileName)
        {
            _measureManager = measureManager;
            svlxFileName = fileName;
        }
        /// <summary>
        /// 生成测量文件 .measure
        /// </summary>
        /// <returns></returns>
        public int WriteMeasureFile()
        {
            int res = 0;

            // Swaps the last extension, so C:\d\m.svlx becomes C:\d\m.measure. A name without '.'
            // makes Substring throw, because LastIndexOf returns -1.
            measureFile = svlxFileName.Substring(0, svlxFileName.LastIndexOf('.')) + ".measure";
            // Keeps the text after the last backslash, for example m.measure.
            measureFileName = measureFile.Substring(measureFile.LastIndexOf('\\') + 1, measureFile.Length - measureFile.LastIndexOf('\\') - 1);
            
            File.WriteAllText(measureFile, GetMeasureText(_measureManager.GetMeasures()));
            res = AddMeasureToSVLX();
            // Returns 0 on success, or a non-zero value when updating the zip failed in AddMeasureToSVLX.
            return res;
        }
        /// <summary>
        /// 生成measure文件
        /// </summary>
        /// <param name="filePath">.measure 路径</param>
        public void WriteMeasureFileTo(string filePath)
        {
            File.WriteAllText(filePath, GetMeasureText(_measureManager.GetMeasures()));
        }

        /// <summary>
        /// Produces {"measures":[...]} with one object per measure in list order; an empty list
        /// gives an empty array.
        /// </summary>
        public string GetMeasureText(List<SMeasure> measures)
        {
            JObject rootObject = new JObject();
            JArray measuresArray = new JArray();
            foreach (SMeasure measure in measures)
            {
                measuresArray.Add(GetSingleObject(measure));
            }
            rootObject.Add("measures", measuresArray);
            return rootObject.ToString();
        }
        /// <summary>
        /// Each object holds createID, type, text, a position array [x,y,z], lines, points and
        /// attributes. Null lines and points are skipped, and a line's color array [r,g,b,a] is
        /// written only when a color exists.
        /// </summary>
        public JObject GetSingleObject(SMeasure sMeasure)
        {
            JObject measureObject = new JObject();

            measureObject.Add("createID", new JValue(sMeasure.GetCreateID()));
            measureObject.Add("type", new JValue(sMeasure.GetMeasureType()));
            measureObject.Add("text", new JValue(sMeasure.GetMeasureValue()));

            Vector3 textPoint = sMeasure.GetTextPosition();
            JArray textPointArray = new JArray();
            textPointArray.Add(textPoint.m_x);
            textPointArray.Add(textPoint.m_y);
            textPointArray.Add(textPoint.m_z);
            measureObject.Add("position", textPointArray);

            JArray lineArray = new JArray();
            foreach(SLine sLine in sMeasure.GetLines())
            {
                if(sLine != null)
                {
                    JObject lineObject = new JObject();

                    String name = sLine.GetName();
                    Vector3 startPoint = sLine.GetStartPoint();
                    Vector3 endPoint = sLine.GetEndPoint();
                    SyriNex.Color color = sLine.GetColor();
                    lineObject.Add("name", new JValue(name));

                    JArray pointArray = new JArray();
                    pointArray.Add(startPoint.m_x);
                    pointArray.Add(startPoint.m_y);
                    pointArray.Add(startPoint.m_z);
                    lineObject.Add("startPoint", pointArray);
                    pointArray = new JArray();
                    pointArray.Add(endPoint.m_x);
                    pointArray.Add(endPoint.m_y);
                    pointArray.Add(endPoint.m_z);
                    lineObject.Add("endPoint", pointArray);

                    if(color!=null)
                    {
                        JArray colorArray = new JArray();
                        colorArray.Add(color.m_r);
                        colorArray.Add(color.m_g);
                        colorArray.Add(color.m_b);
                        colorArray.Add(color.m_a);
                        lineObject.Add("color", colorArray);
                    }
                    
                    lineArray.Add(lineObject);
                }
            }
            measureObject.Add("lines", lineArray);

            JArray pointArr = new JArray();
            foreach (SPoint sPoint in sMeasure.GetPoints())
            {
                if (sPoint != null)
                {
                    JObject pointObject = new JObject();
                    int type = sPoint.GetDrawType();
                    float size = sPoint.GetSize();                   
                    Vector3 point = sPoint.GetPoint();

                    pointObject.Add("type", new JValue(type));
                    pointObject.Add("size", new JValue(size));

                    JArray arrayPoint = new JArray();
                    arrayPoint.Add(point.m_x);
                    arrayPoint.Add(point.m_y);
                    arrayPoint.Add(point.m_z);
                    pointObject.Add("point", arrayPoint);
                    pointArr.Add(pointObject);
                }
            }
            measureObject.Add("points", pointArr);

            JObject attributesObject = new JObject();
            attributesObject.Add("guid", new JValue(sMeasure.GetGUID()));
            // createTime is written as an empty string every time.
            attributesObject.Add("createTime", new JValue(""));
            attributesObject.Add("author", new JValue(sMeasure.GetAuthor()));
            measureObject.Add("attributes", attributesObject);
            return measureObject;
        }
        /// <summary>
        /// 将measure文件解析到svlx中
        /// </summary>
        /// <returns></returns>
        private int AddMeasureToSVLX()
        {
            int res = 0;
            try
            {
                using (Ionic.Zip.ZipFile zipFile = new Ionic.Zip.ZipFile(svlxFileName, Encoding.UTF8))
                {

                    if (File.Exists(measureFile))
                    {
                        RemoveFile(zipFile, "measure");
                        // Old measure entries are removed before adding, so the archive keeps only
                        // the new one, which goes under the "./" directory of the archive.
                        zipFile.AddFile(measureFile, "./");
                        zipFile.Save();
                    }
                }
            }
            catch (Exception)
            {
                res = -1;
            }
            File.Delete(measureFile);
            return res;
        }
        /// <summary>
        /// Matches on the text after the last '.', so "./m.measure" matches "measure", while an
        /// entry name with no dot is compared whole. Matches are gathered first and removed
        /// afterwards, since removing entries while iterating Entries would disturb the
        /// enumeration.
        /// </summary>
        private void RemoveFile(Ionic.Zip.ZipFile zipFile, string fileExt)
        {
            System.Collections.Generic.ICollection<Ionic.Zip.ZipEntry> zipEntries = zipFile.Entries;
            List<Ionic.Zip.ZipEntry> removedIem = new List<Ionic.Zip.ZipEntry>();
            foreach (Ionic.Zip.ZipEntry zipEntry in zipEntries)
            {
                if (zipEntry.FileName.Substring(zipEntry.FileName.LastIndexOf('.') + 1, zipEntry.FileName.Length - zipEntry.FileName.LastIndexOf('.') - 1) == fileExt)
                {
                    removedIem.Add(zipEntry);
                }
            }
            foreach (Ionic.Zip.ZipEntry zipEntry in removedIem)
            {
                zipFile.RemoveEntry(zipEntry);
            }
        }
    }
}
