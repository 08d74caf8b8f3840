using M3DCLI;
using Newtonsoft.Json.Linq;
using System;

namespace ElviLio.Base.Extern
{
    /// <summary>
    /// Reads the .light entry that SLightWriter writes and applies it to the manager's lights,
    /// matched by light ID. A file whose lights are not there yet gets the default lights first.
    /// </summary>
    public class SLightReader
    {
        private SLightManager _lightManager;
        private string svlxFileName;

        public SLightReader(SLightManager lightManager, string fileName)
        {
            _lightManager = lightManager;
            svlxFileName = fileName;
        }

        /// <summary>
        /// Returns the number of lights set; -1 without a manager, a .light entry or readable JSON.
        /// </summary>
        public int ReadLightFile()
        {
            if (_lightManager == null)
                return -1;
            string json = Loader.SVLXEntry.Read(svlxFileName, "light");
            if (json == null)
                return -1;
            JArray lightArray;
            try
            {
                lightArray = (JArray)JObject.Parse(json)["lights"];
            }
            catch (Exception)
            {
                return -1;
            }
            if (lightArray == null)
                return -1;
            if (_lightManager.Lights.Count == 0)
            {
                _lightManager.CreateDefaultLights();
            }
            int count = 0;
            foreach (JObject lightObject in lightArray)
            {
                ulong id = (ulong)lightObject["id"];
                foreach (SLight light in _lightManager.Lights)
                {
                    if (light.GetLightID() != id)
                        continue;
                    light.SetName((string)lightObject["name"]);
                    light.SetIntensity((float)lightObject["intensity"]);
                    light.SetCastShadow((bool)lightObject["castShadow"]);
                    light.IsTurnOn((bool)lightObject["turnOn"]);
                    light.SetShowAllSign((bool)lightObject["showAllSign"]);
                    light.SetVisible((bool)lightObject["visible"]);
                    count++;
                    break;
                }
            }
            return count;
        }
    }
}
