/*
 * Mutable quaternion of four floats, all zero until set.
 */
namespace AnimationDesignerCLI
{
    public class CLIAniQuat
    {
        public float X;
        public float Y;
        public float Z;
        public float W;
        public CLIAniQuat()
        { }
    };
}
