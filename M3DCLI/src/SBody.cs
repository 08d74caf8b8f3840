using System;
using SyriNex;
using System.Collections;
using System.Collections.Generic;

namespace M3DCLI
{
    /// <summary>
    /// S body.
    /// </summary>
    public class SBody : SShape, IDisposable
    {
        #region private data
        private unsafe M3D.Body* nativeBody;
        private ArrayList faces;
        private ArrayList edges;
        #endregion // private data

        public unsafe SBody(M3D.Body* nativeBody)
        {
            // Holds only the native body pointer. This wrapper never frees the body.
            this.nativeBody = nativeBody;
        }

        #region new destroy
        protected virtual void Dispose(bool disposeManagedResources)
        {
            // Nothing is released, and nativeBody stays set after Dispose.
            if (disposeManagedResources)
            {
                // dispose managed resources
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion new destroy

        #region SShape interface
        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <returns>The name.</returns>
        public virtual string GetName()
        {
            // As in SFace, these SShape members keep no state. Getters return null or true, and
            // setters discard their input.
            return null;
        }

        /// <summary>
        /// Sets the name.
        /// </summary>
        /// <param name="name">Name.</param>
        public virtual void SetName(string name)
        {
        }

        /// <summary>
        /// Gets the property by key.
        /// </summary>
        /// <returns>The property by key.</returns>
        /// <param name="key">Key.</param>
        public virtual string GetPropertyByKey(string key)
        {
            return null;
        }

        /// <summary>
        /// Visible this instance.
        /// </summary>
        /// <returns><c>true</c>, if ble was visibed, <c>false</c> otherwise.</returns>
        public virtual bool Visible()
        {
            // Always true, regardless of the native body.
            return true;
        }

        /// <summary>
        /// Gets the color.
        /// </summary>
        /// <returns>The color.</returns>
        public virtual SyriNex.Color GetColor()
        {
            return null;
        }

        /// <summary>
        /// Sets the color.
        /// </summary>
        /// <param name="color">Color.</param>
        public virtual void SetColor(SyriNex.Color color)
        {
        }

        /// <summary>
        /// Sets the alpha.
        /// </summary>
        /// <param name="alpha">Alpha.</param>
        public virtual void SetAlpha(float alpha)
        {
        }

        /// <summary>
        /// Resets the alpha.
        /// </summary>
        public virtual void ResetAlpha()
        {
        }

        /// <summary>
        /// Restores the color.
        /// </summary>
        public virtual void RestoreColor()
        {
        }

        /// <summary>
        /// Restores the alpha.
        /// </summary>
        public virtual void RestoreAlpha()
        {
        }

        /// <summary>
        /// Restore this instance.
        /// </summary>
        public virtual void Restore()
        {
        }

        /// <summary>
        /// Clear this instance.
        /// </summary>
        /// <returns><c>true</c>, if ble was cleared, <c>false</c> otherwise.</returns>
        public virtual bool Clear()
        {
            // Always true.
            return true;
        }

        /// <summary>
        /// Gets the children.
        /// </summary>
        /// <returns>The children.</returns>
        public virtual ArrayList GetChildren()
        {
            // Null, not an empty list, so callers must check before iterating.
            return null;
        }

        /// <summary>
        /// Gets the S VL path.
        /// </summary>
        /// <returns>The S VL path.</returns>
        public virtual string GetSVLPath()
        {
            return null;
        }

        /// <summary>
        /// Gets the ID; 0 without a native body.
        /// </summary>
        public virtual unsafe ulong GetID()
        {
            if (this.nativeBody != null)
            {
                return NativeMethods.shape_getid((M3D.Shape*)this.nativeBody);
            }
            return 0;
        }

        /// <summary>
        /// Gets the SVL ID; -1 without a native body.
        /// </summary>
        public virtual unsafe int GetSVLId()
        {
            if (this.nativeBody != null)
            {
                return NativeMethods.shape_getsvlid((M3D.Shape*)this.nativeBody);
            }
            return -1;
        }

        public virtual unsafe void SetVisible(bool visible)
        {
            if (this.nativeBody != null)
            {
                NativeMethods.shape_setvisible((M3D.Shape*)this.nativeBody, visible);
            }
        }

        public virtual unsafe void SetSelected(bool selected)
        {
            if (this.nativeBody != null)
            {
                NativeMethods.shape_setselected((M3D.Shape*)this.nativeBody, selected);
            }
        }

        public virtual unsafe bool IsSelected()
        {
            if (this.nativeBody != null)
            {
                return NativeMethods.shape_isselected((M3D.Shape*)this.nativeBody);
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Gets the faces, read from the native body on first request; null without a native body.
        /// </summary>
        public unsafe List<SFace> GetFaces()
        {
            if (this.faces == null && this.nativeBody != null)
            {
                this.faces = new ArrayList();
                int count = NativeMethods.body_getfacecount(this.nativeBody);
                for (int i = 0; i < count; i++)
                {
                    this.faces.Add(new SFace(NativeMethods.body_getface(this.nativeBody, i)));
                }
            }
            return this.faces == null ? null : new List<SFace>((SFace[])this.faces.ToArray(typeof(SFace)));
        }

        /// <summary>
        /// Gets the edges, read from the native body on first request; null without a native body.
        /// </summary>
        public unsafe List<SEdge> GetEdges()
        {
            if (this.edges == null && this.nativeBody != null)
            {
                this.edges = new ArrayList();
                int count = NativeMethods.body_getedgecount(this.nativeBody);
                for (int i = 0; i < count; i++)
                {
                    this.edges.Add(new SEdge(NativeMethods.body_getedge(this.nativeBody, i)));
                }
            }
            return this.edges == null ? null : new List<SEdge>((SEdge[])this.edges.ToArray(typeof(SEdge)));
        }

        /// <summary>
        /// Gets the ID of the model the body belongs to; -1 without a native body.
        /// </summary>
        public unsafe int GetModelId()
        {
            if (this.nativeBody != null)
            {
                return NativeMethods.body_getmodelid(this.nativeBody);
            }
            return -1;
        }

        /// <summary>
        /// Init the specified nativeBody.
        /// </summary>
        /// <param name="nativeBody">Native body.</param>
        private unsafe void Init(M3D.Body* nativeBody)
        {
            this.nativeBody = nativeBody;
        }
    }
}
