// Stand-in for the native 3D engine's object types (M3DLIB.dll) that the managed wrappers hold by
// pointer, with the engine's flat entry points M3D.<Class>.<Class>_<Func>. Each type is an opaque
// native block; the state behind its address is kept by the engine stand-in (Engine/).
namespace M3D
{
    using System;
    using System.Collections.Generic;

    public struct Model { }

    public struct Body { }

    public struct Face { }

    public struct Edge { }

    /// <summary>A PMI item of a model.</summary>
    public struct PMI { }

    public struct GeometryAttribute { }

    /// <summary>Surface kinds of a face's geometry attribute.</summary>
    public enum GeoAttrTypeEnum
    {
        M3D_GEOM_ATTRIB_UNKNOWN = 0,
        M3D_GEOM_ATTRIB_PLANAR_SRF = 1,
        M3D_GEOM_ATTRIB_SPUN_SRF = 2,
        M3D_GEOM_ATTRIB_SWEPT_SRF = 3,
        M3D_GEOM_ATTRIB_CONI_SRF = 4,
    }

    public struct ModelView
    {
        public enum ViewTypeEnum
        {
            VIEW_TYPE_UNKNOWN = -1,
            VIEW_TYPE_DEFAULT = 0,
            VIEW_TYPE_ORIGINAL = 1,
            VIEW_TYPE_USER = 2,
        }
    }

    /// <summary>The LOD data of a model (what GetLodGroup hands out).</summary>
    public struct LodGroup { }

    /// <summary>The LOD level list of a model.</summary>
    public struct CLods { }

    public struct LodLevel { }

    public struct ImageModel { }

    public struct CameraNode { }

    public struct SignModel { }

    public struct BaseLight { }

    public struct BaseMaterial { }

    public struct Material { }

    public struct InnerMaterial { }

    public struct PbrMaterial { }

    public struct Texture { }

    public struct Image { }

    public struct Measure { }

    public struct Note { }

    public struct Annotation { }

    public struct Object { }

    public struct GlueObj { }

    public struct Shape { }

    public struct Point { }

    public struct Line3D { }

    public struct Reduction { }

    /// <summary>Plays a control file's animation; its first int is the play state (1 = playing).</summary>
    public struct AnimationController
    {
        public int m_state;
    }

    public struct AnimationControlParser { }

    public unsafe struct MatCapMaterial
    {
        public static void MatCapMaterial_SetMatCapMap(Material* material, Texture* texture)
        {
            MaterialState m = MaterialState.Of(material);
            if (m != null)
            {
                m.MatCapMap = TextureState.Of(texture);
            }
        }

        public static void MatCapMaterial_SetNormalMap(Material* material, Texture* texture)
        {
            MaterialState m = MaterialState.Of(material);
            if (m != null)
            {
                m.NormalMap = TextureState.Of(texture);
            }
        }

        public static void MatCapMaterial_SetOpacity(Material* material, float value)
        {
            MaterialState m = MaterialState.Of(material);
            if (m != null)
            {
                m.Opacity = value;
            }
        }

        public static float MatCapMaterial_GetOpacity(Material* material)
        {
            MaterialState m = MaterialState.Of(material);
            return m != null ? m.Opacity : 0f;
        }

        public static Texture* MatCapMaterial_GetMatCapMap(Material* material)
        {
            MaterialState m = MaterialState.Of(material);
            return m != null ? MaterialState.Ptr(m.MatCapMap) : null;
        }

        public static Texture* MatCapMaterial_GetNormalMap(Material* material)
        {
            MaterialState m = MaterialState.Of(material);
            return m != null ? MaterialState.Ptr(m.NormalMap) : null;
        }
    }

    public unsafe struct Curve
    {
        public static ulong Curve_GetID(Curve* curve)
        {
            CurveState c = NativeHeap.Get<CurveState>(curve);
            return c != null ? c.Id : 0;
        }
    }

    /// <summary>The view's entry points: its managers, its scene and its load notifications.</summary>
    public static unsafe partial class View
    {
        /// <summary>A new view with an empty scene.</summary>
        public static SVIEW.View* View_Create()
        {
            return (SVIEW.View*)new ViewState().Address;
        }

        public static Model* View_GetTopModel(SVIEW.View* view)
        {
            ViewState v = ViewState.Of(view);
            return v != null && v.Top != null ? (Model*)v.Top.Address : null;
        }

