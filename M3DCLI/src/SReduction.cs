/*
 * Owns a native reduction object, which Clear or Dispose resets and then deletes; the constructor
 * starts with no object. GetReductionStep reports 0 while none is held.
 */
using System;

namespace M3DCLI
{
    public class SReduction : System.IDisposable
    {
        private unsafe M3D.Reduction* m_reduction;

        public unsafe SReduction()
        {
            m_reduction = null;
        }

        public unsafe int GetReductionStep()
        {
            int nRet = 0;
            M3D.Reduction* reduction = m_reduction;
            if (reduction != null)
            {
                nRet = NativeMethods.Reduction_getstep(reduction);
            }
            return nRet;
        }
        public unsafe void Clear()
        {
            M3D.Reduction* reduction = m_reduction;
            if (reduction != null)
            {
                NativeMethods.ReductionReset(reduction);
                NativeMethods.delete(reduction);
            }
            // The pointer is nulled even when it was already null, so Clear and Dispose can be
            // called any number of times in any order; after the first, the others do nothing.
            m_reduction = null;
        }

        /// <summary>
        /// Dispose(false) releases nothing; the native object is deleted only through Dispose() or
        /// Clear.
        /// </summary>
        protected virtual unsafe void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                M3D.Reduction* reduction = m_reduction;
                if (reduction != null)
                {
                    NativeMethods.ReductionReset(reduction);
                    NativeMethods.delete(reduction);
                }
                m_reduction = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
