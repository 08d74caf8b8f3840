using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using SyriNex;

namespace M3DCLI{
    /// <summary>
    /// M3D Model
    /// </summary>
    public partial class SModel : SShape, IDisposable
    {
        #region event data
        /// <summary>
        /// Event for model lod switched.
        /// </summary>
        /// <param name="sModel">S model.</param>
        /// <param name="iLevel">I level.</param>
        public delegate void EventDelegateLodSwitch(SModel sModel, int iLevel);

        /// <summary>
        /// Occurs when LodS withed.
        /// </summary>
        public event EventDelegateLodSwitch LodSwithed;

        /// <summary>
        /// Raises the <see cref="M3DCLI.SModel.LodSwithed"/> event.
        /// </summary>
        protected void raise_LodSwithed(SModel value0, int value1) { EventDelegateLodSwitch oEvent = this.LodSwithed; if (oEvent != null) oEvent(value0, value1); }
        #endregion

        #region private data
        // native model
        protected unsafe M3D.Model* nativeModel;

		// parent model
		protected SModel parentModel;

        // child of models
        protected ArrayList children;

        // model name
        protected string modelName;

		// model properties
		protected SProperties properties;

        // body lists
        protected ArrayList bodies;
        // lod switch callback function object
        protected GCHandle m_LodSwitchCBHandle;
        #endregion // private data

        /// <summary>
        /// Fields are reset before Init runs, so a model starts with no name and no parent until
        /// AddChild, InsertChild or SetParent sets one.
        /// </summary>
        public unsafe SModel(M3D.Model* nativeModel)
        {
            this.nativeModel = null;
            this.modelName = null;

			this.parentModel = null;
			this.Init(nativeModel);
        }

		/// <summary>
		/// Gets the copy.
		/// </summary>
		/// <returns>The copy.</returns>
		public SModel GetCopy()
		{
			return null;
		}

        /// <summary>
        /// Gets the model.
        /// </summary>
        /// <returns>The model.</returns>
        public virtual unsafe M3D.Model* GetModel()
        {
            // May be null. Every wrapper method here checks it, and then does nothing or returns a
            // default.
            return this.nativeModel;
        }

        /// <summary>
        /// Gets the model ptr.
        /// </summary>
        /// <returns>The model ptr.</returns>
        public unsafe System.ValueType GetModelPtr(){
            // Boxed IntPtr for callers that cannot use unsafe pointers.
            return (System.IntPtr)this.nativeModel;
        }

        /// <summary>
        /// Sets the initialize highlight color.
        /// </summary>
        /// <param name="isHighlight">If set to <c>true</c> is highlight.</param>
        /// <param name="resub">If set to <c>true</c> resub.</param>
        public virtual void SetInitHighlight(bool isHighlight, bool resub)
        {
            // Applies to this model first. When resub is set, it then recurses through the whole
            // subtree, and every child entry must be an SModel or the foreach cast throws.
            this.SetInitHighlight(isHighlight);
            if (resub)
            {
                ArrayList children = this.children;
                if (children != null)
                {
                    foreach (SModel sModel in children)
                    {
                        sModel.SetInitHighlight(isHighlight, resub);
                    }
                }
            }
        }

        /// <summary>
        /// Restores color, alpha and visibility; with resub, of the whole subtree too.
        /// </summary>
        public virtual void Restore(bool resub)
        {
            this.Restore();
            if (resub)
            {
                ArrayList children = this.children;
                if (children != null)
                {
                    foreach (SModel sModel in children)
                    {
                        sModel.Restore(resub);
                    }
                }
            }
        }

