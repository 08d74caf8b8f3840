// Stand-in for the native 3D engine's SWIG entry points (M3DLIB.dll) of the vector, colour,
// quaternion and matrix classes: each object is its value block (ValueBlocks.cs) in unmanaged memory.
namespace SyriNex {

using System;
using System.Runtime.InteropServices;
using M3DMath = M3D.M3DMath;
using V2 = M3D.Vector2;
using V3 = M3D.Vector3;
using Col = M3D.Color;
using Quat = M3D.Quaternion;
using M3 = M3D.Matrix3;
using M34 = M3D.Matrix3x4;
using M4 = M3D.Matrix4;

public unsafe partial class M3DPINVOKE {

  // Vector2

  public static IntPtr new_Vector2__SWIG_0() { return (IntPtr)Alloc<V2>(); }

  public static IntPtr new_Vector2__SWIG_1(float x, float y) { return New(M3DMath.V2(x, y)); }

  public static void Vector2_m_x_set(HandleRef self, float value) { P<V2>(self)->m_x = value; }

  public static float Vector2_m_x_get(HandleRef self) { return P<V2>(self)->m_x; }

  public static void Vector2_m_y_set(HandleRef self, float value) { P<V2>(self)->m_y = value; }

  public static float Vector2_m_y_get(HandleRef self) { return P<V2>(self)->m_y; }

  public static void delete_Vector2(HandleRef self) { Free(self); }

  // Vector3

  public static IntPtr new_Vector3__SWIG_0() { return (IntPtr)Alloc<V3>(); }

  public static IntPtr new_Vector3__SWIG_1(float x, float y, float z) { return New(M3DMath.V3(x, y, z)); }

  public static void Vector3_m_x_set(HandleRef self, float value) { P<V3>(self)->m_x = value; }

  public static float Vector3_m_x_get(HandleRef self) { return P<V3>(self)->m_x; }

  public static void Vector3_m_y_set(HandleRef self, float value) { P<V3>(self)->m_y = value; }

  public static float Vector3_m_y_get(HandleRef self) { return P<V3>(self)->m_y; }

  public static void Vector3_m_z_set(HandleRef self, float value) { P<V3>(self)->m_z = value; }

  public static float Vector3_m_z_get(HandleRef self) { return P<V3>(self)->m_z; }

  public static float Vector3_Length(HandleRef self) { return M3DMath.Length(*P<V3>(self)); }

  public static void Vector3_Normalize(HandleRef self) { *P<V3>(self) = M3DMath.Normalized(*P<V3>(self)); }

  public static IntPtr Vector3_CrossProduct(HandleRef self, HandleRef rhs) {
    if (IsNull(rhs, "Vector3")) return IntPtr.Zero;
    return New(M3DMath.Cross(*P<V3>(self), *P<V3>(rhs)));
  }

  public static IntPtr Vector3_Sub(HandleRef self, HandleRef rhs) {
    if (IsNull(rhs, "Vector3")) return IntPtr.Zero;
    return New(M3DMath.Sub(*P<V3>(self), *P<V3>(rhs)));
  }

  public static bool Vector3_Equals(HandleRef self, HandleRef rhs) {
    if (IsNull(rhs, "Vector3")) return false;
    V3* a = P<V3>(self);
    V3* b = P<V3>(rhs);
    return a->m_x == b->m_x && a->m_y == b->m_y && a->m_z == b->m_z;
  }

  public static void delete_Vector3(HandleRef self) { Free(self); }

  // Vector4

  public static void delete_Vector4(HandleRef self) { Free(self); }

  // Color: a new colour is opaque white.

  public static IntPtr new_Color__SWIG_0() {
    Col c;
    c.m_r = 1f; c.m_g = 1f; c.m_b = 1f; c.m_a = 1f;
    return New(c);
  }

  public static IntPtr new_Color__SWIG_1(float r, float g, float b, float a) {
    Col c;
    c.m_r = r; c.m_g = g; c.m_b = b; c.m_a = a;
    return New(c);
  }

  public static string Color_Tostring(HandleRef self) {
    Col* c = P<Col>(self);
    return c->m_r + " " + c->m_g + " " + c->m_b + " " + c->m_a;
  }

  public static void Color_m_r_set(HandleRef self, float value) { P<Col>(self)->m_r = value; }

  public static float Color_m_r_get(HandleRef self) { return P<Col>(self)->m_r; }

  public static void Color_m_g_set(HandleRef self, float value) { P<Col>(self)->m_g = value; }

  public static float Color_m_g_get(HandleRef self) { return P<Col>(self)->m_g; }

  public static void Color_m_b_set(HandleRef self, float value) { P<Col>(self)->m_b = value; }

  public static float Color_m_b_get(HandleRef self) { return P<Col>(self)->m_b; }

  public static void Color_m_a_set(HandleRef self, float value) { P<Col>(self)->m_a = value; }

  public static float Color_m_a_get(HandleRef self) { return P<Col>(self)->m_a; }

  public static IntPtr Color_Address(HandleRef self) { return self.Handle; }

  public static void delete_Color(HandleRef self) { Free(self); }

  // Quaternion: a new quaternion is the identity rotation.

  public static IntPtr new_Quaternion__SWIG_0() {
    Quat q = default(Quat);
    q.m_w = 1f;
    return New(q);
  }

  public static IntPtr new_Quaternion__SWIG_1(float w, float x, float y, float z) {
    Quat q;
    q.m_w = w; q.m_x = x; q.m_y = y; q.m_z = z;
    return New(q);
  }

  public static IntPtr new_Quaternion__SWIG_2(float angle, HandleRef axis) {
    if (IsNull(axis, "Vector3")) return IntPtr.Zero;
    return New(M3DMath.FromAngleAxis(angle, *P<V3>(axis)));
  }

