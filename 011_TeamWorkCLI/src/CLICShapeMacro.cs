namespace TeamWorkCLI
{
    public class CLICShapeMacro : CLICMacro
    {
        public unsafe CLICShapeMacro()
        {
            bool bConstructed = false;
            try
            {
                // A raw 392-byte native block goes to CloneShapeMacro, and that call's result, not
                // the block, becomes m_pMacro.
                TeamWork.CShapeMacro* pMacro = (TeamWork.CShapeMacro*)Module1.AllocateMemory(392ul);
                bool bCreated = false;
                TeamWork.CShapeMacro* pCreated;
                try
                {
                    if (pMacro != null)
                    {
                        pCreated = Module1.CloneShapeMacro(pMacro);
                    }
                    else
                    {
                        pCreated = null;
                    }
                    // Set only after the native call returns, so the finally deletes the raw block
                    // only if that call threw.
                    bCreated = true;
                }
                finally
                {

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
                // A failure before bConstructed disposes the base so the partial wrapper holds no
                // native state.
                if (!bConstructed)
                {
                    base.Dispose(true);
                }
            }
        }

        private void CleanUp()
        {

        }

        public CLICShapeMacro Create()
        {
            return new CLICShapeMacro();
        }

        // 创建清除选择的宏
        public static unsafe CLICShapeMacro CreateClearSelector()
        {
            CLICShapeMacro pMacro = new CLICShapeMacro();
            // The new operator never yields null, so this test always passes.
            if (pMacro != null)
            {
                pMacro.SetMacro((TeamWork.CMacro*)Module1.CreateShapeMacro());
            }
            return pMacro;
        }

        // 创建显示切换的宏
        public static unsafe CLICShapeMacro CreateShowExchange()
        {
            CLICShapeMacro pMacro = new CLICShapeMacro();
            if (pMacro != null)
            {
                pMacro.SetMacro((TeamWork.CMacro*)Module1.CreateClosedShapeMacro());
            }
            return pMacro;
        }

        // 创建打开图纸的宏
        public static unsafe CLICShapeMacro CreateOpenShape()
        {
            CLICShapeMacro pMacro = new CLICShapeMacro();
            if (pMacro != null)
            {
                pMacro.SetMacro((TeamWork.CMacro*)Module1.CreateEmptyShapeMacro());
            }
            return pMacro;
        }

        // 创建关闭图纸的宏
        public static unsafe CLICShapeMacro CreateCloseShape()
        {
            CLICShapeMacro pMacro = new CLICShapeMacro();
            if (pMacro != null)
            {
                pMacro.SetMacro((TeamWork.CMacro*)Module1.CreateDefaultShapeMacro());
            }
            return pMacro;
        }

        // 得到可见性标志
        public unsafe bool GetVisibleFlag()
        {
            TeamWork.CMacro* cMacro = m_pMacro;
            // Both shape flags default to true when no macro is attached, unlike the other
            // wrappers' getters, which default to false or 0.
            bool bVisible = true;
            if (cMacro != null)
            {
                bVisible = Module1.IsShapeMacroFilled((TeamWork.CShapeMacro*)cMacro);
            }
            return bVisible;
        }

        // 得到透明性标志
        public unsafe bool GetTransparentFlag()
        {
            TeamWork.CMacro* cMacro = m_pMacro;
            bool bTransparent = true;
            if (cMacro != null)
            {
                bTransparent = Module1.IsShapeMacroClosed((TeamWork.CShapeMacro*)cMacro);
            }
            return bTransparent;
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool bDisposing)
        {
            if (bDisposing)
            {
                // CleanUp runs only on explicit disposal; finalization goes straight to the base.
                try
                {
                    // dispose managed resources
                    CleanUp();
                }
                finally
                {
                    // In a finally so the base release runs even if CleanUp throws.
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
