using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using SyriNex;

namespace M3DCLI{
    /// <summary>
    /// M3D Model: native binding, shape members and the model queries.
    /// </summary>
    public partial class SModel
    {
        /// <summary>
        /// Init the specified nativeModel.
        /// </summary>
        /// <param name="nativeModel">Native model.</param>
        private unsafe void Init(M3D.Model* nativeModel)
        {
            // Binds the wrapper and hooks LodSwitchCB to the native LOD switch. The handle keeps
            // the delegate alive while the native model may call it.
            this.nativeModel = nativeModel;
            if (nativeModel != null)
            {
                LodSwitchDelegate lodSwitchCB = new LodSwitchDelegate(this.LodSwitchCB);
                this.m_LodSwitchCBHandle = GCHandle.Alloc(lodSwitchCB);
                NativeMethods.model_setlodswitchcb(nativeModel, Marshal.GetFunctionPointerForDelegate(lodSwitchCB), null);
            }
        }

        /// <summary>
        /// Fills the property list from the native model, replacing what it held.
        /// </summary>
        public unsafe void InitProperties()
        {
            if (this.properties == null)
            {
                this.properties = new SProperties();
            }
            this.properties.clear();
            M3D.Model* nativeModel = this.nativeModel;
            if (nativeModel != null)
            {
                int count = NativeMethods.model_getpropertycount(nativeModel);
                for (int i = 0; i < count; i++)
                {
                    this.properties.AddProperty(NativeMethods.model_getpropertykey(nativeModel, i), NativeMethods.model_getpropertyvalue(nativeModel, i));
                }
            }
        }

        /// <summary>
        /// Sets the initialize highlight.
        /// </summary>
        /// <param name="isHighlight">If set to <c>true</c> is highlight.</param>
        public unsafe void SetInitHighlight(bool isHighlight)
        {
            M3D.Model* nativeModel = this.nativeModel;
            if (nativeModel != null)
            {
                NativeMethods.model_setinithighlight(nativeModel, isHighlight);
            }
        }

        /// <summary>
        /// Is the model highlighted at start.
        /// </summary>
        public unsafe bool IsHightlight()
        {
            M3D.Model* nativeModel = this.nativeModel;
            bool result = false;
            if (nativeModel != null)
            {
                result = NativeMethods.model_isinithighlight(nativeModel);
            }
            return result;
        }

        /// <summary>
        /// Releases the managed caches, then the native binding.
        /// </summary>
        protected virtual void DisposeManaged()
        {
            if (this.properties != null)
            {
                this.properties.Dispose();
                this.properties = null;
            }
            this.bodies = null;
            this.FinalizeNative();
        }

        /// <summary>
        /// Unhooks the LOD switch callback and drops the native pointer. The native model itself
        /// belongs to the scene.
        /// </summary>
        protected virtual unsafe void FinalizeNative()
        {
            M3D.Model* nativeModel = this.nativeModel;
            if (nativeModel != null && this.m_LodSwitchCBHandle.IsAllocated)
            {
                NativeMethods.model_resetlodswitchcb(nativeModel, Marshal.GetFunctionPointerForDelegate((Delegate)this.m_LodSwitchCBHandle.Target));
            }
            if (this.m_LodSwitchCBHandle.IsAllocated)
            {
                this.m_LodSwitchCBHandle.Free();
            }
            this.nativeModel = null;
        }

        #region SShape interface
        /// <summary>
        /// Gets the ID; 0 without a native model.
        /// </summary>
        public virtual unsafe ulong GetID()
        {
            M3D.Model* nativeModel = this.nativeModel;
            if (nativeModel != null)
            {
                return NativeMethods.shape_getid((M3D.Shape*)nativeModel);
            }
            return 0;
        }

        /// <summary>
        /// Gets the name, read from the native model when there is one.
        /// </summary>
        public virtual unsafe string GetName()
        {
            M3D.Model* nativeModel = this.nativeModel;
            if (nativeModel != null)
            {
                this.modelName = NativeMethods.shape_getname((M3D.Shape*)nativeModel);
            }
            return this.modelName;
        }

        public virtual unsafe void SetName(string name)
        {
            this.modelName = name;
            M3D.Model* nativeModel = this.nativeModel;
            if (nativeModel != null)
            {
                NativeMethods.shape_setname((M3D.Shape*)nativeModel, name);
            }
        }

        public virtual string GetPropertyByKey(string key)
        {
            return this.GetProperties().getProperty(key);
        }

