namespace ElviLio.Base
{
    /// <summary>
    /// Codes are plain ints, not an enum; 7 and 8 are unassigned, so Custom is 9.
    /// </summary>
    public class SPerspective
    {
        public const int Front = 0;
        public const int Back = 1;
        public const int Left = 2;
        public const int Right = 3;
        public const int Top = 4;
        public const int Bottom = 5;
        public const int Isometric = 6;
        public const int Custom = 9;
    }
}
