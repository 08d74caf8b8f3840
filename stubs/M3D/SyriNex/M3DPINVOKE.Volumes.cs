// Stand-in for the native 3D engine's SWIG entry points (M3DLIB.dll) of BoundingBox, Sphere and Rect
// and of the frustum, polyhedron and float-list types they read: each object is a block in unmanaged
// memory, and the bounding-volume math (define, merge, clip, transform, project, inside tests) is
// computed here.
namespace SyriNex {

using System;
using System.Globalization;
using System.Runtime.InteropServices;
using M3DMath = M3D.M3DMath;
using V2 = M3D.Vector2;
using V3 = M3D.Vector3;
using M3 = M3D.Matrix3;
using M34 = M3D.Matrix3x4;
using M4 = M3D.Matrix4;
using Pl = M3D.Plane;

public unsafe partial class M3DPINVOKE {

  /// <summary>Axis-aligned box; an undefined box holds zeros.</summary>
  internal struct NativeBox {
    public V3 min;
    public V3 max;
    public bool defined;
  }

  /// <summary>Sphere; an undefined sphere holds zeros.</summary>
  internal struct NativeSphere {
    public V3 center;
    public float radius;
    public bool defined;
  }

  /// <summary>2D rectangle; an undefined rect holds zeros.</summary>
  internal struct NativeRect {
    public V2 min;
    public V2 max;
    public bool defined;
  }

  /// <summary>View frustum: its eight corner vertices (x, y, z each).</summary>
  internal struct NativeFrustum {
    public fixed float vertices[24];
  }

  /// <summary>Polyhedron: its vertices.</summary>
  internal struct NativePolyhedron {
    public V3* vertices;
    public int count;
  }

  /// <summary>Growable list of floats.</summary>
  internal struct NativeFloatList {
    public float* data;
    public int count;
    public int capacity;
  }

  // Shared helpers

  /// <summary>Corner i of a box: bit 0 picks max x, bit 1 max y, bit 2 max z.</summary>
  internal static V3 Corner(NativeBox* b, int i) {
    return M3DMath.V3((i & 1) != 0 ? b->max.m_x : b->min.m_x, (i & 2) != 0 ? b->max.m_y : b->min.m_y, (i & 4) != 0 ? b->max.m_z : b->min.m_z);
  }

  internal static void BoxMerge(NativeBox* b, V3 p) {
    if (!b->defined) {
      b->min = p;
      b->max = p;
      b->defined = true;
      return;
    }
    b->min = M3DMath.Min(b->min, p);
    b->max = M3DMath.Max(b->max, p);
  }

  internal static void BoxMerge(NativeBox* b, NativeBox* other) {
    if (!other->defined) return;
    BoxMerge(b, other->min);
    BoxMerge(b, other->max);
  }

  internal static void BoxMerge(NativeBox* b, V3* vertices, uint count) {
    for (uint i = 0; i < count; i++) {
      BoxMerge(b, vertices[i]);
    }
  }

  internal static void BoxMerge(NativeBox* b, NativeFrustum* f) {
    BoxMerge(b, (V3*)f->vertices, 8);
  }

  internal static void BoxMerge(NativeBox* b, NativeSphere* s) {
    if (!s->defined) return;
    V3 r = M3DMath.V3(s->radius, s->radius, s->radius);
    BoxMerge(b, M3DMath.Sub(s->center, r));
    BoxMerge(b, M3DMath.Add(s->center, r));
  }

  internal static void BoxDefine(NativeBox* b, V3 min, V3 max) {
    b->min = min;
    b->max = max;
    b->defined = true;
  }

  internal static void BoxDefine(NativeBox* b, NativeRect* r) {
    BoxDefine(b, M3DMath.V3(r->min.m_x, r->min.m_y, 0f), M3DMath.V3(r->max.m_x, r->max.m_y, 0f));
  }

  internal static void BoxClear(NativeBox* b) {
    *b = default(NativeBox);
  }

  /// <summary>The box enclosing this box after transforming it by m.</summary>
  internal static NativeBox BoxTransformed(NativeBox* b, M34 m) {
    NativeBox r = default(NativeBox);
    if (!b->defined) return r;
    V3 center = M3DMath.Transform(m, M3DMath.Mul(M3DMath.Add(b->min, b->max), 0.5f));
    V3 half = M3DMath.Mul(M3DMath.Sub(b->max, b->min), 0.5f);
    V3 edge = M3DMath.V3(Math.Abs(m.m00) * half.m_x + Math.Abs(m.m01) * half.m_y + Math.Abs(m.m02) * half.m_z,
                         Math.Abs(m.m10) * half.m_x + Math.Abs(m.m11) * half.m_y + Math.Abs(m.m12) * half.m_z,
                         Math.Abs(m.m20) * half.m_x + Math.Abs(m.m21) * half.m_y + Math.Abs(m.m22) * half.m_z);
    BoxDefine(&r, M3DMath.Sub(center, edge), M3DMath.Add(center, edge));
    return r;
  }

  internal static bool BoxContains(NativeBox* b, V3 p) {
    return b->defined && p.m_x >= b->min.m_x && p.m_x <= b->max.m_x && p.m_y >= b->min.m_y && p.m_y <= b->max.m_y
      && p.m_z >= b->min.m_z && p.m_z <= b->max.m_z;
  }

  internal static int BoxInsideBox(NativeBox* b, NativeBox* o, bool fast) {
    if (!b->defined || !o->defined) return OUTSIDE;
    if (o->max.m_x < b->min.m_x || o->min.m_x > b->max.m_x || o->max.m_y < b->min.m_y || o->min.m_y > b->max.m_y
      || o->max.m_z < b->min.m_z || o->min.m_z > b->max.m_z) {
      return OUTSIDE;
    }
    if (fast || (BoxContains(b, o->min) && BoxContains(b, o->max))) return INSIDE;
    return INTERSECTS;
  }

  internal static int BoxInsideSphere(NativeBox* b, NativeSphere* s, bool fast) {
    if (!b->defined || !s->defined) return OUTSIDE;
    V3 c = s->center;
    V3 closest = M3DMath.Max(b->min, M3DMath.Min(b->max, c));
    V3 d = M3DMath.Sub(c, closest);
    if (M3DMath.Dot(d, d) > s->radius * s->radius) return OUTSIDE;
    V3 r = M3DMath.V3(s->radius, s->radius, s->radius);
    if (fast || (BoxContains(b, M3DMath.Sub(c, r)) && BoxContains(b, M3DMath.Add(c, r)))) return INSIDE;
    return INTERSECTS;
  }

