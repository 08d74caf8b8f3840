// Stand-in for the native 3D engine's SWIG entry points (M3DLIB.dll) of SbVec3d (a double-precision
// 3D vector) and StringHash (a 32-bit hash of a string): blocks in unmanaged memory, math computed here.
namespace SyriNex {

using System;
using System.Globalization;
using System.Runtime.InteropServices;
using M3DMath = M3D.M3DMath;
using V3 = M3D.Vector3;

public unsafe partial class M3DPINVOKE {

  /// <summary>Three doubles: x, y, z.</summary>
  internal struct NativeVec3d {
    public double x;
    public double y;
    public double z;
  }

  internal static NativeVec3d Vec3d(double x, double y, double z) {
    NativeVec3d v;
    v.x = x; v.y = y; v.z = z;
    return v;
  }

  internal static double Dot(NativeVec3d* a, NativeVec3d* b) {
    return a->x * b->x + a->y * b->y + a->z * b->z;
  }

  // SbVec3d

  public static IntPtr new_SbVec3d__SWIG_0() { return (IntPtr)Alloc<NativeVec3d>(); }

  public static IntPtr new_SbVec3d__SWIG_1(HandleRef v) {
    double* d = (double*)v.Handle;
    return New(Vec3d(d[0], d[1], d[2]));
  }

  public static IntPtr new_SbVec3d__SWIG_2(double x, double y, double z) { return New(Vec3d(x, y, z)); }

  public static IntPtr new_SbVec3d__SWIG_3(HandleRef v) {
    if (IsNull(v, "Vector3")) return IntPtr.Zero;
    V3* f = P<V3>(v);
    return New(Vec3d(f->m_x, f->m_y, f->m_z));
  }

  public static IntPtr SbVec3d_setValue__SWIG_0(HandleRef self, HandleRef v) {
    double* d = (double*)v.Handle;
    *P<NativeVec3d>(self) = Vec3d(d[0], d[1], d[2]);
    return self.Handle;
  }

  public static IntPtr SbVec3d_setValue__SWIG_1(HandleRef self, double x, double y, double z) {
    *P<NativeVec3d>(self) = Vec3d(x, y, z);
    return self.Handle;
  }

  /// <summary>The point with barycentric coordinates b in the triangle v0, v1, v2.</summary>
  public static IntPtr SbVec3d_setValue__SWIG_2(HandleRef self, HandleRef barycentric, HandleRef v0, HandleRef v1, HandleRef v2) {
    if (IsNull(barycentric, "SbVec3d") || IsNull(v0, "SbVec3d") || IsNull(v1, "SbVec3d") || IsNull(v2, "SbVec3d")) return IntPtr.Zero;
    NativeVec3d* b = P<NativeVec3d>(barycentric);
    NativeVec3d* a0 = P<NativeVec3d>(v0);
    NativeVec3d* a1 = P<NativeVec3d>(v1);
    NativeVec3d* a2 = P<NativeVec3d>(v2);
    *P<NativeVec3d>(self) = Vec3d(a0->x * b->x + a1->x * b->y + a2->x * b->z,
                                  a0->y * b->x + a1->y * b->y + a2->y * b->z,
                                  a0->z * b->x + a1->z * b->y + a2->z * b->z);
    return self.Handle;
  }

  public static IntPtr SbVec3d_setValue__SWIG_3(HandleRef self, HandleRef v) {
    if (IsNull(v, "Vector3")) return IntPtr.Zero;
    V3* f = P<V3>(v);
    *P<NativeVec3d>(self) = Vec3d(f->m_x, f->m_y, f->m_z);
    return self.Handle;
  }

  public static IntPtr SbVec3d_getValue__SWIG_0(HandleRef self) { return self.Handle; }

  public static void SbVec3d_getValue__SWIG_1(HandleRef self, HandleRef x, HandleRef y, HandleRef z) {
    if (IsNull(x, "double") || IsNull(y, "double") || IsNull(z, "double")) return;
    NativeVec3d* v = P<NativeVec3d>(self);
    *(double*)x.Handle = v->x;
    *(double*)y.Handle = v->y;
    *(double*)z.Handle = v->z;
  }

