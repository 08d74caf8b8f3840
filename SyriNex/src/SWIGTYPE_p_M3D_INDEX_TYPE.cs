/*
 * Holds a native address as an opaque handle that getCPtr returns whenever the address must cross
 * back into native code.
 */
namespace SyriNex {

using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_M3D_INDEX_TYPE {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_M3D_INDEX_TYPE(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Subclasses start with a zero pointer.
  /// </summary>
  protected SWIGTYPE_p_M3D_INDEX_TYPE() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_M3D_INDEX_TYPE obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