  /// <summary>Segment start-end against the box: both ends inside, crossing, or missing it.</summary>
  internal static int BoxInsideSegment(NativeBox* b, V3 start, V3 end) {
    if (!b->defined) return OUTSIDE;
    if (BoxContains(b, start) && BoxContains(b, end)) return INSIDE;
    float t0 = 0f, t1 = 1f;
    float* s = (float*)&start;
    float* e = (float*)&end;
    float* mn = (float*)&b->min;
    float* mx = (float*)&b->max;
    for (int i = 0; i < 3; i++) {
      float dir = e[i] - s[i];
      if (dir == 0f) {
        if (s[i] < mn[i] || s[i] > mx[i]) return OUTSIDE;
        continue;
      }
      float ta = (mn[i] - s[i]) / dir, tb = (mx[i] - s[i]) / dir;
      if (ta > tb) { float t = ta; ta = tb; tb = t; }
      t0 = Math.Max(t0, ta);
      t1 = Math.Min(t1, tb);
      if (t0 > t1) return OUTSIDE;
    }
    return INTERSECTS;
  }

  internal static void SphereMerge(NativeSphere* s, V3 p) {
    if (!s->defined) {
      s->center = p;
      s->radius = 0f;
      s->defined = true;
      return;
    }
    V3 offset = M3DMath.Sub(p, s->center);
    float dist = M3DMath.Length(offset);
    if (dist > s->radius) {
      float half = (dist - s->radius) * 0.5f;
      s->radius += half;
      s->center = M3DMath.Add(s->center, M3DMath.Mul(offset, half / dist));
    }
  }

  internal static void SphereMerge(NativeSphere* s, V3* vertices, uint count) {
    for (uint i = 0; i < count; i++) {
      SphereMerge(s, vertices[i]);
    }
  }

  internal static void SphereMerge(NativeSphere* s, NativeBox* b) {
    if (!b->defined) return;
    for (int i = 0; i < 8; i++) {
      SphereMerge(s, Corner(b, i));
    }
  }

  internal static void SphereMerge(NativeSphere* s, NativeSphere* o) {
    if (!o->defined) return;
    if (!s->defined) {
      *s = *o;
      return;
    }
    V3 offset = M3DMath.Sub(o->center, s->center);
    float dist = M3DMath.Length(offset);
    if (dist + o->radius <= s->radius) return;
    if (dist + s->radius <= o->radius) {
      *s = *o;
      return;
    }
    V3 n = M3DMath.Mul(offset, 1f / dist);
    V3 a = M3DMath.Sub(s->center, M3DMath.Mul(n, s->radius));
    V3 b = M3DMath.Add(o->center, M3DMath.Mul(n, o->radius));
    s->center = M3DMath.Mul(M3DMath.Add(a, b), 0.5f);
    s->radius = M3DMath.Length(M3DMath.Sub(b, s->center));
  }

  /// <summary>The sphere through the corners of a box: its centre and half its diagonal.</summary>
  internal static void SphereDefine(NativeSphere* s, NativeBox* b) {
    *s = default(NativeSphere);
    if (!b->defined) return;
    s->center = M3DMath.Mul(M3DMath.Add(b->min, b->max), 0.5f);
    s->radius = M3DMath.Length(M3DMath.Sub(b->max, b->min)) * 0.5f;
    s->defined = true;
  }

  internal static int SphereInsidePoint(NativeSphere* s, V3 p) {
    if (!s->defined) return OUTSIDE;
    V3 d = M3DMath.Sub(p, s->center);
    return M3DMath.Dot(d, d) <= s->radius * s->radius ? INSIDE : OUTSIDE;
  }

  internal static int SphereInsideSphere(NativeSphere* s, NativeSphere* o, bool fast) {
    if (!s->defined || !o->defined) return OUTSIDE;
    float dist = M3DMath.Length(M3DMath.Sub(o->center, s->center));
    if (dist > s->radius + o->radius) return OUTSIDE;
    if (fast || dist + o->radius <= s->radius) return INSIDE;
    return INTERSECTS;
  }

  internal static int SphereInsideBox(NativeSphere* s, NativeBox* b, bool fast) {
    if (!s->defined || !b->defined) return OUTSIDE;
    V3 closest = M3DMath.Max(b->min, M3DMath.Min(b->max, s->center));
    V3 d = M3DMath.Sub(closest, s->center);
    if (M3DMath.Dot(d, d) > s->radius * s->radius) return OUTSIDE;
    if (fast) return INSIDE;
    for (int i = 0; i < 8; i++) {
      if (SphereInsidePoint(s, Corner(b, i)) == OUTSIDE) return INTERSECTS;
    }
    return INSIDE;
  }

  internal static void RectMerge(NativeRect* r, V2 p) {
    if (!r->defined) {
      r->min = p;
      r->max = p;
      r->defined = true;
      return;
    }
    r->min = M3DMath.V2(Math.Min(r->min.m_x, p.m_x), Math.Min(r->min.m_y, p.m_y));
    r->max = M3DMath.V2(Math.Max(r->max.m_x, p.m_x), Math.Max(r->max.m_y, p.m_y));
  }

  internal static IntPtr NewRect(float left, float top, float right, float bottom) {
    NativeRect r;
    r.min = M3DMath.V2(left, top);
    r.max = M3DMath.V2(right, bottom);
    r.defined = true;
    return New(r);
  }

  internal static void ListClear(NativeFloatList* list) {
    list->count = 0;
  }

  internal static void ListAdd(NativeFloatList* list, float value) {
    if (list->count == list->capacity) {
      int capacity = list->capacity == 0 ? 16 : list->capacity * 2;
      float* data = (float*)Marshal.AllocHGlobal(capacity * sizeof(float));
      for (int i = 0; i < list->count; i++) {
        data[i] = list->data[i];
      }
      if (list->data != null) {
        Marshal.FreeHGlobal((IntPtr)list->data);
      }
      list->data = data;
      list->capacity = capacity;
    }
    list->data[list->count++] = value;
  }

  internal static void ListAdd(NativeFloatList* list, V3 v) {
    ListAdd(list, v.m_x);
    ListAdd(list, v.m_y);
    ListAdd(list, v.m_z);
  }

  internal static void ListCopy(NativeFloatList* to, NativeFloatList* from) {
    ListClear(to);
    for (int i = 0; i < from->count; i++) {
      ListAdd(to, from->data[i]);
    }
  }

  internal static string Text(V3 v) {
    return string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", v.m_x, v.m_y, v.m_z);
  }

