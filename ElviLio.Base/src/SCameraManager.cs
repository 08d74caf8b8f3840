using M3DCLI;

namespace ElviLio.Base
{
    /// <summary>
    /// Camera access for the view control over the engine's camera manager; the main camera is the
    /// scene's default camera, the first in the list.
    /// </summary>
    public class SCameraManager
    {
        private SViewControl _sviewControl;
        private CLICameraManager _cameraManager;

        public SCameraManager(SViewControl sviewControl)
        {
            _sviewControl = sviewControl;
        }

        /// <summary>
        /// Returns null while there is no native viewer or the scene has no camera.
        /// </summary>
        public SCamera GetMainCamera()
        {
            Viewer viewer = _sviewControl.GetNViewer();
            if (viewer == null)
            {
                return null;
            }
            if (_cameraManager == null)
            {
                _cameraManager = new CLICameraManager(viewer);
            }
            var cameras = _cameraManager.GetAllCamera();
            return cameras.Count > 0 ? cameras[0] as SCamera : null;
        }
    }
}
