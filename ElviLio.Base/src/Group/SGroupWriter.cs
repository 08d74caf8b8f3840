/*
 * Saves the manager's groups as JSON in a .group entry inside a zip package. WriteFile builds a
 * "groups" array and a matching "group_shapes" array from every group that has a shape. It writes
 * the JSON to a file beside the package, and AddFileToSVLX then replaces any .group entries in the
 * archive with that file. When there are no groups, it instead removes old .group entries, unless
 * group data was never loaded. Paths and ids are written in the forms SGroupReader parses.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Ionic.Zip;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using M3DCLI;
using System.Windows;
using log4net;

namespace ElviLio.Base.Group
{
    public class SGroupWriter
    {
        private SGroupManager _groupManager;
        private string svlxFileName;
        private string groupFile;
        private string groupFileName;
        private SViewControl viewControl;

        public SGroupWriter(SViewControl viewControl, string fileName, SGroupManager manager)
        {
            svlxFileName = fileName;
            _groupManager = manager;
            this.viewControl = viewControl;
        }

        public int WriteFile()
        {
            if (_groupManager == null || viewControl == null)
                return -1;

            var groupArray = _groupManager.getGroupArray();
            // With no groups any old .group entry is removed from the package, once groups were
            // loaded; groups never loaded (load on demand) stay in the package as they are.
            if (groupArray == null || groupArray.Count == 0)
            {
                if (viewControl.GetParameters().IsUseLoadOnDemand && !viewControl.GetNViewer().GetIsGroupLoad())
                    return 0;
                try
                {
                    using (ZipFile svlZip = new ZipFile(svlxFileName, Encoding.UTF8))
                    {
                        // Saving only when the count changed avoids rewriting an archive that held
                        // no group entry.
                        int entryCount = svlZip.Count;
                        RemoveFile(svlZip, "group");
                        if (svlZip.Count != entryCount)
                            svlZip.Save();
                    }
                }
                catch (Exception)
                {
                    return -1;
                }
                return 0;
            }

            int nRet = 0;
            
            // Example: D:\m\part.svlx gives the temporary file D:\m\part.group.
            groupFile = svlxFileName.Substring(0, svlxFileName.LastIndexOf('.')) + ".group";
            groupFileName = groupFile.Substring(groupFile.LastIndexOf('\\') + 1,
                groupFile.Length - groupFile.LastIndexOf('\\') - 1);

            // Json 写组文件

            JObject jObject = new JObject();

            jObject.Add("version", new JValue(_groupManager.SVersion));

            JArray groupArray2 = new JArray();

            foreach (var group in groupArray)
            {
                // Groups without a shape are left out of both arrays, so every written group also
                // has a shape entry.
                if (group.Value.Shape != null)
                {
                    JObject jGroupObject = new JObject();
                    jGroupObject.Add("id", new JValue(group.Value.ID));
                    jGroupObject.Add("name", new JValue(group.Value.Name));
                    jGroupObject.Add("type", new JValue(group.Value.Type));
                    jGroupObject.Add("visible", new JValue(group.Value.IsVisible));

                    groupArray2.Add(jGroupObject);
                }
            }

            jObject.Add("groups", groupArray2);

            JArray groupShapeArray = new JArray();
            foreach (var group in groupArray)
            {
                if (group.Value.Shape != null)
                {
                    JObject groupShapeObj = new JObject();

                    // for群组对象
                    groupShapeObj.Add("groupid", new JValue(group.Value.Shape.GroupID));

                    // 序列化Note
                    if (group.Value.Shape.NoteList.Count > 0)
                    {
                        JArray jArray = new JArray();
                        foreach (SAnnotation tempNote in group.Value.Shape.NoteList)
                        {
                            if (tempNote != null)
                            {
                                jArray.Add(tempNote.GetCreateID());// CreateID
                            }
                        }

                        groupShapeObj.Add("notes", jArray);
                    }

                    //序列化Body/Face/Edge
                    if (group.Value.Shape.BodyList.Count > 0)
                    {
                        JArray jArray = new JArray();
                        foreach (var tempBody in group.Value.Shape.BodyList)
                        {
                            SModel parentModel = viewControl.ModelManager.GetModel(tempBody);
                            // A path shorter than 15 characters, the length of M3D|MAIN|PATH|0, is
                            // skipped.
                            if (parentModel != null && parentModel.GetPath().Length >= 15)
                            {
                                string strWrite = "";
                                string fullPath = parentModel.GetPath();
                                if (fullPath.Equals("M3D|MAIN|PATH|0"))
                                {
                                    fullPath = "";
                                }
                                else
                                {
                                    // Drops the 16-character prefix M3D|MAIN|PATH|0|, which the
                                    // reader adds back.
                                    fullPath = fullPath.Substring(16);
                                }
                                

                                if (fullPath.Equals(""))
                                {
                                    strWrite = tempBody.GetSVLId().ToString(); // svlid
                                }
                                else
                                {
                                    // Example: a face with SVL id 42 under M3D|MAIN|PATH|0|1|3 is
                                    // written as "1|3;42"; under the root model it is written as
                                    // "42" alone.
                                    strWrite = fullPath + ";" + tempBody.GetSVLId().ToString();
                                    //save_path;svlid
                                }

                                jArray.Add(strWrite);
                            }
                        }
                        groupShapeObj.Add("bodies", jArray);
                    }

                    //序列化Model
                    if (group.Value.Shape.ModelList.Count > 0)
                    {
                        JArray jArray = new JArray();
                        foreach (SModel tempModel in group.Value.Shape.ModelList)
                        {
                            if (tempModel.GetPath().Length >= 15)
                            {
                                string fullPath = tempModel.GetPath();
                                if (fullPath.Equals("M3D|MAIN|PATH|0"))
                                {
                                    // An empty string marks the root model, which the reader maps
                                    // back to the top model.
                                    fullPath = "";
                                }
                                else
                                {
                                    fullPath = fullPath.Substring(16);
                                }

                                jArray.Add(fullPath);// path
                            }
                        }
                        groupShapeObj.Add("instances", jArray);
                    }

                    // 序列化Pmi
                    if (group.Value.Shape.PmiList.Count > 0)
                    {
                        JArray jArray = new JArray();
                        foreach (SPMIData tempPmi in group.Value.Shape.PmiList)
                        {
                            if (tempPmi != null)
                            {
                                // PMIs are written as ID text, and the reader matches them by the
                                // same text.
                                jArray.Add(tempPmi.GetID().ToString()); //id
                            }
                        }

                        groupShapeObj.Add("pmis", jArray);
                    }

                    groupShapeArray.Add(groupShapeObj);
                }

            }

            jObject.Add("group_shapes", groupShapeArray);

            var strJson = jObject.ToString();

            // The JSON goes to the temporary file beside the package. File.WriteAllText overwrites
            // any earlier file, and an error here is not caught by this method.
            File.WriteAllText(groupFile, strJson);
            nRet = AddFileToSVLX();
            return nRet;
        }
        private int AddFileToSVLX()
        {
            int nRet = 0;

            try
            {
                // Returns -1 if the archive cannot be opened or saved. If the temporary file does
                // not exist, the archive is left unchanged and 0 is returned.
                using (ZipFile svlZip = new ZipFile(svlxFileName, Encoding.UTF8))
                {
                    if (File.Exists(groupFile))
                    {
                        // Every existing .group entry is removed first, so after saving the
                        // archive holds only this one.
                        RemoveFile(svlZip, "group");
                        svlZip.AddFile(groupFile, "./");
                        svlZip.Save();
                    }
                }
            }
            catch (Exception ex)
            {
                nRet = -1;
            }

            // Kept if zipping failed, so the data survives in the temp file.
            if (nRet == 0)
                File.Delete(groupFile);
            return nRet;
        }

        /// <summary>
        /// Entries are collected first and removed afterwards, so the archive's entry collection is
        /// not changed while it is being enumerated. The extension compare is case-sensitive, and a
        /// name without a '.' is compared whole.
        /// </summary>
        private void RemoveFile(ZipFile zipFile,string fileExt)
        {
            var entries = zipFile.Entries;
            List<ZipEntry> removeEntries = new List<ZipEntry>();
            foreach (ZipEntry entry in entries)
            {
                string ext = entry.FileName.Substring(entry.FileName.LastIndexOf('.') + 1,
                    entry.FileName.Length - entry.FileName.LastIndexOf('.') - 1);
                if (ext == fileExt)
                {
                    removeEntries.Add(entry);
                }
            }

            foreach (ZipEntry entry in removeEntries)
            {
                zipFile.RemoveEntry(entry);
            }
        }
    }
}
