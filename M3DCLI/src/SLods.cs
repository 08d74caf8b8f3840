/*
 * Holds only a protected ArrayList, m_lods, for subclasses to use.
 */
using System.Collections;

namespace M3DCLI
{
	 public class SLods
    {
        protected ArrayList m_lods;
	}
}
