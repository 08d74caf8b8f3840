namespace ElviLio.Base
{
    /// <summary>
    /// Draw modes the tool panels pass to SetDrawMode; the values are those of
    /// SViewDesignerParameters.DrawMode, and the box mode takes the next free code.
    /// </summary>
    public enum SETETMODE
    {
        NOMRALMODE = 0,
        TRANSMODE = 1,
        WIREMODE = 3,
        LINESTATUS = 4,
        TRANSPERENNTWITHLINE = 5,
        RIGIDMODE = 6,
        TRANSPERENNTWITHBOX = 7
    }

    /// <summary>
    /// Camera projection codes: 0 is parallel, as AnimationManager reads it.
    /// </summary>
    public enum ProjectionType
    {
        ORTHOGRAPHIC = 0,
        PERSPECTIVE = 1
    }

    /// <summary>
    /// Orbit modes; 0 is the free observation the parameters default to.
    /// </summary>
    public enum EOrbitMode
    {
        OM_Observe = 0
    }

    /// <summary>
    /// Pick filter of the view (the view starts with 4, 3D shapes).
    /// </summary>
    public enum PickShapeType
    {
        SHAPE_TYPE_ALL = 0
    }

    public class ViewParameter
    {
        /// <summary>
        /// Viewer selection types beside the common mode (4) and the measure edit mode (50):
        /// SELECT_NOREAL picks no model shapes, only the measure's temporary points.
        /// </summary>
        public enum SelectType
        {
            SELECT_NOREAL = 0
        }
    }
}
