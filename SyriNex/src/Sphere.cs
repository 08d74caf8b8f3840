/*
 * Wraps a native sphere. Constructors and Define overloads set it from a center and radius, a
 * vertex handle with a count, a BoundingBox, a frustum or another sphere. Merge overloads combine
 * it with further inputs, and the IsInside family tests points, boxes and spheres against it.
 * IsInside and IsInsideFast return an owned Intersection wrapper, while IsInside2 and
 * IsInsideFast2 return a plain int from native code. Most overloads that take wrapper arguments
 * throw any exception the native call left pending.
 */
namespace SyriNex {

using System;
using System.Runtime.InteropServices;

public class Sphere : IDisposable {
  /// <summary>
  /// Native pointer; Dispose resets it to zero, so later calls pass a zero handle.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True only when Dispose must call delete_Sphere. It is cleared first so the delete happens at
  /// most once.
  /// </summary>
  protected bool swigCMemOwn;

  internal Sphere(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null Sphere is passed to native code as a zero pointer.
  /// </summary>
  internal static HandleRef getCPtr(Sphere obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The finalizer goes through Dispose, so an owning wrapper still frees its native sphere when
  /// collected.
  /// </summary>
  ~Sphere() {
    Dispose();
  }

  public virtual void Dispose() {
    // Under the instance lock, the sphere is deleted only if owned. The handle is zeroed in every
    // case where it was set, and finalization is then suppressed.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          M3DPINVOKE.delete_Sphere(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public Sphere() : this(M3DPINVOKE.new_Sphere__SWIG_0(), true) {
  }

  /// <summary>
  /// Copies from sphere's handle into a new owned native sphere; a null argument passes a zero
  /// pointer.
  /// </summary>
  public Sphere(Sphere sphere) : this(M3DPINVOKE.new_Sphere__SWIG_1(Sphere.getCPtr(sphere)), true) {
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public Sphere(Vector3 center, float radius) : this(M3DPINVOKE.new_Sphere__SWIG_2(Vector3.getCPtr(center), radius), true) {
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// vertices travels as a single Vector3 handle alongside count. Unlike the other wrapper-taking
  /// constructors, this one does not check for a pending native exception afterwards.
  /// </summary>
  public Sphere(Vector3 vertices, uint count) : this(M3DPINVOKE.new_Sphere__SWIG_3(Vector3.getCPtr(vertices), count), true) {
  }

  public Sphere(BoundingBox box) : this(M3DPINVOKE.new_Sphere__SWIG_4(BoundingBox.getCPtr(box)), true) {
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The frustum is passed through its opaque pointer wrapper's handle.
  /// </summary>
  public Sphere(SWIGTYPE_p_M3D__Frustum frustum) : this(M3DPINVOKE.new_Sphere__SWIG_5(SWIGTYPE_p_M3D__Frustum.getCPtr(frustum)), true) {
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Define(Sphere sphere) {
    M3DPINVOKE.Sphere_Define__SWIG_0(swigCPtr, Sphere.getCPtr(sphere));
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Define(Vector3 center, float radius) {
    M3DPINVOKE.Sphere_Define__SWIG_1(swigCPtr, Vector3.getCPtr(center), radius);
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Define(Vector3 vertices, uint count) {
    M3DPINVOKE.Sphere_Define__SWIG_2(swigCPtr, Vector3.getCPtr(vertices), count);
  }

  public void Define(BoundingBox box) {
    M3DPINVOKE.Sphere_Define__SWIG_3(swigCPtr, BoundingBox.getCPtr(box));
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Define(SWIGTYPE_p_M3D__Frustum frustum) {
    M3DPINVOKE.Sphere_Define__SWIG_4(swigCPtr, SWIGTYPE_p_M3D__Frustum.getCPtr(frustum));
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Merge(Vector3 point) {
    // Each Merge acts on this sphere's native object through swigCPtr; the argument is passed only
    // as a handle.
    M3DPINVOKE.Sphere_Merge__SWIG_0(swigCPtr, Vector3.getCPtr(point));
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Merge(Vector3 vertices, uint count) {
    M3DPINVOKE.Sphere_Merge__SWIG_1(swigCPtr, Vector3.getCPtr(vertices), count);
  }

  public void Merge(BoundingBox box) {
    M3DPINVOKE.Sphere_Merge__SWIG_2(swigCPtr, BoundingBox.getCPtr(box));
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Merge(SWIGTYPE_p_M3D__Frustum frustum) {
    M3DPINVOKE.Sphere_Merge__SWIG_3(swigCPtr, SWIGTYPE_p_M3D__Frustum.getCPtr(frustum));
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Merge(SWIGTYPE_p_M3D__Polyhedron poly) {
    M3DPINVOKE.Sphere_Merge__SWIG_4(swigCPtr, SWIGTYPE_p_M3D__Polyhedron.getCPtr(poly));
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Merge(Sphere sphere) {
    M3DPINVOKE.Sphere_Merge__SWIG_5(swigCPtr, Sphere.getCPtr(sphere));
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Clear() {
    M3DPINVOKE.Sphere_Clear(swigCPtr);
  }

  public SWIGTYPE_p_Intersection IsInside(Vector3 point) {
    // The Intersection result is wrapped with ownership true, so disposing it frees the native
    // value the call returned.
    SWIGTYPE_p_Intersection ret = new SWIGTYPE_p_Intersection(M3DPINVOKE.Sphere_IsInside__SWIG_0(swigCPtr, Vector3.getCPtr(point)), true);
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SWIGTYPE_p_Intersection IsInside(Sphere sphere) {
    SWIGTYPE_p_Intersection ret = new SWIGTYPE_p_Intersection(M3DPINVOKE.Sphere_IsInside__SWIG_1(swigCPtr, Sphere.getCPtr(sphere)), true);
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SWIGTYPE_p_Intersection IsInsideFast(Sphere sphere) {
    SWIGTYPE_p_Intersection ret = new SWIGTYPE_p_Intersection(M3DPINVOKE.Sphere_IsInsideFast__SWIG_0(swigCPtr, Sphere.getCPtr(sphere)), true);
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SWIGTYPE_p_Intersection IsInside(BoundingBox box) {
    SWIGTYPE_p_Intersection ret = new SWIGTYPE_p_Intersection(M3DPINVOKE.Sphere_IsInside__SWIG_2(swigCPtr, BoundingBox.getCPtr(box)), true);
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SWIGTYPE_p_Intersection IsInsideFast(BoundingBox box) {
    SWIGTYPE_p_Intersection ret = new SWIGTYPE_p_Intersection(M3DPINVOKE.Sphere_IsInsideFast__SWIG_1(swigCPtr, BoundingBox.getCPtr(box)), true);
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int IsInside2(BoundingBox box) {
    // This int variant of the test needs no wrapper and nothing to dispose. The pending-exception
    // check still runs before the value is returned.
    int ret = M3DPINVOKE.Sphere_IsInside2__SWIG_0(swigCPtr, BoundingBox.getCPtr(box));
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int IsInside2(Vector3 point) {
    int ret = M3DPINVOKE.Sphere_IsInside2__SWIG_1(swigCPtr, Vector3.getCPtr(point));
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int IsInside2(Sphere sphere) {
    int ret = M3DPINVOKE.Sphere_IsInside2__SWIG_2(swigCPtr, Sphere.getCPtr(sphere));
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int IsInsideFast2(BoundingBox box) {
    int ret = M3DPINVOKE.Sphere_IsInsideFast2__SWIG_0(swigCPtr, BoundingBox.getCPtr(box));
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int IsInsideFast2(Sphere sphere) {
    int ret = M3DPINVOKE.Sphere_IsInsideFast2__SWIG_1(swigCPtr, Sphere.getCPtr(sphere));
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public float Distance(Vector3 point) {
    // The float comes straight from native code, after the pending-exception check.
    float ret = M3DPINVOKE.Sphere_Distance(swigCPtr, Vector3.getCPtr(point));
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public float GetRadius() {
    return M3DPINVOKE.Sphere_GetRadius(swigCPtr);
  }

  public void SetRadius(float val) {
    M3DPINVOKE.Sphere_SetRadius(swigCPtr, val);
  }

  public Vector3 GetCenter() {
    // The returned Vector3 owns its native object and frees it on Dispose. Changes go back to the
    // sphere through SetCenter, which passes a Vector3 handle.
    return new Vector3(M3DPINVOKE.Sphere_GetCenter(swigCPtr), true);
  }

  public void SetCenter(Vector3 val) {
    M3DPINVOKE.Sphere_SetCenter(swigCPtr, Vector3.getCPtr(val));
if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
