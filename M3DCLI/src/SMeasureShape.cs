using System;
using System.Collections;
using SyriNex;

namespace M3DCLI
{
    /// <summary>
    /// Measure: initial state, ID, display state and what the native measure was computed to.
    /// </summary>
    public partial class SMeasure
    {
        /// <summary>
        /// Resets the wrapper to a new, unbound measure with a fresh GUID.
        /// </summary>
        protected unsafe void Init()
        {
            this.m_nativeMeasure = null;
            this.m_nativeNote = null;
            this.m_anchorX = 0f;
            this.m_anchorY = 0f;
            this.m_measureType = MEASURE_TYPE_BASE;
            this.m_guid = Guid.NewGuid().ToString();
            this.m_dateString = null;
            this.m_author = null;
            this.m_type = ShapeType.SHAPE_MEASURE_BASE;
        }

        /// <summary>
        /// Stamps the current local time as the creation date.
        /// </summary>
        protected void SetCreateDate()
        {
            this.m_dateString = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// Gets the ID of the native measure; 0 when none is attached.
        /// </summary>
        public unsafe ulong GetID()
        {
            if (this.m_nativeMeasure != null)
            {
                return NativeMethods.shape_getid((M3D.Shape*)this.m_nativeMeasure);
            }
            return 0;
        }

        /// <summary>
        /// Reports false when no native measure is attached.
        /// </summary>
        public virtual unsafe bool Visible()
        {
            if (this.m_nativeMeasure != null)
            {
                return NativeMethods.shape_isvisible((M3D.Shape*)this.m_nativeMeasure);
            }
            return false;
        }

        public virtual unsafe void SetVisible(bool visible)
        {
            if (this.m_nativeMeasure != null)
            {
                NativeMethods.shape_setvisible((M3D.Shape*)this.m_nativeMeasure, visible);
            }
        }

        public virtual unsafe void SetSelected(bool selected)
        {
            if (this.m_nativeMeasure != null)
            {
                NativeMethods.shape_setselected((M3D.Shape*)this.m_nativeMeasure, selected);
            }
        }

        public virtual unsafe bool IsSelected()
        {
            if (this.m_nativeMeasure != null)
            {
                return NativeMethods.shape_isselected((M3D.Shape*)this.m_nativeMeasure);
            }
            return false;
        }

        /// <summary>
        /// The measured value as the measure shows it, like "12.50"; null when no native measure
        /// is attached.
        /// </summary>
        public unsafe string GetMeasureValue()
        {
            if (this.m_nativeMeasure != null)
            {
                return NativeMethods.measure_gettext(this.m_nativeMeasure);
            }
            return null;
        }

        /// <summary>
        /// Where the value text sits; the origin when no native measure is attached.
        /// </summary>
        public unsafe Vector3 GetTextPosition()
        {
            if (this.m_nativeMeasure != null)
            {
                M3D.Vector3 position = NativeMethods.measure_gettextposition(this.m_nativeMeasure);
                return new Vector3(position.m_x, position.m_y, position.m_z);
            }
            return new Vector3(0, 0, 0);
        }

        /// <summary>
        /// The lines the measure is drawn with, a new wrapper for each; empty without a native
        /// measure.
        /// </summary>
        public unsafe ArrayList GetLines()
        {
            ArrayList lines = new ArrayList();
            if (this.m_nativeMeasure != null)
            {
                int count = NativeMethods.measure_getlinecount(this.m_nativeMeasure);
                for (int i = 0; i < count; i++)
                {
                    lines.Add(new SLine(NativeMethods.measure_getline(this.m_nativeMeasure, i)));
                }
            }
            return lines;
        }

        /// <summary>
        /// The points the measure was taken at, a new wrapper for each; empty without a native
        /// measure.
        /// </summary>
        public unsafe ArrayList GetPoints()
        {
            ArrayList points = new ArrayList();
            if (this.m_nativeMeasure != null)
            {
                int count = NativeMethods.measure_getpointcount(this.m_nativeMeasure);
                for (int i = 0; i < count; i++)
                {
                    points.Add(new SPoint(NativeMethods.measure_getpoint(this.m_nativeMeasure, i)));
                }
            }
            return points;
        }
    }
}
