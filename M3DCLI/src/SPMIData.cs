/*
 * Wraps a native PMI pointer as an SShape. ID, name, visibility, selection and SVL ID go through
 * the generic shape_* calls, and each of these calls is guarded by a null check, so an unbound
 * wrapper gives 0, null, false or -1. The color, alpha and restore members do nothing, and the
 * wrapper has no properties or children. The class stores the pointer it is given and has no code
 * that frees it.
 */
using System;
using System.Collections;
using SyriNex;

namespace M3DCLI
{
    /// <summary>
    /// A PMI (product manufacturing information) item of a model: its ID, name and visibility
    /// come from the native PMI.
    /// </summary>
    public class SPMIData : SShape
    {
        /// <summary>
        /// May be null; every native call below is then skipped.
        /// </summary>
        private unsafe M3D.PMI* nativePMI;

        public unsafe SPMIData(M3D.PMI* nativePMI)
        {
            this.nativePMI = nativePMI;
        }

        public unsafe M3D.PMI* GetNative()
        {
            return this.nativePMI;
        }

        /// <summary>
        /// Gets the ID; 0 without a native PMI.
        /// </summary>
        public virtual unsafe ulong GetID()
        {
            if (this.nativePMI != null)
            {
                // The cast to M3D.Shape* lets the shared shape_* functions act on the PMI, as
                // SModel and SMeasure do with their own native pointers.
                return NativeMethods.shape_getid((M3D.Shape*)this.nativePMI);
            }
            return 0;
        }

        public virtual unsafe string GetName()
        {
            if (this.nativePMI != null)
            {
                return NativeMethods.shape_getname((M3D.Shape*)this.nativePMI);
            }
            return null;
        }

        public virtual unsafe void SetName(string name)
        {
            if (this.nativePMI != null)
            {
                NativeMethods.shape_setname((M3D.Shape*)this.nativePMI, name);
            }
        }

        /// <summary>
        /// PMIs have no property lookup here, so every key gives null.
        /// </summary>
        public virtual string GetPropertyByKey(string key)
        {
            return null;
        }

        public virtual unsafe bool Visible()
        {
            if (this.nativePMI != null)
            {
                return NativeMethods.shape_isvisible((M3D.Shape*)this.nativePMI);
            }
            return false;
        }

        public virtual unsafe void SetVisible(bool visible)
        {
            if (this.nativePMI != null)
            {
                NativeMethods.shape_setvisible((M3D.Shape*)this.nativePMI, visible);
            }
        }

        /// <summary>
        /// PMIs carry no color here, and the color, alpha and restore setters below are empty.
        /// </summary>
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

        public virtual void Restore()
        {
        }

        public virtual unsafe void SetSelected(bool selected)
        {
            if (this.nativePMI != null)
            {
                NativeMethods.shape_setselected((M3D.Shape*)this.nativePMI, selected);
            }
        }

        public virtual unsafe bool IsSelected()
        {
            if (this.nativePMI != null)
            {
                return NativeMethods.shape_isselected((M3D.Shape*)this.nativePMI);
            }
            return false;
        }

        public virtual bool Clear()
        {
            // Always true, since the wrapper holds nothing to clear.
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
            if (this.nativePMI != null)
            {
                // Uses the generic shape call rather than the model-specific one SModel uses; -1
                // when unbound, as in SModel.
                return NativeMethods.shape_getsvlid((M3D.Shape*)this.nativePMI);
            }
            return -1;
        }
    }
}
