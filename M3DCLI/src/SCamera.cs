namespace M3DCLI
{
    /// <summary>
    /// A camera of the scene: a model node read by the engine as a camera.
    /// </summary>
    public class SCamera : SModel
    {
        public unsafe SCamera(M3D.Model* nativeModel) : base(nativeModel)
        {
        }

        /// <summary>
        /// Sets the field of view in degrees; ignored without a native camera.
        /// </summary>
        public unsafe void SetFov(float fov)
        {
            M3D.Model* model = this.GetModel();
            if (model != null)
            {
                NativeMethods.camera_setfov((M3D.CameraNode*)model, fov);
            }
        }
    }
}
