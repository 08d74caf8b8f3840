using System.Collections.Generic;
using M3DCLI;
using SyriNex;

namespace ElviLio.Base.Extern
{
    /// <summary>
    /// The lights of the scene. Each light is also added to the engine's light manager
    /// (CLILightManager), which is taken from the viewer of the moment it is first needed.
    /// </summary>
    public class SLightManager
    {
        private SViewControl viewControl;
        private CLILightManager cliLightManager;
        private List<SLight> lights = new List<SLight>();

        public SLightManager(SViewControl viewControl)
        {
            this.viewControl = viewControl;
        }

        public List<SLight> Lights
        {
            get { return lights; }
        }

        private CLILightManager GetCLILightManager()
        {
            if (cliLightManager == null && viewControl != null && viewControl.GetNViewer() != null)
            {
                cliLightManager = new CLILightManager(viewControl.GetNViewer());
            }
            return cliLightManager;
        }

        /// <summary>
        /// Adds the light to the list and to the scene (the light readers add the lights they read).
        /// </summary>
        public void AddLight(SLight light)
        {
            if (light == null || lights.Contains(light))
            {
                return;
            }
            lights.Add(light);
            GetCLILightManager()?.AddLight(light);
        }

        /// <summary>
        /// The lights a model gets when its file holds none: an ambient light and a directional
        /// light from the viewer, both white and on.
        /// </summary>
        public unsafe void CreateDefaultLights()
        {
            if (viewControl == null || viewControl.GetNViewer() == null)
            {
                return;
            }
            CLIModelManager modelManager = new CLIModelManager(viewControl.GetNViewer());
            float[] intensities = { 0.4f, 0.8f };
            for (int i = 0; i < intensities.Length; i++)
            {
                SLight light = new SLight(modelManager.CreateModel().GetModel());
                light.SetName(i == 0 ? "AmbientLight" : "DirectionLight");
                light.SetLightID((ulong)(lights.Count + 1));
                light.SetIntensity(intensities[i]);
                light.SetLightColor(new Color(1f, 1f, 1f, 1f));
                light.IsTurnOn(true);
                AddLight(light);
            }
        }

        /// <summary>
        /// Takes every light out of the scene and empties the list.
        /// </summary>
        public void RemoveAllLights()
        {
            CLILightManager cli = GetCLILightManager();
            foreach (SLight light in lights)
            {
                if (cli != null)
                {
                    cli.RemoveLight(light);
                }
            }
            lights.Clear();
        }
    }
}
