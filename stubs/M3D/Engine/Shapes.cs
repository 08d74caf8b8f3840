// Stand-in for the native 3D engine's shape objects (M3DLIB.dll): the common state of every shape
// (id, name, visibility, selection, colour, alpha), the id creator that numbers them, and the lookup
// of shapes by id. Plain in-memory state; nothing is drawn.
namespace M3D
{
    using System;
    using System.Collections.Generic;

    /// <summary>Numbers every shape the engine creates, from 1 upwards.</summary>
    internal static class Ids
    {
        private static readonly object Sync = new object();
        private static uint last;

        internal static uint Next()
        {
            lock (Sync)
            {
                return ++last;
            }
        }

        /// <summary>The highest id handed out so far.</summary>
        internal static uint Last
        {
            get
            {
                lock (Sync)
                {
                    return last;
                }
            }
        }
    }

    /// <summary>A shape: what every model, body, face, measure, note and sketch element holds.</summary>
    internal class ShapeState : NativeObject
    {
        private static readonly object Sync = new object();
        private static readonly Dictionary<uint, ShapeState> ById = new Dictionary<uint, ShapeState>();

        internal readonly uint Id;
        internal string Name = "";
        internal bool Visible = true;
        internal bool OrigVisible = true;
        internal bool Selected;
        internal bool Selectable = true;
        internal Color Color;
        internal Color InitColor;
        internal float Alpha = 1f;
        internal float InitAlpha = 1f;
        internal ulong CreateId;
        internal int UsedCount = 1;
        internal int SvlId = -1;

        internal ShapeState() : this(16)
        {
        }

        internal ShapeState(int size) : base(size)
        {
            Id = Ids.Next();
            Color = InitColor = NewColor(1f, 1f, 1f, 1f);
            lock (Sync)
            {
                ById[Id] = this;
            }
        }

        internal static Color NewColor(float r, float g, float b, float a)
        {
            Color c;
            c.m_r = r;
            c.m_g = g;
            c.m_b = b;
            c.m_a = a;
            return c;
        }

        /// <summary>The shape with this id, or null when there is none (or it was removed).</summary>
        internal static ShapeState Find(uint id)
        {
            ShapeState shape;
            lock (Sync)
            {
                ById.TryGetValue(id, out shape);
            }
            return shape;
        }

        /// <summary>Every shape the id lookup holds, at this moment.</summary>
        internal static List<ShapeState> All()
        {
            lock (Sync)
            {
                return new List<ShapeState>(ById.Values);
            }
        }

        /// <summary>Takes the shape out of the id lookup; its memory stays valid for holders.</summary>
        internal virtual void Remove()
        {
            lock (Sync)
            {
                ShapeState current;
                if (ById.TryGetValue(Id, out current) && current == this)
                {
                    ById.Remove(Id);
                }
            }
        }

        internal virtual void SetColor(Color c)
        {
            Color = c;
        }

        internal virtual void SetAlpha(float a)
        {
            Alpha = a;
            Color.m_a = a;
        }

        internal virtual void RestoreColor()
        {
            Color = InitColor;
            Color.m_a = Alpha;
        }

        internal virtual void RestoreAlpha()
        {
            Alpha = InitAlpha;
            Color.m_a = InitAlpha;
        }

        internal virtual void SetVisible(bool visible)
        {
            Visible = visible;
        }

        /// <summary>A reference point for measures: the centre of what the shape covers.</summary>
        internal virtual Vector3 Center()
        {
            return M3DMath.V3(0f, 0f, 0f);
        }
    }
}
