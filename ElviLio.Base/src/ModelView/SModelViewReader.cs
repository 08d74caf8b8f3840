/*
 * Loads a JSON view description, either from a file whose extension is "view" or from a string,
 * and turns it into SModelView objects registered with the view manager. DecodeModel_Views first
 * collects the view ids listed for the current top model into modelViewDictionary. DecodeModelView
 * then creates only the views whose id is in that set, all inside one undo record. Later sections
 * attach PMI, note, sign and section-plane ids to views already in the manager, looked up by id. 0
 * is returned on success and -1 on failure, and any exception during parsing yields -1.
 */
using M3DCLI;
using Newtonsoft.Json.Linq;
using ElviLio.SViewExtension;
using System;
using System.Collections.Generic;
using System.IO;
using UnDoCLI;

namespace ElviLio.Base.ModelView
{
    /// <summary>
    /// 视图文件阅读器，读取*.view文件，解析并创建视图
    /// </summary>
    public class SModelViewReader
    {
        /// <summary>
        /// Supplies the view control (undo recorder, top model, viewer) and receives every view
        /// created here.
        /// </summary>
        private SModelViewManager _modelViewManager;

        private string _viewFile;

        /// <summary>
        /// Holds the raw file bytes and stays null unless ReadModelViewFile found a name ending in
        /// "view"; while it is null, DecodeModelViewArray skips parsing and returns 0.
        /// </summary>
        private MemoryStream _modelViewStream;

        /// <summary>
        /// Keys are the view ids permitted for the top model, filled by DecodeModel_Views; the
        /// values are left null and only the keys are consulted. The dictionary is not cleared
        /// between decodes, so ids persist across calls.
        /// </summary>
        public Dictionary<UInt64, SModelView> modelViewDictionary = new Dictionary<ulong, SModelView>();

        #region 构造方法
        public SModelViewReader(SModelViewManager modelViewManager, string fileName)
        {
            this._modelViewManager = modelViewManager;
            this._viewFile = fileName;
        }
        #endregion

