/*
 * Wraps a native model view held by pointer. Nearly every method checks that pointer and forwards
 * to Module1 or NativeMethods; with no view, setters do nothing and getters fall back to null, 0,
 * false, an empty list or VIEW_USAGE_UNKNOWN. Camera settings travel as name-value properties on
 * the view's camera node. The preview image path and the per-instance attributes live only in this
 * managed object and are never passed to the native view. Delete ends the link: it asks the viewer
 * given to SetViewer to drop the view from its top model, then clears the pointer so later calls
 * take the no-view path.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace M3DCLI
{
    public class SModelView
    {
        /// <summary>
        /// Null for a view built with the parameterless constructor, or after Delete. Every
        /// native-backed method tests it before use.
        /// </summary>
        private unsafe M3D.ModelView* nativeModelView;
        /// <summary>
        /// Used only by Delete. If SetViewer was never called, Delete clears the pointer without
        /// removing the view from the top model.
        /// </summary>
        private Viewer cliViewer;
        private string m_previewImage;
        /// <summary>
        /// Created on the first AddInstanceAttribute call, so it stays null until then.
        /// </summary>
        private Dictionary<int, SInstanceAttribute> m_instanceAttributes;
        public unsafe SModelView(M3D.ModelView* nativeModelView)
        {
            this.nativeModelView = nativeModelView;
            this.m_previewImage = null;
        }

        /// <summary>
        /// Leaves the native pointer null, and nothing in this class sets it later. Such a view
        /// only holds the preview path, the viewer and the instance attributes.
        /// </summary>
        public SModelView()
        {
            this.m_previewImage = null;
        }

        /// <summary>
        /// Makes a new native view of the given type and name. Its ID is a new one from the engine.
        /// </summary>
        public unsafe SModelView(int type, string name)
        {
            this.nativeModelView = NativeMethods.modelview_create();
            this.m_previewImage = null;
            // The type is set before the name. If modelview_create gives a null pointer, both
            // calls are skipped by their own null checks.
            this.SetViewType(type);
            this.SetName(name);
        }

        public unsafe void SetName(string name)
        {
            M3D.ModelView* nativeModelView = this.nativeModelView;
            if (nativeModelView != null)
            {
                NativeMethods.modelview_setname(nativeModelView, name);
            }
        }

        /// <summary>
        /// Null when there is no view.
        /// </summary>
        public unsafe string GetName()
        {
            M3D.ModelView* nativeModelView = this.nativeModelView;
            string result = null;
            if (nativeModelView != null)
            {
                result = NativeMethods.modelview_getname(nativeModelView);
            }
            return result;
        }

        /// <summary>
        /// Stores the camera settings (name to value) on the view's camera.
        /// </summary>
        public unsafe void SetCamera(Dictionary<string, string> camera)
        {
            M3D.ModelView* nativeModelView = this.nativeModelView;
            if (nativeModelView != null && camera != null)
            {
                // The camera pointer is cast to a model node so that the generic model property
                // calls can store its settings.
                M3D.Model* cameraNode = (M3D.Model*)M3DCLI.Module1.GetCamera(nativeModelView);
                foreach (KeyValuePair<string, string> pair in camera)
                {
                    NativeMethods.model_setproperty(cameraNode, pair.Key, pair.Value);
                }
            }
        }

        /// <summary>
        /// The camera settings (name to value) the view's camera holds, as SetCamera takes them;
        /// empty without a view.
        /// </summary>
        public unsafe Dictionary<string, string> GetCamera()
        {
            Dictionary<string, string> camera = new Dictionary<string, string>();
            M3D.ModelView* nativeModelView = this.nativeModelView;
            if (nativeModelView != null)
            {
                M3D.Model* cameraNode = (M3D.Model*)M3DCLI.Module1.GetCamera(nativeModelView);
                int count = NativeMethods.model_getpropertycount(cameraNode);
                for (int i = 0; i < count; i++)
                {
                    // Uses indexer assignment rather than Add. If the node reports the same key at
                    // two indices, the later index wins instead of throwing.
                    camera[NativeMethods.model_getpropertykey(cameraNode, i)] = NativeMethods.model_getpropertyvalue(cameraNode, i);
                }
            }
            return camera;
        }

        /// <summary>
        /// Records how one model instance looks in this view. The entry is keyed by the instance's
        /// plcPathID when that is a number, and replaces an earlier entry with that key.
        /// </summary>
        public void AddInstanceAttribute(Dictionary<string, string> attribute)
        {
            if (attribute == null)
            {
                return;
            }
            if (this.m_instanceAttributes == null)
            {
                this.m_instanceAttributes = new Dictionary<int, SInstanceAttribute>();
            }
            SInstanceAttribute instanceAttribute = new SInstanceAttribute(attribute);
            int key;
            string plcPathId;
            // The fallback key is used when plcPathID is missing or does not parse as an int.
            if (!attribute.TryGetValue("plcPathID", out plcPathId) || !int.TryParse(plcPathId, out key))
            {
                // The entry count can equal a key already in use. With one entry keyed 1 (from
                // plcPathID "1"), the next attribute without a usable plcPathID also gets key 1
                // and replaces it. With entries keyed 5 and 9, it gets key 2.
                key = this.m_instanceAttributes.Count;
            }
            this.m_instanceAttributes[key] = instanceAttribute;
        }

        /// <summary>
        /// Null until an instance attribute is added. The live dictionary is returned.
        /// </summary>
        public Dictionary<int, SInstanceAttribute> GetInstanceAttributeDictionary()
        {
            return this.m_instanceAttributes;
        }

        /// <summary>
        /// The IDs of the notes shown in this view; empty when there is no view.
        /// </summary>
        public unsafe ArrayList GetNoteList()
        {
            ArrayList list = new ArrayList();
            M3D.ModelView* nativeModelView = this.nativeModelView;
            if (nativeModelView != null)
            {
                // The IDs are added to a new list, so adding to or removing from the returned list
                // does not change the view. Notes are added through AddNoteId.
                list.AddRange(NativeMethods.modelview_getnoteids(nativeModelView));
            }
            return list;
        }

        public unsafe ArrayList GetPMIList()
        {
            ArrayList list = new ArrayList();
            M3D.ModelView* nativeModelView = this.nativeModelView;
            if (nativeModelView != null)
            {
                // Empty without a view, the same as GetNoteList.
                list.AddRange(NativeMethods.modelview_getpmiids(nativeModelView));
            }
            return list;
        }

        public unsafe ArrayList GetSectionList()
        {
            ArrayList list = new ArrayList();
            M3D.ModelView* nativeModelView = this.nativeModelView;
            if (nativeModelView != null)
            {
                // Empty without a view. Section IDs are added with AddSectionPlaneId.
                list.AddRange(NativeMethods.modelview_getsectionids(nativeModelView));
            }
            return list;
        }

        public void SetViewer(Viewer cliViewer)
        {
            this.cliViewer = cliViewer;
        }
        public unsafe M3D.ModelView* GetModelView()
        {
            return this.nativeModelView;
        }

        public unsafe System.ValueType GetModelViewPtr()
        {
            // Boxes the pointer as an IntPtr so callers without unsafe code can hold it. It is
            // IntPtr.Zero when there is no view.
            return (System.IntPtr)this.nativeModelView;
        }

        public unsafe void SetID(int id)
        {
            M3D.ModelView* nativeModelView = this.nativeModelView;
            if (nativeModelView != null)
            {
                M3DCLI.Module1.SetID(nativeModelView, id);
            }
        }

        public unsafe int GetID()
        {
            M3D.ModelView* nativeModelView = this.nativeModelView;
            int result;
            if (nativeModelView != null)
            {
                result = M3DCLI.Module1.GetID(nativeModelView);
            }
            else
            {
                // 0 is also returned after Delete, because Delete clears the pointer.
                result = 0;
            }
            return result;
        }

        public unsafe bool Delete()
        {
            M3D.ModelView* nativeModelView = this.nativeModelView;
            if (nativeModelView != null)
            {
                if (this.cliViewer != null)
                {
                    // The ID is read from the native view before the pointer is cleared below. The
                    // top model removes the view by that ID.
                    this.cliViewer.GetTopModel().RemoveModelView(M3DCLI.Module1.GetID(nativeModelView));
                }
                // Cleared whether or not a viewer was set, so after this every method takes its
                // no-view path.
                this.nativeModelView = (M3D.ModelView*)((void*)0);
            }
            // Always true, even when there was no view to delete.
            return 1 != 0;
        }

        public void SetPreviewImagePath(string previewImagePath)
        {
            this.m_previewImage = previewImagePath;
        }

        public string GetPreviewImagePath()
        {
            return this.m_previewImage;
        }

        public unsafe void SetViewType(int type)
        {
            M3D.ModelView* nativeModelView = this.nativeModelView;
            if (nativeModelView != null)
            {
                // The int is cast straight to the native enum without any check, so callers must
                // pass a value that ViewTypeEnum defines.
                M3DCLI.Module1.SetViewType(nativeModelView, (M3D.ModelView.ViewTypeEnum)type);
            }
        }

        public unsafe int GetViewType()
        {
            M3D.ModelView* nativeModelView = this.nativeModelView;
            int result;
            if (nativeModelView != null)
            {
                result = (int)M3DCLI.Module1.GetViewType(nativeModelView);
            }
            else
            {
                result = 0;
            }
            return result;
        }

        public unsafe void SetSvlUseType(SModelViewSvlUseType type)
        {
            M3D.ModelView* nativeModelView = this.nativeModelView;
            if (nativeModelView != null)
            {
                // Passed to the native view as the enum's int value.
                M3DCLI.Module1.SetSvlUseType(nativeModelView, (int)type);
            }
        }

        public unsafe SModelViewSvlUseType GetSvlUseType()
        {
            M3D.ModelView* nativeModelView = this.nativeModelView;
            SModelViewSvlUseType result;
            if (nativeModelView != null)
            {
                result = (SModelViewSvlUseType)M3DCLI.Module1.GetSvlUseType(nativeModelView);
            }
            else
            {
                // VIEW_USAGE_UNKNOWN marks the no-view case. It cannot be told apart from a view
                // that actually reports that value.
                result = SModelViewSvlUseType.VIEW_USAGE_UNKNOWN;
            }
            return result;
        }

        public unsafe void AddNoteId(int id)
        {
            M3D.ModelView* nativeModelView = this.nativeModelView;
            if (nativeModelView != null)
            {
                M3DCLI.Module1.AddNoteId(nativeModelView, id);
            }
        }

        public unsafe void AddPMIId(int id)
        {
            M3D.ModelView* nativeModelView = this.nativeModelView;
            if (nativeModelView != null)
            {
                M3DCLI.Module1.AddPMIId(nativeModelView, id);
            }
        }

        /// <summary>
        /// Returns 0 when IsOrthographic returns true and 1 otherwise. A missing view also yields 0, so 0
        /// alone does not show that a view exists.
        /// </summary>
        public unsafe int GetCameraProjectionType()
        {
            M3D.ModelView* nativeModelView = this.nativeModelView;
            int result = 0;
            if (nativeModelView != null)
            {
                int num;
                // The projection is read from the view's camera, the same node that SetCamera and
                // GetCamera use.
                if (M3DCLI.Module1.IsOrthographic(M3DCLI.Module1.GetCamera(nativeModelView)))
                {
                    num = 0;
                }
                else
                {
                    num = 1;
                }
                result = num;
            }
            return result;
        }

        public unsafe void SetIsInitView(bool bInit)
        {
            M3D.ModelView* nativeModelView = this.nativeModelView;
            if (nativeModelView != null)
            {
                M3DCLI.Module1.SetIsInitView(nativeModelView, bInit);
            }
        }

        public unsafe bool IsInitView()
        {
            M3D.ModelView* nativeModelView = this.nativeModelView;
            bool result;
            if (nativeModelView != null)
            {
                result = M3DCLI.Module1.IsInitView(nativeModelView);
            }
            else
            {
                result = false;
            }
            return result;
        }

        public unsafe bool GetUpDataModelState()
        {
            M3D.ModelView* nativeModelView = this.nativeModelView;
            bool result;
            if (nativeModelView != null)
            {
                // false is returned both when there is no view and when the flag is off.
                result = M3DCLI.Module1.GetUpDataModelState(nativeModelView);
            }
            else
            {
                result = false;
            }
            return result;
        }

        public unsafe void SetUpDataModel(bool state)
        {
            M3D.ModelView* nativeModelView = this.nativeModelView;
            if (nativeModelView != null)
            {
                M3DCLI.Module1.SetUpDataModel(nativeModelView, state);
            }
        }

        public unsafe void SetUpCamera(bool state)
        {
            M3D.ModelView* nativeModelView = this.nativeModelView;
            if (nativeModelView != null)
            {
                // The method is named SetUpCamera, but it forwards to Module1.SetUpDataCamera.
                M3DCLI.Module1.SetUpDataCamera(nativeModelView, state);
            }
        }

        public unsafe bool GetUpDataCameraState()
        {
            M3D.ModelView* nativeModelView = this.nativeModelView;
            bool result;
            if (nativeModelView != null)
            {
                result = M3DCLI.Module1.GetUpDataCameraState(nativeModelView);
            }
            else
            {
                result = false;
            }
            return result;
        }

        public unsafe void AddSignId(int id)
        {
            M3D.ModelView* nativeModelView = this.nativeModelView;
            if (nativeModelView != null)
            {
                M3DCLI.Module1.AddSignId(nativeModelView, id);
            }
        }

        public unsafe void AddSectionPlaneId(int id)
        {
            M3D.ModelView* nativeModelView = this.nativeModelView;
            if (nativeModelView != null)
            {
                // Goes through NativeMethods, unlike AddNoteId, AddPMIId and AddSignId, which go
                // through Module1.
                NativeMethods.modelview_addsectionid(nativeModelView, id);
            }
        }
    }
}