        public virtual unsafe bool Visible()
        {
            M3D.Model* nativeModel = this.nativeModel;
            bool result = false;
            if (nativeModel != null)
            {
                result = NativeMethods.shape_isvisible((M3D.Shape*)nativeModel);
            }
            return result;
        }

        public virtual unsafe void SetVisible(bool visible)
        {
            M3D.Model* nativeModel = this.nativeModel;
            if (nativeModel != null)
            {
                NativeMethods.shape_setvisible((M3D.Shape*)nativeModel, visible);
            }
        }

        /// <summary>
        /// Gets the color; null without a native model.
        /// </summary>
        public virtual unsafe SyriNex.Color GetColor()
        {
            SyriNex.Color color = null;
            M3D.Model* nativeModel = this.nativeModel;
            if (nativeModel != null)
            {
                M3D.Color nativeColor = NativeMethods.shape_getcolor((M3D.Shape*)nativeModel);
                color = new SyriNex.Color(nativeColor.m_r, nativeColor.m_g, nativeColor.m_b, nativeColor.m_a);
            }
            return color;
        }

        public virtual unsafe void SetColor(SyriNex.Color color)
        {
            M3D.Model* nativeModel = this.nativeModel;
            if (nativeModel != null && color != null)
            {
                NativeMethods.shape_setcolor((M3D.Shape*)nativeModel, color.Address());
            }
        }

        public virtual unsafe void SetAlpha(float alpha)
        {
            M3D.Model* nativeModel = this.nativeModel;
            if (nativeModel != null)
            {
                NativeMethods.shape_setalpha((M3D.Shape*)nativeModel, alpha);
            }
        }

        /// <summary>
        /// Makes the model opaque again.
        /// </summary>
        public virtual unsafe void ResetAlpha()
        {
            this.SetAlpha(1f);
        }

        public virtual unsafe void RestoreColor()
        {
            M3D.Model* nativeModel = this.nativeModel;
            if (nativeModel != null)
            {
                NativeMethods.shape_restorecolor((M3D.Shape*)nativeModel);
            }
        }

        public virtual unsafe void RestoreAlpha()
        {
            M3D.Model* nativeModel = this.nativeModel;
            if (nativeModel != null)
            {
                NativeMethods.shape_restorealpha((M3D.Shape*)nativeModel);
            }
        }

        /// <summary>
        /// Restores color, alpha and visibility to their initial values.
        /// </summary>
        public virtual unsafe void Restore()
        {
            M3D.Model* nativeModel = this.nativeModel;
            if (nativeModel != null)
            {
                NativeMethods.shape_restore((M3D.Shape*)nativeModel);
            }
        }

        public virtual unsafe void SetSelected(bool selected)
        {
            M3D.Model* nativeModel = this.nativeModel;
            if (nativeModel != null)
            {
                NativeMethods.shape_setselected((M3D.Shape*)nativeModel, selected);
            }
        }

        public virtual unsafe bool IsSelected()
        {
            M3D.Model* nativeModel = this.nativeModel;
            bool result = false;
            if (nativeModel != null)
            {
                result = NativeMethods.shape_isselected((M3D.Shape*)nativeModel);
            }
            return result;
        }

        /// <summary>
        /// Empties the wrapper: the children list and the native binding are dropped. False when
        /// there was no native model.
        /// </summary>
        public virtual unsafe bool Clear()
        {
            bool result = this.nativeModel != null;
            this.children = null;
            this.bodies = null;
            this.FinalizeNative();
            return result;
        }

        public virtual unsafe string GetSVLPath()
        {
            M3D.Model* nativeModel = this.nativeModel;
            string result = null;
            if (nativeModel != null)
            {
                result = NativeMethods.model_getsvlpath(nativeModel);
            }
            return result;
        }

        /// <summary>
        /// Gets the SVL ID; -1 without a native model.
        /// </summary>
        public virtual unsafe int GetSVLId()
        {
            M3D.Model* nativeModel = this.nativeModel;
            int result = -1;
            if (nativeModel != null)
            {
                result = NativeMethods.model_getsvlid(nativeModel);
            }
            return result;
        }

        /// <summary>
        /// The ID of the model's prototype, its definition in the SVL file: the SVL ID.
        /// </summary>
        public int GetProtoTypeId()
        {
            return this.GetSVLId();
        }
        #endregion

        /// <summary>
        /// Removes the model view with this ID from the model.
        /// </summary>
        /// <param name="viewId">View identifier.</param>
        public unsafe void RemoveModelView(int viewId)
        {
            M3D.Model* nativeModel = this.nativeModel;
            if (nativeModel != null)
            {
                NativeMethods.model_removeview(nativeModel, viewId);
            }
        }

