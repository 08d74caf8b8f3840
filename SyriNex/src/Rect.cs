/*
 * Wraps a native rectangle behind the handle in swigCPtr and forwards each operation to a native
 * call in M3DPINVOKE. Public constructors allocate a native rectangle that this wrapper owns. The
 * static properties and the m_min/m_max getters wrap native pointers without owning them. Calls
 * that pass other wrappers turn them into handles with getCPtr, then retrieve and throw any
 * exception the native layer left pending, so the caller sees it right after the call.
 */
namespace SyriNex {

using System;
using System.Runtime.InteropServices;

public class Rect : IDisposable {
  /// <summary>
  /// Native pointer. It is reset to zero once Dispose has run, which makes any later Dispose skip
  /// the delete.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True only when this wrapper must free the native rectangle. It is cleared before delete_Rect
  /// is called, so the object is freed at most once.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Shared by every public constructor and by the static getters. With cMemoryOwn false the
  /// wrapper is only a view, and its Dispose forgets the pointer without freeing it.
  /// </summary>
  internal Rect(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Rect obj) {
    // A null Rect becomes a zero pointer, so native code receives null instead of the wrapper
    // failing here.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The finalizer takes the same Dispose path, so an owning wrapper that was never disposed still
  /// frees its native rectangle when collected.
  /// </summary>
  ~Rect() {
    Dispose();
  }

  public virtual void Dispose() {
    // Locking the instance serialises concurrent Dispose calls on the same object, so the owner
    // flag and handle are checked and cleared together.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          M3DPINVOKE.delete_Rect(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // This runs even when the handle was already zero, so after any Dispose the finalizer is not
      // run again.
      GC.SuppressFinalize(this);
    }
  }

  public Rect() : this(M3DPINVOKE.new_Rect__SWIG_0(), true) {
  }

  public Rect(Vector2 min, Vector2 max) : this(M3DPINVOKE.new_Rect__SWIG_1(Vector2.getCPtr(min), Vector2.getCPtr(max)), true) {
// The native call can leave an exception pending. It is retrieved and thrown here, after the
// wrapper itself has been constructed.
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public Rect(float left, float top, float right, float bottom) : this(M3DPINVOKE.new_Rect__SWIG_2(left, top, right, bottom), true) {
  }

  public Rect(Vector4 vector) : this(M3DPINVOKE.new_Rect__SWIG_3(Vector4.getCPtr(vector)), true) {
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public Rect(SWIGTYPE_p_float data) : this(M3DPINVOKE.new_Rect__SWIG_4(SWIGTYPE_p_float.getCPtr(data)), true) {
  }

  /// <summary>
  /// Builds a new owned native rectangle from rect's handle; a null rect passes a zero pointer.
  /// </summary>
  public Rect(Rect rect) : this(M3DPINVOKE.new_Rect__SWIG_5(Rect.getCPtr(rect)), true) {
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Define(Rect rect) {
    M3DPINVOKE.Rect_Define__SWIG_0(swigCPtr, Rect.getCPtr(rect));
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Define(Vector2 min, Vector2 max) {
    M3DPINVOKE.Rect_Define__SWIG_1(swigCPtr, Vector2.getCPtr(min), Vector2.getCPtr(max));
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Define(Vector2 point) {
    M3DPINVOKE.Rect_Define__SWIG_2(swigCPtr, Vector2.getCPtr(point));
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Merge(Vector2 point) {
    M3DPINVOKE.Rect_Merge__SWIG_0(swigCPtr, Vector2.getCPtr(point));
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Merge(Rect rect) {
    M3DPINVOKE.Rect_Merge__SWIG_1(swigCPtr, Rect.getCPtr(rect));
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Clear() {
    M3DPINVOKE.Rect_Clear(swigCPtr);
  }

  public void Clip(Rect rect) {
    M3DPINVOKE.Rect_Clip(swigCPtr, Rect.getCPtr(rect));
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public Vector2 Center() {
    // The returned Vector2 owns its native object, so disposing it, or letting it be finalized,
    // frees that object.
    return new Vector2(M3DPINVOKE.Rect_Center(swigCPtr), true);
  }

  public Vector2 Size() {
    return new Vector2(M3DPINVOKE.Rect_Size(swigCPtr), true);
  }

  public Vector2 HalSize() {
    return new Vector2(M3DPINVOKE.Rect_HalSize(swigCPtr), true);
  }

  public bool Equals(Rect rhs) {
    bool ret = M3DPINVOKE.Rect_Equals(swigCPtr, Rect.getCPtr(rhs));
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SWIGTYPE_p_Intersection IsInside(Vector2 point) {
    SWIGTYPE_p_Intersection ret = new SWIGTYPE_p_Intersection(M3DPINVOKE.Rect_IsInside(swigCPtr, Vector2.getCPtr(point)), true);
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SWIGTYPE_p_void Data() {
    IntPtr cPtr = M3DPINVOKE.Rect_Data(swigCPtr);
    // A zero pointer yields null. Otherwise the wrapper is created with ownership false, so its
    // Dispose never frees the memory.
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_void(cPtr, false);
  }

  public Vector4 ToVector4() {
    return new Vector4(M3DPINVOKE.Rect_ToVector4(swigCPtr), true);
  }

  public string Tostring() {
    return M3DPINVOKE.Rect_Tostring(swigCPtr);
  }

  public Vector2 m_min {
    set {
      // Only value's handle is passed; the Vector2 wrapper keeps its own ownership state.
      M3DPINVOKE.Rect_m_min_set(swigCPtr, Vector2.getCPtr(value));
    } 
    get {
      IntPtr cPtr = M3DPINVOKE.Rect_m_min_get(swigCPtr);
      // The wrapper is made with ownership false, so disposing the returned Vector2 does not free
      // the pointer this getter read.
      return (cPtr == IntPtr.Zero) ? null : new Vector2(cPtr, false);
    } 
  }

  public Vector2 m_max {
    set {
      M3DPINVOKE.Rect_m_max_set(swigCPtr, Vector2.getCPtr(value));
    } 
    get {
      IntPtr cPtr = M3DPINVOKE.Rect_m_max_get(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new Vector2(cPtr, false);
    } 
  }

  public bool m_defined {
    set {
      M3DPINVOKE.Rect_m_defined_set(swigCPtr, value);
    } 
    get {
      bool ret = M3DPINVOKE.Rect_m_defined_get(swigCPtr);
      return ret;
    } 
  }

  public static Rect FULL {
    get {
      IntPtr cPtr = M3DPINVOKE.Rect_FULL_get();
      // Each read builds a new non-owning wrapper around the pointer the native getter returns;
      // disposing it frees nothing.
      return (cPtr == IntPtr.Zero) ? null : new Rect(cPtr, false);
    } 
  }

  public static Rect POSITIVE {
    get {
      IntPtr cPtr = M3DPINVOKE.Rect_POSITIVE_get();
      return (cPtr == IntPtr.Zero) ? null : new Rect(cPtr, false);
    } 
  }

  public static Rect ZERO {
    get {
      IntPtr cPtr = M3DPINVOKE.Rect_ZERO_get();
      return (cPtr == IntPtr.Zero) ? null : new Rect(cPtr, false);
    } 
  }

}

}
