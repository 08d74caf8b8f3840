// Stand-in for the native 3D engine's view (M3DLIB.dll), the part its viewer facade drives: the
// renderer settings and frame count, the background, the open file with its package items and the
// parts of it sent on request, the camera and navigation, picking against the models' bounding
// boxes, the selection, saved views, explosion, clip planes, the notes' properties, the animation
// records and the memory states. Plain in-memory state; nothing is drawn.
namespace M3D
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Xml;
    using SyriNex;

    /// <summary>A path animation the view plays: what moves along which scene path, for how long.</summary>
    internal class PathAnimationState
    {
        internal string Target;
        internal ulong PathId;
        internal int Time;
        internal bool Reverse;
        internal readonly List<Vector3> Keys = new List<Vector3>();
    }

    internal unsafe partial class ViewState
    {
        /// <summary>Read states the read end reports.</summary>
        internal const int ReadOk = 0;
        internal const int ReadMissing = -1;
        internal const int ReadCancelled = -2;

        /// <summary>The memory the engine allows itself; its memory state is the share of it in use.</summary>
        internal const long MemoryBudget = 1024L * 1024 * 1024;

        /// <summary>How near, in pixels, a pointer must come to a measure or point to pick it.</summary>
        internal const float PickRadius = 10f;

        /// <summary>The package item each part of a file is read from, by extension.</summary>
        private static readonly Dictionary<LoadedCallbackType, string> PartItems = new Dictionary<LoadedCallbackType, string>
        {
            { LoadedCallbackType.View, ".view" },
            { LoadedCallbackType.Note, ".note" },
            { LoadedCallbackType.Measure, ".measure" },
            { LoadedCallbackType.PMI, ".pmi" },
            { LoadedCallbackType.Section, ".section" },
            { LoadedCallbackType.HotSpot, ".hotspot" },
            { LoadedCallbackType.Geometry, ".geometry" },
            { LoadedCallbackType.Group, ".group" },
            { LoadedCallbackType.ModelAttribute, ".attribute" },
            { LoadedCallbackType.UserDefinedAttribute, ".userattribute" },
            { LoadedCallbackType.GeometryAttribute, ".geoattribute" },
            { LoadedCallbackType.InstanceName, ".instancename" },
            { LoadedCallbackType.Bom, ".bom" },
            { LoadedCallbackType.Light, ".light" },
        };

        /// <summary>Block the scene box is computed into (read through View_GetSceneBox).</summary>
        internal readonly M3DPINVOKE.NativeBox* BoxBlock = (M3DPINVOKE.NativeBox*)NativeHeap.Register(new object(), sizeof(M3DPINVOKE.NativeBox));

        // Renderer
        internal bool RendererReady;
        internal int Width = 1;
        internal int Height = 1;
        internal int StereoMode;
        internal float PupillaryDistanceFactor = 1f;
        internal string GlobalEffect = "";
        internal int DrawMode;
        internal bool Dirty = true;
        private readonly Queue<long> frames = new Queue<long>();
        /// <summary>The screen rectangle around the scene, as last computed.</summary>
        internal float ScreenBoxX, ScreenBoxY, ScreenBoxWidth, ScreenBoxHeight;
        internal IntPtr RefreshCallback;
        internal IntPtr GuiCallback;
        internal IntPtr ModelSelectedCallback;
        internal IntPtr ReadEndCallback;
        internal IntPtr ReadEndUserData;
        internal string LastGuiCommand = "";

        // Background
        internal Color TopColor = ShapeState.NewColor(1f, 1f, 1f, 1f);
        internal Color BottomColor = ShapeState.NewColor(0.75f, 0.75f, 0.75f, 1f);
        internal string BackgroundImage = "";
        internal int BackgroundImageStyle;
        internal string WaterMark = "";
        internal int WaterMarkStyle;
        internal string Skybox = "";
        internal bool UseColor = true;
        internal bool UseImage;
        internal bool UseSkybox;
        internal bool UseWaterMark;

        // The open file
        internal string FilePath = "";
        internal List<KeyValuePair<string, byte[]>> Items = new List<KeyValuePair<string, byte[]>>();
        internal volatile bool Cancelled;
        internal float ReadPercent;
        internal string ReadError = "";
        internal ulong Uuid;
        internal string AnimationXml = "";
        internal string MaterialTemplate = "";
        internal bool AttributesLoaded;
        internal readonly bool[] PartLoaded = new bool[18];
        internal bool ReaderOpen;
        internal byte[] FillBuffer;
        internal int LoadedMemoryState = -1;

        // Camera and navigation
        internal readonly CameraState Camera = new CameraState();
        /// <summary>The camera the scene was opened with.</summary>
        internal CameraState HomeCamera;
        internal Vector3 RotationCenter;
        internal bool CustomCenter;
        internal int RotateType;
        /// <summary>0 walks through the model, 1 is the plain view, as at the start.</summary>
        internal int WalkThrough = 1;
        internal bool CameraMoved;
        private float[] lastPoints;

        // Selection
        internal int SelectType;
        internal readonly List<ShapeState> Selection = new List<ShapeState>();
        internal uint PreSelected;

        // Views, explosion, notes' properties, animation records
        internal ModelViewState DefaultView;
        internal ModelViewState CurrentView;
        internal readonly Dictionary<ModelState, Matrix3x4> Exploded = new Dictionary<ModelState, Matrix3x4>();
        internal readonly Dictionary<string, Dictionary<string, string>> ObjectProperties = new Dictionary<string, Dictionary<string, string>>();
        internal readonly List<PathAnimationState> PathAnimations = new List<PathAnimationState>();
        internal readonly Dictionary<int, List<string>> StepTargets = new Dictionary<int, List<string>>();
        internal readonly List<ModelState> InitAnimationModels = new List<ModelState>();
        internal readonly Dictionary<ModelState, Matrix3x4> ObjectStates = new Dictionary<ModelState, Matrix3x4>();

        // Renderer

        /// <summary>Counts a drawn frame; the frame rate is the number drawn in the last second.</summary>
        internal void Render()
        {
            Dirty = false;
            lock (frames)
            {
                frames.Enqueue(Stopwatch.GetTimestamp());
                TrimFrames();
            }
        }

        internal float Fps()
        {
            lock (frames)
            {
                TrimFrames();
                return frames.Count;
            }
        }

        private void TrimFrames()
        {
            long now = Stopwatch.GetTimestamp();
            while (frames.Count > 0 && now - frames.Peek() > Stopwatch.Frequency)
            {
                frames.Dequeue();
            }
        }

        /// <summary>Asks the host to redraw for time milliseconds.</summary>
        internal void RequestRedraw(int time)
        {
            Dirty = true;
            if (RefreshCallback != IntPtr.Zero)
            {
                Callbacks.Refresh(RefreshCallback, time);
            }
        }

        /// <summary>Runs a GUI command: the engine reports each command it runs to the host's GUI as an ANSI message.</summary>
        internal void RunGuiCommand(string command)
        {
            LastGuiCommand = command ?? "";
            if (GuiCallback == IntPtr.Zero)
            {
                return;
            }
            byte[] bytes = Encoding.Default.GetBytes(LastGuiCommand);
            IntPtr buffer = Marshal.AllocHGlobal(bytes.Length + 1);
            try
            {
                Marshal.Copy(bytes, 0, buffer, bytes.Length);
                ((byte*)buffer)[bytes.Length] = 0;
                Callbacks.Gui(GuiCallback, buffer, bytes.Length);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        /// <summary>The screen rectangle around the projected corners of the scene box (empty when nothing is in front of the camera).</summary>
        internal void UpdateScreenBox()
        {
            M3DPINVOKE.NativeBox box = SceneBox();
            float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
            for (int i = 0; box.defined && i < 8; i++)
            {
                float x, y;
                if (Camera.Project(M3DPINVOKE.Corner(&box, i), Width, Height, out x, out y))
                {
                    minX = Math.Min(minX, x);
                    minY = Math.Min(minY, y);
                    maxX = Math.Max(maxX, x);
                    maxY = Math.Max(maxY, y);
                }
            }
            bool any = minX <= maxX;
            ScreenBoxX = any ? minX : 0f;
            ScreenBoxY = any ? minY : 0f;
            ScreenBoxWidth = any ? maxX - minX : 0f;
            ScreenBoxHeight = any ? maxY - minY : 0f;
        }

        // The open file

        /// <summary>Opens model data held in memory, an STL file or an SVLX package, as a top model above its part.</summary>
        internal bool OpenBuffer(byte[] data)
        {
            ModelState part = new ModelState();
            List<KeyValuePair<string, byte[]>> items = ModelFiles.ReadItems(data);
            ModelFiles.ReadMesh(items.Count > 0 ? ".svlx" : ".stl", data, part.Vertices);
            return Load(ModelFiles.Top(part), "", items);
        }

        /// <summary>Opens several files as one scene, each file a sub-model of it; false when none exists.</summary>
        internal bool OpenMany(string[] paths)
        {
            ModelState top = new ModelState();
            List<KeyValuePair<string, byte[]>> items = new List<KeyValuePair<string, byte[]>>();
            string first = null;
            foreach (string path in paths ?? new string[0])
            {
                if (!string.IsNullOrEmpty(path) && File.Exists(path))
                {
                    first = first ?? path;
                    top.AddChild(ModelFiles.Read(path), -1);
                    items.AddRange(ModelFiles.ReadItems(File.ReadAllBytes(path)));
                }
            }
            if (first == null)
            {
                EndRead(ReadMissing, "None of the files exists.");
                return false;
            }
            top.Name = Path.GetFileNameWithoutExtension(first);
            return Load(top, first, items);
        }

        /// <summary>
        /// Makes top the scene read from path: the view starts from the scene's default view, the
        /// load notifications are sent and the read end reports the state. A cancel during the read
        /// drops the scene.
        /// </summary>
        internal bool Load(ModelState top, string path, List<KeyValuePair<string, byte[]>> items)
        {
            Cancelled = false;
            FireLoaded(LoadedCallbackType.BeginLoad, "open", 0, 0);
            Close();
            ReadPercent = 0f;
            Top = top;
            FilePath = path;
            Items = items;
            AnimationXml = ItemText(".animation");
            Uuid = BitConverter.ToUInt64(Guid.NewGuid().ToByteArray(), 0);
            int instance = 0;
            foreach (ModelState m in top.Subtree())
            {
                m.InstanceId = ++instance;
            }
            ReadPercent = 50f;
            if (Cancelled)
            {
                Close();
                EndRead(ReadCancelled, "The read of " + path + " was cancelled.");
                return false;
            }
            Camera.CopyFrom(new CameraState());
            Camera.Fit(SceneBox());
            HomeCamera = Camera.Copy();
            RotationCenter = top.Center();
            DefaultView = new ModelViewState();
            DefaultView.Name = "Default";
            DefaultView.Type = ModelView.ViewTypeEnum.VIEW_TYPE_DEFAULT;
            StoreView(DefaultView, true, true);
            CurrentView = DefaultView;
            LoadedMemoryState = MemoryState();
            FireLoaded(LoadedCallbackType.Scene, Top.Name, 1, 0);
            FireLoaded(LoadedCallbackType.Mesh, Top.Name, 1, 0);
            FireLoaded(LoadedCallbackType.Bom, ModelFiles.Bom(Top), 1, 0);
            ReadPercent = 100f;
            EndRead(ReadOk, "");
            RequestRedraw(0);
            return true;
        }

        /// <summary>Reports the end of a read to the host with its state; error tells what went wrong.</summary>
        internal void EndRead(int state, string error)
        {
            ReadError = error ?? "";
            if (ReadEndCallback != IntPtr.Zero)
            {
                Callbacks.ReadEnd(ReadEndCallback, state, ReadEndUserData);
            }
        }

        /// <summary>Empties the scene and forgets everything read from the file.</summary>
        internal void Close()
        {
            ClearSelection();
            PreSelected = 0;
            Exploded.Clear();
            Top = null;
            FilePath = "";
            Items = new List<KeyValuePair<string, byte[]>>();
            AnimationXml = "";
            MaterialTemplate = "";
            AttributesLoaded = false;
            Array.Clear(PartLoaded, 0, PartLoaded.Length);
            ReadPercent = 0f;
            Uuid = 0;
            DefaultView = null;
            CurrentView = null;
            CustomCenter = false;
            ObjectProperties.Clear();
            PathAnimations.Clear();
            StepTargets.Clear();
            InitAnimationModels.Clear();
            ObjectStates.Clear();
            Sections.Planes.Clear();
            Sections.Draggers.Clear();
        }

        /// <summary>The package item called name, or the first whose name ends with name when byExtension; null when there is none.</summary>
        internal byte[] Item(string name, bool byExtension)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            foreach (KeyValuePair<string, byte[]> item in Items)
            {
                string full = item.Key.Replace('\\', '/');
                string leaf = full.Substring(full.LastIndexOf('/') + 1);
                bool match = byExtension ? leaf.EndsWith(name, StringComparison.OrdinalIgnoreCase)
                    : string.Equals(full, name, StringComparison.OrdinalIgnoreCase) || string.Equals(leaf, name, StringComparison.OrdinalIgnoreCase);
                if (match)
                {
                    return item.Value;
                }
            }
            return null;
        }

        /// <summary>The UTF-8 text of the item with this extension; empty when there is none.</summary>
        internal string ItemText(string extension)
        {
            byte[] data = Item(extension, true);
            return data != null ? Encoding.UTF8.GetString(data) : "";
        }

        /// <summary>Sends one part of the file as its load notification (the text of its item, empty when the file has none); the part then counts as loaded.</summary>
        internal void SendPart(LoadedCallbackType type)
        {
            string extension;
            string data = type == LoadedCallbackType.Animation ? AnimationXml : PartItems.TryGetValue(type, out extension) ? ItemText(extension) : "";
            PartLoaded[(int)type] = true;
            FireLoaded(type, data, 1, 0);
        }

        /// <summary>Reads the file's model attributes ("key::value" entries joined by ";;") into the top model.</summary>
        internal void LoadAttributes()
        {
            if (Top == null)
            {
                return;
            }
            foreach (string entry in ItemText(".attribute").Split(new[] { ";;" }, StringSplitOptions.RemoveEmptyEntries))
            {
                int at = entry.IndexOf("::", StringComparison.Ordinal);
                if (at > 0)
                {
                    Top.Properties[entry.Substring(0, at)] = entry.Substring(at + 2);
                }
            }
            AttributesLoaded = true;
        }

        /// <summary>Writes the scene as an SVLX package at path, keeping the items of the package at source; 0 when written, -1 when not.</summary>
        internal int SaveSvlx(string source, string path)
        {
            if (Top == null || string.IsNullOrEmpty(path))
            {
                return -1;
            }
            List<KeyValuePair<string, byte[]>> items = source == FilePath ? Items
                : !string.IsNullOrEmpty(source) && File.Exists(source) ? ModelFiles.ReadItems(File.ReadAllBytes(source)) : new List<KeyValuePair<string, byte[]>>();
            return ModelFiles.WriteSvlx(Top, Path.GetFileNameWithoutExtension(path), items, path) ? 0 : -1;
        }

        /// <summary>Packs the file at source, as it is, with its assembly list into an SVLX package at path; 0 when written, -1 when not.</summary>
        internal static int PackSvl(string source, string path)
        {
            if (string.IsNullOrEmpty(source) || !File.Exists(source) || string.IsNullOrEmpty(path))
            {
                return -1;
            }
            ModelState model = ModelFiles.Read(source);
            List<KeyValuePair<string, byte[]>> items = new List<KeyValuePair<string, byte[]>>();
            items.Add(new KeyValuePair<string, byte[]>(Path.GetFileName(source), File.ReadAllBytes(source)));
            bool written = ModelFiles.WriteSvlx(model, Path.GetFileNameWithoutExtension(source), items, path);
            model.Remove();
            return written ? 0 : -1;
        }

        /// <summary>Writes the scene's assembly list and mesh as name.bom and name.stl into the unpacked package folder.</summary>
        internal bool SaveIncrement(string folder, string name)
        {
            if (Top == null || !Directory.Exists(folder) || string.IsNullOrEmpty(name))
            {
                return false;
            }
            File.WriteAllText(Path.Combine(folder, name + ".bom"), ModelFiles.Bom(Top), Encoding.UTF8);
            return ModelFiles.WriteStl(Top, Path.Combine(folder, name + ".stl"));
        }

        // Asynchronous reading

        internal void CreateTopModel()
        {
            if (Top == null)
            {
                Top = new ModelState();
                Top.Name = Path.GetFileNameWithoutExtension(FilePath);
                Top.SvlPath = FilePath;
            }
        }

        /// <summary>Fills a model's mesh from the fill buffer, when one was handed over, or else from its own file; true when it then has a mesh.</summary>
        internal bool Fill(ModelState model)
        {
            if (model == null)
            {
                return false;
            }
            byte[] buffer = FillBuffer;
            FillBuffer = null;
            if (buffer != null)
            {
                model.Vertices.Clear();
                ModelFiles.ReadMesh(ModelFiles.ReadItems(buffer).Count > 0 ? ".svlx" : ".stl", buffer, model.Vertices);
            }
            else if (model.Vertices.Count == 0 && !string.IsNullOrEmpty(model.SvlPath) && File.Exists(model.SvlPath))
            {
                ModelFiles.ReadMesh(Path.GetExtension(model.SvlPath), File.ReadAllBytes(model.SvlPath), model.Vertices);
            }
            return model.Vertices.Count > 0;
        }

        /// <summary>Takes a model and all below it out of the scene; false when it isn't in the scene.</summary>
        internal bool RemoveModel(ModelState model)
        {
            if (model == null || Top == null || !Top.Contains(model))
            {
                return false;
            }
            Forget(model);
            if (model == Top)
            {
                Top = null;
            }
            else
            {
                model.Parent.Children.Remove(model);
                model.Parent = null;
            }
            return true;
        }

        // Camera and navigation

        internal M3DPINVOKE.NativeBox SceneBox()
        {
            return Top != null ? Top.WorldBox(false) : default(M3DPINVOKE.NativeBox);
        }

        /// <summary>The world's up axis as the model up direction names it: 0 +X, 1 -X, 2 +Y, 3 -Y, 4 +Z, 5 -Z, any other +Y.</summary>
        internal Vector3 UpAxis()
        {
            Vector3[] axes =
            {
                M3DMath.V3(1f, 0f, 0f), M3DMath.V3(-1f, 0f, 0f), M3DMath.V3(0f, 1f, 0f),
                M3DMath.V3(0f, -1f, 0f), M3DMath.V3(0f, 0f, 1f), M3DMath.V3(0f, 0f, -1f),
            };
            return Touch.UpDirection >= 0 && Touch.UpDirection < axes.Length ? axes[Touch.UpDirection] : axes[2];
        }

        /// <summary>Fits the camera to box; the rotation centre follows unless one was set.</summary>
        internal void Focus(M3DPINVOKE.NativeBox box)
        {
            if (!box.defined)
            {
                return;
            }
            Camera.Fit(box);
            if (!CustomCenter)
            {
                RotationCenter = M3DMath.Mul(M3DMath.Add(box.min, box.max), 0.5f);
            }
            CameraMoved = true;
        }

        /// <summary>
        /// Turns the camera to a standard view of the scene and fits it: 0 front, 1 back, 2 left,
        /// 3 right, 4 top, 5 bottom, 6 isometric (with +Y up).
        /// </summary>
        internal void StandardView(int viewType)
        {
            Vector3[] forwards =
            {
                M3DMath.V3(0f, 0f, -1f), M3DMath.V3(0f, 0f, 1f), M3DMath.V3(1f, 0f, 0f), M3DMath.V3(-1f, 0f, 0f),
                M3DMath.V3(0f, -1f, 0f), M3DMath.V3(0f, 1f, 0f), M3DMath.V3(-1f, -1f, -1f),
            };
            if (viewType < 0 || viewType >= forwards.Length)
            {
                return;
            }
            Vector3 up = viewType == 4 ? M3DMath.V3(0f, 0f, -1f) : viewType == 5 ? M3DMath.V3(0f, 0f, 1f) : M3DMath.V3(0f, 1f, 0f);
            Camera.Rotation = CameraState.LookRotation(forwards[viewType], up);
            Focus(SceneBox());
        }

        /// <summary>Turns the camera so that its up follows the model up direction.</summary>
        internal void SetUpDirection(int direction)
        {
            Touch.UpDirection = direction;
            Camera.Rotation = CameraState.LookRotation(Camera.Forward(), UpAxis());
            CameraMoved = true;
        }

        /// <summary>Turns about the point picked at x, y from now on (type 1: the camera turns about itself); a miss keeps the centre.</summary>
        internal void SetRotationCenter(float x, float y, int type)
        {
            RotateType = type;
            Vector3 point;
            if (PickModel(x, y, false, out point) != null)
            {
                RotationCenter = point;
                CustomCenter = true;
            }
        }

        internal void RestoreRotationCenter()
        {
            CustomCenter = false;
            RotationCenter = Top != null ? Top.Center() : M3DMath.V3(0f, 0f, 0f);
        }

        internal void Down(float[] points, int count)
        {
            lastPoints = Copy(points, count);
        }

        /// <summary>
        /// A pointer move: two pointers zoom by the change of their distance and pan with their
        /// midpoint; one pointer turns the camera (type 0 or 1), moves the selected models in the
        /// view plane (type 2) or turns them (type 3). Moves with no pointer down are dropped; a
        /// change of the pointer count starts over from the new points.
        /// </summary>
        internal void Move(float[] points, int count, int type)
        {
            float[] now = Copy(points, count);
            float[] last = lastPoints;
            if (last == null || now == null)
            {
                return;
            }
            lastPoints = now;
            if (last.Length != now.Length)
            {
                return;
            }
            if (count >= 2)
            {
                float before = Spread(last), after = Spread(now);
                if (before > 0f && after > 0f)
                {
                    Camera.Dolly(after / before);
                }
                Camera.Pan((now[0] + now[2] - last[0] - last[2]) * 0.5f, (now[1] + now[3] - last[1] - last[3]) * 0.5f, Height);
            }
            else if (type == 2)
            {
                MoveSelection(now[0] - last[0], now[1] - last[1]);
            }
            else if (type == 3)
            {
                TurnSelection(now[0] - last[0], now[1] - last[1]);
            }
            else
            {
                Turn(now[0] - last[0], now[1] - last[1]);
            }
            CameraMoved = true;
            Dirty = true;
        }

        internal void Up(float[] points, int count)
        {
            lastPoints = null;
        }

        private static float[] Copy(float[] points, int count)
        {
            if (points == null || count <= 0 || points.Length < count * 2)
            {
                return null;
            }
            float[] copy = new float[count * 2];
            Array.Copy(points, copy, copy.Length);
            return copy;
        }

        private static float Spread(float[] p)
        {
            return (float)Math.Sqrt((p[2] - p[0]) * (p[2] - p[0]) + (p[3] - p[1]) * (p[3] - p[1]));
        }

        /// <summary>Half a degree per pixel, times the mouse sensitivity: about the rotation centre, or about the camera itself when walking, looking round or turning the head.</summary>
        private void Turn(float dx, float dy)
        {
            float step = 0.5f * MouseSensitivity;
            if (WalkThrough == 0 || RotateType == 1 || Touch.ViewMode == SVIEW.TouchHandler.VIEW_MODE_LOOKROUND)
            {
                Camera.Orbit(Camera.Position, -dx * step, -dy * step, UpAxis());
                return;
            }
            if (Touch.ViewMode == SVIEW.TouchHandler.VIEW_MODE_CONSTRAINT)
            {
                dy = 0f;
            }
            Camera.Orbit(CustomCenter ? RotationCenter : (Top != null ? Top.Center() : Camera.Target()), -dx * step, -dy * step, UpAxis());
        }

        private void MoveSelection(float dx, float dy)
        {
            float unit = 2f * Camera.HalfHeight() / Math.Max(1, Height);
            Vector3 move = M3DMath.Add(M3DMath.Mul(Camera.Right(), dx * unit), M3DMath.Mul(Camera.Up(), -dy * unit));
            foreach (ModelState m in SelectedModels())
            {
                Matrix3x4 w = m.World();
                w.m03 += move.m_x;
                w.m13 += move.m_y;
                w.m23 += move.m_z;
                m.SetWorld(w);
            }
        }

        private void TurnSelection(float dx, float dy)
        {
            Quaternion turn = CameraState.Multiply(M3DMath.FromAngleAxis(dx * 0.5f, Camera.Up()), M3DMath.FromAngleAxis(dy * 0.5f, Camera.Right()));
            Matrix3x4 rotation = M3DMath.Compose(M3DMath.V3(0f, 0f, 0f), turn, M3DMath.V3(1f, 1f, 1f));
            foreach (ModelState m in SelectedModels())
            {
                Vector3 c = m.Center();
                Matrix3x4 w = m.World();
                w.m03 -= c.m_x;
                w.m13 -= c.m_y;
                w.m23 -= c.m_z;
                w = M3DMath.Multiply(rotation, w);
                w.m03 += c.m_x;
                w.m13 += c.m_y;
                w.m23 += c.m_z;
                m.SetWorld(w);
            }
        }

        // Picking

        private static bool Shown(ShapeState s)
        {
            ModelState m = s as ModelState;
            for (; m != null; m = m.Parent)
            {
                if (!m.Visible)
                {
                    return false;
                }
            }
            return s.Visible;
        }

        /// <summary>The world box around a model's own mesh (not its sub-models').</summary>
        internal static M3DPINVOKE.NativeBox OwnBox(ModelState m)
        {
            M3DPINVOKE.NativeBox box = default(M3DPINVOKE.NativeBox);
            Matrix3x4 w = m.World();
            for (int i = 0; i + 2 < m.Vertices.Count; i += 3)
            {
                Matrices.Merge(ref box, M3DMath.Transform(w, M3DMath.V3(m.Vertices[i], m.Vertices[i + 1], m.Vertices[i + 2])));
            }
            return box;
        }

        /// <summary>
        /// The nearest shown model whose mesh box the ray through x, y meets (only selectable ones
        /// when selectableOnly), with the point where it meets it; null on a miss.
        /// </summary>
        internal ModelState PickModel(float x, float y, bool selectableOnly, out Vector3 point)
        {
            Vector3 origin, direction;
            Camera.Ray(x, y, Width, Height, out origin, out direction);
            ModelState best = null;
            float nearest = float.MaxValue;
            if (Top != null)
            {
                foreach (ModelState m in Top.Subtree())
                {
                    float distance;
                    if (m.Vertices.Count > 0 && Shown(m) && (!selectableOnly || m.Selectable)
                        && CameraState.Hit(origin, direction, OwnBox(m), out distance) && distance < nearest)
                    {
                        best = m;
                        nearest = distance;
                    }
                }
            }
            point = best != null ? M3DMath.Add(origin, M3DMath.Mul(direction, nearest)) : origin;
            return best;
        }

        /// <summary>The point under x, y: on the model there; on a miss, where the ray crosses the plane through the rotation centre facing the camera (none when modelOnly).</summary>
        internal bool PickPosition(float x, float y, bool modelOnly, out Vector3 point)
        {
            if (PickModel(x, y, false, out point) != null)
            {
                return true;
            }
            if (modelOnly)
            {
                return false;
            }
            Vector3 origin, direction;
            Camera.Ray(x, y, Width, Height, out origin, out direction);
            Vector3 center = CustomCenter ? RotationCenter : Camera.Target();
            float along = M3DMath.Dot(direction, Camera.Forward());
            if (along <= 0f)
            {
                return false;
            }
            point = M3DMath.Add(origin, M3DMath.Mul(direction, M3DMath.Dot(M3DMath.Sub(center, origin), Camera.Forward()) / along));
            return true;
        }

        /// <summary>
        /// A temporary shape at x, y, by kind: -1 a new point on the model surface there, -2 a new
        /// point at the picked model's mesh corner nearest to it, 4 the model itself, 1 a sketch
        /// line, 2 a sketch curve; any other kind a measure, note, image or sketch point of this
        /// view. Shapes count as there when one of their reference points is shown within the pick
        /// radius. The id of the shape, 0 for none.
        /// </summary>
        internal uint PickTempShape(float x, float y, int type)
        {
            if (type == -1 || type == -2 || type == 4)
            {
                Vector3 point;
                ModelState model = PickModel(x, y, false, out point);
                if (model == null || type == 4)
                {
                    return model != null ? model.Id : 0;
                }
                PointState temp = new PointState();
                temp.Name = type == -2 ? "FeaturePoint" : "Point";
                temp.Position = type == -2 ? NearestCorner(model, point) : point;
                return temp.Id;
            }
            List<KeyValuePair<ShapeState, Vector3>> candidates = new List<KeyValuePair<ShapeState, Vector3>>();
            if (type == 1)
            {
                foreach (Line3DState line in Scene.Geometry.Lines)
                {
                    candidates.Add(new KeyValuePair<ShapeState, Vector3>(line, line.Start));
                    candidates.Add(new KeyValuePair<ShapeState, Vector3>(line, line.End));
                    candidates.Add(new KeyValuePair<ShapeState, Vector3>(line, line.Center()));
                }
            }
            else if (type == 2)
            {
                foreach (CurveState curve in Scene.Geometry.Curves)
                {
                    foreach (Vector3 p in curve.Points)
                    {
                        candidates.Add(new KeyValuePair<ShapeState, Vector3>(curve, p));
                    }
                }
            }
            else
            {
                foreach (PointState p in Scene.Geometry.Points)
                {
                    candidates.Add(new KeyValuePair<ShapeState, Vector3>(p, p.Position));
                }
                foreach (ShapeState s in ShapeState.All())
                {
                    MeasureState measure = s as MeasureState;
                    ModelState image = s as ModelState;
                    if (measure != null && measure.View == this)
                    {
                        candidates.Add(new KeyValuePair<ShapeState, Vector3>(measure, measure.TextPosition));
                    }
                    else if (image != null && image.ImagePath != null)
                    {
                        candidates.Add(new KeyValuePair<ShapeState, Vector3>(image, image.ImagePosition));
                    }
                }
            }
            uint best = 0;
            float nearest = PickRadius;
            foreach (KeyValuePair<ShapeState, Vector3> candidate in candidates)
            {
                float sx, sy;
                if (candidate.Key.Visible && Camera.Project(candidate.Value, Width, Height, out sx, out sy))
                {
                    float d = (float)Math.Sqrt((sx - x) * (sx - x) + (sy - y) * (sy - y));
                    if (d < nearest)
                    {
                        best = candidate.Key.Id;
                        nearest = d;
                    }
                }
            }
            return best;
        }

        /// <summary>The corner of a model's mesh nearest to p, in world space.</summary>
        private static Vector3 NearestCorner(ModelState m, Vector3 p)
        {
            Matrix3x4 w = m.World();
            Vector3 best = p;
            float nearest = float.MaxValue;
            for (int i = 0; i + 2 < m.Vertices.Count; i += 3)
            {
                Vector3 v = M3DMath.Transform(w, M3DMath.V3(m.Vertices[i], m.Vertices[i + 1], m.Vertices[i + 2]));
                float d = M3DMath.Length(M3DMath.Sub(v, p));
                if (d < nearest)
                {
                    best = v;
                    nearest = d;
                }
            }
            return best;
        }

        /// <summary>The ids of the shown, selectable models whose mesh box centre lies on screen inside the rectangle x1, y1 to x2, y2.</summary>
        internal List<ulong> FrameSelect(float x1, float y1, float x2, float y2)
        {
            List<ulong> ids = new List<ulong>();
            float left = Math.Min(x1, x2), right = Math.Max(x1, x2), top = Math.Min(y1, y2), bottom = Math.Max(y1, y2);
            if (Top == null)
            {
                return ids;
            }
            foreach (ModelState m in Top.Subtree())
            {
                if (m.Vertices.Count == 0 || !Shown(m) || !m.Selectable)
                {
                    continue;
                }
                M3DPINVOKE.NativeBox box = OwnBox(m);
                float sx, sy;
                if (Camera.Project(M3DMath.Mul(M3DMath.Add(box.min, box.max), 0.5f), Width, Height, out sx, out sy)
                    && sx >= left && sx <= right && sy >= top && sy <= bottom)
                {
                    ids.Add(m.Id);
                }
            }
            return ids;
        }

        // Selection

        internal void AddSelection(ShapeState s)
        {
            if (s != null && !Selection.Contains(s))
            {
                Selection.Add(s);
                s.Selected = true;
            }
        }

        internal void RemoveSelection(ShapeState s)
        {
            if (s != null && Selection.Remove(s))
            {
                s.Selected = false;
            }
        }

        internal void ClearSelection()
        {
            foreach (ShapeState s in Selection)
            {
                s.Selected = false;
            }
            Selection.Clear();
        }

        internal List<ModelState> SelectedModels()
        {
            List<ModelState> models = new List<ModelState>();
            foreach (ShapeState s in Selection)
            {
                ModelState m = s as ModelState;
                if (m != null)
                {
                    models.Add(m);
                }
            }
            return models;
        }

        /// <summary>Puts the selected models back as they were loaded: placement, visibility, colour and alpha.</summary>
        internal void RestoreSelection()
        {
            foreach (ShapeState s in Selection)
            {
                ModelState m = s as ModelState;
                if (m != null)
                {
                    m.Local = *m.OrigPlc;
                }
                s.Visible = s.OrigVisible;
                s.RestoreColor();
                s.RestoreAlpha();
            }
        }

        /// <summary>Drops the shapes in and below a removed shape from the selection and tells the host of each.</summary>
        internal void Forget(ShapeState removed)
        {
            ModelState model = removed as ModelState;
            foreach (ShapeState s in Selection.ToArray())
            {
                ModelState m = s as ModelState;
                if (s == removed || (model != null && m != null && model.Contains(m)))
                {
                    RemoveSelection(s);
                    if (ModelSelectedCallback != IntPtr.Zero)
                    {
                        Callbacks.ModelSelected(ModelSelectedCallback, (int)s.Id, false);
                    }
                }
            }
            if (PreSelected == removed.Id)
            {
                PreSelected = 0;
            }
        }

        // Views

        /// <summary>Stores the camera and/or the models' placement and visibility in a view.</summary>
        internal void StoreView(ModelViewState view, bool camera, bool models)
        {
            if (camera)
            {
                view.ViewCamera = Camera.Copy();
                view.Camera.Orthographic = Camera.Projection == 0;
                view.Camera.Fov = Camera.Fov;
                view.Camera.Local = M3DMath.Compose(Camera.Position, Camera.Rotation, M3DMath.V3(1f, 1f, 1f));
                // The camera node gives the camera as properties too, as a view file sets them.
                Dictionary<string, string> p = view.Camera.Properties;
                p["projection"] = Camera.Projection.ToString(CultureInfo.InvariantCulture);
                p["fov"] = Camera.Fov.ToString("R", CultureInfo.InvariantCulture);
                p["distance"] = Camera.Distance.ToString("R", CultureInfo.InvariantCulture);
                p["position"] = Floats(Camera.Position.m_x, Camera.Position.m_y, Camera.Position.m_z);
                p["rotation"] = Floats(Camera.Rotation.m_w, Camera.Rotation.m_x, Camera.Rotation.m_y, Camera.Rotation.m_z);
                p["zoom"] = Floats(Camera.Zoom.m_x, Camera.Zoom.m_y, Camera.Zoom.m_z);
            }
            if (models && Top != null)
            {
                view.Placements.Clear();
                view.Visibility.Clear();
                foreach (ModelState m in Top.Subtree())
                {
                    view.Placements[m] = m.Local;
                    view.Visibility[m] = m.Visible;
                }
            }
        }

        /// <summary>Shows a view: its camera and the models as it stores them; it becomes the current view.</summary>
        internal void ShowView(ModelViewState view, bool animate)
        {
            CameraState camera = view.ViewCamera ?? CameraOf(view.Camera.Properties);
            if (camera != null)
            {
                Camera.CopyFrom(camera);
            }
            foreach (KeyValuePair<ModelState, Matrix3x4> placement in view.Placements)
            {
                if (Top != null && Top.Contains(placement.Key))
                {
                    placement.Key.Local = placement.Value;
                    placement.Key.Visible = view.Visibility[placement.Key];
                }
            }
            CurrentView = view;
            RequestRedraw(animate ? 1000 : 0);
        }

        /// <summary>The camera a view's camera node gives as properties (as StoreView sets them); null when it gives none or they don't read.</summary>
        private static CameraState CameraOf(Dictionary<string, string> p)
        {
            string[] keys = { "projection", "fov", "distance", "position", "rotation", "zoom" };
            foreach (string key in keys)
            {
                if (!p.ContainsKey(key))
                {
                    return null;
                }
            }
            try
            {
                CameraState c = new CameraState();
                c.Projection = int.Parse(p["projection"], CultureInfo.InvariantCulture);
                c.Fov = float.Parse(p["fov"], CultureInfo.InvariantCulture);
                c.Distance = float.Parse(p["distance"], CultureInfo.InvariantCulture);
                float[] v = ParseFloats(p["position"], 3);
                c.Position = M3DMath.V3(v[0], v[1], v[2]);
                v = ParseFloats(p["rotation"], 4);
                c.Rotation.m_w = v[0];
                c.Rotation.m_x = v[1];
                c.Rotation.m_y = v[2];
                c.Rotation.m_z = v[3];
                v = ParseFloats(p["zoom"], 3);
                c.Zoom = M3DMath.V3(v[0], v[1], v[2]);
                return c;
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>The scene's view with this id: the default view or one of the top model's.</summary>
        internal ModelViewState FindView(int id)
        {
            if (DefaultView != null && DefaultView.Id == id)
            {
                return DefaultView;
            }
            return Top != null ? Top.Views.Find(v => v.Id == id) : null;
        }

        /// <summary>The camera back to the one the scene was opened with, and the models back to their loaded placement and visibility.</summary>
        internal void Restore(bool animate)
        {
            if (HomeCamera != null)
            {
                Camera.CopyFrom(HomeCamera);
            }
            if (Top != null)
            {
                foreach (ModelState m in Top.Subtree())
                {
                    m.Local = *m.OrigPlc;
                    m.Visible = m.OrigVisible;
                }
            }
            Exploded.Clear();
            CustomCenter = false;
            CameraMoved = false;
            CurrentView = DefaultView;
            RequestRedraw(animate ? 1000 : 0);
        }

        /// <summary>Writes the top model's user views to an XML file; false without a scene or when the file can't be written.</summary>
        internal bool SaveUserViews(string path)
        {
            if (Top == null || string.IsNullOrEmpty(path))
            {
                return false;
            }
            try
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                using (XmlWriter writer = XmlWriter.Create(path, settings))
                {
                    writer.WriteStartElement("Views");
                    foreach (ModelViewState view in Top.Views)
                    {
                        if (view.Type != ModelView.ViewTypeEnum.VIEW_TYPE_USER)
                        {
                            continue;
                        }
                        CameraState c = view.ViewCamera ?? Camera;
                        writer.WriteStartElement("View");
                        writer.WriteAttributeString("id", view.Id.ToString(CultureInfo.InvariantCulture));
                        writer.WriteAttributeString("name", view.Name ?? "");
                        writer.WriteAttributeString("projection", c.Projection.ToString(CultureInfo.InvariantCulture));
                        writer.WriteAttributeString("fov", c.Fov.ToString("R", CultureInfo.InvariantCulture));
                        writer.WriteAttributeString("distance", c.Distance.ToString("R", CultureInfo.InvariantCulture));
                        writer.WriteAttributeString("position", Floats(c.Position.m_x, c.Position.m_y, c.Position.m_z));
                        writer.WriteAttributeString("rotation", Floats(c.Rotation.m_w, c.Rotation.m_x, c.Rotation.m_y, c.Rotation.m_z));
                        writer.WriteAttributeString("zoom", Floats(c.Zoom.m_x, c.Zoom.m_y, c.Zoom.m_z));
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>Adds the user views of an XML file (as SaveUserViews writes it) to the top model; false without a scene or a readable file.</summary>
        internal bool LoadUserViews(string path)
        {
            if (Top == null || string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return false;
            }
            try
            {
                XmlDocument document = new XmlDocument();
                document.Load(path);
                foreach (XmlElement element in document.GetElementsByTagName("View"))
                {
                    ModelViewState view = new ModelViewState();
                    view.Name = element.GetAttribute("name");
                    view.Type = ModelView.ViewTypeEnum.VIEW_TYPE_USER;
                    CameraState c = new CameraState();
                    c.Projection = int.Parse(element.GetAttribute("projection"), CultureInfo.InvariantCulture);
                    c.Fov = float.Parse(element.GetAttribute("fov"), CultureInfo.InvariantCulture);
                    c.Distance = float.Parse(element.GetAttribute("distance"), CultureInfo.InvariantCulture);
                    float[] p = ParseFloats(element.GetAttribute("position"), 3);
                    float[] r = ParseFloats(element.GetAttribute("rotation"), 4);
                    float[] z = ParseFloats(element.GetAttribute("zoom"), 3);
                    c.Position = M3DMath.V3(p[0], p[1], p[2]);
                    c.Rotation.m_w = r[0];
                    c.Rotation.m_x = r[1];
                    c.Rotation.m_y = r[2];
                    c.Rotation.m_z = r[3];
                    c.Zoom = M3DMath.V3(z[0], z[1], z[2]);
                    view.ViewCamera = c;
                    view.Camera.Orthographic = c.Projection == 0;
                    Top.Views.Add(view);
                }
                return true;
            }
            catch (XmlException)
            {
                return false;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        private static string Floats(params float[] values)
        {
            string[] texts = new string[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                texts[i] = values[i].ToString("R", CultureInfo.InvariantCulture);
            }
            return string.Join(" ", texts);
        }

        private static float[] ParseFloats(string text, int count)
        {
            string[] parts = text.Split(' ');
            if (parts.Length != count)
            {
                throw new FormatException("Expected " + count + " numbers: " + text);
            }
            float[] values = new float[count];
            for (int i = 0; i < count; i++)
            {
                values[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
            }
            return values;
        }

        // Explosion

        /// <summary>
        /// Moves models apart from the centre of their common box by percent (0 to 100) of twice
        /// their offset from it: all of it (type 0), along X (1), Y (2) or Z (3), or along a
        /// direction. Without models, the scene's parts explode. Each explosion starts from the
        /// placements before the first; false when there is nothing to move.
        /// </summary>
        internal bool Explode(int type, int percent, Vector3? direction, List<ModelState> models)
        {
            CloseExplosion();
            if (models == null || models.Count == 0)
            {
                models = Parts();
            }
            if (models.Count == 0)
            {
                return false;
            }
            M3DPINVOKE.NativeBox all = default(M3DPINVOKE.NativeBox);
            foreach (ModelState m in models)
            {
                M3DPINVOKE.NativeBox box = m.WorldBox(false);
                if (box.defined)
                {
                    Matrices.Merge(ref all, box.min);
                    Matrices.Merge(ref all, box.max);
                }
            }
            Vector3 center = all.defined ? M3DMath.Mul(M3DMath.Add(all.min, all.max), 0.5f) : M3DMath.V3(0f, 0f, 0f);
            foreach (ModelState m in models)
            {
                Exploded[m] = m.Local;
                Vector3 offset = M3DMath.Sub(m.Center(), center);
                if (direction.HasValue)
                {
                    Vector3 d = M3DMath.Normalized(direction.Value);
                    offset = M3DMath.Mul(d, M3DMath.Dot(offset, d));
                }
                else if (type >= 1 && type <= 3)
                {
                    offset = M3DMath.V3(type == 1 ? offset.m_x : 0f, type == 2 ? offset.m_y : 0f, type == 3 ? offset.m_z : 0f);
                }
                Vector3 move = M3DMath.Mul(offset, 2f * percent / 100f);
                Matrix3x4 w = m.World();
                w.m03 += move.m_x;
                w.m13 += move.m_y;
                w.m23 += move.m_z;
                m.SetWorld(w);
            }
            return true;
        }

        /// <summary>The scene's parts: the top model's sub-models, below a chain of single sub-models.</summary>
        private List<ModelState> Parts()
        {
            ModelState m = Top;
            while (m != null && m.Children.Count == 1)
            {
                m = m.Children[0];
            }
            return m != null ? new List<ModelState>(m.Children) : new List<ModelState>();
        }

        internal bool CloseExplosion()
        {
            if (Exploded.Count == 0)
            {
                return false;
            }
            foreach (KeyValuePair<ModelState, Matrix3x4> placement in Exploded)
            {
                placement.Key.Local = placement.Value;
            }
            Exploded.Clear();
            return true;
        }

        // Clip planes

        /// <summary>
        /// Clips the scene with up to three planes, one per axis (X, Y, Z): a direction of 0 leaves
        /// that plane off, a negative one reverses it; each position is a percentage of the scene
        /// box along its axis.
        /// </summary>
        internal void Clip(int[] directions, float[] positions, bool showClip, bool showCapping, bool showRect)
        {
            Sections.OpenThreePlanes();
            M3DPINVOKE.NativeBox box = SceneBox();
            Vector3 min = box.defined ? box.min : M3DMath.V3(0f, 0f, 0f);
            Vector3 size = box.defined ? M3DMath.Sub(box.max, box.min) : M3DMath.V3(0f, 0f, 0f);
            Vector3 center = M3DMath.Add(min, M3DMath.Mul(size, 0.5f));
            // Plane 0 is XY (normal Z), 1 XZ (normal Y), 2 YZ (normal X).
            for (int axis = 0; axis < 3; axis++)
            {
                SectionPlaneState plane = Sections.Planes[2 - axis];
                float sign = directions[axis] < 0 ? -1f : 1f;
                plane.Normal = M3DMath.V3(axis == 0 ? sign : 0f, axis == 1 ? sign : 0f, axis == 2 ? sign : 0f);
                float t = positions[axis] / 100f;
                plane.Point = M3DMath.V3(axis == 0 ? min.m_x + size.m_x * t : center.m_x,
                                         axis == 1 ? min.m_y + size.m_y * t : center.m_y,
                                         axis == 2 ? min.m_z + size.m_z * t : center.m_z);
            }
            Sections.EnableYZ = directions[0] != 0;
            Sections.EnableXZ = directions[1] != 0;
            Sections.EnableXY = directions[2] != 0;
            Sections.ShowClipPlane = showClip;
            Sections.ShowCappingPlane = showCapping;
            Sections.ShowPlaneRect = showRect;
            Sections.Apply();
        }

        // Notes' and view objects' properties

        /// <summary>The properties of one object of the view: kind 0 a model, 1 a note, 2 a view.</summary>
        internal Dictionary<string, string> Properties(int kind, int id)
        {
            string key = kind.ToString(CultureInfo.InvariantCulture) + ":" + id.ToString(CultureInfo.InvariantCulture);
            Dictionary<string, string> properties;
            if (!ObjectProperties.TryGetValue(key, out properties))
            {
                properties = new Dictionary<string, string>();
                ObjectProperties[key] = properties;
            }
            return properties;
        }

        // Animation records

        /// <summary>Lets target follow the scene path with this create id for time ticks; the number of its keys, -1 when the scene has no such path.</summary>
        internal int AddPathAnimation(string target, ulong pathId, int time, bool reverse)
        {
            CurveState path = Scene.Paths.Paths.Find(p => p.CreateId == pathId);
            if (path == null)
            {
                return -1;
            }
            PathAnimationState animation = new PathAnimationState();
            animation.Target = target;
            animation.PathId = pathId;
            animation.Time = time;
            animation.Reverse = reverse;
            animation.Keys.AddRange(path.Points);
            if (reverse)
            {
                animation.Keys.Reverse();
            }
            PathAnimations.Add(animation);
            return animation.Keys.Count;
        }

        /// <summary>Records what a process step acts on: the camera, and the scene's models (only the selected ones when onlySelected).</summary>
        internal void RecordStepTargets(int stepId, bool camera, bool instances, bool onlySelected)
        {
            List<string> targets = new List<string>();
            if (camera)
            {
                targets.Add("CAMERA:PERSPECTIVE/POSITION");
            }
            if (instances && Top != null)
            {
                foreach (ModelState m in Top.Subtree())
                {
                    if (m != Top && (!onlySelected || m.Selected))
                    {
                        targets.Add(m.Path());
                    }
                }
            }
            StepTargets[stepId] = targets;
        }

        /// <summary>Records the placements animations start from: of the models on the initial list, or of all models when it is empty.</summary>
        internal void RecordObjectStates()
        {
            ObjectStates.Clear();
            IEnumerable<ModelState> models = InitAnimationModels.Count > 0 ? InitAnimationModels : (Top != null ? Top.Subtree() : new ModelState[0]);
            foreach (ModelState m in models)
            {
                ObjectStates[m] = m.Local;
            }
        }

        /// <summary>The model of the scene that matches, or null.</summary>
        internal ModelState FindModel(Predicate<ModelState> match)
        {
            if (Top != null)
            {
                foreach (ModelState m in Top.Subtree())
                {
                    if (match(m))
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        // Memory

        /// <summary>0 to 3 as the memory in use passes half, 70% and 90% of the budget.</summary>
        internal static int MemoryState()
        {
            double share = (double)GC.GetTotalMemory(false) / MemoryBudget;
            return share < 0.5 ? 0 : share < 0.7 ? 1 : share < 0.9 ? 2 : 3;
        }

        internal static void LogMemoryState()
        {
            Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "M3D memory: {0} bytes in use of {1}, state {2}", GC.GetTotalMemory(false), MemoryBudget, MemoryState()));
        }
    }
}
