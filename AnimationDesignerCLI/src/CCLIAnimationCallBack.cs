using System;
using System.Collections;

namespace AnimationDesignerCLI
{
    ///
    /// Called when an action has played to its end
    ///
    public delegate void CLIPlayEndCB(CLISBehaviorAction pBehaviorAction, IntPtr pInstance);

    ///
    /// Called when an action has changed what the view shows
    ///
    public delegate void CLIUpdateViewCB(IntPtr pBehaviorAction, IntPtr pInstance);

    ///
    /// The play callbacks of one animation document
    ///
    public unsafe class CCLIAnimationCallBack
    {
        private NS_SimulationAnimation.CAnimationCallBack *m_pAnimationCallBack;

        private ArrayList m_arrPlayEndCB;
        private ArrayList m_arrUpdateViewCB;

        // The engine holds these two; they stay referenced here for as long as it may call them.
        private NS_SimulationAnimation.PlayEndCallback m_playEndCB;
        private NS_SimulationAnimation.UpdateViewCallback m_updateViewCB;

        //-----------
        // Initialization
        //-----------

        /// <summary>
        /// Registers with the engine once; the engine's calls are then handed on to every
        /// callback added here. pInstance is the engine's callback object.
        /// </summary>
        public unsafe CCLIAnimationCallBack(NS_SimulationAnimation.CAnimationCallBack* pAnimationCallBack)
        {
            m_pAnimationCallBack = pAnimationCallBack;
            m_arrPlayEndCB = new ArrayList();
            m_arrUpdateViewCB = new ArrayList();
            m_playEndCB = new NS_SimulationAnimation.PlayEndCallback(this.OnPlayEnd);
            m_updateViewCB = new NS_SimulationAnimation.UpdateViewCallback(this.OnUpdateView);
            if (pAnimationCallBack != null)
            {
                pAnimationCallBack->AddPlayEndCB(m_playEndCB, pAnimationCallBack);
                pAnimationCallBack->AddUpdateViewCB(m_updateViewCB, pAnimationCallBack);
            }
        }


        /// Add a play end callback; one already added is not added twice

        public void AddPlayEndCB(CLIPlayEndCB playEndCB)
        {
            if (playEndCB != null && !m_arrPlayEndCB.Contains(playEndCB))
            {
                m_arrPlayEndCB.Add(playEndCB);
            }
        }


        /// Remove a play end callback

        public void RemovePlayEndCB(CLIPlayEndCB playEndCB)
        {
            m_arrPlayEndCB.Remove(playEndCB);
        }


        /// Add an update view callback; one already added is not added twice

        public void AddUpdateViewCB(CLIUpdateViewCB updateViewCB)
        {
            if (updateViewCB != null && !m_arrUpdateViewCB.Contains(updateViewCB))
            {
                m_arrUpdateViewCB.Add(updateViewCB);
            }
        }

        // The lists are copied first, so a callback may remove itself while it is called.

        private unsafe void OnPlayEnd(NS_SimulationAnimation.CSBehaviorAction* pBehaviorAction, void* pInstance)
        {
            foreach (CLIPlayEndCB playEndCB in m_arrPlayEndCB.ToArray())
            {
                playEndCB(new CLISBehaviorAction(pBehaviorAction), (IntPtr)pInstance);
            }
        }

        private unsafe void OnUpdateView(NS_SimulationAnimation.CSBehaviorAction* pBehaviorAction, void* pInstance)
        {
            foreach (CLIUpdateViewCB updateViewCB in m_arrUpdateViewCB.ToArray())
            {
                updateViewCB((IntPtr)pBehaviorAction, (IntPtr)pInstance);
            }
        }
    }
}
