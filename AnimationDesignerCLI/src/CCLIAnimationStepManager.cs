using System.Runtime.InteropServices;

namespace AnimationDesignerCLI
{
    ///
    /// The processes of an animation document, and the play by process and step
    ///
    public unsafe class CCLIAnimationStepManager
    {
        /// <summary>
        /// May be null. Then the getters return null or the time mode and the rest does nothing.
        /// </summary>
        unsafe private NS_SimulationAnimation.CAnimationStepManager *m_pAnimationStepManager;

        //-----------
        // Initialization
        //-----------

        public unsafe CCLIAnimationStepManager(NS_SimulationAnimation.CAnimationStepManager* pAnimationStepManager)
        {
            m_pAnimationStepManager = pAnimationStepManager;
        }


        /// Get the play mode

        public unsafe CLIAnimationPlayMode GetPlayMode()
        {
            NS_SimulationAnimation.CAnimationStepManager *pStepManager = this.m_pAnimationStepManager;
            if (pStepManager == null)
            {
                return CLIAnimationPlayMode.AP_SIMU_TIME;
            }
            return (CLIAnimationPlayMode)pStepManager->GetPlayMode();
        }


        /// Set the play mode

        public unsafe void SetPlayMode(CLIAnimationPlayMode playMode)
        {
            NS_SimulationAnimation.CAnimationStepManager *pStepManager = this.m_pAnimationStepManager;
            if (pStepManager != null)
            {
                pStepManager->SetPlayMode((int)playMode);
            }
        }


        /// Add a process under the given parent process, or at the top when it is null

        public unsafe CCLIProcessManager AddProcess(int iProcessID, string strProcessName, CCLIProcessManager parentProcessManager)
        {
            NS_SimulationAnimation.CAnimationStepManager *pStepManager = this.m_pAnimationStepManager;
            if (pStepManager == null)
            {
                return null;
            }
            NS_SimulationAnimation.CProcessManager *pParent = parentProcessManager == null ? null : parentProcessManager.m_pProcessManager;
            fixed (char* pName = strProcessName)
            {
                return CCLIProcessManager.Wrap(pStepManager->AddProcessManager(iProcessID, pName, pParent), this);
            }
        }


        /// Get the number of top processes

        public unsafe int GetProcessManagerCount()
        {
            NS_SimulationAnimation.CAnimationStepManager *pStepManager = this.m_pAnimationStepManager;
            if (pStepManager == null)
            {
                return 0;
            }
            return pStepManager->GetProcessManagerCount();
        }


        /// Get a top process by its index

        public unsafe CCLIProcessManager GetCLIProcessManagerByIndex(int iIndex)
        {
            NS_SimulationAnimation.CAnimationStepManager *pStepManager = this.m_pAnimationStepManager;
            if (pStepManager == null)
            {
                return null;
            }
            return CCLIProcessManager.Wrap(pStepManager->GetProcessManagerByIndex(iIndex), this);
        }


        /// Get a process, at any depth, by its ID

        public unsafe CCLIProcessManager GetCLIProcessManagerByID(int iProcessID)
        {
            NS_SimulationAnimation.CAnimationStepManager *pStepManager = this.m_pAnimationStepManager;
            if (pStepManager == null)
            {
                return null;
            }
            return CCLIProcessManager.Wrap(pStepManager->GetProcessManagerByID(iProcessID), this);
        }


        /// Get the current process

        public unsafe CCLIProcessManager GetCurrentCLIProcessManager()
        {
            NS_SimulationAnimation.CAnimationStepManager *pStepManager = this.m_pAnimationStepManager;
            if (pStepManager == null)
            {
                return null;
            }
            return CCLIProcessManager.Wrap(pStepManager->GetCurrentProcessManager(), this);
        }


        /// Make a process current, with its first step; the flags are those of
        /// CCLIProcessManager.SetCurProcessByID

        public unsafe void SetCurProcessManagerByID(int iProcessID, [MarshalAs(UnmanagedType.U1)] bool bApplyPreviousSteps, [MarshalAs(UnmanagedType.U1)] bool bRewindStep, [MarshalAs(UnmanagedType.U1)] bool bUpdateView)
        {
            NS_SimulationAnimation.CAnimationStepManager *pStepManager = this.m_pAnimationStepManager;
            if (pStepManager != null)
            {
                pStepManager->SetCurProcessManagerByID(iProcessID, bApplyPreviousSteps, bRewindStep, bUpdateView);
            }
        }


        /// Get the current step of the current process

        public unsafe CCLIProcess GetCurrentCLIProcess()
        {
            NS_SimulationAnimation.CAnimationStepManager *pStepManager = this.m_pAnimationStepManager;
            if (pStepManager == null)
            {
                return null;
            }
            NS_SimulationAnimation.CProcess *pProcess = pStepManager->GetCurrentProcess();
            if (pProcess == null)
            {
                return null;
            }
            return new CCLIProcess(pProcess);
        }


        /// Get the child animation of the instance with the given placement path

        public unsafe CCLIProcessManager GetChildAnimationByPlcPath(string strPlcPath)
        {
            NS_SimulationAnimation.CAnimationStepManager *pStepManager = this.m_pAnimationStepManager;
            if (pStepManager == null)
            {
                return null;
            }
            fixed (char* pPlcPath = strPlcPath)
            {
                return CCLIProcessManager.Wrap(pStepManager->GetChildAnimationByPlcPath(pPlcPath), this);
            }
        }


        /// Find the step that plays the behavior action with the given ID

        public unsafe CCLIProcess FindProcessByAnimationID(int iBehaviorActionID)
        {
            NS_SimulationAnimation.CAnimationStepManager *pStepManager = this.m_pAnimationStepManager;
            if (pStepManager == null)
            {
                return null;
            }
            NS_SimulationAnimation.CProcess *pProcess = pStepManager->FindProcessByAnimationID(iBehaviorActionID);
            if (pProcess == null)
            {
                return null;
            }
            return new CCLIProcess(pProcess);
        }


        /// Play: by time every step of the current process, or the current step; with
        /// bChangeProcess the next step then becomes current

        public unsafe void PlayAnimation(CLIAnimationPlayMode playMode, [MarshalAs(UnmanagedType.U1)] bool bReverse, [MarshalAs(UnmanagedType.U1)] bool bChangeProcess)
        {
            NS_SimulationAnimation.CAnimationStepManager *pStepManager = this.m_pAnimationStepManager;
            if (pStepManager != null)
            {
                pStepManager->PlayAnimation((int)playMode, bReverse, bChangeProcess);
            }
        }


        /// Put what the mode plays back to its start (to its end when reversed) and stop

        public unsafe void Rewind(CLIAnimationPlayMode playMode, [MarshalAs(UnmanagedType.U1)] bool bReverse)
        {
            NS_SimulationAnimation.CAnimationStepManager *pStepManager = this.m_pAnimationStepManager;
            if (pStepManager != null)
            {
                pStepManager->Rewind((int)playMode, bReverse);
            }
        }


        /// Resume a paused play

        public unsafe void Continue()
        {
            NS_SimulationAnimation.CAnimationStepManager *pStepManager = this.m_pAnimationStepManager;
            if (pStepManager != null)
            {
                pStepManager->Continue();
            }
        }
    }
}
