/*
 * Turns typed values into the text that the native settings store keeps, and reads a few of them
 * back. Every setter goes through SetParameter and every getter through GetParameter, so those two
 * native calls are the only way in or out. Flags are written as lowercase "true" or "false",
 * numbers with the invariant culture, floats in round-trip form and colours as four
 * space-separated numbers, so the text does not depend on the machine's culture. The flag getters
 * accept only the exact text "true", and GetLimitDistance falls back to 0.
 */
using System.Globalization;
using SyriNex;

namespace M3DCLI
{
    /// <summary>
    /// The engine's global settings. Every setting is kept by the native engine under its name as
    /// text; the typed setters write the names their setting is known by, and the getters read them
    /// back. A setting never set reads as empty (false for the flags).
    /// </summary>
    public static class SParameters
    {
        /// <summary>
        /// Passes name and value to the native store unchanged; every typed setter below comes
        /// through here, so a change here affects each of them.
        /// </summary>
        public static void SetParameter(string name, string value)
        {
            M3D.Parameters.Parameters_Set(name, value);
        }

        /// <summary>
        /// The value of the setting; empty when it was never set.
        /// </summary>
        public static string GetParameter(string name)
        {
            // The text is returned exactly as the store gives it; the flag getters compare it with
            // "true" exactly, so spelling and case matter.
            return M3D.Parameters.Parameters_Get(name);
        }

        /// <summary>
        /// A colour setting is kept as "r g b a".
        /// </summary>
        public static void SetColor(string name, Color color)
        {
            // A null colour writes nothing, so the setting keeps whatever it held before.
            if (color != null)
            {
                // Components go in r, g, b, a order; the invariant culture keeps any decimal point
                // a dot whatever the machine's culture, so a colour of 1, 0, 0, 1 becomes "1 0 0
                // 1".
                SetParameter(name, string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3}", color.m_r, color.m_g, color.m_b, color.m_a));
            }
        }

        /// <summary>
        /// Writes the colour under the setting name BackgroundTopColor.
        /// </summary>
        public static void SetBackgroudTopColor(Color color)
        {
            SetColor("BackgroundTopColor", color);
        }

        public static void SetCheckErrorPoint(bool value)
        {
            // Flags are written in lowercase because the getters, such as GetMergeFace, match only
            // the exact text "true".
            SetParameter("CheckErrorPoint", value ? "true" : "false");
        }

