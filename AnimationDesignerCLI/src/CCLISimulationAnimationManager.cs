/*
 * Wraps one native simulation animation document, which the constructor creates and this object
 * then keeps for its lifetime. Wrappers for the step manager and the play callbacks are built once
 * from objects the native document returns, and the getters hand back those same instances. The
 * path store wrapper is built lazily by GetPathManager and dropped by DropPathManager whenever the
 * native content is emptied, read in again or has its paths cleared, so the next GetPathManager
 * call rebuilds it from the current native paths. Most other members check the native pointer and
 * then forward to it. Without a document they return false, 0, -1, null or an empty list, or do
 * nothing.
 */
using System.Collections;
using System.Runtime.InteropServices;

namespace AnimationDesignerCLI
{
    ///
    /// An animation document: its behavior actions, processes and paths, how it plays, and its file
    ///
    public unsafe class CCLISimulationAnimationManager
    {
        /// <summary>
        /// Every member except the constructor and GetSimulationAnimationManager tests this for
        /// null before using it.
        /// </summary>
        unsafe private NS_SimulationAnimation.CSimulationAnimationManager *m_pSAManager;

        private CCLIAnimationStepManager m_AnimationStepManager;

        /// <summary>
        /// Built once, and its constructor registers two delegates with the native callback object;
        /// holding this instance keeps those delegates referenced while the engine may call them.
        /// </summary>
        private CCLIAnimationCallBack m_AnimationCallBack;

        /// <summary>
        /// Built from the native path store on first use, and dropped whenever the document's
        /// content is replaced or cleared.
        /// </summary>
        private CCLIAnimationPathManager m_PathManager;

        //-----------
        //Lifecycle
        //-----------

        public unsafe CCLISimulationAnimationManager()
        {
            // The two lines after this use the pointer without checking it, so the wrappers are
            // built straight from whatever the factory returns.
            m_pSAManager = NS_SimulationAnimation.CSimulationAnimationManager.Create();
            m_AnimationStepManager = new CCLIAnimationStepManager(m_pSAManager->GetAnimationStepManager());
            m_AnimationCallBack = new CCLIAnimationCallBack(m_pSAManager->GetAnimationCallBack());
            // Not built yet; the first GetPathManager call creates it.
            m_PathManager = null;
        }


        /// Get the native document

        public unsafe NS_SimulationAnimation.CSimulationAnimationManager *GetSimulationAnimationManager()
        {
            // The raw pointer is handed out so native code can use it; for example,
            // CCLIAnimationAPI.SetSAManager passes it to the engine.
            return m_pSAManager;
        }


        /// Get the step manager

        public CCLIAnimationStepManager GetAnimationStepManager()
        {
            return m_AnimationStepManager;
        }


        /// Get the play callbacks

        public CCLIAnimationCallBack GetCLIAnimationCB()
        {
            return m_AnimationCallBack;
        }

        //-------------
        //Document
        //-------------

        /// Empty the document; it keeps its file path, and an empty name becomes the file's name

        public unsafe void InitData()
        {
            if (m_pSAManager != null)
            {
                m_pSAManager->InitData();
                // Dropped after the native reset, so the next GetPathManager call rebuilds the
                // wrappers from the emptied store.
                this.DropPathManager();
            }
        }


        /// Empty the document and forget its name and paths

        public unsafe void ClearData()
        {
            if (m_pSAManager != null)
            {
                m_pSAManager->ClearData();
                // Same as in InitData: the cached wrappers would otherwise describe paths the
                // native clear has removed.
                this.DropPathManager();
            }
        }


        /// Replace the document with the animation data given as text

        [return : MarshalAs(UnmanagedType.U1)]
        public unsafe bool ReadFromData(string strData)
        {
            if (m_pSAManager == null)
            {
                return false;
            }
            // Dropped before the read, whether or not the read succeeds, so the next
            // GetPathManager call always rebuilds from what the native store holds afterwards.
            this.DropPathManager();
            fixed (char* pData = strData)
            {
                return m_pSAManager->ReadFromData(pData);
            }
        }


        /// Replace the document with an animation file

        [return : MarshalAs(UnmanagedType.U1)]
        public unsafe bool ReadFromFile(string strFilePath)
        {
            if (m_pSAManager == null)
            {
                return false;
            }
            // Same ordering as ReadFromData: the wrappers are dropped even if reading the file
            // fails.
            this.DropPathManager();
            fixed (char* pFilePath = strFilePath)
            {
                return m_pSAManager->ReadFromFile(pFilePath);
            }
        }


