// Stand-in for the native 3D engine's measures, notes and sketch geometry (M3DLIB.dll): points,
// lines and curves, measures computed from the shapes they are taken on (distance, angle, diameter),
// and notes with their annotation settings. The values are computed from the shapes' geometry;
// nothing is drawn.
namespace M3D
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    internal class PointState : ShapeState
    {
        internal Vector3 Position;
        internal float Size = 1f;
        internal int DrawType;

        internal override Vector3 Center()
        {
            return Position;
        }
    }

    internal class Line3DState : ShapeState
    {
        internal Vector3 Start;
        internal Vector3 End;
        internal int Width = 1;
        internal int Style;
        internal bool FrontAway;

        internal override Vector3 Center()
        {
            return M3DMath.Mul(M3DMath.Add(Start, End), 0.5f);
        }
    }

    /// <summary>A curve through points; paths are curves too.</summary>
    internal class CurveState : ShapeState
    {
        internal readonly List<Vector3> Points = new List<Vector3>();
        internal int LineStyle = 1;
        internal bool FrontAway;

        internal override Vector3 Center()
        {
            Vector3 sum = M3DMath.V3(0f, 0f, 0f);
            foreach (Vector3 p in Points)
            {
                sum = M3DMath.Add(sum, p);
            }
            return Points.Count == 0 ? sum : M3DMath.Mul(sum, 1f / Points.Count);
        }
    }

    /// <summary>A measure, or a note (notes are measures of the note types, read through Note*).</summary>
    internal class MeasureState : ShapeState
    {
        internal ViewState View;
        internal int Type;
        internal float Value;
        internal string Text = "";
        internal Vector3 TextPosition;
        internal readonly List<PointState> Points = new List<PointState>();
        internal readonly List<Line3DState> Lines = new List<Line3DState>();
        internal bool NeedClip;
        internal int AnnotationType;
        internal bool LeaderLine;
        internal bool Envelope;
        internal bool Stub;
        internal bool Fixed;
        internal float Gap;
        internal Vector2 ImagePosition;
        internal Color FrameColor;
        internal Color FillColor;
        internal int TagType;

        internal static unsafe MeasureState Of(void* p)
        {
            return NativeHeap.Get<MeasureState>(p);
        }

        internal void AddPoint(Vector3 p)
        {
            PointState point = new PointState();
            point.Position = p;
            Points.Add(point);
        }

        internal void AddLine(Vector3 a, Vector3 b)
        {
            Line3DState line = new Line3DState();
            line.Start = a;
            line.End = b;
            Lines.Add(line);
        }

        /// <summary>
        /// Measures between two shapes: a distance (types 1 to 10) between their nearest reference
        /// points, or an angle (types 50 to 52) between their directions. Null when a shape is
        /// unknown or has no direction for an angle.
        /// </summary>
        internal static MeasureState Between(ShapeState first, ShapeState second, int type, ViewState view)
        {
            if (first == null || second == null)
            {
                return null;
            }
            MeasureState m = new MeasureState();
            m.View = view;
            m.Type = type;
            if (type >= 50 && type < 60)
            {
                Vector3 d1, d2;
                if (!Direction(first, out d1) || !Direction(second, out d2))
                {
                    m.Remove();
                    return null;
                }
                double cos = M3DMath.Dot(d1, d2) / (M3DMath.Length(d1) * M3DMath.Length(d2));
                m.Value = (float)(Math.Acos(Math.Max(-1.0, Math.Min(1.0, cos))) * 180.0 / Math.PI);
                m.Text = m.Value.ToString("F2", CultureInfo.InvariantCulture) + "°";
                Vector3 o1 = Origin(first), o2 = Origin(second);
                m.AddLine(o1, M3DMath.Add(o1, d1));
                m.AddLine(o2, M3DMath.Add(o2, d2));
                m.TextPosition = M3DMath.Mul(M3DMath.Add(first.Center(), second.Center()), 0.5f);
                return m;
            }
            Vector3 a, b;
            Nearest(first, second, out a, out b);
            m.Value = M3DMath.Length(M3DMath.Sub(b, a));
            m.Text = m.Value.ToString("F2", CultureInfo.InvariantCulture);
            m.AddPoint(a);
            m.AddPoint(b);
            m.AddLine(a, b);
            m.TextPosition = M3DMath.Mul(M3DMath.Add(a, b), 0.5f);
            return m;
        }

        /// <summary>Diameter (type 60) or radius (61) of the circle through a curve's points.</summary>
        internal static MeasureState Circle(ShapeState shape, int type, ViewState view)
        {
            CurveState curve = shape as CurveState;
            if (curve == null || curve.Points.Count < 3)
            {
                return null;
            }
            Vector3 center = curve.Center();
            float r = 0f;
            foreach (Vector3 p in curve.Points)
            {
                r += M3DMath.Length(M3DMath.Sub(p, center));
            }
            r /= curve.Points.Count;
            MeasureState m = new MeasureState();
            m.View = view;
            m.Type = type;
            m.Value = type == 61 ? r : 2f * r;
            m.Text = m.Value.ToString("F2", CultureInfo.InvariantCulture);
            m.AddPoint(center);
            m.AddLine(center, curve.Points[0]);
            m.TextPosition = center;
            return m;
        }

        /// <summary>
        /// The properties of one shape as "key::value" entries joined by ";;": id and name, and
        /// for a model its size and volume, for a point its position. Null for a null shape.
        /// </summary>
        internal static MeasureState Properties(ShapeState shape, int type, ViewState view)
        {
            if (shape == null)
            {
                return null;
            }
            MeasureState m = new MeasureState();
            m.View = view;
            m.Type = type;
            System.Text.StringBuilder text = new System.Text.StringBuilder();
            text.Append("ID::").Append(shape.Id).Append(";;Name::").Append(shape.Name);
            ModelState model = shape as ModelState;
            if (model != null)
            {
                SyriNex.M3DPINVOKE.NativeBox box = model.WorldBox();
                Vector3 size = box.defined ? M3DMath.Sub(box.max, box.min) : M3DMath.V3(0f, 0f, 0f);
                text.Append(";;Size::").Append(Format(size));
                text.Append(";;Volume::").Append(Math.Abs(model.Volume()).ToString("F2", CultureInfo.InvariantCulture));
            }
            PointState point = shape as PointState;
            if (point != null)
            {
                text.Append(";;Position::").Append(Format(point.Position));
            }
            m.Text = text.ToString();
            m.TextPosition = shape.Center();
            return m;
        }

        private static string Format(Vector3 v)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:F2} {1:F2} {2:F2}", v.m_x, v.m_y, v.m_z);
        }

        /// <summary>Where a shape's direction starts: a line's start, a curve's first point.</summary>
        private static Vector3 Origin(ShapeState s)
        {
            Line3DState line = s as Line3DState;
            if (line != null)
            {
                return line.Start;
            }
            CurveState curve = s as CurveState;
            return curve != null && curve.Points.Count > 0 ? curve.Points[0] : s.Center();
        }

        private static bool Direction(ShapeState s, out Vector3 d)
        {
            Line3DState line = s as Line3DState;
            if (line != null)
            {
                d = M3DMath.Sub(line.End, line.Start);
                return M3DMath.Length(d) > 0f;
            }
            CurveState curve = s as CurveState;
            if (curve != null && curve.Points.Count >= 2)
            {
                d = M3DMath.Sub(curve.Points[curve.Points.Count - 1], curve.Points[0]);
                return M3DMath.Length(d) > 0f;
            }
            d = default(Vector3);
            return false;
        }

        /// <summary>The nearest points of two shapes (a point, a line segment or a shape's centre).</summary>
        private static void Nearest(ShapeState first, ShapeState second, out Vector3 a, out Vector3 b)
        {
            Line3DState l1 = first as Line3DState, l2 = second as Line3DState;
            if (l1 != null && l2 == null)
            {
                b = second.Center();
                a = OnSegment(l1, b);
                return;
            }
            if (l2 != null && l1 == null)
            {
                a = first.Center();
                b = OnSegment(l2, a);
                return;
            }
            if (l1 != null)
            {
                // Segment to segment: the nearest of the endpoint-to-segment distances.
                a = l1.Start;
                b = OnSegment(l2, a);
                Vector3[] ends = { l1.End, l2.Start, l2.End };
                for (int i = 0; i < ends.Length; i++)
                {
                    Vector3 q = OnSegment(i == 0 ? l2 : l1, ends[i]);
                    if (M3DMath.Length(M3DMath.Sub(q, ends[i])) < M3DMath.Length(M3DMath.Sub(b, a)))
                    {
                        a = i == 0 ? ends[i] : q;
                        b = i == 0 ? q : ends[i];
                    }
                }
                return;
            }
            a = first.Center();
            b = second.Center();
        }

        private static Vector3 OnSegment(Line3DState line, Vector3 p)
        {
            Vector3 d = M3DMath.Sub(line.End, line.Start);
            float len2 = M3DMath.Dot(d, d);
            if (len2 == 0f)
            {
                return line.Start;
            }
            float t = Math.Max(0f, Math.Min(1f, M3DMath.Dot(M3DMath.Sub(p, line.Start), d) / len2));
            return M3DMath.Add(line.Start, M3DMath.Mul(d, t));
        }

        /// <summary>The measure's value as the viewer hands it out in XML.</summary>
        internal string ToXml()
        {
            return string.Format(CultureInfo.InvariantCulture,
                "<Measure id=\"{0}\" type=\"{1}\"><Value>{2}</Value><Text>{3}</Text></Measure>",
                Id, Type, Value.ToString("R", CultureInfo.InvariantCulture), System.Security.SecurityElement.Escape(Text));
        }
    }
}
