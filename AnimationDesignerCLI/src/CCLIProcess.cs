using System;
using System.Runtime.InteropServices;

namespace AnimationDesignerCLI
{
    ///
    /// A step of a process; it plays one behavior action
    ///
    public unsafe class CCLIProcess : IDisposable
    {
        /// <summary>
        /// May be null. Then the getters return -1 or "" and Clone returns null.
        /// </summary>
        unsafe protected NS_SimulationAnimation.CProcess *m_pProcess;

        //-----------
        // Initialization
        //-----------

        public CCLIProcess()
        {
            m_pProcess = null;
        }

        public unsafe CCLIProcess(NS_SimulationAnimation.CProcess* pProcess)
        {
            m_pProcess = pProcess;
        }


        /// Get the step ID

        public unsafe int GetID()
        {
            NS_SimulationAnimation.CProcess *pProcess = this.m_pProcess;
            if (pProcess == null)
            {
                return -1;
            }
            return pProcess->GetID();
        }


        /// Get the step name

        public unsafe string GetName()
        {
            NS_SimulationAnimation.CProcess *pProcess = this.m_pProcess;
            if (pProcess == null)
            {
                return "";
            }
            return new string(pProcess->GetName());
        }


        /// Get the ID of the process the step belongs to

        public unsafe int GetProcessManagerID()
        {
            NS_SimulationAnimation.CProcess *pProcess = this.m_pProcess;
            if (pProcess == null)
            {
                return -1;
            }
            return pProcess->GetProcessManagerID();
        }


        /// Get the step description

        public unsafe string GetDescription()
        {
            NS_SimulationAnimation.CProcess *pProcess = this.m_pProcess;
            if (pProcess == null)
            {
                return "";
            }
            return new string(pProcess->GetDescription());
        }


        /// Get the behavior action the step plays; null when it has none

        public unsafe CLISBehaviorAction GetBehaviorAction()
        {
            NS_SimulationAnimation.CProcess *pProcess = this.m_pProcess;
            if (pProcess == null)
            {
                return null;
            }
            NS_SimulationAnimation.CSBehaviorAction *pBehaviorAction = pProcess->GetBehaviorAction();
            if (pBehaviorAction == null)
            {
                return null;
            }
            return new CLISBehaviorAction(pBehaviorAction);
        }


        /// Copy the step, with its action, to the end of the given process

        public unsafe CCLIProcess Clone(CCLIProcessManager parentProcess)
        {
            NS_SimulationAnimation.CProcess *pProcess = this.m_pProcess;
            if (pProcess == null || parentProcess == null || parentProcess.m_pProcessManager == null)
            {
                return null;
            }
            return new CCLIProcess(pProcess->Clone(parentProcess.m_pProcessManager));
        }

        //-----------
        //resources
        //-----------

        /// <summary>
        /// Disposing leaves the native step untouched; it belongs to its process.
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
