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
