/*
 * Exercises the SyriNex proxy types for boxes, spheres, rectangles, vectors, matrices,
 * quaternions, colours, double vectors and string hashes, each test calling them in the patterns
 * their callers use. Vectors are compared to four decimal places through AssertVector, and
 * containment results from IsInside2 are compared with the three constants below.
 */
using System;
using SyriNex;
using Xunit;

namespace ElviLio.Tests
{
    /// <summary>
    /// The engine's math types through the SyriNex proxies, as M3DCLI, SViewBase and SViewFrame use them.
    /// </summary>
    public class SyriNexTests
    {
        /// <summary>
        /// Names for the integer results of IsInside2 as these checks read them.
        /// </summary>
        private const int Outside = 0, Intersects = 1, Inside = 2;

        private static void AssertVector(float x, float y, float z, Vector3 v)
        {
            Assert.Equal(x, v.m_x, 4);
            Assert.Equal(y, v.m_y, 4);
            Assert.Equal(z, v.m_z, 4);
        }

        [Fact]
        public void BoundingBoxMergesAndMeasures()
        {
            // As OcxHelper gathers several models' boxes: the others' corners merged into the first.
            BoundingBox box = new BoundingBox(new Vector3(0, 0, 0), new Vector3(2, 4, 6));
            BoundingBox other = new BoundingBox(new Vector3(-2, 1, 1), new Vector3(-1, 2, 8));
            // Merging the other box's two corners is enough to cover it: min becomes (-2,0,0) and
            // max (2,4,8).
            box.Merge(other.m_max);
            box.Merge(other.m_min);
            AssertVector(-2, 0, 0, box.m_min);
            AssertVector(2, 4, 8, box.m_max);
            AssertVector(0, 2, 4, box.Center());
            Assert.Equal(8f, box.Size().m_z);
            // Length is the diagonal: sizes 4, 4 and 8 give sqrt(96).
            Assert.Equal((float)Math.Sqrt(16 + 16 + 64), box.Length(), 4);
            box.m_min.m_x = -4; // m_min is a view into the box
            // After m_min.m_x = -4 the box spans -4..2 on X, so GetXLength is 6.
            Assert.Equal(6f, box.GetXLength());
        }

        [Fact]
        public void BoundingBoxInsideTests()
        {
            BoundingBox box = new BoundingBox(new Vector3(0, 0, 0), new Vector3(2, 2, 2));
            Assert.Equal(Inside, box.IsInside2(new Vector3(1, 1, 1)));
            // Points on a face count as inside.
            Assert.Equal(Inside, box.IsInside2(new Vector3(2, 1, 0)));
            Assert.Equal(Outside, box.IsInside2(new Vector3(2.01f, 1, 1)));
            Assert.Equal(Inside, box.IsInside2(new BoundingBox(0.5f, 1.5f)));
            // BoundingBox(1f, 3f) spans 1..3 on each axis, partly outside this box.
            Assert.Equal(Intersects, box.IsInside2(new BoundingBox(1f, 3f)));
            // IsInsideFast2 reports Inside for that same overlapping box, so it does not separate
            // overlap from containment.
            Assert.Equal(Inside, box.IsInsideFast2(new BoundingBox(1f, 3f)));
            Assert.Equal(Outside, box.IsInside2(new BoundingBox(3f, 4f)));
            // Two-point form: the segment from x -1 to x 3 crosses the box; moved to y 3 it misses
            // it.
            Assert.Equal(Intersects, box.IsInside2(new Vector3(-1, 1, 1), new Vector3(3, 1, 1)));
            Assert.Equal(Outside, box.IsInside2(new Vector3(-1, 3, 1), new Vector3(3, 3, 1)));
            Assert.Equal(Inside, box.IsInside2(new Sphere(new Vector3(1, 1, 1), 0.5f)));
            // A sphere at x 3 with radius 1.5 reaches x 1.5 and overlaps; at x 4 it reaches only
            // 2.5, just outside.
            Assert.Equal(Intersects, box.IsInside2(new Sphere(new Vector3(3, 1, 1), 1.5f)));
            Assert.Equal(Outside, box.IsInside2(new Sphere(new Vector3(4, 1, 1), 1.5f)));
        }

        [Fact]
        public void BoundingBoxTransformsByPlacement()
        {
            // A model placed 90 degrees about Z and moved by (10, 0, 0), as SModelManager builds it.
            Matrix3x4 placement = new Matrix3x4(new Vector3(10, 0, 0), new Quaternion(90, new Vector3(0, 0, 1)), new Vector3(1, 1, 1));
            BoundingBox box = new BoundingBox(new Vector3(0, 0, 0), new Vector3(2, 1, 1));
            // 90 degrees about Z sends (x,y) to (-y,x): X 0..2 becomes Y 0..2, Y 0..1 becomes X
            // -1..0, and +10 on X gives 9..10.
            BoundingBox moved = box.Transformed(placement);
            AssertVector(9, 0, 0, moved.m_min);
            AssertVector(10, 2, 1, moved.m_max);
            // Transformed leaves the source box unchanged; Transform changes it in place.
            AssertVector(0, 0, 0, box.m_min);
            box.Transform(placement);
            AssertVector(10, 2, 1, box.m_max);
        }

