// Stand-in for the native conferencing library ("TeamWork"): its object memory. Every library object
// lives at a real unmanaged address from AllocHGlobal, and this registry maps the address back to the
// plain C# state behind it. Blocks handed out raw (AllocateMemory) are registered too, so a macro
// built into such a block by a Clone call, and the block itself, are freed through delete.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace TeamWork
{
    /// <summary>State that owns unmanaged memory besides its own block.</summary>
    internal interface INativeState
    {
        void ReleaseNative();
    }

    internal static unsafe class NativeHeap
    {
        private static readonly object Sync = new object();
        private static readonly Dictionary<IntPtr, object> Objects = new Dictionary<IntPtr, object>();
        private static readonly object RawBlock = new object();

        /// <summary>A zeroed block of size bytes (at least 16) standing for state, or raw when state is null.</summary>
        internal static void* Allocate(ulong size, object state)
        {
            if (size < 16)
            {
                size = 16;
            }
            IntPtr p = Marshal.AllocHGlobal((IntPtr)(long)size);
            byte* b = (byte*)p;
            for (ulong i = 0; i < size; i++)
            {
                b[i] = 0;
            }
            lock (Sync)
            {
                Objects[p] = state ?? RawBlock;
            }
            return (void*)p;
        }

        /// <summary>Puts state into a block this heap handed out; false for any other address.</summary>
        internal static bool Attach(void* p, object state)
        {
            object old;
            lock (Sync)
            {
                if (p == null || !Objects.TryGetValue((IntPtr)p, out old))
                {
                    return false;
                }
                Objects[(IntPtr)p] = state;
            }
            INativeState oldState = old as INativeState;
            if (oldState != null)
            {
                oldState.ReleaseNative();
            }
            return true;
        }

        /// <summary>Drops the state at p (releasing what it owns) and keeps the block, as a raw one.</summary>
        internal static void Detach(void* p)
        {
            Attach(p, RawBlock);
        }

        /// <summary>The state at p, or null when p is null or holds no T.</summary>
        internal static T Get<T>(void* p) where T : class
        {
            if (p == null)
            {
                return null;
            }
            object state;
            lock (Sync)
            {
                Objects.TryGetValue((IntPtr)p, out state);
            }
            return state as T;
        }

        /// <summary>Frees the block at p and what its state owns; an address not handed out here is left alone.</summary>
        internal static void Release(void* p)
        {
            if (p == null)
            {
                return;
            }
            object state;
            lock (Sync)
            {
                if (!Objects.TryGetValue((IntPtr)p, out state))
                {
                    return;
                }
                Objects.Remove((IntPtr)p);
            }
            INativeState nativeState = state as INativeState;
            if (nativeState != null)
            {
                nativeState.ReleaseNative();
            }
            Marshal.FreeHGlobal((IntPtr)p);
        }
    }

    /// <summary>
    /// A NativeWString at a fixed unmanaged address whose characters are replaced on Set, so the
    /// address the getters hand out stays valid while the owner lives.
    /// </summary>
    internal sealed unsafe class NativeText
    {
        private NativeWString* m_pString;
        private string m_strValue = "";

        internal NativeText()
        {
            m_pString = (NativeWString*)Marshal.AllocHGlobal(sizeof(NativeWString));
            m_pString->m_pData = null;
            m_pString->m_nLength = 0;
            Set("");
        }

        internal NativeText(string value) : this()
        {
            Set(value);
        }

        internal string Value
        {
            get { return m_strValue; }
        }

        internal NativeWString* Pointer
        {
            get { return m_pString; }
        }

        internal void Set(string value)
        {
            value = value ?? "";
            char* pOld = m_pString->m_pData;
            char* pNew = (char*)Marshal.AllocHGlobal((value.Length + 1) * sizeof(char));
            for (int i = 0; i < value.Length; i++)
            {
                pNew[i] = value[i];
            }
            pNew[value.Length] = '\0';
            m_pString->m_pData = pNew;
            m_pString->m_nLength = value.Length;
            m_strValue = value;
            if (pOld != null)
            {
                Marshal.FreeHGlobal((IntPtr)pOld);
            }
        }

        internal void Free()
        {
            if (m_pString != null)
            {
                if (m_pString->m_pData != null)
                {
                    Marshal.FreeHGlobal((IntPtr)m_pString->m_pData);
                }
                Marshal.FreeHGlobal((IntPtr)m_pString);
                m_pString = null;
            }
        }

        /// <summary>Fills a NativeWString held inside another native record with a fresh copy of value.</summary>
        internal static void Fill(NativeWString* target, string value)
        {
            value = value ?? "";
            char* pData = (char*)Marshal.AllocHGlobal((value.Length + 1) * sizeof(char));
            for (int i = 0; i < value.Length; i++)
            {
                pData[i] = value[i];
            }
            pData[value.Length] = '\0';
            target->m_pData = pData;
            target->m_nLength = value.Length;
        }

        /// <summary>Frees what Fill put into target.</summary>
        internal static void Clear(NativeWString* target)
        {
            if (target->m_pData != null)
            {
                Marshal.FreeHGlobal((IntPtr)target->m_pData);
            }
            target->m_pData = null;
            target->m_nLength = 0;
        }

        /// <summary>The text at a zero-terminated wide string; null reads as empty.</summary>
        internal static string Read(char* text)
        {
            return text == null ? "" : new string(text);
        }

        internal static string Read(NativeWString* text)
        {
            if (text == null || text->m_pData == null)
            {
                return "";
            }
            return new string(text->m_pData, 0, text->m_nLength);
        }
    }
}
