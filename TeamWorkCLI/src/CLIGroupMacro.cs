/*
 * Exposes two read-only flags of a native group macro held in the inherited m_pMacro. This class
 * declares no constructor, so m_pMacro is whatever the base sets. GetSelected returns the result
 * of IsGroupMacroLocked and GetVisible the result of IsGroupMacroEmpty, and both return false when
 * m_pMacro is null.
 */
using System.Runtime.CompilerServices;
using TeamWork;

namespace TeamWorkCLI
{
    public unsafe class CLIGroupMacro : CLICMacro
    {
        private void Init()
        {
        }

        /// <summary>
        /// On both paths nothing is released here beyond what base.Dispose does.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // For managed objects
                try
                {
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
            else
            {
                // For unmanaged objects
                base.Dispose(disposing);
            }
        }

        public bool GetSelected()
        {
            CMacro* pMacro;
            bool result = false;

            pMacro = m_pMacro;
            if (pMacro != null)
            {
                result = TeamWorkStub.IsGroupMacroLocked((CGroupMacro*)pMacro);
            }

            return result;
        }

        public bool GetVisible()
        {
            CMacro* pMacro;
            bool result = false;

            pMacro = m_pMacro;
            if (pMacro != null)
            {
                result = TeamWorkStub.IsGroupMacroEmpty((CGroupMacro*)pMacro);
            }

            return result;
        }
    }
}
