using System;

namespace TeamWorkCLI
{
    public class CLICMacroFactory: IDisposable
    {
        protected unsafe TeamWork.CMacroFactory* m_MacroFactory;

        public unsafe CLICMacroFactory()
        {
            // A raw 1-byte native block is handed to CloneMacroFactory. If that call throws, the
            // block is deleted in the finally.
            TeamWork.CMacroFactory* macroFactory = (TeamWork.CMacroFactory*)Module1.AllocateMemory(1ul);
            bool bCreated = false;
            TeamWork.CMacroFactory* createdFactory;
            try
            {
                if (macroFactory != null)
                {
                    createdFactory = Module1.CloneMacroFactory(macroFactory);
                }
                else
                {
                    createdFactory = null;
                }
                bCreated = true;
            }
            finally
            {
                if (!bCreated)
                {
                    Module1.delete(macroFactory);
                }
            }
            // Null when the allocation returned null; CreateCamera then returns null.
            m_MacroFactory = createdFactory;
        }

        public unsafe CLICMacro CreateCamera()
        {
            // Returns null when there is no factory or the native macro is null, so callers must
            // check the result.
            CLICMacro resultMacro = null;
            if (m_MacroFactory != null)
            {
                // Get native macro
                TeamWork.CMacro* macro = Module1.CreateMacro();
                if (macro != null)
                {
                    resultMacro = new CLICMacro();
                    resultMacro.SetMacro(macro);
                }
            }
            return resultMacro;
        }

        protected virtual unsafe void Dispose(bool bDisposing)
        {
            // Finalization (bDisposing false) releases nothing here.
            if (bDisposing)
            {
                TeamWork.CMacroFactory* factory = m_MacroFactory;
                if (factory != null)
                {
                    // The factory is destroyed before its memory is deleted, then the field is
                    // cleared so a second Dispose skips it.
                    Module1.DestroyMacroFactory(factory);
                    Module1.delete(factory);
                    m_MacroFactory = null;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