        /// <summary>
        /// The native material the model is drawn with; null when it has none or no native model.
        /// </summary>
        public unsafe M3D.BaseMaterial* GetNativeMaterial()
        {
            return this.nativeModel != null ? NativeMethods.model_getmaterial(this.nativeModel) : null;
        }

        /// <summary>
        /// Gets the model views, a new wrapper for each native view; empty without a native model.
        /// </summary>
        public unsafe ArrayList GetModelViewList()
        {
            ArrayList viewList = new ArrayList();
            M3D.Model* nativeModel = this.nativeModel;
            if (nativeModel != null)
            {
                int count = NativeMethods.model_getviewcount(nativeModel);
                for (int i = 0; i < count; i++)
                {
                    viewList.Add(new SModelView(NativeMethods.model_getview(nativeModel, i)));
                }
            }
            return viewList;
        }

        /// <summary>
        /// Gets the model view with the id (a new wrapper); null when the model has none.
        /// </summary>
        public SModelView GetModleView(int viewId)
        {
            foreach (SModelView view in GetModelViewList())
            {
                if (view.GetID() == viewId)
                {
                    return view;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the bodies, read from the native model on first request; null without a native
        /// model.
        /// </summary>
        public unsafe List<SBody> GetBodies()
        {
            M3D.Model* nativeModel = this.nativeModel;
            if (this.bodies == null && nativeModel != null)
            {
                this.bodies = new ArrayList();
                int count = M3DCLI.Module1.GetBodiesCount(nativeModel);
                for (int i = 0; i < count; i++)
                {
                    this.bodies.Add(new SBody(NativeMethods.model_getbody(nativeModel, i)));
                }
            }
            return this.bodies == null ? null : new List<SBody>((SBody[])this.bodies.ToArray(typeof(SBody)));
        }

        /// <summary>
        /// Gets the PMIs of the model, a new wrapper for each.
        /// </summary>
        public unsafe ArrayList GetPMIList()
        {
            ArrayList pmiList = new ArrayList();
            M3D.Model* nativeModel = this.nativeModel;
            if (nativeModel != null)
            {
                int count = NativeMethods.model_getpmicount(nativeModel);
                for (int i = 0; i < count; i++)
                {
                    pmiList.Add(new SPMIData(NativeMethods.model_getpmi(nativeModel, i)));
                }
            }
            return pmiList;
        }

        /// <summary>
        /// Gets the color the model itself carries; null without a native model.
        /// </summary>
        public SyriNex.Color GetSelfColor()
        {
            return this.GetColor();
        }

        /// <summary>
        /// Makes color the model's initial color and shows it.
        /// </summary>
        public unsafe void SetInitColor(SyriNex.Color color)
        {
            M3D.Model* nativeModel = this.nativeModel;
            if (nativeModel != null && color != null)
            {
                NativeMethods.shape_setinitcolor((M3D.Shape*)nativeModel, color.Address());
            }
        }

        /// <summary>
        /// Gets the alpha; 1 without a native model.
        /// </summary>
        public unsafe float GetAlpha()
        {
            M3D.Model* nativeModel = this.nativeModel;
            float alpha = 1f;
            if (nativeModel != null)
            {
                alpha = NativeMethods.shape_getalpha((M3D.Shape*)nativeModel);
            }
            return alpha;
        }

        /// <summary>
        /// Sets the visibility the model returns to on Restore.
        /// </summary>
        public unsafe void SetOrigVisible(bool visible)
        {
            M3D.Model* nativeModel = this.nativeModel;
            if (nativeModel != null)
            {
                NativeMethods.shape_setorigvisible((M3D.Shape*)nativeModel, visible);
            }
        }

        /// <summary>
        /// Gets the placement matrix relative to the parent; null without a native model.
        /// </summary>
        public unsafe SyriNex.Matrix3x4 GetPlcMatrix()
        {
            SyriNex.Matrix3x4 matrix3x = null;
            M3D.Model* nativeModel = this.nativeModel;
            if (nativeModel != null)
            {
                M3D.Matrix3x4* plcMatrix = NativeMethods.model_getplcmatrix(nativeModel);
                matrix3x = new SyriNex.Matrix3x4();
                matrix3x.FillByAddress(M3DCLI.Module1.GetMatrixAddress(plcMatrix));
            }
            return matrix3x;
        }

        public unsafe void SetPlcMatrix(SyriNex.Matrix3x4 plcMatrix)
        {
            if (this.nativeModel != null)
            {
                M3D.Matrix3x4* matrix = plcMatrix.Address();
                NativeMethods.model_setplcmatrix(this.nativeModel, matrix);
            }
        }

        /// <summary>
        /// Gets the world position; null without a native model.
        /// </summary>
        public SyriNex.Vector3 GetWorldPosition()
        {
            SyriNex.Matrix3x4 worldTransform = this.GetWorldTransform();
            if (worldTransform == null)
            {
                return null;
            }
            return worldTransform.Translation();
        }

        /// <summary>
        /// Moves the model to the world position, keeping its rotation and scale.
        /// </summary>
        public void SetWorldPosition(SyriNex.Vector3 position)
        {
            SyriNex.Matrix3x4 worldTransform = this.GetWorldTransform();
            if (worldTransform != null)
            {
                worldTransform.SetTranslation(position);
                this.SetWorldTransform(worldTransform);
            }
        }

        public void SetWorldPosition(float x, float y, float z)
        {
            this.SetWorldPosition(new SyriNex.Vector3(x, y, z));
        }

        /// <summary>
        /// Gets the world-space box around the visible mesh of the model and its sub-models; null
        /// without a native model.
        /// </summary>
        public unsafe SyriNex.BoundingBox GetWorldBoudingBox()
        {
            SyriNex.BoundingBox box = null;
            M3D.Model* nativeModel = this.nativeModel;
            if (nativeModel != null)
            {
                box = new SyriNex.BoundingBox();
                box.FillByAddress(NativeMethods.model_getworldbox(nativeModel, false));
            }
            return box;
        }

        /// <summary>
        /// Gets the world-space box around the mesh of the model and all its sub-models, hidden
        /// ones included; null without a native model.
        /// </summary>
        public unsafe SyriNex.BoundingBox GetTotalWorldBoundingBox()
        {
            SyriNex.BoundingBox box = null;
            M3D.Model* nativeModel = this.nativeModel;
            if (nativeModel != null)
            {
                box = new SyriNex.BoundingBox();
                box.FillByAddress(NativeMethods.model_getworldbox(nativeModel, true));
            }
            return box;
        }

        /// <summary>
        /// Gets the enclosed volume of the model's mesh in world units; negative for an inside-out
        /// mesh.
        /// </summary>
        public unsafe float GetVolume()
        {
            M3D.Model* nativeModel = this.nativeModel;
            float volume = 0f;
            if (nativeModel != null)
            {
                volume = NativeMethods.model_getvolume(nativeModel);
            }
            return volume;
        }

        /// <summary>
        /// Gets the path of the model in the scene, like "M3D|MAIN|PATH|0|3|7".
        /// </summary>
        public unsafe string GetPath()
        {
            M3D.Model* nativeModel = this.nativeModel;
            string path = null;
            if (nativeModel != null)
            {
                path = NativeMethods.model_getpath(nativeModel);
            }
            return path;
        }

        public unsafe int GetInstanceId()
        {
            M3D.Model* nativeModel = this.nativeModel;
            int result = 0;
            if (nativeModel != null)
            {
                result = NativeMethods.model_getinstanceid(nativeModel);
            }
            return result;
        }

        /// <summary>
        /// Is an assembly: a model with sub-models.
        /// </summary>
        public unsafe bool IsAssembly()
        {
            M3D.Model* nativeModel = this.nativeModel;
            bool result = false;
            if (nativeModel != null)
            {
                result = NativeMethods.model_getchildcount(nativeModel) > 0;
            }
            return result;
        }

        /// <summary>
        /// Has the native model's data finished loading.
        /// </summary>
        public unsafe bool LoadComplete()
        {
            M3D.Model* nativeModel = this.nativeModel;
            bool result = false;
            if (nativeModel != null)
            {
                result = NativeMethods.model_isloaded(nativeModel);
            }
            return result;
        }

        /// <summary>
        /// Reads the model's data again from the native model, with its sub-models.
        /// </summary>
        public void ReLoad()
        {
            this.ReLoad(true);
        }

        /// <summary>
        /// Drops the data cached from the native model (name, properties, bodies), so it is read
        /// again on the next request; with resub the sub-models are reloaded too.
        /// </summary>
        public void ReLoad(bool resub)
        {
            this.modelName = null;
            if (this.properties != null)
            {
                this.InitProperties();
            }
            this.bodies = null;
            if (resub && this.children != null)
            {
                foreach (SModel sModel in this.children)
                {
                    sModel.ReLoad(resub);
                }
            }
        }
    }
}
