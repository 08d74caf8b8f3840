/*
 * Keeps a managed list of cameras alongside the native camera manager taken from the viewer's
 * scene manager. AddCamera records each camera once in _cameras and forwards its native node to
 * that manager, and GetAllCamera hands the list back.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Collections;
using SyriNex;

namespace M3DCLI
{
	 public partial class CLICameraManager : IDisposable
    {
        private Viewer m_view;

        unsafe private M3D.CameraManager *m_cameraManager;

        private ArrayList _cameras;//保存所有相机

        unsafe public CLICameraManager(Viewer view)
        {
            // The native manager is fetched before InitNativeDefaultCamera runs, so that call
            // already sees m_cameraManager set.
            m_cameraManager = M3D.SceneManager.SceneManager_GetCameraManager(M3D.View.View_GetSceneManager(view.GetView()));
            InitNativeDefaultCamera();
        }

        unsafe public void AddCamera(SCamera camera)
        {
            // ArrayList.Contains compares with Equals, so a camera already in the list is neither
            // listed again nor passed to the native manager a second time.
            if (_cameras.Contains(camera))
            {
                return;
            }
            // The camera is listed before the native checks, so it stays in _cameras even when it
            // has no native node or there is no manager.
            _cameras.Add(camera);
            M3D.CameraNode* pCamera = (M3D.CameraNode*)camera.GetModel();
            if ((void*)pCamera != null)
            {
                M3D.CameraManager* pManager = m_cameraManager;
                if ((void*)pManager != null)
                {
                    M3D.CameraManager.CameraManager_AddCamera(pManager, pCamera);
                }

            }
        }

        //获取所有相机
        public ArrayList GetAllCamera()
        {
            // Returns the field itself rather than a copy, so changes made by the caller show up
            // here.
            return _cameras;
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
