/*
 * Defines integer codes for face and geometry-attribute kinds, transform spaces, image anchors,
 * view usages and types, shape kinds and pick filters. Each value is fixed explicitly. Several
 * members are aliases that reuse another member's value, so two names can compare equal.
 */
namespace M3DCLI
{
    /// <summary>
    /// Codes 0 to 6 line up with GeoType's face kinds, but 7 does not. Here 7 is the combined
    /// revolution kind, while in GeoType 7 is a line and the combined kind is 9. A cast between the
    /// two enums keeps its meaning only for 0 to 6.
    /// </summary>
    public enum FaceTypeEnum : int
    {
        M3D_FACE_TYPE_UNKNOWN = 0,
        M3D_FACE_TYPE_PLANE = 1,
        M3D_FACE_TYPE_REVOLUTION = 2,
        M3D_FACE_TYPE_CYLINDER = 3,
        M3D_FACE_TYPE_CONICAL = 4,
        M3D_FACE_TYPE_SPHERE = 5,
        M3D_FACE_TYPE_TOROIDAL = 6,
        M3D_FACE_TYPE_REVOLUTION_CYLINDER_CONICAL = 7,
    }

    public enum GeoType : int
    {
        M3D_GEOATTR_TYPE_UNKNOWN = 0,
        M3D_GEOATTR_TYPE_PLANEFACE = 1,
        M3D_GEOATTR_TYPE_REVOLUTIONFACE = 2,
        M3D_GEOATTR_TYPE_CYLINDERFACE = 3,
        M3D_GEOATTR_TYPE_CONICALFACE = 4,
        M3D_GEOATTR_TYPE_SPHEREFACE = 5,
        M3D_GEOATTR_TYPE_TOROIDALFACE = 6,
        M3D_GEOATTR_TYPE_LINE = 7,
        M3D_GEOATTR_TYPE_ELLIPSE = 8,
        M3D_GEOATTR_TYPE_REVOLUTIONFACE_CYLINDERFACE_CONICALFACE = 9,
    }

    /// <summary>
    /// The space a transform given to CLIModelManager.SetTransform is expressed in.
    /// </summary>
    public enum TransformSpace : int
    {
        TS_LOCAL = 0,
        TS_PARENT = 1,
        TS_WORLD = 2,
    }

    public enum IMGAnchorTypeCLI : int
    {
        IMGAT_CENTER = 0,
        IMGAT_LEFTBOTTOM = 1,
    }

    /// <summary>
    /// Because SModelViewSvlUseDefault shares the value 8 with VIEW_USAGE_DEFAULT_VIEW, ToString or
    /// Enum.GetName on 8 may return either name. Code that must tell usages apart should compare
    /// values, not names.
    /// </summary>
    public enum SModelViewSvlUseType : int
    {
        VIEW_USAGE_UNKNOWN = 0,
        VIEW_USAGE_GENERAL_VIEW = 1,
        VIEW_USAGE_SV_BASE_VIEW = 2,
        VIEW_USAGE_SV_USER_VIEW = 3,
        VIEW_USAGE_SV_USER_CLIPVIEW = 4,
        VIEW_USAGE_SV_OTHER_VIEW = 5,
        VIEW_USAGE_PROE_BASE_VIEW = 6,
        VIEW_USAGE_PROE_USER_VIEW = 7,
        VIEW_USAGE_DEFAULT_VIEW = 8,
        VIEW_USAGE_USER_CLIPPLANE = 9,
        /// <summary>
        /// Names the view list uses. The default view is VIEW_USAGE_DEFAULT_VIEW; the others are
        /// usages of their own.
        /// </summary>
        SModelViewSvlUseDefault = VIEW_USAGE_DEFAULT_VIEW,
        SModelViewSvlUseSvl = 10,
        SModelViewSvlUseToday = 11,
        SModelViewSvlUseUpload = 12,
        SModelViewSvlUseEmpty = 13,
        SModelViewSvlUseSave = 14,
        SVUT_FULL = 15,
        SVUT_ASSEMBLIES = 16,
        SVST_TEAM = 17,
    }