  internal static string Text(V2 v) {
    return string.Format(CultureInfo.InvariantCulture, "{0} {1}", v.m_x, v.m_y);
  }

  // BoundingBox statics: the box edges and triangles by corner number (see Corner), the dimension
  // edges from the min corner, the largest and the empty box, and two shared float lists.

  private static readonly uint[] boxIndexValues = { 0, 1, 2, 3, 4, 5, 6, 7, 0, 2, 1, 3, 4, 6, 5, 7, 0, 4, 1, 5, 2, 6, 3, 7 };
  private static readonly uint[] chicunIndexValues = { 0, 1, 0, 2, 0, 4 };
  private static readonly int[] triIndexValues = {
    0, 4, 6, 0, 6, 2, 1, 3, 7, 1, 7, 5, 0, 1, 5, 0, 5, 4, 2, 6, 7, 2, 7, 3, 0, 2, 3, 0, 3, 1, 4, 5, 7, 4, 7, 6 };

  private static uint* boxIndexs;
  private static uint* chicunIndexs;
  private static int* triIndex;
  private static NativeBox* maxBox;
  private static NativeBox* noBox;
  private static NativeFloatList* points;
  private static NativeFloatList* pointsArray;

  private static T* Table<T>(ref T* table, T[] values) where T : unmanaged {
    if (table == null) {
      table = (T*)Marshal.AllocHGlobal(values.Length * sizeof(T));
      for (int i = 0; i < values.Length; i++) {
        table[i] = values[i];
      }
    }
    return table;
  }

  private static NativeBox* MaxBox() {
    if (maxBox == null) {
      maxBox = Alloc<NativeBox>();
      BoxDefine(maxBox, M3DMath.V3(-float.MaxValue, -float.MaxValue, -float.MaxValue), M3DMath.V3(float.MaxValue, float.MaxValue, float.MaxValue));
    }
    return maxBox;
  }

  private static NativeBox* NoBox() {
    if (noBox == null) noBox = Alloc<NativeBox>();
    return noBox;
  }

  private static NativeFloatList* Points() {
    if (points == null) points = Alloc<NativeFloatList>();
    return points;
  }

  private static NativeFloatList* PointsArray() {
    if (pointsArray == null) pointsArray = Alloc<NativeFloatList>();
    return pointsArray;
  }

  // BoundingBox

  public static IntPtr new_BoundingBox__SWIG_0() { return (IntPtr)Alloc<NativeBox>(); }

  public static IntPtr new_BoundingBox__SWIG_1(HandleRef box) {
    if (IsNull(box, "BoundingBox")) return IntPtr.Zero;
    return New(*P<NativeBox>(box));
  }

  public static IntPtr new_BoundingBox__SWIG_2(HandleRef rect) {
    if (IsNull(rect, "Rect")) return IntPtr.Zero;
    NativeBox* b = Alloc<NativeBox>();
    BoxDefine(b, P<NativeRect>(rect));
    return (IntPtr)b;
  }

  public static IntPtr new_BoundingBox__SWIG_3(HandleRef min, HandleRef max) {
    if (IsNull(min, "Vector3") || IsNull(max, "Vector3")) return IntPtr.Zero;
    NativeBox* b = Alloc<NativeBox>();
    BoxDefine(b, *P<V3>(min), *P<V3>(max));
    return (IntPtr)b;
  }

  public static IntPtr new_BoundingBox__SWIG_4(float min, float max) {
    NativeBox* b = Alloc<NativeBox>();
    BoxDefine(b, M3DMath.V3(min, min, min), M3DMath.V3(max, max, max));
    return (IntPtr)b;
  }

  public static IntPtr new_BoundingBox__SWIG_5(HandleRef vertices, uint count) {
    NativeBox* b = Alloc<NativeBox>();
    BoxMerge(b, P<V3>(vertices), count);
    return (IntPtr)b;
  }

  public static IntPtr new_BoundingBox__SWIG_6(HandleRef frustum) {
    if (IsNull(frustum, "M3D::Frustum")) return IntPtr.Zero;
    NativeBox* b = Alloc<NativeBox>();
    BoxMerge(b, P<NativeFrustum>(frustum));
    return (IntPtr)b;
  }

  public static IntPtr new_BoundingBox__SWIG_7(HandleRef poly) {
    if (IsNull(poly, "M3D::Polyhedron")) return IntPtr.Zero;
    NativeBox* b = Alloc<NativeBox>();
    BoxMerge(b, P<NativePolyhedron>(poly)->vertices, (uint)P<NativePolyhedron>(poly)->count);
    return (IntPtr)b;
  }

  public static IntPtr new_BoundingBox__SWIG_8(HandleRef sphere) {
    if (IsNull(sphere, "Sphere")) return IntPtr.Zero;
    NativeBox* b = Alloc<NativeBox>();
    BoxMerge(b, P<NativeSphere>(sphere));
    return (IntPtr)b;
  }

  public static void BoundingBox_Define__SWIG_0(HandleRef self, HandleRef box) {
    if (IsNull(box, "BoundingBox")) return;
    *P<NativeBox>(self) = *P<NativeBox>(box);
  }

  public static void BoundingBox_Define__SWIG_1(HandleRef self, HandleRef rect) {
    if (IsNull(rect, "Rect")) return;
    BoxDefine(P<NativeBox>(self), P<NativeRect>(rect));
  }

  public static void BoundingBox_Define__SWIG_2(HandleRef self, HandleRef min, HandleRef max) {
    if (IsNull(min, "Vector3") || IsNull(max, "Vector3")) return;
    BoxDefine(P<NativeBox>(self), *P<V3>(min), *P<V3>(max));
  }

  public static void BoundingBox_Define__SWIG_3(HandleRef self, float min, float max) {
    BoxDefine(P<NativeBox>(self), M3DMath.V3(min, min, min), M3DMath.V3(max, max, max));
  }

  public static void BoundingBox_Define__SWIG_4(HandleRef self, HandleRef point) {
    if (IsNull(point, "Vector3")) return;
    BoxDefine(P<NativeBox>(self), *P<V3>(point), *P<V3>(point));
  }

  public static void BoundingBox_Define__SWIG_5(HandleRef self, HandleRef vertices, uint count) {
    BoxClear(P<NativeBox>(self));
    BoxMerge(P<NativeBox>(self), P<V3>(vertices), count);
  }

  public static void BoundingBox_Define__SWIG_6(HandleRef self, HandleRef frustum) {
    if (IsNull(frustum, "M3D::Frustum")) return;
    BoxClear(P<NativeBox>(self));
    BoxMerge(P<NativeBox>(self), P<NativeFrustum>(frustum));
  }

