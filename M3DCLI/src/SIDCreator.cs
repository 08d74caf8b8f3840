/*
 * Reads the SVL ID offset from the singleton's SVL ID creator and narrows it to int.
 */
namespace M3DCLI
{
	 public class SIDCreator
    {
        unsafe public static int GetSVLIDOffset()
        {
            return (int)M3D.IDCreator.IDCreator_GetSVLIDOffset(M3D.IDCreator.IDCreator_GetSVLIDCreator(M3D.IDCreator.IDCreator_Instance()));
        }
    }
}
