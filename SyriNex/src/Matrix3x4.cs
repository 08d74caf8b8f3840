namespace SyriNex {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Managed wrapper around a native 3x4 affine transform: a 3x3 rotation and scale part and a
/// translation column.
/// </summary>
public class Matrix3x4 : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal Matrix3x4(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Matrix3x4 obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Matrix3x4() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          M3DPINVOKE.delete_Matrix3x4(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// A new matrix is the identity.
  /// </summary>
  public Matrix3x4() : this(M3DPINVOKE.new_Matrix3x4__SWIG_0(), true) {
  }

  /// <summary>
  /// The transform that scales, then rotates, then translates.
  /// </summary>
  public Matrix3x4(Vector3 translation, Quaternion rotation, Vector3 scale) : this(M3DPINVOKE.new_Matrix3x4__SWIG_1(Vector3.getCPtr(translation), Quaternion.getCPtr(rotation), Vector3.getCPtr(scale)), true) {
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Copies the native matrix found at memoryAddress into this one. memoryAddress goes to native
  /// code without any managed validation.
  /// </summary>
  public void FillByAddress(ulong memoryAddress) {
    M3DPINVOKE.Matrix3x4_FillByAddress(swigCPtr, memoryAddress);
  }

  /// <summary>
  /// The native matrix itself, valid while this wrapper is alive.
  /// </summary>
  public unsafe M3D.Matrix3x4* Address() {
    return (M3D.Matrix3x4*)M3DPINVOKE.Matrix3x4_Address(swigCPtr);
  }

  /// <summary>
  /// The product this × rhs (rhs applied first), as a new owned matrix.
  /// </summary>
  public Matrix3x4 Multiply(Matrix3x4 rhs) {
    Matrix3x4 ret = new Matrix3x4(M3DPINVOKE.Matrix3x4_Multiply(swigCPtr, Matrix3x4.getCPtr(rhs)), true);
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetTranslation(Vector3 translation) {
    M3DPINVOKE.Matrix3x4_SetTranslation(swigCPtr, Vector3.getCPtr(translation));
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Replaces the 3x3 part with rotation; the translation stays.
  /// </summary>
  public void SetRotation(Matrix3 rotation) {
    M3DPINVOKE.Matrix3x4_SetRotation(swigCPtr, Matrix3.getCPtr(rotation));
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Writes scale on the diagonal of the 3x3 part; the translation stays.
  /// </summary>
  public void SetScale(Vector3 scale) {
    M3DPINVOKE.Matrix3x4_SetScale(swigCPtr, Vector3.getCPtr(scale));
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public Vector3 Translation() {
    return new Vector3(M3DPINVOKE.Matrix3x4_Translation(swigCPtr), true);
  }

  /// <summary>
  /// The rotation part with the scale divided out.
  /// </summary>
  public Quaternion Rotation() {
    return new Quaternion(M3DPINVOKE.Matrix3x4_Rotation(swigCPtr), true);
  }

  public Vector3 Scale() {
    return new Vector3(M3DPINVOKE.Matrix3x4_Scale(swigCPtr), true);
  }

  public Matrix4 ToMatrix4() {
    return new Matrix4(M3DPINVOKE.Matrix3x4_ToMatrix4(swigCPtr), true);
  }

}

}
