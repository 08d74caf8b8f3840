/*
 * Loads saved group data into an SGroupManager. It takes the .group entry out of a zip package, or
 * reads a plain .group file, and then parses the JSON. The "groups" array becomes SGroup objects
 * added to the manager. The "group_shapes" array is resolved against the live scene into
 * SGroupShape lists: annotations through the annotation manager, models and bodies by path and SVL
 * id, and PMIs by ID. Each list is attached to the group with the matching ID, and members that
 * cannot be found are skipped. The text forms read here are the ones SGroupWriter writes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using M3DCLI;
using Ionic.Zip;
using System.IO;
using Newtonsoft.Json.Linq;
using System.Text.RegularExpressions;

namespace ElviLio.Base.Group
{
    public class SGroupReader
    {
        private SGroupManager _groupManager;

        private string svlxFile;

        private string groupFile;
        private string groupFileName;
        private MemoryStream groupStream;
        public Dictionary<ulong, SGroup> groupArray = new Dictionary<ulong, SGroup>();
        private SViewControl viewControl;

        public SGroupReader(SViewControl viewControl, SGroupManager groupManager, string fileName)
        {
            _groupManager = groupManager;
            svlxFile = fileName;
            this.viewControl = viewControl;
        }

        // 读取组文件
        public int ReadGroupFile()
        {
            if (viewControl == null)
                return -1;
            int nRet = 0;            
            groupStream = null;

            // Both derivations expect a '.' in the package path. Example: C:\a\part.svlx gives
            // groupFile C:\a\part.group and groupFileName part.group.
            groupFile = svlxFile.Substring(0, svlxFile.LastIndexOf('.')) + ".group";
            groupFileName = groupFile.Substring(groupFile.LastIndexOf('\\') + 1, groupFile.Length - groupFile.LastIndexOf('\\') - 1);
            try
            {
                using (ZipFile zip = new ZipFile(svlxFile, Encoding.UTF8))
                {
                    var entries = zip.Entries;
                    ZipEntry finEntry = null;
                    foreach (var entry in entries)
                    {
                        // An entry name without a '.' yields the whole name as ext. The first
                        // entry whose name matches, or whose extension is exactly "group", wins.
                        string ext = entry.FileName.Substring(entry.FileName.LastIndexOf('.') + 1,
                            entry.FileName.Length - entry.FileName.LastIndexOf('.') - 1);
                        if (entry.FileName == groupFileName || ext == "group")
                        {
                            finEntry = entry;
                            break;
                        }
                    }

                    if (finEntry != null)
                    {

                        groupStream = new MemoryStream();
                        finEntry.Extract(groupStream);

                    }
                }
            }
            catch (Exception ex)
            {
            }
            // Runs even when the archive could not be read or had no group entry; groupStream is
            // then null and nothing is decoded. Returns 0 in every case past the view-control
            // check.
            DecodeGroupArray();
            return nRet;
        }

        //未压缩的group文件可用此接口
        public int ReadGroupFile2()
        {
            int nRet = 0;
            groupStream = null;
            string ext = svlxFile.Substring(svlxFile.LastIndexOf('.') + 1);
            // The check is case-sensitive, so only a lowercase .group path is read; any other path
            // leaves groupStream null.
            if (ext == "group")
            {
                groupStream = new MemoryStream();
                FileStream fs = new FileStream(svlxFile, FileMode.Open, FileAccess.Read);
                byte[] buffer = new byte[fs.Length];
                fs.Read(buffer, 0, (int)(fs.Length));
                groupStream.Write(buffer, 0, (int)(fs.Length));
                fs.Close();
            }
            DecodeGroupArray();
            return nRet;
        }

        private int DecodeGroupArray()
        {
            int nRet = 0;
            if (groupStream != null)
            {
                // Writing left the stream at its end; without rewinding, ReadToEnd would return an
                // empty string.
                groupStream.Seek(0, SeekOrigin.Begin);
                StreamReader sr = new StreamReader(groupStream);
                string tempStr = sr.ReadToEnd();
                InitGroupByJson(tempStr);
            }
            return nRet;
        }

        /// <summary>
        /// Groups are decoded before group_shapes because each shape is attached by looking its
        /// group up in the manager. Any parse or cast error is swallowed, and the groups and shapes
        /// decoded before the failure stay in the manager.
        /// </summary>
        public void InitGroupByJson(string json)
        {
            try
            {
                // 此处不考虑版本问题
                JObject jObject = JObject.Parse(json);
                if (jObject["version"] != null)
                {
                    // Stored on the manager so that SGroupWriter writes the same version back.
                    _groupManager.SVersion = jObject["version"].ToString();
                }

                JArray jGroupArray = null;
                if (jObject["groups"] != null)
                {
                    jGroupArray = (JArray)jObject["groups"];
                }


                if (jGroupArray != null)
                {
                    foreach (JObject groupObject in jGroupArray)
                    {
                        DecodeGroup(groupObject);
                    }
                }

                JArray jGroupShapeArray = null;
                if (jObject["group_shapes"] != null)
                {
                    jGroupShapeArray = (JArray)jObject["group_shapes"];
                }

                if (jGroupShapeArray != null)
                {
                    foreach (JObject groupShapeObject in jGroupShapeArray)
                    {
                        DecodeGroupShape(groupShapeObject);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        private int DecodeGroup(JObject groupObject)
        {
            int nRet = 0;

            // The constructor allots a time-based ID, which the file's id then replaces.
            SGroup group = new SGroup(viewControl);

            if (groupObject["id"] != null)
            {
                group.ID = Convert.ToUInt64(groupObject["id"].ToString());
            }
            if (groupObject["name"] != null)
            {
                group.Name = groupObject["name"].ToString();
            }
            if (groupObject["type"] != null)
            {
                group.Type = groupObject["type"].ToString();
            }

            if (groupObject["visible"] != null)
            {
                // Only the flag is stored here because no shape is attached yet; the Shape setter
                // applies a hidden state to the members later.
                group.IsVisible = Convert.ToBoolean(groupObject["visible"].ToString());
            }


            // With a duplicate ID, AddGroup returns false and this group is dropped. Passing false
            // keeps addGroupHandler quiet during loading.
            _groupManager.AddGroup(group, false);

            return nRet;
        }

        private int DecodeGroupShape(JObject groupShapeObj)
        {
            int nRet = 0;
            SGroupShape shape = new SGroupShape();

            if (groupShapeObj["groupid"] != null)
            {
                shape.GroupID = Convert.ToUInt64(groupShapeObj["groupid"].ToString());
            }

            JArray jArray = null;

            if (groupShapeObj["notes"] != null)
            {
                jArray = (JArray)groupShapeObj["notes"];
            }

            if (jArray != null)
            {
                var nCount = jArray.Count;
                for (int i = 0; i < nCount; i++)
                {
                    // Note IDs are read as signed numbers and cast to ulong; IDs the annotation
                    // manager does not know are skipped.
                    long nNoteID = Convert.ToInt64(jArray[i].ToString());
                    var tempNote = viewControl.AnnotationManager.GetAnnotation((ulong)nNoteID);
                    if (tempNote != null)
                    {
                        shape.NoteList.Add(tempNote);
                    }
                }
            }

            jArray = null;
            if (groupShapeObj["bodies"] != null)
            {
                jArray = (JArray)groupShapeObj["bodies"];
            }

            if (jArray != null)
            {
                var nCount = jArray.Count;

                for (int i = 0; i < nCount; i++)
                {
                    string strModelPath;
                    SModel topModel;

                    string bodyPath = jArray[i].ToString();
                    // Entries are either "path;svlid" or just "svlid". Splitting on ';' gives two
                    // parts for the first form; IgnoreCase makes no difference to this pattern.
                    string[] splitNumber = Regex.Split(bodyPath, ";", RegexOptions.IgnoreCase);

                    if (splitNumber.Length == 2)
                    {
                        // Example: "1|3;42" looks for the model whose path is M3D|MAIN|PATH|0|1|3
                        // and then for id 42 inside it, while "42" alone searches the top model.
                        strModelPath = "M3D|MAIN|PATH|0|" + splitNumber[0];

                        var allShapes = viewControl.AllShapes();

                        topModel = null;

                        foreach (var tempShape in allShapes.Values)
                        {
                            SModel shapeModel = tempShape as SModel;

                            if (shapeModel != null)
                            {
                                string v = shapeModel.GetPath();

                                if (strModelPath == v)
                                {
                                    topModel = shapeModel;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        topModel = viewControl.GetTopModel();
                    }

                    if (topModel != null)
                    {
                        SShape tempBody = null;
                        // A non-numeric id throws, which ends InitGroupByJson's processing, so
                        // later shapes are not read.
                        long id = Convert.ToInt64(splitNumber.Length == 2 ? splitNumber[1] : splitNumber[0]);
                        
                        // A body whose own SVL id matches wins; otherwise its faces are checked.
                        // The first match across bodies ends the search, and edges are not
                        // searched.
                        foreach(var body in topModel.GetBodies())
                        {
                            if (body.GetSVLId() == id)
                            {
                                tempBody = body;
                            }
                            else
                            {
                                //根据SVLId查找不到就根据Face的SVLId查
                                foreach (var face in body.GetFaces())
                                {
                                    if (face.GetSVLId() == id)
                                    {
                                        tempBody = face;
                                        break;
                                    }
                                }    
                            }

                            if(tempBody != null)
                            { 
                                break;
                            }
                        }

                        if (tempBody != null)
                        {
                            shape.BodyList.Add(tempBody);
                        }
                    }
                }
            }

            jArray = null;
            if (groupShapeObj["instances"] != null)
            {
                jArray = (JArray)groupShapeObj["instances"];
            }
            if (jArray != null)
            {
                var nCount = jArray.Count;

                for (int i = 0; i < nCount; i++)
                {
                    string tempStr = jArray[i].ToString();
                    // An empty path stands for the root: the list becomes just the top model, and
                    // the remaining instance entries are skipped.
                    if (tempStr.Equals(""))
                    {
                        //根节点
                        shape.ModelList.Clear();       //根节点
                        shape.ModelList.Add(viewControl.GetTopModel());
                        break;
                    }
                    // Example: "2|5" becomes M3D|MAIN|PATH|0|2|5 before the lookup; paths with no
                    // model are skipped.
                    tempStr = "M3D|MAIN|PATH|0|" + tempStr;

                    SModel tempModel = viewControl.GetModelByPath(tempStr);

                    if (tempModel != null)
                    {
                        shape.ModelList.Add(tempModel);
                    }
                }
            }
            jArray = null;

            if (groupShapeObj["pmis"] != null)
            {
                jArray = (JArray)groupShapeObj["pmis"];
            }
            if (jArray != null)
            {
                var nCount = jArray.Count;

                for (int i = 0; i < nCount; i++)
                {
                    string tempStr = jArray[i].ToString();

                    string[] pathNumber = Regex.Split(tempStr, ";", RegexOptions.IgnoreCase);

                    // Only single-part entries are matched, by comparing each PMI's ID text with
                    // the entry; entries containing ';' are ignored.
                    if (pathNumber.Length == 1)
                    {
                        // 通过ID查找
                        List<SPMIData> pmiData = viewControl.GetPMIsData();

                        if (pmiData != null)
                        {
                            foreach (var tempData in pmiData)
                            {
                                string strId = tempData.GetID().ToString();
                                if (strId == tempStr)
                                {
                                    shape.PmiList.Add(tempData);
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // The Shape setter stamps the group's ID and view control on the shape and applies a
            // hidden state. If no group has that ID, the shape is discarded.
            SGroup group = _groupManager.GetGroup(shape.GroupID);
            if (group != null)
            {
                group.Shape = shape;

            }

            return nRet;

        }

    }
}