        public static void View_SetMouseSensitivity(SVIEW.View* view, float sensitivity)
        {
            ViewState v = ViewState.Of(view);
            if (v != null)
            {
                v.MouseSensitivity = sensitivity;
            }
        }

        /// <summary>The value of the view's measure with this id as XML; null when the view holds none.</summary>
        public static string View_GetMeasureXmlValue(SVIEW.View* view, int id)
        {
            MeasureState m = ShapeState.Find((uint)id) as MeasureState;
            return m != null && m.View == ViewState.Of(view) ? m.ToXml() : null;
        }

        /// <summary>Takes the shape with this id out of the scene; false when there is none.</summary>
        public static bool View_RemoveShape(SVIEW.View* view, uint id)
        {
            ViewState v = ViewState.Of(view);
            ShapeState s = ShapeState.Find(id);
            if (v == null || s == null)
            {
                return false;
            }
            v.Forget(s);
            GeometryGroupState g = v.Scene.Geometry;
            g.Points.Remove(s as PointState);
            g.Lines.Remove(s as Line3DState);
            g.Curves.Remove(s as CurveState);
            ModelState m = s as ModelState;
            if (m != null)
            {
                g.ScanBodies.Remove(m);
                v.Scene.Huds.Huds.Remove(m);
                if (m.Parent != null)
                {
                    m.Parent.Children.Remove(m);
                    m.Parent = null;
                }
            }
            s.Remove();
            return true;
        }

        /// <summary>The shape's id (a model's instance id), name and properties as "key::value" entries joined by ";;"; empty for an unknown id.</summary>
        public static string View_GetShapeProperties(SVIEW.View* view, ulong id)
        {
            ShapeState s = ViewState.Of(view) != null && id <= uint.MaxValue ? ShapeState.Find((uint)id) : null;
            if (s == null)
            {
                return "";
            }
            System.Text.StringBuilder text = new System.Text.StringBuilder();
            ModelState m = s as ModelState;
            text.Append("ID::").Append(m != null ? m.InstanceId : (long)s.Id).Append(";;Name::").Append(s.Name);
            if (m != null)
            {
                foreach (KeyValuePair<string, string> pair in m.Properties)
                {
                    text.Append(";;").Append(pair.Key).Append("::").Append(pair.Value);
                }
            }
            return text.ToString();
        }

        /// <summary>Sets the function the view calls for one kind of load notification (zero removes it).</summary>
        public static void View_SetLoadedCallback(SVIEW.View* view, LoadedCallbackType type, IntPtr callback, void* userData)
        {
            ViewState v = ViewState.Of(view);
            if (v != null)
            {
                v.Loaded[(int)type] = callback;
                v.LoadedUserData[(int)type] = (IntPtr)userData;
            }
        }

        /// <summary>Starts reading a model file, or the file at an http or https address, as the scene (see ViewState.Open); false without a path.</summary>
        public static bool View_Open(SVIEW.View* view, string path)
        {
            ViewState v = ViewState.Of(view);
            return v != null && !string.IsNullOrEmpty(path) && v.Open(path);
        }

        public static SceneManager* View_GetSceneManager(SVIEW.View* view)
        {
            ViewState v = ViewState.Of(view);
            return v != null ? (SceneManager*)v.Scene.Address : null;
        }

        public static SectionManager* View_GetSectionManager(SVIEW.View* view)
        {
            ViewState v = ViewState.Of(view);
            return v != null ? (SectionManager*)v.Sections.Address : null;
        }

        public static SVIEW.TouchHandler* View_GetTouchHandler(SVIEW.View* view)
        {
            ViewState v = ViewState.Of(view);
            return v != null ? (SVIEW.TouchHandler*)v.Touch.Address : null;
        }
    }

    public unsafe struct SceneManager
    {
        private static SceneManagerState Of(SceneManager* p)
        {
            return NativeHeap.Get<SceneManagerState>(p);
        }

        public static CameraManager* SceneManager_GetCameraManager(SceneManager* sceneManager)
        {
            SceneManagerState s = Of(sceneManager);
            return s != null ? (CameraManager*)s.Cameras.Address : null;
        }

        public static LightManager* SceneManager_GetLightManager(SceneManager* sceneManager)
        {
            SceneManagerState s = Of(sceneManager);
            return s != null ? (LightManager*)s.Lights.Address : null;
        }

        public static PathGroup* SceneManager_GetPathGroup(SceneManager* sceneManager)
        {
            SceneManagerState s = Of(sceneManager);
            return s != null ? (PathGroup*)s.Paths.Address : null;
        }

