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
    }
}
