namespace ElviLio.Frame.Actions
{
    /// <summary>
    /// What SaveAction writes; the numbers are those of the Save action's "type".
    /// </summary>
    public enum FileType
    {
        SVLX = 0,
        MODEL = 1,
        HOTSPOT = 2,
        ANNOTATION = 3,
        MEASURE = 4,
        LIGHT = 5,
        PMI = 6,
        SFC = 7,
    }

    /// <summary>
    /// The kinds of shape SelectShapesAction selects; the numbers are those of OcxHelper.SelectShapes.
    /// </summary>
    public enum SelectIDType
    {
        Annotation = 1,
        Measure = 2,
        PMI = 3,
        HotSpot = 4,
        TAGMarker = 5,
    }

    /// <summary>
    /// The kinds of view CreateModelViewAction makes: from the camera, a user view, a mode state.
    /// </summary>
    public enum ModelState
    {
        CURRENT = 0,
        USER = 1,
        MODES = 2,
    }
}
