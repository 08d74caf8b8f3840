/*
 * Wraps a native animation path pointer, passing property reads and writes through to it while
 * bound and returning null or -1 while unbound. SetPath binds a pointer and copies the path's
 * passing and knot points into two managed lists that are keyed by insertion order. ClearData
 * unbinds the pointer and empties both lists. AddPoint and AddKnotPoint write only to the native
 * path, so the managed lists show the path as it was at the last SetPath.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace AnimationDesignerCLI
{
    public class CCLIAnimationPath
    {
        /// <summary>
        /// Null until SetPath is called; every method below checks it before touching the native
        /// path.
        /// </summary>
        private unsafe NS_SimulationAnimation.CAniPath* m_pPath;

        private CCLIPathPassingPoint m_passingPoint;
        private CCLIPathKnotPoint m_knotPoint;

        public unsafe CCLIAnimationPath()
        {
            m_pPath         = null;
            m_passingPoint  = new CCLIPathPassingPoint();
            m_knotPoint     = new CCLIPathKnotPoint();
        }

        public unsafe void AddPoint( CLIAniPoint pos )
        {
            if (m_pPath != null)
            {
                // The point is placed in unmanaged memory, so its address stays valid after this
                // method returns; the native path receives that pointer.
                AniPoint* point = (AniPoint*)Marshal.AllocHGlobal( sizeof(AniPoint) );
                *point = new AniPoint( pos.X, pos.Y, pos.Z );
                m_pPath->AddPoint( point );
            }
        }

        public unsafe void AddKnotPoint( CLIAniPoint pos )
        {
            if (m_pPath != null)
            {
                AniPoint* point = (AniPoint*)Marshal.AllocHGlobal( sizeof(AniPoint) );
                *point = new AniPoint( pos.X, pos.Y, pos.Z );
                m_pPath->AddKnotPoint( point );
            }
        }

        public unsafe NS_SimulationAnimation.CAniPath* GetPath()
        {
            return m_pPath;
        }

        /// <summary>
        /// Binds the wrapper to a native path and loads that path's passing and knot points into
        /// the point lists.
        /// </summary>
        public unsafe void SetPath( NS_SimulationAnimation.CAniPath* pPath )
        {
            // The lists are cleared before the null check, so binding a null path leaves both
            // lists empty.
            m_pPath = pPath;
            m_passingPoint.ClearData();
            m_knotPoint.ClearData();
            if (m_pPath == null)
                return;
            // Copies points 0 to count-1 in native order, so list key i matches native index i.
            for (int i = 0; i < m_pPath->GetPointCount(); i++)
                m_passingPoint.AddPoint( ToCLIAniPoint( m_pPath->GetPoint( i ) ) );
            for (int i = 0; i < m_pPath->GetKnotPointCount(); i++)
                m_knotPoint.AddPoint( ToCLIAniPoint( m_pPath->GetKnotPoint( i ) ) );
        }

        private static unsafe CLIAniPoint ToCLIAniPoint( AniPoint* point )
        {
            CLIAniPoint pos = new CLIAniPoint();
            pos.X = point->x;
            pos.Y = point->y;
            pos.Z = point->z;
            return pos;
        }

        public unsafe void SetID( int id )
        {
            if (m_pPath != null)
            {
                m_pPath->SetID( id );
            }
        }

        public unsafe void SetRefLineID( int iRefLineID )
        {
            if (m_pPath != null)
            {
                m_pPath->SetRefLineID( iRefLineID );
            }
        }

        public unsafe void SetLineType( int iLineType )
        {
            if (m_pPath != null)
            {
                m_pPath->SetLineType( iLineType );
            }
        }

        public unsafe void SetName( string name )
        {
            if (m_pPath != null)
            {
                // fixed pins the string so the native call gets a stable pointer to its
                // null-terminated UTF-16 characters.
                fixed (char* pName = name)
                {
                    m_pPath->SetName( pName );
                }
            }
        }

        public unsafe string GetName()
        {
            if (m_pPath == null)
                return null;
            // The string is read from the native name up to its null terminator.
            return new string( m_pPath->Name() );
        }

        public unsafe int GetID()
        {
            if (m_pPath == null)
                return -1;
            return m_pPath->GetID();
        }

        public unsafe int GetRefLineID()
        {
            if (m_pPath == null)
                return -1;
            return m_pPath->RefLineID();
        }

        public unsafe int GetLineType()
        {
            if (m_pPath == null)
                return -1;
            return m_pPath->LineType();
        }

        public unsafe void ClearData()
        {

            // Only the reference is dropped; the native path itself is left as it is.
            m_pPath = null;
            if (m_passingPoint != null)
            {
                m_passingPoint.ClearData();
            }
            if (m_knotPoint != null)
            {
                m_knotPoint.ClearData();
            }
        }

        /// <summary>
        /// Returns the live list object, so callers see the contents change on later SetPath or
        /// ClearData calls.
        /// </summary>
        public CCLIPathPassingPoint GetPassingPoint()
        {
            return m_passingPoint;
        }

        public CCLIPathKnotPoint GetKnotPoint()
        {
            return m_knotPoint;
        }
    }

    public class CCLIPathPassingPoint
    {
        /// <summary>
        /// Keys are insertion positions. For example, the third point added gets key 2. After a
        /// Clear, keys start again at 0.
        /// </summary>
        private SortedList m_points;

        public CCLIPathPassingPoint()
        {
            m_points = new SortedList();
        }

        public void ClearData()
        {
            m_points.Clear();
        }

        public bool AddPoint( CLIAniPoint pos )
        {
            if (pos == null)
                return false;
            // Count is the next unused key, because keys run 0 to Count-1 with no gaps.
            m_points.Add( m_points.Count, pos );
            return true;
        }

        public SortedList GetPoints()
        {
            return m_points;
        }

        public int GetPointCount()
        {
            return m_points.Count;
        }

        public CLIAniPoint GetPointByIdx( int iIdx )
        {
            // A key outside 0 to Count-1 returns null. For example, with 3 points, index 3 gives
            // null.
            if (!m_points.ContainsKey( iIdx ))
                return null;
            try
            {
                int iIndex = m_points.IndexOfKey( iIdx );
                if (iIndex == -1)
                    return null;
                return (CLIAniPoint)m_points.GetByIndex( iIndex );
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Holds knot points under the same insertion-order keys as the passing-point list, but offers
    /// no count or indexed lookup.
    /// </summary>
    public class CCLIPathKnotPoint
    {
        private SortedList m_points;

        public CCLIPathKnotPoint()
        {
            m_points = new SortedList();
        }

        public void ClearData()
        {
            m_points.Clear();
        }

        public bool AddPoint( CLIAniPoint pos )
        {
            if (pos == null)
                return false;
            m_points.Add( m_points.Count, pos );
            return true;
        }

        public SortedList GetPoints()
        {
            return m_points;
        }
    }
}
