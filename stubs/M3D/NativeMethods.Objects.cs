// Stand-in for the native 3D engine's flat C entry points on its objects (M3DLIB.dll) that the
// M3DCLI wrappers use for shapes, models, model views, bodies, sketch points, lines and curves,
// measures and notes, images, materials and textures. Each works on the engine stand-in's state
// behind the pointer it is given; a null or unknown pointer does nothing and reads as the default.
namespace M3DCLI
{
    using System;
    using System.Collections.Generic;
    using M3D;

    public static unsafe partial class NativeMethods
    {
        private static ShapeState S(void* p)
        {
            return NativeHeap.Get<ShapeState>(p);
        }

        // Shapes

        public static ulong shape_getid(Shape* shape) { ShapeState s = S(shape); return s != null ? s.Id : 0; }

        public static string shape_getname(Shape* shape) { ShapeState s = S(shape); return s != null ? s.Name : null; }

        public static void shape_setname(Shape* shape, string name) { ShapeState s = S(shape); if (s != null) s.Name = name; }

        public static bool shape_isvisible(Shape* shape) { ShapeState s = S(shape); return s != null && s.Visible; }

        public static void shape_setvisible(Shape* shape, bool visible) { ShapeState s = S(shape); if (s != null) s.SetVisible(visible); }

        /// <summary>Also the visibility Restore goes back to.</summary>
        public static void shape_setorigvisible(Shape* shape, bool visible) { ShapeState s = S(shape); if (s != null) s.OrigVisible = visible; }

        public static M3D.Color shape_getcolor(Shape* shape) { ShapeState s = S(shape); return s != null ? s.Color : default(M3D.Color); }

        public static void shape_setcolor(Shape* shape, M3D.Color* color) { ShapeState s = S(shape); if (s != null && color != null) s.SetColor(*color); }

        /// <summary>Makes color the initial colour (the one RestoreColor goes back to) and shows it.</summary>
        public static void shape_setinitcolor(Shape* shape, M3D.Color* color)
        {
            ShapeState s = S(shape);
            if (s != null && color != null)
            {
                s.InitColor = *color;
                s.SetColor(*color);
            }
        }

        public static float shape_getalpha(Shape* shape) { ShapeState s = S(shape); return s != null ? s.Alpha : 1f; }

        public static void shape_setalpha(Shape* shape, float alpha) { ShapeState s = S(shape); if (s != null) s.SetAlpha(alpha); }

        public static void shape_restorecolor(Shape* shape) { ShapeState s = S(shape); if (s != null) s.RestoreColor(); }

        public static void shape_restorealpha(Shape* shape) { ShapeState s = S(shape); if (s != null) s.RestoreAlpha(); }

        /// <summary>Colour, alpha and visibility back to their initial values.</summary>
        public static void shape_restore(Shape* shape)
        {
            ShapeState s = S(shape);
            if (s != null)
            {
                s.RestoreAlpha();
                s.RestoreColor();
                s.SetVisible(s.OrigVisible);
            }
        }

        public static void shape_setselected(Shape* shape, bool selected) { ShapeState s = S(shape); if (s != null) s.Selected = selected; }

        public static bool shape_isselected(Shape* shape) { ShapeState s = S(shape); return s != null && s.Selected; }

        public static int shape_getsvlid(Shape* shape) { ShapeState s = S(shape); return s != null ? s.SvlId : -1; }

        // Models

        /// <summary>A new, empty model with no parent.</summary>
        public static Model* model_create()
        {
            return (Model*)new ModelState().Address;
        }

        /// <summary>The material the model is drawn with; null when it has none.</summary>
        public static BaseMaterial* model_getmaterial(Model* model)
        {
            ModelState m = ModelState.Of(model);
            return m != null && m.Material != null ? (BaseMaterial*)m.Material.Address : null;
        }

        /// <summary>The model read from a model file; null when the file is missing.</summary>
        public static Model* model_load(string path)
        {
            if (string.IsNullOrEmpty(path) || !System.IO.File.Exists(path))
            {
                return null;
            }
            return (Model*)ModelFiles.Read(path).Address;
        }

        /// <summary>Writes the model's world-space triangles as STL; false when the file can't be written.</summary>
        public static bool model_save(Model* model, string path)
        {
            ModelState m = ModelState.Of(model);
            return m != null && !string.IsNullOrEmpty(path) && ModelFiles.WriteStl(m, path);
        }

