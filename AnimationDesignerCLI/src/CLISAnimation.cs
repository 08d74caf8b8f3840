/*
 * Wraps a native animation pointer supplied by the caller and forwards its name and path,
 * timeline, tick range, expansion, lock, loop, collision, mirroring, slicing and key-frame edits
 * to native calls. Each method checks the pointer for null first and falls back to an empty
 * string, 0, false, -1 or null, depending on the method. GetTimeLine and GetBehaviorAction build a
 * new wrapper on each call, so wrappers should be compared with IsSame rather than by reference.
 * Dispose runs an empty ReleaseResources, so the native object is left untouched.
 */
using System;
using System.Runtime.InteropServices;

namespace AnimationDesignerCLI
{

    public unsafe partial class CLISAnimation : IDisposable
    {

        /// <summary>
        /// Set only by the constructor and possibly null; every method tests it before passing it
        /// to native code.
        /// </summary>
        unsafe protected CSAnimation *m_pSAnimation;

        //-----------
        // Initialization
        //-----------

        public unsafe CLISAnimation(CSAnimation* pSAnimation)
        {
            // No null check and no copy: the wrapper refers to the same native object the caller
            // passed.
            m_pSAnimation = pSAnimation;
        }

        //-----------
        // Release
        //-----------

        private void ReleaseResources()
        {
        }

        /// Get animation name

        public unsafe string GetName()
        {
            string name;
            CSAnimation *pSAnimation;

            // The empty string is the result when there is no native object.
            name = "";

            pSAnimation = this.m_pSAnimation;
            if (pSAnimation == null)
            {
                return name;
            }

            // new string over a native character pointer copies characters up to the terminating
            // null into a managed string.
            name = new string(GetName(pSAnimation));

            return name;
        }


        /// Get animation path

        public unsafe string GetPath()
        {
            string path = "";
            NS_SimulationAnimation.STargetObject *pTarget;
            CSAnimation *pSAnimation;

            pSAnimation = this.m_pSAnimation;
            if (pSAnimation == null)
            {
                return path;
            }

            // The path comes from the animation's target object; when there is no target, the
            // result stays empty.
            pTarget = GetTarget(pSAnimation);
            if (pTarget != null)
            {
                path = new string( GetPath(pTarget) );
            }

            return path;
        }

        //********************
        //Get the SAnimation pointer
        //********************

        public unsafe CSAnimation *GetSAnimation()
        {
            return m_pSAnimation;
        }


        /// Get animation SAnimation value pointer

        public unsafe ValueType GetSAnimationPtr() 
        {
            // Boxes the address as an IntPtr so that code without unsafe access can hold it;
            // unboxing to IntPtr gives the address back.
            return (ValueType)(IntPtr)(void *)m_pSAnimation;			
        }

        
		/// Get the timeline
		public unsafe CLISTimeline GetTimeLine()
		{
			CLISTimeline cliTimeLine = null;

			CSAnimation *pSAnimation = this.m_pSAnimation;
			if(pSAnimation != null)
            {
                // A new wrapper linked back to this animation is made on each call, so two calls
                // return distinct objects for one native timeline; use CLISTimeline.IsSame to
                // match them.
                cliTimeLine = new CLISTimeline(this, GetTimeline(pSAnimation));
            }

			return cliTimeLine;
		}

        //-------------------
        //Whether expand
        //-------------------

