/*
 * Holds a native plane by handle and offers only lifetime management; other wrappers reach the
 * native object through getCPtr.
 */
namespace SyriNex {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Managed wrapper around a native plane, as BoundingBox.Projected takes it.
/// </summary>
public class Plane : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal Plane(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Plane obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Plane() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // Clearing the flag before the delete means a repeated Dispose, or the finalizer
        // afterwards, never deletes the same native plane twice.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          M3DPINVOKE.delete_Plane(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

}

}
