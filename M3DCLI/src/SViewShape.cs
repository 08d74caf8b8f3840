/*
 * Holds a shape's ShapeType and its Viewer, set and read through plain getter and setter pairs
 * with no checks.
 */
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Permissions;
using M3D;

namespace M3DCLI {
	public class SViewShape
	    {
	    protected ShapeType m_type;
	    protected Viewer m_viewer;
	    public Viewer GetView()
	    {
	        return m_viewer;

	    }
	    public void SetView(Viewer viewer)
	    {
	        m_viewer = viewer;
	    }
	    public void SetType(ShapeType shapeType)
	    {
	        m_type = shapeType;

	    }
	    /// <summary>
	    /// Hides Object.GetType, so a call through an object-typed reference still returns the
	    /// runtime Type, not m_type.
	    /// </summary>
	    public ShapeType GetType()
	    {
	        return m_type;
	    }
	        
	    }

}
