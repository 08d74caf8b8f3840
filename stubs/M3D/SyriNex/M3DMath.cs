// Stand-in for the native 3D engine's math routines (M3DLIB.dll) on the value blocks of
// ValueBlocks.cs: vector, quaternion and matrix operations used by M3DPINVOKE (and open to the rest
// of the engine stand-in in this assembly).
namespace M3D {

using System;

internal static class M3DMath {

  internal static Vector2 V2(float x, float y) {
    Vector2 v; v.m_x = x; v.m_y = y; return v;
  }

  internal static Vector3 V3(float x, float y, float z) {
    Vector3 v; v.m_x = x; v.m_y = y; v.m_z = z; return v;
  }

  internal static Vector3 Add(Vector3 a, Vector3 b) { return V3(a.m_x + b.m_x, a.m_y + b.m_y, a.m_z + b.m_z); }

  internal static Vector3 Sub(Vector3 a, Vector3 b) { return V3(a.m_x - b.m_x, a.m_y - b.m_y, a.m_z - b.m_z); }

  internal static Vector3 Mul(Vector3 a, float s) { return V3(a.m_x * s, a.m_y * s, a.m_z * s); }

  internal static float Dot(Vector3 a, Vector3 b) { return a.m_x * b.m_x + a.m_y * b.m_y + a.m_z * b.m_z; }

  internal static float Length(Vector3 a) { return (float)Math.Sqrt(Dot(a, a)); }

  internal static Vector3 Cross(Vector3 a, Vector3 b) {
    return V3(a.m_y * b.m_z - a.m_z * b.m_y, a.m_z * b.m_x - a.m_x * b.m_z, a.m_x * b.m_y - a.m_y * b.m_x);
  }

  /// <summary>The unit vector along a; a zero vector stays zero.</summary>
  internal static Vector3 Normalized(Vector3 a) {
    float len = Length(a);
    return len > 0f ? Mul(a, 1f / len) : a;
  }

  internal static Vector3 Min(Vector3 a, Vector3 b) {
    return V3(Math.Min(a.m_x, b.m_x), Math.Min(a.m_y, b.m_y), Math.Min(a.m_z, b.m_z));
  }

  internal static Vector3 Max(Vector3 a, Vector3 b) {
    return V3(Math.Max(a.m_x, b.m_x), Math.Max(a.m_y, b.m_y), Math.Max(a.m_z, b.m_z));
  }

  internal static Matrix3x4 Identity3x4() {
    Matrix3x4 m = default(Matrix3x4);
    m.m00 = m.m11 = m.m22 = 1f;
    return m;
  }

  /// <summary>Rotation matrix of a quaternion (normalized first).</summary>
  internal static Matrix3 RotationMatrix(Quaternion q) {
    float n = (float)Math.Sqrt(q.m_w * q.m_w + q.m_x * q.m_x + q.m_y * q.m_y + q.m_z * q.m_z);
    float w = 1f, x = 0f, y = 0f, z = 0f;
    if (n > 0f) {
      w = q.m_w / n; x = q.m_x / n; y = q.m_y / n; z = q.m_z / n;
    }
    Matrix3 m;
    m.m00 = 1f - 2f * (y * y + z * z); m.m01 = 2f * (x * y - w * z); m.m02 = 2f * (x * z + w * y);
    m.m10 = 2f * (x * y + w * z); m.m11 = 1f - 2f * (x * x + z * z); m.m12 = 2f * (y * z - w * x);
    m.m20 = 2f * (x * z - w * y); m.m21 = 2f * (y * z + w * x); m.m22 = 1f - 2f * (x * x + y * y);
    return m;
  }

  /// <summary>Quaternion of a rotation matrix.</summary>
  internal static Quaternion FromRotationMatrix(Matrix3 m) {
    Quaternion q;
    float t = m.m00 + m.m11 + m.m22;
    if (t > 0f) {
      float s = (float)Math.Sqrt(t + 1f) * 2f;
      q.m_w = 0.25f * s; q.m_x = (m.m21 - m.m12) / s; q.m_y = (m.m02 - m.m20) / s; q.m_z = (m.m10 - m.m01) / s;
    } else if (m.m00 > m.m11 && m.m00 > m.m22) {
      float s = (float)Math.Sqrt(1f + m.m00 - m.m11 - m.m22) * 2f;
      q.m_w = (m.m21 - m.m12) / s; q.m_x = 0.25f * s; q.m_y = (m.m01 + m.m10) / s; q.m_z = (m.m02 + m.m20) / s;
    } else if (m.m11 > m.m22) {
      float s = (float)Math.Sqrt(1f + m.m11 - m.m00 - m.m22) * 2f;
      q.m_w = (m.m02 - m.m20) / s; q.m_x = (m.m01 + m.m10) / s; q.m_y = 0.25f * s; q.m_z = (m.m12 + m.m21) / s;
    } else {
      float s = (float)Math.Sqrt(1f + m.m22 - m.m00 - m.m11) * 2f;
      q.m_w = (m.m10 - m.m01) / s; q.m_x = (m.m02 + m.m20) / s; q.m_y = (m.m12 + m.m21) / s; q.m_z = 0.25f * s;
    }
    return q;
  }

  /// <summary>Rotation of angle degrees about axis.</summary>
  internal static Quaternion FromAngleAxis(float angle, Vector3 axis) {
    Vector3 n = Normalized(axis);
    double half = angle * Math.PI / 360.0;
    float s = (float)Math.Sin(half);
    Quaternion q;
    q.m_w = (float)Math.Cos(half); q.m_x = n.m_x * s; q.m_y = n.m_y * s; q.m_z = n.m_z * s;
    return q;
  }