        public static GeometryGroup* SceneManager_GetGeometryGroup(SceneManager* sceneManager)
        {
            SceneManagerState s = Of(sceneManager);
            return s != null ? (GeometryGroup*)s.Geometry.Address : null;
        }

        public static ScreenUILayerGroup* SceneManager_GetScreenUILayerGroup(SceneManager* sceneManager)
        {
            SceneManagerState s = Of(sceneManager);
            return s != null ? (ScreenUILayerGroup*)s.Huds.Address : null;
        }
    }

    public unsafe struct CameraManager
    {
        public static CameraNode* CameraManager_GetDefaultCamera(CameraManager* manager)
        {
            CameraManagerState m = NativeHeap.Get<CameraManagerState>(manager);
            return m != null ? (CameraNode*)m.Default.Address : null;
        }

        public static void CameraManager_AddCamera(CameraManager* manager, CameraNode* camera)
        {
            CameraManagerState m = NativeHeap.Get<CameraManagerState>(manager);
            ModelState c = ModelState.Of(camera);
            if (m != null && c != null && !m.Cameras.Contains(c))
            {
                m.Cameras.Add(c);
            }
        }
    }

    public unsafe struct LightManager
    {
        public static void LightManager_AddLight(LightManager* manager, BaseLight* light)
        {
            LightManagerState m = NativeHeap.Get<LightManagerState>(manager);
            ModelState l = ModelState.Of(light);
            if (m != null && l != null && !m.Lights.Contains(l))
            {
                m.Lights.Add(l);
            }
        }

        public static void LightManager_RemoveLight(LightManager* manager, BaseLight* light)
        {
            LightManagerState m = NativeHeap.Get<LightManagerState>(manager);
            if (m != null)
            {
                m.Lights.Remove(ModelState.Of(light));
            }
        }
    }

    public unsafe struct PathGroup
    {
        private static PathGroupState Of(PathGroup* p)
        {
            return NativeHeap.Get<PathGroupState>(p);
        }

        public static void PathGroup_AddPath(PathGroup* group, Curve* path)
        {
            PathGroupState g = Of(group);
            CurveState c = NativeHeap.Get<CurveState>(path);
            if (g != null && c != null && !g.Paths.Contains(c))
            {
                g.Paths.Add(c);
            }
        }

        public static void PathGroup_RemovePath(PathGroup* group, Curve* path)
        {
            PathGroupState g = Of(group);
            if (g != null)
            {
                g.Paths.Remove(NativeHeap.Get<CurveState>(path));
            }
        }

        public static Curve* PathGroup_FindPath(PathGroup* group, ulong id)
        {
            PathGroupState g = Of(group);
            CurveState c = g != null ? g.Paths.Find(p => p.Id == id) : null;
            return c != null ? (Curve*)c.Address : null;
        }

        public static Curve* PathGroup_FindPathByIdx(PathGroup* group, int index)
        {
            PathGroupState g = Of(group);
            return g != null && index >= 0 && index < g.Paths.Count ? (Curve*)g.Paths[index].Address : null;
        }

        public static int PathGroup_GetPathCount(PathGroup* group)
        {
            PathGroupState g = Of(group);
            return g != null ? g.Paths.Count : 0;
        }

        public static void PathGroup_Clear(PathGroup* group)
        {
            PathGroupState g = Of(group);
            if (g != null)
            {
                g.Paths.Clear();
            }
        }
    }

    public unsafe struct GeometryGroup
    {
        private static GeometryGroupState Of(GeometryGroup* p)
        {
            return NativeHeap.Get<GeometryGroupState>(p);
        }

        private static void Add<T>(List<T> list, T item) where T : class
        {
            if (item != null && !list.Contains(item))
            {
                list.Add(item);
            }
        }

        public static void GeometryGroup_AddPoint(GeometryGroup* group, Point* point)
        {
            GeometryGroupState g = Of(group);
            if (g != null)
            {
                Add(g.Points, NativeHeap.Get<PointState>(point));
            }
        }

        public static void GeometryGroup_RemovePoint(GeometryGroup* group, Point* point)
        {
            GeometryGroupState g = Of(group);
            if (g != null)
            {
                g.Points.Remove(NativeHeap.Get<PointState>(point));
            }
        }

        public static Point* GeometryGroup_FindPoint(GeometryGroup* group, ulong id)
        {
            GeometryGroupState g = Of(group);
            PointState p = g != null ? g.Points.Find(x => x.Id == id) : null;
            return p != null ? (Point*)p.Address : null;
        }

