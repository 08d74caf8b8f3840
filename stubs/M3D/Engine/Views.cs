// Stand-in for the native 3D engine's view and its managers (M3DLIB.dll): the view with its scene
// manager (cameras, lights, paths, sketch geometry, HUD layer), section manager, touch handler and
// load callbacks, plus the engine singletons (id creator, licence manager) and the small native
// helpers the wrappers hold (reduction, animation controller). Plain in-memory state; a licence is
// always refused; nothing is drawn.
namespace M3D
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Net;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading;

    /// <summary>The load notifications a view sends, one callback each.</summary>
    public enum LoadedCallbackType
    {
        BeginLoad = 0,
        Scene = 1,
        Mesh = 2,
        View = 3,
        Note = 4,
        Measure = 5,
        PMI = 6,
        Section = 7,
        HotSpot = 8,
        Geometry = 9,
        Group = 10,
        ModelAttribute = 11,
        UserDefinedAttribute = 12,
        GeometryAttribute = 13,
        InstanceName = 14,
        Bom = 15,
        Animation = 16,
        Light = 17,
    }

    internal unsafe partial class ViewState : NativeObject
    {
        private static readonly Dictionary<uint, ViewState> ById = new Dictionary<uint, ViewState>();
        private static uint lastViewId;

        internal readonly uint ViewId;
        internal readonly SceneManagerState Scene = new SceneManagerState();
        internal readonly SectionManagerState Sections;
        internal readonly TouchHandlerState Touch;
        internal ModelState Top;
        internal float MouseSensitivity = 1f;
        /// <summary>Screen units per world unit, used to turn screen sizes (note gaps) into world sizes.</summary>
        internal float PixelsPerUnit = 1f;
        internal readonly IntPtr[] Loaded = new IntPtr[18];
        internal readonly IntPtr[] LoadedUserData = new IntPtr[18];

        internal ViewState()
        {
            lock (ById)
            {
                ViewId = ++lastViewId;
                ById[ViewId] = this;
            }
            Sections = new SectionManagerState(this);
            Touch = new TouchHandlerState(this);
        }

        /// <summary>The view with this id, or null.</summary>
        internal static ViewState Find(uint viewId)
        {
            ViewState view;
            lock (ById)
            {
                ById.TryGetValue(viewId, out view);
            }
            return view;
        }

        internal static ViewState Of(void* p)
        {
            return NativeHeap.Get<ViewState>(p);
        }

        /// <summary>Sends one load notification with its text, if a callback is set for it.</summary>
        internal void FireLoaded(LoadedCallbackType type, string data, int state, int lodLevel)
        {
            IntPtr fn = Loaded[(int)type];
            if (fn == IntPtr.Zero)
            {
                return;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(data ?? "");
            IntPtr buffer = Marshal.AllocHGlobal(bytes.Length + 1);
            try
            {
                Marshal.Copy(bytes, 0, buffer, bytes.Length);
                ((byte*)buffer)[bytes.Length] = 0;
                if (type == LoadedCallbackType.BeginLoad)
                {
                    std.AnAllocator text = new std.AnAllocator((sbyte*)buffer, bytes.Length);
                    Callbacks.BeginLoad(fn, &text, (sbyte*)buffer);
                }
                else if (type == LoadedCallbackType.Mesh)
                {
                    Callbacks.MeshLoaded(fn, (sbyte*)buffer, bytes.Length, lodLevel, state, LoadedUserData[(int)type]);
                }
                else
                {
                    Callbacks.Loaded(fn, (sbyte*)buffer, bytes.Length, state, LoadedUserData[(int)type]);
                }
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        /// <summary>
        /// Starts reading a model file into the scene on a reader thread of its own, as the engine
        /// reads: the file becomes the top model above its part (an STL file's triangles are read
        /// into the part, and those of the STL items of an SVLX package) and the load notifications
        /// and the read end are sent from that thread, not within the call.
        /// </summary>
        internal bool Open(string path)
        {
            Thread reader = new Thread(() => Read(path));
            reader.IsBackground = true;
            reader.Start();
            return true;
        }

        /// <summary>
        /// Reads a file on the reader thread. A file at an http or https address is first fetched
        /// into the view's file cache and read from there. A missing file or address ends the read
        /// with ReadMissing.
        /// </summary>
        private void Read(string path)
        {
            if (path.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || path.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                string[] segments = new Uri(path).Segments;
                string local = Path.Combine(CacheDir(), Uri.UnescapeDataString(segments[segments.Length - 1]));
                try
                {
                    using (WebClient web = new WebClient())
                    {
                        web.DownloadFile(path, local);
                    }
                }
                catch (WebException e)
                {
                    EndRead(ReadMissing, "The file " + path + " could not be read: " + e.Message);
                    return;
                }
                path = local;
            }
            if (!File.Exists(path))
            {
                EndRead(ReadMissing, "The file " + path + " does not exist.");
                return;
            }
            Load(ModelFiles.Top(ModelFiles.Read(path)), path, ModelFiles.ReadItems(File.ReadAllBytes(path)));
        }

        /// <summary>The view's file cache folder, made when missing.</summary>
        internal string CacheDir()
        {
            string dir = Path.Combine(Path.Combine(Path.GetTempPath(), "M3DFileCache"), ViewId.ToString(CultureInfo.InvariantCulture));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }

    internal class SceneManagerState : NativeObject
    {
        internal readonly CameraManagerState Cameras = new CameraManagerState();
        internal readonly LightManagerState Lights = new LightManagerState();
        internal readonly PathGroupState Paths = new PathGroupState();
        internal readonly GeometryGroupState Geometry = new GeometryGroupState();
        internal readonly ScreenUILayerGroupState Huds = new ScreenUILayerGroupState();
    }

    /// <summary>The cameras of a scene; it starts with its default camera.</summary>
    internal class CameraManagerState : NativeObject
    {
        internal readonly List<ModelState> Cameras = new List<ModelState>();
        internal readonly ModelState Default = new ModelState();

        internal CameraManagerState()
        {
            Default.Name = "DefaultCamera";
            Cameras.Add(Default);
        }
    }

    internal class LightManagerState : NativeObject
    {
        internal readonly List<ModelState> Lights = new List<ModelState>();
    }

    internal class PathGroupState : NativeObject
    {
        internal readonly List<CurveState> Paths = new List<CurveState>();
    }

    internal class GeometryGroupState : NativeObject
    {
        internal readonly List<PointState> Points = new List<PointState>();
        internal readonly List<Line3DState> Lines = new List<Line3DState>();
        internal readonly List<CurveState> Curves = new List<CurveState>();
        internal readonly List<ModelState> ScanBodies = new List<ModelState>();
    }

    internal class ScreenUILayerGroupState : NativeObject
    {
        internal readonly List<ModelState> Huds = new List<ModelState>();
        internal ModelState BoxDraggerModel;
        internal int BoxDraggerType = -1;
    }

    internal class SectionPlaneState : ShapeState
    {
        internal Vector3 Normal;
        internal Vector3 Point;
        internal bool ShowCappingPlane = true;
        internal bool ShowClipPlane = true;

        internal static unsafe SectionPlaneState Of(void* p)
        {
            return NativeHeap.Get<SectionPlaneState>(p);
        }
    }

    /// <summary>
    /// The three-plane section of a view: planes XY, XZ and YZ through the centre of the scene, each
    /// shown while its enable flag is set, with a dragger per plane.
    /// </summary>
    internal class SectionManagerState : NativeObject
    {
        internal readonly ViewState View;
        internal readonly List<SectionPlaneState> Planes = new List<SectionPlaneState>();
        internal readonly List<bool> Draggers = new List<bool>();
        internal int DraggerMode;
        internal bool EnableXY = true;
        internal bool EnableXZ = true;
        internal bool EnableYZ = true;
        internal bool ShowPlaneRect = true;
        internal bool ShowClipPlane = true;
        internal bool ShowCappingPlane = true;
        internal bool ReversePlane;

        internal SectionManagerState(ViewState view)
        {
            View = view;
        }

        internal static unsafe SectionManagerState Of(void* p)
        {
            return NativeHeap.Get<SectionManagerState>(p);
        }

        internal void OpenThreePlanes()
        {
            if (Planes.Count == 0)
            {
                for (int i = 0; i < 3; i++)
                {
                    Planes.Add(new SectionPlaneState());
                }
            }
            Reset();
        }

        /// <summary>Puts the planes back through the scene centre along the axes.</summary>
        internal void Reset()
        {
            Vector3 center = View.Top != null ? View.Top.Center() : M3DMath.V3(0f, 0f, 0f);
            float sign = ReversePlane ? -1f : 1f;
            Vector3[] normals = { M3DMath.V3(0f, 0f, sign), M3DMath.V3(0f, sign, 0f), M3DMath.V3(sign, 0f, 0f) };
            for (int i = 0; i < Planes.Count && i < 3; i++)
            {
                Planes[i].Normal = normals[i];
                Planes[i].Point = center;
            }
            Apply();
        }

        /// <summary>Shows each plane as its enable flag says and hands down the clip and capping flags.</summary>
        internal void Apply()
        {
            bool[] enabled = { EnableXY, EnableXZ, EnableYZ };
            for (int i = 0; i < Planes.Count; i++)
            {
                if (i < 3)
                {
                    Planes[i].Visible = enabled[i];
                }
                Planes[i].ShowClipPlane = ShowClipPlane;
                Planes[i].ShowCappingPlane = ShowCappingPlane;
            }
        }

        internal void ShowDraggers(int mode)
        {
            DraggerMode = mode;
            Draggers.Clear();
            for (int i = 0; i < Planes.Count; i++)
            {
                Draggers.Add(Planes[i].Visible);
            }
        }

        internal void SetReverse(bool reverse)
        {
            if (reverse != ReversePlane)
            {
                ReversePlane = reverse;
                foreach (SectionPlaneState plane in Planes)
                {
                    plane.Normal = M3DMath.Mul(plane.Normal, -1f);
                }
            }
        }
    }

    /// <summary>
    /// The view's navigation: navigation mode, default view, walk speeds and camera moves, the
    /// running animations, and the dragger that moves the selected models.
    /// </summary>
    internal class TouchHandlerState : NativeObject
    {
        internal readonly ViewState View;
        internal int ViewMode;
        internal int DefaultViewType;
        internal float FirstPersonSpeed = 1f;
        internal int AnimationShapeId;
        internal float AnimationSpeed;
        /// <summary>0 none, 1 bird's eye, 2 fixed-point rotation: which animation StartAnimation runs.</summary>
        internal int AnimationKind;
        internal bool AnimationRunning;
        internal float ModelRotateSpeed;
        internal bool ModelRotating;
        /// <summary>The model up direction as the callers send it (0 to 5: +X, -X, +Y, -Y, +Z, -Z); +Y to start.</summary>
        internal int UpDirection = 2;
        internal int DraggerMode;
        internal int DraggerAxis;
        internal float MoveValue;
        internal IntPtr DragModelCallback;
        internal IntPtr DragModelTypeCallback;

        internal TouchHandlerState(ViewState view)
        {
            View = view;
        }

        internal static unsafe TouchHandlerState Of(void* p)
        {
            return NativeHeap.Get<TouchHandlerState>(p);
        }

        /// <summary>The view camera's field of view.</summary>
        internal float CameraFov
        {
            get { return View.Camera.Fov; }
            set { View.Camera.Fov = value; }
        }

        /// <summary>Moves the view camera by speed forward (0, along its view), sideways (1, to its right) or up (2, the model up direction).</summary>
        internal void Move(int direction, float speed)
        {
            Vector3 axis = direction == 0 ? View.Camera.Forward() : direction == 1 ? View.Camera.Right() : View.UpAxis();
            View.Camera.Position = M3DMath.Add(View.Camera.Position, M3DMath.Mul(axis, speed));
        }

        /// <summary>Moves every selected model of the scene by value along the dragger axis (0 X, 1 Y, 2 Z).</summary>
        internal void MoveSelection(float value)
        {
            float delta = value - MoveValue;
            MoveValue = value;
            if (View.Top == null)
            {
                return;
            }
            foreach (ModelState m in View.Top.Subtree())
            {
                if (m.Selected)
                {
                    Matrix3x4 w = m.World();
                    if (DraggerAxis == 0)
                    {
                        w.m03 += delta;
                    }
                    else if (DraggerAxis == 1)
                    {
                        w.m13 += delta;
                    }
                    else
                    {
                        w.m23 += delta;
                    }
                    m.SetWorld(w);
                }
            }
        }
    }

    internal class IdCreatorState : NativeObject
    {
        internal static readonly IdCreatorState Instance = new IdCreatorState();
        internal readonly SvlIdCreatorState Svl = new SvlIdCreatorState();
    }

    /// <summary>Hands out the ids of SVL files: a file's ids start after every id given so far.</summary>
    internal class SvlIdCreatorState : NativeObject
    {
        internal uint Offset()
        {
            return Ids.Last;
        }
    }

    /// <summary>The engine's licence manager: it keeps the code and machine list it is given and never grants a licence.</summary>
    internal class LicenseManagerState : NativeObject
    {
        internal static readonly LicenseManagerState Instance = new LicenseManagerState();
        internal string License = "";
        internal string[] Macs = new string[0];

        /// <summary>No code is ever granted, so no code has an end date.</summary>
        internal string EndDateTime(string code)
        {
            return "";
        }

        internal bool ObtainAuthorization()
        {
            return false;
        }
    }

    /// <summary>A mesh reduction: the number of steps done so far.</summary>
    internal class ReductionState : NativeObject
    {
        internal int Step;
    }
}
