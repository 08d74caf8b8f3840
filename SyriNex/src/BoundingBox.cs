/*
 * Wraps a native bounding-box object that lives behind a pointer, and forwards every call through
 * the M3DPINVOKE entry points using the stored handle and the handles of any wrapper arguments.
 * Calls that can raise a native error check M3DPINVOKE.SWIGPendingException afterwards and rethrow
 * it as a managed exception. The ownership flag decides whether Dispose deletes the native object
 * or only forgets it. Results come back as new wrappers that either own their native memory
 * (constructed with true) or borrow it (false). Static properties read and write values shared by
 * the whole type rather than by one instance.
 */
namespace SyriNex {

using System;
using System.Runtime.InteropServices;

public class BoundingBox : IDisposable {
  /// <summary>
  /// HandleRef ties the native pointer to this wrapper, so the garbage collector cannot finalize
  /// the wrapper while a native call that uses the pointer is still running. Dispose sets it to a
  /// zero handle.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True only when this wrapper must delete the native object. Wrappers returned by MAX_BOX and
  /// NO_BOX are built with false and never free what they point at.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Adopts an existing native pointer without allocating anything. Every public constructor chains
  /// here with ownership set to true.
  /// </summary>
  internal BoundingBox(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle. Passing null to any method therefore hands the native
  /// side a null pointer instead of throwing in managed code.
  /// </summary>
  internal static HandleRef getCPtr(BoundingBox obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only if Dispose was never called, because Dispose suppresses finalization.
  /// </summary>
  ~BoundingBox() {
    Dispose();
  }

  /// <summary>
  /// Can be called more than once. The first call zeroes the handle, so later calls skip the
  /// delete. For a non-owning wrapper it only drops the handle. After disposal, every method passes
  /// a zero handle to native code.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // The flag is cleared before the delete call, so the native object is not deleted a
          // second time through this wrapper.
          swigCMemOwn = false;
          M3DPINVOKE.delete_BoundingBox(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Called whether or not a handle was present, so the finalizer is switched off after any
      // explicit Dispose.
      GC.SuppressFinalize(this);
    }
  }

  public BoundingBox() : this(M3DPINVOKE.new_BoundingBox__SWIG_0(), true) {
  }

  /// <summary>
  /// Builds a separate native object from box's handle, owned by this wrapper. Disposing either
  /// wrapper afterwards does not delete the other's native object.
  /// </summary>
  public BoundingBox(BoundingBox box) : this(M3DPINVOKE.new_BoundingBox__SWIG_1(BoundingBox.getCPtr(box)), true) {
    // The native constructor records errors instead of throwing them across the boundary. This
    // check turns a recorded error into a managed exception once the chained constructor has
    // returned.
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public BoundingBox(SWIGTYPE_p_Rect rect) : this(M3DPINVOKE.new_BoundingBox__SWIG_2(SWIGTYPE_p_Rect.getCPtr(rect)), true) {
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public BoundingBox(Vector3 min, Vector3 max) : this(M3DPINVOKE.new_BoundingBox__SWIG_3(Vector3.getCPtr(min), Vector3.getCPtr(max)), true) {
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Unlike the Vector3, sphere and other overloads, this constructor does not check for a pending
  /// native exception.
  /// </summary>
  public BoundingBox(float min, float max) : this(M3DPINVOKE.new_BoundingBox__SWIG_4(min, max), true) {
  }

  /// <summary>
  /// Passes the handle of a single Vector3 together with count. As with the float overload, no
  /// pending exception is checked.
  /// </summary>
  public BoundingBox(Vector3 vertices, uint count) : this(M3DPINVOKE.new_BoundingBox__SWIG_5(Vector3.getCPtr(vertices), count), true) {
  }

  public BoundingBox(SWIGTYPE_p_M3D__Frustum frustum) : this(M3DPINVOKE.new_BoundingBox__SWIG_6(SWIGTYPE_p_M3D__Frustum.getCPtr(frustum)), true) {
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public BoundingBox(SWIGTYPE_p_M3D__Polyhedron poly) : this(M3DPINVOKE.new_BoundingBox__SWIG_7(SWIGTYPE_p_M3D__Polyhedron.getCPtr(poly)), true) {
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public BoundingBox(Sphere sphere) : this(M3DPINVOKE.new_BoundingBox__SWIG_8(Sphere.getCPtr(sphere)), true) {
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The Define and Merge overloads change this box's native object in place and create no new
  /// wrapper. The overloads that take only floats, or a vertex handle and a count, skip the
  /// pending-exception check.
  /// </summary>
  public void Define(BoundingBox box) {
    M3DPINVOKE.BoundingBox_Define__SWIG_0(swigCPtr, BoundingBox.getCPtr(box));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Define(SWIGTYPE_p_Rect rect) {
    M3DPINVOKE.BoundingBox_Define__SWIG_1(swigCPtr, SWIGTYPE_p_Rect.getCPtr(rect));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Define(Vector3 min, Vector3 max) {
    M3DPINVOKE.BoundingBox_Define__SWIG_2(swigCPtr, Vector3.getCPtr(min), Vector3.getCPtr(max));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Define(float min, float max) {
    M3DPINVOKE.BoundingBox_Define__SWIG_3(swigCPtr, min, max);
  }

  public void Define(Vector3 point) {
    M3DPINVOKE.BoundingBox_Define__SWIG_4(swigCPtr, Vector3.getCPtr(point));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Merge(Vector3 point) {
    M3DPINVOKE.BoundingBox_Merge__SWIG_0(swigCPtr, Vector3.getCPtr(point));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Merge(BoundingBox box) {
    M3DPINVOKE.BoundingBox_Merge__SWIG_1(swigCPtr, BoundingBox.getCPtr(box));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Define(Vector3 vertices, uint count) {
    M3DPINVOKE.BoundingBox_Define__SWIG_5(swigCPtr, Vector3.getCPtr(vertices), count);
  }

  public void Define(SWIGTYPE_p_M3D__Frustum frustum) {
    M3DPINVOKE.BoundingBox_Define__SWIG_6(swigCPtr, SWIGTYPE_p_M3D__Frustum.getCPtr(frustum));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Define(SWIGTYPE_p_M3D__Polyhedron poly) {
    M3DPINVOKE.BoundingBox_Define__SWIG_7(swigCPtr, SWIGTYPE_p_M3D__Polyhedron.getCPtr(poly));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Define(Sphere sphere) {
    M3DPINVOKE.BoundingBox_Define__SWIG_8(swigCPtr, Sphere.getCPtr(sphere));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Merge(Vector3 vertices, uint count) {
    M3DPINVOKE.BoundingBox_Merge__SWIG_2(swigCPtr, Vector3.getCPtr(vertices), count);
  }

  public void Merge(SWIGTYPE_p_M3D__Frustum frustum) {
    M3DPINVOKE.BoundingBox_Merge__SWIG_3(swigCPtr, SWIGTYPE_p_M3D__Frustum.getCPtr(frustum));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Merge(Sphere sphere) {
    M3DPINVOKE.BoundingBox_Merge__SWIG_4(swigCPtr, Sphere.getCPtr(sphere));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Sends this box and box to native code, which updates this box in place.
  /// </summary>
  public void Clip(BoundingBox box) {
    M3DPINVOKE.BoundingBox_Clip(swigCPtr, BoundingBox.getCPtr(box));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Transform changes this box in place. Transformed, further down, returns a new owning wrapper
  /// instead.
  /// </summary>
  public void Transform(Matrix3 transform) {
    M3DPINVOKE.BoundingBox_Transform__SWIG_0(swigCPtr, Matrix3.getCPtr(transform));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Transform(Matrix3x4 transform) {
    M3DPINVOKE.BoundingBox_Transform__SWIG_1(swigCPtr, Matrix3x4.getCPtr(transform));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Forwards straight to native code and checks for no error.
  /// </summary>
  public void Clear() {
    M3DPINVOKE.BoundingBox_Clear(swigCPtr);
  }

  /// <summary>
  /// The result is built with ownership true, so the Vector3 frees its own native memory when
  /// disposed, and disposing it leaves this box untouched. Size and HalfSize follow the same rule.
  /// </summary>
  public Vector3 Center() {
    return new Vector3(M3DPINVOKE.BoundingBox_Center(swigCPtr), true);
  }

  public Vector3 Size() {
    return new Vector3(M3DPINVOKE.BoundingBox_Size(swigCPtr), true);
  }

  public Vector3 HalfSize() {
    return new Vector3(M3DPINVOKE.BoundingBox_HalfSize(swigCPtr), true);
  }

  /// <summary>
  /// Scalar getters return the native float directly; none of them checks for a pending exception.
  /// </summary>
  public float Length() {
    return M3DPINVOKE.BoundingBox_Length(swigCPtr);
  }

  public float GetXLength() {
    return M3DPINVOKE.BoundingBox_GetXLength(swigCPtr);
  }

  public float GetYLength() {
    return M3DPINVOKE.BoundingBox_GetYLength(swigCPtr);
  }

  public float GetZLength() {
    return M3DPINVOKE.BoundingBox_GetZLength(swigCPtr);
  }

  /// <summary>
  /// Returns a new wrapper that owns its native object, so the caller is responsible for disposing
  /// it.
  /// </summary>
  public BoundingBox Transformed(Matrix3 transform) {
    BoundingBox ret = new BoundingBox(M3DPINVOKE.BoundingBox_Transformed__SWIG_0(swigCPtr, Matrix3.getCPtr(transform)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public BoundingBox Transformed(Matrix3x4 transform) {
    BoundingBox ret = new BoundingBox(M3DPINVOKE.BoundingBox_Transformed__SWIG_1(swigCPtr, Matrix3x4.getCPtr(transform)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Overloaded on the argument type: a Matrix4 gives back an owned SWIGTYPE_p_Rect wrapper, while
  /// the Plane overload below gives back an owned BoundingBox.
  /// </summary>
  public SWIGTYPE_p_Rect Projected(Matrix4 projection) {
    SWIGTYPE_p_Rect ret = new SWIGTYPE_p_Rect(M3DPINVOKE.BoundingBox_Projected__SWIG_0(swigCPtr, Matrix4.getCPtr(projection)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public BoundingBox Projected(Plane plane) {
    BoundingBox ret = new BoundingBox(M3DPINVOKE.BoundingBox_Projected__SWIG_1(swigCPtr, Plane.getCPtr(plane)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Each IsInside and IsInsideFast overload wraps the native result in a new owning
  /// SWIGTYPE_p_Intersection. The int-returning IsInside2 and IsInsideFast2 overloads further down
  /// hand back the raw native int instead.
  /// </summary>
  public SWIGTYPE_p_Intersection IsInside(Vector3 point) {
    SWIGTYPE_p_Intersection ret = new SWIGTYPE_p_Intersection(M3DPINVOKE.BoundingBox_IsInside__SWIG_0(swigCPtr, Vector3.getCPtr(point)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SWIGTYPE_p_Intersection IsInside(Vector3 start, Vector3 end) {
    SWIGTYPE_p_Intersection ret = new SWIGTYPE_p_Intersection(M3DPINVOKE.BoundingBox_IsInside__SWIG_1(swigCPtr, Vector3.getCPtr(start), Vector3.getCPtr(end)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SWIGTYPE_p_Intersection IsInside(BoundingBox box) {
    SWIGTYPE_p_Intersection ret = new SWIGTYPE_p_Intersection(M3DPINVOKE.BoundingBox_IsInside__SWIG_2(swigCPtr, BoundingBox.getCPtr(box)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SWIGTYPE_p_Intersection IsInsideFast(BoundingBox box) {
    SWIGTYPE_p_Intersection ret = new SWIGTYPE_p_Intersection(M3DPINVOKE.BoundingBox_IsInsideFast__SWIG_0(swigCPtr, BoundingBox.getCPtr(box)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SWIGTYPE_p_Intersection IsInside(Sphere sphere) {
    SWIGTYPE_p_Intersection ret = new SWIGTYPE_p_Intersection(M3DPINVOKE.BoundingBox_IsInside__SWIG_3(swigCPtr, Sphere.getCPtr(sphere)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SWIGTYPE_p_Intersection IsInsideFast(Sphere sphere) {
    SWIGTYPE_p_Intersection ret = new SWIGTYPE_p_Intersection(M3DPINVOKE.BoundingBox_IsInsideFast__SWIG_1(swigCPtr, Sphere.getCPtr(sphere)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Passes the caller's float vector handle to native code, which is expected to fill it. The bool
  /// comes straight from native code.
  /// </summary>
  public bool GetTriangleArray(SWIGTYPE_p_vectorT_float_t outPoints) {
    bool ret = M3DPINVOKE.BoundingBox_GetTriangleArray(swigCPtr, SWIGTYPE_p_vectorT_float_t.getCPtr(outPoints));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool GetVertexs(SWIGTYPE_p_vectorT_float_t outPoints) {
    bool ret = M3DPINVOKE.BoundingBox_GetVertexs(swigCPtr, SWIGTYPE_p_vectorT_float_t.getCPtr(outPoints));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Reads the native result with no exception check. The m_defined property at the end of the
  /// class reads and writes the stored flag directly.
  /// </summary>
  public bool Defined() {
    bool ret = M3DPINVOKE.BoundingBox_Defined(swigCPtr);
    return ret;
  }

  /// <summary>
  /// The native string is turned into a managed string by the interop layer.
  /// </summary>
  public string Tostring() {
    string ret = M3DPINVOKE.BoundingBox_Tostring(swigCPtr);
    return ret;
  }

  public void ScaleBox(float scale) {
    M3DPINVOKE.BoundingBox_ScaleBox(swigCPtr, scale);
  }

  /// <summary>
  /// Address and FillByAddress exchange a ulong with native code and do no exception check. What
  /// the number means is defined only on the native side.
  /// </summary>
  public ulong Address() {
    ulong ret = M3DPINVOKE.BoundingBox_Address(swigCPtr);
    return ret;
  }

  public void FillByAddress(ulong memoryAddress) {
    M3DPINVOKE.BoundingBox_FillByAddress(swigCPtr, memoryAddress);
  }

  /// <summary>
  /// The int results of the IsInside2 and IsInsideFast2 overloads are passed through unchanged, and
  /// their meaning is not interpreted here.
  /// </summary>
  public int IsInside2(BoundingBox box) {
    int ret = M3DPINVOKE.BoundingBox_IsInside2__SWIG_0(swigCPtr, BoundingBox.getCPtr(box));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int IsInside2(Vector3 start, Vector3 end) {
    int ret = M3DPINVOKE.BoundingBox_IsInside2__SWIG_1(swigCPtr, Vector3.getCPtr(start), Vector3.getCPtr(end));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int IsInside2(Vector3 point) {
    int ret = M3DPINVOKE.BoundingBox_IsInside2__SWIG_2(swigCPtr, Vector3.getCPtr(point));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int IsInside2(Sphere sphere) {
    int ret = M3DPINVOKE.BoundingBox_IsInside2__SWIG_3(swigCPtr, Sphere.getCPtr(sphere));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int IsInsideFast2(BoundingBox box) {
    int ret = M3DPINVOKE.BoundingBox_IsInsideFast2__SWIG_0(swigCPtr, BoundingBox.getCPtr(box));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int IsInsideFast2(Sphere sphere) {
    int ret = M3DPINVOKE.BoundingBox_IsInsideFast2__SWIG_1(swigCPtr, Sphere.getCPtr(sphere));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// This static property is shared by every instance. The getter returns null when native code
  /// gives a zero pointer; otherwise it returns a non-owning wrapper that never frees the native
  /// value.
  /// </summary>
  public static SWIGTYPE_p_M3D_INDEX_TYPE boxIndexs {
    set {
      M3DPINVOKE.BoundingBox_boxIndexs_set(SWIGTYPE_p_M3D_INDEX_TYPE.getCPtr(value));
    } 
    get {
      IntPtr cPtr = M3DPINVOKE.BoundingBox_boxIndexs_get();
      return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_M3D_INDEX_TYPE(cPtr, false);
    } 
  }

  public static SWIGTYPE_p_M3D_INDEX_TYPE chicunIndexs {
    set {
      M3DPINVOKE.BoundingBox_chicunIndexs_set(SWIGTYPE_p_M3D_INDEX_TYPE.getCPtr(value));
    } 
    get {
      IntPtr cPtr = M3DPINVOKE.BoundingBox_chicunIndexs_get();
      return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_M3D_INDEX_TYPE(cPtr, false);
    } 
  }

  public static SWIGTYPE_p_a_3__int triIndex {
    set {
      M3DPINVOKE.BoundingBox_triIndex_set(SWIGTYPE_p_a_3__int.getCPtr(value));
    } 
    get {
      IntPtr cPtr = M3DPINVOKE.BoundingBox_triIndex_get();
      return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_a_3__int(cPtr, false);
    } 
  }

  /// <summary>
  /// Read-only. Each get creates a fresh non-owning wrapper over the pointer native code returns,
  /// so disposing that wrapper never deletes the shared box.
  /// </summary>
  public static BoundingBox MAX_BOX {
    get {
      IntPtr cPtr = M3DPINVOKE.BoundingBox_MAX_BOX_get();
      return (cPtr == IntPtr.Zero) ? null : new BoundingBox(cPtr, false);
    } 
  }

  /// <summary>
  /// The setter passes value's handle, so setting null sends a zero pointer to native code. The
  /// getter has the same null and borrowing rules as MAX_BOX.
  /// </summary>
  public static BoundingBox NO_BOX {
    set {
      M3DPINVOKE.BoundingBox_NO_BOX_set(BoundingBox.getCPtr(value));
    } 
    get {
      IntPtr cPtr = M3DPINVOKE.BoundingBox_NO_BOX_get();
      return (cPtr == IntPtr.Zero) ? null : new BoundingBox(cPtr, false);
    } 
  }

  /// <summary>
  /// Unlike the other static getters, this one wraps the native result with ownership true, so each
  /// returned vector frees its own native memory when disposed. Both the getter and the setter
  /// check for a pending exception.
  /// </summary>
  public static SWIGTYPE_p_vectorT_float_t m_points {
    set {
      M3DPINVOKE.BoundingBox_m_points_set(SWIGTYPE_p_vectorT_float_t.getCPtr(value));
      if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      SWIGTYPE_p_vectorT_float_t ret = new SWIGTYPE_p_vectorT_float_t(M3DPINVOKE.BoundingBox_m_points_get(), true);
      if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Same ownership and exception rules as m_points.
  /// </summary>
  public static SWIGTYPE_p_vectorT_float_t m_pointsArray {
    set {
      M3DPINVOKE.BoundingBox_m_pointsArray_set(SWIGTYPE_p_vectorT_float_t.getCPtr(value));
      if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      SWIGTYPE_p_vectorT_float_t ret = new SWIGTYPE_p_vectorT_float_t(M3DPINVOKE.BoundingBox_m_pointsArray_get(), true);
      if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The getter returns a non-owning wrapper built from this box's handle, or null when native code
  /// returns a zero pointer. The setter passes value's handle into this box's native object.
  /// </summary>
  public Vector3 m_min {
    set {
      M3DPINVOKE.BoundingBox_m_min_set(swigCPtr, Vector3.getCPtr(value));
    } 
    get {
      IntPtr cPtr = M3DPINVOKE.BoundingBox_m_min_get(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new Vector3(cPtr, false);
    } 
  }

  public Vector3 m_max {
    set {
      M3DPINVOKE.BoundingBox_m_max_set(swigCPtr, Vector3.getCPtr(value));
    } 
    get {
      IntPtr cPtr = M3DPINVOKE.BoundingBox_m_max_get(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new Vector3(cPtr, false);
    } 
  }

  /// <summary>
  /// Reads and writes the flag without any pending-exception check.
  /// </summary>
  public bool m_defined {
    set {
      M3DPINVOKE.BoundingBox_m_defined_set(swigCPtr, value);
    } 
    get {
      bool ret = M3DPINVOKE.BoundingBox_m_defined_get(swigCPtr);
      return ret;
    } 
  }
}

}