  public static IntPtr SbVec3d_cross(HandleRef self, HandleRef v) {
    if (IsNull(v, "SbVec3d")) return IntPtr.Zero;
    NativeVec3d* a = P<NativeVec3d>(self);
    NativeVec3d* b = P<NativeVec3d>(v);
    return New(Vec3d(a->y * b->z - a->z * b->y, a->z * b->x - a->x * b->z, a->x * b->y - a->y * b->x));
  }

  public static double SbVec3d_dot(HandleRef self, HandleRef v) {
    if (IsNull(v, "SbVec3d")) return 0.0;
    return Dot(P<NativeVec3d>(self), P<NativeVec3d>(v));
  }

  /// <summary>True when the two points lie no farther apart than tolerance.</summary>
  public static bool SbVec3d_equals(HandleRef self, HandleRef v, double tolerance) {
    if (IsNull(v, "SbVec3d")) return false;
    NativeVec3d* a = P<NativeVec3d>(self);
    NativeVec3d* b = P<NativeVec3d>(v);
    NativeVec3d d = Vec3d(a->x - b->x, a->y - b->y, a->z - b->z);
    return Dot(&d, &d) <= tolerance * tolerance;
  }

  /// <summary>The signed unit axis (±X, ±Y or ±Z) nearest in direction to this vector.</summary>
  public static IntPtr SbVec3d_getClosestAxis(HandleRef self) {
    NativeVec3d* v = P<NativeVec3d>(self);
    double ax = Math.Abs(v->x), ay = Math.Abs(v->y), az = Math.Abs(v->z);
    if (ax >= ay && ax >= az) return New(Vec3d(v->x < 0 ? -1 : 1, 0, 0));
    if (ay >= az) return New(Vec3d(0, v->y < 0 ? -1 : 1, 0));
    return New(Vec3d(0, 0, v->z < 0 ? -1 : 1));
  }

  public static double SbVec3d_length(HandleRef self) { return Math.Sqrt(Dot(P<NativeVec3d>(self), P<NativeVec3d>(self))); }

  public static double SbVec3d_sqrLength(HandleRef self) { return Dot(P<NativeVec3d>(self), P<NativeVec3d>(self)); }

  public static void SbVec3d_negate(HandleRef self) {
    NativeVec3d* v = P<NativeVec3d>(self);
    *v = Vec3d(-v->x, -v->y, -v->z);
  }

  /// <summary>Scales the vector to unit length and returns its former length; a zero vector stays zero.</summary>
  public static double SbVec3d_normalize(HandleRef self) {
    NativeVec3d* v = P<NativeVec3d>(self);
    double len = Math.Sqrt(Dot(v, v));
    if (len > 0.0) {
      *v = Vec3d(v->x / len, v->y / len, v->z / len);
    }
    return len;
  }

  public static void delete_SbVec3d(HandleRef self) { Free(self); }

  // StringHash: a 32-bit FNV-1a hash of the string's UTF-8 bytes; the empty or null string hashes to 0.

  private static uint* zeroHash;

  public static IntPtr new_StringHash__SWIG_0() { return (IntPtr)Alloc<uint>(); }

  public static IntPtr new_StringHash__SWIG_1(HandleRef rhs) {
    if (IsNull(rhs, "StringHash")) return IntPtr.Zero;
    return New(*P<uint>(rhs));
  }

  public static IntPtr new_StringHash__SWIG_2(uint value) { return New(value); }

  public static IntPtr new_StringHash__SWIG_3(string str) { return New(StringHash_Calculate(str)); }

  public static uint StringHash_Value(HandleRef self) { return *P<uint>(self); }

  public static uint StringHash_ToHash(HandleRef self) { return *P<uint>(self); }

  /// <summary>The hash as eight hexadecimal digits.</summary>
  public static string StringHash_Tostring(HandleRef self) {
    return (*P<uint>(self)).ToString("X8", CultureInfo.InvariantCulture);
  }

  public static uint StringHash_Calculate(string str) {
    if (string.IsNullOrEmpty(str)) return 0;
    uint hash = 2166136261;
    foreach (byte b in System.Text.Encoding.UTF8.GetBytes(str)) {
      hash ^= b;
      hash *= 16777619;
    }
    return hash;
  }

  public static IntPtr StringHash_ZERO_get() {
    if (zeroHash == null) zeroHash = Alloc<uint>();
    return (IntPtr)zeroHash;
  }

  public static void delete_StringHash(HandleRef self) { Free(self); }
}

}
