// Stand-in for the native side of the SWIG module "M3D" (M3DLIB.dll) behind the SyriNex proxies:
// the M3DPINVOKE entry points and the pending-exception channel. Every native object is a plain value
// block (see ValueBlocks.cs) in unmanaged memory from AllocHGlobal, so HandleRef, Address() and
// FillByAddress() see real addresses; the math is computed here in C#.
namespace SyriNex {

using System;
using System.Runtime.InteropServices;

public unsafe partial class M3DPINVOKE {

  /// <summary>
  /// Holds an error raised by a native entry point until the proxy that made the call checks
  /// Pending and rethrows it. One slot per thread; the first error set is the one kept.
  /// </summary>
  public class SWIGPendingException {
    [ThreadStatic]
    private static Exception pendingException;

    public static bool Pending {
      get { return pendingException != null; }
    }

    public static void Set(Exception e) {
      if (pendingException == null) {
        pendingException = e;
      }
    }

    public static Exception Retrieve() {
      Exception e = pendingException;
      pendingException = null;
      return e;
    }
  }

  /// <summary>Results of the inside tests, as the engine numbers them.</summary>
  internal const int OUTSIDE = 0;
  internal const int INTERSECTS = 1;
  internal const int INSIDE = 2;

  /// <summary>Allocates one zeroed native block of T.</summary>
  internal static T* Alloc<T>() where T : unmanaged {
    IntPtr p = Marshal.AllocHGlobal(sizeof(T));
    byte* b = (byte*)p;
    for (int i = 0; i < sizeof(T); i++) {
      b[i] = 0;
    }
    return (T*)p;
  }

  /// <summary>Allocates a native block holding a copy of value.</summary>
  internal static IntPtr New<T>(T value) where T : unmanaged {
    T* p = Alloc<T>();
    *p = value;
    return (IntPtr)p;
  }

  internal static void Free(HandleRef self) {
    if (self.Handle != IntPtr.Zero) {
      Marshal.FreeHGlobal(self.Handle);
    }
  }

  /// <summary>The block a handle points at.</summary>
  internal static T* P<T>(HandleRef h) where T : unmanaged {
    return (T*)h.Handle;
  }

  /// <summary>
  /// A reference argument must not be null: like the engine's wrapper, a null one sets a pending
  /// ArgumentNullException and the call does nothing.
  /// </summary>
  internal static bool IsNull(HandleRef h, string type) {
    if (h.Handle == IntPtr.Zero) {
      SWIGPendingException.Set(new ArgumentNullException(type + " const & type is null"));
      return true;
    }
    return false;
  }

  /// <summary>An Intersection result: a new native int the caller's wrapper holds.</summary>
  internal static IntPtr NewIntersection(int value) {
    return New(value);
  }
}

}
