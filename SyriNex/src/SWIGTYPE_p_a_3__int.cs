/*
 * Wraps an unmanaged pointer so it can pass through managed code without being read or changed.
 */
namespace SyriNex {

using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_a_3__int {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_a_3__int(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_a_3__int() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  /// <summary>
  /// Returns a zero handle for null, never throwing.
  /// </summary>
  internal static HandleRef getCPtr(SWIGTYPE_p_a_3__int obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
