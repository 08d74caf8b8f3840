/*
 * Keeps a native pointer opaque, and getCPtr turns the wrapper, or null, into a handle that native
 * calls accept.
 */
namespace SyriNex {

using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_TALSALIO__CameraNode {
  private HandleRef swigCPtr;

  /// <summary>
  /// The handle names this object as its owner, which keeps the wrapper alive during native calls.
  /// </summary>
  internal SWIGTYPE_p_TALSALIO__CameraNode(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_TALSALIO__CameraNode() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_TALSALIO__CameraNode obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
