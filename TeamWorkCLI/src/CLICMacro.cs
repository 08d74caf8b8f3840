/*
 * Wraps a pointer to a native TeamWork.CMacro in a disposable managed class. The pointer starts
 * null and is attached with SetMacro. Every accessor checks it first, so with no macro the setters
 * do nothing and the getters return an empty string. Strings reach native code through a
 * marshal_context and come back through CLIHelper.wstring2RefString. Dispose clears and deletes
 * the native macro, then nulls the pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace TeamWorkCLI
{
    public class CLICMacro : IDisposable
    {
        /// <summary>
        /// The native macro this wrapper acts on. It is null until SetMacro runs and is set back to
        /// null by DestroyMacro, so later calls see no macro.
        /// </summary>
        protected unsafe TeamWork.CMacro* m_pMacro;
        public unsafe CLICMacro()
        {
            m_pMacro = null;
        }
        /// <summary>
        /// Passes the pointer to Module1.ClearMacro and then to Module1.delete, then nulls the
        /// field, so a second Dispose finds null and does nothing.
        /// </summary>
        private unsafe void DestroyMacro()
        {
            TeamWork.CMacro* s;
            TeamWork.CMacro* t = m_pMacro;
            if (t != null) {
                s = t;
                Module1.ClearMacro(s);
                Module1.delete((void*)s);
                m_pMacro = null;
            }
        }
        /// <summary>
        /// The base version does nothing and returns false; U1 marshals the result as a one-byte
        /// bool.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool Execute()
        {
            return false;
        }
        /// <summary>
        /// Stores the pointer as given, and whatever pointer is held when Dispose(true) runs is
        /// cleared and deleted. A pointer already held is replaced here without being freed.
        /// </summary>
        public unsafe void SetMacro(TeamWork.CMacro* pMacro)
        {
            m_pMacro = pMacro;
        }
        public unsafe TeamWork.CMacro* GetMacro()
        {
            return m_pMacro;
        }
        /// <summary>
        /// The operation the macro carries, such as "Play" or "Close"; empty with no native macro.
        /// </summary>
        public unsafe string GetOperation()
        {
            string strOperation = "";
            TeamWork.CMacro* pMacro = m_pMacro;
            if (pMacro != null)
            {
                strOperation = CLIHelper.wstring2RefString(Module1.GetMacroOperation(pMacro));
            }
            return strOperation;
        }
        /// <summary>
        /// Only subclasses can set the operation that GetOperation reads back; without a native
        /// macro the call does nothing.
        /// </summary>
        protected unsafe void SetOperation(string strOperation)
        {
            TeamWork.CMacro* pMacro = m_pMacro;
            if (pMacro != null)
            {
                // The marshal_context owns the native copy of the string, so the native call must
                // finish inside this using block, before that copy is released.
                using (msclr.interop.marshal_context context = new msclr.interop.marshal_context())
                {
                    Module1.SetMacroOperation(pMacro, context.marshal_as(strOperation));
                }
            }
        }
        /// <summary>
        /// The text shown to the other attendees when they execute the macro.
        /// </summary>
        public unsafe void SetDescription(string strDescription)
        {
            TeamWork.CMacro* pMacro = m_pMacro;
            if (pMacro != null)
            {
                using (msclr.interop.marshal_context context = new msclr.interop.marshal_context())
                {
                    Module1.SetMacroDescription(pMacro, context.marshal_as(strDescription));
                }
            }
        }
        /// <summary>
        /// Free-form parameters of the macro (the callers give a JSON object).
        /// </summary>
        public unsafe void SetParameters(string strParameters)
        {
            TeamWork.CMacro* pMacro = m_pMacro;
            if (pMacro != null)
            {
                using (msclr.interop.marshal_context context = new msclr.interop.marshal_context())
                {
                    Module1.SetMacroParameters(pMacro, context.marshal_as(strParameters));
                }
            }
        }
        /// <summary>
        /// Stores a named value in the macro; GetValue reads it back, empty when never set.
        /// </summary>
        protected unsafe void SetValue(string strKey, string strValue)
        {
            TeamWork.CMacro* pMacro = m_pMacro;
            if (pMacro != null)
            {
                using (msclr.interop.marshal_context context = new msclr.interop.marshal_context())
                {
                    // Key and value are converted in the same context, which keeps both native
                    // copies alive for the call.
                    Module1.SetMacroValue(pMacro, context.marshal_as(strKey), context.marshal_as(strValue));
                }
            }
        }
        protected unsafe string GetValue(string strKey)
        {
            string strValue = "";
            TeamWork.CMacro* pMacro = m_pMacro;
            if (pMacro != null)
            {
                using (msclr.interop.marshal_context context = new msclr.interop.marshal_context())
                {
                    // The native key copy must outlive GetMacroValue, so the result is also
                    // converted to a managed string inside the block.
                    strValue = CLIHelper.wstring2RefString(Module1.GetMacroValue(pMacro, context.marshal_as(strKey)));
                }
            }
            return strValue;
        }
        /// <summary>
        /// Only a call with true frees the native macro; a call with false leaves it untouched.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool s)
        {
            if (s) {
                DestroyMacro();
            }
        }
        public void Dispose()
        {
            Dispose(true);
            // Tells the runtime not to run a finalizer for this object once it has been disposed.
            GC.SuppressFinalize(this);
        }
    }
}
