/*
 * Wraps a native scene macro in the same way as the other CLICMacro subclasses: the constructor
 * allocates a block, clones into it and stores the result in m_pMacro, disposing itself if that
 * fails. Its one getter/setter pair moves a UInt32 through GetSceneMacroFrameCount and
 * SetSceneMacroFrameCount and does nothing when m_pMacro is null.
 */
using System;
using System.Runtime.CompilerServices;
using TeamWork;

namespace TeamWorkCLI
{
    public unsafe class CLICSceneMacro : CLICMacro
    {
        public CLICSceneMacro() : base()
        {
            // This uses the same two-level guard as the other wrappers: the inner finally frees
            // the raw block if the clone throws, and the outer one disposes this object if
            // anything in the body throws.
            bool threw = true;

            try
            {
                // A null block skips the clone, so m_pMacro ends up null.
                CSceneMacro* pNew = (CSceneMacro*)TeamWorkStub.AllocateMemory(384);
                CSceneMacro* pConstructed;
                bool constructed = false;

                try
                {
                    pConstructed = (pNew != null) ? TeamWorkStub.CloneSceneMacro(pNew) : null;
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

        public CLICSceneMacro Create()
        {
            return new CLICSceneMacro();
        }

        public UInt32 GetRequestUserId()
        {
            // The result is 0 when there is no native macro; otherwise it is the value from
            // GetSceneMacroFrameCount, passed through int and cast back to UInt32.
            int result = 0;

            CMacro* pMacro = m_pMacro;
            if (pMacro != null)
            {
                result = (int)TeamWorkStub.GetSceneMacroFrameCount((CSceneMacro*)pMacro);
            }

            return (UInt32)result;
        }

        public void SetRequestUserId(UInt32 ulUserId)
        {
            CMacro* pMacro = m_pMacro;
            if (pMacro != null)
            {
                // When there is no native macro, ulUserId is dropped without error.
                TeamWorkStub.SetSceneMacroFrameCount((CSceneMacro*)pMacro, ulUserId);
            }
        }
    }
}
