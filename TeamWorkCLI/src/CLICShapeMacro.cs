/*
 * Managed wrapper for the native shape macro. The constructor allocates a 392-byte native block,
 * initializes it through CloneShapeMacro and stores it in m_pMacro, with nested finally blocks for
 * cleanup on failure. Some static factories replace that native macro with one from a Module1
 * creator. Others keep it and describe the command with an operation name and key/value pairs such
 * as the SVL path. CreateSetShapeTransparent also writes the transparency flag into the native
 * macro, and the two getters read the filled and transparent flags with true as the default.
 */
namespace TeamWorkCLI
{
    public class CLICShapeMacro : CLICMacro
    {
        public unsafe CLICShapeMacro()
        {
            bool bConstructed = false;
            try
            {
                // A null result from AllocateMemory leaves the wrapper without a native macro
                // rather than throwing.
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
                    bCreated = true;
                }
                finally
                {

                    // True only when CloneShapeMacro threw, in which case the raw block is deleted
                    // here.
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
                // Disposes the base when an exception left the outer try before construction
                // finished.
                if (!bConstructed)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Does no work; Dispose(true) calls it before the base disposal.
        /// </summary>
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
            if (pMacro != null)
            {
                // The native macro from CreateShapeMacro replaces the one made by the constructor.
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

        /// <summary>
        /// Shows the model at the SVL path again.
        /// </summary>
        public static CLICShapeMacro CreateRestoreShape(string strSvlPath)
        {
            CLICShapeMacro pMacro = new CLICShapeMacro();
            // Unlike the factories above, this one keeps the constructor's native macro and
            // identifies the command by the operation name and the SvlPath value.
            pMacro.SetOperation("RestoreShape");
            pMacro.SetValue("SvlPath", strSvlPath);
            return pMacro;
        }

        /// <summary>
        /// Colours the model at the SVL path; strColor is "r;g;b;a".
        /// </summary>
        public static CLICShapeMacro CreateSetShapeColor(string strSvlPath, string strColor)
        {
            CLICShapeMacro pMacro = new CLICShapeMacro();
            pMacro.SetOperation("SetShapeColor");
            pMacro.SetValue("SvlPath", strSvlPath);
            // Stored under the key Color alongside SvlPath in the same macro.
            pMacro.SetValue("Color", strColor);
            return pMacro;
        }

        /// <summary>
        /// Moves the model at the SVL path.
        /// </summary>
        public static CLICShapeMacro CreateSetShapeTransform(string strSvlPath)
        {
            CLICShapeMacro pMacro = new CLICShapeMacro();
            pMacro.SetOperation("SetShapeTransform");
            pMacro.SetValue("SvlPath", strSvlPath);
            return pMacro;
        }

        /// <summary>
        /// Makes the model at the SVL path transparent or opaque; GetTransparentFlag reads the flag.
        /// </summary>
        public static unsafe CLICShapeMacro CreateSetShapeTransparent(string strSvlPath, bool bTransparent)
        {
            CLICShapeMacro pMacro = new CLICShapeMacro();
            pMacro.SetOperation("SetShapeTransparent");
            pMacro.SetValue("SvlPath", strSvlPath);
            // The flag goes into the native macro rather than into the key/value pairs, and only
            // when a native macro exists; otherwise bTransparent has no effect.
            TeamWork.CMacro* cMacro = pMacro.GetMacro();
            if (cMacro != null)
            {
                Module1.SetShapeMacroTransparent((TeamWork.CShapeMacro*)cMacro, bTransparent);
            }
            return pMacro;
        }

        // 得到可见性标志
        public unsafe bool GetVisibleFlag()
        {
            TeamWork.CMacro* cMacro = m_pMacro;
            // Defaults to true with no native macro; otherwise the value comes from
            // IsShapeMacroFilled.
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
            // Also true by default, so a wrapper without a native macro reports transparent.
            bool bTransparent = true;
            if (cMacro != null)
            {
                bTransparent = Module1.IsShapeMacroTransparent((TeamWork.CShapeMacro*)cMacro);
            }
            return bTransparent;
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool bDisposing)
        {
            if (bDisposing)
            {
                // CleanUp runs first, and the finally makes sure the base is disposed even if it
                // throws.
                try
                {
                    // dispose managed resources
                    CleanUp();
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
