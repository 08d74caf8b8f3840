using System;
using System.Runtime.InteropServices;

namespace AnimationDesignerCLI
{
    ///
    /// A process: its steps and child processes
    ///
    public unsafe class CCLIProcessManager : IDisposable
    {
        /// <summary>
        /// May be null. Then the getters return -1, "", 0 or null and the setters do nothing.
        /// </summary>
        unsafe protected internal NS_SimulationAnimation.CProcessManager *m_pProcessManager;

        private CCLIAnimationStepManager m_AnimationStepManager;

        //-----------
        // Initialization
        //-----------

        public unsafe CCLIProcessManager(NS_SimulationAnimation.CProcessManager* pProcessManager, CCLIAnimationStepManager cliAnimationStepManager)
        {
            m_pProcessManager = pProcessManager;
            m_AnimationStepManager = cliAnimationStepManager;
        }

        public CCLIProcessManager(CCLIAnimationStepManager cliAnimationStepManager)
        {
            m_pProcessManager = null;
            m_AnimationStepManager = cliAnimationStepManager;
        }

        /// <summary>
        /// Wraps a native process: a child animation as CCLIChildAnimation, any other as
        /// CCLIProcessManager; null stays null.
        /// </summary>
        internal static unsafe CCLIProcessManager Wrap(NS_SimulationAnimation.CProcessManager* pProcessManager, CCLIAnimationStepManager cliAnimationStepManager)
        {
            if (pProcessManager == null)
            {
                return null;
            }
            if (pProcessManager->IsChildAnimation())
            {
                return new CCLIChildAnimation(pProcessManager, cliAnimationStepManager);
            }
            return new CCLIProcessManager(pProcessManager, cliAnimationStepManager);
        }


        /// Get the process ID

        public unsafe int GetID()
        {
            NS_SimulationAnimation.CProcessManager *pProcessManager = this.m_pProcessManager;
            if (pProcessManager == null)
            {
                return -1;
            }
            return pProcessManager->GetID();
        }


        /// Get the process name

        public unsafe string GetName()
        {
            NS_SimulationAnimation.CProcessManager *pProcessManager = this.m_pProcessManager;
            if (pProcessManager == null)
            {
                return "";
            }
            return new string(pProcessManager->GetName());
        }


        /// Get a step by its ID; null when the process has no such step

        public unsafe CCLIProcess GetProcessByID(int iProcessID)
        {
            NS_SimulationAnimation.CProcessManager *pProcessManager = this.m_pProcessManager;
            if (pProcessManager == null)
            {
                return null;
            }
            NS_SimulationAnimation.CProcess *pProcess = pProcessManager->GetProcessByID(iProcessID);
            if (pProcess == null)
            {
                return null;
            }
            return new CCLIProcess(pProcess);
        }


        /// Get the number of steps

        public unsafe int GetProcessCount()
        {
            NS_SimulationAnimation.CProcessManager *pProcessManager = this.m_pProcessManager;
            if (pProcessManager == null)
            {
                return 0;
            }
            return pProcessManager->GetProcessCount();
        }


        /// Get a step by its index in the process

        public unsafe CCLIProcess GetProcessByIndex(int iIndex)
        {
            NS_SimulationAnimation.CProcessManager *pProcessManager = this.m_pProcessManager;
            if (pProcessManager == null)
            {
                return null;
            }
            NS_SimulationAnimation.CProcess *pProcess = pProcessManager->GetProcessByIndex(iIndex);
            if (pProcess == null)
            {
                return null;
            }
            return new CCLIProcess(pProcess);
        }


        /// Get the number of child processes

        public unsafe int GetChildProcessManagerCount()
        {
            NS_SimulationAnimation.CProcessManager *pProcessManager = this.m_pProcessManager;
            if (pProcessManager == null)
            {
                return 0;
            }
            return pProcessManager->GetChildProcessManagerCount();
        }


        /// Get a child process by its index

        public unsafe CCLIProcessManager GetChildProcessManagerByIndex(int iIndex)
        {
            NS_SimulationAnimation.CProcessManager *pProcessManager = this.m_pProcessManager;
            if (pProcessManager == null)
            {
                return null;
            }
            return Wrap(pProcessManager->GetChildProcessManagerByIndex(iIndex), m_AnimationStepManager);
        }


        /// <summary>
        /// Makes the step current, and this process the current one. bApplyPreviousSteps puts the
        /// earlier steps at their end, bRewindStep puts the step at its start, bUpdateView calls
        /// the update view callbacks.
        /// </summary>
        public unsafe void SetCurProcessByID(int iProcessID, [MarshalAs(UnmanagedType.U1)] bool bApplyPreviousSteps = true, [MarshalAs(UnmanagedType.U1)] bool bRewindStep = true, [MarshalAs(UnmanagedType.U1)] bool bUpdateView = true)
        {
            NS_SimulationAnimation.CProcessManager *pProcessManager = this.m_pProcessManager;
            if (pProcessManager != null)
            {
                pProcessManager->SetCurProcessByID(iProcessID, bApplyPreviousSteps, bRewindStep, bUpdateView);
            }
        }


        /// Copy the process, with its steps and child processes, under the given process

        public unsafe CCLIProcessManager Clone(CCLIProcessManager parentProcess)
        {
            NS_SimulationAnimation.CProcessManager *pProcessManager = this.m_pProcessManager;
            if (pProcessManager == null || parentProcess == null || parentProcess.m_pProcessManager == null)
            {
                return null;
            }
            return Wrap(pProcessManager->Clone(parentProcess.m_pProcessManager), m_AnimationStepManager);
        }


        /// Write the process alone as an animation file

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool SaveAs(string strFilePath)
        {
            NS_SimulationAnimation.CProcessManager *pProcessManager = this.m_pProcessManager;
            if (pProcessManager == null)
            {
                return false;
            }
            fixed (char* pFilePath = strFilePath)
            {
                return pProcessManager->SaveAs(pFilePath);
            }
        }

        //-----------
        //resources
        //-----------

        /// <summary>
        /// Disposing leaves the native process untouched; it belongs to its step manager.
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
