// Stand-in for the native simulation-animation engine behind AnimationDesignerCLI: the memory model
// its objects share. Each engine object is an unmanaged block whose only field is a GCHandle to the
// object's plain managed state, so its pointer can be handed out, stored, compared and cast the way
// the wrappers do with the engine's own pointers. Strings go out as unmanaged UTF-16 copies.
using System;
using System.Runtime.InteropServices;

namespace NS_SimulationAnimation
{
    /// <summary>
    /// Base of every engine object: allocates the unmanaged block that stands for it.
    /// </summary>
    internal abstract unsafe class EngineObject
    {
        internal readonly IntPtr m_pNative;

        protected EngineObject()
        {
            m_pNative = Marshal.AllocHGlobal(IntPtr.Size);
            *(IntPtr*)m_pNative = GCHandle.ToIntPtr(GCHandle.Alloc(this));
        }

        /// <summary>
        /// The state behind a block's handle. A released block has no handle and throws here.
        /// </summary>
        internal static T Of<T>(IntPtr hState) where T : EngineObject
        {
            if (hState == IntPtr.Zero)
            {
                throw new InvalidOperationException("The engine object was deleted.");
            }
            return (T)GCHandle.FromIntPtr(hState).Target;
        }

        /// <summary>
        /// Deletes the object. The block itself stays, emptied, so a stale pointer fails cleanly
        /// instead of reading freed memory.
        /// </summary>
        internal virtual void Release()
        {
            IntPtr hState = *(IntPtr*)m_pNative;
            if (hState != IntPtr.Zero)
            {
                GCHandle.FromIntPtr(hState).Free();
                *(IntPtr*)m_pNative = IntPtr.Zero;
            }
        }
    }

    /// <summary>
    /// A string property handed out as a null-terminated UTF-16 buffer; the buffer lives until
    /// the value changes.
    /// </summary>
    internal sealed unsafe class NativeText
    {
        private string m_value = "";
        private IntPtr m_buffer;

        internal string Value
        {
            get { return m_value; }
            set
            {
                Free();
                m_value = value ?? "";
            }
        }

        internal char* Pointer
        {
            get
            {
                if (m_buffer == IntPtr.Zero)
                {
                    m_buffer = Marshal.StringToHGlobalUni(m_value);
                }
                return (char*)m_buffer;
            }
        }

        internal void Free()
        {
            if (m_buffer != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(m_buffer);
                m_buffer = IntPtr.Zero;
            }
        }

        internal static string Read(char* pText)
        {
            return pText == null ? "" : new string(pText);
        }
    }
}
