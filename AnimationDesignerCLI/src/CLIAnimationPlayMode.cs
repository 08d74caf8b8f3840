namespace AnimationDesignerCLI
{
    ///
    /// How an animation plays: all steps by time, or one step
    ///
    public enum CLIAnimationPlayMode
    {
        /// Plays by time, every step of the current process
        AP_SIMU_TIME = 0,
        /// Plays the current step
        AP_STEP = 1,
        /// The name SViewBase's AnimationManager uses for the play by time
        CLI_APM_TIME = AP_SIMU_TIME,
    }

    ///
    /// Kind of the object a placement path names
    ///
    public enum CLITargetObjectType
    {
        /// A placed part or assembly
        CLI_TOT_INSTANCE = 0,
    }
}
