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

        /// <summary>
        /// Hands the licence code to the native licence manager.
        /// </summary>
        unsafe static public void SetLicense(string licenseCode)
        {
            M3D.LicenseManager.LicenseManager_SetLicense(M3D.LicenseManager.LicenseManager_Instance(), licenseCode);
        }

        /// <summary>
        /// Hands the MAC addresses of this machine to the native licence manager.
        /// </summary>
        unsafe static public void SetMacs(string[] macs)
        {
            M3D.LicenseManager.LicenseManager_SetMacs(M3D.LicenseManager.LicenseManager_Instance(), macs);
        }

        /// <summary>
        /// The end date of the licence code as the native licence manager reads it; empty when it
        /// grants none.
        /// </summary>
        unsafe static public string GetEndDateTime(string licenseCode)
        {
            return M3D.LicenseManager.LicenseManager_GetEndDateTime(M3D.LicenseManager.LicenseManager_Instance(), licenseCode);
        }
	}
}