  public static void Quaternion_m_w_set(HandleRef self, float value) { P<Quat>(self)->m_w = value; }

  public static float Quaternion_m_w_get(HandleRef self) { return P<Quat>(self)->m_w; }

  public static void Quaternion_m_x_set(HandleRef self, float value) { P<Quat>(self)->m_x = value; }

  public static float Quaternion_m_x_get(HandleRef self) { return P<Quat>(self)->m_x; }

  public static void Quaternion_m_y_set(HandleRef self, float value) { P<Quat>(self)->m_y = value; }

  public static float Quaternion_m_y_get(HandleRef self) { return P<Quat>(self)->m_y; }

  public static void Quaternion_m_z_set(HandleRef self, float value) { P<Quat>(self)->m_z = value; }

  public static float Quaternion_m_z_get(HandleRef self) { return P<Quat>(self)->m_z; }

  public static IntPtr Quaternion_RotationMatrix(HandleRef self) { return New(M3DMath.RotationMatrix(*P<Quat>(self))); }

  public static void Quaternion_FromRotationMatrix(HandleRef self, HandleRef matrix) {
    if (IsNull(matrix, "Matrix3")) return;
    *P<Quat>(self) = M3DMath.FromRotationMatrix(*P<M3>(matrix));
  }

  public static IntPtr Quaternion_Address(HandleRef self) { return self.Handle; }

  public static void delete_Quaternion(HandleRef self) { Free(self); }

  // Matrix3

  public static IntPtr new_Matrix3(float v00, float v01, float v02, float v10, float v11, float v12, float v20, float v21, float v22) {
    M3 m;
    m.m00 = v00; m.m01 = v01; m.m02 = v02;
    m.m10 = v10; m.m11 = v11; m.m12 = v12;
    m.m20 = v20; m.m21 = v21; m.m22 = v22;
    return New(m);
  }

  public static void delete_Matrix3(HandleRef self) { Free(self); }

  // Matrix3x4: a new matrix is the identity.

  public static IntPtr new_Matrix3x4__SWIG_0() { return New(M3DMath.Identity3x4()); }

  public static IntPtr new_Matrix3x4__SWIG_1(HandleRef translation, HandleRef rotation, HandleRef scale) {
    if (IsNull(translation, "Vector3") || IsNull(rotation, "Quaternion") || IsNull(scale, "Vector3")) return IntPtr.Zero;
    return New(M3DMath.Compose(*P<V3>(translation), *P<Quat>(rotation), *P<V3>(scale)));
  }

  /// <summary>Copies the matrix stored at memoryAddress into this one.</summary>
  public static void Matrix3x4_FillByAddress(HandleRef self, ulong memoryAddress) {
    *P<M34>(self) = *(M34*)memoryAddress;
  }

  public static IntPtr Matrix3x4_Address(HandleRef self) { return self.Handle; }

  public static IntPtr Matrix3x4_Multiply(HandleRef self, HandleRef rhs) {
    if (IsNull(rhs, "Matrix3x4")) return IntPtr.Zero;
    return New(M3DMath.Multiply(*P<M34>(self), *P<M34>(rhs)));
  }

  public static void Matrix3x4_SetTranslation(HandleRef self, HandleRef translation) {
    if (IsNull(translation, "Vector3")) return;
    M34* m = P<M34>(self);
    V3* t = P<V3>(translation);
    m->m03 = t->m_x; m->m13 = t->m_y; m->m23 = t->m_z;
  }

  /// <summary>Replaces the 3x3 part with the rotation matrix; the translation stays.</summary>
  public static void Matrix3x4_SetRotation(HandleRef self, HandleRef rotation) {
    if (IsNull(rotation, "Matrix3")) return;
    M34* m = P<M34>(self);
    M3* r = P<M3>(rotation);
    m->m00 = r->m00; m->m01 = r->m01; m->m02 = r->m02;
    m->m10 = r->m10; m->m11 = r->m11; m->m12 = r->m12;
    m->m20 = r->m20; m->m21 = r->m21; m->m22 = r->m22;
  }

  /// <summary>Sets the diagonal of the 3x3 part to the scale.</summary>
  public static void Matrix3x4_SetScale(HandleRef self, HandleRef scale) {
    if (IsNull(scale, "Vector3")) return;
    M34* m = P<M34>(self);
    V3* s = P<V3>(scale);
    m->m00 = s->m_x; m->m11 = s->m_y; m->m22 = s->m_z;
  }

  public static IntPtr Matrix3x4_Translation(HandleRef self) {
    M34* m = P<M34>(self);
    return New(M3DMath.V3(m->m03, m->m13, m->m23));
  }

  public static IntPtr Matrix3x4_Rotation(HandleRef self) { return New(M3DMath.Rotation(*P<M34>(self))); }

  public static IntPtr Matrix3x4_Scale(HandleRef self) { return New(M3DMath.Scale(*P<M34>(self))); }

  public static IntPtr Matrix3x4_ToMatrix4(HandleRef self) { return New(M3DMath.ToMatrix4(*P<M34>(self))); }

  public static void delete_Matrix3x4(HandleRef self) { Free(self); }

  // Matrix4

  public static bool Matrix4_Equals(HandleRef self, HandleRef rhs) {
    if (IsNull(rhs, "Matrix4")) return false;
    float* a = (float*)self.Handle;
    float* b = (float*)rhs.Handle;
    for (int i = 0; i < 16; i++) {
      if (a[i] != b[i]) return false;
    }
    return true;
  }

  public static void delete_Matrix4(HandleRef self) { Free(self); }

  // Plane

  public static void delete_Plane(HandleRef self) { Free(self); }
}

}
