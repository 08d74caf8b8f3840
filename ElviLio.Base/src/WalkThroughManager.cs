/*
 * Holds the walk-through and bird's-eye speeds for one viewer and forwards walk-through settings
 * to the engine's static walk-through handler. The walk-through speed goes to the viewer as soon
 * as it is set. The bird's-eye speed is only stored here and is read by the calls that start or
 * stop a rotation.
 */
using M3DCLI;

namespace ElviLio.Base
{
    /// <summary>
    /// Keeps the walk-through and bird's-eye speeds and passes the walk-through settings to the
    /// viewer's touch handler.
    /// </summary>
    public class WalkThroughManager
    {
        private Viewer _viewer;
        //漫游速度，按20ms一步计
        private float _walkThroughSpeed = 1f;
        //鸟瞰速度
        private float _birdeyeSpeed = 1f;

        public WalkThroughManager(Viewer viewer)
        {
            _viewer = viewer;
        }

        public float GetWalkThroughSpeed()
        {
            return _walkThroughSpeed;
        }

        public void SetWalkThroughSpeed(float speed)
        {
            _walkThroughSpeed = speed;
            SWalkthroughHandler.SetFirstPersionSpeed(_viewer, speed);
        }

        public float GetBrideyeSpeed()
        {
            return _birdeyeSpeed;
        }

        public void SetBrideyeSpeed(float speed)
        {
            // Nothing reaches the viewer here; a rotation already running keeps its speed until it
            // is started again.
            _birdeyeSpeed = speed;
        }

        public void CloseBirdeye()
        {
            // Closing passes false with point 0, together with the stored speed.
            SWalkthroughHandler.SetBirdEye(_viewer, false, 0, _birdeyeSpeed);
        }

        public void CloseFixedPointRotate()
        {
            SWalkthroughHandler.SetFixedPointRotate(_viewer, false, 0, _birdeyeSpeed);
        }

        public void SetUpDirection(int upDirection)
        {
            SWalkthroughHandler.SetUpDirection(_viewer, upDirection);
        }

        public void SetCameraFov(float fov)
        {
            SWalkthroughHandler.SetCameraFov(_viewer, fov);
        }
    }
}
