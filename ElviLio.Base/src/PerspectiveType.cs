namespace ElviLio.Base
{
    /// <summary>
    /// Codes are plain ints, not an enum; 7 and 8 are unassigned, so CUSTOM is 9.
    /// </summary>
    public class PerspectiveType
    {
        public const int FRONT = 0;
        public const int BACK = 1;
        public const int LEFT = 2;
        public const int RIGHT = 3;
        public const int TOP = 4;
        public const int BOTTOM = 5;
        public const int AXONOMETRIC = 6;
        public const int CUSTOM = 9;
    }
}