        /// <summary>Reads a model file into the mesh of an existing LOD level.</summary>
        public static void model_loadlod(Model* model, int level, string path)
        {
            ModelState m = ModelState.Of(model);
            if (m == null || m.Lod == null || level < 0 || level >= m.Lod.Lods.Levels.Count || !System.IO.File.Exists(path))
            {
                return;
            }
            List<float> vertices = m.Lod.Lods.Levels[level].Vertices;
            vertices.Clear();
            ModelFiles.ReadStl(System.IO.File.ReadAllBytes(path), vertices);
        }

        public static Model* model_copy(Model* model)
        {
            ModelState m = ModelState.Of(model);
            return m != null ? (Model*)m.Copy().Address : null;
        }

        /// <summary>Takes the model out of its parent.</summary>
        public static void model_remove(Model* model)
        {
            ModelState m = ModelState.Of(model);
            if (m != null && m.Parent != null)
            {
                m.Parent.Children.Remove(m);
                m.Parent = null;
            }
        }

        /// <summary>Makes child a sub-model of parent at index (-1 or out of range appends); false when parent lies inside child.</summary>
        public static bool model_addchild(Model* parent, Model* child, int index)
        {
            ModelState p = ModelState.Of(parent), c = ModelState.Of(child);
            if (p == null || c == null || c.Contains(p))
            {
                return false;
            }
            p.AddChild(c, index);
            return true;
        }

        public static int model_getchildcount(Model* model) { ModelState m = ModelState.Of(model); return m != null ? m.Children.Count : 0; }

        public static Model* model_getchild(Model* model, int index)
        {
            ModelState m = ModelState.Of(model);
            return m != null && index >= 0 && index < m.Children.Count ? (Model*)m.Children[index].Address : null;
        }

        /// <summary>The model's place among its parent's sub-models; -1 without a parent.</summary>
        public static int model_getchildindex(Model* model)
        {
            ModelState m = ModelState.Of(model);
            return m != null && m.Parent != null ? m.Parent.Children.IndexOf(m) : -1;
        }

        public static void model_setproperty(Model* model, string key, string value) { ModelState m = ModelState.Of(model); if (m != null && key != null) m.Properties[key] = value; }

        public static int model_getpropertycount(Model* model) { ModelState m = ModelState.Of(model); return m != null ? m.Properties.Count : 0; }

        public static string model_getpropertykey(Model* model, int index)
        {
            ModelState m = ModelState.Of(model);
            return m != null && index >= 0 && index < m.Properties.Count ? new List<string>(m.Properties.Keys)[index] : null;
        }

        public static string model_getpropertyvalue(Model* model, int index)
        {
            ModelState m = ModelState.Of(model);
            return m != null && index >= 0 && index < m.Properties.Count ? new List<string>(m.Properties.Values)[index] : null;
        }

        /// <summary>Sets the function called when the model's shown LOD level changes.</summary>
        public static void model_setlodswitchcb(Model* model, IntPtr callback, void* userData)
        {
            ModelState m = ModelState.Of(model);
            if (m != null)
            {
                m.LodSwitchCallback = callback;
                m.LodSwitchUserData = (IntPtr)userData;
            }
        }

        /// <summary>Removes the LOD switch function, if it still is callback.</summary>
        public static void model_resetlodswitchcb(Model* model, IntPtr callback)
        {
            ModelState m = ModelState.Of(model);
            if (m != null && m.LodSwitchCallback == callback)
            {
                m.LodSwitchCallback = IntPtr.Zero;
                m.LodSwitchUserData = IntPtr.Zero;
            }
        }

        public static void model_setinithighlight(Model* model, bool highlight) { ModelState m = ModelState.Of(model); if (m != null) m.InitHighlight = highlight; }

        public static bool model_isinithighlight(Model* model) { ModelState m = ModelState.Of(model); return m != null && m.InitHighlight; }

        public static void model_removeview(Model* model, int viewId)
        {
            ModelState m = ModelState.Of(model);
            if (m != null)
            {
                m.Views.RemoveAll(v => v.Id == viewId);
            }
        }

        public static int model_getviewcount(Model* model) { ModelState m = ModelState.Of(model); return m != null ? m.Views.Count : 0; }

        public static ModelView* model_getview(Model* model, int index)
        {
            ModelState m = ModelState.Of(model);
            return m != null && index >= 0 && index < m.Views.Count ? (ModelView*)m.Views[index].Address : null;
        }