        [Fact]
        public void UndefinedBoxAndMergingIntoAnEmptyBox()
        {
            BoundingBox empty = new BoundingBox();
            Assert.False(empty.Defined());
            Assert.Equal(Outside, empty.IsInside2(new Vector3(0, 0, 0)));
            Assert.Equal(0f, empty.Length());
            // Merging an undefined box leaves this one undefined; merging a defined one adopts its
            // corners.
            empty.Merge(new BoundingBox());
            Assert.False(empty.Defined());
            empty.Merge(new BoundingBox(new Vector3(1, 2, 3), new Vector3(4, 5, 6)));
            Assert.True(empty.Defined());
            AssertVector(1, 2, 3, empty.m_min);
            AssertVector(4, 5, 6, empty.m_max);

            BoundingBox point = new BoundingBox();
            // A single point merged into an undefined box gives a zero-size box at that point.
            point.Merge(new Vector3(7, 8, 9));
            AssertVector(7, 8, 9, point.m_min);
            AssertVector(7, 8, 9, point.m_max);

            // The box is defined by now (1..4, 2..5, 3..6); clipping to a box it does not touch
            // leaves it undefined.
            empty.Clip(new BoundingBox(10f, 11f));
            Assert.False(empty.Defined());
        }

        [Fact]
        public void NullArgumentIsRethrownByTheProxy()
        {
            BoundingBox box = new BoundingBox(0f, 1f);
            // The proxy raises ArgumentNullException for a null Vector3 and clears SWIG's
            // pending-exception flag, so the next native call works and extends max to (2,2,2).
            Assert.Throws<ArgumentNullException>(() => box.Merge((Vector3)null));
            Assert.False(M3DPINVOKE.SWIGPendingException.Pending);
            box.Merge(new Vector3(2, 2, 2));
            AssertVector(2, 2, 2, box.m_max);
        }

        [Fact]
        public void SphereMergesAndTests()
        {
            Sphere sphere = new Sphere(new Vector3(0, 0, 0), 1f);
            Assert.Equal(Inside, sphere.IsInside2(new Vector3(1, 0, 0)));
            Assert.Equal(Outside, sphere.IsInside2(new Vector3(1.01f, 0, 0)));
            // Distance is measured to the surface: 3 from the centre minus radius 1 gives 2.
            Assert.Equal(2f, sphere.Distance(new Vector3(0, 3, 0)), 4);
            Assert.Equal(Intersects, sphere.IsInside2(new Sphere(new Vector3(1.5f, 0, 0), 1f)));
            // The box corners lie sqrt(0.75), about 0.87, from the centre, inside radius 1.
            Assert.Equal(Inside, sphere.IsInside2(new BoundingBox(-0.5f, 0.5f)));
            // Merging (3,0,0) makes the sphere span x -1..3: centre (1,0,0), radius 2.
            sphere.Merge(new Vector3(3, 0, 0));
            Assert.Equal(2f, sphere.GetRadius(), 4);
            AssertVector(1, 0, 0, sphere.GetCenter());

            // A sphere from a box takes the box centre and half its diagonal, sqrt(3) for a cube
            // of side 2.
            Sphere fromBox = new Sphere(new BoundingBox(new Vector3(0, 0, 0), new Vector3(2, 2, 2)));
            Assert.Equal((float)Math.Sqrt(3), fromBox.GetRadius(), 4);
            Sphere empty = new Sphere();
            // Merging into a default sphere takes the other sphere's centre.
            empty.Merge(fromBox);
            AssertVector(1, 1, 1, empty.GetCenter());
        }

        [Fact]
        public void RectMergesClipsAndTests()
        {
            // Arguments are min x, min y, max x, max y: centre x 2, height 2.
            Rect rect = new Rect(0, 0, 4, 2);
            Assert.Equal(2f, rect.Center().m_x);
            Assert.Equal(2f, rect.Size().m_y);
            // Merging (-2,3) moves min x to -2 and max y to 3.
            rect.Merge(new Vector2(-2, 3));
            Assert.True(rect.Equals(new Rect(-2, 0, 4, 3)));
            rect.Clip(new Rect(1, 1, 10, 10));
            Assert.True(rect.Equals(new Rect(1, 1, 4, 3)));
            // Clipping to a rectangle it does not overlap leaves it undefined.
            rect.Clip(new Rect(5, 5, 6, 6));
            Assert.False(rect.m_defined);
        }

