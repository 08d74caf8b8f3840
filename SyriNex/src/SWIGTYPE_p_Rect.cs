namespace SyriNex {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Opaque native rect, as BoundingBox.Projected returns it and BoundingBox(rect) reads it.
/// </summary>
public class SWIGTYPE_p_Rect {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_Rect(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_Rect() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_Rect obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
