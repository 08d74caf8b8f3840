/*
 * Managed wrapper for the native explosion macro. The constructor allocates a 224-byte native
 * block, initializes it through CloneExplosionMacro and stores the result in m_pMacro. If a step
 * throws, it releases the block or disposes the base. CreateShow and CreateClose then replace that
 * macro with one from a Module1 creator. The getters read the radius and force values back, with
 * fixed defaults when no macro is held.
 */
namespace TeamWorkCLI
{
    public class CLICExplosionMacro : CLICMacro
    {
        public unsafe CLICExplosionMacro()
        {
            bool bConstructed = false;
            try
            {
                TeamWork.CExplosionMacro* pMacro = (TeamWork.CExplosionMacro*)Module1.AllocateMemory(224ul);
                bool bCreated = false;
                TeamWork.CExplosionMacro* pCreated;
                try
                {
                    // A null allocation leaves pCreated null, so the wrapper ends up without a
                    // native macro rather than failing.
                    if (pMacro != null)
                    {
                        pCreated = Module1.CloneExplosionMacro(pMacro);
                    }
                    else
                    {
                        pCreated = null;
                    }
                    bCreated = true;
                }
                finally
                {

                    // bCreated is still false only when CloneExplosionMacro threw; in that case
                    // the raw block is deleted here.
                    if (!bCreated)
                    {
                        Module1.delete(pMacro);
                    }
                }
                m_pMacro = (TeamWork.CMacro*)pCreated;
                bConstructed = true;
            }
            finally
            {
                // Reached with bConstructed false only if an exception escaped the inner block,
                // and then the base is disposed before the exception propagates.
                if (!bConstructed)
                {
                    base.Dispose(true);
                }
            }
        }

        public CLICExplosionMacro Create()
        {
            return new CLICExplosionMacro();
        }

        // 创建打开爆炸图的宏
        public static unsafe CLICExplosionMacro CreateShow(int iType, int iPer)
        {
            CLICExplosionMacro pMacro = new CLICExplosionMacro();
            if (pMacro != null)
            {
                // SetMacro replaces the macro built by the constructor with one sized by iType and
                // iPer.
                pMacro.SetMacro((TeamWork.CMacro*)Module1.CreateExplosionMacroSized(iType, iPer));
            }
            return pMacro;
        }

        // 创建关闭爆炸图的宏
        public static unsafe CLICExplosionMacro CreateClose()
        {
            CLICExplosionMacro pMacro = new CLICExplosionMacro();
            if (pMacro != null)
            {
                pMacro.SetMacro((TeamWork.CMacro*)Module1.CreateExplosionMacro());
            }
            return pMacro;
        }

        // 判断爆炸图类型
        public unsafe int GetType()
        {
            // Returns GetExplosionRadius, or 0 when no native macro is held. This member hides
            // Object.GetType, so the int comes back only when it is called through a
            // CLICExplosionMacro-typed reference.
            int iRet = 0;
            TeamWork.CMacro* cMacro = m_pMacro;
            if (cMacro != null)
            {
                iRet = Module1.GetExplosionRadius((TeamWork.CExplosionMacro*)cMacro);
            }
            return iRet;
        }

        // 判断显示爆炸图百分比
        public unsafe int GetPercentage()
        {
            // Defaults to 1, not 0, when no native macro is held.
            int iRet = 1;
            TeamWork.CMacro* cMacro = m_pMacro;
            if (cMacro != null)
            {
                iRet = Module1.GetExplosionForce((TeamWork.CExplosionMacro*)cMacro);
            }
            return iRet;
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool bDisposing)
        {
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
