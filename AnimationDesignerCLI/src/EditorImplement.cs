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

		/// <summary>
		/// ID of the path the animation follows; -1 when no animation is wrapped, as for
		/// GetReverse, GetSpan and GetOffset.
		/// </summary>
		public unsafe int GetPathID()
		{
			if (m_pSAnimation == null)
				return -1;
			return m_pSAnimation->GetPathID();
		}

		/// <summary>
		/// 1 when the path is followed from its end to its start.
		/// </summary>
		public unsafe int GetReverse()
		{
			if (m_pSAnimation == null)
				return -1;
			return m_pSAnimation->GetReverse();
		}

		public unsafe int GetSpan()
		{
			if (m_pSAnimation == null)
				return -1;
			return m_pSAnimation->GetSpan();
		}

		public unsafe int GetOffset()
		{
			if (m_pSAnimation == null)
				return -1;
			return m_pSAnimation->GetOffset();
		}

		/// <summary>
		/// The up direction along the path; all zero when none is set or no animation is wrapped.
		/// </summary>
		public unsafe CLIAniPoint GetUpDirection()
		{
			CLIAniPoint up = new CLIAniPoint();
			if (m_pSAnimation != null)
			{
				AniPoint direction = m_pSAnimation->GetUpDirection();
				up.X = direction.x;
				up.Y = direction.y;
				up.Z = direction.z;
			}
			return up;
		}

		/// <summary>
		/// The animation that carries the key frames executing this path animation.
		/// </summary>
		public unsafe CLISAnimation GetExecuteAnimation()
		{
			if (m_pSAnimation == null)
				return null;
			return new CLISAnimation( m_pSAnimation->GetExecuteAnimation() );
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
