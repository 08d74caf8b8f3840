using System;

namespace ElviLio.Base
{
    /// <summary>
    /// Floating-point constants of the view core, used by the animation camera computations.
    /// </summary>
    public static class CoreFPConst
    {
        public const double DEG2RAD = Math.PI / 180.0;
        /// <summary>
        /// Vertical field of view (degrees) of the perspective camera.
        /// </summary>
        public const double GRAPHIC_SYSTEM_FOVY = 45.0;
        public const double NEAR_ZERO = 1e-6;
    }
}
