/*
 * Owns a native glue object and two GC handles kept alongside callback delegates, and releases
 * them when disposed. Dispose(true) deletes the native object through NativeMethods and frees
 * whichever handles are still allocated; Dispose(false) releases nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace M3DCLI
{
    public class MeasureImageHelper : IDisposable
    {
        private GCHandle delegateHandle;
        private EventDelegate nativeCallBack;
        private GCHandle delegateMeasureTextHandle;
        private MeasureTextDelegate nativeMeasureTextCallBack;
        private unsafe M3D.GlueObj* m_obj;
        private Viewer m_viewer;

        private unsafe void ReleaseResources()
        {
            M3D.GlueObj* obj = this.m_obj;
            if (obj != null)
            {
                NativeMethods.delete(obj);
                // Clearing the pointer here, together with the IsAllocated checks below, makes a
                // repeated Dispose skip the delete and the frees instead of doing them twice.
                this.m_obj = null;
            }

            if (this.delegateHandle.IsAllocated)
            {
                this.delegateHandle.Free();
            }
            if (this.delegateMeasureTextHandle.IsAllocated)
            {
                this.delegateMeasureTextHandle.Free();
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseResources();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
