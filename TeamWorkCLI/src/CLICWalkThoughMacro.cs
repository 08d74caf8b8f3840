/*
 * Managed walk-through macro that builds its native object in the constructor and stores it, cast
 * to the base macro type, in the inherited m_pMacro. Each accessor casts m_pMacro back to the
 * walk-through type and forwards to a Module1 function. When the pointer is zero it returns a
 * fixed fallback instead, so a failed allocation yields an object whose getters report defaults.
 * Disposal is passed on to the base class.
 */
using System.Windows;
using System.Windows.Controls;

namespace TeamWorkCLI
{
    public class CLICWalkThoughMacro : CLICMacro
    {
        public CLICWalkThoughMacro()
        {
            unsafe
            {
                // Reserves 240 bytes of raw native memory for the object. A zero result skips
                // initialisation and leaves m_pMacro zero.
                TeamWork.CWalkThroughMacro* pMemory = (TeamWork.CWalkThroughMacro*)Module1.AllocateMemory(240UL);
                TeamWork.CWalkThroughMacro* pWalkThroughMacro = (TeamWork.CWalkThroughMacro*)0;
                if (pMemory != (TeamWork.CWalkThroughMacro*)0)
                {
                    try
                    {
                        // Initialises the object inside the reserved memory. If this throws, the
                        // block is deleted and the exception rethrown, so the memory is not left
                        // allocated and m_pMacro is never assigned.
                        pWalkThroughMacro = Module1.CloneWalkThroughMacro(pMemory);
                    }
                    catch
                    {
                        Module1.delete((void*)pMemory);
                        throw;
                    }
                }
                m_pMacro = (TeamWork.CMacro*)pWalkThroughMacro;
            }
        }
        /// <summary>
        /// Does nothing; Dispose(true) calls it before handing over to the base class.
        /// </summary>
        private void Dispose()
        {
        }
        /// <summary>
        /// Returns a new, separate instance with its own native object; this instance is unchanged.
        /// </summary>
        public CLICWalkThoughMacro Create()
        {
            return new CLICWalkThoughMacro();
        }
        public void SetWalkThroughModel(bool isWalkModel)
        {
            unsafe
            {
                TeamWork.CWalkThroughMacro* pMacro = (TeamWork.CWalkThroughMacro*)m_pMacro;
                if (pMacro != ((TeamWork.CWalkThroughMacro*)0))
                {
                    Module1.SetWalkThroughEnabled(pMacro, isWalkModel);
                }
            }
        }
        public bool GetWalkThrough()
        {
            unsafe
            {
                TeamWork.CWalkThroughMacro* pMacro = (TeamWork.CWalkThroughMacro*)m_pMacro;
                if (pMacro != ((TeamWork.CWalkThroughMacro*)0))
                {
                    return Module1.IsWalkThroughEnabled(pMacro);
                }
                return false;
            }
        }
        /// <summary>
        /// Stores style as the native step value, with no range check.
        /// </summary>
        public void SetDefaultModelDirection(int style)
        {
            unsafe
            {
                TeamWork.CWalkThroughMacro* pMacro = (TeamWork.CWalkThroughMacro*)m_pMacro;
                if (pMacro != ((TeamWork.CWalkThroughMacro*)0))
                {
                    Module1.SetWalkThroughStep(pMacro, style);
                }
            }
        }
        public int GetDefaultModelDirection()
        {
            // Default returned when there is no native object.
            int style = 2;
            unsafe
            {
                TeamWork.CWalkThroughMacro* pMacro = (TeamWork.CWalkThroughMacro*)m_pMacro;
                if (pMacro != ((TeamWork.CWalkThroughMacro*)0))
                {
                    style = Module1.GetWalkThroughStep(pMacro);
                }
            }
            return style;
        }
        public void SetCameraFov(float fov)
        {
            unsafe
            {
                TeamWork.CWalkThroughMacro* pMacro = (TeamWork.CWalkThroughMacro*)m_pMacro;
                if (pMacro != ((TeamWork.CWalkThroughMacro*)0))
                {
                    // The float is stored through the speed setter and read back by GetCameraFov.
                    Module1.SetWalkThroughSpeed(pMacro, fov);
                }
            }
        }
        public int GetCameraFov()
        {
            // Default returned when there is no native object.
            int fov = 2;
            unsafe
            {
                TeamWork.CWalkThroughMacro* pMacro = (TeamWork.CWalkThroughMacro*)m_pMacro;
                if (pMacro != ((TeamWork.CWalkThroughMacro*)0))
                {
                    // The cast truncates toward zero: a stored 2.7 reads back as 2, and -0.5 as 0.
                    fov = (int)Module1.GetWalkThroughSpeed(pMacro);
                }
            }
            return fov;
        }
        /// <summary>
        /// The camera text ("Camera") of the parameters set with SetParameters; empty when there
        /// is none.
        /// </summary>
        public string GetCameraState()
        {
            string state = "";
            unsafe
            {
                TeamWork.CWalkThroughMacro* pMacro = (TeamWork.CWalkThroughMacro*)m_pMacro;
                if (pMacro != ((TeamWork.CWalkThroughMacro*)0))
                {
                    // The native wide string is converted to a managed string.
                    state = CLIHelper.wstring2RefString(Module1.GetWalkThroughCameraState(pMacro));
                }
            }
            return state;
        }
        public bool GetIsSetParam()
        {
            unsafe
            {
                TeamWork.CWalkThroughMacro* pMacro = (TeamWork.CWalkThroughMacro*)m_pMacro;
                if (pMacro != ((TeamWork.CWalkThroughMacro*)0))
                {
                    // Returns the native paused flag, or false when there is no native object.
                    return Module1.IsWalkThroughPaused(pMacro);
                }
                return false;
            }

        }
        /// <summary>
        /// Forwards the same disposing flag to the base class; the true path first calls the empty
        /// private Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
           
            if (disposing)
            {
                Dispose();
                base.Dispose(true);
                return;
            }
            base.Dispose(false);

        }
    };
}
