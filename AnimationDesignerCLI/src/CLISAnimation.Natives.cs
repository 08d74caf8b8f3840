/*
 * Static forwarders that let the members of CLISAnimation reach the engine's CSAnimation and
 * STargetObject objects through raw pointers. Each takes the native object first and passes its
 * other arguments and its result through unchanged. None checks for null, so every caller must
 * hold a valid pointer.
 */
namespace AnimationDesignerCLI
{
    /// <summary>
    /// The animation engine's CSAnimation and STargetObject functions, in the form the members of
    /// this class call them: the native object first, then the arguments.
    /// </summary>
    public unsafe partial class CLISAnimation
    {
        /// <summary>
        /// Returns the engine's character pointer as is; nothing here copies or frees it.
        /// </summary>
        private static char* GetName(CSAnimation* pSAnimation)
        {
            return pSAnimation->GetName();
        }

        /// <summary>
        /// Yields the pointer that GetPath takes, so GetPath(GetTarget(p)) gives the placement path
        /// of the animation's target.
        /// </summary>
        private static NS_SimulationAnimation.STargetObject* GetTarget(CSAnimation* pSAnimation)
        {
            return pSAnimation->GetTarget();
        }

        private static char* GetPath(NS_SimulationAnimation.STargetObject* pTarget)
        {
            return pTarget->GetPath();
        }

        private static CSTimeline* GetTimeline(CSAnimation* pSAnimation)
        {
            return pSAnimation->GetTimeline();
        }

        private static bool IsExpanded(CSAnimation* pSAnimation)
        {
            return pSAnimation->IsExpanded();
        }

        private static void SetExpanded(CSAnimation* pSAnimation, bool bExpanded)
        {
            pSAnimation->SetExpanded(bExpanded);
        }

        /// <summary>
        /// GetFirstTick and GetLastTick pass the engine's tick bounds straight through; no clamping
        /// or ordering check happens here.
        /// </summary>
        private static int GetFirstTick(CSAnimation* pSAnimation)
        {
            return pSAnimation->GetFirstTick();
        }

        private static int GetLastTick(CSAnimation* pSAnimation)
        {
            return pSAnimation->GetLastTick();
        }

        /// <summary>
        /// bStep is forwarded untouched, as it is in SetLockedStatus, Reversion and MirrorImage,
        /// and as bSteps in GetLoop and SetLoop.
        /// </summary>
        private static bool IsLocked(CSAnimation* pSAnimation, bool bStep)
        {
            return pSAnimation->IsLocked(bStep);
        }

        private static void SetLockedStatus(CSAnimation* pSAnimation, bool bLock, bool bStep)
        {
            pSAnimation->SetLockedStatus(bLock, bStep);
        }

        /// <summary>
        /// The int result comes from the engine and is returned unchanged; this wrapper gives it no
        /// meaning of its own.
        /// </summary>
        private static int Reversion(CSAnimation* pSAnimation, bool bStep)
        {
            return pSAnimation->Reversion(bStep);
        }

        private static int MirrorImageSingle(CSAnimation* pSAnimation, int iTick)
        {
            return pSAnimation->MirrorImageSingle(iTick);
        }

        private static int MirrorImage(CSAnimation* pSAnimation, bool bStep)
        {
            return pSAnimation->MirrorImage(bStep);
        }

        /// <summary>
        /// pTimeLineRange has the same native type whose begin and end key frame indexes
        /// CLISTimelineRange reads.
        /// </summary>
        private static int MirrorImageSelect(CSAnimation* pSAnimation, CTimeLineRange* pTimeLineRange)
        {
            return pSAnimation->MirrorImageSelect(pTimeLineRange);
        }

        private static void CopyKeyFrame(CSAnimation* pSAnimation, int srcTickIndex, int targetTick)
        {
            pSAnimation->CopyKeyFrame(srcTickIndex, targetTick);
        }

        private static void DeleteKeyFrames(CSAnimation* pSAnimation, int iTick)
        {
            pSAnimation->DeleteKeyFrames(iTick);
        }

        private static bool IsCanSlice(CSAnimation* pSAnimation)
        {
            return pSAnimation->IsCanSlice();
        }

        /// <summary>
        /// Slice's own bool result is forwarded too, so callers can check it as well as IsCanSlice.
        /// </summary>
        private static bool Slice(CSAnimation* pSAnimation)
        {
            return pSAnimation->Slice();
        }

        private static bool GetCollisionFlg(CSAnimation* pSAnimation)
        {
            return pSAnimation->GetCollisionFlg();
        }

        private static void SetCollisionFlg(CSAnimation* pSAnimation, bool bCollisionFlg)
        {
            pSAnimation->SetCollisionFlg(bCollisionFlg);
        }

        private static int GetLoop(CSAnimation* pSAnimation, bool bSteps)
        {
            return pSAnimation->GetLoop(bSteps);
        }

        private static void SetLoop(CSAnimation* pSAnimation, int iLoop, bool bSteps)
        {
            pSAnimation->SetLoop(iLoop, bSteps);
        }

        /// <summary>
        /// The returned pointer may be null; CLISBehaviorAction wraps it as is and then answers 0
        /// from its getters.
        /// </summary>
        private static NS_SimulationAnimation.CSBehaviorAction* GetBehaviorAction(CSAnimation* pSAnimation)
        {
            return pSAnimation->GetBehaviorAction();
        }

        private static void InitExecuteAnimationData(CSAnimation* pSAnimation)
        {
            pSAnimation->InitExecuteAnimationData();
        }
    }
}