        /// <summary>
        /// 读取视图文件
        /// </summary>
        /// <returns></returns>
        public int ReadModelViewFile()
        {
            // The text after the last '.' must be exactly "view", case-sensitive: "a.b.view"
            // passes, "a.VIEW" does not.
            if (this._viewFile.Substring(_viewFile.LastIndexOf('.') + 1) == "view")
            {
                this._modelViewStream = new MemoryStream();
                System.IO.FileStream fs = new System.IO.FileStream(_viewFile, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                // The whole file goes into one buffer, so its length must fit in an int.
                byte[] array = new byte[fs.Length];
                fs.Read(array, 0, (int)fs.Length);
                this._modelViewStream.Write(array, 0, (int)fs.Length);
                fs.Close();
            }
            return this.DecodeModelViewArray();
        }

        private int DecodeModelViewArray()
        {
            int res = 0;
            if (_modelViewStream != null)
            {
                // The preceding Write left the position at the end, so without this rewind
                // ReadToEnd would return an empty string.
                _modelViewStream.Seek(0, SeekOrigin.Begin);
                string viewJson = new StreamReader(_modelViewStream).ReadToEnd();
                res = DecodeModelViewFromJson(viewJson);
            }
            return res;
        }


        /// <summary>
        /// 解析Json,在视图管理器中创建视图
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public int DecodeModelViewFromJson(string json)
        {
            // Stays -1 when neither model_views nor views is present, so a document with neither
            // counts as a failure.
            int result = -1;

            try
            {
                if(json.Equals(""))
                {
                    return -1;
                }

                JObject root = JObject.Parse(json);

                #region 根节点Json
                if (root["version"] != null)
                {
                    string semanticVersion = root["version"].ToString();
                }
                #endregion

                #region ModelViews 视图数组
                JArray model_ViewsJArray = null;
                if (root["model_views"] != null)
                {
                    model_ViewsJArray = (JArray)root["model_views"];
                    // A -1 here, meaning no view ids for the top model, stops decoding before any
                    // view is created.
                    result = DecodeModel_Views(model_ViewsJArray);
                    if (result != 0)
                    {
                        return result;
                    }
                }
                #endregion

                #region  Views 视图类型
                bool isCreateView = false;
                JArray viewsJArray = null;
                if (root["views"] != null)
                {
                    viewsJArray = (JArray)root["views"];
                }
                if (viewsJArray != null)
                {
                    // All views created below are grouped into one undo step; EndRecord sits in
                    // finally so the record is closed even if creating a view throws.
                    _modelViewManager.ViewControl.GetUnDoRecorder().BeginRecord(Utils.ControlResource.FindString("UnDoName_ImportView"));

                    try
                    {
                        foreach (JObject viewObject in viewsJArray)
                        {
                            // result ends as the last view's value, but a single success sets
                            // isCreateView, which forces the final result to 0.
                            result = DecodeModelView(viewObject);
                            if(result == 0)
                            {
                                isCreateView = true;
                            }
                        }
                    }
                    finally
                    {
                        _modelViewManager.ViewControl.GetUnDoRecorder().EndRecord(true);
                    }
                }
                if(isCreateView)
                {
                    result = 0;
                }
                #endregion

                #region  PMI PMIID
                if (root["view_pmis"] != null)
                {
                    // Each entry pairs a view id with a list of PMI ids, and entries whose view is
                    // not in the manager are skipped. An entry with an id but no pmis array makes
                    // the foreach throw, which the outer catch turns into -1.
                    foreach (JObject pmi_idObject in (JArray)root["view_pmis"])
                    {
                        if (pmi_idObject["id"] != null)
                        {
                            int viewId = Convert.ToInt32(pmi_idObject["id"].ToString());
                            SModelView modelView = _modelViewManager.GetView(viewId);
                            if (modelView != null)
                            {
                                foreach (JValue pmi_ids in (JArray)pmi_idObject["pmis"])
                                {
                                    modelView.AddPMIId(Convert.ToInt32(pmi_ids.ToString()));
                                }
                            }
                        }
                    }
                }
                #endregion

                #region  ViewsId
                if (root["view_views"] != null)
                {
                    JArray view_viewsJArray = (JArray)root["view_views"];
                }
                #endregion

                #region  Note注释
                if (root["view_notes"] != null)
                {
                    // Same pattern as the PMI section, adding note ids to the matching view.
                    foreach (JObject view_noteObject in (JArray)root["view_notes"])
                    {
                        if (view_noteObject["id"] != null)
                        {
                            int viewId = Convert.ToInt32(view_noteObject["id"].ToString());
                            SModelView modelView = _modelViewManager.GetView(viewId);
                            if (modelView != null)
                            {
                                foreach (JValue noteIds in (JArray)view_noteObject["notes"])
                                {
                                    modelView.AddNoteId(Convert.ToInt32(noteIds.ToString()));
                                }
                            }
                        }
                    }
                }
                #endregion

                #region 标记(无用)
                if (root["view_signs"] != null)
                {
                    // Same pattern, adding sign ids to the matching view.
                    foreach (JObject view_signObject in (JArray)root["view_signs"])
                    {
                        if (view_signObject["id"] != null)
                        {
                            int viewId = Convert.ToInt32(view_signObject["id"].ToString());
                            SModelView modelView = _modelViewManager.GetView(viewId);
                            if (modelView != null)
                            {
                                foreach(JValue signIds in (JArray)view_signObject["signs"])
                                {
                                    modelView.AddSignId(Convert.ToInt32(signIds.ToString()));
                                }
                            }
                        }
                    }
                }
                #endregion

                #region  截面
                if (root["view_sections"] != null)
                {
                    // Same pattern, adding section-plane ids to the matching view.
                    foreach (JObject view_sectionObject in (JArray)root["view_sections"])
                    {
                        if (view_sectionObject["id"] != null)
                        {
                            int viewId = Convert.ToInt32(view_sectionObject["id"].ToString());
                            SModelView modelView = _modelViewManager.GetView(viewId);
                            if (modelView != null)
                            {
                                foreach(JValue sectionPlaneIds in (JArray)view_sectionObject["sections"])
                                {
                                    modelView.AddSectionPlaneId(Convert.ToInt32(sectionPlaneIds.ToString()));
                                }
                            }
                        }
                    }
                }
                #endregion
                // Marks the viewer as having loaded views; this is reached whenever no exception
                // occurred, whatever result holds.
                _modelViewManager.ViewControl.GetNViewer().SetIsViewLoad(true);
            }
            catch (Exception)
            {
                return -1;
            }
            return result;
        }

        /// <summary>
        /// Scans model_views for the first entry whose id equals the top model's prototype id and
        /// copies that entry's views list into modelViewDictionary. It returns -1 when no id was
        /// added, for instance when no entry matches or the matching entry has a missing or empty
        /// views array. Example: with prototype id 5 and entries {id:3}, {id:5, views:[1,2]}, keys
        /// 1 and 2 are added and 0 is returned.
        /// </summary>
        private int DecodeModel_Views(JArray model_ViewsJArray)
        {
            int result = 0;
            bool contain_Mv = false;
            foreach (JObject mdObject in model_ViewsJArray)
            {
                if (mdObject["id"] != null)
                {
                    int id = Convert.ToInt32(mdObject["id"].ToString());
                    if (id == _modelViewManager.ViewControl.GetTopModel().GetProtoTypeId())
                    {
                        if (mdObject["views"] == null)
                        {
                            break;
                        }
                        foreach (JValue vi in (JArray)mdObject["views"])
                        {
                            // Dictionary.Add throws on a repeated id, including an id left over
                            // from an earlier call.
                            modelViewDictionary.Add((UInt64)Convert.ToUInt32(vi.ToString()), null);
                            contain_Mv = true;
                        }
                        break;
                    }
                }
            }
            if (!contain_Mv)
            {
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// Creates one view when its id is in the allowed set. Objects without an id, or with an id
        /// outside the set, are skipped without error, and every path returns 0.
        /// </summary>
        private int DecodeModelView(JObject modelViewObject)
        {
            int result = 0;
            if (modelViewObject["id"] == null)
            {
                return result;
            }
            uint viewId = Convert.ToUInt32(modelViewObject["id"].ToString());
            // viewId is a uint and widens to the UInt64 key, so id 7 in the JSON matches key 7.
            if (!modelViewDictionary.ContainsKey(viewId))
            {
                return result;
            }

            string name = "";
            if (modelViewObject["name"] != null)
            {
                name = modelViewObject["name"].ToString();
            }
            SModelView modelView = new SModelView(1,name);
            // A missing usageType leaves the enum's default (zero) value.
            SModelViewSvlUseType svlUseType = default(SModelViewSvlUseType);
            if (modelViewObject["usageType"] != null)
            {
                svlUseType = (SModelViewSvlUseType)(Convert.ToUInt16(modelViewObject["usageType"].ToString()));
            }
            modelView.SetSvlUseType(svlUseType);
            modelView.SetID((int)viewId);
            if (modelViewObject["isActivated"] != null)
            {
                bool isInitView = Convert.ToBoolean(modelViewObject["isActivated"].ToString());
                modelView.SetIsInitView(isInitView);
            }
            if (modelViewObject["camera"] != null)
            {
                JObject cameraObject = (JObject)modelViewObject["camera"];
                DecodeCamera(modelView, cameraObject);
                // The camera and data-model flags are set only when their JSON objects exist.
                modelView.SetUpCamera(true);
            }
            if (modelViewObject["insAttributes"] != null)
            {
                JObject insAttributesObject = (JObject)modelViewObject["insAttributes"];
                DecodeInsAttributes(modelView, insAttributesObject);
                modelView.SetUpDataModel(true);
            }
            // The view is added to the manager before its undo entry is recorded, and the view
            // named "OriginalView" gets no undo entry.
            _modelViewManager.Add(modelView);

            if (modelView.GetName() != "OriginalView")
            {
                _modelViewManager.ViewControl.GetUnDoRecorder().CreateModelView(modelView, _modelViewManager.ViewControl.GetTopModel());
            }
            return result;
        }

        /// <summary>
        /// 解析cameraObject到ModelView中
        /// </summary>
        /// <param name="modelView"></param>
        /// <returns></returns>
        private int DecodeCamera(SModelView modelView, JObject cameraObject)
        {
            int result = 0;
            // Walks the camera object's properties in order and stores each name with its value as
            // text; nested objects or arrays become their JSON text. An empty object yields an
            // empty dictionary.
            JProperty jp = (JProperty)cameraObject.First;
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            for (; jp != null; jp = (JProperty)jp.Next)
            {
                string name = jp.Name;
                string value = jp.Value.ToString();
                dictionary.Add(name, value);
            }
            modelView.SetCamera(dictionary);
            return result;
        }

        /// <summary>
        /// 解析insAttributesObject到ModelView中
        /// </summary>
        /// <param name="modelView"></param>
        /// <returns></returns>
        private int DecodeInsAttributes(SModelView modelView, JObject insAttributesObject)
        {
            int result = 0;
            // Each property name is an instance path, and its value must be an object or the cast
            // throws. One dictionary is built per instance: "path" is always present, while
            // plcPathID, visible, matrix and color are added only when their keys exist.
            JProperty jp = (JProperty)insAttributesObject.First;

            for (; jp != null; jp = (JProperty)jp.Next)
            {
                Dictionary<string, string> dictionary = new Dictionary<string, string>();
                string insPath = jp.Name;
                dictionary.Add("path", insPath);
                JObject insObject = (JObject)jp.Value;

                if (insObject["plcPath"] != null)
                {
                    string plcPath = insObject["plcPath"].ToString();
                    dictionary.Add("plcPathID", plcPath);
                }
                if (insObject["visible"] != null)
                {
                    string visible = insObject["visible"].ToString();
                    dictionary.Add("visible", visible);
                }

                // The JSON key "matix" is stored under the dictionary key "matrix".
                if (insObject["matix"] != null)
                {
                    string matrix = insObject["matix"].ToString();
                    dictionary.Add("matrix", matrix);
                }
                if (insObject["color"] != null)
                {
                    string color = insObject["color"].ToString();
                    dictionary.Add("color", color);
                }

                modelView.AddInstanceAttribute(dictionary);
            }
            return result;
        }
    }
}