        public static Body* model_getbody(Model* model, int index)
        {
            ModelState m = ModelState.Of(model);
            return m != null && index >= 0 && index < m.Bodies.Count ? (Body*)m.Bodies[index].Address : null;
        }

        public static int model_getpmicount(Model* model) { ModelState m = ModelState.Of(model); return m != null ? m.Pmis.Count : 0; }

        public static PMI* model_getpmi(Model* model, int index)
        {
            ModelState m = ModelState.Of(model);
            return m != null && index >= 0 && index < m.Pmis.Count ? (PMI*)m.Pmis[index].Address : null;
        }

        /// <summary>The placement in the parent, copied into the model's scratch block.</summary>
        public static Matrix3x4* model_getplcmatrix(Model* model)
        {
            ModelState m = ModelState.Of(model);
            if (m == null)
            {
                return null;
            }
            *m.PlcBlock = m.Local;
            return m.PlcBlock;
        }

        public static void model_setplcmatrix(Model* model, Matrix3x4* matrix) { ModelState m = ModelState.Of(model); if (m != null && matrix != null) m.Local = *matrix; }

        /// <summary>The address of the world bounding box, computed into the model's box block; hidden models count only with includeHidden.</summary>
        public static ulong model_getworldbox(Model* model, bool includeHidden)
        {
            ModelState m = ModelState.Of(model);
            if (m == null)
            {
                return 0;
            }
            *m.BoxBlock = m.WorldBox(includeHidden);
            return (ulong)m.BoxBlock;
        }

        public static float model_getvolume(Model* model) { ModelState m = ModelState.Of(model); return m != null ? m.Volume() : 0f; }

        public static string model_getpath(Model* model) { ModelState m = ModelState.Of(model); return m != null ? m.Path() : null; }

        public static int model_getinstanceid(Model* model) { ModelState m = ModelState.Of(model); return m != null ? m.InstanceId : 0; }

        public static string model_getsvlpath(Model* model) { ModelState m = ModelState.Of(model); return m != null ? m.SvlPath : null; }

        public static int model_getsvlid(Model* model) { ModelState m = ModelState.Of(model); return m != null ? m.SvlId : -1; }

        public static bool model_isloaded(Model* model) { ModelState m = ModelState.Of(model); return m != null && m.Loaded; }

        public static void camera_setfov(CameraNode* camera, float fov) { ModelState m = ModelState.Of(camera); if (m != null) m.Fov = fov; }

        // Model views

        public static ModelView* modelview_create()
        {
            return (ModelView*)new ModelViewState().Address;
        }

        public static void modelview_setname(ModelView* view, string name) { ModelViewState v = ModelViewState.Of(view); if (v != null) v.Name = name; }

        public static string modelview_getname(ModelView* view) { ModelViewState v = ModelViewState.Of(view); return v != null ? v.Name : null; }

        public static void modelview_addsectionid(ModelView* view, int id)
        {
            ModelViewState v = ModelViewState.Of(view);
            if (v != null && !v.SectionIds.Contains(id))
            {
                v.SectionIds.Add(id);
            }
        }

        public static int[] modelview_getnoteids(ModelView* view) { ModelViewState v = ModelViewState.Of(view); return v != null ? v.NoteIds.ToArray() : new int[0]; }

        public static int[] modelview_getpmiids(ModelView* view) { ModelViewState v = ModelViewState.Of(view); return v != null ? v.PmiIds.ToArray() : new int[0]; }

        public static int[] modelview_getsectionids(ModelView* view) { ModelViewState v = ModelViewState.Of(view); return v != null ? v.SectionIds.ToArray() : new int[0]; }

        // Bodies, faces and edges

        public static int body_getfacecount(Body* body) { BodyState b = NativeHeap.Get<BodyState>(body); return b != null ? b.Faces.Count : 0; }

        public static Face* body_getface(Body* body, int index)
        {
            BodyState b = NativeHeap.Get<BodyState>(body);
            return b != null && index >= 0 && index < b.Faces.Count ? (Face*)b.Faces[index].Address : null;
        }

        public static int body_getedgecount(Body* body) { BodyState b = NativeHeap.Get<BodyState>(body); return b != null ? b.Edges.Count : 0; }

        public static Edge* body_getedge(Body* body, int index)
        {
            BodyState b = NativeHeap.Get<BodyState>(body);
            return b != null && index >= 0 && index < b.Edges.Count ? (Edge*)b.Edges[index].Address : null;
        }

