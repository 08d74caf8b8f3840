// Stand-in for the native 3D engine's view camera (M3DLIB.dll): position, orientation, zoom and
// projection of a view's camera, fitting it to a box, the standard view directions, orbit, zoom
// and pan from pointer moves, and the ray through a screen point that picking casts. The camera
// looks along its local -Z with +Y up. Computed; nothing is drawn.
namespace M3D
{
    using System;
    using SyriNex;

    internal class CameraState
    {
        internal Vector3 Position = M3DMath.V3(0f, 0f, 10f);
        internal Quaternion Rotation = Identity();
        /// <summary>Zoom of the parallel projection: the view shows 1/zoom of what it shows at zoom 1.</summary>
        internal Vector3 Zoom = M3DMath.V3(1f, 1f, 1f);
        /// <summary>0 parallel, 1 perspective.</summary>
        internal int Projection = 1;
        /// <summary>Vertical field of view in degrees.</summary>
        internal float Fov = 45f;
        /// <summary>Distance from the camera to the point it turns about, along its view.</summary>
        internal float Distance = 10f;

        internal static Quaternion Identity()
        {
            Quaternion q;
            q.m_w = 1f;
            q.m_x = q.m_y = q.m_z = 0f;
            return q;
        }

        internal CameraState Copy()
        {
            return (CameraState)MemberwiseClone();
        }

        internal void CopyFrom(CameraState other)
        {
            Position = other.Position;
            Rotation = other.Rotation;
            Zoom = other.Zoom;
            Projection = other.Projection;
            Fov = other.Fov;
            Distance = other.Distance;
        }

        internal Vector3 Forward()
        {
            return Rotate(Rotation, M3DMath.V3(0f, 0f, -1f));
        }

        internal Vector3 Up()
        {
            return Rotate(Rotation, M3DMath.V3(0f, 1f, 0f));
        }

        internal Vector3 Right()
        {
            return Rotate(Rotation, M3DMath.V3(1f, 0f, 0f));
        }

        /// <summary>The point the camera turns about: Distance ahead of it.</summary>
        internal Vector3 Target()
        {
            return M3DMath.Add(Position, M3DMath.Mul(Forward(), Distance));
        }

        internal static Vector3 Rotate(Quaternion q, Vector3 v)
        {
            Matrix3 m = M3DMath.RotationMatrix(q);
            return M3DMath.V3(m.m00 * v.m_x + m.m01 * v.m_y + m.m02 * v.m_z,
                              m.m10 * v.m_x + m.m11 * v.m_y + m.m12 * v.m_z,
                              m.m20 * v.m_x + m.m21 * v.m_y + m.m22 * v.m_z);
        }

        /// <summary>The product a * b (b applied first).</summary>
        internal static Quaternion Multiply(Quaternion a, Quaternion b)
        {
            Quaternion q;
            q.m_w = a.m_w * b.m_w - a.m_x * b.m_x - a.m_y * b.m_y - a.m_z * b.m_z;
            q.m_x = a.m_w * b.m_x + a.m_x * b.m_w + a.m_y * b.m_z - a.m_z * b.m_y;
            q.m_y = a.m_w * b.m_y - a.m_x * b.m_z + a.m_y * b.m_w + a.m_z * b.m_x;
            q.m_z = a.m_w * b.m_z + a.m_x * b.m_y - a.m_y * b.m_x + a.m_z * b.m_w;
            return q;
        }

        /// <summary>The orientation that looks along forward with up as near to up as it can be.</summary>
        internal static Quaternion LookRotation(Vector3 forward, Vector3 up)
        {
            Vector3 back = M3DMath.Normalized(M3DMath.Mul(forward, -1f));
            Vector3 right = M3DMath.Cross(up, back);
            if (M3DMath.Length(right) < 1e-6f)
            {
                right = M3DMath.Cross(M3DMath.V3(0f, 0f, 1f), back);
                if (M3DMath.Length(right) < 1e-6f)
                {
                    right = M3DMath.V3(1f, 0f, 0f);
                }
            }
            right = M3DMath.Normalized(right);
            Vector3 trueUp = M3DMath.Cross(back, right);
            Matrix3 m;
            m.m00 = right.m_x; m.m01 = trueUp.m_x; m.m02 = back.m_x;
            m.m10 = right.m_y; m.m11 = trueUp.m_y; m.m12 = back.m_y;
            m.m20 = right.m_z; m.m21 = trueUp.m_z; m.m22 = back.m_z;
            return M3DMath.FromRotationMatrix(m);
        }

        /// <summary>Half the height the view shows at its target, in world units.</summary>
        internal float HalfHeight()
        {
            float zoom = Zoom.m_x > 0f ? Zoom.m_x : 1f;
            return Distance * (float)Math.Tan(Fov * Math.PI / 360.0) / (Projection == 0 ? zoom : 1f);
        }

