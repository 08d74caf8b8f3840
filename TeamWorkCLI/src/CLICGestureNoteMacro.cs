/*
 * Wraps a native gesture-note macro in the managed CLICMacro base and keeps its pointer in the
 * inherited m_pMacro field. The constructor allocates a native block, clones into it and disposes
 * itself if that fails. The static factories start from such an instance. Open and Close pass a
 * natively created macro to SetMacro, while CreateAddGestureNote and CreateDeleteGestureNote
 * record an operation name and one keyed value. Every native call is skipped when m_pMacro is
 * null.
 */
using System.Runtime.CompilerServices;
using TeamWork;

namespace TeamWorkCLI
{
    public unsafe class CLICGestureNoteMacro : CLICMacro
    {
        public CLICGestureNoteMacro() : base()
        {
            // threw stays true until the whole body has run, so on any exception the outer finally
            // disposes the half-built object.
            bool threw = true;

            try
            {
                // A null return from AllocateMemory skips the clone and leaves m_pMacro null
                // instead of throwing, and each accessor below accepts that case.
                CGestureNoteMacro* pNew = (CGestureNoteMacro*)TeamWorkStub.AllocateMemory(304);
                CGestureNoteMacro* pConstructed;
                bool constructed = false;

                try
                {
                    pConstructed = (pNew != null) ? TeamWorkStub.CloneGestureNoteMacro(pNew) : null;
                    constructed = true;
                }
                finally
                {
                    // The raw block is freed only when the clone call threw; on a normal return it
                    // is not freed here.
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
                    // The base cleanup runs on whatever m_pMacro holds at this point, and the
                    // exception still propagates once this finally ends.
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
        /// This instance method ignores this and returns a fresh wrapper built by the constructor.
        /// </summary>
        public CLICGestureNoteMacro Create()
        {
            return new CLICGestureNoteMacro();
        }

        public bool GetIsShowSpacePoint()
        {
            CGestureNoteMacro* pMacro;
            // The default is true, so a wrapper without a native macro reports true.
            bool result = true;

            pMacro = (CGestureNoteMacro*)m_pMacro;
            if (pMacro != null)
            {
                result = TeamWorkStub.IsGestureNoteVisible(pMacro);
            }

            return result;
        }

        public static CLICGestureNoteMacro Open()
        {
            CLICGestureNoteMacro opResult = new CLICGestureNoteMacro();
            // The constructor has already set up m_pMacro before SetMacro receives the macro from
            // CreateDefaultGestureNoteMacro; Close below differs only in using
            // CreateGestureNoteMacro.
            opResult.SetMacro((CMacro*)TeamWorkStub.CreateDefaultGestureNoteMacro());
            return opResult;
        }

        public static CLICGestureNoteMacro Close()
        {
            CLICGestureNoteMacro opResult = new CLICGestureNoteMacro();
            opResult.SetMacro((CMacro*)TeamWorkStub.CreateGestureNoteMacro());
            return opResult;
        }

        /// <summary>
        /// Adds the gesture note described by xmlValue; bShowSpacePoint is what GetIsShowSpacePoint
        /// returns.
        /// </summary>
        public static CLICGestureNoteMacro CreateAddGestureNote(string xmlValue, bool bShowSpacePoint)
        {
            CLICGestureNoteMacro opResult = new CLICGestureNoteMacro();
            opResult.SetOperation("AddGestureNote");
            opResult.SetValue("Xml", xmlValue);
            // The flag goes to whatever m_pMacro holds after SetOperation and SetValue; if
            // construction got no native block, the flag is dropped without error.
            CGestureNoteMacro* pMacro = (CGestureNoteMacro*)opResult.m_pMacro;
            if (pMacro != null)
            {
                TeamWorkStub.SetGestureNoteVisible(pMacro, bShowSpacePoint);
            }
            return opResult;
        }

        public static CLICGestureNoteMacro CreateDeleteGestureNote(string strGuid)
        {
            CLICGestureNoteMacro opResult = new CLICGestureNoteMacro();
            opResult.SetOperation("DeleteGestureNote");
            // Unlike the add factory, this sets no native flag, only the operation name and the
            // one key/value pair.
            opResult.SetValue("Guid", strGuid);
            return opResult;
        }
    }
}