  public static void BoundingBox_Define__SWIG_7(HandleRef self, HandleRef poly) {
    if (IsNull(poly, "M3D::Polyhedron")) return;
    BoxClear(P<NativeBox>(self));
    BoxMerge(P<NativeBox>(self), P<NativePolyhedron>(poly)->vertices, (uint)P<NativePolyhedron>(poly)->count);
  }

  public static void BoundingBox_Define__SWIG_8(HandleRef self, HandleRef sphere) {
    if (IsNull(sphere, "Sphere")) return;
    BoxClear(P<NativeBox>(self));
    BoxMerge(P<NativeBox>(self), P<NativeSphere>(sphere));
  }

  public static void BoundingBox_Merge__SWIG_0(HandleRef self, HandleRef point) {
    if (IsNull(point, "Vector3")) return;
    BoxMerge(P<NativeBox>(self), *P<V3>(point));
  }

  public static void BoundingBox_Merge__SWIG_1(HandleRef self, HandleRef box) {
    if (IsNull(box, "BoundingBox")) return;
    BoxMerge(P<NativeBox>(self), P<NativeBox>(box));
  }

  public static void BoundingBox_Merge__SWIG_2(HandleRef self, HandleRef vertices, uint count) {
    BoxMerge(P<NativeBox>(self), P<V3>(vertices), count);
  }

  public static void BoundingBox_Merge__SWIG_3(HandleRef self, HandleRef frustum) {
    if (IsNull(frustum, "M3D::Frustum")) return;
    BoxMerge(P<NativeBox>(self), P<NativeFrustum>(frustum));
  }

  public static void BoundingBox_Merge__SWIG_4(HandleRef self, HandleRef sphere) {
    if (IsNull(sphere, "Sphere")) return;
    BoxMerge(P<NativeBox>(self), P<NativeSphere>(sphere));
  }

  /// <summary>Keeps the overlap of the two boxes; with none, the box becomes undefined.</summary>
  public static void BoundingBox_Clip(HandleRef self, HandleRef box) {
    if (IsNull(box, "BoundingBox")) return;
    NativeBox* b = P<NativeBox>(self);
    NativeBox* o = P<NativeBox>(box);
    if (!b->defined) return;
    if (!o->defined) {
      BoxClear(b);
      return;
    }
    b->min = M3DMath.Max(b->min, o->min);
    b->max = M3DMath.Min(b->max, o->max);
    if (b->min.m_x > b->max.m_x || b->min.m_y > b->max.m_y || b->min.m_z > b->max.m_z) {
      BoxClear(b);
    }
  }

  public static void BoundingBox_Transform__SWIG_0(HandleRef self, HandleRef transform) {
    if (IsNull(transform, "Matrix3")) return;
    *P<NativeBox>(self) = BoxTransformed(P<NativeBox>(self), M3DMath.To3x4(*P<M3>(transform)));
  }

  public static void BoundingBox_Transform__SWIG_1(HandleRef self, HandleRef transform) {
    if (IsNull(transform, "Matrix3x4")) return;
    *P<NativeBox>(self) = BoxTransformed(P<NativeBox>(self), *P<M34>(transform));
  }

  public static void BoundingBox_Clear(HandleRef self) { BoxClear(P<NativeBox>(self)); }

  public static IntPtr BoundingBox_Center(HandleRef self) {
    NativeBox* b = P<NativeBox>(self);
    return New(M3DMath.Mul(M3DMath.Add(b->min, b->max), 0.5f));
  }

  public static IntPtr BoundingBox_Size(HandleRef self) {
    NativeBox* b = P<NativeBox>(self);
    return New(M3DMath.Sub(b->max, b->min));
  }

  public static IntPtr BoundingBox_HalfSize(HandleRef self) {
    NativeBox* b = P<NativeBox>(self);
    return New(M3DMath.Mul(M3DMath.Sub(b->max, b->min), 0.5f));
  }

  /// <summary>The length of the box's diagonal.</summary>
  public static float BoundingBox_Length(HandleRef self) {
    NativeBox* b = P<NativeBox>(self);
    return M3DMath.Length(M3DMath.Sub(b->max, b->min));
  }

  public static float BoundingBox_GetXLength(HandleRef self) { return P<NativeBox>(self)->max.m_x - P<NativeBox>(self)->min.m_x; }

  public static float BoundingBox_GetYLength(HandleRef self) { return P<NativeBox>(self)->max.m_y - P<NativeBox>(self)->min.m_y; }

  public static float BoundingBox_GetZLength(HandleRef self) { return P<NativeBox>(self)->max.m_z - P<NativeBox>(self)->min.m_z; }

  public static IntPtr BoundingBox_Transformed__SWIG_0(HandleRef self, HandleRef transform) {
    if (IsNull(transform, "Matrix3")) return IntPtr.Zero;
    return New(BoxTransformed(P<NativeBox>(self), M3DMath.To3x4(*P<M3>(transform))));
  }

  public static IntPtr BoundingBox_Transformed__SWIG_1(HandleRef self, HandleRef transform) {
    if (IsNull(transform, "Matrix3x4")) return IntPtr.Zero;
    return New(BoxTransformed(P<NativeBox>(self), *P<M34>(transform)));
  }

  /// <summary>
  /// The screen rect of the box under a projection: the corners in front (w above zero) divided by
  /// w. With no such corner the rect is undefined.
  /// </summary>
  public static IntPtr BoundingBox_Projected__SWIG_0(HandleRef self, HandleRef projection) {
    if (IsNull(projection, "Matrix4")) return IntPtr.Zero;
    NativeBox* b = P<NativeBox>(self);
    M4* m = P<M4>(projection);
    NativeRect* r = Alloc<NativeRect>();
    if (!b->defined) return (IntPtr)r;
    for (int i = 0; i < 8; i++) {
      V3 p = Corner(b, i);
      float x = m->m00 * p.m_x + m->m01 * p.m_y + m->m02 * p.m_z + m->m03;
      float y = m->m10 * p.m_x + m->m11 * p.m_y + m->m12 * p.m_z + m->m13;
      float w = m->m30 * p.m_x + m->m31 * p.m_y + m->m32 * p.m_z + m->m33;
      if (w > 0f) {
        RectMerge(r, M3DMath.V2(x / w, y / w));
      }
    }
    return (IntPtr)r;
  }