        /// <summary>Moves the camera back along its view until the sphere around box fills the view.</summary>
        internal void Fit(M3DPINVOKE.NativeBox box)
        {
            if (!box.defined)
            {
                return;
            }
            Vector3 center = M3DMath.Mul(M3DMath.Add(box.min, box.max), 0.5f);
            float radius = M3DMath.Length(M3DMath.Sub(box.max, box.min)) * 0.5f;
            if (radius <= 0f)
            {
                radius = 1f;
            }
            Distance = radius / (float)Math.Sin(Fov * Math.PI / 360.0);
            Zoom = M3DMath.V3(1f, 1f, 1f);
            Position = M3DMath.Sub(center, M3DMath.Mul(Forward(), Distance));
        }

        /// <summary>Turns the camera about center: yaw degrees about worldUp, then pitch degrees about its right axis.</summary>
        internal void Orbit(Vector3 center, float yaw, float pitch, Vector3 worldUp)
        {
            Quaternion turn = Multiply(M3DMath.FromAngleAxis(yaw, worldUp), M3DMath.FromAngleAxis(pitch, Right()));
            Position = M3DMath.Add(center, Rotate(turn, M3DMath.Sub(Position, center)));
            Rotation = Multiply(turn, Rotation);
            float along = M3DMath.Dot(M3DMath.Sub(center, Position), Forward());
            if (along > 1e-4f)
            {
                Distance = along;
            }
        }

        /// <summary>Zooms by factor (above 1 nearer): a perspective camera moves toward its target, a parallel one scales its zoom.</summary>
        internal void Dolly(float factor)
        {
            if (factor <= 0f)
            {
                return;
            }
            if (Projection == 0)
            {
                Zoom = M3DMath.Mul(Zoom, factor);
                return;
            }
            Vector3 target = Target();
            Distance /= factor;
            Position = M3DMath.Sub(target, M3DMath.Mul(Forward(), Distance));
        }

        /// <summary>Slides the camera so the scene follows a pointer move of dx, dy pixels on a view height pixels high.</summary>
        internal void Pan(float dx, float dy, int height)
        {
            float unit = 2f * HalfHeight() / Math.Max(1, height);
            Vector3 move = M3DMath.Add(M3DMath.Mul(Right(), -dx * unit), M3DMath.Mul(Up(), dy * unit));
            Position = M3DMath.Add(Position, move);
        }

        /// <summary>The ray through screen point x, y of a width x height view (y down).</summary>
        internal void Ray(float x, float y, int width, int height, out Vector3 origin, out Vector3 direction)
        {
            float aspect = (float)Math.Max(1, width) / Math.Max(1, height);
            float nx = 2f * x / Math.Max(1, width) - 1f;
            float ny = 1f - 2f * y / Math.Max(1, height);
            if (Projection == 0)
            {
                float half = HalfHeight();
                origin = M3DMath.Add(Position, M3DMath.Add(M3DMath.Mul(Right(), nx * half * aspect), M3DMath.Mul(Up(), ny * half)));
                direction = Forward();
                return;
            }
            float tan = (float)Math.Tan(Fov * Math.PI / 360.0);
            origin = Position;
            direction = M3DMath.Normalized(M3DMath.Add(Forward(), M3DMath.Add(M3DMath.Mul(Right(), nx * tan * aspect), M3DMath.Mul(Up(), ny * tan))));
        }

        /// <summary>The screen point of p in a width x height view; false when p lies behind the camera.</summary>
        internal bool Project(Vector3 p, int width, int height, out float x, out float y)
        {
            float aspect = (float)Math.Max(1, width) / Math.Max(1, height);
            Vector3 v = M3DMath.Sub(p, Position);
            float depth = M3DMath.Dot(v, Forward());
            float half = Projection == 0 ? HalfHeight() : depth * (float)Math.Tan(Fov * Math.PI / 360.0);
            x = y = 0f;
            if (depth <= 0f || half <= 0f)
            {
                return false;
            }
            x = (M3DMath.Dot(v, Right()) / (half * aspect) + 1f) * 0.5f * Math.Max(1, width);
            y = (1f - M3DMath.Dot(v, Up()) / half) * 0.5f * Math.Max(1, height);
            return true;
        }

        /// <summary>Where the ray first meets box, as a distance along it; false when it misses.</summary>
        internal static bool Hit(Vector3 origin, Vector3 direction, M3DPINVOKE.NativeBox box, out float distance)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            distance = 0f;
            if (!box.defined)
            {
                return false;
            }
            float[] o = { origin.m_x, origin.m_y, origin.m_z };
            float[] d = { direction.m_x, direction.m_y, direction.m_z };
            float[] min = { box.min.m_x, box.min.m_y, box.min.m_z };
            float[] max = { box.max.m_x, box.max.m_y, box.max.m_z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < min[i] || o[i] > max[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near > far || far < 0f)
            {
                return false;
            }
            distance = Math.Max(near, 0f);
            return true;
        }
    }
}
