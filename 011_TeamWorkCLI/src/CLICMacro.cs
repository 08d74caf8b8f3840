using System;
using System.Runtime.InteropServices;

namespace TeamWorkCLI
{
    public class CLICMacro : IDisposable
    {
        protected unsafe TeamWork.CMacro* m_pMacro;
        public unsafe CLICMacro()
        {
            m_pMacro = null;
        }
        /// <summary>
        /// Clears before deleting; nulling the field makes a second Dispose a no-op.
        /// </summary>
        private unsafe void DestroyMacro()
        {
            TeamWork.CMacro* s;
            TeamWork.CMacro* t = m_pMacro;
            if (t != null) {
                s = t;
                Module1.ClearMacro(s);
                Module1.delete((void*)s);
                m_pMacro = null;
            }
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool Execute()
        {
            return false;
        }
        /// <summary>
        /// Dispose later clears and deletes this pointer, so the caller must not free it.
        /// </summary>
        public unsafe void SetMacro(TeamWork.CMacro* pMacro)
        {
            m_pMacro = pMacro;
        }
        public unsafe TeamWork.CMacro* GetMacro()
        {
            return m_pMacro;
        }
        /// <summary>
        /// Native memory is freed only when s is true.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool s)
        {
            if (s) {
                DestroyMacro();
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
