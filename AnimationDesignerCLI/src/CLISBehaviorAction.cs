using System;
using System.Runtime.InteropServices;

namespace AnimationDesignerCLI
{
    ///
    /// behavior action: the animations that play together, and the tick they stand at
    ///
    public unsafe class CLISBehaviorAction : IDisposable
    {
        /// <summary>
        /// May be null. Then the getters return 0 and SetCurrentTick does nothing.
        /// </summary>
        unsafe protected NS_SimulationAnimation.CSBehaviorAction *m_pBehaviorAction;

        //-----------
        // Initialization
        //-----------

        public unsafe CLISBehaviorAction(NS_SimulationAnimation.CSBehaviorAction* pBehaviorAction)
        {
            m_pBehaviorAction = pBehaviorAction;
        }


        /// Get the current tick

        public unsafe float GetCurrentTick()
        {
            NS_SimulationAnimation.CSBehaviorAction *pBehaviorAction = this.m_pBehaviorAction;
            if (pBehaviorAction == null)
            {
                return 0;
            }
            return pBehaviorAction->GetCurrentTick();
        }


        /// Set the current tick

        public unsafe void SetCurrentTick(float fTick)
        {
            NS_SimulationAnimation.CSBehaviorAction *pBehaviorAction = this.m_pBehaviorAction;
            if (pBehaviorAction != null)
            {
                pBehaviorAction->SetCurrentTick(fTick);
            }
        }


        /// Get the last tick over all animations of the action

        public unsafe int GetAllAniLastTick()
        {
            NS_SimulationAnimation.CSBehaviorAction *pBehaviorAction = this.m_pBehaviorAction;
            if (pBehaviorAction == null)
            {
                return 0;
            }
            return pBehaviorAction->GetAllAniLastTick();
        }

        //-----------
        //resources
        //-----------

        /// <summary>
        /// Disposing leaves the native action untouched; it belongs to its animation document.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
