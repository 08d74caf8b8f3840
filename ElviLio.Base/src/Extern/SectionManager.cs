using M3DCLI;

namespace ElviLio.Base.Extern
{
    /// <summary>
    /// The section planes of the open file, kept in the engine through CLISectionManager.
    /// RequestSection has the engine load the file's section part and raises SectionLoadedEvent
    /// with its data.
    /// </summary>
    public class SectionManager
    {
        public delegate void SectionLoadedHandler(string sectionData, bool isLoaded);
        public event SectionLoadedHandler SectionLoadedEvent;

        private SViewControl viewControl;
        public SViewControl ViewControl { get { return viewControl; } }

        public SectionManager(SViewControl viewControl)
        {
            this.viewControl = viewControl;
        }

        public void RequestSection(string filePath)
        {
            Viewer viewer = viewControl.GetNViewer();
            if (viewer == null)
            {
                return;
            }
            viewer.GetCallbackManager().SectionLoadedEvent -= CallbackManager_SectionLoadedEvent;
            viewer.GetCallbackManager().SectionLoadedEvent += CallbackManager_SectionLoadedEvent;
            viewer.RequestSection(filePath);
        }

        private void CallbackManager_SectionLoadedEvent(CLICallbackManager callbackManager, string sectionData)
        {
            SectionLoadedEvent?.Invoke(sectionData, true);
        }

        /// <summary>
        /// Closes every section plane and drops their draggers.
        /// </summary>
        public void Clear()
        {
            Viewer viewer = viewControl.GetNViewer();
            if (viewer == null)
            {
                return;
            }
            CLISectionManager sections = new CLISectionManager(viewer);
            sections.CloseAllSectionPlanes();
            sections.ClearDraggerList();
        }
    }
}
