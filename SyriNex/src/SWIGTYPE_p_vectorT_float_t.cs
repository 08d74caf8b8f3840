namespace SyriNex {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Opaque native list of floats, filled by BoundingBox.GetVertexs and GetTriangleArray.
/// </summary>
public class SWIGTYPE_p_vectorT_float_t {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_vectorT_float_t(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_vectorT_float_t() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_vectorT_float_t obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
