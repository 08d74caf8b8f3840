/*
 * Holds a native 3x3 float matrix behind a handle. The public constructor allocates the matrix
 * natively and owns it, while the internal one wraps an existing pointer with the ownership the
 * caller chooses. Dispose or the finalizer frees an owned matrix once.
 */
namespace SyriNex {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Managed wrapper around a native 3x3 rotation matrix, given row by row.
/// </summary>
public class Matrix3 : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal Matrix3(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Matrix3 obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Matrix3() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // Ownership is cleared and the handle zeroed, so a second Dispose, or the finalizer
        // afterwards, deletes nothing again.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          M3DPINVOKE.delete_Matrix3(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public Matrix3(float v00, float v01, float v02, float v10, float v11, float v12, float v20, float v21, float v22) : this(M3DPINVOKE.new_Matrix3(v00, v01, v02, v10, v11, v12, v20, v21, v22), true) {
  }

}

}
