using ElviLio.Frame.Models;

namespace ElviLio.Frame.Command
{
    /// <summary>
    /// Numbers are set explicitly and 2 is skipped; keep the existing values when adding modes,
    /// since integer values may be compared or stored.
    /// </summary>
    public enum DrawMode
    {
        /// <summary>
        /// 实体模式
        /// </summary>
        Solid = 0,
        /// <summary>
        /// 透明模式
        /// </summary>
        Transparent = 1,
        /// <summary>
        /// 线框模式
        /// </summary>
        Wire = 3,
        /// <summary>
        /// 边界线模式
        /// </summary>
        BoundaryLine = 4,
        /// <summary>
        /// 三线模式
        /// </summary>
        Triline = 5,
        /// <summary>
        /// 隐藏平面模式
        /// </summary>
        Opaque = 6,
    }
}