        public static void GeometryGroup_RemoveAllPoint(GeometryGroup* group)
        {
            GeometryGroupState g = Of(group);
            if (g != null)
            {
                g.Points.Clear();
            }
        }

        public static void GeometryGroup_AddLine(GeometryGroup* group, Line3D* line)
        {
            GeometryGroupState g = Of(group);
            if (g != null)
            {
                Add(g.Lines, NativeHeap.Get<Line3DState>(line));
            }
        }

        public static void GeometryGroup_RemoveLine(GeometryGroup* group, Line3D* line)
        {
            GeometryGroupState g = Of(group);
            if (g != null)
            {
                g.Lines.Remove(NativeHeap.Get<Line3DState>(line));
            }
        }

        public static Line3D* GeometryGroup_FindLine(GeometryGroup* group, ulong id)
        {
            GeometryGroupState g = Of(group);
            Line3DState l = g != null ? g.Lines.Find(x => x.Id == id) : null;
            return l != null ? (Line3D*)l.Address : null;
        }

        public static void GeometryGroup_RemoveAllLine(GeometryGroup* group)
        {
            GeometryGroupState g = Of(group);
            if (g != null)
            {
                g.Lines.Clear();
            }
        }

        public static void GeometryGroup_AddCurve(GeometryGroup* group, Curve* curve)
        {
            GeometryGroupState g = Of(group);
            if (g != null)
            {
                Add(g.Curves, NativeHeap.Get<CurveState>(curve));
            }
        }

        public static void GeometryGroup_RemoveCurve(GeometryGroup* group, Curve* curve)
        {
            GeometryGroupState g = Of(group);
            if (g != null)
            {
                g.Curves.Remove(NativeHeap.Get<CurveState>(curve));
            }
        }

        public static void GeometryGroup_RemoveAllCurve(GeometryGroup* group)
        {
            GeometryGroupState g = Of(group);
            if (g != null)
            {
                g.Curves.Clear();
            }
        }

        public static void GeometryGroup_AddScanBody(GeometryGroup* group, Model* body)
        {
            GeometryGroupState g = Of(group);
            if (g != null)
            {
                Add(g.ScanBodies, ModelState.Of(body));
            }
        }

        public static void GeometryGroup_RemoveScanBody(GeometryGroup* group, Model* body)
        {
            GeometryGroupState g = Of(group);
            if (g != null)
            {
                g.ScanBodies.Remove(ModelState.Of(body));
            }
        }

        public static Model* GeometryGroup_FindScanBody(GeometryGroup* group, ulong id)
        {
            GeometryGroupState g = Of(group);
            ModelState m = g != null ? g.ScanBodies.Find(x => x.Id == id) : null;
            return m != null ? (Model*)m.Address : null;
        }

        public static void GeometryGroup_ClearScanBody(GeometryGroup* group)
        {
            GeometryGroupState g = Of(group);
            if (g != null)
            {
                g.ScanBodies.Clear();
            }
        }

        public static void GeometryGroup_RemoveAllData(GeometryGroup* group)
        {
            GeometryGroupState g = Of(group);
            if (g != null)
            {
                g.Points.Clear();
                g.Lines.Clear();
                g.Curves.Clear();
                g.ScanBodies.Clear();
            }
        }
    }

    public unsafe struct ScreenUILayerGroup
    {
        private static ScreenUILayerGroupState Of(ScreenUILayerGroup* p)
        {
            return NativeHeap.Get<ScreenUILayerGroupState>(p);
        }

        public static void ScreenUILayerGroup_AddHud(ScreenUILayerGroup* group, Model* model)
        {
            ScreenUILayerGroupState g = Of(group);
            ModelState m = ModelState.Of(model);
            if (g != null && m != null && !g.Huds.Contains(m))
            {
                g.Huds.Add(m);
            }
        }

        /// <summary>Removing the model the box dragger is bound to unbinds the dragger.</summary>
        public static void ScreenUILayerGroup_RemoveHud(ScreenUILayerGroup* group, Model* model)
        {
            ScreenUILayerGroupState g = Of(group);
            ModelState m = ModelState.Of(model);
            if (g != null && g.Huds.Remove(m) && g.BoxDraggerModel == m)
            {
                g.BoxDraggerModel = null;
                g.BoxDraggerType = -1;
            }
        }

