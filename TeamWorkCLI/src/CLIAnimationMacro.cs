/*
 * Managed wrapper for the native animation macro. Each static factory builds an empty wrapper and
 * attaches, through SetMacro, the native macro returned by a different Module1 creator, so the
 * kind of animation command is fixed by which creator the factory calls. Instance methods come in
 * groups of a setter, a getter and a received check. Each of them casts m_pMacro to
 * CAnimationMacro* and calls the matching Module1 accessor. When no native macro is held, setters
 * do nothing and getters return 0.0f or false.
 */
namespace TeamWorkCLI
{
    public class CLIAnimationMacro : CLICMacro
    {
        /// <summary>
        /// Adds no native macro of its own; the static factories attach one through SetMacro.
        /// </summary>
        public CLIAnimationMacro()
        {

        }

        // 播放动画
        public static unsafe CLIAnimationMacro CreatePlay()
        {
            CLIAnimationMacro pMacro = new CLIAnimationMacro();
            // The created native animation macro is upcast to CMacro* for storage, and the
            // instance methods below cast it back to CAnimationMacro*.
            pMacro.SetMacro((TeamWork.CMacro*)Module1.CreateSilentAnimationMacro());
            return pMacro;

        }

        // 停止动画
        public static unsafe CLIAnimationMacro CreateStop()
        {
            CLIAnimationMacro pMacro = new CLIAnimationMacro();
            pMacro.SetMacro((TeamWork.CMacro*)Module1.CreateReversedAnimationMacro());
            return pMacro;
        }
             
        // 暂停动画
        public static unsafe CLIAnimationMacro CreatePause()
        {
            CLIAnimationMacro pMacro = new CLIAnimationMacro();
            pMacro.SetMacro((TeamWork.CMacro*)Module1.CreatePausedAnimationMacro());
            return pMacro;
        }

        // 恢复动画到初始帧
        public static unsafe CLIAnimationMacro CreateRewind()
        {
            CLIAnimationMacro pMacro = new CLIAnimationMacro();
            pMacro.SetMacro((TeamWork.CMacro*)Module1.CreateLoopingAnimationMacro());
            return pMacro;
        }

        // 设置动画参数
        public static unsafe CLIAnimationMacro CreateSetParameters()
        {
            CLIAnimationMacro pMacro = new CLIAnimationMacro();
            pMacro.SetMacro((TeamWork.CMacro*)Module1.CreateDefaultAnimationMacro());
            return pMacro;

        }

        // 播放速度
        public unsafe void SetPlaySpeed(float fPlaySpeed)
        {
            TeamWork.CMacro* cMacro = m_pMacro;

            if (cMacro != null)
            {
                // The speed is stored through SetAnimationDuration, and GetPlaySpeed reads it back
                // through GetAnimationDuration, so the pair round-trips through the native
                // duration accessors.
                Module1.SetAnimationDuration((TeamWork.CAnimationMacro*)cMacro, fPlaySpeed);
            }
        }

        // 播放速度
        public unsafe  float GetPlaySpeed()
        {
            TeamWork.CMacro* cMacro = m_pMacro;
            // 0.0f is also returned without a native macro, so use IsPlaySpeedReceived to tell
            // whether a value was actually set.
            float fPlaySpeed = 0.0f;
            if (cMacro != null)
            {
                fPlaySpeed = Module1.GetAnimationDuration((TeamWork.CAnimationMacro*)cMacro);
            }
            return fPlaySpeed;
        }

        // 是否接受到播放速度
        public unsafe bool IsPlaySpeedReceived()
        {
            TeamWork.CMacro* cMacro = m_pMacro;
            bool bReceived = false;
            if (cMacro != null)
            {
                // Reports HasAnimationDuration, which tracks the same native value that
                // SetPlaySpeed writes.
                bReceived = Module1.HasAnimationDuration((TeamWork.CAnimationMacro*)cMacro);
            }
            return bReceived;
        }

        // 循环标志
        public unsafe  void SetIsLoop(bool bLoop)
        {
            TeamWork.CMacro* cMacro = m_pMacro;

            if (cMacro != null)
            {
                // The loop flag goes through SetAnimationLooping; GetIsLoop reads it with
                // IsAnimationLooping and defaults to false.
                Module1.SetAnimationLooping((TeamWork.CAnimationMacro*)cMacro, bLoop);
            }
        }

