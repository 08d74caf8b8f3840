// Stand-in for the native 3D engine's flat C entry points that the M3DCLI wrappers call
// (M3DLIB.dll): materials and textures, lights and signs, measures and notes, sketch lines and
// curves, shapes, reductions and freeing. Each works on the engine stand-in's state behind the
// pointer it is given; a null or unknown pointer does nothing and reads as the default.
namespace M3DCLI
{
    using System;
    using M3D;

    public static unsafe partial class NativeMethods
    {
        private static MaterialState Mat(void* p)
        {
            return MaterialState.Of(p);
        }

        // Phong materials

        public static void SetDiffuseMap(Material* m, Texture* t) { MaterialState s = Mat(m); if (s != null) s.DiffuseMap = TextureState.Of(t); }

        public static void SetSpecularMap(Material* m, Texture* t) { MaterialState s = Mat(m); if (s != null) s.SpecularMap = TextureState.Of(t); }

        public static void SetNormalMap(Material* m, Texture* t) { MaterialState s = Mat(m); if (s != null) s.NormalMap = TextureState.Of(t); }

        public static void SetDisplacementMap(Material* m, Texture* t) { MaterialState s = Mat(m); if (s != null) s.DisplacementMap = TextureState.Of(t); }

        public static void SetEnvMap(Material* m, Texture* t) { MaterialState s = Mat(m); if (s != null) s.EnvMap = TextureState.Of(t); }

        public static void SetEmissiveMap(Material* m, Texture* t) { MaterialState s = Mat(m); if (s != null) s.EmissiveMap = TextureState.Of(t); }

        public static Texture* GetDiffuseMap(Material* m) { MaterialState s = Mat(m); return s != null ? MaterialState.Ptr(s.DiffuseMap) : null; }

        public static Texture* GetEmissiveMap(Material* m) { MaterialState s = Mat(m); return s != null ? MaterialState.Ptr(s.EmissiveMap) : null; }

        public static Texture* GetSpecularMap(Material* m) { MaterialState s = Mat(m); return s != null ? MaterialState.Ptr(s.SpecularMap) : null; }

        public static Texture* GetNormalMap(Material* m) { MaterialState s = Mat(m); return s != null ? MaterialState.Ptr(s.NormalMap) : null; }

        public static void SetShininess(Material* m, float v) { MaterialState s = Mat(m); if (s != null) s.Shininess = v; }

        public static float GetShininess(Material* m) { MaterialState s = Mat(m); return s != null ? s.Shininess : 0f; }

        public static void SetOpacity(Material* m, float v) { MaterialState s = Mat(m); if (s != null) s.Opacity = v; }

        public static float GetOpacity(Material* m) { MaterialState s = Mat(m); return s != null ? s.Opacity : 0f; }

        public static void SetDisplacementScale(Material* m, float v) { MaterialState s = Mat(m); if (s != null) s.DisplacementScale = v; }

        public static float GetDisplacementScale(Material* m) { MaterialState s = Mat(m); return s != null ? s.DisplacementScale : 0f; }

        public static void SetDisplacementBias(Material* m, float v) { MaterialState s = Mat(m); if (s != null) s.DisplacementBias = v; }

        public static float GetDisplacementBias(Material* m) { MaterialState s = Mat(m); return s != null ? s.DisplacementBias : 0f; }

        public static void SetSpecular(Material* m, int v) { MaterialState s = Mat(m); if (s != null) s.SpecularLevel = v; }

        public static int GetSpecular(Material* m) { MaterialState s = Mat(m); return s != null ? s.SpecularLevel : 0; }

        public static void SetUvRotate(InnerMaterial* m, float v) { MaterialState s = Mat(m); if (s != null) s.UvRotate = v; }

        public static float GetUvRotate(InnerMaterial* m) { MaterialState s = Mat(m); return s != null ? s.UvRotate : 0f; }

        // Physically based materials

        public static void SetDiffuseMap(PbrMaterial* m, Texture* t) { MaterialState s = Mat(m); if (s != null) s.DiffuseMap = TextureState.Of(t); }