  /// <summary>The box of the corners projected onto the plane.</summary>
  public static IntPtr BoundingBox_Projected__SWIG_1(HandleRef self, HandleRef plane) {
    if (IsNull(plane, "Plane")) return IntPtr.Zero;
    NativeBox* b = P<NativeBox>(self);
    Pl* pl = P<Pl>(plane);
    NativeBox* r = Alloc<NativeBox>();
    if (!b->defined) return (IntPtr)r;
    for (int i = 0; i < 8; i++) {
      V3 p = Corner(b, i);
      float dist = M3DMath.Dot(pl->m_normal, p) + pl->m_d;
      BoxMerge(r, M3DMath.Sub(p, M3DMath.Mul(pl->m_normal, dist)));
    }
    return (IntPtr)r;
  }

  public static IntPtr BoundingBox_IsInside__SWIG_0(HandleRef self, HandleRef point) {
    if (IsNull(point, "Vector3")) return IntPtr.Zero;
    return NewIntersection(BoxContains(P<NativeBox>(self), *P<V3>(point)) ? INSIDE : OUTSIDE);
  }

  public static IntPtr BoundingBox_IsInside__SWIG_1(HandleRef self, HandleRef start, HandleRef end) {
    if (IsNull(start, "Vector3") || IsNull(end, "Vector3")) return IntPtr.Zero;
    return NewIntersection(BoxInsideSegment(P<NativeBox>(self), *P<V3>(start), *P<V3>(end)));
  }

  public static IntPtr BoundingBox_IsInside__SWIG_2(HandleRef self, HandleRef box) {
    if (IsNull(box, "BoundingBox")) return IntPtr.Zero;
    return NewIntersection(BoxInsideBox(P<NativeBox>(self), P<NativeBox>(box), false));
  }

  public static IntPtr BoundingBox_IsInside__SWIG_3(HandleRef self, HandleRef sphere) {
    if (IsNull(sphere, "Sphere")) return IntPtr.Zero;
    return NewIntersection(BoxInsideSphere(P<NativeBox>(self), P<NativeSphere>(sphere), false));
  }

  public static IntPtr BoundingBox_IsInsideFast__SWIG_0(HandleRef self, HandleRef box) {
    if (IsNull(box, "BoundingBox")) return IntPtr.Zero;
    return NewIntersection(BoxInsideBox(P<NativeBox>(self), P<NativeBox>(box), true));
  }

  public static IntPtr BoundingBox_IsInsideFast__SWIG_1(HandleRef self, HandleRef sphere) {
    if (IsNull(sphere, "Sphere")) return IntPtr.Zero;
    return NewIntersection(BoxInsideSphere(P<NativeBox>(self), P<NativeSphere>(sphere), true));
  }

  /// <summary>Fills outPoints with the 12 triangles of the box, three corners of x, y, z each.</summary>
  public static bool BoundingBox_GetTriangleArray(HandleRef self, HandleRef outPoints) {
    if (IsNull(outPoints, "std::vector< float >")) return false;
    NativeBox* b = P<NativeBox>(self);
    NativeFloatList* list = P<NativeFloatList>(outPoints);
    ListClear(list);
    if (!b->defined) return false;
    int* tri = Table(ref triIndex, triIndexValues);
    for (int i = 0; i < 36; i++) {
      ListAdd(list, Corner(b, tri[i]));
    }
    return true;
  }

  /// <summary>Fills outPoints with the 8 corners of the box, x, y, z each.</summary>
  public static bool BoundingBox_GetVertexs(HandleRef self, HandleRef outPoints) {
    if (IsNull(outPoints, "std::vector< float >")) return false;
    NativeBox* b = P<NativeBox>(self);
    NativeFloatList* list = P<NativeFloatList>(outPoints);
    ListClear(list);
    if (!b->defined) return false;
    for (int i = 0; i < 8; i++) {
      ListAdd(list, Corner(b, i));
    }
    return true;
  }

  public static bool BoundingBox_Defined(HandleRef self) { return P<NativeBox>(self)->defined; }

  public static string BoundingBox_Tostring(HandleRef self) {
    NativeBox* b = P<NativeBox>(self);
    return Text(b->min) + " - " + Text(b->max);
  }

  /// <summary>Scales the box about its centre.</summary>
  public static void BoundingBox_ScaleBox(HandleRef self, float scale) {
    NativeBox* b = P<NativeBox>(self);
    if (!b->defined) return;
    V3 center = M3DMath.Mul(M3DMath.Add(b->min, b->max), 0.5f);
    V3 half = M3DMath.Mul(M3DMath.Sub(b->max, b->min), 0.5f * scale);
    b->min = M3DMath.Sub(center, half);
    b->max = M3DMath.Add(center, half);
  }

  public static ulong BoundingBox_Address(HandleRef self) { return (ulong)self.Handle; }

  public static void BoundingBox_FillByAddress(HandleRef self, ulong memoryAddress) {
    *P<NativeBox>(self) = *(NativeBox*)memoryAddress;
  }

  public static int BoundingBox_IsInside2__SWIG_0(HandleRef self, HandleRef box) {
    if (IsNull(box, "BoundingBox")) return 0;
    return BoxInsideBox(P<NativeBox>(self), P<NativeBox>(box), false);
  }

  public static int BoundingBox_IsInside2__SWIG_1(HandleRef self, HandleRef start, HandleRef end) {
    if (IsNull(start, "Vector3") || IsNull(end, "Vector3")) return 0;
    return BoxInsideSegment(P<NativeBox>(self), *P<V3>(start), *P<V3>(end));
  }

  public static int BoundingBox_IsInside2__SWIG_2(HandleRef self, HandleRef point) {
    if (IsNull(point, "Vector3")) return 0;
    return BoxContains(P<NativeBox>(self), *P<V3>(point)) ? INSIDE : OUTSIDE;
  }

  public static int BoundingBox_IsInside2__SWIG_3(HandleRef self, HandleRef sphere) {
    if (IsNull(sphere, "Sphere")) return 0;
    return BoxInsideSphere(P<NativeBox>(self), P<NativeSphere>(sphere), false);
  }

  public static int BoundingBox_IsInsideFast2__SWIG_0(HandleRef self, HandleRef box) {
    if (IsNull(box, "BoundingBox")) return 0;
    return BoxInsideBox(P<NativeBox>(self), P<NativeBox>(box), true);
  }

  public static int BoundingBox_IsInsideFast2__SWIG_1(HandleRef self, HandleRef sphere) {
    if (IsNull(sphere, "Sphere")) return 0;
    return BoxInsideSphere(P<NativeBox>(self), P<NativeSphere>(sphere), true);
  }

