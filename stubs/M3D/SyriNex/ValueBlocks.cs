// Stand-in for the native 3D engine's math value blocks (M3DLIB.dll): the memory layouts that the
// SyriNex proxies point at and that M3DCLI reads and writes through typed pointers. Plain float blocks.
namespace M3D
{
    /// <summary>Two floats: x, y.</summary>
    public struct Vector2
    {
        public float m_x;
        public float m_y;
    }

    /// <summary>Three floats: x, y, z.</summary>
    public struct Vector3
    {
        public float m_x;
        public float m_y;
        public float m_z;
    }

    /// <summary>Four floats: x, y, z, w.</summary>
    public struct Vector4
    {
        public float m_x;
        public float m_y;
        public float m_z;
        public float m_w;
    }

    /// <summary>Four floats: red, green, blue, alpha, each 0..1.</summary>
    public struct Color
    {
        public float m_r;
        public float m_g;
        public float m_b;
        public float m_a;
    }

    /// <summary>Four floats: w, x, y, z.</summary>
    public struct Quaternion
    {
        public float m_w;
        public float m_x;
        public float m_y;
        public float m_z;
    }

    /// <summary>3x3 matrix, row-major: m_rc is row r, column c.</summary>
    public struct Matrix3
    {
        public float m00, m01, m02;
        public float m10, m11, m12;
        public float m20, m21, m22;
    }

    /// <summary>3x4 affine matrix, row-major: the 3x3 part is rotation and scale, column 3 the translation.</summary>
    public struct Matrix3x4
    {
        public float m00, m01, m02, m03;
        public float m10, m11, m12, m13;
        public float m20, m21, m22, m23;
    }

    /// <summary>4x4 matrix, row-major.</summary>
    public struct Matrix4
    {
        public float m00, m01, m02, m03;
        public float m10, m11, m12, m13;
        public float m20, m21, m22, m23;
        public float m30, m31, m32, m33;
    }

    /// <summary>Plane n·p + d = 0, n of unit length.</summary>
    public struct Plane
    {
        public Vector3 m_normal;
        public float m_d;
    }
}
