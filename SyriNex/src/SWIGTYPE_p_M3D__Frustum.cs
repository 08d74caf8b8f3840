namespace SyriNex {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Opaque native view frustum; this wrapper does not own it.
/// </summary>
public class SWIGTYPE_p_M3D__Frustum {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_M3D__Frustum(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_M3D__Frustum() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_M3D__Frustum obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