  public static void BoundingBox_boxIndexs_set(HandleRef value) {
    uint* table = Table(ref boxIndexs, boxIndexValues);
    for (int i = 0; i < boxIndexValues.Length; i++) {
      table[i] = ((uint*)value.Handle)[i];
    }
  }

  public static IntPtr BoundingBox_boxIndexs_get() { return (IntPtr)Table(ref boxIndexs, boxIndexValues); }

  public static void BoundingBox_chicunIndexs_set(HandleRef value) {
    uint* table = Table(ref chicunIndexs, chicunIndexValues);
    for (int i = 0; i < chicunIndexValues.Length; i++) {
      table[i] = ((uint*)value.Handle)[i];
    }
  }

  public static IntPtr BoundingBox_chicunIndexs_get() { return (IntPtr)Table(ref chicunIndexs, chicunIndexValues); }

  public static void BoundingBox_triIndex_set(HandleRef value) {
    int* table = Table(ref triIndex, triIndexValues);
    for (int i = 0; i < triIndexValues.Length; i++) {
      table[i] = ((int*)value.Handle)[i];
    }
  }

  public static IntPtr BoundingBox_triIndex_get() { return (IntPtr)Table(ref triIndex, triIndexValues); }

  public static IntPtr BoundingBox_MAX_BOX_get() { return (IntPtr)MaxBox(); }

  public static void BoundingBox_NO_BOX_set(HandleRef value) {
    if (IsNull(value, "BoundingBox")) return;
    *NoBox() = *P<NativeBox>(value);
  }

  public static IntPtr BoundingBox_NO_BOX_get() { return (IntPtr)NoBox(); }

  public static void BoundingBox_m_points_set(HandleRef value) {
    if (IsNull(value, "std::vector< float >")) return;
    ListCopy(Points(), P<NativeFloatList>(value));
  }

  /// <summary>A copy of the shared list, owned by the caller.</summary>
  public static IntPtr BoundingBox_m_points_get() {
    NativeFloatList* copy = Alloc<NativeFloatList>();
    ListCopy(copy, Points());
    return (IntPtr)copy;
  }

  public static void BoundingBox_m_pointsArray_set(HandleRef value) {
    if (IsNull(value, "std::vector< float >")) return;
    ListCopy(PointsArray(), P<NativeFloatList>(value));
  }

  public static IntPtr BoundingBox_m_pointsArray_get() {
    NativeFloatList* copy = Alloc<NativeFloatList>();
    ListCopy(copy, PointsArray());
    return (IntPtr)copy;
  }

  public static void BoundingBox_m_min_set(HandleRef self, HandleRef value) { P<NativeBox>(self)->min = *P<V3>(value); }

  public static IntPtr BoundingBox_m_min_get(HandleRef self) { return (IntPtr)(&P<NativeBox>(self)->min); }

  public static void BoundingBox_m_max_set(HandleRef self, HandleRef value) { P<NativeBox>(self)->max = *P<V3>(value); }

  public static IntPtr BoundingBox_m_max_get(HandleRef self) { return (IntPtr)(&P<NativeBox>(self)->max); }

  public static void BoundingBox_m_defined_set(HandleRef self, bool value) { P<NativeBox>(self)->defined = value; }

  public static bool BoundingBox_m_defined_get(HandleRef self) { return P<NativeBox>(self)->defined; }

  public static void delete_BoundingBox(HandleRef self) { Free(self); }

  // Sphere

  public static IntPtr new_Sphere__SWIG_0() { return (IntPtr)Alloc<NativeSphere>(); }

  public static IntPtr new_Sphere__SWIG_1(HandleRef sphere) {
    if (IsNull(sphere, "Sphere")) return IntPtr.Zero;
    return New(*P<NativeSphere>(sphere));
  }

  public static IntPtr new_Sphere__SWIG_2(HandleRef center, float radius) {
    if (IsNull(center, "Vector3")) return IntPtr.Zero;
    NativeSphere* s = Alloc<NativeSphere>();
    Sphere_Define(s, *P<V3>(center), radius);
    return (IntPtr)s;
  }

  public static IntPtr new_Sphere__SWIG_3(HandleRef vertices, uint count) {
    NativeSphere* s = Alloc<NativeSphere>();
    SphereMerge(s, P<V3>(vertices), count);
    return (IntPtr)s;
  }

  public static IntPtr new_Sphere__SWIG_4(HandleRef box) {
    if (IsNull(box, "BoundingBox")) return IntPtr.Zero;
    NativeSphere* s = Alloc<NativeSphere>();
    SphereDefine(s, P<NativeBox>(box));
    return (IntPtr)s;
  }

  public static IntPtr new_Sphere__SWIG_5(HandleRef frustum) {
    if (IsNull(frustum, "M3D::Frustum")) return IntPtr.Zero;
    NativeSphere* s = Alloc<NativeSphere>();
    SphereMerge(s, (V3*)P<NativeFrustum>(frustum)->vertices, 8);
    return (IntPtr)s;
  }

  internal static void Sphere_Define(NativeSphere* s, V3 center, float radius) {
    s->center = center;
    s->radius = radius;
    s->defined = true;
  }

  public static void Sphere_Define__SWIG_0(HandleRef self, HandleRef sphere) {
    if (IsNull(sphere, "Sphere")) return;
    *P<NativeSphere>(self) = *P<NativeSphere>(sphere);
  }

  public static void Sphere_Define__SWIG_1(HandleRef self, HandleRef center, float radius) {
    if (IsNull(center, "Vector3")) return;
    Sphere_Define(P<NativeSphere>(self), *P<V3>(center), radius);
  }

  public static void Sphere_Define__SWIG_2(HandleRef self, HandleRef vertices, uint count) {
    *P<NativeSphere>(self) = default(NativeSphere);
    SphereMerge(P<NativeSphere>(self), P<V3>(vertices), count);
  }

  public static void Sphere_Define__SWIG_3(HandleRef self, HandleRef box) {
    if (IsNull(box, "BoundingBox")) return;
    SphereDefine(P<NativeSphere>(self), P<NativeBox>(box));
  }

  public static void Sphere_Define__SWIG_4(HandleRef self, HandleRef frustum) {
    if (IsNull(frustum, "M3D::Frustum")) return;
    *P<NativeSphere>(self) = default(NativeSphere);
    SphereMerge(P<NativeSphere>(self), (V3*)P<NativeFrustum>(frustum)->vertices, 8);
  }

  public static void Sphere_Merge__SWIG_0(HandleRef self, HandleRef point) {
    if (IsNull(point, "Vector3")) return;
    SphereMerge(P<NativeSphere>(self), *P<V3>(point));
  }

