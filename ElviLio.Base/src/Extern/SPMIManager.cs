using System.Collections;
using System.Collections.Generic;
using M3DCLI;

namespace ElviLio.Base.Extern
{
    /// <summary>
    /// The PMIs of the open model, gathered from its model tree. LoadPMI has the engine load the
    /// file's PMI part, then gathers them and raises PMILoadedEvent.
    /// </summary>
    public class SPMIManager
    {
        public delegate void PMILoadedHandler(bool isLoaded);
        public event PMILoadedHandler PMILoadedEvent;

        private SViewControl viewControl;
        private List<SPMIData> pmis = new List<SPMIData>();

        public SPMIManager(SViewControl viewControl)
        {
            this.viewControl = viewControl;
        }

        public List<SPMIData> Pmis
        {
            get { return pmis; }
        }

        public void LoadPMI()
        {
            Viewer viewer = viewControl.GetNViewer();
            if (viewer == null)
            {
                return;
            }
            viewer.GetCallbackManager().PMILoadedEvent -= CallbackManager_PMILoadedEvent;
            viewer.GetCallbackManager().PMILoadedEvent += CallbackManager_PMILoadedEvent;
            viewer.RequestPMI(viewControl.ReadFilePath);
        }

        private void CallbackManager_PMILoadedEvent(CLICallbackManager callbackManager, string pmiData)
        {
            InitDefaultPMis();
            PMILoadedEvent?.Invoke(true);
        }

        /// <summary>
        /// Gathers the PMIs of every model under the top model.
        /// </summary>
        public void InitDefaultPMis()
        {
            pmis.Clear();
            AddModelPMIs(viewControl.GetTopModel());
        }

        private void AddModelPMIs(SModel model)
        {
            if (model == null)
            {
                return;
            }
            foreach (SPMIData pmi in model.GetPMIList())
            {
                pmis.Add(pmi);
            }
            ArrayList children = model.GetChildren();
            if (children != null)
            {
                foreach (object child in children)
                {
                    AddModelPMIs(child as SModel);
                }
            }
        }

        public void RemoveAllPMIs()
        {
            pmis.Clear();
        }
    }
}
