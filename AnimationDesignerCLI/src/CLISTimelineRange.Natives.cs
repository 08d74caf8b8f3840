namespace AnimationDesignerCLI
{
    /// <summary>
    /// The animation engine's CTimeLineRange functions, in the form the members of this class
    /// call them.
    /// </summary>
    public unsafe partial class CLISTimelineRange
    {
        private static int GetBeginKeyFrameIndex(CTimeLineRange* pTimeLineRange)
        {
            return pTimeLineRange->GetBeginKeyFrameIndex();
        }

        private static int GetEndKeyFrameIndex(CTimeLineRange* pTimeLineRange)
        {
            return pTimeLineRange->GetEndKeyFrameIndex();
        }
    }
}