        public static void ScreenUILayerGroup_RemoveAllHud(ScreenUILayerGroup* group)
        {
            ScreenUILayerGroupState g = Of(group);
            if (g != null)
            {
                g.Huds.Clear();
                g.BoxDraggerModel = null;
                g.BoxDraggerType = -1;
            }
        }

        /// <summary>Binds the box dragger to a HUD model of this layer; other models are refused.</summary>
        public static void ScreenUILayerGroup_BindBoxDragger(ScreenUILayerGroup* group, Model* model, int boxDraggerType)
        {
            ScreenUILayerGroupState g = Of(group);
            ModelState m = ModelState.Of(model);
            if (g != null && m != null && g.Huds.Contains(m))
            {
                g.BoxDraggerModel = m;
                g.BoxDraggerType = boxDraggerType;
            }
        }

        public static void ScreenUILayerGroup_UnBindBoxDragger(ScreenUILayerGroup* group)
        {
            ScreenUILayerGroupState g = Of(group);
            if (g != null)
            {
                g.BoxDraggerModel = null;
                g.BoxDraggerType = -1;
            }
        }
    }

    public unsafe struct SectionManager
    {
        public static void SectionManager_OpenThreePlaneSection(SectionManager* manager)
        {
            SectionManagerState s = SectionManagerState.Of(manager);
            if (s != null)
            {
                s.OpenThreePlanes();
            }
        }

        public static void SectionManager_ShowAxisDragger(SectionManager* manager)
        {
            SectionManagerState s = SectionManagerState.Of(manager);
            if (s != null)
            {
                s.ShowDraggers(1);
            }
        }

        public static void SectionManager_ShowRotateDragger(SectionManager* manager)
        {
            SectionManagerState s = SectionManagerState.Of(manager);
            if (s != null)
            {
                s.ShowDraggers(2);
            }
        }

        public static void SectionManager_ResetThreePlaneSection(SectionManager* manager)
        {
            SectionManagerState s = SectionManagerState.Of(manager);
            if (s != null)
            {
                s.Reset();
            }
        }

        public static void SectionManager_CloseAllSectionPlanes(SectionManager* manager)
        {
            SectionManagerState s = SectionManagerState.Of(manager);
            if (s != null)
            {
                s.Planes.Clear();
                s.Draggers.Clear();
            }
        }

        public static void SectionManager_ClearDraggerList(SectionManager* manager)
        {
            SectionManagerState s = SectionManagerState.Of(manager);
            if (s != null)
            {
                s.Draggers.Clear();
                s.DraggerMode = 0;
            }
        }

        public static bool SectionManager_GetEnableXY(SectionManager* manager)
        {
            SectionManagerState s = SectionManagerState.Of(manager);
            return s != null && s.EnableXY;
        }

        public static void SectionManager_SetEnableXY(SectionManager* manager, bool val)
        {
            SectionManagerState s = SectionManagerState.Of(manager);
            if (s != null)
            {
                s.EnableXY = val;
                s.Apply();
            }
        }

        public static bool SectionManager_GetEnableXZ(SectionManager* manager)
        {
            SectionManagerState s = SectionManagerState.Of(manager);
            return s != null && s.EnableXZ;
        }

        public static void SectionManager_SetEnableXZ(SectionManager* manager, bool val)
        {
            SectionManagerState s = SectionManagerState.Of(manager);
            if (s != null)
            {
                s.EnableXZ = val;
                s.Apply();
            }
        }

        public static bool SectionManager_GetEnableYZ(SectionManager* manager)
        {
            SectionManagerState s = SectionManagerState.Of(manager);
            return s != null && s.EnableYZ;
        }

        public static void SectionManager_SetEnableYZ(SectionManager* manager, bool val)
        {
            SectionManagerState s = SectionManagerState.Of(manager);
            if (s != null)
            {
                s.EnableYZ = val;
                s.Apply();
            }
        }

        public static bool SectionManager_GetShowPlaneRect(SectionManager* manager)
        {
            SectionManagerState s = SectionManagerState.Of(manager);
            return s != null && s.ShowPlaneRect;
        }

        public static void SectionManager_SetShowPlaneRect(SectionManager* manager, bool val)
        {
            SectionManagerState s = SectionManagerState.Of(manager);
            if (s != null)
            {
                s.ShowPlaneRect = val;
            }
        }

        public static bool SectionManager_GetShowClipPlane(SectionManager* manager)
        {
            SectionManagerState s = SectionManagerState.Of(manager);
            return s != null && s.ShowClipPlane;
        }

