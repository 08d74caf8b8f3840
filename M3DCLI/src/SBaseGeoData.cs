/*
 * Sketch geometry state with a fallback: each shape member first asks GetNativeShape, which
 * returns null here, and uses the native shape when a subclass supplies one, otherwise the fields
 * kept in this class. The name, visibility and selection getters copy the native value into their
 * field, so the field holds the last value seen. The setters write the field first and then the
 * native shape when there is one. Colour, alpha and the restore members act only on a native shape
 * and keep nothing locally.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using SyriNex;

namespace M3DCLI
{
    /// <summary>
    /// Base of the sketch geometry (points, lines, curves, paths and virtual groups). A subclass
    /// bound to a native shape answers the shape members from it; otherwise they use the values
    /// kept here.
    /// </summary>
    public class SBaseGeoData : SShape
    {
        /// <summary>
        /// Set only by Init; GetType returns it without consulting any native shape.
        /// </summary>
        protected ShapeType m_type;
        protected string m_strName;
        /// <summary>
        /// Fallback ID, read by GetID only when there is no native shape; SetID never reaches the
        /// native shape, so once one is bound, a value set here is hidden.
        /// </summary>
        protected UInt64 m_id;
        /// <summary>
        /// The parent ID lives only in this field and is never read from or written to a native
        /// shape.
        /// </summary>
        protected UInt64 m_parentId;
        protected bool m_bVisible;
        protected bool m_bSelected;

        /// <summary>
        /// Free text that marks what kind of data this is, for example "BaseGeoGroup".
        /// </summary>
        public string Mark { get; set; }

        public SBaseGeoData()
        {
            // A new instance starts as generic geometry, visible and unselected; a subclass can
            // call Init again with its own type.
            Init(ShapeType.SHAPE_GEOMETRY);
        }

        /// <summary>
        /// Sets the type and starts the data visible and unselected.
        /// </summary>
        public void Init(ShapeType type)
        {
            m_type = type;
            m_bVisible = true;
            m_bSelected = false;
        }

        /// <summary>
        /// The native shape behind this data, or null when it has none.
        /// </summary>
        protected virtual unsafe M3D.Shape* GetNativeShape()
        {
            // With no native shape at this level, every member below falls back to the fields; a
            // subclass overrides this to bind one.
            return null;
        }

        /// <summary>
        /// This hides object.GetType, as in SViewShape.
        /// </summary>
        public virtual ShapeType GetType()
        {
            return m_type;
        }

        /// <summary>
        /// The native shape's ID when there is one, otherwise the ID set with SetID.
        /// </summary>
        public virtual unsafe UInt64 GetID()
        {
            M3D.Shape* shape = GetNativeShape();
            if (shape != null)
            {
                // A native ID wins over m_id whenever a native shape exists.
                return NativeMethods.shape_getid(shape);
            }
            return m_id;
        }

        public void SetID(UInt64 id)
        {
            m_id = id;
        }

        public UInt64 GetParentID()
        {
            return m_parentId;
        }

        public void SetParentID(UInt64 parentId)
        {
            m_parentId = parentId;
        }

        public virtual unsafe string GetName()
        {
            M3D.Shape* shape = GetNativeShape();
            if (shape != null)
            {
                // The native name overwrites the cached one, so later reads without a native shape
                // return it.
                m_strName = NativeMethods.shape_getname(shape);
            }
            return m_strName;
        }

        public virtual unsafe void SetName(string name)
        {
            // Stored before the native write, so the name survives when there is no native shape.
            m_strName = name;
            M3D.Shape* shape = GetNativeShape();
            if (shape != null)
            {
                NativeMethods.shape_setname(shape, name);
            }
        }

        public virtual string GetPropertyByKey(string key)
        {
            // The base class has no properties to look up, for any key.
            return null;
        }

        public virtual unsafe bool Visible()
        {
            M3D.Shape* shape = GetNativeShape();
            if (shape != null)
            {
                m_bVisible = NativeMethods.shape_isvisible(shape);
            }
            return m_bVisible;
        }

        public virtual unsafe void SetVisible([MarshalAs(UnmanagedType.U1)] bool visible)
        {
            m_bVisible = visible;
            M3D.Shape* shape = GetNativeShape();
            if (shape != null)
            {
                NativeMethods.shape_setvisible(shape, visible);
            }
        }

        /// <summary>
        /// Null when there is no native shape.
        /// </summary>
        public virtual unsafe Color GetColor()
        {
            M3D.Shape* shape = GetNativeShape();
            if (shape != null)
            {
                M3D.Color color = NativeMethods.shape_getcolor(shape);
                // Each call builds a new managed Color from the four native components.
                return new Color(color.m_r, color.m_g, color.m_b, color.m_a);
            }
            // Callers must handle null, which means no native shape, not a colour.
            return null;
        }

        public virtual unsafe void SetColor(Color color)
        {
            M3D.Shape* shape = GetNativeShape();
            // Without a native shape, or with a null colour, the call does nothing and nothing is
            // stored.
            if (shape != null && color != null)
            {
                NativeMethods.shape_setcolor(shape, color.Address());
            }
        }

        public virtual unsafe void SetAlpha(float alpha)
        {
            M3D.Shape* shape = GetNativeShape();
            if (shape != null)
            {
                NativeMethods.shape_setalpha(shape, alpha);
            }
        }

        public virtual void ResetAlpha()
        {
            // ResetAlpha goes through SetAlpha, so it too does nothing without a native shape.
            SetAlpha(1f);
        }

        public virtual unsafe void RestoreColor()
        {
            M3D.Shape* shape = GetNativeShape();
            if (shape != null)
            {
                NativeMethods.shape_restorecolor(shape);
            }
        }

        public virtual unsafe void RestoreAlpha()
        {
            M3D.Shape* shape = GetNativeShape();
            if (shape != null)
            {
                NativeMethods.shape_restorealpha(shape);
            }
        }

        public virtual unsafe void Restore()
        {
            M3D.Shape* shape = GetNativeShape();
            if (shape != null)
            {
                NativeMethods.shape_restore(shape);
            }
        }

        public virtual unsafe void SetSelected([MarshalAs(UnmanagedType.U1)] bool selected)
        {
            m_bSelected = selected;
            M3D.Shape* shape = GetNativeShape();
            if (shape != null)
            {
                NativeMethods.shape_setselected(shape, selected);
            }
        }

        public virtual unsafe bool IsSelected()
        {
            M3D.Shape* shape = GetNativeShape();
            if (shape != null)
            {
                m_bSelected = NativeMethods.shape_isselected(shape);
            }
            return m_bSelected;
        }

        public virtual bool Clear()
        {
            // Nothing is held here to release, so clearing always reports success.
            return true;
        }

        public virtual ArrayList GetChildren()
        {
            // Null, not an empty list, means no children at this level.
            return null;
        }

        public virtual string GetSVLPath()
        {
            return null;
        }

        public virtual int GetSVLId()
        {
            // -1 stands for no SVL ID.
            return -1;
        }
    }
}