        public static void SetEmissiveMap(PbrMaterial* m, Texture* t) { MaterialState s = Mat(m); if (s != null) s.EmissiveMap = TextureState.Of(t); }

        public static void SetNormalMap(PbrMaterial* m, Texture* t) { MaterialState s = Mat(m); if (s != null) s.NormalMap = TextureState.Of(t); }

        public static void SetAmbientOcclusionMap(PbrMaterial* m, Texture* t) { MaterialState s = Mat(m); if (s != null) s.AmbientOcclusionMap = TextureState.Of(t); }

        public static void SetEnvMap(PbrMaterial* m, Texture* t) { MaterialState s = Mat(m); if (s != null) s.EnvMap = TextureState.Of(t); }

        public static void SetEnvIrradianceMap(PbrMaterial* m, Texture* t) { MaterialState s = Mat(m); if (s != null) s.EnvIrradianceMap = TextureState.Of(t); }

        public static void SetMetalnessRoughnessMap(PbrMaterial* m, Texture* t) { MaterialState s = Mat(m); if (s != null) s.MetalnessRoughnessMap = TextureState.Of(t); }

        public static void SetDisplacementMap(PbrMaterial* m, Texture* t) { MaterialState s = Mat(m); if (s != null) s.DisplacementMap = TextureState.Of(t); }

        public static Texture* GetDiffuseMap(PbrMaterial* m) { MaterialState s = Mat(m); return s != null ? MaterialState.Ptr(s.DiffuseMap) : null; }

        public static Texture* GetNormalMap(PbrMaterial* m) { MaterialState s = Mat(m); return s != null ? MaterialState.Ptr(s.NormalMap) : null; }

        public static Texture* GetMetalnessRoughnessMap(PbrMaterial* m) { MaterialState s = Mat(m); return s != null ? MaterialState.Ptr(s.MetalnessRoughnessMap) : null; }

        public static void SetMetalnessFactor(PbrMaterial* m, float v) { MaterialState s = Mat(m); if (s != null) s.Metalness = v; }

        public static float GetMetalnessFactor(PbrMaterial* m) { MaterialState s = Mat(m); return s != null ? s.Metalness : 0f; }

        public static void SetRoughnessFactor(PbrMaterial* m, float v) { MaterialState s = Mat(m); if (s != null) s.Roughness = v; }

        public static float GetRoughnessFactor(PbrMaterial* m) { MaterialState s = Mat(m); return s != null ? s.Roughness : 0f; }

        public static void SetAoMapIntensity(PbrMaterial* m, float v) { MaterialState s = Mat(m); if (s != null) s.AoMapIntensity = v; }

        public static float GetAoMapIntensity(PbrMaterial* m) { MaterialState s = Mat(m); return s != null ? s.AoMapIntensity : 0f; }

        public static void SetDisplacementScale(PbrMaterial* m, float v) { MaterialState s = Mat(m); if (s != null) s.DisplacementScale = v; }

        public static float GetDisplacementScale(PbrMaterial* m) { MaterialState s = Mat(m); return s != null ? s.DisplacementScale : 0f; }

        public static void SetDisplacementBias(PbrMaterial* m, float v) { MaterialState s = Mat(m); if (s != null) s.DisplacementBias = v; }

        public static float GetDisplacementBias(PbrMaterial* m) { MaterialState s = Mat(m); return s != null ? s.DisplacementBias : 0f; }

        public static void SetEnvIntensity(PbrMaterial* m, float v) { MaterialState s = Mat(m); if (s != null) s.EnvIntensity = v; }

        public static void SetOpacity(PbrMaterial* m, float v) { MaterialState s = Mat(m); if (s != null) s.Opacity = v; }

        public static float GetOpacity(PbrMaterial* m) { MaterialState s = Mat(m); return s != null ? s.Opacity : 0f; }

        public static void SetUseClearCoat(PbrMaterial* m, bool v) { MaterialState s = Mat(m); if (s != null) s.UseClearCoat = v; }

        public static bool GetUseClearCoat(PbrMaterial* m) { MaterialState s = Mat(m); return s != null && s.UseClearCoat; }