        /// <summary>
        /// Is model selectable.
        /// </summary>
        /// <returns><c>true</c>, if selectable was ised, <c>false</c> otherwise.</returns>
        public unsafe bool Selectable()
        {
            M3D.Model* nativeModel = this.nativeModel;
            bool result;
            if (nativeModel != null)
            {
                // Selectable is overloaded: with one argument it is used to read the flag, with three
                // arguments to set it.
                result = M3DCLI.Module1.Selectable(nativeModel);
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Sets the selectable.
        /// </summary>
        /// <param name="selectable">If set to <c>true</c> selectable.</param>
        /// <param name="resub">If set to <c>true</c> resub.</param>
        public unsafe void Selectable(bool selectable, bool resub)
        {
            M3D.Model* nativeModel = this.nativeModel;
            if (nativeModel != null)
            {
                M3DCLI.Module1.Selectable(nativeModel, selectable, resub);
            }
        }

        /// <summary>
        /// Gets the children.
        /// </summary>
        /// <returns>The children.</returns>
        public virtual ArrayList GetChildren()
        {
            // Null until the first child is added. Callers get the live list, not a copy.
            return this.children;
        }

        /// <summary>
        /// Gets the properties.
        /// </summary>
        /// <returns>The properties.</returns>
        public virtual SProperties GetProperties()
        {
            // Built lazily on first request. InitProperties runs only while properties is null, so
            // later calls return the same filled instance.
            if (this.properties == null)
            {
                this.properties = new SProperties();
                this.InitProperties();
            }
            return this.properties;
        }

        /// <summary>
        /// Sets the world rotation.
        /// </summary>
        /// <param name="rotation">Rotation.</param>
        public unsafe void SetWorldRotation(SyriNex.Quaternion rotation)
        {
            M3D.Model* nativeModel = this.nativeModel;
            if (nativeModel != null)
            {
                M3D.Model* native = nativeModel;
                // rotation must not be null.
                M3D.Quaternion* address = rotation.Address();
                M3DCLI.Module1.SetWorldRotation(native, address);
            }
        }

        /// <summary>
        /// Clears the draw data.
        /// </summary>
        public unsafe void ClearDrawData()
        {
            M3D.Model* nativeModel = this.nativeModel;
            if (nativeModel != null)
            {
                M3DCLI.Module1.ClearDrawData(nativeModel);
            }
        }

        /// <summary>
        /// Gets the world transform.
        /// </summary>
        /// <returns>The world transform.</returns>
        public unsafe SyriNex.Matrix3x4 GetWorldTransform()
        {
            // Null when there is no native model; otherwise a new Matrix3x4 wrapper on every call.
            SyriNex.Matrix3x4 matrix3x = null;
            M3D.Model* nativeModel = this.nativeModel;
            if (nativeModel != null)
            {
                M3D.Matrix3x4* worldTransform = M3DCLI.Module1.GetWorldTransform(nativeModel);
                matrix3x = new SyriNex.Matrix3x4();
                matrix3x.FillByAddress(M3DCLI.Module1.GetMatrixAddress(worldTransform));
            }
            return matrix3x;
        }

        /// <summary>
        /// Sets the world transform.
        /// </summary>
        /// <param name="matrix">Matrix.</param>
        public unsafe void SetWorldTransform(SyriNex.Matrix3x4 matrix)
        {
            if (this.nativeModel != null)
            {
                M3D.Matrix3x4* matrix2 = matrix.Address();
                M3DCLI.Module1.SetWorldTransform(this.nativeModel, matrix2);
            }
        }

        /// <summary>
        /// Inserts the model view.
        /// </summary>
        /// <param name="iIndex">I index.</param>
        /// <param name="view">View.</param>
        public unsafe void InsertModelView(int iIndex, SModelView view)
        {
            if (this.nativeModel != null)
            {
                // view must not be null. A view whose native pointer is null is still passed on.
                M3DCLI.Module1.InsertModelView(this.nativeModel, iIndex, view.GetModelView());
            }
        }

        /// <summary>
        /// Moves the model view.
        /// </summary>
        /// <param name="viewId">View identifier.</param>
        /// <param name="preViewId">Pre view identifier.</param>
        public unsafe void MoveModelView(int viewId, int preViewId)
        {
            M3D.Model* nativeModel = this.nativeModel;
            if (nativeModel != null)
            {
                M3DCLI.Module1.MoveModelView(nativeModel, viewId, preViewId);
            }
        }

        /// <summary>
        /// Gets the count of bodies.
        /// </summary>
        /// <returns>The bodies count.</returns>
        public unsafe int GetBodiesCount()
        {
            M3D.Model* nativeModel = this.nativeModel;
            int result;
            if (nativeModel != null)
            {
                result = M3DCLI.Module1.GetBodiesCount(nativeModel);
            }
            else
            {
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// Adds the child.
        /// </summary>
        /// <param name="subModel">Sub model.</param>
        public unsafe void AddChild(SModel subModel)
        {
            // Does nothing without a native model, and then the parent is not set either.
            // Duplicates are allowed, so adding the same child twice lists it twice. subModel is
            // not removed from any earlier parent's list.
            if (this.nativeModel != null)
            {
                if (this.children == null)
                {
                    this.children = new ArrayList();
                }
                this.children.Add(subModel);
                // Keeps parentModel in step with the list, since GetOrigWldMartirx walks it
                // upward.
                subModel.parentModel = this;
            }
        }

        /// <summary>
        /// Removes the child.
        /// </summary>
        /// <param name="subModel">Sub model.</param>
        public unsafe void RemoveChild(SModel subModel)
        {
            // Only the first occurrence is removed. The child's parentModel is cleared once it is
            // no longer listed here.
            if (this.nativeModel != null)
            {
                ArrayList children = this.children;
                if (children != null)
                {
                    children.Remove(subModel);
                    if (subModel != null && subModel.parentModel == this && !children.Contains(subModel))
                    {
                        subModel.parentModel = null;
                    }
                }
            }
        }

        /// <summary>
        /// Inserts the child.
        /// </summary>
        /// <param name="subModel">Sub model.</param>
        /// <param name="iIdx">I index.</param>
        public unsafe void InsertChild(SModel subModel, int iIdx)
        {
            // Null models and negative indexes are ignored. An index equal to Count appends, and
            // an index above Count makes ArrayList.Insert throw.
            if (subModel != null && iIdx >= 0)
            {
                if (this.nativeModel != null)
                {
                    if (this.children == null)
                    {
                        this.children = new ArrayList();
                    }
                    this.children.Insert(iIdx, subModel);
                    subModel.parentModel = this;
                    return;
                }
            }
        }

        /// <summary>
        /// Gets the index.
        /// </summary>
        /// <returns>The index.</returns>
        /// <param name="subModel">Sub model.</param>
        public int GetIndex(SModel subModel)
        {
            int result;
            // -1 when there are no children, subModel is null, or subModel is not found. Otherwise
            // the first matching position.
            if (this.children != null && this.children.Count > 0 && subModel != null)
            {
                int num = -1;

				for (int i = 0; i < this.children.Count; i++)
				{
					if ((SModel)this.children[i] == subModel)
					{
						num = i;
						break;
					}
				}

				result = num;
            }
            else
            {
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <returns>The parent.</returns>
        public SModel GetParent()
        {
            return this.parentModel;
        }

		/// <summary>
		/// Sets the parent.
		/// </summary>
		/// <param name="model">Model.</param>
		public void SetParent(SModel model)
		{
			// Only the back reference changes. Neither model's children list is touched.
			this.parentModel = model;
		}

		/// <summary>
		/// Sets the material.
		/// </summary>
		/// <param name="material">Material.</param>
		/// <param name="resub">If set to <c>true</c>, the models below take the material too; callers that leave it out set the model alone.</param>
		public unsafe void SetMaterial(SMaterial material, bool resub = false)
		{
			if (this.nativeModel != null)
			{
				// material must not be null. A material without a native pointer is ignored.
				M3D.BaseMaterial* nativeMaterial = material.GetNatvie();
				if (nativeMaterial != null)
				{
					M3DCLI.Module1.SetMaterial(this.nativeModel, nativeMaterial, resub);
				}
			}
		}

		/// <summary>
		/// Gens the texture coords.
		/// </summary>
		/// <returns><c>true</c>, if texture coords was gened, <c>false</c> otherwise.</returns>
		/// <param name="force">If set to <c>true</c> force.</param>
		public unsafe bool GenTextureCoords(bool force)
		{
			M3D.Model* nativeModel = this.nativeModel;
			bool result;
			if (nativeModel != null)
			{
				result = M3DCLI.Module1.GenTextureCoords(nativeModel, force ? true : false);
			}
			else
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Gets the original sdaptation cal martirx.
		/// </summary>
		/// <returns>The original sdaptation cal martirx.</returns>
		public unsafe SyriNex.Matrix3x4 GetOrigPlcMartirx()
		{
            SyriNex.Matrix3x4 matrix3x = null;
			M3D.Model* nativeModel = this.nativeModel;
			if (nativeModel != null)
			{
                M3D.Matrix3x4* origPlcMatrix = M3DCLI.Module1.GetOrigPlcMatrix(nativeModel);
                matrix3x = new SyriNex.Matrix3x4();
                matrix3x.FillByAddress(M3DCLI.Module1.GetMatrixAddress(origPlcMatrix));
			}
            return matrix3x;
		}

		/// <summary>
		/// Sets the original sdaptation cal matrix.
		/// </summary>
		/// <param name="origPlcMatrix">Original sdaptation cal matrix.</param>
		public unsafe void SetOrigPlcMatrix(SyriNex.Matrix3x4 origPlcMatrix)
		{
			if (this.nativeModel != null)
			{
				M3D.Matrix3x4* matrix = origPlcMatrix.Address();
				M3DCLI.Module1.SetOrigPlcMatrix(this.nativeModel, matrix);
			}
		}

		/// <summary>
		/// Gets the original wld martirx.
		/// </summary>
		/// <returns>The original wld martirx.</returns>
		public unsafe SyriNex.Matrix3x4 GetOrigWldMartirx()
		{
			// Composes the placement chain from the root down, with the parent's world matrix on
			// the left and this model's placement on the right. Example: root P0, child P1 and
			// grandchild P2 give P0 × P1 for the child and P0 × P1 × P2 for the grandchild.
			SModel parentModel1 = this.parentModel;
			if (parentModel1 != null)
			{
                SyriNex.Matrix3x4 matrix3x1 = null;
				M3D.Model* nativeModel1 = this.nativeModel;
				if (nativeModel1 != null)
				{
                    M3D.Matrix3x4* origPlcMatrix = M3DCLI.Module1.GetOrigPlcMatrix(nativeModel1);
                    matrix3x1 = new SyriNex.Matrix3x4();
                    matrix3x1.FillByAddress(M3DCLI.Module1.GetMatrixAddress(origPlcMatrix));
				}
				// Recursion depth equals the number of ancestors.
				return parentModel1.GetOrigWldMartirx().Multiply(matrix3x1);
			}
            // A root's world matrix is just its own placement, or null without a native model.
            SyriNex.Matrix3x4 matrix3x = null;
			M3D.Model* nativeModel = this.nativeModel;
			if (nativeModel != null)
			{
                M3D.Matrix3x4* origPlcMatrix = M3DCLI.Module1.GetOrigPlcMatrix(nativeModel);
                matrix3x = new SyriNex.Matrix3x4();
                matrix3x.FillByAddress(M3DCLI.Module1.GetMatrixAddress(origPlcMatrix));
			}
            return matrix3x;
		}

		/// <summary>
		/// Sets the need clip.
		/// </summary>
		/// <param name="val">If set to <c>true</c> value.</param>
		public unsafe void SetNeedClip(bool val)
		{
			M3D.Model* nativeModel = this.nativeModel;
			if (nativeModel != null)
			{
                M3DCLI.Module1.SetNeedClip(nativeModel, val ? true : false);
			}
		}

		/// <summary>
		/// Sets the model rotation.
		/// </summary>
		/// <param name="rotation">Rotation.</param>
		public unsafe void SetModelRotation(SyriNex.Quaternion rotation)
		{
			M3D.Model* nativeModel = this.nativeModel;
			if (nativeModel != null)
			{
				M3D.Model* native = nativeModel;
				M3D.Quaternion* address = rotation.Address();
				M3DCLI.Module1.SetModelRotation(native, address);
			}
		}

		/// <summary>
		/// Sets the transparency.
		/// </summary>
		/// <param name="fTrans">F trans.</param>
		public unsafe void SetOriginTransparency(float fTrans)
		{
			M3D.Model* nativeModel = this.nativeModel;
			if (nativeModel != null)
			{
				M3DCLI.Module1.SetOriginTransparency(nativeModel, fTrans);
			}
		}

		/// <summary>
		/// Gets the transparency.
		/// </summary>
		/// <returns>The transparency.</returns>
		public unsafe float GetOriginTransparency()
		{
			M3D.Model* nativeModel = this.nativeModel;
			float transparent;
			if (nativeModel != null)
			{
				transparent = M3DCLI.Module1.GetOriginTransparency(nativeModel);
			}
			else
			{
				// With no native model the value is 1.
				transparent = 1f;
			}
			return transparent;
		}

		/// <summary>
		/// Sets the type of the draw.
		/// </summary>
		/// <param name="iType">I type.</param>
		/// <param name="relSub">If set to <c>true</c> rel sub.</param>
		public unsafe void SetDrawMode(int iType, bool relSub)
		{
			M3D.Model* nativeModel = this.nativeModel;
			if (nativeModel != null)
			{
				M3DCLI.Module1.SetDrawMode(nativeModel, iType, (relSub ? true : false));
			}
		}

		/// <summary>
		/// Gets the type of the draw.
		/// </summary>
		/// <returns>The draw type.</returns>
		public unsafe int GetDrawMode()
		{
			M3D.Model* nativeModel = this.nativeModel;
			int result;
			if (nativeModel != null)
			{
				result = M3DCLI.Module1.GetDrawMode(nativeModel);
			}
			else
			{
				// 0 with no native model.
				result = 0;
			}
			return result;
		}

		/// <summary>
		/// Removes the model PMI.
		/// </summary>
		/// <param name="PMIID">PMIID.</param>
		public unsafe void RemoveModelPMI(int PMIID)
		{
			M3D.Model* nativeModel = this.nativeModel;
			if (nativeModel != null)
			{
				M3DCLI.Module1.RemoveModelPMI(nativeModel, PMIID);
			}
		}

		/// <summary>
		/// Gets the lods.
		/// </summary>
		/// <returns>The lods.</returns>
		public unsafe ArrayList GetLods()
		{
			ArrayList arrayList = new ArrayList();
			M3D.Model* nativeModel1 = this.nativeModel;
			if (nativeModel1 != null)
			{
                // Without a LOD container the result is an empty list, not null.
                if (M3DCLI.Module1.GetLodGroup(nativeModel1) != null)
				{
                    M3D.CLods* lods = M3DCLI.Module1.GetLods(M3DCLI.Module1.GetLodGroup(this.nativeModel));
					if (lods != null)
					{
                        // Exactly one entry is visible: the one whose level equals the value
                        // GetActLevel reports. Example: 3 levels with GetActLevel at 1 give levels
                        // 0, 1 and 2 with visibility false, true, false.
                        for (int i = 0; i < M3DCLI.Module1.GetLodCount(lods); i++)
                        {
                            SLodData sLodDatum = new SLodData();

                            sLodDatum.SetLevel(i);
                            if (i == M3DCLI.Module1.GetActLevel(lods))
                            {
								sLodDatum.SetVisible(true);
							}
							else
							{
								sLodDatum.SetVisible(false);
							}
							arrayList.Add(sLodDatum);
						}
					}
				}
			}
			return arrayList;
		}

		/// <summary>
		/// Determines whether this instance has lod data.
		/// </summary>
		/// <returns><c>true</c> if this instance has lod data; otherwise, <c>false</c>.</returns>
		public unsafe bool HasLodData()
		{
			M3D.Model* nativeModel = this.nativeModel;
			if (nativeModel != null)
			{
                if (M3DCLI.Module1.GetLodGroup(nativeModel) != null)
				{
                    M3D.CLods* lods = M3DCLI.Module1.GetLods(M3DCLI.Module1.GetLodGroup(this.nativeModel));
					// True only when the container exists and holds at least one level.
					if (lods != null && M3DCLI.Module1.GetLodCount(lods) > 0)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Locks at the given level.
		/// </summary>
		/// <param name="level">Level.</param>
		public unsafe void LockAt(int level)
		{
			M3D.Model* nativeModel = this.nativeModel;
			if (nativeModel != null)
			{
                if (M3DCLI.Module1.GetLodGroup(nativeModel) != null)
				{
                    M3DCLI.Module1.LockAt(M3DCLI.Module1.GetLods(M3DCLI.Module1.GetLodGroup(this.nativeModel)), level);
				}
			}
		}

		/// <summary>
		/// Un the lock.
		/// </summary>
		public unsafe void UnLock()
		{
			M3D.Model* nativeModel = this.nativeModel;
			if (nativeModel != null)
			{
                if (M3DCLI.Module1.GetLodGroup(nativeModel) != null)
				{
                    M3DCLI.Module1.UnLock(M3DCLI.Module1.GetLods(M3DCLI.Module1.GetLodGroup(this.nativeModel)));
                    M3DCLI.Module1.UpdateLods(M3DCLI.Module1.GetLods(M3DCLI.Module1.GetLodGroup(this.nativeModel)));
				}
			}
		}

		/// <summary>
		/// Determines whether this instance is locked.
		/// </summary>
		/// <returns><c>true</c> if this instance is locked; otherwise, <c>false</c>.</returns>
		public unsafe bool IsLocked()
		{
			M3D.Model* nativeModel = this.nativeModel;
			bool result;
			if (nativeModel != null)
			{
                if (M3DCLI.Module1.GetLodGroup(nativeModel) != null)
				{
                    result = M3DCLI.Module1.IsLocked(M3DCLI.Module1.GetLods(M3DCLI.Module1.GetLodGroup(this.nativeModel)));
					return result;
				}
			}
			// false when there is no native model or LOD container.
			result = false;
			return result;
		}

		/// <summary>
		/// Gets the index of the act level.
		/// </summary>
		/// <returns>The act level.</returns>
		public unsafe int GetActLevel()
		{
			M3D.Model* nativeModel = this.nativeModel;
			int result;
			if (nativeModel != null)
			{
                if (M3DCLI.Module1.GetLodGroup(nativeModel) != null)
				{
                    result = M3DCLI.Module1.GetActLevel(M3DCLI.Module1.GetLods(M3DCLI.Module1.GetLodGroup(this.nativeModel)));
					return result;
				}
			}
			// -1 rather than 0, so a missing LOD container cannot be mistaken for level 0.
			result = -1;
			return result;
		}

		/// <summary>
		/// Gets the index of the lock level.
		/// </summary>
		/// <returns>The lock level, eg 0, 1, 2. return -1 if not find.</returns>
		public unsafe int GetLockLevel()
		{
			M3D.Model* nativeModel = this.nativeModel;
			int result;
			if (nativeModel != null)
			{
                if (M3DCLI.Module1.GetLodGroup(nativeModel) != null)
				{
                    result = M3DCLI.Module1.GetLockLevel(M3DCLI.Module1.GetLods(M3DCLI.Module1.GetLodGroup(this.nativeModel)));
					return result;
				}
			}
			// Same -1 default as GetActLevel.
			result = -1;
			return result;
		}

		/// <summary>
		/// Deletes the lod.
		/// </summary>
		/// <param name="level">Level.</param>
		public unsafe void DeleteLod(int level)
		{
			M3D.Model* nativeModel = this.nativeModel;
			if (nativeModel != null)
			{
                if (M3DCLI.Module1.GetLodGroup(nativeModel) != null)
				{
                    M3DCLI.Module1.DeleteLod(M3DCLI.Module1.GetLods(M3DCLI.Module1.GetLodGroup(this.nativeModel)), level);
				}
			}
		}

		/// <summary>
		/// Adds the lod.
		/// </summary>
		/// <returns>The lod.</returns>
		public unsafe SLodData AddLod()
		{
			// Stays null when there is no native model or Module1.AddLod returns null.
			SLodData sLodDatum = null; ;
            M3D.CLods* lods;

            M3D.Model* nativeModel = this.nativeModel;
            if (nativeModel != null)
            {
                if (M3DCLI.Module1.AddLod(nativeModel) != null)
                {
                    sLodDatum = new SLodData();
                    lods = M3DCLI.Module1.GetModelLods(this.nativeModel);
                    // The new entry is taken to be the last level. With 4 levels after the call,
                    // it is level 3.
                    int num = M3DCLI.Module1.GetLodCount(lods) - 1;
                    sLodDatum.SetLevel(num);
                    if (num == M3DCLI.Module1.GetActLevel(lods))
                    {
                        sLodDatum.SetVisible(true);
                    }
                    else
                    {
                        sLodDatum.SetVisible(false);
                    }
                }
            }

			return sLodDatum;
		}

		/// <summary>
		/// Inserts the lod.
		/// </summary>
		/// <returns>The lod.</returns>
		/// <param name="iLevel">I level.</param>
		public unsafe SLodData InsertLod(int iLevel)
		{
			SLodData sLodDatum = null;
			M3D.Model* nativeModel = this.nativeModel;
			if (nativeModel != null)
			{
                // Null result when Module1.InsertLod returns null.
                if (M3DCLI.Module1.InsertLod(nativeModel, iLevel) != null)
				{
					sLodDatum = new SLodData();
                    M3D.CLods* lods = M3DCLI.Module1.GetModelLods(this.nativeModel);
                    // The level is the requested iLevel as passed, not read back from the native
                    // side.
                    sLodDatum.SetLevel(iLevel);
                    if (iLevel == M3DCLI.Module1.GetActLevel(lods))
                    {
						sLodDatum.SetVisible(true);
					}
					else
					{
						sLodDatum.SetVisible(false);
					}
				}
			}
			return sLodDatum;
		}

		/// <summary>
		/// Lods the switch C.
		/// </summary>
		/// <returns><c>true</c>, if switch C was lodded, <c>false</c> otherwise.</returns>
		/// <param name="iLevel">I level.</param>
		/// <param name="userData">User data.</param>
		public unsafe bool LodSwitchCB(int iLevel, void* userData)
		{
			// Copied to a local so the null check and the call see the same delegate even if a
			// handler unsubscribes in between.
			EventDelegateLodSwitch eventDelegateLodSwithed = this.LodSwithed;
			if (eventDelegateLodSwithed != null)
			{
				eventDelegateLodSwithed(this, iLevel);
			}
			// Always true, whether or not a handler is attached.
			return true;
		}

		/// <summary>
		/// Moves to.
		/// </summary>
		/// <param name="srcID">Src identifier.</param>
		/// <param name="desID">Des identifier.</param>
		public unsafe void MoveTo(int srcID, int desID)
		{
			M3D.Model* nativeModel = this.nativeModel;
			if (nativeModel != null)
			{
                if (M3DCLI.Module1.GetLodGroup(nativeModel) != null)
				{
                    M3DCLI.Module1.MoveTo(M3DCLI.Module1.GetLods(M3DCLI.Module1.GetLodGroup(this.nativeModel)), srcID, desID);
				}
			}
		}

		/// <summary>
		/// Gets the count of the lod.
		/// </summary>
		/// <returns>The lod count.</returns>
		public unsafe int GetLodCount()
		{
			M3D.Model* nativeModel = this.nativeModel;
			int result;
			if (nativeModel != null)
			{
                if (M3DCLI.Module1.GetLodGroup(nativeModel) != null)
				{
                    result = M3DCLI.Module1.GetLodCount(M3DCLI.Module1.GetLods(M3DCLI.Module1.GetLodGroup(this.nativeModel)));
					return result;
				}
			}
            // 0 when there is no native model or LOD container.
            result = 0;
			return result;
		}

        /// <summary>
        /// Clears the lod data.
        /// </summary>
        /// <param name="iLevel">I level.</param>
        public unsafe void ClearLodData(int iLevel)
        {
            M3D.Model* nativeModel = this.nativeModel;
            if (nativeModel != null)
            {
                if (M3DCLI.Module1.GetLodGroup(nativeModel) != null)
                {
                    // Guarded by the LOD container check, but the level is cleared through the
                    // model itself.
                    M3DCLI.Module1.ClearLodData(this.nativeModel, iLevel);
                }
            }
        }

        #region new destroy
        /// <summary>
        /// Dispose the specified disposeManagedResources.
        /// </summary>
        /// <param name="disposeManagedResources">If set to <c>true</c> dispose managed resources.</param>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposeManagedResources)
        {
            // Exactly one path runs per call: managed cleanup when disposing, native finalization
            // otherwise.
            if (disposeManagedResources){
                this.DisposeManaged();
            } else {
                this.FinalizeNative();
            }
        }

        /// <summary>
        /// Dispose this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // After explicit disposal the runtime no longer calls this object's finalizer.
            GC.SuppressFinalize(this);
        }
        #endregion new destroy
    }
}