        public static void SectionManager_SetShowClipPlane(SectionManager* manager, bool val)
        {
            SectionManagerState s = SectionManagerState.Of(manager);
            if (s != null)
            {
                s.ShowClipPlane = val;
                s.Apply();
            }
        }

        public static bool SectionManager_GetShowCappingPlane(SectionManager* manager)
        {
            SectionManagerState s = SectionManagerState.Of(manager);
            return s != null && s.ShowCappingPlane;
        }

        public static void SectionManager_SetShowCappingPlane(SectionManager* manager, bool val)
        {
            SectionManagerState s = SectionManagerState.Of(manager);
            if (s != null)
            {
                s.ShowCappingPlane = val;
                s.Apply();
            }
        }

        public static bool SectionManager_GetReversePlane(SectionManager* manager)
        {
            SectionManagerState s = SectionManagerState.Of(manager);
            return s != null && s.ReversePlane;
        }

        public static void SectionManager_SetReversePlane(SectionManager* manager, bool val)
        {
            SectionManagerState s = SectionManagerState.Of(manager);
            if (s != null)
            {
                s.SetReverse(val);
            }
        }

        public static bool SectionManager_RemovePlane(SectionManager* manager, SectionPlane* plane)
        {
            SectionManagerState s = SectionManagerState.Of(manager);
            if (s == null)
            {
                return false;
            }
            int index = s.Planes.IndexOf(SectionPlaneState.Of(plane));
            if (index < 0)
            {
                return false;
            }
            s.Planes.RemoveAt(index);
            if (index < s.Draggers.Count)
            {
                s.Draggers.RemoveAt(index);
            }
            return true;
        }

        /// <summary>The plane at this index of the section (0 XY, 1 XZ, 2 YZ), or null.</summary>
        public static SectionPlane* SectionManager_GetSectionPlane(SectionManager* manager, int id)
        {
            SectionManagerState s = SectionManagerState.Of(manager);
            return s != null && id >= 0 && id < s.Planes.Count ? (SectionPlane*)s.Planes[id].Address : null;
        }

        /// <summary>False when there is no dragger with this index.</summary>
        public static bool SectionManager_SetDraggerVisiable(SectionManager* manager, int id, bool val)
        {
            SectionManagerState s = SectionManagerState.Of(manager);
            if (s == null || id < 0 || id >= s.Draggers.Count)
            {
                return false;
            }
            s.Draggers[id] = val;
            return true;
        }
    }

    public unsafe struct SectionPlane
    {
        public static void SectionPlane_SetVisible(SectionPlane* plane, bool visible)
        {
            SectionPlaneState p = SectionPlaneState.Of(plane);
            if (p != null)
            {
                p.Visible = visible;
            }
        }

        public static bool SectionPlane_Visible(SectionPlane* plane)
        {
            SectionPlaneState p = SectionPlaneState.Of(plane);
            return p != null && p.Visible;
        }

        public static ulong SectionPlane_GetCreateId(SectionPlane* plane)
        {
            SectionPlaneState p = SectionPlaneState.Of(plane);
            return p != null ? p.CreateId : 0;
        }

        public static void SectionPlane_SetCreateId(SectionPlane* plane, ulong id)
        {
            SectionPlaneState p = SectionPlaneState.Of(plane);
            if (p != null)
            {
                p.CreateId = id;
            }
        }

        public static void SectionPlane_SetShowCappingPlane(SectionPlane* plane, bool flag)
        {
            SectionPlaneState p = SectionPlaneState.Of(plane);
            if (p != null)
            {
                p.ShowCappingPlane = flag;
            }
        }

        public static bool SectionPlane_GetShowCappingPlane(SectionPlane* plane)
        {
            SectionPlaneState p = SectionPlaneState.Of(plane);
            return p != null && p.ShowCappingPlane;
        }

        public static void SectionPlane_SetShowClipPlane(SectionPlane* plane, bool flag)
        {
            SectionPlaneState p = SectionPlaneState.Of(plane);
            if (p != null)
            {
                p.ShowClipPlane = flag;
            }
        }

        public static bool SectionPlane_GetShowClipPlane(SectionPlane* plane)
        {
            SectionPlaneState p = SectionPlaneState.Of(plane);
            return p != null && p.ShowClipPlane;
        }
    }

    public unsafe struct IDCreator
    {
        public static IDCreator* IDCreator_Instance()
        {
            return (IDCreator*)IdCreatorState.Instance.Address;
        }

