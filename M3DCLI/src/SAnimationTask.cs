using AnimationDesignerCLI;

namespace M3DCLI
{
    /// <summary>
    /// A row of the animation player's task list: a process of the animation document or one of
    /// its steps.
    /// </summary>
    public abstract class SAnimationTask
    {
        public abstract int GetId();

        public abstract string GetName();
    }

    /// <summary>
    /// A process of the animation document.
    /// </summary>
    public class SAnimationProcess : SAnimationTask
    {
        private CCLIProcessManager m_process;

        public SAnimationProcess(CCLIProcessManager process)
        {
            m_process = process;
        }

        public override int GetId()
        {
            return m_process.GetID();
        }

        public override string GetName()
        {
            return m_process.GetName();
        }
    }

    /// <summary>
    /// A step of a process; its id is unique only within its process.
    /// </summary>
    public class SAnimationStep : SAnimationTask
    {
        private CCLIProcess m_step;

        public SAnimationStep(CCLIProcess step)
        {
            m_step = step;
        }

        public override int GetId()
        {
            return m_step.GetID();
        }

        public override string GetName()
        {
            return m_step.GetName();
        }

        public int GetProcessId()
        {
            return m_step.GetProcessManagerID();
        }

        /// <summary>
        /// The description shown while the step plays; empty when it has none.
        /// </summary>
        public string GetStepInfo()
        {
            return m_step.GetDescription();
        }

        public CCLIProcess GetCLIProcess()
        {
            return m_step;
        }
    }
}