        public static void SetClearCoat(PbrMaterial* m, float v) { MaterialState s = Mat(m); if (s != null) s.ClearCoat = v; }

        public static float GetClearCoat(PbrMaterial* m) { MaterialState s = Mat(m); return s != null ? s.ClearCoat : 0f; }

        public static void SetClearCoatRoughness(PbrMaterial* m, float v) { MaterialState s = Mat(m); if (s != null) s.ClearCoatRoughness = v; }

        public static float GetClearCoatRoughness(PbrMaterial* m) { MaterialState s = Mat(m); return s != null ? s.ClearCoatRoughness : 0f; }

        // Textures and images

        public static Image* GetImage(Texture* texture)
        {
            TextureState t = TextureState.Of(texture);
            return t != null && t.Image != null ? (Image*)t.Image.Address : null;
        }

        public static void UpdateImageData(Image* image)
        {
            ImageState i = ImageState.Of(image);
            if (i != null)
            {
                i.Reload();
            }
        }

        public static bool TextureEquals(Texture* texture, Texture* other)
        {
            TextureState t = TextureState.Of(texture);
            return t != null && t.SameAs(TextureState.Of(other));
        }

        // Lights and signs

        public static void SetIntensity(BaseLight* light, float v) { ModelState s = ModelState.Of(light); if (s != null) s.Intensity = v; }

        public static float GetIntensity(BaseLight* light) { ModelState s = ModelState.Of(light); return s != null ? s.Intensity : 0f; }

        public static void SetLightColor(BaseLight* light, M3D.Color* color) { ModelState s = ModelState.Of(light); if (s != null && color != null) s.LightColor = *color; }

        public static void SetCastShadow(BaseLight* light, bool v) { ModelState s = ModelState.Of(light); if (s != null) s.CastShadow = v; }

        public static bool GetCastShadow(BaseLight* light) { ModelState s = ModelState.Of(light); return s != null && s.CastShadow; }

        public static bool IsTurnOn(BaseLight* light) { ModelState s = ModelState.Of(light); return s != null && s.TurnOn; }

        public static void SetTurnOn(BaseLight* light, bool v) { ModelState s = ModelState.Of(light); if (s != null) s.TurnOn = v; }

        public static void SetLightID(BaseLight* light, ulong v) { ModelState s = ModelState.Of(light); if (s != null) s.LightId = v; }

        public static ulong GetLightID(BaseLight* light) { ModelState s = ModelState.Of(light); return s != null ? s.LightId : 0; }

        public static bool GetShowSimpleSign(SignModel* sign) { ModelState s = ModelState.Of(sign); return s != null && s.ShowSimpleSign; }

        public static bool GetShowAllSign(SignModel* sign) { ModelState s = ModelState.Of(sign); return s != null && s.ShowAllSign; }

        /// <summary>Showing every sign shows the simple sign too.</summary>
        public static void SetShowAllSign(SignModel* sign, bool v)
        {
            ModelState s = ModelState.Of(sign);
            if (s != null)
            {
                s.ShowAllSign = v;
                s.ShowSimpleSign = v;
            }
        }

        // Measures and notes

        /// <summary>The engine view behind a viewer's view.</summary>
        public static SVIEW.View* viewer_getview(SVIEW.View* view)
        {
            return view;
        }

        /// <summary>A new measure (or note) of this type in the view, not yet taken on any shape.</summary>
        public static Measure* measure_create(int type, SVIEW.View* view)
        {
            ViewState v = ViewState.Of(view);
            if (v == null)
            {
                return null;
            }
            MeasureState m = new MeasureState();
            m.View = v;
            m.Type = type;
            return (Measure*)m.Address;
        }

        /// <summary>A measure between the shapes with ids shape1 and shape2; null when either is unknown.</summary>
        public static Measure* measure_create_secondMeasure(int shape1, int shape2, int anchor1, int anchor2, int type, SVIEW.View* view)
        {
            ViewState v = ViewState.Of(view);
            if (v == null)
            {
                return null;
            }
            MeasureState m = MeasureState.Between(ShapeState.Find((uint)shape1), ShapeState.Find((uint)shape2), type, v);
            return m != null ? (Measure*)m.Address : null;
        }

