/*
 * Wraps a native view macro. The constructor allocates one, clones into it and stores the result
 * in m_pMacro, disposing itself if that throws. CreateRestoreView and CreateSetView then pass a
 * natively created macro to SetMacro, and CreateSetView forwards iType to CreateViewMacroAt.
 * GetViewType reads a value back through GetViewMacroIndex.
 */
using System;
using System.Runtime.CompilerServices;
using TeamWork;

namespace TeamWorkCLI
{
    public unsafe class CLICViewMacro : CLICMacro
    {
        public CLICViewMacro() : base()
        {
            // On any exception in the body, threw stays true and the outer finally disposes this
            // object; the inner finally frees the raw block only if the clone throws.
            bool threw = true;

            try
            {
                // When AllocateMemory returns null, the clone is skipped and m_pMacro is null.
                CViewMacro* pNew = (CViewMacro*)TeamWorkStub.AllocateMemory(224);
                CViewMacro* pConstructed;
                bool constructed = false;

                try
                {
                    pConstructed = (pNew != null) ? TeamWorkStub.CloneViewMacro(pNew) : null;
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                    {
                        TeamWorkStub.delete((void*)pNew);
                    }
                }

                m_pMacro = (CMacro*)pConstructed;
                threw = false;
            }
            finally
            {
                if (threw)
                {
                    this.Dispose();
                }
            }
        }

        private void Init()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // For managed objects
                try
                {
                    // Init has an empty body, so only base.Dispose has an effect on this path.
                    Init();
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

        /// <summary>
        /// This ignores this and returns a new, separately constructed wrapper.
        /// </summary>
        public CLICViewMacro Create()
        {
            return new CLICViewMacro();
        }

        public static CLICViewMacro CreateRestoreView()
        {
            CLICViewMacro opResult = new CLICViewMacro();

            if (opResult != null)
            {
                // CreateViewMacro takes no type argument, unlike CreateViewMacroAt in
                // CreateSetView below.
                opResult.SetMacro((CMacro*)TeamWorkStub.CreateViewMacro());
            }

            return opResult;
        }

        public static CLICViewMacro CreateSetView(Int32 iType)
        {
            CLICViewMacro opResult = new CLICViewMacro();

            if (opResult != null)
            {
                // iType reaches CreateViewMacroAt unchanged, with no range check in this method.
                opResult.SetMacro((CMacro*)TeamWorkStub.CreateViewMacroAt(iType));
            }

            return opResult;
        }

        public Int32 GetViewType()
        {
            // A wrapper without a native macro also reports 0, so callers cannot tell that case
            // from a stored index of 0.
            int result = 0;

            CMacro* pMacro = m_pMacro;
            if (pMacro != null)
            {
                result = TeamWorkStub.GetViewMacroIndex((CViewMacro*)pMacro);
            }

            return result;
        }
    }
}