        /// Write the document to an animation file

        [return : MarshalAs(UnmanagedType.U1)]
        public unsafe bool WriteToFile(string strFilePath)
        {
            if (m_pSAManager == null)
            {
                return false;
            }
            // Writing leaves the content unchanged, so the cached path wrappers are kept.
            fixed (char* pFilePath = strFilePath)
            {
                return m_pSAManager->WriteToFile(pFilePath);
            }
        }


        /// Set the path of the document's SA file

        public unsafe void SetSAFilePath(string strFilePath)
        {
            if (m_pSAManager != null)
            {
                // fixed pins the string and passes a pointer to its UTF-16 characters, which is
                // valid only for this call; a null string becomes a null pointer.
                fixed (char* pFilePath = strFilePath)
                {
                    m_pSAManager->SetSAFilePath(pFilePath);
                }
            }
        }


        /// Set the document name

        public unsafe void SetName(string strName)
        {
            if (m_pSAManager != null)
            {
                fixed (char* pName = strName)
                {
                    m_pSAManager->SetName(pName);
                }
            }
        }


        /// Set the folder of the document's temporary files

        public unsafe void SetTempFilePath(string strTempFilePath)
        {
            if (m_pSAManager != null)
            {
                fixed (char* pTempFilePath = strTempFilePath)
                {
                    m_pSAManager->SetTempFilePath(pTempFilePath);
                }
            }
        }


        /// Whether the child animations in a file are read with it

        public unsafe void SetLoadChildrenAnimationWhenOpen([MarshalAs(UnmanagedType.U1)] bool bLoad)
        {
            if (m_pSAManager != null)
            {
                m_pSAManager->SetLoadChildrenAnimationWhenOpen(bLoad);
            }
        }


        /// Whether any behavior action holds an animation

        [return : MarshalAs(UnmanagedType.U1)]
        public unsafe bool HasAnimations()
        {
            // Short-circuits, so it returns false without calling native code when there is no
            // document.
            return m_pSAManager != null && m_pSAManager->HasAnimations();
        }

        //-------------
        //Paths
        //-------------

        /// <summary>
        /// Get the path store, with a wrapper for each native path (its points loaded).
        /// </summary>
        public unsafe CCLIAnimationPathManager GetPathManager()
        {
            if (m_pSAManager == null)
            {
                return null;
            }
            // The cache lives until DropPathManager; repeated calls return the same object with
            // the same wrapper list.
            if (m_PathManager == null)
            {
                NS_SimulationAnimation.CAniPathManager *pPathManager = m_pSAManager->GetPathManager();
                m_PathManager = new CCLIAnimationPathManager(pPathManager);
                // Wrappers are added in native index order; for example, a store with 3 paths
                // yields wrappers for paths 0, 1 and 2 in GetPaths.
                for (int i = 0; i < pPathManager->GetPathCount(); i++)
                {
                    CCLIAnimationPath path = new CCLIAnimationPath();
                    // Each wrapper loads its points from the native path pointer given to SetPath.
                    path.SetPath(pPathManager->GetPathAt(i));
                    m_PathManager.GetPaths().Add(path);
                }
            }
            return m_PathManager;
        }


        /// Remove every path

        public unsafe void ClearPath()
        {
            if (m_pSAManager != null)
            {
                // The wrappers are cleared before the native paths are removed, so no cached
                // wrapper outlives the paths it was built from.
                this.DropPathManager();
                m_pSAManager->ClearPath();
            }
        }


        /// Get the path animations of a path, or all of them for -1

        public unsafe ArrayList GetPathAnimation(int iPathID)
        {
            // A new list on each call; without a document the caller gets it empty, not null.
            ArrayList pathAnimations = new ArrayList();
            if (m_pSAManager == null)
            {
                return pathAnimations;
            }
            int iCount = m_pSAManager->GetPathAnimationCount();
            for (int i = 0; i < iCount; i++)
            {
                CSAnimation *pAnimation = m_pSAManager->GetPathAnimationAt(i);
                // -1 matches every animation; for example, with animations on paths 2, 5 and 2 and
                // iPathID 2, the first and third are wrapped and the second is skipped.
                if (iPathID == -1 || pAnimation->GetPathID() == iPathID)
                {
                    // A new wrapper on each call, so two calls return different objects for the
                    // same native animation.
                    pathAnimations.Add(new CCLIPathAnimation(pAnimation));
                }
            }
            return pathAnimations;
        }


        /// Remove every path animation; the animations executing them stay

