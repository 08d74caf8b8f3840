using System;
using System.Collections.Generic;
using ElviLio.Base.Extern;
using M3DCLI;

namespace ElviLio.Base.NoteCommand
{
    /// <summary>
    /// Adds a text note where the view is clicked: the frame is asked for the text, the note is
    /// made in the engine as SNoteReader makes the notes it reads, joins the annotation manager,
    /// and its JSON is handed to the frame. A click on a note already there selects it instead.
    /// </summary>
    public class NoteAddCommand : SNoteCommand
    {
        public NoteAddCommand(SViewControl sviewControl) : base(sviewControl)
        {
        }

        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            if (!IsSingleClick(e))
            {
                return false;
            }
            if (SelectNote(e))
            {
                return true;
            }
            // An empty text (the dialog was cancelled) makes no note.
            string text = GetNoteText();
            if (string.IsNullOrEmpty(text) || !CreateNote(e.X, e.Y, text))
            {
                return false;
            }
            OnNoteCreated(SAnnotationWriter.GetNotesText(new List<SAnnotation> { CurAnnotation }));
            // The next click makes a new note of the same type.
            int annotationType = CurAnnotation.GetAnnotationType();
            CurAnnotation = new SAnnotation();
            CurAnnotation.SetAnnotationType(annotationType);
            return true;
        }

        protected virtual string GetNoteText()
        {
            return sviewControl.MeasureTextNoteStr();
        }

        protected virtual void OnNoteCreated(string noteJson)
        {
            sviewControl.GetNoteXmlValue(noteJson);
        }

        private unsafe bool CreateNote(float x, float y, string text)
        {
            Viewer viewer = sviewControl.GetNViewer();
            SMeasure note = new SMeasure();
            note.SetView(viewer);
            note.SetMeasureType(SMeasure.MEASURE_TEXT_NOTE);
            if (!note.CreateMeasure())
            {
                return false;
            }
            SAnnotation annotation = CurAnnotation;
            annotation.SetView(viewer);
            annotation.SetNativeNoteObj((M3D.Annotation*)note.GetMeasureObj());
            annotation.SetCreateID(annotation.GetID());
            annotation.SetText(text);
            annotation.ModifyInfo();
            annotation.SetFirstAnchorX(x);
            annotation.SetFirstAnchorY(y);
            annotation.SetGUID(Guid.NewGuid().ToString());
            annotation.SetAuthor(sviewControl.GetMeetingName() ?? "");
            sviewControl.AnnotationManager.Annotations.Add(annotation);
            sviewControl.NativeShapeManager.Cache(annotation);
            sviewControl.Refresh();
            return true;
        }
    }
}
