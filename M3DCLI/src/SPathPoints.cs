using System;
using System.Collections;
using SyriNex;

namespace M3DCLI
{
    /// <summary>
    /// Path: the native curve it is made on, its points and its callback lists.
    /// </summary>
    public partial class SPath
    {
        /// <summary>
        /// A new path holds a new, empty native curve and empty callback lists.
        /// </summary>
        public unsafe SPath()
        {
            this.m_Path = NativeMethods.curve_create();
            this.Init(ShapeType.CURVE_PATH);
            this.UpdateSelectedPointCBList = new ArrayList();
            this.MakeCurveLineCBList = new ArrayList();
            this.SetNameCBList = new ArrayList();
        }

        protected override unsafe M3D.Shape* GetNativeShape()
        {
            return (M3D.Shape*)this.m_Path;
        }

        /// <summary>
        /// Appends a point to the path; the second vector is not part of the path.
        /// </summary>
        public unsafe void AddPoint(Vector3 point, Vector3 direction)
        {
            if (this.m_Path != null && point != null)
            {
                NativeMethods.curve_addpoint(this.m_Path, point.m_x, point.m_y, point.m_z);
            }
        }

        public unsafe int GetPointCount()
        {
            if (this.m_Path != null)
            {
                return NativeMethods.curve_getpointcount(this.m_Path);
            }
            return 0;
        }

        /// <summary>
        /// The point at index; null when there is no such point or no native path.
        /// </summary>
        public unsafe Vector3 GetPointAt(int index)
        {
            if (this.m_Path != null && index >= 0 && index < NativeMethods.curve_getpointcount(this.m_Path))
            {
                M3D.Vector3 point = NativeMethods.curve_getpoint(this.m_Path, index);
                return new Vector3(point.m_x, point.m_y, point.m_z);
            }
            return null;
        }

        /// <summary>
        /// All points of the path in order; empty without a native path.
        /// </summary>
        public ArrayList GetPointList()
        {
            ArrayList points = new ArrayList();
            int count = this.GetPointCount();
            for (int i = 0; i < count; i++)
            {
                points.Add(this.GetPointAt(i));
            }
            return points;
        }

        /// <summary>
        /// Drops the native path and the callbacks; the curve itself belongs to the path group.
        /// </summary>
        public override unsafe bool Clear()
        {
            bool result = this.m_Path != null;
            this.m_Path = null;
            this.UpdateSelectedPointCBList.Clear();
            this.MakeCurveLineCBList.Clear();
            this.SetNameCBList.Clear();
            return result;
        }
    }
}
