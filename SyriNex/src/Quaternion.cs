namespace SyriNex {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Managed wrapper around a native rotation quaternion (w, x, y, z).
/// </summary>
public class Quaternion : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal Quaternion(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Quaternion obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Quaternion() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          M3DPINVOKE.delete_Quaternion(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// A new quaternion is the identity rotation.
  /// </summary>
  public Quaternion() : this(M3DPINVOKE.new_Quaternion__SWIG_0(), true) {
  }

  public Quaternion(float w, float x, float y, float z) : this(M3DPINVOKE.new_Quaternion__SWIG_1(w, x, y, z), true) {
  }

  /// <summary>
  /// The rotation of angle degrees about axis; the axis need not be of unit length.
  /// </summary>
  public Quaternion(float angle, Vector3 axis) : this(M3DPINVOKE.new_Quaternion__SWIG_2(angle, Vector3.getCPtr(axis)), true) {
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The 3x3 rotation matrix of this quaternion, as a new owned matrix.
  /// </summary>
  public Matrix3 RotationMatrix() {
    return new Matrix3(M3DPINVOKE.Quaternion_RotationMatrix(swigCPtr), true);
  }

  /// <summary>
  /// Sets this quaternion to the rotation of an orthonormal matrix.
  /// </summary>
  public void FromRotationMatrix(Matrix3 matrix) {
    M3DPINVOKE.Quaternion_FromRotationMatrix(swigCPtr, Matrix3.getCPtr(matrix));
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The native quaternion itself, valid while this wrapper is alive.
  /// </summary>
  public unsafe M3D.Quaternion* Address() {
    return (M3D.Quaternion*)M3DPINVOKE.Quaternion_Address(swigCPtr);
  }

  public float m_w {
    set {
      M3DPINVOKE.Quaternion_m_w_set(swigCPtr, value);
    } 
    get {
      return M3DPINVOKE.Quaternion_m_w_get(swigCPtr);
    } 
  }

  public float m_x {
    set {
      M3DPINVOKE.Quaternion_m_x_set(swigCPtr, value);
    } 
    get {
      return M3DPINVOKE.Quaternion_m_x_get(swigCPtr);
    } 
  }

  public float m_y {
    set {
      M3DPINVOKE.Quaternion_m_y_set(swigCPtr, value);
    } 
    get {
      return M3DPINVOKE.Quaternion_m_y_get(swigCPtr);
    } 
  }

  public float m_z {
    set {
      M3DPINVOKE.Quaternion_m_z_set(swigCPtr, value);
    } 
    get {
      return M3DPINVOKE.Quaternion_m_z_get(swigCPtr);
    } 
  }

}

}