  internal static Matrix3 Rotation3x3(Matrix3x4 m) {
    Matrix3 r;
    r.m00 = m.m00; r.m01 = m.m01; r.m02 = m.m02;
    r.m10 = m.m10; r.m11 = m.m11; r.m12 = m.m12;
    r.m20 = m.m20; r.m21 = m.m21; r.m22 = m.m22;
    return r;
  }

  /// <summary>The scale of an affine matrix: the lengths of the columns of its 3x3 part.</summary>
  internal static Vector3 Scale(Matrix3x4 m) {
    return V3((float)Math.Sqrt(m.m00 * m.m00 + m.m10 * m.m10 + m.m20 * m.m20),
              (float)Math.Sqrt(m.m01 * m.m01 + m.m11 * m.m11 + m.m21 * m.m21),
              (float)Math.Sqrt(m.m02 * m.m02 + m.m12 * m.m12 + m.m22 * m.m22));
  }

  /// <summary>The rotation of an affine matrix, with its scale divided out.</summary>
  internal static Quaternion Rotation(Matrix3x4 m) {
    Vector3 s = Scale(m);
    float ix = s.m_x != 0f ? 1f / s.m_x : 0f, iy = s.m_y != 0f ? 1f / s.m_y : 0f, iz = s.m_z != 0f ? 1f / s.m_z : 0f;
    Matrix3 r = Rotation3x3(m);
    r.m00 *= ix; r.m10 *= ix; r.m20 *= ix;
    r.m01 *= iy; r.m11 *= iy; r.m21 *= iy;
    r.m02 *= iz; r.m12 *= iz; r.m22 *= iz;
    return FromRotationMatrix(r);
  }

  /// <summary>Affine matrix of translation, then rotation, then scale: T * R * S.</summary>
  internal static Matrix3x4 Compose(Vector3 t, Quaternion q, Vector3 s) {
    Matrix3 r = RotationMatrix(q);
    Matrix3x4 m;
    m.m00 = r.m00 * s.m_x; m.m01 = r.m01 * s.m_y; m.m02 = r.m02 * s.m_z; m.m03 = t.m_x;
    m.m10 = r.m10 * s.m_x; m.m11 = r.m11 * s.m_y; m.m12 = r.m12 * s.m_z; m.m13 = t.m_y;
    m.m20 = r.m20 * s.m_x; m.m21 = r.m21 * s.m_y; m.m22 = r.m22 * s.m_z; m.m23 = t.m_z;
    return m;
  }

  /// <summary>Product a * b of two affine matrices (b applied first).</summary>
  internal static Matrix3x4 Multiply(Matrix3x4 a, Matrix3x4 b) {
    Matrix3x4 m;
    m.m00 = a.m00 * b.m00 + a.m01 * b.m10 + a.m02 * b.m20;
    m.m01 = a.m00 * b.m01 + a.m01 * b.m11 + a.m02 * b.m21;
    m.m02 = a.m00 * b.m02 + a.m01 * b.m12 + a.m02 * b.m22;
    m.m03 = a.m00 * b.m03 + a.m01 * b.m13 + a.m02 * b.m23 + a.m03;
    m.m10 = a.m10 * b.m00 + a.m11 * b.m10 + a.m12 * b.m20;
    m.m11 = a.m10 * b.m01 + a.m11 * b.m11 + a.m12 * b.m21;
    m.m12 = a.m10 * b.m02 + a.m11 * b.m12 + a.m12 * b.m22;
    m.m13 = a.m10 * b.m03 + a.m11 * b.m13 + a.m12 * b.m23 + a.m13;
    m.m20 = a.m20 * b.m00 + a.m21 * b.m10 + a.m22 * b.m20;
    m.m21 = a.m20 * b.m01 + a.m21 * b.m11 + a.m22 * b.m21;
    m.m22 = a.m20 * b.m02 + a.m21 * b.m12 + a.m22 * b.m22;
    m.m23 = a.m20 * b.m03 + a.m21 * b.m13 + a.m22 * b.m23 + a.m23;
    return m;
  }

  /// <summary>The point p transformed by m.</summary>
  internal static Vector3 Transform(Matrix3x4 m, Vector3 p) {
    return V3(m.m00 * p.m_x + m.m01 * p.m_y + m.m02 * p.m_z + m.m03,
              m.m10 * p.m_x + m.m11 * p.m_y + m.m12 * p.m_z + m.m13,
              m.m20 * p.m_x + m.m21 * p.m_y + m.m22 * p.m_z + m.m23);
  }

  internal static Matrix3x4 To3x4(Matrix3 r) {
    Matrix3x4 m = default(Matrix3x4);
    m.m00 = r.m00; m.m01 = r.m01; m.m02 = r.m02;
    m.m10 = r.m10; m.m11 = r.m11; m.m12 = r.m12;
    m.m20 = r.m20; m.m21 = r.m21; m.m22 = r.m22;
    return m;
  }

  internal static Matrix4 ToMatrix4(Matrix3x4 m) {
    Matrix4 r;
    r.m00 = m.m00; r.m01 = m.m01; r.m02 = m.m02; r.m03 = m.m03;
    r.m10 = m.m10; r.m11 = m.m11; r.m12 = m.m12; r.m13 = m.m13;
    r.m20 = m.m20; r.m21 = m.m21; r.m22 = m.m22; r.m23 = m.m23;
    r.m30 = 0f; r.m31 = 0f; r.m32 = 0f; r.m33 = 1f;
    return r;
  }
}

}
