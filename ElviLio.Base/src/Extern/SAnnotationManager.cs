using System.Collections.Generic;
using M3DCLI;

namespace ElviLio.Base.Extern
{
    /// <summary>
    /// The annotations (notes) of the open file. RequestNote has the engine load the file's note
    /// part and raises NoteLoadedEvent.
    /// </summary>
    public class SAnnotationManager
    {
        public delegate void MotetLoadedHandler(bool isLoaded);
        public event MotetLoadedHandler NoteLoadedEvent;

        private SViewControl viewControl;
        private List<SAnnotation> annotations = new List<SAnnotation>();

        public SAnnotationManager(SViewControl viewControl)
        {
            this.viewControl = viewControl;
        }

        public List<SAnnotation> Annotations
        {
            get { return annotations; }
        }

        public void RequestNote(string filePath)
        {
            Viewer viewer = viewControl.GetNViewer();
            if (viewer == null)
            {
                return;
            }
            viewer.GetCallbackManager().NoteLoadedEvent -= CallbackManager_NoteLoadedEvent;
            viewer.GetCallbackManager().NoteLoadedEvent += CallbackManager_NoteLoadedEvent;
            viewer.RequestNote(filePath);
        }

        private void CallbackManager_NoteLoadedEvent(CLICallbackManager callbackManager, string noteData)
        {
            NoteLoadedEvent?.Invoke(true);
        }

        /// <summary>
        /// The annotation with this creation id; null when there is none.
        /// </summary>
        public SAnnotation GetAnnotation(ulong id)
        {
            return annotations.Find(annotation => annotation != null && annotation.GetCreateID() == id);
        }

        /// <summary>
        /// Takes the annotation with this creation id out of the scene and the list.
        /// </summary>
        public void DeleteAnnotation(ulong id)
        {
            SAnnotation annotation = GetAnnotation(id);
            if (annotation != null)
            {
                annotation.Delete();
                annotations.Remove(annotation);
            }
        }

        /// <summary>
        /// Takes every annotation out of the scene and the list.
        /// </summary>
        public void ClearAnnotation()
        {
            foreach (SAnnotation annotation in annotations)
            {
                annotation?.Delete();
            }
            annotations.Clear();
        }

        public void SetAnnotationVisible(bool visible)
        {
            foreach (SAnnotation annotation in annotations)
            {
                annotation?.SetVisible(visible);
            }
        }

        /// <summary>
        /// Forgets the annotations of the closed file (the engine has dropped them with it).
        /// </summary>
        public void Clear()
        {
            annotations.Clear();
        }
    }
}
