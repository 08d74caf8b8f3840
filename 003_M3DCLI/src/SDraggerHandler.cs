using System.Runtime.InteropServices;
using SyriNex;

namespace M3DCLI
{
    public class SDraggerHandler
    {
        /// <summary>
        /// Static, so one handle is shared by all instances; it starts unallocated.
        /// </summary>
        static GCHandle delegateHandle = new GCHandle();
        public SDraggerHandler()
        {
            
        }
	}
}
