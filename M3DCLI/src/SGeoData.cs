/*
 * Managed wrappers over engine geometry: SLine around a native line, SCurve around a native curve,
 * and SGeoGroup, a purely managed list of child objects. SLine copies its end points, colour and
 * width from the native line once, in its constructor, so its getters return that snapshot while
 * its setters write through to the native line. Native calls test the pointer first and do
 * nothing, or return a default, when it is null. Dispose on these classes deletes no native
 * object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SyriNex;
using System.Runtime.InteropServices;

namespace M3DCLI
{
    public class SLine : SBaseGeoData, IDisposable
    {
        /// <summary>
        /// Binds the native line and takes its end points, colour and width.
        /// </summary>
        public unsafe SLine(M3D.Line3D* line)
        {
            // With a null line Init still runs, but m_startPoint, m_endPoint and m_color stay null
            // and m_size stays 0.
            nativeLine = line;
            Init(ShapeType.CURVE_LINE);
            if (line != null)
            {
                M3D.Vector3 start = NativeMethods.line_getstartpoint(line);
                M3D.Vector3 end = NativeMethods.line_getendpoint(line);
                M3D.Color color = NativeMethods.shape_getcolor((M3D.Shape*)line);
                // Values are copied into new managed objects, so later changes to the native line
                // are not seen by GetStartPoint, GetEndPoint, GetColor or GetWidth.
                m_startPoint = new Vector3(start.m_x, start.m_y, start.m_z);
                m_endPoint = new Vector3(end.m_x, end.m_y, end.m_z);
                m_color = new Color(color.m_r, color.m_g, color.m_b, color.m_a);
                m_size = NativeMethods.line_getwidth(line);
            }
        }

        protected override unsafe M3D.Shape* GetNativeShape()
        {
            return (M3D.Shape*)nativeLine;
        }

        public Vector3 GetStartPoint()
        {
            return m_startPoint;
        }

        public Vector3 GetEndPoint()
        {
            return m_endPoint;
        }

        /// <summary>
        /// Reports CURVE_LINE no matter what state Init set up.
        /// </summary>
        public override ShapeType GetType()
        {
            return ShapeType.CURVE_LINE;
        }

        public override Color GetColor()
        {
            return m_color;
        }

        public unsafe M3D.Line3D* GetLine()
        {
            return nativeLine;
        }

        /// <summary>
        /// m_size keeps the exact float, but the native line gets it cast to int, which truncates:
        /// 2.7 is stored as 2.7 and sent as 2. With no native line nothing changes, m_size
        /// included.
        /// </summary>
        public unsafe void SetWidth(float fWidth)
        {
            M3D.Line3D* line = nativeLine;
            if (line != null)
            {
                m_size = fWidth;
                NativeMethods.line_setwidth(line, (int)fWidth);
            }
        }

        public float GetWidth()
        {
            return m_size;
        }

        public unsafe void SetStyle(int nType)
        {
            M3D.Line3D* line = nativeLine;
            if (line != null)
            {
                NativeMethods.Line_SetStyle(line, nType);
            }
        }

        /// <summary>
        /// Returns 0 when there is no native line.
        /// </summary>
        public unsafe int GetStyle()
        {
            M3D.Line3D* line;
            int nResult;

            nResult = 0;
            line = nativeLine;
            if (line != null)
            {
                nResult = NativeMethods.Line_GetStyle(line);
            }

            return nResult;
        }

        public virtual unsafe void SetSetSelectable([MarshalAs(UnmanagedType.U1)] System.Boolean bFlg)
        {
            M3D.Line3D* line = nativeLine;
            if (line != null)
            {
                NativeMethods.shape_setselectable((M3D.Shape*)line, bFlg);
            }
        }

        public unsafe void SetFrontAway([MarshalAs(UnmanagedType.U1)] System.Boolean bShow)
        {
            M3D.Line3D* line = nativeLine;
            if (line != null)
            {
                NativeMethods.line_setfrontaway(line, bShow);
            }
        }

        private void ReleaseResources()
        {
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] System.Boolean disposing)
        {
            if (disposing)
            {
                ReleaseResources();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private unsafe M3D.Line3D* nativeLine;

        private Vector3 m_startPoint;
        private Vector3 m_endPoint;
        private Color m_color;
        private float m_size;
    }

    public class SCurve : SBaseGeoData, IDisposable
    {
        public unsafe void SetCurve(M3D.Curve* curve)
        {
            m_pCurve = curve;
        }

        /// <summary>
        /// Leaves m_pCurve null, so the native-backed methods do nothing until SetCurve is called.
        /// </summary>
        public SCurve(ShapeType shapeType)
        {
            Init(shapeType);
        }
        
        /// <summary>
        /// A type change goes through Init, the same path the constructor takes.
        /// </summary>
        public void SetType(ShapeType type)
        {
            Init(type);
        }

        public unsafe M3D.Curve* GetCurve()
        {
            return m_pCurve;
        }

        protected override unsafe M3D.Shape* GetNativeShape()
        {
            return (M3D.Shape*)m_pCurve;
        }

        /// <summary>
        /// Without a curve the fallback is 1, whereas SLine.GetStyle falls back to 0.
        /// </summary>
        public virtual unsafe int GetLineStyle()
        {
            M3D.Curve* curve;
            int nResult;

            nResult = 1;
            curve = m_pCurve;
            if (curve != null)
            {
                nResult = NativeMethods.curve_getlinestyle(curve);
            }

            return nResult;
        }

        public unsafe void SetFrontAway([MarshalAs(UnmanagedType.U1)] System.Boolean bShow)
        {
            M3D.Curve* curve = m_pCurve;
            if (curve != null)
            {
                NativeMethods.curve_setfrontaway(curve, bShow);
            }
        }

        private void ReleaseResources()
        {
        }
        
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] System.Boolean disposing)
        {
            if (disposing)
            {
                ReleaseResources();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected unsafe M3D.Curve* m_pCurve;
    }

    public class SGeoGroup : SBaseGeoData, IDisposable
    {
        public override void SetName(string str)
        {
            m_name = str;
        }

        public override string GetName()
        {
            return m_name;
        }

        /// <summary>
        /// A new group is visible, empty, typed VIRTUAL_GROUP and marked "BaseGeoGroup"; its name
        /// stays null until SetName.
        /// </summary>
        public SGeoGroup()
        {
            children = new ArrayList();
            m_type = ShapeType.VIRTUAL_GROUP;
            this.Mark = "BaseGeoGroup";
            this.m_bVisible = true;
        }

        /// <summary>
        /// Returns the live list, not a copy, so callers adding or removing through it change the
        /// group itself.
        /// </summary>
        public System.Collections.ArrayList GetChildrenList()
        {
            return children;
        }

        public int getChildCount()
        {
            return children.Count;
        }

        /// <summary>
        /// Counts children whose exact runtime type is SGeoGroup; null entries and subclasses of
        /// SGeoGroup are not counted. For children [group, line, null, group] the result is 2.
        /// </summary>
        public int getGroupCount1()
        {
            int nRet = 0;
            int i;
            for (i = 0; i < children.Count; i++)
            {
                if (children[i] != null && children[i].GetType() == typeof(SGeoGroup))
                {
                    nRet++;
                }
            }
            return nRet;
        }
        /// <summary>
        /// An index equal to Count appends; a larger index is ignored without error, while a
        /// negative one reaches ArrayList.Insert, which throws ArgumentOutOfRangeException.
        /// </summary>
        public void insertChildren(int index, object child)
        {
            if (index <= children.Count)
            {
                children.Insert(index, child);
            }
        }

        public void addChildren(object child)
        {
            children.Add(child);
        }

        public void removeChildren(uint id)
        {
            int i;
            for (i = 0; i < children.Count; i++)
            {
                if (children[i] != null)
                {
                    // Every non-null entry is cast to SBaseGeoData, so a child of any other type
                    // makes this throw InvalidCastException.
                    SBaseGeoData item = (SBaseGeoData)children[i];
                    if (item != null && item.GetID() == id)
                    {
                        children.Remove(item);
                    }
                    
                }
            }
        }

        /// <summary>
        /// ArrayList.Remove drops only the first entry equal to child and does nothing if none
        /// matches.
        /// </summary>
        public void removeChildren(object child)
        {
            children.Remove(child);
        }

        public void RemoveAll()
        {
            children.Clear();
        }

        //判断是很否在链表中
        public bool findChild(object child)
        {
            return children.Contains(child);
        }
        
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] System.Boolean disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        //这个类的成员对象
        private ArrayList children;//属于这个Group的物体列表
        private String m_name;//这个组名称
    }
}
