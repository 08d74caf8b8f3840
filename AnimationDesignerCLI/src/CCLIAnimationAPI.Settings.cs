using System.Collections;
using System.Runtime.InteropServices;

namespace AnimationDesignerCLI
{
    public unsafe partial class CCLIAnimationAPI
    {
        /// Set the SA manager the session works on; null detaches it

        public unsafe void SetSAManager(CCLISimulationAnimationManager pSAManager)
        {
            m_pSAManager = pSAManager;
            CAnimationAPI *pAnimationAPI = this.m_pAnimationAPI;
            if (pAnimationAPI != null)
            {
                pAnimationAPI->SetSAManager(pSAManager == null ? null : pSAManager.GetSimulationAnimationManager());
            }
        }


        /// Whether record mode is on (the record UI is shown and an SA manager is set)

        [return : MarshalAs(UnmanagedType.U1)]
        public unsafe bool GetRecStatus()
        {
            CAnimationAPI *pAnimationAPI = this.m_pAnimationAPI;
            return pAnimationAPI != null && pAnimationAPI->GetRecStatus();
        }


        /// Whether the record UI is shown

        [return : MarshalAs(UnmanagedType.U1)]
        public unsafe bool GetShowRecUI()
        {
            CAnimationAPI *pAnimationAPI = this.m_pAnimationAPI;
            return pAnimationAPI != null && pAnimationAPI->GetShowRecUI();
        }

        public unsafe void SetShowRecUI([MarshalAs(UnmanagedType.U1)] bool bShow)
        {
            CAnimationAPI *pAnimationAPI = this.m_pAnimationAPI;
            if (pAnimationAPI != null)
            {
                pAnimationAPI->SetShowRecUI(bShow);
            }
        }


        /// Whether the SA manager holds a multi-stage (process) animation

        [return : MarshalAs(UnmanagedType.U1)]
        public unsafe bool GetEvaluateFlag()
        {
            CAnimationAPI *pAnimationAPI = this.m_pAnimationAPI;
            return pAnimationAPI != null && pAnimationAPI->GetEvaluateFlag();
        }


        /// Whether key frames are joined by straight lines rather than curves

        [return : MarshalAs(UnmanagedType.U1)]
        public unsafe bool GetLinear()
        {
            CAnimationAPI *pAnimationAPI = this.m_pAnimationAPI;
            return pAnimationAPI != null && pAnimationAPI->GetLinear();
        }


        /// Whether the SA file is saved automatically

        [return : MarshalAs(UnmanagedType.U1)]
        public unsafe bool GetAutoSave()
        {
            CAnimationAPI *pAnimationAPI = this.m_pAnimationAPI;
            return pAnimationAPI != null && pAnimationAPI->GetAutoSave();
        }

        public unsafe void SetAutoSave([MarshalAs(UnmanagedType.U1)] bool bAutoSave)
        {
            CAnimationAPI *pAnimationAPI = this.m_pAnimationAPI;
            if (pAnimationAPI != null)
            {
                pAnimationAPI->SetAutoSave(bAutoSave);
            }
        }


        /// Ticks between two key frames the engine makes by itself; -1 without an engine

        public unsafe int GetAutoKeyFrameNum()
        {
            CAnimationAPI *pAnimationAPI = this.m_pAnimationAPI;
            if (pAnimationAPI == null)
            {
                return -1;
            }
            return pAnimationAPI->GetAutoKeyFrameNum();
        }

        public unsafe void SetAutoKeyFrameNum(int iAutoKeyFrameNum)
        {
            CAnimationAPI *pAnimationAPI = this.m_pAnimationAPI;
            if (pAnimationAPI != null)
            {
                pAnimationAPI->SetAutoKeyFrameNum(iAutoKeyFrameNum);
            }
        }


        /// <summary>
        /// Writes camera key frames along a path into the execution animation: one per point of
        /// socketPnts (CLIAniPoint), with the rotations of pathPnts (CLIAniQuat), the auto key
        /// frame number of ticks apart from its action's current tick on. bReplace first removes
        /// its key frames; bClose returns to the first point at the end. Returns the number of key
        /// frames written; -1 without an engine.
        /// </summary>
        public unsafe int AddCameraPosRotFollowPathKeyFrame(CLIAniPoint vCenter, ArrayList socketPnts, ArrayList pathPnts, float fZoom, float[] fIntWind,
            [MarshalAs(UnmanagedType.U1)] bool bReplace, int iPathID, CLISAnimation parentExecution, [MarshalAs(UnmanagedType.U1)] bool bClose)
        {
            CAnimationAPI *pAnimationAPI = this.m_pAnimationAPI;
            if (pAnimationAPI == null)
            {
                return -1;
            }
            AniPoint center = new AniPoint(vCenter.X, vCenter.Y, vCenter.Z);
            AniPoint[] positions = new AniPoint[socketPnts.Count];
            for (int i = 0; i < positions.Length; i++)
            {
                CLIAniPoint pnt = (CLIAniPoint)socketPnts[i];
                positions[i] = new AniPoint(pnt.X, pnt.Y, pnt.Z);
            }
            float[] rotations = new float[pathPnts.Count * 4];
            for (int i = 0; i < pathPnts.Count; i++)
            {
                CLIAniQuat quat = (CLIAniQuat)pathPnts[i];
                rotations[i * 4] = quat.X;
                rotations[i * 4 + 1] = quat.Y;
                rotations[i * 4 + 2] = quat.Z;
                rotations[i * 4 + 3] = quat.W;
            }
            CSAnimation *pExecution = parentExecution == null ? null : parentExecution.GetSAnimation();
            fixed (AniPoint* pPositions = positions)
            fixed (float* pRotations = rotations)
            fixed (float* pIntWind = fIntWind)
            {
                return pAnimationAPI->AddCameraPosRotFollowPathKeyFrame(&center, pPositions, positions.Length, pRotations, pathPnts.Count,
                    fZoom, pIntWind, bReplace, iPathID, pExecution, bClose);
            }
        }


        /// Convert a placement path into the engine's target path ("PLCID:..." for an instance,
        /// with the ids written in base iRadix); null without an engine

        public unsafe string ConvertPlcPathToSAPlcPath(string strPlcPath, int iRadix, CLITargetObjectType targetType)
        {
            CAnimationAPI *pAnimationAPI = this.m_pAnimationAPI;
            if (pAnimationAPI == null)
            {
                return null;
            }
            fixed (char* pPlcPath = strPlcPath)
            {
                return new string(pAnimationAPI->ConvertPlcPathToSAPlcPath(pPlcPath, iRadix, (int)targetType));
            }
        }
    }
}
