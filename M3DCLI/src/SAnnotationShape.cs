using System;
using System.Runtime.InteropServices;
using SyriNex;

namespace M3DCLI
{
    /// <summary>
    /// Annotation: ID, display state, colours and pushing the edited text to the native note.
    /// </summary>
    public unsafe partial class SAnnotation
    {
        /// <summary>
        /// Gets the ID of the native note; 0 when none is set.
        /// </summary>
        public UInt64 GetID()
        {
            if (m_nativeNote != null)
            {
                return NativeMethods.shape_getid((M3D.Shape*)m_nativeNote);
            }
            return 0;
        }

        /// <summary>
        /// Drops the native pointers; the notes themselves belong to the view.
        /// </summary>
        private void ivj()
        {
            m_nativeNote = null;
            m_annotationObj = null;
        }

        /// <summary>
        /// Reports false when no native note is set.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool Visible()
        {
            if (m_nativeNote != null)
            {
                return NativeMethods.shape_isvisible((M3D.Shape*)m_nativeNote);
            }
            return false;
        }

        public virtual void SetVisible([MarshalAs(UnmanagedType.U1)] bool visible)
        {
            if (m_nativeNote != null)
            {
                NativeMethods.shape_setvisible((M3D.Shape*)m_nativeNote, visible);
            }
        }

        public virtual void SetSelected([MarshalAs(UnmanagedType.U1)] bool selected)
        {
            if (m_nativeNote != null)
            {
                NativeMethods.shape_setselected((M3D.Shape*)m_nativeNote, selected);
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool IsSelected()
        {
            if (m_nativeNote != null)
            {
                return NativeMethods.shape_isselected((M3D.Shape*)m_nativeNote);
            }
            return false;
        }

        /// <summary>
        /// The colour is kept locally and handed to the annotation object when there is one.
        /// </summary>
        public void SetFrameColor(Color color)
        {
            m_frameColor = color;
            if (m_annotationObj != null && color != null)
            {
                NativeMethods.annotation_setframecolor(m_annotationObj, color.Address());
            }
        }

        public Color GetFrameColor()
        {
            return m_frameColor;
        }

        public void SetFillColor(Color color)
        {
            m_fillColor = color;
            if (m_annotationObj != null && color != null)
            {
                NativeMethods.annotation_setfillcolor(m_annotationObj, color.Address());
            }
        }

        public Color GetFillColor()
        {
            return m_fillColor;
        }

        /// <summary>
        /// Hands the edited text to the native note. False when there is no native note.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool ModifyInfo()
        {
            if (m_nativeNote == null)
            {
                return false;
            }
            NativeMethods.note_settext((M3D.Note*)m_nativeNote, m_noteText);
            return true;
        }
    }
}
