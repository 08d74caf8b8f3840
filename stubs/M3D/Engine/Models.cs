// Stand-in for the native 3D engine's scene graph (M3DLIB.dll): models with their sub-models, local
// and original placements, world transforms, bounding boxes, LOD levels, model views, bodies and
// faces, and the light, sign and camera settings a model can carry. Plain in-memory state: world
// transforms and boxes are computed from the tree, nothing is drawn.
namespace M3D
{
    using System;
    using System.Collections.Generic;
    using SyriNex;

    internal unsafe class ModelState : ShapeState
    {
        internal ModelState Parent;
        internal readonly List<ModelState> Children = new List<ModelState>();
        internal Matrix3x4 Local = M3DMath.Identity3x4();
        /// <summary>The placement the model was loaded with, in unmanaged memory (read through GetOrigPlcMatrix).</summary>
        internal readonly Matrix3x4* OrigPlc;
        /// <summary>Scratch block the world transform is computed into (read through GetWorldTransform).</summary>
        internal readonly Matrix3x4* WorldBlock;
        /// <summary>Scratch block the world bounding box is computed into.</summary>
        internal readonly M3DPINVOKE.NativeBox* BoxBlock;
        /// <summary>Triangle corners of the model's own mesh, three floats each.</summary>
        internal readonly List<float> Vertices = new List<float>();
        internal float[] TexCoords;
        internal MaterialState Material;
        internal float OrigTransparency = 1f;
        internal int DrawMode;
        internal bool NeedClip;
        internal bool InitHighlight;
        internal readonly List<int> PmiIds = new List<int>();
        internal readonly List<ModelViewState> Views = new List<ModelViewState>();
        internal readonly List<BodyState> Bodies = new List<BodyState>();
        internal LodGroupState Lod;
        internal IntPtr LodSwitchCallback;
        internal IntPtr LodSwitchUserData;
        internal string SvlPath = "";
        internal int InstanceId;
        internal bool Loaded = true;
        internal readonly List<ShapeState> Pmis = new List<ShapeState>();
        /// <summary>Scratch block the placement in the parent is copied into (read through model_getplcmatrix).</summary>
        internal readonly Matrix3x4* PlcBlock;

        // Image settings (an image is a model read through ImageModel*).
        internal string ImagePath;
        internal Vector3 ImagePosition;
        internal Vector2 ImageSize;
        internal bool AllowScale = true;
        internal bool AllowRotate = true;
        internal bool InTop;
        internal readonly Dictionary<string, string> Properties = new Dictionary<string, string>();

        // Light settings (a light is a model read through BaseLight*).
        internal float Intensity = 1f;
        internal Color LightColor = NewColor(1f, 1f, 1f, 1f);
        internal bool CastShadow;
        internal bool TurnOn = true;
        internal ulong LightId;

        // Sign settings (read through SignModel*).
        internal bool ShowSimpleSign;
        internal bool ShowAllSign;

        // Camera settings (read through CameraNode*).
        internal bool Orthographic;
        internal float Fov = 45f;

        internal ModelState() : base(64)
        {
            OrigPlc = (Matrix3x4*)NativeHeap.Register(this, sizeof(Matrix3x4));
            WorldBlock = (Matrix3x4*)NativeHeap.Register(this, sizeof(Matrix3x4));
            BoxBlock = (M3DPINVOKE.NativeBox*)NativeHeap.Register(this, sizeof(M3DPINVOKE.NativeBox));
            PlcBlock = (Matrix3x4*)NativeHeap.Register(this, sizeof(Matrix3x4));
            *OrigPlc = M3DMath.Identity3x4();
            *WorldBlock = M3DMath.Identity3x4();
        }

        internal static ModelState Of(void* p)
        {
            return NativeHeap.Get<ModelState>(p);
        }

        internal Matrix3x4 World()
        {
            return Parent == null ? Local : M3DMath.Multiply(Parent.World(), Local);
        }

