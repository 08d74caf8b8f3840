/*
 * Wraps a native vector of three doubles and forwards construction, assignment, products, lengths
 * and normalize to native calls in M3DPINVOKE. Constructors and the results of cross and
 * getClosestAxis own their native objects. The setValue overloads return a wrapper with ownership
 * false. Overloads that take Vector3 or SbVec3d arguments retrieve and throw any exception left
 * pending by the native call.
 */
namespace SyriNex {

using System;
using System.Runtime.InteropServices;

public class SbVec3d : IDisposable {
  /// <summary>
  /// Native pointer, reset to zero by Dispose so that a repeated Dispose is a no-op.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Set only for wrappers that must free their native vector; cleared before deletion to prevent a
  /// double free.
  /// </summary>
  protected bool swigCMemOwn;

  internal SbVec3d(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SbVec3d obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The finalizer reuses Dispose, so an undisposed owning vector is still freed on collection.
  /// </summary>
  ~SbVec3d() {
    Dispose();
  }

  public virtual void Dispose() {
    // Same release sequence as the other wrappers: delete only when owned, then zero the handle
    // and suppress finalization.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          M3DPINVOKE.delete_SbVec3d(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public SbVec3d() : this(M3DPINVOKE.new_SbVec3d__SWIG_0(), true) {
  }

  public SbVec3d(SWIGTYPE_p_double v) : this(M3DPINVOKE.new_SbVec3d__SWIG_1(SWIGTYPE_p_double.getCPtr(v)), true) {
  }

  public SbVec3d(double x, double y, double z) : this(M3DPINVOKE.new_SbVec3d__SWIG_2(x, y, z), true) {
  }

  public SbVec3d(Vector3 v) : this(M3DPINVOKE.new_SbVec3d__SWIG_3(Vector3.getCPtr(v)), true) {
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public SbVec3d setValue(SWIGTYPE_p_double v) {
    // The result wraps whatever pointer the native setValue returns, with ownership false, so
    // disposing it never frees native memory.
    return new SbVec3d(M3DPINVOKE.SbVec3d_setValue__SWIG_0(swigCPtr, SWIGTYPE_p_double.getCPtr(v)), false);
  }

  public SbVec3d setValue(double x, double y, double z) {
    return new SbVec3d(M3DPINVOKE.SbVec3d_setValue__SWIG_1(swigCPtr, x, y, z), false);
  }

  public SbVec3d setValue(SbVec3d barycentric, SbVec3d v0, SbVec3d v1, SbVec3d v2) {
    // Null arguments reach native code as zero pointers through getCPtr. A pending exception is
    // thrown only after the result wrapper has been created.
    SbVec3d ret = new SbVec3d(M3DPINVOKE.SbVec3d_setValue__SWIG_2(swigCPtr, SbVec3d.getCPtr(barycentric), SbVec3d.getCPtr(v0), SbVec3d.getCPtr(v1), SbVec3d.getCPtr(v2)), false);
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SbVec3d setValue(Vector3 v) {
    SbVec3d ret = new SbVec3d(M3DPINVOKE.SbVec3d_setValue__SWIG_3(swigCPtr, Vector3.getCPtr(v)), false);
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SWIGTYPE_p_double getValue() {
    IntPtr cPtr = M3DPINVOKE.SbVec3d_getValue__SWIG_0(swigCPtr);
    // A zero pointer gives null; otherwise the pointer is wrapped without ownership.
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_double(cPtr, false);
  }

  public void getValue(SWIGTYPE_p_double x, SWIGTYPE_p_double y, SWIGTYPE_p_double z) {
    M3DPINVOKE.SbVec3d_getValue__SWIG_1(swigCPtr, SWIGTYPE_p_double.getCPtr(x), SWIGTYPE_p_double.getCPtr(y), SWIGTYPE_p_double.getCPtr(z));
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public SbVec3d cross(SbVec3d v) {
    // Unlike setValue's result, this one is owned, so disposing it or letting it be finalized
    // frees its native vector.
    SbVec3d ret = new SbVec3d(M3DPINVOKE.SbVec3d_cross(swigCPtr, SbVec3d.getCPtr(v)), true);
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double dot(SbVec3d v) {
    double ret = M3DPINVOKE.SbVec3d_dot(swigCPtr, SbVec3d.getCPtr(v));
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool equals(SbVec3d v, double tolerance) {
    bool ret = M3DPINVOKE.SbVec3d_equals(swigCPtr, SbVec3d.getCPtr(v), tolerance);
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SbVec3d getClosestAxis() {
    // Also owned by the returned wrapper.
    return new SbVec3d(M3DPINVOKE.SbVec3d_getClosestAxis(swigCPtr), true);
  }

  public double length() {
    return M3DPINVOKE.SbVec3d_length(swigCPtr);
  }

  public double sqrLength() {
    return M3DPINVOKE.SbVec3d_sqrLength(swigCPtr);
  }

  public void negate() {
    M3DPINVOKE.SbVec3d_negate(swigCPtr);
  }

  public double normalize() {
    return M3DPINVOKE.SbVec3d_normalize(swigCPtr);
  }

}

}