        // 循环标志
        public unsafe bool GetIsLoop()
        {
            TeamWork.CMacro* cMacro = m_pMacro;
            bool bLoop = false;
            if (cMacro != null)
            {
                bLoop = Module1.IsAnimationLooping((TeamWork.CAnimationMacro*)cMacro);
            }
            return bLoop;
        }

        // 是否接受到
        public unsafe bool IsLoopReceived()
        {
            TeamWork.CMacro* cMacro = m_pMacro;
            bool bReceive = false;
            if (cMacro != null)
            {
                bReceive = Module1.HasAnimationLooping((TeamWork.CAnimationMacro*)cMacro);
            }
            return bReceive;
        }

        // 播放进度
        public unsafe void SetPlayPercent(float fPercent)
        {
            TeamWork.CMacro* cMacro = m_pMacro;

            if (cMacro != null)
            {
                // The progress percentage goes through the native speed accessors:
                // SetAnimationSpeed here and GetAnimationSpeed in GetPlayPercent.
                Module1.SetAnimationSpeed((TeamWork.CAnimationMacro*)cMacro, fPercent);
            }
        }

        // 播放进度
        public unsafe float GetPlayPercent()
        {
            TeamWork.CMacro* cMacro = m_pMacro;
            float fPlayPercent = 0.0f;
            if (cMacro != null)
            {
                fPlayPercent = Module1.GetAnimationSpeed((TeamWork.CAnimationMacro*)cMacro);
            }
            return fPlayPercent;
        }

        // 是否接受到
        public unsafe bool IsPlayPercentReceived()
        {
            TeamWork.CMacro* cMacro = m_pMacro;
            bool bWorked = false;
            if (cMacro != null)
            {
                bWorked = Module1.HasAnimationSpeed((TeamWork.CAnimationMacro*)cMacro);
            }
            return bWorked;
        }

        // 播放摄影机
        public unsafe void SetIsPlayCamera(bool bPlayCamera)
        {
            TeamWork.CMacro* cMacro = m_pMacro;

            if (cMacro != null)
            {
                // The camera flag is stored with SetAnimationReversed and read back with
                // IsAnimationReversed; without a native macro it reads as false.
                Module1.SetAnimationReversed((TeamWork.CAnimationMacro*)cMacro, bPlayCamera);
            }
        }

        // 播放摄影机
        public unsafe bool GetIsPlayCamera()
        {
            TeamWork.CMacro* cMacro = m_pMacro;
            bool bPlayCamera = false;
            if (cMacro != null)
            {
                bPlayCamera = Module1.IsAnimationReversed((TeamWork.CAnimationMacro*)cMacro);
            }
            return bPlayCamera;
        }

        // 是否接受到
        public unsafe bool IsPlayCameraReceived()
        {
            TeamWork.CMacro* cMacro = m_pMacro;
            bool bPlayC = false;
            if (cMacro != null)
            {
                bPlayC = Module1.HasAnimationReversed((TeamWork.CAnimationMacro*)cMacro);
            }
            return bPlayC;
        }

        // 更新动画参数
        public unsafe void SetAniParameters()
        {
            TeamWork.CMacro* cMacro = m_pMacro;

            if (cMacro != null)
            {
                // Calls UpdateAnimationMacroParameters on the held macro; nothing happens when
                // there is no native macro.
                Module1.UpdateAnimationMacroParameters((TeamWork.CAnimationMacro*)cMacro);
            }
        }

        public static unsafe CLIAnimationMacro CloseAnimation()
        {
            // Follows the same pattern as the other factories, with the native macro coming from
            // CreateAnimationMacro.
            CLIAnimationMacro pMacro = new CLIAnimationMacro();
            pMacro.SetMacro((TeamWork.CMacro*)Module1.CreateAnimationMacro());
            return pMacro;
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool bDisposing)
        {
            // Both branches forward the flag unchanged to the base Dispose; the empty try places
            // the base call in a finally block.
            if (bDisposing)
            {
                try
                {
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
