using System;
using System.IO;

namespace ElviLio.Base.Loader
{
    /// <summary>
    /// Loads the built-in background scenes (skyboxes) shipped in the program's data folder.
    /// </summary>
    public class SceneLoader
    {
        //内置天空盒，程序目录下的相对路径
        public const string SkyBox1 = "data\\skybox\\SkyBox1";

        private SViewControl _sviewControl;

        public SceneLoader(SViewControl sviewControl)
        {
            _sviewControl = sviewControl;
        }

        /// <summary>
        /// Turns the skybox background on with the scene's folder. Returns false, changing nothing,
        /// when the folder does not exist.
        /// </summary>
        public bool Load(string scene)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, scene);
            if (!Directory.Exists(path))
            {
                return false;
            }
            _sviewControl.SetBackgroundUseSkybox(true);
            _sviewControl.SetSkybox(path);
            return true;
        }
    }
}
