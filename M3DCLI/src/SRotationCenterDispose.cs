namespace M3DCLI
{
    public partial class SRotationCenter
    {
        /// <summary>
        /// Only an explicit Dispose releases anything: the image and the native pointer, as
        /// Destroy does.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Destroy();
            }
        }
    }
}
