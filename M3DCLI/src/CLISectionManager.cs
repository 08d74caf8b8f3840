/*
 * Forwards section-plane commands and display flags to the native section manager, which is taken
 * from the view itself rather than from its scene manager. The class holds no state except that
 * pointer: every getter and setter goes straight to the native manager. Only ClearDraggerList
 * checks the pointer for null, and the other methods hand it on as it is. Section planes come back
 * wrapped in SSectionPlane, and RemovePlane takes such a wrapper back.
 */
using System;
using System.Runtime.InteropServices;

namespace M3DCLI
{
    public class CLISectionManager : IDisposable
    {
        private Viewer m_view;

        unsafe private M3D.SectionManager * m_sectionManager;

        unsafe public CLISectionManager(Viewer view)
        {
            m_sectionManager = M3D.View.View_GetSectionManager(view.GetView());
        }

        

        unsafe public void OpenThreePlaneSection()
        {
            // This call, ResetThreePlaneSection and the two Show dragger calls take no arguments,
            // so every choice about planes and draggers is made on the native side.
            M3D.SectionManager.SectionManager_OpenThreePlaneSection(m_sectionManager);
        }

        unsafe public void ShowAxisDragger()
        {
            M3D.SectionManager.SectionManager_ShowAxisDragger(m_sectionManager);
        }

        unsafe public void ShowRotateDragger()
        {
            M3D.SectionManager.SectionManager_ShowRotateDragger(m_sectionManager);
        }

        unsafe public void ResetThreePlaneSection()
        {
            M3D.SectionManager.SectionManager_ResetThreePlaneSection(m_sectionManager);
        }

        unsafe public bool GetEnableXY()
        {
            return M3D.SectionManager.SectionManager_GetEnableXY(m_sectionManager);
        }

        /// <summary>
        /// MarshalAs(I1) marks the flag for marshalling as a one-byte value; every setter in this
        /// class does the same.
        /// </summary>
        unsafe public void SetEnableXY([MarshalAs(UnmanagedType.I1)] bool val)
        {
            M3D.SectionManager.SectionManager_SetEnableXY(m_sectionManager, val);
        }

        unsafe public bool GetEnableXZ()
        {
            return M3D.SectionManager.SectionManager_GetEnableXZ(m_sectionManager);
        }

        unsafe public void SetEnableXZ([MarshalAs(UnmanagedType.I1)] bool val)
        {
            M3D.SectionManager.SectionManager_SetEnableXZ(m_sectionManager, val);
        }

        unsafe public bool GetEnableYZ()
        {
            return M3D.SectionManager.SectionManager_GetEnableYZ(m_sectionManager);
        }

        unsafe public void SetEnableYZ([MarshalAs(UnmanagedType.I1)] bool val)
        {
            M3D.SectionManager.SectionManager_SetEnableYZ(m_sectionManager, val);
        }

        unsafe public bool GetShowPlaneRect()
        {
            return M3D.SectionManager.SectionManager_GetShowPlaneRect(m_sectionManager);
        }

        unsafe public void SetShowPlaneRect([MarshalAs(UnmanagedType.I1)] bool val)
        {
            M3D.SectionManager.SectionManager_SetShowPlaneRect(m_sectionManager, val);
        }

        unsafe public bool GetShowClipPlane()
        {
            return M3D.SectionManager.SectionManager_GetShowClipPlane(m_sectionManager);
        }

        unsafe public void SetShowClipPlane([MarshalAs(UnmanagedType.I1)] bool val)
        {
            M3D.SectionManager.SectionManager_SetShowClipPlane(m_sectionManager, val);
        }

        unsafe public bool GetShowCappingPlane()
        {
            return M3D.SectionManager.SectionManager_GetShowCappingPlane(m_sectionManager);
        }

        unsafe public void SetShowCappingPlane([MarshalAs(UnmanagedType.I1)] bool val)
        {
            M3D.SectionManager.SectionManager_SetShowCappingPlane(m_sectionManager, val);
        }

        unsafe public bool GetReversePlane()
        {
            return M3D.SectionManager.SectionManager_GetReversePlane(m_sectionManager);
        }

        unsafe public void SetReversePlane([MarshalAs(UnmanagedType.I1)] bool val)
        {
            M3D.SectionManager.SectionManager_SetReversePlane(m_sectionManager, val);
        }

        unsafe public void CloseAllSectionPlanes()
        {
            M3D.SectionManager.SectionManager_CloseAllSectionPlanes(m_sectionManager);
        }

        unsafe public bool RemovePlane(SSectionPlane plane)
        {
            bool val = false;
            if (plane.GetSectionPlane() != null)
            {
                // A plane without a native pointer is never sent to the manager and reports false.
                // A null plane argument throws NullReferenceException at the GetSectionPlane call.
                val = M3D.SectionManager.SectionManager_RemovePlane(m_sectionManager, plane.GetSectionPlane());
            }
            return val;
        }

        unsafe public SSectionPlane GetSectionPlane(int ID)
        {
            // Always returns a new wrapper, even when the native lookup finds nothing. A wrapper
            // over a null pointer answers with defaults, such as Visible() false and GetID() 0, so
            // a caller must test GetSectionPlane() for null to learn whether ID 3 exists.
            return new SSectionPlane(M3D.SectionManager.SectionManager_GetSectionPlane(m_sectionManager, ID));
        }

        unsafe public bool SetDraggerVisiable(int id, [MarshalAs(UnmanagedType.I1)] bool val)
        {
            // Returns whatever the native manager reports for this id.
            return M3D.SectionManager.SectionManager_SetDraggerVisiable(m_sectionManager, id, val);
        }

        unsafe public void ClearDraggerList()
        {
            M3D.SectionManager * pSection=m_sectionManager;
            if((void*)pSection!=null)
            {
                M3D.SectionManager.SectionManager_ClearDraggerList(pSection);
            }
        }

        /// <summary>
        /// Nothing is released, and the section manager pointer is not freed.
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
