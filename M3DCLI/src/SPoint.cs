/*
 * Wraps one native point pointer and forwards position, size, draw type and selectability to it.
 * Each constructor stores the pointer before calling Init with SHAPE_POINT, and GetNativeShape
 * hands that same pointer to the base class as a shape. Every member that calls into the native
 * point checks the pointer for null first, and does nothing or returns null, 0 or 0f when it is
 * missing. Disposing frees nothing here, since Dispose(bool) is empty.
 */
using System;
using System.Runtime.InteropServices;
using SyriNex;

namespace M3DCLI
{
    /// <summary>
    /// A sketch point over a native point. The parameterless constructor makes a new native point
    /// at the origin.
    /// </summary>
    public class SPoint : SBaseGeoData, IDisposable
    {
        /// <summary>
        /// Null when the point was built from a null pointer; GetNativePoint returns it as it is.
        /// </summary>
        private unsafe M3D.Point* m_nativePoint;

        public unsafe SPoint()
        {
            m_nativePoint = NativeMethods.point_create();
            Init(ShapeType.SHAPE_POINT);
        }

        /// <summary>
        /// Wraps an existing native point instead of creating one; a null argument gives a point
        /// whose native calls are all skipped.
        /// </summary>
        public unsafe SPoint(M3D.Point* nativePoint)
        {
            m_nativePoint = nativePoint;
            Init(ShapeType.SHAPE_POINT);
        }

        public unsafe M3D.Point* GetNativePoint()
        {
            return m_nativePoint;
        }

        protected override unsafe M3D.Shape* GetNativeShape()
        {
            return (M3D.Shape*)m_nativePoint;
        }

        /// <summary>
        /// A null vector is ignored, which leaves the native position as it was.
        /// </summary>
        public unsafe void SetPoint(Vector3 point)
        {
            if (m_nativePoint != null && point != null)
            {
                NativeMethods.point_setposition(m_nativePoint, point.m_x, point.m_y, point.m_z);
            }
        }

        /// <summary>
        /// Null when no native point is attached.
        /// </summary>
        public unsafe Vector3 GetPoint()
        {
            if (m_nativePoint != null)
            {
                M3D.Vector3 position = NativeMethods.point_getposition(m_nativePoint);
                return new Vector3(position.m_x, position.m_y, position.m_z);
            }
            return null;
        }

        public unsafe void SetSize(float size)
        {
            if (m_nativePoint != null)
            {
                NativeMethods.point_setsize(m_nativePoint, size);
            }
        }

        /// <summary>
        /// Returns 0 without a native point, which cannot be told apart from a size set to 0.
        /// </summary>
        public unsafe float GetSize()
        {
            if (m_nativePoint != null)
            {
                return NativeMethods.point_getsize(m_nativePoint);
            }
            return 0f;
        }

        /// <summary>
        /// Sets how the point is drawn; GetDrawType reads it back.
        /// </summary>
        public unsafe void SetStyle(int style)
        {
            if (m_nativePoint != null)
            {
                NativeMethods.point_setdrawtype(m_nativePoint, style);
            }
        }

        public unsafe int GetDrawType()
        {
            if (m_nativePoint != null)
            {
                return NativeMethods.point_getdrawtype(m_nativePoint);
            }
            return 0;
        }

        public virtual unsafe void SetSetSelectable([MarshalAs(UnmanagedType.U1)] bool bFlg)
        {
            if (m_nativePoint != null)
            {
                // The pointer is cast to a shape for the generic selectable call.
                NativeMethods.shape_setselectable((M3D.Shape*)m_nativePoint, bFlg);
            }
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }

        public void Dispose()
        {
            // SuppressFinalize tells the runtime not to run a finalizer for this object once it
            // has been disposed.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