        [Fact]
        public void VectorsAndMatricesAsCallersUseThem()
        {
            // OcxHelper: a placement built from translation, rotation and scale reads them back.
            Quaternion turn = new Quaternion(90, new Vector3(0, 0, 2));
            Matrix3x4 plc = new Matrix3x4(new Vector3(1, 2, 3), turn, new Vector3(2, 2, 2));
            AssertVector(1, 2, 3, plc.Translation());
            AssertVector(2, 2, 2, plc.Scale());
            Quaternion back = plc.Rotation();
            Assert.Equal(Math.Sqrt(0.5), back.m_w, 4);
            Assert.Equal(Math.Sqrt(0.5), back.m_z, 4);

            // SModel: a copy through the native address, and the parent's matrix times the child's.
            Matrix3x4 copy = new Matrix3x4();
            // FillByAddress copies the matrix from the native address of plc.
            unsafe { copy.FillByAddress((ulong)plc.Address()); }
            Matrix3x4 child = new Matrix3x4();
            child.SetTranslation(new Vector3(1, 0, 0));
            // Parent times child: (1,0,0) rotated 90 degrees about Z is (0,1,0), scaled by 2 is
            // (0,2,0), plus (1,2,3) gives (1,4,3).
            AssertVector(1, 4, 3, copy.Multiply(child).Translation());

            // SModelManager: rotation and scale set on a fresh matrix.
            Matrix3x4 rot = new Matrix3x4();
            rot.SetRotation(turn.RotationMatrix());
            Assert.Equal(Math.Sqrt(0.5), rot.Rotation().m_z, 4);
            Matrix3x4 scale = new Matrix3x4();
            scale.SetScale(new Vector3(3, 4, 5));
            AssertVector(3, 4, 5, scale.Scale());

            // AnimationManager: a path direction turned into a camera orientation.
            Vector3 dir = new Vector3(5, 0, 0).Sub(new Vector3(1, 0, 0));
            dir.Normalize();
            Vector3 up = new Vector3(0, 1, 0);
            // dir is (4,0,0) normalized to (1,0,0), so right = dir x up = (0,0,1).
            Vector3 right = dir.CrossProduct(up);
            AssertVector(0, 0, 1, right);
            Assert.False(dir.Equals(new Vector3(0, 0, 0)));
            Quaternion q = new Quaternion();
            // Arguments go row by row, so the columns are right, up and -dir; the result is -90
            // degrees about Y, which turns -Z onto +X, the path direction.
            q.FromRotationMatrix(new Matrix3(right.m_x, up.m_x, -dir.m_x, right.m_y, up.m_y, -dir.m_y, right.m_z, up.m_z, -dir.m_z));
            Assert.Equal(Math.Sqrt(0.5), q.m_w, 4);
            Assert.Equal(-Math.Sqrt(0.5), q.m_y, 4);

            // OcxHelper sets only r, g and b: a new colour is opaque.
            Color color = new Color() { m_r = 0.5f };
            // Address points at the same data the property wrote.
            unsafe { Assert.Equal(0.5f, color.Address()->m_r); }
            Assert.Equal(1f, color.m_a);
        }

        [Fact]
        public void DoubleVectorMath()
        {
            SbVec3d a = new SbVec3d(3, 0, 4);
            Assert.Equal(5.0, a.length(), 6);
            Assert.Equal(3.0, a.dot(new SbVec3d(1, 1, 0)), 6);
            SbVec3d c = new SbVec3d(1, 0, 0).cross(new SbVec3d(0, 1, 0));
            Assert.True(c.equals(new SbVec3d(0, 0, 1), 1e-9));
            // The largest component of (3,0,4) is Z, so its closest axis is Z.
            Assert.True(a.getClosestAxis().equals(new SbVec3d(0, 0, 1), 1e-9));
            // normalize returns the length before scaling, and 0 for the zero vector.
            Assert.Equal(5.0, a.normalize(), 6);
            Assert.Equal(1.0, a.length(), 6);
            Assert.Equal(0.0, new SbVec3d(0, 0, 0).normalize());
        }

        [Fact]
        public void StringHashIsStableAndDistinct()
        {
            uint hash = StringHash.Calculate("Part_1");
            Assert.Equal(hash, new StringHash("Part_1").Value());
            Assert.NotEqual(hash, StringHash.Calculate("Part_2"));
            // Tostring gives the hash as eight uppercase hex digits.
            Assert.Equal(hash.ToString("X8"), new StringHash(hash).Tostring());
            Assert.Equal(StringHash.ZERO.Value(), new StringHash("").ToHash());
        }
    }
}
