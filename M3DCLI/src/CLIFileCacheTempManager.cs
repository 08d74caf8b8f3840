namespace M3DCLI
{
    using SyriNex;
    using System;
    using System.Runtime.InteropServices;

    public class CLIFileCacheTempManager : IDisposable
    {
        /// <summary>
        /// Stored as given and never freed by this class, so ownership of the view stays with the
        /// caller.
        /// </summary>
        private unsafe SVIEW.View* m_View;

        public unsafe CLIFileCacheTempManager(SVIEW.View* view)
        {
            this.m_View = view;
        }

        /// <summary>
        /// The view's folder for cached files, made when missing; it ends with a separator, so a
        /// file name can follow it directly. Null without a view.
        /// </summary>
        public unsafe string GetFileCacheDir()
        {
            string dir = null;
            if (this.m_View != null)
            {
                dir = M3D.View.View_GetFileCacheDir(this.m_View);
            }
            return dir;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool a)
        {
            if (a)
            {
                this.ReleaseResources();
            }
        }

        private void ReleaseResources()
        {
        }
    }
}
