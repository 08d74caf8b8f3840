/*
 * Forwards points, lines, curves and scan bodies to the native geometry group of the viewer's
 * scene manager, which is fetched once in the constructor. The Add, Remove and RemoveAll methods
 * first check that group pointer and do nothing when it is null. The Find methods pass the pointer
 * straight through and wrap a non-null native result in a new managed object, returning null
 * otherwise. ClearnScanBody and RemoveAllData clear whole categories in single calls, and Dispose
 * releases nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace M3DCLI
{
	 public class CLIGeometryManager : IDisposable
    {
         private Viewer m_view;
        unsafe private M3D.GeometryGroup* m_geoManager;

        unsafe public CLIGeometryManager(Viewer view)
        {
            // The group pointer is read only once here, so a later change of the view's scene
            // manager is not seen by this object.
            m_view = view;
            m_geoManager = M3D.SceneManager.SceneManager_GetGeometryGroup(M3D.View.View_GetSceneManager(view.GetView()));
        }

        unsafe public void AddPoint(SPoint point)
        {
            M3D.GeometryGroup* pMg = m_geoManager;
            if ((void*)pMg != null)
            {
                // The group receives the native point, not the SPoint wrapper.
                M3D.GeometryGroup.GeometryGroup_AddPoint(pMg, point.GetNativePoint());
            }
        }

        unsafe public SPoint FindPoint(UInt64 id)
        {
            // Each call builds a fresh SPoint, so two lookups of id 5 give two distinct wrappers
            // over one native point, and comparing them by reference fails.
            M3D.Point* mp = M3D.GeometryGroup.GeometryGroup_FindPoint(m_geoManager, id);
            if ((void*)mp != null)
            {
                return new SPoint(mp);
            }
            return null;
        }

        unsafe public void RemovePoint(SPoint point)
        {
            M3D.GeometryGroup * pMg = m_geoManager;
            if((void*)pMg!=null)
            {
                M3D.GeometryGroup.GeometryGroup_RemovePoint(pMg, point.GetNativePoint());
            }
        }

        unsafe public void RemoveAllPoint()
        {
            M3D.GeometryGroup* pMg = m_geoManager;
            if ((void*)pMg != null)
            {
                M3D.GeometryGroup.GeometryGroup_RemoveAllPoint(pMg);
            }
        }

        unsafe public void AddLine(SLine line)
        {
            M3D.GeometryGroup * pMG=m_geoManager;
            if((void*)pMG!=null)
            {
                M3D.GeometryGroup.GeometryGroup_AddLine(pMG, line.GetLine());
            }
        }

        unsafe public SLine FindLine(UInt64 id)
        {
            // Follows the same pattern as FindPoint: a null native line gives null, and anything
            // else gives a new SLine.
            M3D.Line3D * line3d = M3D.GeometryGroup.GeometryGroup_FindLine(m_geoManager, id);
            if ((void*)line3d != null)
            {
                return new SLine(line3d);
            }
            return null;
        }

        unsafe public void RemoveLine(SLine line)
        {
            M3D.GeometryGroup * pGeoMgr=m_geoManager;
            if((void*)pGeoMgr!=null)
            {
                M3D.GeometryGroup.GeometryGroup_RemoveLine(pGeoMgr, line.GetLine());
            }
        }

        unsafe public void RemoveAllLine()
        {
            M3D.GeometryGroup * pGeoMgr=m_geoManager;
            if((void*)pGeoMgr!=null)
            {
                M3D.GeometryGroup.GeometryGroup_RemoveAllLine(pGeoMgr);
            }
        }

        unsafe public void AddCurve(SCurve curve)
        {
            M3D.GeometryGroup * pGeoMgr=m_geoManager;
            if((void*)pGeoMgr!=null)
            {
                M3D.GeometryGroup.GeometryGroup_AddCurve(pGeoMgr, curve.GetCurve());
            }
        }

        unsafe public void RemoveCurve(SCurve polyLine)
        {
            M3D.GeometryGroup * pGeoMgr=m_geoManager;
            if((void*)pGeoMgr!=null)
            {
                M3D.GeometryGroup.GeometryGroup_RemoveCurve(pGeoMgr, polyLine.GetCurve());
            }
        }

        unsafe public void RemoveAllCurve()
        {
            M3D.GeometryGroup * pGeMgr=m_geoManager;
            if((void*)pGeMgr!=null)
            {
                M3D.GeometryGroup.GeometryGroup_RemoveAllCurve(pGeMgr);
            }
        }

        unsafe public void AddScanBody(ScanBody body)
        {
            M3D.GeometryGroup * pGeoMgr=m_geoManager;
            if(pGeoMgr!=null)
            {
                M3D.GeometryGroup.GeometryGroup_AddScanBody(pGeoMgr, body.GetNativeModel());
            }
        }

        unsafe public ScanBody FindScanBody(UInt64 id)
        {
            M3D.Model * pM=M3D.GeometryGroup.GeometryGroup_FindScanBody(m_geoManager, id);
            if((void*)pM!=null)
            {
                // Wraps the native model found by id, and a null model gives null.
                return new ScanBody(pM);
            }
            return null;
        }

        unsafe public void RemoveScanBody(ScanBody body)
        {
            M3D.GeometryGroup * pGeoMgr=m_geoManager;
            if((void*)pGeoMgr!=null)
            {
                M3D.GeometryGroup.GeometryGroup_RemoveScanBody(pGeoMgr, body.GetNativeModel());
            }
        }

        /// <summary>
        /// A new scan body over a new native model; it joins the geometry group only through
        /// AddScanBody.
        /// </summary>
        unsafe public ScanBody CreateScanBody()
        {
            return new ScanBody(NativeMethods.model_create());
        }

        /// <summary>
        /// Rebuilds the scan body's draw data from its current shape.
        /// </summary>
        unsafe public void MakePipe(ScanBody body)
        {
            M3D.Model* pM = body.GetNativeModel();
            if ((void*)pM != null)
            {
                // Only a body that has a native model is passed on; for a body without one the
                // call does nothing.
                M3DCLI.Module1.ClearDrawData(pM);
            }
        }

        unsafe public void ClearnScanBody()
        {
            M3D.GeometryGroup * pGeoMgr=m_geoManager;
            if((void*)pGeoMgr!=null)
            {
                // Clears the scan bodies in one native call rather than one by one through
                // RemoveScanBody.
                M3D.GeometryGroup.GeometryGroup_ClearScanBody(pGeoMgr);
            }
        }

        unsafe public void RemoveAllData()
        {
            M3D.GeometryGroup * pGeoMgr=m_geoManager;
            if((void*)pGeoMgr!=null)
            {
                // Hands the whole clear to the native group in a single call. Like the other
                // removals, it does nothing when there is no group.
                M3D.GeometryGroup.GeometryGroup_RemoveAllData(pGeoMgr);
            }
        }

        /// <summary>
        /// There is nothing to release: the group pointer is not freed, and Dispose only adds the
        /// suppression of finalization.
        /// </summary>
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