        public unsafe void DeletePathAnimation()
        {
            if (m_pSAManager != null)
            {
                // The cached path wrappers are not dropped here; only ClearPath, InitData,
                // ClearData and the reads drop them.
                m_pSAManager->DeletePathAnimation();
            }
        }

        private void DropPathManager()
        {
            // The null check makes a repeated drop do nothing; ClearData runs on the wrapper
            // before its reference is released.
            if (m_PathManager != null)
            {
                m_PathManager.ClearData();
                m_PathManager = null;
            }
        }

        //-------------
        //Play
        //-------------

        /// Play every behavior action of the document by time, or the current step in step mode

        public unsafe void PlayAnimation(CLIAnimationPlayMode playMode, [MarshalAs(UnmanagedType.U1)] bool bReverse, [MarshalAs(UnmanagedType.U1)] bool bChangeProcess)
        {
            if (m_pSAManager != null)
            {
                // The mode enum is passed on as its integer value.
                m_pSAManager->PlayAnimation((int)playMode, bReverse, bChangeProcess);
            }
        }

        public unsafe void StopAnimation()
        {
            if (m_pSAManager != null)
            {
                m_pSAManager->StopAnimation();
            }
        }

        public unsafe void PauseAnimation()
        {
            if (m_pSAManager != null)
            {
                m_pSAManager->PauseAnimation();
            }
        }