        /// <summary>The diameter or radius of the shape with this id; null when it is unknown or not round.</summary>
        public static Measure* measure_create_secondMeasure_dia(int shape, int type, SVIEW.View* view)
        {
            ViewState v = ViewState.Of(view);
            if (v == null)
            {
                return null;
            }
            MeasureState m = MeasureState.Circle(ShapeState.Find((uint)shape), type, v);
            return m != null ? (Measure*)m.Address : null;
        }

        public static ulong measure_getcreateid(Measure* measure)
        {
            MeasureState m = MeasureState.Of(measure);
            return m != null ? m.CreateId : 0;
        }

        public static void measure_setcreateid(Measure* measure, ulong createId)
        {
            MeasureState m = MeasureState.Of(measure);
            if (m != null)
            {
                m.CreateId = createId;
            }
        }

        public static void note_needClip(Note* note, bool val)
        {
            MeasureState m = MeasureState.Of(note);
            if (m != null)
            {
                m.NeedClip = val;
            }
        }

        public static bool note_isNeedClip(Note* note)
        {
            MeasureState m = MeasureState.Of(note);
            return m != null && m.NeedClip;
        }

        /// <summary>How many holders share the object; 0 for an unknown one.</summary>
        public static int object_getusedcount(M3D.Object* obj)
        {
            ShapeState s = NativeHeap.Get<ShapeState>(obj);
            return s != null ? s.UsedCount : 0;
        }

        /// <summary>Removes the measure or note with this id from the view; false when the view holds none.</summary>
        public static bool viewer_DeleteMeasure(SVIEW.View* view, int id)
        {
            MeasureState m = ShapeState.Find((uint)id) as MeasureState;
            if (m == null || m.View != ViewState.Of(view))
            {
                return false;
            }
            m.Remove();
            return true;
        }

        // Sketch lines and curves

        public static void line_setwidth(Line3D* line, int width) { Line3DState l = NativeHeap.Get<Line3DState>(line); if (l != null) l.Width = width; }

        public static void Line_SetStyle(Line3D* line, int style) { Line3DState l = NativeHeap.Get<Line3DState>(line); if (l != null) l.Style = style; }

        public static int Line_GetStyle(Line3D* line) { Line3DState l = NativeHeap.Get<Line3DState>(line); return l != null ? l.Style : 0; }

        public static void line_setfrontaway(Line3D* line, bool v) { Line3DState l = NativeHeap.Get<Line3DState>(line); if (l != null) l.FrontAway = v; }

        public static int curve_getlinestyle(Curve* curve) { CurveState c = NativeHeap.Get<CurveState>(curve); return c != null ? c.LineStyle : 1; }

        public static void curve_setfrontaway(Curve* curve, bool v) { CurveState c = NativeHeap.Get<CurveState>(curve); if (c != null) c.FrontAway = v; }

        public static void curve_share_setcreateid(Curve* curve, ulong id) { CurveState c = NativeHeap.Get<CurveState>(curve); if (c != null) c.CreateId = id; }

        public static ulong curve_share_getcreateid(Curve* curve) { CurveState c = NativeHeap.Get<CurveState>(curve); return c != null ? c.CreateId : 0; }

        // Shapes

        public static void shape_setselectable(Shape* shape, bool selectable)
        {
            ShapeState s = NativeHeap.Get<ShapeState>(shape);
            if (s != null)
            {
                s.Selectable = selectable;
            }
        }

        // Reductions and memory

        public static int Reduction_getstep(Reduction* reduction)
        {
            ReductionState r = NativeHeap.Get<ReductionState>(reduction);
            return r != null ? r.Step : 0;
        }

        public static void ReductionReset(Reduction* reduction)
        {
            ReductionState r = NativeHeap.Get<ReductionState>(reduction);
            if (r != null)
            {
                r.Step = 0;
            }
        }

        /// <summary>Frees a native object the engine allocated.</summary>
        public static void delete(void* p)
        {
            NativeHeap.Release(p);
        }
    }
}
