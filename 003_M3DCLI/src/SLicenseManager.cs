namespace M3DCLI
{
	 public class SLicenseManager
    {
        /// <summary>
        /// Queries the native licence manager singleton on every call; nothing is cached here.
        /// </summary>
        unsafe static public bool GetObtainAuthorization()
        {
            return M3D.LicenseManager.LicenseManager_GetObtainAuthorization(M3D.LicenseManager.LicenseManager_Instance());
        }
	}
}