        public static void SetDefaultViewType(int value)
        {
            // Integers are written with the invariant culture, so -3 becomes "-3" on any machine.
            SetParameter("DefaultViewType", value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetDrawDataBufferType(int value)
        {
            SetParameter("DrawDataBufferType", value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetFieldSize(float value)
        {
            // The "R" format writes the float so that it parses back to the same value; 1.5f is
            // written as "1.5".
            SetParameter("FieldSize", value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static void SetFileCachePath(string value)
        {
            // The path is passed on as given, without being normalised or checked.
            SetParameter("FileCachePath", value);
        }

        public static void SetFoucusModelScaleFactor(float value)
        {
            // The setting name written is FocusModelScaleFactor, in round-trip form like
            // FieldSize.
            SetParameter("FocusModelScaleFactor", value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static void SetIsAutoClearFileCache(bool value)
        {
            SetParameter("IsAutoClearFileCache", value ? "true" : "false");
        }

        public static void SetIsDownloadSVLXFile(bool value)
        {
            SetParameter("IsDownloadSVLXFile", value ? "true" : "false");
        }

        public static void SetIsUseFileCache(bool value)
        {
            SetParameter("IsUseFileCache", value ? "true" : "false");
        }

        public static void SetIsUseLoadOnDemand(bool value)
        {
            SetParameter("IsUseLoadOnDemand", value ? "true" : "false");
        }

        public static void SetIsUseLod(bool value)
        {
            SetParameter("IsUseLod", value ? "true" : "false");
        }

        public static void SetIsUseMipMap(bool value)
        {
            SetParameter("IsUseMipMap", value ? "true" : "false");
        }

        public static void SetLimitFreeMemory(int value)
        {
            SetParameter("LimitFreeMemory", value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetLoadExternInfo(bool value)
        {
            SetParameter("LoadExternInfo", value ? "true" : "false");
        }

        public static void SetLodLevel(int value)
        {
            SetParameter("LodLevel", value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetLodMatchType(int value)
        {
            SetParameter("LodMatchType", value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetMergeFace(bool value)
        {
            SetParameter("MergeFace", value ? "true" : "false");
        }

        public static void SetMergeFaceLevel(int value)
        {
            SetParameter("MergeFaceLevel", value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetMsaaNum(int value)
        {
            SetParameter("MsaaNum", value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetOpenGLVersion(int value)
        {
            SetParameter("OpenGLVersion", value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetOptimzeLimitFreeMemory(int value)
        {
            // The setting is stored under the name OptimzeLimitFreeMemory, so a reader must ask
            // for that exact spelling.
            SetParameter("OptimzeLimitFreeMemory", value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetReadEdgeFlag(bool value)
        {
            SetParameter("ReadEdgeFlag", value ? "true" : "false");
        }

        public static void SetRemoveMode(int value)
        {
            SetParameter("RemoveMode", value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetShowVRInMainView(bool value)
        {
            SetParameter("ShowVRInMainView", value ? "true" : "false");
        }

        public static void SetTagType(int value)
        {
            SetParameter("TagType", value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetUpDirection(int value)
        {
            SetParameter("UpDirection", value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetUseBodyObject(bool value)
        {
            SetParameter("UseBodyObject", value ? "true" : "false");
        }

        public static void SetUseGeoData(bool value)
        {
            SetParameter("UseGeoData", value ? "true" : "false");
        }

        public static void SetUseIndex(bool value)
        {
            SetParameter("UseIndex", value ? "true" : "false");
        }

        public static void SetUseModelViewData(bool value)
        {
            SetParameter("UseModelViewData", value ? "true" : "false");
        }

        public static void SetUsePmiData(bool value)
        {
            SetParameter("UsePmiData", value ? "true" : "false");
        }

        public static void SetUseSimplePath(bool value)
        {
            SetParameter("UseSimplePath", value ? "true" : "false");
        }

        public static void SetUseSpacePoint(bool value)
        {
            SetParameter("UseSpacePoint", value ? "true" : "false");
        }

        public static void SetRemoveSize(int value)
        {
            SetParameter("RemoveSize", value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetNeverSeeScreenPixel(int value)
        {
            SetParameter("NeverSeeScreenPixel", value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Whether names are shown in upper case, kept as the "UpperName" setting.
        /// </summary>
        public static bool UpperName
        {
            // Any stored text other than exactly "true", including "True" or an unset empty value,
            // reads as false.
            get { return GetParameter("UpperName") == "true"; }
            set { SetParameter("UpperName", value ? "true" : "false"); }
        }

        /// <summary>
        /// How far, in pixels, a touch must move before it counts as a drag; 0 when never set.
        /// </summary>
        public static uint GetLimitDistance()
        {
            uint distance;
            // TryParse leaves distance at 0 when the text does not parse: empty, negative such as
            // "-5", a fraction such as "12.5", or above 4294967295. NumberStyles.Integer allows
            // surrounding spaces and a leading sign, so " +12 " reads as 12.
            uint.TryParse(GetParameter("LimitDistance"), NumberStyles.Integer, CultureInfo.InvariantCulture, out distance);
            return distance;
        }

        public static bool GetMergeFace()
        {
            // Reads back what SetMergeFace wrote; if the store returns null, == gives false
            // without throwing.
            return GetParameter("MergeFace") == "true";
        }

        public static bool GetReadEdgeFlag()
        {
            // Pairs with SetReadEdgeFlag under the same exact-match rule.
            return GetParameter("ReadEdgeFlag") == "true";
        }

        public static bool GetShowVRInMainView()
        {
            // Pairs with SetShowVRInMainView under the same exact-match rule.
            return GetParameter("ShowVRInMainView") == "true";
        }
    }
}
