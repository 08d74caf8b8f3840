namespace SyriNex {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Opaque native polyhedron; this wrapper does not own it.
/// </summary>
public class SWIGTYPE_p_M3D__Polyhedron {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_M3D__Polyhedron(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_M3D__Polyhedron() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_M3D__Polyhedron obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
