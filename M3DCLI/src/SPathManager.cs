/*
 * Adds, finds, counts and removes paths in the native path group of the viewer's scene manager. A
 * path found by id or by index comes back as a new SPath built around the native curve, with its
 * create ID copied from the curve's ID.
 */
using System;
using System.Runtime.InteropServices;

namespace M3DCLI
{
	  public class SPathManager : IDisposable
    {
        private Viewer m_view;
        private unsafe M3D.PathGroup *m_pathGroup;

        public unsafe SPathManager(Viewer view)
        {
            m_view = view;
            m_pathGroup = M3D.SceneManager.SceneManager_GetPathGroup(M3D.View.View_GetSceneManager(view.GetView()));
        }

        unsafe public void AddPath(SPath path)
        {
            // Unlike RemovePath, this passes the path and the group on as they are.
            M3D.PathGroup.PathGroup_AddPath(m_pathGroup, path.GetPath());
        }

        unsafe public void RemovePath(SPath path)
        {
            if (path != null)
            {
                M3D.PathGroup * pPathGroup=m_pathGroup;
                if ((void*)pPathGroup != null)
                {
                    M3D.PathGroup.PathGroup_RemovePath(pPathGroup, path.GetPath());
                    // The path is cleared only after a native removal, so when there is no group
                    // the SPath keeps its native pointer.
                    path.Clear();
                }
            }
        }

        unsafe public SPath FindPath(UInt64 id)
        {
            SPath sPath = null;
            M3D.Curve  * pCurve=M3D.PathGroup.PathGroup_FindPath(m_pathGroup, id);
            if ((void*)pCurve != null)
            {
                sPath = new SPath();
                sPath.SetPath(pCurve);
                // The curve's ID is copied when the path is looked up, so the SPath holds that
                // value from lookup time onward.
                sPath.SetCreateID(M3D.Curve.Curve_GetID(pCurve));
            }
            return sPath;
        }

        unsafe public SPath FindPathByIdx(int idx)
        {
            SPath sPath = null;
            // Builds the result the same way as FindPath, but looks the curve up by position
            // instead of by id.
            M3D.Curve * pCurve=M3D.PathGroup.PathGroup_FindPathByIdx(m_pathGroup, idx);
            if ((void*)pCurve != null)
            {
                sPath = new SPath();
                sPath.SetPath(pCurve);
                sPath.SetCreateID(M3D.Curve.Curve_GetID(pCurve));
            }
            return sPath;
        }

        unsafe public int GetPathCount()
        {
            return M3D.PathGroup.PathGroup_GetPathCount(m_pathGroup);
        }

        unsafe public void Clear()
        {
            M3D.PathGroup * pPathGroup=m_pathGroup;
            if((void*)pPathGroup!=null)
            {
                M3D.PathGroup.PathGroup_Clear(pPathGroup);
            }
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.I1)] bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
