using M3DCLI;

namespace ElviLio.Frame
{
    /// <summary>
    /// 许可检查: the gate a licensed feature asks first (3 virtual reality, Lic_Online sharing a
    /// model online, 6 creating a meeting). It opens only on a licence the program has checked:
    /// the licence file imported and verified by License (the state CheckLicense tests), or the
    /// activation code the engine's licence manager authorised. Every feature asks that same
    /// licence; the feature number only names the caller.
    /// </summary>
    public static class LicMan
    {
        /// <summary>在线分享模型</summary>
        public const int Lic_Online = 5;

        public static bool GetLicenseState(int feature)
        {
            if (License.importState == License.ImportState.Success && License.licenseState == License.CheckState.Success)
            {
                return true;
            }
            return SLicenseManager.GetObtainAuthorization();
        }
    }
}
