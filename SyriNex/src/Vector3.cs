namespace SyriNex {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Managed wrapper around a native three-component float vector. Owning instances delete the native
/// object once, on Dispose or finalization; views such as BoundingBox.m_min never do.
/// </summary>
public class Vector3 : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal Vector3(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Vector3 obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Vector3() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          M3DPINVOKE.delete_Vector3(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// A new vector is the zero vector.
  /// </summary>
  public Vector3() : this(M3DPINVOKE.new_Vector3__SWIG_0(), true) {
  }

  public Vector3(float x, float y, float z) : this(M3DPINVOKE.new_Vector3__SWIG_1(x, y, z), true) {
  }

  public float Length() {
    return M3DPINVOKE.Vector3_Length(swigCPtr);
  }

  /// <summary>
  /// Scales this vector to unit length in place. A zero vector stays zero.
  /// </summary>
  public void Normalize() {
    M3DPINVOKE.Vector3_Normalize(swigCPtr);
  }

  /// <summary>
  /// The cross product this × rhs, as a new owned vector.
  /// </summary>
  public Vector3 CrossProduct(Vector3 rhs) {
    Vector3 ret = new Vector3(M3DPINVOKE.Vector3_CrossProduct(swigCPtr, Vector3.getCPtr(rhs)), true);
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The difference this − rhs, as a new owned vector; this vector stays unchanged.
  /// </summary>
  public Vector3 Sub(Vector3 rhs) {
    Vector3 ret = new Vector3(M3DPINVOKE.Vector3_Sub(swigCPtr, Vector3.getCPtr(rhs)), true);
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Exact comparison of the three components.
  /// </summary>
  public bool Equals(Vector3 rhs) {
    bool ret = M3DPINVOKE.Vector3_Equals(swigCPtr, Vector3.getCPtr(rhs));
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public float m_x {
    set {
      M3DPINVOKE.Vector3_m_x_set(swigCPtr, value);
    } 
    get {
      return M3DPINVOKE.Vector3_m_x_get(swigCPtr);
    } 
  }

  public float m_y {
    set {
      M3DPINVOKE.Vector3_m_y_set(swigCPtr, value);
    } 
    get {
      return M3DPINVOKE.Vector3_m_y_get(swigCPtr);
    } 
  }

  public float m_z {
    set {
      M3DPINVOKE.Vector3_m_z_set(swigCPtr, value);
    } 
    get {
      return M3DPINVOKE.Vector3_m_z_get(swigCPtr);
    } 
  }

}

}
