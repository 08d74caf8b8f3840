/*
 * Wraps a native two-component vector. The public constructors create a new native object marked
 * as owned. The m_x and m_y properties read and write its fields through native calls on every
 * access and keep no managed copy.
 */
namespace SyriNex {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Managed wrapper around a native two-component float vector, disposed like the other wrappers.
/// </summary>
public class Vector2 : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal Vector2(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, which the native side receives as a null pointer.
  /// </summary>
  internal static HandleRef getCPtr(Vector2 obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Vector2() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          M3DPINVOKE.delete_Vector2(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // This runs even when the handle is already zero, so an explicit Dispose keeps the finalizer
      // from running Dispose a second time.
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// A new vector is the zero vector.
  /// </summary>
  public Vector2() : this(M3DPINVOKE.new_Vector2__SWIG_0(), true) {
  }

  public Vector2(float x, float y) : this(M3DPINVOKE.new_Vector2__SWIG_1(x, y), true) {
  }

  public float m_x {
    set {
      M3DPINVOKE.Vector2_m_x_set(swigCPtr, value);
    } 
    get {
      return M3DPINVOKE.Vector2_m_x_get(swigCPtr);
    } 
  }

  public float m_y {
    set {
      M3DPINVOKE.Vector2_m_y_set(swigCPtr, value);
    } 
    get {
      return M3DPINVOKE.Vector2_m_y_get(swigCPtr);
    } 
  }

}

}
