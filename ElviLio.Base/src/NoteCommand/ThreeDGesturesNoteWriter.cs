using M3DCLI;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace ElviLio.Base.NoteCommand
{
    /// <summary>
    /// 3D gesture notes as JSON: one object per note with its GUID, author and strokes (points,
    /// color, width); ThreeDGesturesNoteReader reads it.
    /// </summary>
    public class ThreeDGesturesNoteWriter
    {
        private SViewControl sviewControl;

        public ThreeDGesturesNoteWriter(SViewControl sviewControl)
        {
            this.sviewControl = sviewControl;
        }

        public JObject ThreeDGestureToJson(SThreeDGestureNote note)
        {
            JArray strokesArray = new JArray();
            int[] widths = note.GetWidths();
            for (int i = 0; i < note.GetPointList().Count; i++)
            {
                JObject strokeObject = new JObject();
                strokeObject.Add("points", new JArray((float[])note.GetPointList()[i]));
                strokeObject.Add("color", new JArray((float[])note.GetColorList()[i]));
                strokeObject.Add("width", widths[i]);
                strokesArray.Add(strokeObject);
            }
            JObject noteObject = new JObject();
            noteObject.Add("guid", note.GetGUID());
            noteObject.Add("author", note.GetAuthor());
            noteObject.Add("strokes", strokesArray);
            return noteObject;
        }

        /// <summary>
        /// {"notes":[...]} for the gesture notes in the list; other measures are skipped.
        /// </summary>
        public string GetNotesJSONString(List<SMeasure> notes)
        {
            JArray notesArray = new JArray();
            foreach (SMeasure note in notes)
            {
                if (note is SThreeDGestureNote)
                {
                    notesArray.Add(ThreeDGestureToJson((SThreeDGestureNote)note));
                }
            }
            JObject rootObject = new JObject();
            rootObject.Add("notes", notesArray);
            return rootObject.ToString();
        }
    }
}
