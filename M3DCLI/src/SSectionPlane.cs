/*
 * Wraps one native section plane as an SShape. It can be built from a normal and a point, which it
 * only stores, or from a native pointer, and the stored vectors and the native plane are never
 * synced. Each native-backed member checks the pointer and falls back to a default when it is
 * null. The remaining SShape members are empty or return fixed values.
 */
using SyriNex;
using System;
using System.Runtime.InteropServices;
using System.Collections;

namespace M3DCLI
{
	 public class SSectionPlane : SShape, IDisposable
    {
		private SyriNex.Vector3 normalVector;
        private SyriNex.Vector3 point;
        unsafe private M3D.SectionPlane *sectionPlane;
        private UInt64 m_createId;

        public SSectionPlane(SyriNex.Vector3 normalVector, SyriNex.Vector3 point)
        {
            // No native plane is attached here, so the native-backed members give their defaults
            // until SetSectionPlane supplies one.
            this.normalVector = normalVector;
            this.point = point;
        }
        unsafe public SSectionPlane(M3D.SectionPlane* native)
        {
            // normalVector and point keep their default values for a plane built this way, because
            // GetNormalVector and GetPoint do not read the native plane.
            this.sectionPlane = native;
        }

        public SyriNex.Vector3 GetNormalVector()
        {
            return normalVector;
        }

        public SyriNex.Vector3 GetPoint()
        {
            return point;
        }

        public virtual unsafe void SetVisible([MarshalAs(UnmanagedType.I1)] bool visible)
        {
            // Setters do nothing without a native plane, and the value is not kept anywhere until
            // one is attached.
            M3D.SectionPlane * pPlane=sectionPlane;
            if((void*)pPlane!=null)
            {
                M3D.SectionPlane.SectionPlane_SetVisible(pPlane, visible);
            }
        }

        public virtual unsafe bool Visible()
        {
            bool flag = false;
            M3D.SectionPlane * pPlane=sectionPlane;
            if((void*)pPlane!=null)
            {
                flag = M3D.SectionPlane.SectionPlane_Visible(pPlane);
            }
            return flag;
        }

        unsafe public void SetSectionPlane(M3D.SectionPlane * native)
        {
            // Replaces the pointer without releasing the old one; this wrapper never frees what it
            // points to.
            this.sectionPlane = native;
        }

        unsafe public M3D.SectionPlane * GetSectionPlane()
        {
            return this.sectionPlane;
        }

        /// <summary>
        /// Gets the ID; 0 when no native plane is attached.
        /// </summary>
        unsafe public virtual UInt64 GetID()
        {
            M3D.SectionPlane * pPlane=sectionPlane;
            if((void*)pPlane!=null)
            {
                // Reads the plane through the generic shape functions by casting it to M3D.Shape*,
                // as GetName, SetName, GetColor and the selection calls also do.
                return NativeMethods.shape_getid((M3D.Shape*)pPlane);
            }
            return 0;
        }

        unsafe public virtual string GetName()
        {
            M3D.SectionPlane * pPlane=sectionPlane;
            if((void*)pPlane!=null)
            {
                // Returns null, not an empty string, when no plane is attached.
                return NativeMethods.shape_getname((M3D.Shape*)pPlane);
            }
            return null;
        }

        unsafe public virtual void SetName(string name)
        {
            M3D.SectionPlane * pPlane=sectionPlane;
            if((void*)pPlane!=null)
            {
                NativeMethods.shape_setname((M3D.Shape*)pPlane, name);
            }
        }

        /// <summary>
        /// Returns null when no native plane is attached.
        /// </summary>
        unsafe public virtual SyriNex.Color GetColor()
        {
            M3D.SectionPlane * pPlane=sectionPlane;
            if((void*)pPlane!=null)
            {
                M3D.Color color = NativeMethods.shape_getcolor((M3D.Shape*)pPlane);
                // Copies the four channels into a new managed Color object.
                return new SyriNex.Color(color.m_r, color.m_g, color.m_b, color.m_a);
            }
            return null;
        }

        unsafe public virtual void SetSelected([MarshalAs(UnmanagedType.I1)] bool selected)
        {
            M3D.SectionPlane * pPlane=sectionPlane;
            if((void*)pPlane!=null)
            {
                NativeMethods.shape_setselected((M3D.Shape*)pPlane, selected);
            }
        }

        unsafe public virtual bool IsSelected()
        {
            M3D.SectionPlane * pPlane=sectionPlane;
            if((void*)pPlane!=null)
            {
                return NativeMethods.shape_isselected((M3D.Shape*)pPlane);
            }
            return false;
        }

        /// <summary>
        /// This member and those below it up to GetSVLId keep no data: the setters ignore their
        /// arguments, and the getters return null, 0 or false.
        /// </summary>
        public virtual string GetPropertyByKey(string key)
        {
            return null;
        }

        public virtual void SetColor(SyriNex.Color color)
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

        public virtual bool Clear()
        {
            return false;
        }

        public virtual ArrayList GetChildren()
        {
            return null;
        }

        public virtual string GetSVLPath()
        {
            return null;
        }
        public virtual int GetSVLId()
        {
            return 0;
        }

        unsafe public virtual UInt64 GetCreateId()
        {
            M3D.SectionPlane * pPlane=sectionPlane;
            if((void*)pPlane!=null)
            {
                // The create id lives on the native plane, so a plane without one reports 0 and
                // SetCreateId does nothing.
                return M3D.SectionPlane.SectionPlane_GetCreateId(pPlane);
            }
            return 0;
        }

        unsafe public virtual void SetCreateId(UInt64 id)
        {
            M3D.SectionPlane * pPlane=sectionPlane;
            if((void*)pPlane!=null)
            {
                M3D.SectionPlane.SectionPlane_SetCreateId(pPlane, id);
            }
        }

        unsafe public void SetShowCappingPlane([MarshalAs(UnmanagedType.I1)] bool flag)
        {
            M3D.SectionPlane * pPlane=sectionPlane;
            if((void*)pPlane!=null)
            {
                M3D.SectionPlane.SectionPlane_SetShowCappingPlane(pPlane, flag);
            }
        }

        unsafe public bool GetShowCappingPlane()
        {
            // Defaults to true when no native plane is attached, unlike Visible and IsSelected,
            // which default to false. GetShowClipPlane does the same.
            bool flag = true;
            M3D.SectionPlane * pPlane=sectionPlane;
            if((void*)pPlane!=null)
            {
                flag = M3D.SectionPlane.SectionPlane_GetShowCappingPlane(pPlane);
            }
            return flag;
        }

        unsafe public void SetShowClipPlane([MarshalAs(UnmanagedType.I1)] bool flag)
        {
            M3D.SectionPlane * pPlane=sectionPlane;
            if((void*)pPlane!=null)
            {
                M3D.SectionPlane.SectionPlane_SetShowClipPlane(pPlane, flag);
            }
        }

        unsafe public bool GetShowClipPlane()
        {
            bool flag = true;
            M3D.SectionPlane * pPlane=sectionPlane;
            if((void*)pPlane!=null)
            {
                flag = M3D.SectionPlane.SectionPlane_GetShowClipPlane(pPlane);
            }
            return flag;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.I1)] bool disposing)
        {
            if (disposing == true)
            {
                // ReleaseResources holds no code, so disposing leaves the native plane pointer and
                // the stored vectors untouched.
                this.ReleaseResources();
            }
        }

        private void ReleaseResources()
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
	}
}