  public static void Sphere_Merge__SWIG_1(HandleRef self, HandleRef vertices, uint count) {
    SphereMerge(P<NativeSphere>(self), P<V3>(vertices), count);
  }

  public static void Sphere_Merge__SWIG_2(HandleRef self, HandleRef box) {
    if (IsNull(box, "BoundingBox")) return;
    SphereMerge(P<NativeSphere>(self), P<NativeBox>(box));
  }

  public static void Sphere_Merge__SWIG_3(HandleRef self, HandleRef frustum) {
    if (IsNull(frustum, "M3D::Frustum")) return;
    SphereMerge(P<NativeSphere>(self), (V3*)P<NativeFrustum>(frustum)->vertices, 8);
  }

  public static void Sphere_Merge__SWIG_4(HandleRef self, HandleRef poly) {
    if (IsNull(poly, "M3D::Polyhedron")) return;
    SphereMerge(P<NativeSphere>(self), P<NativePolyhedron>(poly)->vertices, (uint)P<NativePolyhedron>(poly)->count);
  }

  public static void Sphere_Merge__SWIG_5(HandleRef self, HandleRef sphere) {
    if (IsNull(sphere, "Sphere")) return;
    SphereMerge(P<NativeSphere>(self), P<NativeSphere>(sphere));
  }

  public static void Sphere_Clear(HandleRef self) { *P<NativeSphere>(self) = default(NativeSphere); }

  public static IntPtr Sphere_IsInside__SWIG_0(HandleRef self, HandleRef point) {
    if (IsNull(point, "Vector3")) return IntPtr.Zero;
    return NewIntersection(SphereInsidePoint(P<NativeSphere>(self), *P<V3>(point)));
  }

  public static IntPtr Sphere_IsInside__SWIG_1(HandleRef self, HandleRef sphere) {
    if (IsNull(sphere, "Sphere")) return IntPtr.Zero;
    return NewIntersection(SphereInsideSphere(P<NativeSphere>(self), P<NativeSphere>(sphere), false));
  }

  public static IntPtr Sphere_IsInsideFast__SWIG_0(HandleRef self, HandleRef sphere) {
    if (IsNull(sphere, "Sphere")) return IntPtr.Zero;
    return NewIntersection(SphereInsideSphere(P<NativeSphere>(self), P<NativeSphere>(sphere), true));
  }

  public static IntPtr Sphere_IsInside__SWIG_2(HandleRef self, HandleRef box) {
    if (IsNull(box, "BoundingBox")) return IntPtr.Zero;
    return NewIntersection(SphereInsideBox(P<NativeSphere>(self), P<NativeBox>(box), false));
  }

  public static IntPtr Sphere_IsInsideFast__SWIG_1(HandleRef self, HandleRef box) {
    if (IsNull(box, "BoundingBox")) return IntPtr.Zero;
    return NewIntersection(SphereInsideBox(P<NativeSphere>(self), P<NativeBox>(box), true));
  }

  public static int Sphere_IsInside2__SWIG_0(HandleRef self, HandleRef box) {
    if (IsNull(box, "BoundingBox")) return 0;
    return SphereInsideBox(P<NativeSphere>(self), P<NativeBox>(box), false);
  }

  public static int Sphere_IsInside2__SWIG_1(HandleRef self, HandleRef point) {
    if (IsNull(point, "Vector3")) return 0;
    return SphereInsidePoint(P<NativeSphere>(self), *P<V3>(point));
  }

  public static int Sphere_IsInside2__SWIG_2(HandleRef self, HandleRef sphere) {
    if (IsNull(sphere, "Sphere")) return 0;
    return SphereInsideSphere(P<NativeSphere>(self), P<NativeSphere>(sphere), false);
  }

  public static int Sphere_IsInsideFast2__SWIG_0(HandleRef self, HandleRef box) {
    if (IsNull(box, "BoundingBox")) return 0;
    return SphereInsideBox(P<NativeSphere>(self), P<NativeBox>(box), true);
  }

  public static int Sphere_IsInsideFast2__SWIG_1(HandleRef self, HandleRef sphere) {
    if (IsNull(sphere, "Sphere")) return 0;
    return SphereInsideSphere(P<NativeSphere>(self), P<NativeSphere>(sphere), true);
  }

  /// <summary>The distance from the sphere's surface to the point; zero inside.</summary>
  public static float Sphere_Distance(HandleRef self, HandleRef point) {
    if (IsNull(point, "Vector3")) return 0f;
    NativeSphere* s = P<NativeSphere>(self);
    return Math.Max(M3DMath.Length(M3DMath.Sub(*P<V3>(point), s->center)) - s->radius, 0f);
  }

  public static float Sphere_GetRadius(HandleRef self) { return P<NativeSphere>(self)->radius; }

  public static void Sphere_SetRadius(HandleRef self, float value) { P<NativeSphere>(self)->radius = value; }

  public static IntPtr Sphere_GetCenter(HandleRef self) { return New(P<NativeSphere>(self)->center); }

  public static void Sphere_SetCenter(HandleRef self, HandleRef value) {
    if (IsNull(value, "Vector3")) return;
    P<NativeSphere>(self)->center = *P<V3>(value);
  }

  public static void delete_Sphere(HandleRef self) { Free(self); }

  // Rect

  private static NativeRect* fullRect;
  private static NativeRect* positiveRect;
  private static NativeRect* zeroRect;

  public static IntPtr new_Rect__SWIG_0() { return (IntPtr)Alloc<NativeRect>(); }

  public static IntPtr new_Rect__SWIG_1(HandleRef min, HandleRef max) {
    if (IsNull(min, "Vector2") || IsNull(max, "Vector2")) return IntPtr.Zero;
    return NewRect(P<V2>(min)->m_x, P<V2>(min)->m_y, P<V2>(max)->m_x, P<V2>(max)->m_y);
  }

  public static IntPtr new_Rect__SWIG_2(float left, float top, float right, float bottom) { return NewRect(left, top, right, bottom); }

  public static IntPtr new_Rect__SWIG_3(HandleRef vector) {
    if (IsNull(vector, "Vector4")) return IntPtr.Zero;
    M3D.Vector4* v = P<M3D.Vector4>(vector);
    return NewRect(v->m_x, v->m_y, v->m_z, v->m_w);
  }

  public static IntPtr new_Rect__SWIG_4(HandleRef data) {
    float* d = (float*)data.Handle;
    return NewRect(d[0], d[1], d[2], d[3]);
  }

