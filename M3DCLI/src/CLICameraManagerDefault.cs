using System.Collections;

namespace M3DCLI
{
    public partial class CLICameraManager
    {
        /// <summary>
        /// Starts the camera list with the native manager's default camera, when it has one.
        /// </summary>
        unsafe private void InitNativeDefaultCamera()
        {
            _cameras = new ArrayList();
            M3D.CameraManager* pManager = m_cameraManager;
            if ((void*)pManager != null)
            {
                M3D.CameraNode* pCamera = M3D.CameraManager.CameraManager_GetDefaultCamera(pManager);
                if ((void*)pCamera != null)
                {
                    _cameras.Add(new SCamera((M3D.Model*)pCamera));
                }
            }
        }
    }
}
