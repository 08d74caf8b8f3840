/*
 * Static forwarders that let the partial class CCLIAnimationAPI call native CAnimationAPI members
 * as plain functions, with the native object as the first argument. Each one passes its arguments
 * unchanged to the member of the same name and returns that member's result as is. None of them
 * checks the pointer, so the caller must pass a live, non-null object.
 */
namespace AnimationDesignerCLI
{
    /// <summary>
    /// The animation engine's CAnimationAPI functions, in the form the members of this class call
    /// them: the native object first, then the arguments.
    /// </summary>
    public unsafe partial class CCLIAnimationAPI
    {
        /// <summary>
        /// Needs no native object, because it calls the engine's static factory with the version
        /// and option exactly as given.
        /// </summary>
        private static CAnimationAPI* CreateCAnimationAPI(int iVersion, int iOption)
        {
            return CAnimationAPI.CreateCAnimationAPI(iVersion, iOption);
        }

        private static bool OnRecord(CAnimationAPI* pAnimationAPI, int iRecordType)
        {
            return pAnimationAPI->OnRecord(iRecordType);
        }

        private static bool bIsReversePlay(CAnimationAPI* pAnimationAPI)
        {
            return pAnimationAPI->bIsReversePlay();
        }

        private static void SetReversePlay(CAnimationAPI* pAnimationAPI, bool bFlg)
        {
            pAnimationAPI->SetReversePlay(bFlg);
        }

        private static int SaveSAFile(CAnimationAPI* pAnimationAPI)
        {
            return pAnimationAPI->SaveSAFile();
        }

        private static bool SAFilePathNameIsEmpty(CAnimationAPI* pAnimationAPI)
        {
            return pAnimationAPI->SAFilePathNameIsEmpty();
        }

        private static bool AutoSaveSAFile(CAnimationAPI* pAnimationAPI)
        {
            return pAnimationAPI->AutoSaveSAFile();
        }

        private static int onSARecColorWinkMaxTimes(CAnimationAPI* pAnimationAPI, float fDelay, int iTimes)
        {
            return pAnimationAPI->onSARecColorWinkMaxTimes(fDelay, iTimes);
        }

        private static void SendKeyEditorData(CAnimationAPI* pAnimationAPI)
        {
            pAnimationAPI->SendKeyEditorData();
        }

        /// <summary>
        /// Returns the raw native action pointer; any wrapping, such as in CLISBehaviorAction, is
        /// up to the caller.
        /// </summary>
        private static NS_SimulationAnimation.CSBehaviorAction* NewBehaviorAction(CAnimationAPI* pAnimationAPI)
        {
            return pAnimationAPI->NewBehaviorAction();
        }
    }
}
