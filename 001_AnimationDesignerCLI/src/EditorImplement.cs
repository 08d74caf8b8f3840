namespace AnimationDesignerCLI
{
	public class CLIChildAnimationSBehaviorAction : CLISBehaviorAction
	{
		public unsafe CLIChildAnimationSBehaviorAction(NS_SimulationAnimation.CSBehaviorAction* pSBehaviorAction)
			: base( pSBehaviorAction )
		{
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
	}

	public class CCLIChildAnimation : CCLIProcessManager
	{
		public unsafe CCLIChildAnimation(NS_SimulationAnimation.CProcessManager* pProcessManager, CCLIAnimationStepManager cliAnimationStepManager)
			: base( pProcessManager, cliAnimationStepManager )
		{
		}

		public CCLIChildAnimation(CCLIAnimationStepManager cliAnimationStepManager)
			: base( cliAnimationStepManager )
		{
		}

		public unsafe string GetSAFileName()
		{
			// Casts the stored manager pointer to CChildAnimation, so this object must wrap a
			// native child animation.
			char* local = ((NS_SimulationAnimation.CChildAnimation*) m_pProcessManager)->GetSAFileName();
			// A null native name comes back as null, not as an empty string.
			if (local == null)
				return null;
			// new string(char*) copies up to the first null character, so the result does not hold
			// the native buffer.
			return new string(local);
		}

		/// <summary>
		/// Adds no cleanup of its own; all disposal goes to the base.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
	}

	public class CCLIPathAnimation : CLISAnimation
	{
		public unsafe CCLIPathAnimation(CSAnimation* pAnimation)
			: base( pAnimation )
		{
		}
	}

	public class CCLIChildAnimationProcessManager : CCLIProcessManager
	{
		public unsafe CCLIChildAnimationProcessManager(NS_SimulationAnimation.CProcessManager* pProcessManager, CCLIAnimationStepManager cliAnimationStepManager)
			: base( pProcessManager, cliAnimationStepManager )
		{
		}

		public CCLIChildAnimationProcessManager(CCLIAnimationStepManager cliAnimationStepManager)
			: base( cliAnimationStepManager )
		{
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
	}

	public class CCLIChildAnimationProcess : CCLIProcess
	{
		public CCLIChildAnimationProcess()
		{
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
	}
}
