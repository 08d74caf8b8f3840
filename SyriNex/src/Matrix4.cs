/*
 * Wraps a native 4x4 matrix behind a handle that Dispose or the finalizer releases, and compares
 * two matrices in native code. The constructor is internal, so instances come only from native
 * results. Equals passes both handles, with a null rhs sent as a zero handle.
 */
namespace SyriNex {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Managed wrapper around a native 4x4 matrix, as Matrix3x4.ToMatrix4 returns it.
/// </summary>
public class Matrix4 : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal Matrix4(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Matrix4 obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Matrix4() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          M3DPINVOKE.delete_Matrix4(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Exact comparison of all sixteen elements.
  /// </summary>
  public bool Equals(Matrix4 rhs) {
    bool ret = M3DPINVOKE.Matrix4_Equals(swigCPtr, Matrix4.getCPtr(rhs));
// The native call may leave an exception pending; rethrowing it here keeps a failed comparison
// from returning ret as if it were valid.
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
