namespace ElviLio.Base.Layer
{
    /// <summary>
    /// A group of layers in the layer tree (the frame's tree rows derive from it).
    /// </summary>
    public class SLayerFilter
    {
    }
}
