/*
 * Turns a list of model views into one JSON text. A model_views entry ties the top model's
 * prototype id to the view ids. A views array holds each view's id, name, usage type and init
 * flag, plus its camera and instance attributes when the view keeps them. When IsSaveOther is set,
 * view_pmis, view_notes and view_sections each get one link object per view. Null entries in the
 * list are skipped everywhere, so all arrays cover the same views in the same order.
 */
using M3DCLI;
using Newtonsoft.Json.Linq;
using System.Collections;
using System.Collections.Generic;

namespace ElviLio.Base.ModelView
{
    /// <summary>
    /// 视图写对象: turns model views into the JSON that SModelViewReader decodes (model_views,
    /// views with their camera and instance attributes and, with IsSaveOther, the view_pmis,
    /// view_notes and view_sections links).
    /// </summary>
    public class SModelViewWriter
    {
        /// <summary>
        /// Used here only to reach the top model, whose prototype id heads model_views.
        /// </summary>
        private SModelViewManager _modelViewManager;
        private string _viewFile;

        /// <summary>
        /// Whether the PMI, note and section links of the views are written too.
        /// </summary>
        public bool IsSaveOther { get; set; } = true;

        public SModelViewWriter(SModelViewManager modelViewManager, string fileName)
        {
            this._modelViewManager = modelViewManager;
            this._viewFile = fileName;
        }

        public string GetModelViewText(List<SModelView> modelViews)
        {
            // Ids are added in list order, so model_views names exactly the views written to the
            // views array.
            JArray viewIds = new JArray();
            JArray viewsArray = new JArray();
            // Each link array gets one {"id":viewId, key:[ids]} object per non-null view, but they
            // reach the root only when IsSaveOther is set.
            JArray pmisArray = new JArray(), notesArray = new JArray(), sectionsArray = new JArray();
            foreach (SModelView modelView in modelViews)
            {
                if (modelView == null)
                    continue;
                int id = modelView.GetID();
                viewIds.Add(id);
                JObject viewObject = new JObject();
                viewObject.Add("id", id);
                viewObject.Add("name", modelView.GetName());
                viewObject.Add("usageType", (int)modelView.GetSvlUseType());
                // isActivated carries the flag for the view the model opens with.
                viewObject.Add("isActivated", modelView.IsInitView());
                // The view's camera and its instances' looks, which make the read view restore
                // them.
                if (modelView.GetUpDataCameraState())
                {
                    viewObject.Add("camera", JObject.FromObject(modelView.GetCamera()));
                }
                // A view that keeps model state but has a null dictionary writes no insAttributes
                // at all.
                if (modelView.GetUpDataModelState() && modelView.GetInstanceAttributeDictionary() != null)
                {
                    viewObject.Add("insAttributes", GetInsAttributes(modelView.GetInstanceAttributeDictionary()));
                }
                viewsArray.Add(viewObject);
                if (IsSaveOther)
                {
                    pmisArray.Add(GetLinks(id, "pmis", modelView.GetPMIList()));
                    notesArray.Add(GetLinks(id, "notes", modelView.GetNoteList()));
                    sectionsArray.Add(GetLinks(id, "sections", modelView.GetSectionList()));
                }
            }
            JObject modelObject = new JObject();
            // The control must have a top model here, since its prototype id is read without a
            // null check.
            modelObject.Add("id", _modelViewManager.ViewControl.GetTopModel().GetProtoTypeId());
            modelObject.Add("views", viewIds);
            JObject root = new JObject();
            // model_views is an array holding the single top model object.
            root.Add("model_views", new JArray(modelObject));
            root.Add("views", viewsArray);
            if (IsSaveOther)
            {
                root.Add("view_pmis", pmisArray);
                root.Add("view_notes", notesArray);
                root.Add("view_sections", sectionsArray);
            }
            return root.ToString();
        }

        /// <summary>
        /// The instances keyed by their paths, each with the entries SModelViewReader reads back
        /// (plcPath, visible, matix, color).
        /// </summary>
        private JObject GetInsAttributes(Dictionary<int, SInstanceAttribute> instances)
        {
            // Each pair is {JSON key, attribute key}: the attribute "plcPathID" is written as
            // "plcPath" and "matrix" as "matix". An attribute an instance lacks is left out of its
            // object.
            string[][] names = { new[] { "plcPath", "plcPathID" }, new[] { "visible", "visible" }, new[] { "matix", "matrix" }, new[] { "color", "color" } };
            JObject insAttributesObject = new JObject();
            foreach (SInstanceAttribute instance in instances.Values)
            {
                Dictionary<string, string> attribute = instance.GetAttribute();
                JObject insObject = new JObject();
                foreach (string[] name in names)
                {
                    if (attribute.ContainsKey(name[1]))
                    {
                        insObject.Add(name[0], attribute[name[1]]);
                    }
                }
                // Instances are keyed by their "path" attribute, which each must have; two
                // instances with the same path leave only the later one, as the indexer
                // overwrites.
                insAttributesObject[attribute["path"]] = insObject;
            }
            return insAttributesObject;
        }

        /// <summary>
        /// For example, view 7 with PMI ids 3 and 5 gives {"id":7,"pmis":[3,5]}.
        /// </summary>
        private JObject GetLinks(int viewId, string key, ArrayList ids)
        {
            JObject linkObject = new JObject();
            linkObject.Add("id", viewId);
            linkObject.Add(key, new JArray(ids.ToArray()));
            return linkObject;
        }
    }
}