        [return : MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsPlaying()
        {
            // False without a document, the same as a document that is not playing.
            return m_pSAManager != null && m_pSAManager->IsPlaying();
        }

        [return : MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsPauseState()
        {
            return m_pSAManager != null && m_pSAManager->IsPauseState();
        }


        /// Play speed, 1 for normal speed

        public unsafe float GetAnimationPlaySpeed()
        {
            if (m_pSAManager == null)
            {
                // 0 is returned without a document, which differs from the normal speed of 1.
                return 0;
            }
            return m_pSAManager->GetAnimationPlaySpeed();
        }

        public unsafe void SetAnimationPlaySpeed(float fSpeed)
        {
            if (m_pSAManager != null)
            {
                // No range is applied to the speed here; it is passed on as given.
                m_pSAManager->SetAnimationPlaySpeed(fSpeed);
            }
        }


        /// Collision check interval in milliseconds, within [1, 1000]; -1 without a document

        public unsafe int GetCollisionDelay()
        {
            if (m_pSAManager == null)
            {
                // -1 lies outside the valid interval, so a caller can tell that there is no
                // document.
                return -1;
            }
            return m_pSAManager->GetCollisionDelay();
        }

        public unsafe void SetCollisionDelay(int iCollisionDelay)
        {
            if (m_pSAManager != null)
            {
                // The interval is passed on as given; the wrapper does not enforce any bounds.
                m_pSAManager->SetCollisionDelay(iCollisionDelay);
            }
        }

        /// Reverse play

        [return : MarshalAs(UnmanagedType.U1)]
        public unsafe bool GetReversePlay()
        {
            // Like every flag getter below, it returns false without a document, so a missing
            // document reads the same as a flag that is off.
            return m_pSAManager != null && m_pSAManager->GetReversePlay();
        }

        public unsafe void SetReversePlay([MarshalAs(UnmanagedType.U1)] bool bReverse)
        {
            if (m_pSAManager != null)
            {
                // Like every flag setter below, it does nothing without a document, and the value
                // is not kept for a document created later.
                m_pSAManager->SetReversePlay(bReverse);
            }
        }

        /// Continuous play: a play starts over at its end until it is stopped

        [return : MarshalAs(UnmanagedType.U1)]
        public unsafe bool GetContinuousPlay()
        {
            return m_pSAManager != null && m_pSAManager->GetContinuousPlay();
        }

        public unsafe void SetContinuousPlay([MarshalAs(UnmanagedType.U1)] bool bContinuous)
        {
            if (m_pSAManager != null)
            {
                m_pSAManager->SetContinuousPlay(bContinuous);
            }
        }

        /// Stop the play after a collision

        [return : MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsStopPlayAfterCollision()
        {
            // Decides whether play stops once a collision is reported; it works together with
            // IsCollisionPlay, which enables checking while playing.
            return m_pSAManager != null && m_pSAManager->IsStopPlayAfterCollision();
        }

        public unsafe void SetStopPlayAfterCollision([MarshalAs(UnmanagedType.U1)] bool bStopPlayAfterCollision)
        {
            if (m_pSAManager != null)
            {
                m_pSAManager->SetStopPlayAfterCollision(bStopPlayAfterCollision);
            }
        }

        /// Play images

        [return : MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsPlayImage()
        {
            return m_pSAManager != null && m_pSAManager->IsPlayImage();
        }

        public unsafe void SetPlayImage([MarshalAs(UnmanagedType.U1)] bool bPlayImage)
        {
            if (m_pSAManager != null)
            {
                m_pSAManager->SetPlayImage(bPlayImage);
            }
        }

        /// Clear the clip planes

        [return : MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsClearClipPlane()
        {
            return m_pSAManager != null && m_pSAManager->IsClearClipPlane();
        }

        /// <summary>
        /// The setter is named SetClearClipPlaneStatus but pairs with the getter IsClearClipPlane.
        /// </summary>
        public unsafe void SetClearClipPlaneStatus([MarshalAs(UnmanagedType.U1)] bool bClearClipPlane)
        {
            if (m_pSAManager != null)
            {
                m_pSAManager->SetClearClipPlaneStatus(bClearClipPlane);
            }
        }

        /// Play the camera

        [return : MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsCameraPlay()
        {
            return m_pSAManager != null && m_pSAManager->IsCameraPlay();
        }

        public unsafe void SetCameraPlay([MarshalAs(UnmanagedType.U1)] bool bCameraPlay)
        {
            if (m_pSAManager != null)
            {
                m_pSAManager->SetCameraPlay(bCameraPlay);
            }
        }

        /// Play positions

        [return : MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsPositionPlay()
        {
            return m_pSAManager != null && m_pSAManager->IsPositionPlay();
        }

        public unsafe void SetPositionPlay([MarshalAs(UnmanagedType.U1)] bool bPositionPlay)
        {
            if (m_pSAManager != null)
            {
                m_pSAManager->SetPositionPlay(bPositionPlay);
            }
        }

        /// Play visibility

        [return : MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsVisiblePlay()
        {
            return m_pSAManager != null && m_pSAManager->IsVisiblePlay();
        }

        public unsafe void SetVisiblePlay([MarshalAs(UnmanagedType.U1)] bool bVisiblePlay)
        {
            if (m_pSAManager != null)
            {
                m_pSAManager->SetVisiblePlay(bVisiblePlay);
            }
        }

        /// Play colours

        [return : MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsColorPlay()
        {
            return m_pSAManager != null && m_pSAManager->IsColorPlay();
        }

        public unsafe void SetColorPlay([MarshalAs(UnmanagedType.U1)] bool bPlayColor)
        {
            if (m_pSAManager != null)
            {
                m_pSAManager->SetColorPlay(bPlayColor);
            }
        }

        /// Play clip planes

        [return : MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsClipPlay()
        {
            return m_pSAManager != null && m_pSAManager->IsClipPlay();
        }

        public unsafe void SetClipPlay([MarshalAs(UnmanagedType.U1)] bool bPlayClip)
        {
            if (m_pSAManager != null)
            {
                m_pSAManager->SetClipPlay(bPlayClip);
            }
        }

        /// Play sounds

        [return : MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsSoundPlay()
        {
            return m_pSAManager != null && m_pSAManager->IsSoundPlay();
        }

        public unsafe void SetSoundPlay([MarshalAs(UnmanagedType.U1)] bool bPlaySound)
        {
            if (m_pSAManager != null)
            {
                m_pSAManager->SetSoundPlay(bPlaySound);
            }
        }

        /// Check collisions while playing

        [return : MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsCollisionPlay()
        {
            return m_pSAManager != null && m_pSAManager->IsCollisionPlay();
        }

        /// <summary>
        /// The checks run at the interval returned by GetCollisionDelay.
        /// </summary>
        public unsafe void SetCollisionPlay([MarshalAs(UnmanagedType.U1)] bool bPlayCollision)
        {
            if (m_pSAManager != null)
            {
                m_pSAManager->SetCollisionPlay(bPlayCollision);
            }
        }

        /// Show the trajectories

        [return : MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsShowTrochoid()
        {
            return m_pSAManager != null && m_pSAManager->IsShowTrochoid();
        }

        /// <summary>
        /// This is the last of the play flags; the getter and setter pair follows the same null
        /// handling as the others.
        /// </summary>
        public unsafe void SetShowTrochoid([MarshalAs(UnmanagedType.U1)] bool bShowTrochoid)
        {
            if (m_pSAManager != null)
            {
                m_pSAManager->SetShowTrochoid(bShowTrochoid);
            }
        }
    }
}
