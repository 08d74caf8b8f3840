namespace SyriNex {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Managed wrapper around a native RGBA colour, each channel 0..1.
/// </summary>
public class Color : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal Color(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Color obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Color() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          M3DPINVOKE.delete_Color(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// A new colour is opaque white, so callers that set only m_r, m_g and m_b get alpha 1.
  /// </summary>
  public Color() : this(M3DPINVOKE.new_Color__SWIG_0(), true) {
  }

  public Color(float r, float g, float b, float a) : this(M3DPINVOKE.new_Color__SWIG_1(r, g, b, a), true) {
  }

  /// <summary>
  /// The native colour itself, valid while this wrapper is alive.
  /// </summary>
  public unsafe M3D.Color* Address() {
    return (M3D.Color*)M3DPINVOKE.Color_Address(swigCPtr);
  }

  public string Tostring() {
    return M3DPINVOKE.Color_Tostring(swigCPtr);
  }

  public float m_r {
    set {
      M3DPINVOKE.Color_m_r_set(swigCPtr, value);
    } 
    get {
      return M3DPINVOKE.Color_m_r_get(swigCPtr);
    } 
  }

  public float m_g {
    set {
      M3DPINVOKE.Color_m_g_set(swigCPtr, value);
    } 
    get {
      return M3DPINVOKE.Color_m_g_get(swigCPtr);
    } 
  }

  public float m_b {
    set {
      M3DPINVOKE.Color_m_b_set(swigCPtr, value);
    } 
    get {
      return M3DPINVOKE.Color_m_b_get(swigCPtr);
    } 
  }

  public float m_a {
    set {
      M3DPINVOKE.Color_m_a_set(swigCPtr, value);
    } 
    get {
      return M3DPINVOKE.Color_m_a_get(swigCPtr);
    } 
  }

}

}