    /// <summary>
    /// Undefine is -1, so default(SModelViewType) is DefaultView (0), not Undefine. MOVT_UNKNOW and
    /// SMODEL_VIEW_TYPE_USER only alias existing values.
    /// </summary>
    public enum SModelViewType : int
    {
        Undefine = -1,
        DefaultView = 0,
        OrignalView = 1,
        UserView = 2,
        /// <summary>
        /// Names the view commands use: the same user and undefined kinds, and two kinds of their
        /// own.
        /// </summary>
        SMODEL_VIEW_TYPE_USER = UserView,
        MOVT_UNKNOW = Undefine,
        MODEL_VIEW = 3,
        ModelViewTypePerspective = 4,
    }

    /// <summary>
    /// Values fall in bands: negative for coordinate kinds, 0 to 16 for topology and curves, 50s
    /// for measures, 60 for sections, 200s for notes and 300s for handles. 13 is unused, so casting
    /// 13 gives an unnamed value for which Enum.IsDefined returns false. The SHAPETYPE aliases
    /// make, for example, SHAPETYPE_LINE equal to CURVE_LINE (9).
    /// </summary>
    public enum ShapeType : int
    {
        SHAPE_FEATURE_COORDINATE = -2,
        SHAPE_COORDINATE = -1,
        SHAPE_POINT = 0,
        SHAPE_EDGE = 1,
        SHAPE_FACE = 2,
        SHAPE_BODY = 3,
        SHAPE_MODEL = 4,
        SHAPE_NOTE = 5,
        CURVE_UNKNOWN = 6,
        CURVE_POLYLINE = 7,
        CURVE_ELLIPSE = 8,
        CURVE_LINE = 9,
        CURVE_NURBSCURVE = 10,
        CURVE_HYPERBOLA = 11,
        CURVE_PARABOLA = 12,
        SHAPE_GEOMETRY = 14,
        CURVE_PATH = 15,
        NURBS_PATH = 16,
        SHAPE_MEASURE_BASE = 50,
        SHAPE_MEASURE_DISTANCE = 51,
        SHAPE_MEASURE_ANGLE = 52,
        SHAPE_MEASURE_PROPERTY = 53,
        SHAPE_MEASURE_DIAMETRE = 54,
        SHAPE_SECTION = 60,
        SHAPE_NOTE_BASE = 200,
        SHAPE_VOICE_NOTE = 201,
        SHAPE_TEXT_NOTE = 202,
        SHAPE_SEQUENCE_NUMBER_NOTE = 203,
        SHAPE_THREED_GESTURE_NOTE = 204,
        SHAPE_ANNOTATION = 205,
        SHAPE_HANDLE = 300,
        SHAPE_POINT_HANDLE = 301,
        SHAPE_PLANE_HANDLE = 302,
        SHAPE_AXIS_HANDLE = 303,
        SHAPE_NOTCONTAIN_IMAGEMODEL = 404,
        VIRTUAL_GROUP = 501,
        SHAPE_SCANNINGBODY = 502,
        SHAPE_BASE = 1000,
        /// <summary>
        /// Names the geometry manager uses for the kinds of sketch geometry.
        /// </summary>
        SHAPETYPE_POINT = SHAPE_POINT,
        SHAPETYPE_LINE = CURVE_LINE,
        SHAPETYPE_CURVE = CURVE_POLYLINE,
        SHAPETYPE_NURBS = CURVE_NURBSCURVE,
    }
}

namespace SView
{
    /// <summary>
    /// The engine's pick filters (Viewer.SetSelectType); None picks nothing.
    /// </summary>
    public enum SelectType
    {
        /// <summary>
        /// As the only member and value 0, this is also what an unset SelectType field holds.
        /// </summary>
        SelectType_None = 0,
    }
}