        public static int body_getmodelid(Body* body) { BodyState b = NativeHeap.Get<BodyState>(body); return b != null && b.Model != null ? (int)b.Model.Id : -1; }

        public static int face_getbodyid(Face* face) { FaceState f = NativeHeap.Get<FaceState>(face); return f != null && f.Body != null ? (int)f.Body.Id : -1; }

        public static int edge_getbodyid(Edge* edge) { EdgeState e = NativeHeap.Get<EdgeState>(edge); return e != null && e.Body != null ? (int)e.Body.Id : -1; }

        // Sketch points, lines and curves

        public static Point* point_create()
        {
            return (Point*)new PointState().Address;
        }

        public static void point_setposition(Point* point, float x, float y, float z) { PointState p = NativeHeap.Get<PointState>(point); if (p != null) p.Position = M3DMath.V3(x, y, z); }

        public static M3D.Vector3 point_getposition(Point* point) { PointState p = NativeHeap.Get<PointState>(point); return p != null ? p.Position : default(M3D.Vector3); }

        public static void point_setsize(Point* point, float size) { PointState p = NativeHeap.Get<PointState>(point); if (p != null) p.Size = size; }

        public static float point_getsize(Point* point) { PointState p = NativeHeap.Get<PointState>(point); return p != null ? p.Size : 0f; }

        public static void point_setdrawtype(Point* point, int type) { PointState p = NativeHeap.Get<PointState>(point); if (p != null) p.DrawType = type; }

        public static int point_getdrawtype(Point* point) { PointState p = NativeHeap.Get<PointState>(point); return p != null ? p.DrawType : 0; }

        public static M3D.Vector3 line_getstartpoint(Line3D* line) { Line3DState l = NativeHeap.Get<Line3DState>(line); return l != null ? l.Start : default(M3D.Vector3); }

        public static M3D.Vector3 line_getendpoint(Line3D* line) { Line3DState l = NativeHeap.Get<Line3DState>(line); return l != null ? l.End : default(M3D.Vector3); }

        public static int line_getwidth(Line3D* line) { Line3DState l = NativeHeap.Get<Line3DState>(line); return l != null ? l.Width : 0; }

        public static Curve* curve_create()
        {
            return (Curve*)new CurveState().Address;
        }

        public static void curve_addpoint(Curve* curve, float x, float y, float z) { CurveState c = NativeHeap.Get<CurveState>(curve); if (c != null) c.Points.Add(M3DMath.V3(x, y, z)); }

        public static int curve_getpointcount(Curve* curve) { CurveState c = NativeHeap.Get<CurveState>(curve); return c != null ? c.Points.Count : 0; }

        public static M3D.Vector3 curve_getpoint(Curve* curve, int index)
        {
            CurveState c = NativeHeap.Get<CurveState>(curve);
            return c != null && index >= 0 && index < c.Points.Count ? c.Points[index] : default(M3D.Vector3);
        }

        // Measures and notes

        public static void measure_setimagepos(Measure* measure, float x, float y) { MeasureState m = MeasureState.Of(measure); if (m != null) m.ImagePosition = M3DMath.V2(x, y); }

        public static string measure_gettext(Measure* measure) { MeasureState m = MeasureState.Of(measure); return m != null ? m.Text : null; }

        public static M3D.Vector3 measure_gettextposition(Measure* measure) { MeasureState m = MeasureState.Of(measure); return m != null ? m.TextPosition : default(M3D.Vector3); }

        public static int measure_getlinecount(Measure* measure) { MeasureState m = MeasureState.Of(measure); return m != null ? m.Lines.Count : 0; }

        public static Line3D* measure_getline(Measure* measure, int index)
        {
            MeasureState m = MeasureState.Of(measure);
            return m != null && index >= 0 && index < m.Lines.Count ? (Line3D*)m.Lines[index].Address : null;
        }

        public static int measure_getpointcount(Measure* measure) { MeasureState m = MeasureState.Of(measure); return m != null ? m.Points.Count : 0; }

        public static Point* measure_getpoint(Measure* measure, int index)
        {
            MeasureState m = MeasureState.Of(measure);
            return m != null && index >= 0 && index < m.Points.Count ? (Point*)m.Points[index].Address : null;
        }

        /// <summary>A property measure of the shape with this id (its properties as text); null for an unknown id.</summary>
        public static Measure* measure_create_property(int shape, int type, SVIEW.View* view)
        {
            ViewState v = ViewState.Of(view);
            MeasureState m = v != null ? MeasureState.Properties(ShapeState.Find((uint)shape), type, v) : null;
            return m != null ? (Measure*)m.Address : null;
        }