  public static IntPtr new_Rect__SWIG_5(HandleRef rect) {
    if (IsNull(rect, "Rect")) return IntPtr.Zero;
    return New(*P<NativeRect>(rect));
  }

  public static void Rect_Define__SWIG_0(HandleRef self, HandleRef rect) {
    if (IsNull(rect, "Rect")) return;
    *P<NativeRect>(self) = *P<NativeRect>(rect);
  }

  public static void Rect_Define__SWIG_1(HandleRef self, HandleRef min, HandleRef max) {
    if (IsNull(min, "Vector2") || IsNull(max, "Vector2")) return;
    NativeRect* r = P<NativeRect>(self);
    r->min = *P<V2>(min);
    r->max = *P<V2>(max);
    r->defined = true;
  }

  public static void Rect_Define__SWIG_2(HandleRef self, HandleRef point) {
    if (IsNull(point, "Vector2")) return;
    NativeRect* r = P<NativeRect>(self);
    r->min = *P<V2>(point);
    r->max = *P<V2>(point);
    r->defined = true;
  }

  public static void Rect_Merge__SWIG_0(HandleRef self, HandleRef point) {
    if (IsNull(point, "Vector2")) return;
    RectMerge(P<NativeRect>(self), *P<V2>(point));
  }

  public static void Rect_Merge__SWIG_1(HandleRef self, HandleRef rect) {
    if (IsNull(rect, "Rect")) return;
    NativeRect* o = P<NativeRect>(rect);
    if (!o->defined) return;
    RectMerge(P<NativeRect>(self), o->min);
    RectMerge(P<NativeRect>(self), o->max);
  }

  public static void Rect_Clear(HandleRef self) { *P<NativeRect>(self) = default(NativeRect); }

  /// <summary>Keeps the overlap of the two rects; with none, the rect becomes undefined.</summary>
  public static void Rect_Clip(HandleRef self, HandleRef rect) {
    if (IsNull(rect, "Rect")) return;
    NativeRect* r = P<NativeRect>(self);
    NativeRect* o = P<NativeRect>(rect);
    if (!r->defined) return;
    r->min = M3DMath.V2(Math.Max(r->min.m_x, o->min.m_x), Math.Max(r->min.m_y, o->min.m_y));
    r->max = M3DMath.V2(Math.Min(r->max.m_x, o->max.m_x), Math.Min(r->max.m_y, o->max.m_y));
    if (!o->defined || r->min.m_x > r->max.m_x || r->min.m_y > r->max.m_y) {
      *r = default(NativeRect);
    }
  }

  public static IntPtr Rect_Center(HandleRef self) {
    NativeRect* r = P<NativeRect>(self);
    return New(M3DMath.V2((r->min.m_x + r->max.m_x) * 0.5f, (r->min.m_y + r->max.m_y) * 0.5f));
  }

  public static IntPtr Rect_Size(HandleRef self) {
    NativeRect* r = P<NativeRect>(self);
    return New(M3DMath.V2(r->max.m_x - r->min.m_x, r->max.m_y - r->min.m_y));
  }

  public static IntPtr Rect_HalSize(HandleRef self) {
    NativeRect* r = P<NativeRect>(self);
    return New(M3DMath.V2((r->max.m_x - r->min.m_x) * 0.5f, (r->max.m_y - r->min.m_y) * 0.5f));
  }

  public static bool Rect_Equals(HandleRef self, HandleRef rhs) {
    if (IsNull(rhs, "Rect")) return false;
    NativeRect* a = P<NativeRect>(self);
    NativeRect* b = P<NativeRect>(rhs);
    return a->defined == b->defined && a->min.m_x == b->min.m_x && a->min.m_y == b->min.m_y
      && a->max.m_x == b->max.m_x && a->max.m_y == b->max.m_y;
  }

  public static IntPtr Rect_IsInside(HandleRef self, HandleRef point) {
    if (IsNull(point, "Vector2")) return IntPtr.Zero;
    NativeRect* r = P<NativeRect>(self);
    V2 p = *P<V2>(point);
    bool inside = r->defined && p.m_x >= r->min.m_x && p.m_x <= r->max.m_x && p.m_y >= r->min.m_y && p.m_y <= r->max.m_y;
    return NewIntersection(inside ? INSIDE : OUTSIDE);
  }

  /// <summary>The rect's four floats: min x, min y, max x, max y.</summary>
  public static IntPtr Rect_Data(HandleRef self) { return (IntPtr)(&P<NativeRect>(self)->min); }

  public static IntPtr Rect_ToVector4(HandleRef self) {
    NativeRect* r = P<NativeRect>(self);
    M3D.Vector4 v;
    v.m_x = r->min.m_x; v.m_y = r->min.m_y; v.m_z = r->max.m_x; v.m_w = r->max.m_y;
    return New(v);
  }

  public static string Rect_Tostring(HandleRef self) {
    NativeRect* r = P<NativeRect>(self);
    return Text(r->min) + " " + Text(r->max);
  }

  public static void Rect_m_min_set(HandleRef self, HandleRef value) { P<NativeRect>(self)->min = *P<V2>(value); }

  public static IntPtr Rect_m_min_get(HandleRef self) { return (IntPtr)(&P<NativeRect>(self)->min); }

  public static void Rect_m_max_set(HandleRef self, HandleRef value) { P<NativeRect>(self)->max = *P<V2>(value); }

  public static IntPtr Rect_m_max_get(HandleRef self) { return (IntPtr)(&P<NativeRect>(self)->max); }

  public static void Rect_m_defined_set(HandleRef self, bool value) { P<NativeRect>(self)->defined = value; }

  public static bool Rect_m_defined_get(HandleRef self) { return P<NativeRect>(self)->defined; }

  /// <summary>The whole normalized screen, -1..1 on both axes.</summary>
  public static IntPtr Rect_FULL_get() {
    if (fullRect == null) fullRect = (NativeRect*)NewRect(-1f, -1f, 1f, 1f);
    return (IntPtr)fullRect;
  }

  /// <summary>The positive quarter, 0..1 on both axes.</summary>
  public static IntPtr Rect_POSITIVE_get() {
    if (positiveRect == null) positiveRect = (NativeRect*)NewRect(0f, 0f, 1f, 1f);
    return (IntPtr)positiveRect;
  }

  public static IntPtr Rect_ZERO_get() {
    if (zeroRect == null) zeroRect = (NativeRect*)NewRect(0f, 0f, 0f, 0f);
    return (IntPtr)zeroRect;
  }

  public static void delete_Rect(HandleRef self) { Free(self); }
}

}
