/*
 * Mutable three-component float point whose fields start at zero.
 */
namespace AnimationDesignerCLI
{
    // 点
    public class CLIAniPoint
    {
        // X
        public float X;
        // Y
        public float Y;
        // Z
        public float Z;
        public CLIAniPoint()
        {
        }
    }
}
