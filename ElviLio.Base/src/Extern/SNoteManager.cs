using System.Collections.Generic;
using M3DCLI;

namespace ElviLio.Base.Extern
{
    /// <summary>
    /// The notes exported and imported as a note file (SNoteWriter): the annotations the
    /// annotation manager holds.
    /// </summary>
    public class SNoteManager
    {
        private SViewControl viewControl;

        public SNoteManager(SViewControl viewControl)
        {
            this.viewControl = viewControl;
        }

        public List<SAnnotation> GetAnnotationList()
        {
            return viewControl.AnnotationManager.Annotations;
        }

        public SAnnotation GetNote(ulong id)
        {
            return viewControl.AnnotationManager.GetAnnotation(id);
        }
    }
}
