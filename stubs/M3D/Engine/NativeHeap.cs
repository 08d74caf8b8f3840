// Stand-in for the native 3D engine's object memory (M3DLIB.dll): every engine object lives at a real
// unmanaged address from AllocHGlobal, and this registry maps that address back to the plain C# state
// behind it, so pointer casts between related native types (Model*, BaseLight*, CameraNode*, ...)
// all resolve to one object and what is set through one pointer is read back through another.
namespace M3D
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    internal static unsafe class NativeHeap
    {
        private static readonly object Sync = new object();
        private static readonly Dictionary<IntPtr, object> Objects = new Dictionary<IntPtr, object>();

        static NativeHeap()
        {
            M3DLib.Preload();
            M3DLib.Register();
        }

        /// <summary>Allocates a zeroed block of size bytes standing for obj.</summary>
        internal static IntPtr Register(object obj, int size)
        {
            if (size < 16)
            {
                size = 16;
            }
            IntPtr p = Marshal.AllocHGlobal(size);
            byte* b = (byte*)p;
            for (int i = 0; i < size; i++)
            {
                b[i] = 0;
            }
            lock (Sync)
            {
                Objects[p] = obj;
            }
            return p;
        }

        /// <summary>The object at address p, or null when p is null or holds no T.</summary>
        internal static T Get<T>(void* p) where T : class
        {
            if (p == null)
            {
                return null;
            }
            object obj;
            lock (Sync)
            {
                Objects.TryGetValue((IntPtr)p, out obj);
            }
            return obj as T;
        }

        /// <summary>Frees the block at p; an address the engine did not hand out is left alone.</summary>
        internal static void Release(void* p)
        {
            if (p == null)
            {
                return;
            }
            bool known;
            lock (Sync)
            {
                known = Objects.Remove((IntPtr)p);
            }
            if (known)
            {
                Marshal.FreeHGlobal((IntPtr)p);
            }
        }
    }

    /// <summary>An engine object: plain state behind one unmanaged address.</summary>
    internal abstract class NativeObject
    {
        internal readonly IntPtr Address;

        protected NativeObject() : this(16)
        {
        }

        protected NativeObject(int size)
        {
            Address = NativeHeap.Register(this, size);
        }
    }
}
