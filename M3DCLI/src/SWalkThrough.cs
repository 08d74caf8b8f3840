/*
 * A measure that also stores a walkthrough shape number, kept as an int but set and read as a
 * uint.
 */
using SyriNex;
using System.Runtime.InteropServices;

namespace M3DCLI
{
	public class SWalkThrough
        : SMeasure
    {
        private int m_walkThroughShape;

        public SWalkThrough()
        {
            m_walkThroughShape = 0;
            Init();
        }
        

        public uint GetWalkThroughShape()
        {
            return (uint)m_walkThroughShape;
        }

        public void SetWalkThroughShape(uint walkThroughShape)
        {
            // In the default unchecked context any uint round-trips: 3000000000 is stored as
            // -1294967296 and read back as 3000000000.
            m_walkThroughShape = (int)walkThroughShape;
        }

        protected override void Dispose([MarshalAs(UnmanagedType.I1)] bool disposing)
        {
            if (disposing)
            {
                // Both branches pass the flag on unchanged, so this is the same as calling
                // base.Dispose(disposing).
                base.Dispose(true);
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
