/*
 * Wraps a native curve used as a path. It holds three callback lists that can be registered and
 * removed, an editing flag and an offset. The create ID is read from and written to the native
 * curve. Both of those calls do nothing, or return UInt64.MaxValue, until SetPath supplies a
 * curve. Dispose releases neither the curve nor the callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SyriNex;
using System.Runtime.InteropServices;

namespace M3DCLI
{
    public partial class SPath : SBaseGeoData, IDisposable
    {
        /// <summary>
        /// When no offset is set, a fresh zero vector is returned on each call, so changing it does
        /// not give the path an offset.
        /// </summary>
        public Vector3 GetOffSet()
        {
            Vector3 pOffset = this.m_offset;
            if (pOffset != null)
            {
                return pOffset;
            }

            return new Vector3(0, 0, 0);
        }

        public Vector3 GetFirstPos()
        {
            return GetPointAt(0);
        }

        public unsafe void SetPath(M3D.Curve* path)
        {
            this.m_Path = path;
        }

        public unsafe M3D.Curve* GetPath()
        {
            return this.m_Path;
        }
        /// <summary>
        /// If the list field is null the callback is dropped silently; adding the same delegate
        /// twice stores it twice.
        /// </summary>
        public void AddUpdateSelectedPointCB(CLIPathUpdateSelectedPointCB updateSelectedPoint)
        {
            System.Collections.ArrayList list = UpdateSelectedPointCBList;
            if (list != null)
            {
                list.Add(updateSelectedPoint);
            }
        }
        public void AddMakeCurveLineCB(CLIPathMakeCurveLineCB makeCurveLineCB)
        {
            if (MakeCurveLineCBList != null)
            {
                MakeCurveLineCBList.Add(makeCurveLineCB);
            }
        }
        public void AddSetNameCB(CLIPathSetNameCB setNameCB)
        {
            System.Collections.ArrayList list = this.SetNameCBList;
            if (list != null)
            {
                list.Add(setNameCB);
            }
        }

        /// <summary>
        /// ArrayList.Remove takes out the first equal entry, and delegates compare equal when they
        /// share target and method, so one of two duplicate registrations survives.
        /// </summary>
        public void RemoveSetNameCB(CLIPathSetNameCB setNameCB)
        {
            System.Collections.ArrayList list = this.SetNameCBList;
            if (list != null)
            {
                list.Remove(setNameCB);
            }
        }

        public void RemoveUpdateSelectedPointCB(CLIPathUpdateSelectedPointCB updateSelectedPoint)
        {
            System.Collections.ArrayList list = UpdateSelectedPointCBList;
            if (list != null)
            {
                list.Remove(updateSelectedPoint);
            }
        }
        public void RemoveMakeCurveLineCB(CLIPathMakeCurveLineCB makeCurveLineCB)
        {
            if (MakeCurveLineCBList != null)
            {
                MakeCurveLineCBList.Remove(makeCurveLineCB);
            }
        }
        public unsafe void SetCreateID(UInt64 createID)
        {
            if (m_Path != null)
            {
                NativeMethods.curve_share_setcreateid(m_Path, createID);
            }
        }
        /// <summary>
        /// UInt64.MaxValue marks that there is no path, unlike the 0 that SMeasure.GetCreateID
        /// returns.
        /// </summary>
        public unsafe UInt64 GetCreateID()
        {
            if (m_Path != null)
            {
                return NativeMethods.curve_share_getcreateid(m_Path);
            }

            return UInt64.MaxValue;
        }
        /// <summary>
        /// Only a managed flag; nothing is sent to the native curve.
        /// </summary>
        public void SetEditing([MarshalAs(UnmanagedType.U1)] System.Boolean bEditing)
        {
            m_bEditing = bEditing;
        }
        public System.Boolean GetEditing()
        {
            return m_bEditing;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] System.Boolean disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected Vector3 m_offset;
        protected unsafe M3D.Curve* m_Path;
        protected System.Collections.ArrayList UpdateSelectedPointCBList;
        protected System.Collections.ArrayList MakeCurveLineCBList;
        protected System.Collections.ArrayList SetNameCBList;
        protected Boolean m_bEditing;
    }
}
