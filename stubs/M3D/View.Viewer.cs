// Stand-in for the native 3D engine's view entry points (M3DLIB.dll) that the viewer facade
// (M3DCLI.Viewer) calls: renderer, background, file open, package items and save, the parts of a
// file sent on request, camera and navigation, picking and selection, saved views, explosion, clip
// planes, notes' properties, path lookups, animation records and memory. Each works on the state
// of the view behind the pointer it is given (Engine/ViewScene.cs); a null or unknown view does
// nothing and reads as the default.
namespace M3D
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using SyriNex;

    public static unsafe partial class View
    {
        /// <summary>What View_SetBackgroundUse and View_GetBackgroundUse switch.</summary>
        public const int BACKGROUND_COLOR = 0;
        public const int BACKGROUND_IMAGE = 1;
        public const int BACKGROUND_SKYBOX = 2;
        public const int BACKGROUND_WATERMARK = 3;

        /// <summary>The read state of a read that went through.</summary>
        public const int READ_OK = ViewState.ReadOk;

        private static ViewState V(SVIEW.View* view)
        {
            return ViewState.Of(view);
        }

        private static ModelState M(Model* model)
        {
            return ModelState.Of(model);
        }

        // Lifecycle and renderer

        /// <summary>Empties the view's scene and frees the view.</summary>
        public static void View_Destroy(SVIEW.View* view)
        {
            ViewState v = V(view);
            if (v != null)
            {
                v.Close();
                NativeHeap.Release(view);
            }
        }

        public static void View_RendererInit(SVIEW.View* view) { ViewState v = V(view); if (v != null) v.RendererReady = true; }

        public static void View_RendererResize(SVIEW.View* view, int width, int height)
        {
            ViewState v = V(view);
            if (v != null)
            {
                v.Width = Math.Max(1, width);
                v.Height = Math.Max(1, height);
            }
        }

        /// <summary>Draws nothing; counts the frame.</summary>
        public static void View_Render(SVIEW.View* view, int stereoType) { ViewState v = V(view); if (v != null) v.Render(); }

        public static float View_GetFPS(SVIEW.View* view) { ViewState v = V(view); return v != null ? v.Fps() : 0f; }

        public static void View_Refresh(SVIEW.View* view) { ViewState v = V(view); if (v != null) v.Dirty = true; }

        /// <summary>The stand-in draws into no render target, so there is none to bind again.</summary>
        public static void View_RebindUIRenderFBO(SVIEW.View* view)
        {
        }

        public static void View_SetStereoMode(SVIEW.View* view, int mode) { ViewState v = V(view); if (v != null) v.StereoMode = mode; }

        public static void View_SetPupillaryDistanceFactor(SVIEW.View* view, float factor) { ViewState v = V(view); if (v != null) v.PupillaryDistanceFactor = factor; }

        public static void View_SetGlobalEffect(SVIEW.View* view, string effect) { ViewState v = V(view); if (v != null) v.GlobalEffect = effect ?? ""; }

        public static void View_UpdateScreenBox(SVIEW.View* view) { ViewState v = V(view); if (v != null) v.UpdateScreenBox(); }

        public static void View_ExecuteGUICmd(SVIEW.View* view, string command) { ViewState v = V(view); if (v != null) v.RunGuiCommand(command); }

        public static void View_SetRefreshCallback(SVIEW.View* view, IntPtr callback) { ViewState v = V(view); if (v != null) v.RefreshCallback = callback; }

        public static void View_SetGuiCallback(SVIEW.View* view, IntPtr callback) { ViewState v = V(view); if (v != null) v.GuiCallback = callback; }

        public static void View_SetModelSelectedCallback(SVIEW.View* view, IntPtr callback) { ViewState v = V(view); if (v != null) v.ModelSelectedCallback = callback; }

        public static void View_SetReadEndCallback(SVIEW.View* view, IntPtr callback, void* userData)
        {
            ViewState v = V(view);
            if (v != null)
            {
                v.ReadEndCallback = callback;
                v.ReadEndUserData = (IntPtr)userData;
            }
        }

        // Background

        public static void View_SetBackgroundColor(SVIEW.View* view, Color* top, Color* bottom)
        {
            ViewState v = V(view);
            if (v != null && top != null && bottom != null)
            {
                v.TopColor = *top;
                v.BottomColor = *bottom;
            }
        }

        public static Color View_GetTopBackgroundColor(SVIEW.View* view) { ViewState v = V(view); return v != null ? v.TopColor : default(Color); }

        public static Color View_GetBottomBackgroundColor(SVIEW.View* view) { ViewState v = V(view); return v != null ? v.BottomColor : default(Color); }

        public static void View_SetBackgroundImage(SVIEW.View* view, string path, int mappingStyle)
        {
            ViewState v = V(view);
            if (v != null)
            {
                v.BackgroundImage = path ?? "";
                v.BackgroundImageStyle = mappingStyle;
            }
        }

        public static string View_GetBackgroundImage(SVIEW.View* view) { ViewState v = V(view); return v != null ? v.BackgroundImage : null; }

        public static void View_SetBackgroundWaterMark(SVIEW.View* view, string path, int mappingStyle)
        {
            ViewState v = V(view);
            if (v != null)
            {
                v.WaterMark = path ?? "";
                v.WaterMarkStyle = mappingStyle;
            }
        }

        public static void View_SetSkybox(SVIEW.View* view, string path) { ViewState v = V(view); if (v != null) v.Skybox = path ?? ""; }

        /// <summary>Switches the background's colour, image, skybox or watermark (BACKGROUND_*) on or off.</summary>
        public static void View_SetBackgroundUse(SVIEW.View* view, int which, bool use)
        {
            ViewState v = V(view);
            if (v == null)
            {
                return;
            }
            switch (which)
            {
                case BACKGROUND_COLOR: v.UseColor = use; break;
                case BACKGROUND_IMAGE: v.UseImage = use; break;
                case BACKGROUND_SKYBOX: v.UseSkybox = use; break;
                case BACKGROUND_WATERMARK: v.UseWaterMark = use; break;
            }
        }

        public static bool View_GetBackgroundUse(SVIEW.View* view, int which)
        {
            ViewState v = V(view);
            if (v == null)
            {
                return false;
            }
            switch (which)
            {
                case BACKGROUND_COLOR: return v.UseColor;
                case BACKGROUND_IMAGE: return v.UseImage;
                case BACKGROUND_SKYBOX: return v.UseSkybox;
                case BACKGROUND_WATERMARK: return v.UseWaterMark;
                default: return false;
            }
        }

        // The open file

        /// <summary>Opens model data held in memory as the scene; false when the data is empty.</summary>
        public static bool View_OpenBuffer(SVIEW.View* view, sbyte* buffer, int length)
        {
            ViewState v = V(view);
            if (v == null || buffer == null || length <= 0)
            {
                return false;
            }
            byte[] data = new byte[length];
            System.Runtime.InteropServices.Marshal.Copy((IntPtr)buffer, data, 0, length);
            return v.OpenBuffer(data);
        }

        public static bool View_OpenFiles(SVIEW.View* view, string[] paths) { ViewState v = V(view); return v != null && v.OpenMany(paths); }

        public static void View_CancelOpen(SVIEW.View* view) { ViewState v = V(view); if (v != null) v.Cancelled = true; }

        public static void View_Close(SVIEW.View* view) { ViewState v = V(view); if (v != null) v.Close(); }

        /// <summary>Closes the read of the file read into the view; the scene stays. False when none was open.</summary>
        public static bool View_CloseRead(SVIEW.View* view)
        {
            ViewState v = V(view);
            if (v == null)
            {
                return false;
            }
            bool open = v.Top != null;
            v.ReaderOpen = false;
            return open;
        }

        public static string View_GetFilePath(SVIEW.View* view) { ViewState v = V(view); return v != null ? v.FilePath : null; }

        public static float View_GetReadPercent(SVIEW.View* view) { ViewState v = V(view); return v != null ? v.ReadPercent : 0f; }

        /// <summary>What went wrong in the last read; empty when it went through.</summary>
        public static string View_GetReadError(SVIEW.View* view) { ViewState v = V(view); return v != null ? v.ReadError : ""; }

        public static ulong View_GetUUID(SVIEW.View* view) { ViewState v = V(view); return v != null ? v.Uuid : 0; }

        public static string View_GetFileCacheDir(SVIEW.View* view)
        {
            ViewState v = V(view);
            return v != null ? v.CacheDir() + Path.DirectorySeparatorChar : null;
        }

        // Asynchronous reading

        public static bool View_CreateReader(SVIEW.View* view)
        {
            ViewState v = V(view);
            if (v != null)
            {
                v.ReaderOpen = true;
            }
            return v != null;
        }

        public static void View_CloseReader(SVIEW.View* view)
        {
            ViewState v = V(view);
            if (v != null)
            {
                v.ReaderOpen = false;
                v.FillBuffer = null;
            }
        }

        public static void View_CreateTopModel(SVIEW.View* view) { ViewState v = V(view); if (v != null) v.CreateTopModel(); }

        public static void View_SetTopModel(SVIEW.View* view, Model* model) { ViewState v = V(view); if (v != null) v.Top = M(model); }

        public static Model* View_CreateModel(SVIEW.View* view) { return V(view) != null ? (Model*)new ModelState().Address : null; }

        /// <summary>Adds model below parent; false when either is missing or parent lies below model.</summary>
        public static bool View_AddModel(SVIEW.View* view, Model* parent, Model* model)
        {
            ModelState p = M(parent), m = M(model);
            if (V(view) == null || p == null || m == null || m.Contains(p))
            {
                return false;
            }
            p.AddChild(m, -1);
            return true;
        }

        public static bool View_RemoveModel(SVIEW.View* view, Model* model) { ViewState v = V(view); return v != null && v.RemoveModel(M(model)); }

        public static bool View_FillModel(SVIEW.View* view, Model* model) { ViewState v = V(view); return v != null && v.Fill(M(model)); }

        public static void View_SetFillBuffer(SVIEW.View* view, sbyte* buffer, int length)
        {
            ViewState v = V(view);
            if (v != null)
            {
                byte[] data = null;
                if (buffer != null && length > 0)
                {
                    data = new byte[length];
                    System.Runtime.InteropServices.Marshal.Copy((IntPtr)buffer, data, 0, length);
                }
                v.FillBuffer = data;
            }
        }

        /// <summary>Reads a model file into a new model outside the scene; null when the file is missing.</summary>
        public static Model* View_ReadModel(SVIEW.View* view, string path)
        {
            if (V(view) == null || string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return null;
            }
            return (Model*)ModelFiles.Read(path).Address;
        }

        /// <summary>Reads model data held in memory into a new model outside the scene; null for empty data.</summary>
        public static Model* View_ReadModelBuffer(SVIEW.View* view, sbyte* buffer, int length)
        {
            if (V(view) == null || buffer == null || length <= 0)
            {
                return null;
            }
            byte[] data = new byte[length];
            System.Runtime.InteropServices.Marshal.Copy((IntPtr)buffer, data, 0, length);
            ModelState model = new ModelState();
            ModelFiles.ReadMesh(ModelFiles.ReadItems(data).Count > 0 ? ".svlx" : ".stl", data, model.Vertices);
            return (Model*)model.Address;
        }

        // Package items and save

        /// <summary>The open package's item called name (or ending with name when byExtension); null when there is none.</summary>
        public static byte[] View_GetFileItem(SVIEW.View* view, string name, bool byExtension) { ViewState v = V(view); return v != null ? v.Item(name, byExtension) : null; }

        /// <summary>Writes the item ending with name to path; 0 when written, -1 when there is no such item or it can't be written.</summary>
        public static int View_GetFileItemToFile(SVIEW.View* view, string name, string path)
        {
            ViewState v = V(view);
            byte[] data = v != null ? v.Item(name, true) : null;
            if (data == null || string.IsNullOrEmpty(path))
            {
                return -1;
            }
            try
            {
                File.WriteAllBytes(path, data);
                return 0;
            }
            catch (IOException)
            {
                return -1;
            }
            catch (UnauthorizedAccessException)
            {
                return -1;
            }
        }

        public static bool View_HasFileItem(SVIEW.View* view, string extension) { ViewState v = V(view); return v != null && v.Item(extension, true) != null; }

        /// <summary>The user data the package holds under key (its item key.userdata); empty when none.</summary>
        public static string View_GetUserData(SVIEW.View* view, string key)
        {
            ViewState v = V(view);
            byte[] data = v != null && !string.IsNullOrEmpty(key) ? v.Item(key + ".userdata", false) : null;
            return data != null ? System.Text.Encoding.UTF8.GetString(data) : "";
        }

        public static int View_SaveToSVLX(SVIEW.View* view, string source, string path) { ViewState v = V(view); return v != null ? v.SaveSvlx(source, path) : -1; }

        /// <summary>Writes the scene's triangles as STL to path; 0 when written, -1 without a scene or when it can't be written.</summary>
        public static int View_SaveToSTL(SVIEW.View* view, string source, string path)
        {
            ViewState v = V(view);
            return v != null && v.Top != null && !string.IsNullOrEmpty(path) && ModelFiles.WriteStl(v.Top, path) ? 0 : -1;
        }

        public static int View_SaveSVLToSVLX(SVIEW.View* view, string source, string path) { return V(view) != null ? ViewState.PackSvl(source, path) : -1; }

        public static bool View_SaveIncrement(SVIEW.View* view, string folder, string source, string name) { ViewState v = V(view); return v != null && v.SaveIncrement(folder, name); }

        // Parts of the file

        /// <summary>Sends one part of the open file as its load notification.</summary>
        public static void View_RequestPart(SVIEW.View* view, LoadedCallbackType type) { ViewState v = V(view); if (v != null) v.SendPart(type); }

        public static bool View_IsPartLoaded(SVIEW.View* view, LoadedCallbackType type) { ViewState v = V(view); return v != null && v.PartLoaded[(int)type]; }

        public static void View_SetPartLoaded(SVIEW.View* view, LoadedCallbackType type, bool loaded) { ViewState v = V(view); if (v != null) v.PartLoaded[(int)type] = loaded; }

        public static void View_LoadAttribute(SVIEW.View* view) { ViewState v = V(view); if (v != null) v.LoadAttributes(); }

        public static bool View_IsAttributeLoaded(SVIEW.View* view) { ViewState v = V(view); return v != null && v.AttributesLoaded; }

        /// <summary>Takes the material template file at path; a missing file leaves none.</summary>
        public static void View_LoadMaterialTemplate(SVIEW.View* view, string path) { ViewState v = V(view); if (v != null) v.MaterialTemplate = !string.IsNullOrEmpty(path) && File.Exists(path) ? path : ""; }

        public static string View_GetAnimationXml(SVIEW.View* view) { ViewState v = V(view); return v != null ? v.AnimationXml : ""; }

        public static void View_OpenAnimationXml(SVIEW.View* view, string xml) { ViewState v = V(view); if (v != null) v.AnimationXml = xml ?? ""; }

        // Camera and navigation

        public static void View_GetCamera(SVIEW.View* view, Vector3* position, Quaternion* rotation, Vector3* zoom)
        {
            ViewState v = V(view);
            if (v != null)
            {
                *position = v.Camera.Position;
                *rotation = v.Camera.Rotation;
                *zoom = v.Camera.Zoom;
            }
        }

        /// <summary>Puts the camera at position with rotation and zoom; it keeps turning about the point as far ahead as before.</summary>
        public static void View_SetCamera(SVIEW.View* view, Vector3* position, Quaternion* rotation, Vector3* zoom, bool animate)
        {
            ViewState v = V(view);
            if (v != null)
            {
                v.Camera.Position = *position;
                v.Camera.Rotation = *rotation;
                v.Camera.Zoom = *zoom;
                v.CameraMoved = true;
                v.RequestRedraw(animate ? 1000 : 0);
            }
        }

        public static void View_SetCameraRotation(SVIEW.View* view, Quaternion* rotation)
        {
            ViewState v = V(view);
            if (v != null)
            {
                Vector3 target = v.Camera.Target();
                v.Camera.Rotation = *rotation;
                v.Camera.Position = M3DMath.Sub(target, M3DMath.Mul(v.Camera.Forward(), v.Camera.Distance));
                v.CameraMoved = true;
            }
        }

        public static int View_GetCameraProjection(SVIEW.View* view) { ViewState v = V(view); return v != null ? v.Camera.Projection : 0; }

        public static void View_SetCameraProjection(SVIEW.View* view, int projection) { ViewState v = V(view); if (v != null) v.Camera.Projection = projection; }

        /// <summary>Width and height of what the parallel projection shows at the camera's target.</summary>
        public static Vector2 View_GetCameraOrthoSize(SVIEW.View* view)
        {
            ViewState v = V(view);
            if (v == null)
            {
                return default(Vector2);
            }
            float height = 2f * v.Camera.Distance * (float)Math.Tan(v.Camera.Fov * Math.PI / 360.0) / (v.Camera.Zoom.m_x > 0f ? v.Camera.Zoom.m_x : 1f);
            return M3DMath.V2(height * v.Width / v.Height, height);
        }

        /// <summary>The address of the scene's world box (visible models), computed now.</summary>
        public static ulong View_GetSceneBox(SVIEW.View* view)
        {
            ViewState v = V(view);
            if (v == null)
            {
                return 0;
            }
            *v.BoxBlock = v.SceneBox();
            return (ulong)v.BoxBlock;
        }

        public static void View_SetPerspective(SVIEW.View* view, int viewType) { ViewState v = V(view); if (v != null) v.StandardView(viewType); }

        /// <summary>The camera back to its starting orientation, fitted to the scene.</summary>
        public static void View_InitCamera(SVIEW.View* view)
        {
            ViewState v = V(view);
            if (v != null)
            {
                v.Camera.CopyFrom(new CameraState());
                v.Focus(v.SceneBox());
            }
        }

        public static void View_FocusScene(SVIEW.View* view) { ViewState v = V(view); if (v != null) v.Focus(v.SceneBox()); }

        /// <summary>Fits the camera to the models' common box; models not given are skipped.</summary>
        public static void View_FocusModels(SVIEW.View* view, IntPtr[] models)
        {
            ViewState v = V(view);
            if (v == null || models == null)
            {
                return;
            }
            M3DPINVOKE.NativeBox all = default(M3DPINVOKE.NativeBox);
            foreach (IntPtr p in models)
            {
                ModelState m = ModelState.Of((void*)p);
                M3DPINVOKE.NativeBox box = m != null ? m.WorldBox(false) : default(M3DPINVOKE.NativeBox);
                if (box.defined)
                {
                    Matrices.Merge(ref all, box.min);
                    Matrices.Merge(ref all, box.max);
                }
            }
            v.Focus(all);
        }

        public static void View_Restore(SVIEW.View* view, bool animate) { ViewState v = V(view); if (v != null) v.Restore(animate); }

        /// <summary>Restores the view only when the camera moved since the scene was opened or restored.</summary>
        public static void View_RestoreIfNeeded(SVIEW.View* view)
        {
            ViewState v = V(view);
            if (v != null && v.CameraMoved)
            {
                v.Restore(false);
            }
        }

        public static void View_SetRotationCenter(SVIEW.View* view, float x, float y, int type) { ViewState v = V(view); if (v != null) v.SetRotationCenter(x, y, type); }

        public static void View_RestoreRotationCenter(SVIEW.View* view) { ViewState v = V(view); if (v != null) v.RestoreRotationCenter(); }

        public static void View_SetUpDirection(SVIEW.View* view, int direction) { ViewState v = V(view); if (v != null) v.SetUpDirection(direction); }

        public static int View_GetUpDirection(SVIEW.View* view) { ViewState v = V(view); return v != null ? v.Touch.UpDirection : 0; }

        public static void View_SetWalkThrough(SVIEW.View* view, int mode) { ViewState v = V(view); if (v != null) v.WalkThrough = mode; }

        public static int View_GetWalkThrough(SVIEW.View* view) { ViewState v = V(view); return v != null ? v.WalkThrough : 0; }

        public static bool View_GetConstraintMode(SVIEW.View* view) { ViewState v = V(view); return v != null && v.Touch.ViewMode == SVIEW.TouchHandler.VIEW_MODE_CONSTRAINT; }

        public static void View_OperaDown(SVIEW.View* view, float[] points, int count) { ViewState v = V(view); if (v != null) v.Down(points, count); }

        public static void View_OperaMove(SVIEW.View* view, float[] points, int count, int type) { ViewState v = V(view); if (v != null) v.Move(points, count, type); }

        public static void View_OperaUp(SVIEW.View* view, float[] points, int count) { ViewState v = V(view); if (v != null) v.Up(points, count); }

        // Picking and selection

        public static void View_SetSelectType(SVIEW.View* view, int selectType) { ViewState v = V(view); if (v != null) v.SelectType = selectType; }

        /// <summary>The id of the selectable model under x, y; 0 on a miss.</summary>
        public static ulong View_SelectShape(SVIEW.View* view, float x, float y, int shapeType, int geoType)
        {
            ViewState v = V(view);
            Vector3 point;
            ModelState m = v != null ? v.PickModel(x, y, true, out point) : null;
            return m != null ? m.Id : 0;
        }

        /// <summary>The id of the temporary shape of kind shapeType at x, y (see ViewState.PickTempShape); 0 for none.</summary>
        public static uint View_SelectTempShape(SVIEW.View* view, float x, float y, int shapeType, int geoType) { ViewState v = V(view); return v != null ? v.PickTempShape(x, y, shapeType) : 0; }

        public static List<ulong> View_FrameSelect(SVIEW.View* view, float x1, float y1, float x2, float y2) { ViewState v = V(view); return v != null ? v.FrameSelect(x1, y1, x2, y2) : new List<ulong>(); }

        /// <summary>The point under x, y (see ViewState.PickPosition); false when there is none.</summary>
        public static bool View_GetPickPosition(SVIEW.View* view, float x, float y, bool modelOnly, Vector3* point)
        {
            ViewState v = V(view);
            Vector3 p;
            if (v == null || !v.PickPosition(x, y, modelOnly, out p))
            {
                return false;
            }
            *point = p;
            return true;
        }

        /// <summary>Highlights the shape with this id before it is picked, or takes the highlight off it.</summary>
        public static void View_PreSelect(SVIEW.View* view, uint id, bool selected)
        {
            ViewState v = V(view);
            if (v != null && (selected || v.PreSelected == id))
            {
                v.PreSelected = selected ? id : 0;
            }
        }

        public static void View_AddSelection(SVIEW.View* view, ulong id) { ViewState v = V(view); if (v != null && id <= uint.MaxValue) v.AddSelection(ShapeState.Find((uint)id)); }

        public static void View_RemoveSelection(SVIEW.View* view, ulong id) { ViewState v = V(view); if (v != null && id <= uint.MaxValue) v.RemoveSelection(ShapeState.Find((uint)id)); }

        public static void View_ClearSelection(SVIEW.View* view) { ViewState v = V(view); if (v != null) v.ClearSelection(); }

        public static void View_RestoreSelection(SVIEW.View* view) { ViewState v = V(view); if (v != null) v.RestoreSelection(); }

        // Saved views

        public static ModelView* View_GetCurrentModelView(SVIEW.View* view) { ViewState v = V(view); return v != null && v.CurrentView != null ? (ModelView*)v.CurrentView.Address : null; }

        public static ModelView* View_GetDefaultModelView(SVIEW.View* view) { ViewState v = V(view); return v != null && v.DefaultView != null ? (ModelView*)v.DefaultView.Address : null; }

        public static void View_SetCurrentModelView(SVIEW.View* view, ModelView* modelView)
        {
            ViewState v = V(view);
            ModelViewState m = ModelViewState.Of(modelView);
            if (v != null && m != null)
            {
                v.ShowView(m, false);
            }
        }

        /// <summary>Stores the current camera in a view, and the models' placement and visibility too unless cameraOnly; false without a view.</summary>
        public static bool View_UpdateModelView(SVIEW.View* view, ModelView* modelView, bool cameraOnly)
        {
            ViewState v = V(view);
            ModelViewState m = ModelViewState.Of(modelView);
            if (v == null || m == null)
            {
                return false;
            }
            v.StoreView(m, true, !cameraOnly);
            return true;
        }

        /// <summary>Shows the scene's view with this id; false when there is none.</summary>
        public static bool View_ShowModelView(SVIEW.View* view, int id, bool animate)
        {
            ViewState v = V(view);
            ModelViewState m = v != null ? v.FindView(id) : null;
            if (m == null)
            {
                return false;
            }
            v.ShowView(m, animate);
            return true;
        }

        public static bool View_LoadUserViews(SVIEW.View* view, string path) { ViewState v = V(view); return v != null && v.LoadUserViews(path); }

        public static bool View_SaveUserViews(SVIEW.View* view, string path) { ViewState v = V(view); return v != null && v.SaveUserViews(path); }

        // Explosion and clip planes

        /// <summary>Explodes the models given (the scene's parts when none); direction, when not null, overrides type.</summary>
        public static bool View_Explode(SVIEW.View* view, int type, int percent, Vector3* direction, IntPtr[] models)
        {
            ViewState v = V(view);
            if (v == null)
            {
                return false;
            }
            List<ModelState> list = new List<ModelState>();
            foreach (IntPtr p in models ?? new IntPtr[0])
            {
                ModelState m = ModelState.Of((void*)p);
                if (m != null)
                {
                    list.Add(m);
                }
            }
            return v.Explode(type, percent, direction != null ? *direction : (Vector3?)null, list);
        }

        public static bool View_CloseExplosion(SVIEW.View* view) { ViewState v = V(view); return v != null && v.CloseExplosion(); }

        /// <summary>Three clip planes, one per axis X, Y, Z (see ViewState.Clip).</summary>
        public static void View_SetClipPlanes(SVIEW.View* view, int[] directions, float[] positions, bool showClip, bool showCapping, bool showRect)
        {
            ViewState v = V(view);
            if (v != null && directions != null && positions != null && directions.Length == 3 && positions.Length == 3)
            {
                v.Clip(directions, positions, showClip, showCapping, showRect);
            }
        }

        public static void View_ClearClipPlanes(SVIEW.View* view)
        {
            ViewState v = V(view);
            if (v != null)
            {
                v.Sections.Planes.Clear();
                v.Sections.Draggers.Clear();
            }
        }

        // Display

        public static void View_SetDrawMode(SVIEW.View* view, int mode) { ViewState v = V(view); if (v != null) v.DrawMode = mode; }

        public static int View_GetDrawMode(SVIEW.View* view) { ViewState v = V(view); return v != null ? v.DrawMode : 0; }

        /// <summary>Shows or hides the PMI of every model of the scene.</summary>
        public static void View_SetAllPMIVisible(SVIEW.View* view, bool visible)
        {
            ViewState v = V(view);
            if (v != null && v.Top != null)
            {
                foreach (ModelState m in v.Top.Subtree())
                {
                    foreach (ShapeState pmi in m.Pmis)
                    {
                        pmi.Visible = visible;
                    }
                }
            }
        }

        // Notes and the properties of the view's objects

        /// <summary>The text of the view's note or measure with this id; empty when there is none.</summary>
        public static string View_GetNoteText(SVIEW.View* view, int id)
        {
            MeasureState m = ShapeState.Find((uint)id) as MeasureState;
            return m != null && m.View == V(view) ? m.Text : "";
        }

        /// <summary>
        /// A note's properties: "search" gives the value of key, "remove" takes key away and gives
        /// its value, and any other type sets key to value and gives value. Empty for no value.
        /// </summary>
        public static string View_NoteOperator(SVIEW.View* view, string type, string key, string value, int noteId)
        {
            ViewState v = V(view);
            if (v == null || key == null)
            {
                return "";
            }
            Dictionary<string, string> properties = v.Properties(1, noteId);
            string old;
            properties.TryGetValue(key, out old);
            if (type == "search")
            {
                return old ?? "";
            }
            if (type == "remove")
            {
                properties.Remove(key);
                return old ?? "";
            }
            properties[key] = value ?? "";
            return properties[key];
        }

        /// <summary>
        /// The properties of one object of the view (kind 0 a model, 1 a note, 2 a view) as
        /// "key::value" entries joined by ";;"; "remove" also takes them all away.
        /// </summary>
        public static string View_ViewPropertyOperator(SVIEW.View* view, string type, int kind, int id)
        {
            ViewState v = V(view);
            if (v == null)
            {
                return "";
            }
            Dictionary<string, string> properties = v.Properties(kind, id);
            List<string> entries = new List<string>();
            foreach (KeyValuePair<string, string> pair in properties)
            {
                entries.Add(pair.Key + "::" + pair.Value);
            }
            if (type == "remove")
            {
                properties.Clear();
            }
            return string.Join(";;", entries.ToArray());
        }

        // Paths

        public static ulong View_GetShapeIdByPath(SVIEW.View* view, string path)
        {
            ViewState v = V(view);
            ModelState m = v != null && path != null ? v.FindModel(x => x.Path() == path) : null;
            return m != null ? m.Id : 0;
        }

        public static ulong View_GetShapeIdBySVLPath(SVIEW.View* view, string svlPath)
        {
            ViewState v = V(view);
            ModelState m = v != null && !string.IsNullOrEmpty(svlPath) ? v.FindModel(x => x.SvlPath == svlPath) : null;
            return m != null ? m.Id : 0;
        }

        /// <summary>The path of a model of the scene; empty for one outside it.</summary>
        public static string View_GetM3DPath(SVIEW.View* view, Model* model)
        {
            ViewState v = V(view);
            ModelState m = M(model);
            return v != null && m != null && v.Top != null && v.Top.Contains(m) ? m.Path() : "";
        }

        public static string View_M3DPathToSVLPath(SVIEW.View* view, string path)
        {
            ViewState v = V(view);
            ModelState m = v != null && path != null ? v.FindModel(x => x.Path() == path) : null;
            return m != null ? m.SvlPath : "";
        }

        /// <summary>The path of the scene's model with the instance id an animation names; empty when there is none.</summary>
        public static string View_InstanceToM3DPath(SVIEW.View* view, string instanceId)
        {
            ViewState v = V(view);
            int id;
            if (v == null || !int.TryParse(instanceId, NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
            {
                return "";
            }
            ModelState m = v.FindModel(x => x.InstanceId == id);
            return m != null ? m.Path() : "";
        }

        // Animation records

        public static int View_AddPathAnimation(SVIEW.View* view, string target, ulong pathId, int time, bool reverse) { ViewState v = V(view); return v != null ? v.AddPathAnimation(target, pathId, time, reverse) : -1; }

        public static void View_RecordStepTargets(SVIEW.View* view, int stepId, bool camera, bool instances, bool onlySelected) { ViewState v = V(view); if (v != null) v.RecordStepTargets(stepId, camera, instances, onlySelected); }

        public static void View_AddInitAnimationModel(SVIEW.View* view, Model* model)
        {
            ViewState v = V(view);
            ModelState m = M(model);
            if (v != null && m != null && !v.InitAnimationModels.Contains(m))
            {
                v.InitAnimationModels.Add(m);
            }
        }

        public static void View_RecordObjectStates(SVIEW.View* view) { ViewState v = V(view); if (v != null) v.RecordObjectStates(); }

        // Memory

        /// <summary>The memory state when the scene was opened (now, when none was); -1 without a view.</summary>
        public static int View_GetMemoryStateLazy(SVIEW.View* view)
        {
            ViewState v = V(view);
            return v == null ? -1 : v.LoadedMemoryState >= 0 ? v.LoadedMemoryState : ViewState.MemoryState();
        }

        public static int View_GetMemoryState() { return ViewState.MemoryState(); }

        public static void View_LogMemoryState() { ViewState.LogMemoryState(); }
    }
}