        [return : MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsExpanded()
        {
            CSAnimation *pSAnimation;
            bool bExpanded = false;

            pSAnimation = this.m_pSAnimation;
            if (pSAnimation != null)
            {
                bExpanded = IsExpanded(pSAnimation);
            }

            return bExpanded;
        }


        /// Set the expanded state

        public unsafe void SetExpanded([MarshalAs(UnmanagedType.U1)] bool bExpanded)
        {
            CSAnimation *pSAnimation = this.m_pSAnimation;
            if (pSAnimation != null)
            {
                SetExpanded(pSAnimation,  bExpanded);
            }
        }

        /// Get begin key frame


        public unsafe int GetFirstTick()
        {
            int tick;
            CSAnimation *pSAnimation;

            tick = 0;
            pSAnimation = this.m_pSAnimation;
            if (pSAnimation == null)
            {
                return tick;
            }

            // A missing native object also yields 0, so a result of 0 alone does not show that an
            // animation exists.
            tick = GetFirstTick(pSAnimation);

            return tick;
        }


        /// Get the last frame key frame

        public unsafe int GetLastTick()
        {
            int tick;
            CSAnimation *pSAnimation;

            tick = 0;
            pSAnimation = this.m_pSAnimation;
            if (pSAnimation == null)
            {
                return tick;
            }

            // As with GetFirstTick, the result is 0 when there is no native object.
            tick = GetLastTick(pSAnimation);

            return tick;
        }


        /// Determine whether both wrap the same animation

        [return : MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsSame(CLISAnimation cliAnimation)
        {
            bool bRet = false;
            bool bFlg;

            if (cliAnimation != null)
            {
                // Compares native addresses, not managed references: two wrappers match exactly
                // when they hold the same pointer, including when both hold null. A null argument
                // gives false.
                if ((IntPtr)cliAnimation.m_pSAnimation != (IntPtr)(this.m_pSAnimation))
                {
                    bFlg = bRet;
                }
                else
                {
                    bFlg = true;
                }
                bRet = bFlg;
            }

            return bRet;
        }



		/// Whether the lock is determined

        [return : MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsLocked([MarshalAs(UnmanagedType.U1)] bool bStep)
		{
			CSAnimation *pSAnimation;
            bool bLocked = false;

			pSAnimation = this.m_pSAnimation;
			if (pSAnimation != null) 
			{
                // bStep is passed straight to the native query; false is returned without a native
                // object.
                bLocked = IsLocked(pSAnimation, bStep);
            }

            return bLocked;
        }



		/// Lock set

        public unsafe void SetLockedStatus([MarshalAs(UnmanagedType.U1)] bool bLock, [MarshalAs(UnmanagedType.U1)] bool bStep)
{
			CSAnimation *pSAnimation = this.m_pSAnimation;
			// Tests the field, which holds the same value as the local copy just taken.
			if(m_pSAnimation != null)
			{
				SetLockedStatus(pSAnimation, bLock, bStep);
			}
        }



        /// Change the shape of current action , for transfer to SA file

        unsafe public int Reversion()
		{
			CSAnimation *pSAnimation = this.m_pSAnimation;
			if(pSAnimation != null)
			{
				// The second native argument is always true; -1 means there is no native object,
				// and otherwise the native code is returned.
				return Reversion(pSAnimation, true);
			}
			return -1;
		}

        /// Flip Action at current tick , and update time axis state

        public unsafe int MirrorImageSingle(int iTick)
        {
            CSAnimation *pSAnimation = this.m_pSAnimation;
            if (pSAnimation != null)
            {
                // iTick is passed unchanged; -1 is returned when there is no native object.
                return MirrorImageSingle(pSAnimation, iTick);
            }
            return -1;
        }


 		/// Mirroring the current animation action, and status update time axis

		public unsafe int MirrorImage([MarshalAs(UnmanagedType.U1)] bool bStep)
		{
			CSAnimation *pSAnimation = this.m_pSAnimation;
			if(pSAnimation != null)
			{
				// -1 is returned when there is no native object; otherwise the native result comes
				// back.
				return MirrorImage(pSAnimation, bStep);
			}
			return -1;
		}



		/// Mirroring the action in the selected range, , and status update time axis

		public unsafe int MirrorImageSelect(CLISTimelineRange cliTimeLineRange)
		{
			CSAnimation *pSAnimation = this.m_pSAnimation;
			// Also returns -1 when no range wrapper is given; otherwise the raw pointer the
			// wrapper holds is passed on.
			if((pSAnimation != null) && (cliTimeLineRange != null))
			{
				return MirrorImageSelect(pSAnimation, cliTimeLineRange.GetSTimelineRange());
			}
			return -1;
		}



		/// Copying animation frames in the timeline

		public unsafe void CopyKeyFrame(int srcTickIndex, int targetTick)
		{
			CSAnimation *pSAnimation;
			
			pSAnimation = this.m_pSAnimation;
			if (pSAnimation != null)
			{
				// Both tick values are passed to native code as given.
				CopyKeyFrame(pSAnimation, srcTickIndex, targetTick);
			}
		}



		/// Delete the specified key frame list

        public unsafe void DeleteKeyFrames(System.Collections.ArrayList keyFrames)
		{
			CSAnimation *pSAnimation = this.m_pSAnimation;
			if(pSAnimation != null && keyFrames != null) 
			{
				// Makes one native call per entry, in list order; an empty list makes no calls.
				// Each element must be a boxed int, or the cast throws InvalidCastException.
				for(int iKeyIndex = 0; iKeyIndex < keyFrames.Count; iKeyIndex++)
				{
					DeleteKeyFrames(pSAnimation, (int)keyFrames[iKeyIndex]);
				}
			}
		}



		/// Whether can be split

        [return : MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsCanSlice()
		{
			CSAnimation *pSAnimation;
            bool bCanSlice = false;

			pSAnimation = this.m_pSAnimation;
			if(pSAnimation != null)
			{
				// False when there is no native object.
				bCanSlice = IsCanSlice(pSAnimation);
			}
			return bCanSlice;
		}




		/// Slice using key frames

        [return : MarshalAs(UnmanagedType.U1)]
		public unsafe bool Slice()
		{
			CSAnimation *pSAnimation;
            bool bRet = false;

			pSAnimation = this.m_pSAnimation;
			if(pSAnimation != null)
			{
				// Returns the native result, or false without a native object.
				bRet = Slice(pSAnimation);
			}
			return bRet;
		}



		/// Get collision mark

        [return : MarshalAs(UnmanagedType.U1)]
		public unsafe bool GetCollisionFlg()
		{
			CSAnimation *pSAnimation;
            bool bCollisionFlg = false;

			pSAnimation = this.m_pSAnimation;
			if (pSAnimation != null)
			{
				// False when there is no native object.
				bCollisionFlg = GetCollisionFlg(pSAnimation);
			}
            return bCollisionFlg;
		}


		/// Set the collison

        public unsafe void SetCollisionFlg([MarshalAs(UnmanagedType.U1)] bool bCollisionFlg)
		{
			CSAnimation *pSAnimation = this.m_pSAnimation;
			if(pSAnimation != null)
			{
				SetCollisionFlg(pSAnimation, bCollisionFlg);
			}
		}


		/// Whether the loop is set

        [return : MarshalAs(UnmanagedType.U1)]
		public unsafe bool GetLoop([MarshalAs(UnmanagedType.U1)] bool bSteps)
		{
			CSAnimation *pSAnimation;
            bool bLoop = false;

			pSAnimation = this.m_pSAnimation;
			if(pSAnimation != null)
            {
                // The native flag is an int, and any nonzero value maps to true; for example, 2
                // gives true and 0 gives false.
                int ret = GetLoop(pSAnimation, bSteps);
                if (ret == 0)
                {
                    bLoop = false;
                }
                else
                {
                    bLoop = true;
                }
			}
            return bLoop;
        }



		/// Set the cycle mark

        public unsafe void SetLoop([MarshalAs(UnmanagedType.U1)] bool loop, [MarshalAs(UnmanagedType.U1)] bool bSteps)
		{
			CSAnimation *pSAnimation = this.m_pSAnimation;
			if(pSAnimation != null)
			{
                // Converts the bool into the int the native setter takes: true becomes 1 and false
                // becomes 0.
                int bLoop = 0;

                if(loop == true)
                {
                    bLoop = 1;
                }

                SetLoop(pSAnimation, bLoop, bSteps);
			}
        }


		/// Get a behavior action

		unsafe public CLISBehaviorAction GetBehaviorAction()
		{
			CSAnimation *pSAnimation;
			CLISBehaviorAction behaviorAction = null;
			
			pSAnimation = this.m_pSAnimation;
			if (pSAnimation == null) 
			{
				return null;
			}

			// The native result is wrapped as is, so a wrapper comes back even if that result is
			// null.
			behaviorAction = new CLISBehaviorAction(GetBehaviorAction(pSAnimation));

			return behaviorAction;
		}

        
		/// Initializes data in Execute mode

		unsafe public void InitExecuteAnimationData()
		{
			CSAnimation *pSAnimation = this.m_pSAnimation;
			if (pSAnimation != null)
			{
				// Does nothing when there is no native object.
				InitExecuteAnimationData(pSAnimation);
			}
		}

        //-----------
        //資源の領域
        //-----------

        unsafe protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
		    // ReleaseResources is empty, so disposing frees nothing native.
		    if(disposing) 
		    {
			    this.ReleaseResources();
		    } 
        }

        public void Dispose() 
        {
            // Runs Dispose(true) and then suppresses finalization.
            this.Dispose(true);
		    GC.SuppressFinalize(this);
        }
    }
}
