/*
 * Wraps a native camera macro and lets callers write translation, rotation and scale values into
 * it. Unlike the other macro wrappers, the constructor has no allocate-and-clone step:
 * bRequestInit chooses between CreateDefaultCameraMacro and CreateCameraMacro, and the result goes
 * straight into m_pMacro. Each setter forwards its floats to one native call and does nothing when
 * m_pMacro is null. CCLICameraState holds one camera-mode constant.
 */
using System.Runtime.CompilerServices;
using TeamWork;

namespace TeamWorkCLI
{
    public unsafe class CLICameraMacro : CLICMacro
    {
        public CLICameraMacro(bool bRequestInit) : base()
        {
            // If either factory throws, threw stays true and the finally below disposes the partly
            // built wrapper.
            bool threw = true;

            try
            {
                if (bRequestInit)
                {
                    m_pMacro = (CMacro*)TeamWorkStub.CreateDefaultCameraMacro();
                }
                else
                {
                    m_pMacro = (CMacro*)TeamWorkStub.CreateCameraMacro();
                }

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
        /// Forwards x, y, z in the given order to SetCameraTarget.
        /// </summary>
        public void SetTransValue(float x, float y, float z)
        {
            CMacro* pMacro = m_pMacro;
            if (pMacro != null)
            {
                TeamWorkStub.SetCameraTarget((CCameraMacro*)pMacro, x, y, z);
            }
        }

        /// <summary>
        /// Forwards x, y, z, w in the given order to SetCameraRotation.
        /// </summary>
        public void SetRotValue(float x, float y, float z, float w)
        {
            CMacro* pMacro = m_pMacro;
            if (pMacro != null)
            {
                TeamWorkStub.SetCameraRotation((CCameraMacro*)pMacro, x, y, z, w);
            }
        }

        /// <summary>
        /// Forwards x, y, z in the given order to SetCameraPosition.
        /// </summary>
        public void SetScaleValue(float x, float y, float z)
        {
            CMacro* pMacro = m_pMacro;
            if (pMacro != null)
            {
                TeamWorkStub.SetCameraPosition((CCameraMacro*)pMacro, x, y, z);
            }
        }
    }

    /// <summary>
    /// Camera modes the view control reports (SViewControl.GetWalkThrough); 0 is walking through.
    /// </summary>
    public static class CCLICameraState
    {
        public const int E_CAMERA_WALKTHROUGH = 0;
    }
}