        /// <summary>Moves the model so that its world transform becomes world.</summary>
        internal void SetWorld(Matrix3x4 world)
        {
            Local = Parent == null ? world : M3DMath.Multiply(Matrices.Inverse(Parent.World()), world);
        }

        internal void AddChild(ModelState child, int index)
        {
            if (child.Parent != null)
            {
                child.Parent.Children.Remove(child);
            }
            if (index < 0 || index > Children.Count)
            {
                index = Children.Count;
            }
            Children.Insert(index, child);
            child.Parent = this;
        }

        /// <summary>This model and every model below it.</summary>
        internal IEnumerable<ModelState> Subtree()
        {
            yield return this;
            foreach (ModelState child in Children)
            {
                foreach (ModelState m in child.Subtree())
                {
                    yield return m;
                }
            }
        }

        /// <summary>The world-space box around the mesh of this model and all below it (hidden ones only with includeHidden).</summary>
        internal M3DPINVOKE.NativeBox WorldBox(bool includeHidden = true)
        {
            M3DPINVOKE.NativeBox box = default(M3DPINVOKE.NativeBox);
            foreach (ModelState m in Subtree())
            {
                if (!includeHidden && !m.Visible)
                {
                    continue;
                }
                Matrix3x4 w = m.World();
                for (int i = 0; i + 2 < m.Vertices.Count; i += 3)
                {
                    Matrices.Merge(ref box, M3DMath.Transform(w, M3DMath.V3(m.Vertices[i], m.Vertices[i + 1], m.Vertices[i + 2])));
                }
            }
            return box;
        }

        internal override Vector3 Center()
        {
            M3DPINVOKE.NativeBox box = WorldBox();
            if (!box.defined)
            {
                Matrix3x4 w = World();
                return M3DMath.V3(w.m03, w.m13, w.m23);
            }
            return M3DMath.Mul(M3DMath.Add(box.min, box.max), 0.5f);
        }

