using System.Collections.Generic;
using M3DCLI;

namespace ElviLio.Base.Extern
{
    /// <summary>
    /// The models shown on the screen layer (HUD: seals, arrows, images), kept in the engine
    /// through CLIScreenUILayerManager.
    /// </summary>
    public class ScreenUILayerManager
    {
        private SViewControl viewControl;
        private List<SModel> hudModels = new List<SModel>();

        public ScreenUILayerManager(SViewControl viewControl)
        {
            this.viewControl = viewControl;
        }

        public List<SModel> HudModels
        {
            get { return hudModels; }
        }

        public void RemoveAllHuds()
        {
            Viewer viewer = viewControl.GetNViewer();
            if (viewer != null)
            {
                new CLIScreenUILayerManager(viewer).RemoveAllHud();
            }
            hudModels.Clear();
        }
    }
}
