// Stand-in for the native simulation-animation engine behind AnimationDesignerCLI: the path store
// of an animation document (CAniPathManager) and its paths (CAniPath) with their passing and knot
// points (AniPoint). A path owns the points handed to it and frees them when it is deleted.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NS_SimulationAnimation;

/// <summary>
/// A point of a path.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct AniPoint
{
    public float x;
    public float y;
    public float z;

    public AniPoint(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }
}

namespace NS_SimulationAnimation
{
    /// <summary>
    /// The paths of an animation document.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct CAniPathManager
    {
        private IntPtr m_hState;

        /// <summary>
        /// Adds an empty path to the store and returns it.
        /// </summary>
        public CAniPath* addNewData()
        {
            AniPathData path = new AniPathData();
            EngineObject.Of<AniPathManagerData>(m_hState).m_paths.Add(path);
            return (CAniPath*)path.m_pNative;
        }

        public int GetPathCount()
        {
            return EngineObject.Of<AniPathManagerData>(m_hState).m_paths.Count;
        }

        public CAniPath* GetPathAt(int iIndex)
        {
            List<AniPathData> paths = EngineObject.Of<AniPathManagerData>(m_hState).m_paths;
            if (iIndex < 0 || iIndex >= paths.Count)
            {
                return null;
            }
            return (CAniPath*)paths[iIndex].m_pNative;
        }
    }

    /// <summary>
    /// A path: id, name, reference line, line type, passing points and knot points.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct CAniPath
    {
        private IntPtr m_hState;

        private AniPathData Data
        {
            get { return EngineObject.Of<AniPathData>(m_hState); }
        }

        /// <summary>
        /// Appends a passing point; the path takes over the point's memory.
        /// </summary>
        public void AddPoint(AniPoint* pPoint)
        {
            Data.m_points.Add((IntPtr)pPoint);
        }

        /// <summary>
        /// Appends a knot point; the path takes over the point's memory.
        /// </summary>
        public void AddKnotPoint(AniPoint* pPoint)
        {
            Data.m_knotPoints.Add((IntPtr)pPoint);
        }

        public int GetPointCount()
        {
            return Data.m_points.Count;
        }

        public AniPoint* GetPoint(int iIndex)
        {
            return (AniPoint*)Data.m_points[iIndex];
        }

        public int GetKnotPointCount()
        {
            return Data.m_knotPoints.Count;
        }

        public AniPoint* GetKnotPoint(int iIndex)
        {
            return (AniPoint*)Data.m_knotPoints[iIndex];
        }

        public void SetID(int iID)
        {
            Data.m_id = iID;
        }

        public void SetRefLineID(int iRefLineID)
        {
            Data.m_refLineID = iRefLineID;
        }

        public void SetLineType(int iLineType)
        {
            Data.m_lineType = iLineType;
        }

        public void SetName(char* pName)
        {
            Data.m_name.Value = NativeText.Read(pName);
        }

        public char* Name()
        {
            return Data.m_name.Pointer;
        }

        public int GetID()
        {
            return Data.m_id;
        }

        public int RefLineID()
        {
            return Data.m_refLineID;
        }

        public int LineType()
        {
            return Data.m_lineType;
        }
    }

    internal sealed class AniPathManagerData : EngineObject
    {
        internal readonly List<AniPathData> m_paths = new List<AniPathData>();

        internal void Clear()
        {
            foreach (AniPathData path in m_paths)
            {
                path.Release();
            }
            m_paths.Clear();
        }

        internal override void Release()
        {
            Clear();
            base.Release();
        }
    }

    internal sealed unsafe class AniPathData : EngineObject
    {
        internal readonly NativeText m_name = new NativeText();
        internal readonly List<IntPtr> m_points = new List<IntPtr>();
        internal readonly List<IntPtr> m_knotPoints = new List<IntPtr>();
        internal int m_id;
        internal int m_refLineID;
        internal int m_lineType;

        internal static IntPtr NewPoint(float x, float y, float z)
        {
            AniPoint* pPoint = (AniPoint*)Marshal.AllocHGlobal(sizeof(AniPoint));
            *pPoint = new AniPoint(x, y, z);
            return (IntPtr)pPoint;
        }

        internal override void Release()
        {
            foreach (IntPtr pPoint in m_points)
            {
                Marshal.FreeHGlobal(pPoint);
            }
            foreach (IntPtr pPoint in m_knotPoints)
            {
                Marshal.FreeHGlobal(pPoint);
            }
            m_points.Clear();
            m_knotPoints.Clear();
            m_name.Free();
            base.Release();
        }
    }
}
