/*
 * Serialises the light manager's lights with GetLightText and stores the text in the package's
 * "light" entry through Loader.SVLXEntry.Write. SLightReader parses that entry and applies each
 * object to the light with the same ID. The list is read when WriteLightFile runs, not when the
 * writer is made.
 */
using M3DCLI;
using Newtonsoft.Json.Linq;

namespace ElviLio.Base.Extern
{
    /// <summary>
    /// Writes the lights of a SLightManager as JSON into the .light entry of the package.
    /// </summary>
    public class SLightWriter
    {
        private SLightManager _lightManager;
        private string svlxFileName;

        public SLightWriter(SLightManager lightManager, string fileName)
        {
            _lightManager = lightManager;
            svlxFileName = fileName;
        }

        /// <summary>
        /// 生成灯光文件 .light
        /// </summary>
        public int WriteLightFile()
        {
            // Returns 0 on success; -1 with no manager or package name, or when the write fails.
            if (_lightManager == null || string.IsNullOrEmpty(svlxFileName))
                return -1;
            return Loader.SVLXEntry.Write(svlxFileName, "light", GetLightText()) ? 0 : -1;
        }

        /// <summary>
        /// Builds {"lights":[{id, name, intensity, castShadow, turnOn, showAllSign, visible}]} in
        /// the manager's order.
        /// </summary>
        public string GetLightText()
        {
            JArray lightArray = new JArray();
            foreach (SLight light in _lightManager.Lights)
            {
                JObject lightObject = new JObject();
                // The id is the only link back on read: SLightReader copies the other fields onto
                // the manager's light with this ID and skips objects whose ID matches none.
                lightObject.Add("id", new JValue(light.GetLightID()));
                lightObject.Add("name", new JValue(light.GetName()));
                lightObject.Add("intensity", new JValue(light.GetIntensity()));
                lightObject.Add("castShadow", new JValue(light.CastShadow()));
                lightObject.Add("turnOn", new JValue(light.IsTurnOn()));
                lightObject.Add("showAllSign", new JValue(light.GetShowAllSign()));
                lightObject.Add("visible", new JValue(light.Visible()));
                lightArray.Add(lightObject);
            }
            JObject rootObject = new JObject();
            rootObject.Add("lights", lightArray);
            return rootObject.ToString();
        }
    }
}