        public static void note_settext(Note* note, string text) { MeasureState m = MeasureState.Of(note); if (m != null) m.Text = text ?? ""; }

        public static void annotation_settagtype(Annotation* annotation, int tagType) { MeasureState m = MeasureState.Of(annotation); if (m != null) m.TagType = tagType; }

        public static void annotation_setframecolor(Annotation* annotation, M3D.Color* color) { MeasureState m = MeasureState.Of(annotation); if (m != null && color != null) m.FrameColor = *color; }

        public static void annotation_setfillcolor(Annotation* annotation, M3D.Color* color) { MeasureState m = MeasureState.Of(annotation); if (m != null && color != null) m.FillColor = *color; }

        // Images (an image is a model read through ImageModel*)

        public static void image_setpath(ImageModel* image, string path) { ModelState m = ModelState.Of(image); if (m != null) m.ImagePath = path; }

        public static string image_getpath(ImageModel* image) { ModelState m = ModelState.Of(image); return m != null ? m.ImagePath : null; }

        public static void image_setpositionsize(ImageModel* image, float x, float y, float z, float width, float height)
        {
            ModelState m = ModelState.Of(image);
            if (m != null)
            {
                m.ImagePosition = M3DMath.V3(x, y, z);
                m.ImageSize = M3DMath.V2(width, height);
            }
        }

        public static M3D.Vector3 image_getposition(ImageModel* image) { ModelState m = ModelState.Of(image); return m != null ? m.ImagePosition : default(M3D.Vector3); }

        public static M3D.Vector2 image_getsize(ImageModel* image) { ModelState m = ModelState.Of(image); return m != null ? m.ImageSize : default(M3D.Vector2); }

        public static void image_setallowscale(ImageModel* image, bool allow) { ModelState m = ModelState.Of(image); if (m != null) m.AllowScale = allow; }

        public static void image_setallowrotate(ImageModel* image, bool allow) { ModelState m = ModelState.Of(image); if (m != null) m.AllowRotate = allow; }

        public static void image_setintop(ImageModel* image, bool inTop) { ModelState m = ModelState.Of(image); if (m != null) m.InTop = inTop; }

        // Materials and textures

        public static BaseMaterial* material_create(int type)
        {
            return (BaseMaterial*)new MaterialState(type).Address;
        }

        public static void material_copy(BaseMaterial* destination, BaseMaterial* source)
        {
            MaterialState d = Mat(destination), s = Mat(source);
            if (d != null && s != null)
            {
                d.CopyFrom(s);
            }
        }

        public static void material_setdiffusecolor(BaseMaterial* material, M3D.Color* color) { MaterialState m = Mat(material); if (m != null && color != null) m.Diffuse = *color; }

        public static M3D.Color material_getdiffusecolor(BaseMaterial* material) { MaterialState m = Mat(material); return m != null ? m.Diffuse : default(M3D.Color); }

        public static M3D.Color material_getambientcolor(BaseMaterial* material) { MaterialState m = Mat(material); return m != null ? m.Ambient : default(M3D.Color); }

        public static M3D.Color material_getspecularcolor(BaseMaterial* material) { MaterialState m = Mat(material); return m != null ? m.Specular : default(M3D.Color); }

        public static M3D.Color material_getemissivecolor(BaseMaterial* material) { MaterialState m = Mat(material); return m != null ? m.Emissive : default(M3D.Color); }

        public static float material_getnormalmapscale(BaseMaterial* material) { MaterialState m = Mat(material); return m != null ? m.NormalMapScale : 0f; }

        public static M3D.Vector2 material_getuvtranslate(BaseMaterial* material) { MaterialState m = Mat(material); return m != null ? m.UvTranslate : default(M3D.Vector2); }

        public static M3D.Vector2 material_getuvscale(BaseMaterial* material) { MaterialState m = Mat(material); return m != null ? m.UvScale : default(M3D.Vector2); }

        /// <summary>A new 2D texture of the image file at imagePath (read now if it exists).</summary>
        public static Texture* texture_create(string imagePath)
        {
            TextureState t = new TextureState();
            t.Image = new ImageState();
            t.Image.Path = imagePath ?? "";
            t.Image.Reload();
            return (Texture*)t.Address;
        }
    }
}
