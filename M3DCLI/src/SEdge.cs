/*
 * Wraps a native edge for the shape interface. Only the ID, body ID, selection and SVL ID reach
 * the native edge, each guarded by a null check with a fixed fallback. The other shape members are
 * no-ops or return fixed values, so name, colour and visibility can't be changed through an edge.
 */
using System;
using System.Collections;
using SyriNex;

namespace M3DCLI
{
    /// <summary>
    /// An edge of a body. Like SFace, it keeps no shape state of its own: the ID, selection and
    /// body come from the native edge.
    /// </summary>
    public class SEdge : SShape, IDisposable
    {
        /// <summary>
        /// Set once in the constructor and never changed; it may be null, and every member checks
        /// for that.
        /// </summary>
        private unsafe M3D.Edge* nativeEdge;

        public unsafe SEdge(M3D.Edge* nativeEdge)
        {
            this.nativeEdge = nativeEdge;
        }

        public unsafe M3D.Edge* GetNative()
        {
            return this.nativeEdge;
        }

        /// <summary>
        /// Gets the ID; 0 without a native edge.
        /// </summary>
        public virtual unsafe ulong GetID()
        {
            if (this.nativeEdge != null)
            {
                // The edge is cast to a shape so that the shared shape calls can read it.
                return NativeMethods.shape_getid((M3D.Shape*)this.nativeEdge);
            }
            return 0;
        }

        /// <summary>
        /// Gets the ID of the body the edge belongs to; -1 without a native edge.
        /// </summary>
        public unsafe int GetBodyId()
        {
            if (this.nativeEdge != null)
            {
                return NativeMethods.edge_getbodyid(this.nativeEdge);
            }
            return -1;
        }

        public virtual string GetName()
        {
            return null;
        }

        public virtual void SetName(string name)
        {
        }

        public virtual string GetPropertyByKey(string key)
        {
            return null;
        }

        public virtual bool Visible()
        {
            // An edge always reports itself visible, whatever the native state.
            return true;
        }

        public virtual void SetVisible(bool visible)
        {
        }

        public virtual Color GetColor()
        {
            return null;
        }

        public virtual void SetColor(Color color)
        {
        }

        public virtual void SetAlpha(float alpha)
        {
        }

        public virtual void ResetAlpha()
        {
        }

        public virtual void RestoreColor()
        {
        }

        public virtual void RestoreAlpha()
        {
        }

        /// <summary>
        /// Restore, like the colour and alpha members above, leaves the edge untouched.
        /// </summary>
        public virtual void Restore()
        {
        }

        public virtual unsafe void SetSelected(bool selected)
        {
            if (this.nativeEdge != null)
            {
                NativeMethods.shape_setselected((M3D.Shape*)this.nativeEdge, selected);
            }
        }

        public virtual unsafe bool IsSelected()
        {
            if (this.nativeEdge != null)
            {
                return NativeMethods.shape_isselected((M3D.Shape*)this.nativeEdge);
            }
            return false;
        }

        public virtual bool Clear()
        {
            return true;
        }

        public virtual ArrayList GetChildren()
        {
            return null;
        }

        public virtual string GetSVLPath()
        {
            return null;
        }

        public virtual unsafe int GetSVLId()
        {
            if (this.nativeEdge != null)
            {
                // Read from the native edge; -1 means there is none.
                return NativeMethods.shape_getsvlid((M3D.Shape*)this.nativeEdge);
            }
            return -1;
        }

        public void Dispose()
        {
            // Only suppresses finalization; the native edge is not released here.
            GC.SuppressFinalize(this);
        }
    }
}