        public static SVLIDCreator* IDCreator_GetSVLIDCreator(IDCreator* creator)
        {
            IdCreatorState c = NativeHeap.Get<IdCreatorState>(creator);
            return c != null ? (SVLIDCreator*)c.Svl.Address : null;
        }

        public static uint IDCreator_GetSVLIDOffset(SVLIDCreator* creator)
        {
            SvlIdCreatorState c = NativeHeap.Get<SvlIdCreatorState>(creator);
            return c != null ? c.Offset() : 0;
        }
    }

    public struct SVLIDCreator { }

    /// <summary>The engine's global settings, each kept as text under its name.</summary>
    public static class Parameters
    {
        private static readonly Dictionary<string, string> Values = new Dictionary<string, string>();

        public static void Parameters_Set(string name, string value)
        {
            if (name != null)
            {
                lock (Values)
                {
                    Values[name] = value ?? "";
                }
            }
        }

        /// <summary>Empty for a setting never set.</summary>
        public static string Parameters_Get(string name)
        {
            string value = null;
            if (name != null)
            {
                lock (Values)
                {
                    Values.TryGetValue(name, out value);
                }
            }
            return value ?? "";
        }
    }

    public unsafe struct LicenseManager
    {
        public static LicenseManager* LicenseManager_Instance()
        {
            return (LicenseManager*)LicenseManagerState.Instance.Address;
        }

        public static bool LicenseManager_GetObtainAuthorization(LicenseManager* manager)
        {
            LicenseManagerState m = NativeHeap.Get<LicenseManagerState>(manager);
            return m != null && m.ObtainAuthorization();
        }

        public static void LicenseManager_SetLicense(LicenseManager* manager, string license)
        {
            LicenseManagerState m = NativeHeap.Get<LicenseManagerState>(manager);
            if (m != null)
            {
                m.License = license ?? "";
            }
        }

        public static void LicenseManager_SetMacs(LicenseManager* manager, string[] macs)
        {
            LicenseManagerState m = NativeHeap.Get<LicenseManagerState>(manager);
            if (m != null)
            {
                m.Macs = macs ?? new string[0];
            }
        }

        public static string LicenseManager_GetEndDateTime(LicenseManager* manager, string license)
        {
            LicenseManagerState m = NativeHeap.Get<LicenseManagerState>(manager);
            return m != null ? m.EndDateTime(license) : "";
        }
    }
}

namespace SVIEW
{
    using System;
    using M3D;

    /// <summary>The native view of a viewer.</summary>
    public struct View { }

    public unsafe struct TouchHandler
    {
        /// <summary>Navigation modes: free view, orbit, constrained orbit, look round.</summary>
        public const int VIEW_MODE_FREE = 0;
        public const int VIEW_MODE_ORBIT = 1;
        public const int VIEW_MODE_CONSTRAINT = 2;
        public const int VIEW_MODE_LOOKROUND = 3;

        /// <summary>Turning a mode on makes it the mode; turning the current mode off goes back to free view.</summary>
        public static void TouchHandler_SetViewMode(TouchHandler* handler, int mode, bool on)
        {
            TouchHandlerState t = TouchHandlerState.Of(handler);
            if (t == null)
            {
                return;
            }
            if (on)
            {
                t.ViewMode = mode;
            }
            else if (t.ViewMode == mode)
            {
                t.ViewMode = VIEW_MODE_FREE;
            }
        }

        public static void TouchHandler_SetUpDirection(TouchHandler* handler, int upDirection)
        {
            TouchHandlerState t = TouchHandlerState.Of(handler);
            if (t != null)
            {
                t.UpDirection = upDirection;
            }
        }

        public static void TouchHandler_SetCameraFov(TouchHandler* handler, float fov)
        {
            TouchHandlerState t = TouchHandlerState.Of(handler);
            if (t != null)
            {
                t.CameraFov = fov;
            }
        }

        public static float TouchHandler_GetCameraFov(TouchHandler* handler)
        {
            TouchHandlerState t = TouchHandlerState.Of(handler);
            return t != null ? t.CameraFov : 0f;
        }

        /// <summary>Walks the camera: direction 0 forward, 1 sideways, 2 up.</summary>
        public static void TouchHandler_Move(TouchHandler* handler, int direction, float speed)
        {
            TouchHandlerState t = TouchHandlerState.Of(handler);
            if (t != null)
            {
                t.Move(direction, speed);
            }
        }

        public static void TouchHandler_SetDraggerMode(TouchHandler* handler, int mode)
        {
            TouchHandlerState t = TouchHandlerState.Of(handler);
            if (t != null)
            {
                t.DraggerMode = mode;
            }
        }