        /// <summary>True when other is this model or lies below it.</summary>
        internal bool Contains(ModelState other)
        {
            for (ModelState m = other; m != null; m = m.Parent)
            {
                if (m == this)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>A deep copy: settings, mesh and sub-models (not views, LOD levels or bodies).</summary>
        internal ModelState Copy()
        {
            ModelState c = new ModelState();
            c.Name = Name;
            c.Visible = Visible;
            c.OrigVisible = OrigVisible;
            c.Selectable = Selectable;
            c.Color = Color;
            c.InitColor = InitColor;
            c.Alpha = Alpha;
            c.InitAlpha = InitAlpha;
            c.Local = Local;
            *c.OrigPlc = *OrigPlc;
            c.Vertices.AddRange(Vertices);
            c.Material = Material;
            c.OrigTransparency = OrigTransparency;
            c.DrawMode = DrawMode;
            c.SvlPath = SvlPath;
            foreach (KeyValuePair<string, string> pair in Properties)
            {
                c.Properties[pair.Key] = pair.Value;
            }
            foreach (ModelState child in Children)
            {
                c.AddChild(child.Copy(), -1);
            }
            return c;
        }

        /// <summary>The signed volume enclosed by the world-space triangles of this model and all below it.</summary>
        internal float Volume()
        {
            double volume = 0.0;
            foreach (ModelState m in Subtree())
            {
                Matrix3x4 w = m.World();
                for (int i = 0; i + 8 < m.Vertices.Count; i += 9)
                {
                    Vector3 a = M3DMath.Transform(w, M3DMath.V3(m.Vertices[i], m.Vertices[i + 1], m.Vertices[i + 2]));
                    Vector3 b = M3DMath.Transform(w, M3DMath.V3(m.Vertices[i + 3], m.Vertices[i + 4], m.Vertices[i + 5]));
                    Vector3 c = M3DMath.Transform(w, M3DMath.V3(m.Vertices[i + 6], m.Vertices[i + 7], m.Vertices[i + 8]));
                    volume += M3DMath.Dot(a, M3DMath.Cross(b, c)) / 6.0;
                }
            }
            return (float)volume;
        }

        /// <summary>The path of the model in its tree: "M3D|MAIN|PATH|0" for the root, then the ids below it.</summary>
        internal string Path()
        {
            return Parent == null ? "M3D|MAIN|PATH|0" : Parent.Path() + "|" + Id;
        }

        /// <summary>Box projection of the vertices onto texture space; false when there is no mesh.</summary>
        internal bool GenTextureCoords(bool force)
        {
            bool made = false;
            foreach (ModelState m in Subtree())
            {
                if (m.Vertices.Count == 0 || (m.TexCoords != null && !force))
                {
                    continue;
                }
                M3DPINVOKE.NativeBox box = default(M3DPINVOKE.NativeBox);
                for (int i = 0; i + 2 < m.Vertices.Count; i += 3)
                {
                    Matrices.Merge(ref box, M3DMath.V3(m.Vertices[i], m.Vertices[i + 1], m.Vertices[i + 2]));
                }
                Vector3 size = M3DMath.Sub(box.max, box.min);
                float su = size.m_x != 0f ? size.m_x : 1f, sv = size.m_y != 0f ? size.m_y : 1f;
                float[] uv = new float[m.Vertices.Count / 3 * 2];
                for (int i = 0, j = 0; i + 2 < m.Vertices.Count; i += 3, j += 2)
                {
                    uv[j] = (m.Vertices[i] - box.min.m_x) / su;
                    uv[j + 1] = (m.Vertices[i + 1] - box.min.m_y) / sv;
                }
                m.TexCoords = uv;
                made = true;
            }
            return made;
        }

        internal override void SetColor(Color c)
        {
            foreach (ModelState m in Subtree())
            {
                m.Color = c;
                m.Alpha = c.m_a;
            }
        }

        internal override void SetAlpha(float a)
        {
            foreach (ModelState m in Subtree())
            {
                m.Alpha = a;
                m.Color.m_a = a;
            }
        }

        internal override void RestoreColor()
        {
            foreach (ModelState m in Subtree())
            {
                m.Color = m.InitColor;
                m.Color.m_a = m.Alpha;
            }
        }

        internal override void RestoreAlpha()
        {
            foreach (ModelState m in Subtree())
            {
                m.Alpha = m.InitAlpha;
                m.Color.m_a = m.InitAlpha;
            }
        }

        /// <summary>Tells the model's owner that the active LOD level changed.</summary>
        internal void FireLodSwitch(int level)
        {
            if (LodSwitchCallback != IntPtr.Zero)
            {
                Callbacks.LodSwitch(LodSwitchCallback, level, LodSwitchUserData);
            }
        }
    }

    /// <summary>The LOD data of a model: the owner object GetLodGroup hands out, holding the level list.</summary>
    internal class LodGroupState : NativeObject
    {
        internal readonly LodsState Lods;

        internal LodGroupState(ModelState owner)
        {
            Lods = new LodsState(owner);
        }
    }

    /// <summary>One LOD level: a mesh of its own.</summary>
    internal class LodLevelState : NativeObject
    {
        internal readonly List<float> Vertices = new List<float>();
    }

    /// <summary>
    /// The LOD level list of a model. Unlocked, the engine shows the finest level (0); locked, the
    /// lock level. Every change of the shown level is reported through the model's switch callback.
    /// </summary>
    internal unsafe class LodsState : NativeObject
    {
        internal readonly ModelState Owner;
        internal readonly List<LodLevelState> Levels = new List<LodLevelState>();
        internal int Active = -1;
        internal int LockLevel = -1;
        internal bool Locked;

        internal LodsState(ModelState owner)
        {
            Owner = owner;
        }

        internal static LodsState Of(void* p)
        {
            return NativeHeap.Get<LodsState>(p);
        }

        /// <summary>Picks the level to show and reports a change.</summary>
        internal void Update()
        {
            int level = Levels.Count == 0 ? -1 : (Locked && LockLevel >= 0 && LockLevel < Levels.Count ? LockLevel : 0);
            if (level != Active)
            {
                Active = level;
                if (level >= 0)
                {
                    Owner.FireLodSwitch(level);
                }
            }
        }

        internal LodLevelState Insert(int index)
        {
            if (index < 0 || index > Levels.Count)
            {
                return null;
            }
            LodLevelState level = new LodLevelState();
            Levels.Insert(index, level);
            if (LockLevel >= index)
            {
                LockLevel++;
            }
            if (Active >= index)
            {
                Active++;
            }
            Update();
            return level;
        }

        internal void Delete(int index)
        {
            if (index < 0 || index >= Levels.Count)
            {
                return;
            }
            Levels.RemoveAt(index);
            if (LockLevel == index)
            {
                LockLevel = -1;
                Locked = false;
            }
            else if (LockLevel > index)
            {
                LockLevel--;
            }
            if (Active >= index)
            {
                Active = Active == index ? -2 : Active - 1;
            }
            Update();
        }

        internal void Move(int src, int dst)
        {
            if (src < 0 || src >= Levels.Count || dst < 0 || dst >= Levels.Count || src == dst)
            {
                return;
            }
            LodLevelState level = Levels[src];
            Levels.RemoveAt(src);
            Levels.Insert(dst, level);
            LockLevel = Moved(LockLevel, src, dst);
            Active = Moved(Active, src, dst);
            Update();
        }

        /// <summary>Where the level at index ends up when the level at src moves to dst.</summary>
        private static int Moved(int index, int src, int dst)
        {
            if (index == src)
            {
                return dst;
            }
            if (src < dst && index > src && index <= dst)
            {
                return index - 1;
            }
            if (dst < src && index >= dst && index < src)
            {
                return index + 1;
            }
            return index;
        }
    }

    /// <summary>A saved view of the model: its settings, the shapes it shows and its own camera.</summary>
    internal unsafe class ModelViewState : NativeObject
    {
        internal int Id;
        internal string Name = "";
        internal ModelView.ViewTypeEnum Type;
        internal int SvlUseType;
        internal readonly List<int> NoteIds = new List<int>();
        internal readonly List<int> PmiIds = new List<int>();
        internal readonly List<int> SignIds = new List<int>();
        internal readonly List<int> SectionIds = new List<int>();
        internal readonly ModelState Camera = new ModelState();
        internal bool InitView;
        internal bool UpDataModel;
        internal bool UpDataCamera;
        /// <summary>The view camera the view restores; null until a scene camera was stored in it.</summary>
        internal CameraState ViewCamera;
        /// <summary>Placement and visibility of the scene's models as the view stores them.</summary>
        internal readonly Dictionary<ModelState, Matrix3x4> Placements = new Dictionary<ModelState, Matrix3x4>();
        internal readonly Dictionary<ModelState, bool> Visibility = new Dictionary<ModelState, bool>();

        internal ModelViewState()
        {
            Id = (int)Ids.Next();
        }

        internal static ModelViewState Of(void* p)
        {
            return NativeHeap.Get<ModelViewState>(p);
        }
    }

    internal class BodyState : ShapeState
    {
        internal ModelState Model;
        internal readonly List<FaceState> Faces = new List<FaceState>();
        internal readonly List<EdgeState> Edges = new List<EdgeState>();
    }

    internal class FaceState : ShapeState
    {
        internal BodyState Body;
        internal GeometryAttributeState Attribute;
    }

    internal class EdgeState : ShapeState
    {
        internal BodyState Body;
        internal Vector3 Start;
        internal Vector3 End;
    }

    /// <summary>What the engine knows of a face's surface: its kind.</summary>
    internal class GeometryAttributeState : NativeObject
    {
        internal GeoAttrTypeEnum Type;
    }
}