        public static void TouchHandler_SetDraggerAxis(TouchHandler* handler, int axis)
        {
            TouchHandlerState t = TouchHandlerState.Of(handler);
            if (t != null)
            {
                t.DraggerAxis = axis;
            }
        }

        /// <summary>Moves the selected models to value along the dragger axis, from where the last value left them.</summary>
        public static void TouchHandler_SetDraggerMoveValue(TouchHandler* handler, float value)
        {
            TouchHandlerState t = TouchHandlerState.Of(handler);
            if (t != null)
            {
                t.MoveSelection(value);
            }
        }

        /// <summary>Starts a new drag: the next move value counts from zero.</summary>
        public static void TouchHandler_ResetDragInfo(TouchHandler* handler)
        {
            TouchHandlerState t = TouchHandlerState.Of(handler);
            if (t != null)
            {
                t.MoveValue = 0f;
            }
        }

        public static void TouchHandler_SetDragModelCB(TouchHandler* handler, IntPtr callback)
        {
            TouchHandlerState t = TouchHandlerState.Of(handler);
            if (t != null)
            {
                t.DragModelCallback = callback;
            }
        }

        public static void TouchHandler_SetDragModelTypeCB(TouchHandler* handler, IntPtr callback)
        {
            TouchHandlerState t = TouchHandlerState.Of(handler);
            if (t != null)
            {
                t.DragModelTypeCallback = callback;
            }
        }

        public static void TouchHandler_SetDefaultViewType(TouchHandler* handler, int viewType)
        {
            TouchHandlerState t = TouchHandlerState.Of(handler);
            if (t != null)
            {
                t.DefaultViewType = viewType;
            }
        }

        public static void TouchHandler_SetFirstPersonSpeed(TouchHandler* handler, float speed)
        {
            TouchHandlerState t = TouchHandlerState.Of(handler);
            if (t != null)
            {
                t.FirstPersonSpeed = speed;
            }
        }

        public static void TouchHandler_SetBirdEyeParameter(TouchHandler* handler, int shapeId, float speed)
        {
            TouchHandlerState t = TouchHandlerState.Of(handler);
            if (t != null)
            {
                t.AnimationKind = 1;
                t.AnimationShapeId = shapeId;
                t.AnimationSpeed = speed;
            }
        }

        public static void TouchHandler_SetFixedPointRotateParameter(TouchHandler* handler, int shapeId, float speed)
        {
            TouchHandlerState t = TouchHandlerState.Of(handler);
            if (t != null)
            {
                t.AnimationKind = 2;
                t.AnimationShapeId = shapeId;
                t.AnimationSpeed = speed;
            }
        }

        public static void TouchHandler_SetModelFixedPointRotateSpeed(TouchHandler* handler, float speed)
        {
            TouchHandlerState t = TouchHandlerState.Of(handler);
            if (t != null)
            {
                t.ModelRotateSpeed = speed;
            }
        }

        /// <summary>Runs the animation last set up; without one nothing starts.</summary>
        public static void TouchHandler_StartAnimation(TouchHandler* handler)
        {
            TouchHandlerState t = TouchHandlerState.Of(handler);
            if (t != null)
            {
                t.AnimationRunning = t.AnimationKind != 0;
            }
        }

        public static void TouchHandler_StopAnimation(TouchHandler* handler)
        {
            TouchHandlerState t = TouchHandlerState.Of(handler);
            if (t != null)
            {
                t.AnimationRunning = false;
            }
        }

        public static void TouchHandler_StartModelRotate(TouchHandler* handler)
        {
            TouchHandlerState t = TouchHandlerState.Of(handler);
            if (t != null)
            {
                t.ModelRotating = true;
            }
        }

        public static void TouchHandler_StopModelRotate(TouchHandler* handler)
        {
            TouchHandlerState t = TouchHandlerState.Of(handler);
            if (t != null)
            {
                t.ModelRotating = false;
            }
        }
    }
}

namespace std
{
    /// <summary>A native string the engine hands to a begin-load callback: its characters and length.</summary>
    public unsafe struct AnAllocator
    {
        private sbyte* m_data;
        private int m_size;

        public AnAllocator(sbyte* data, int size)
        {
            m_data = data;
            m_size = size;
        }

        public sbyte* c_str()
        {
            return m_data;
        }

        public int size()
        {
            return m_size;
        }
    }

    public struct NativeString { }

    public struct ModelAllocatorHolder { }
}
