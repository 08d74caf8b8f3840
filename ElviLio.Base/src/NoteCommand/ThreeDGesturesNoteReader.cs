/*
 * Parses gesture note JSON and turns each note's strokes into point, color and width lists for the
 * engine. Each note the engine creates is registered with the measure manager and the shape cache;
 * a note it fails to create is skipped without notice.
 */
using M3DCLI;
using Newtonsoft.Json.Linq;
using System.Collections;
using System.Linq;

namespace ElviLio.Base.NoteCommand
{
    /// <summary>
    /// Creates 3D gesture notes from the JSON ThreeDGesturesNoteWriter writes and adds them to
    /// the measure manager, in order.
    /// </summary>
    public class ThreeDGesturesNoteReader
    {
        private SViewControl sviewControl;

        public ThreeDGesturesNoteReader(SViewControl sviewControl)
        {
            this.sviewControl = sviewControl;
        }

        /// <summary>
        /// Takes either {"notes":[...]} or a single note object.
        /// </summary>
        public void CreateThreeDGesturenoteFromJSONString(string json)
        {
            JObject root = JObject.Parse(json);
            // Without a "notes" key, the root itself is read as one note object.
            if (root["notes"] == null)
            {
                CreateNote(root);
                return;
            }
            foreach (JObject noteObject in (JArray)root["notes"])
            {
                CreateNote(noteObject);
            }
        }

        public void CreateSingleThreeDGesturenoteFromJSONString(string json)
        {
            CreateNote(JObject.Parse(json));
        }

        private void CreateNote(JObject noteObject)
        {
            // Point list, color list and width array are all filled from stroke i at index i, so
            // the three stay aligned.
            ArrayList pointList = new ArrayList(), colorList = new ArrayList();
            JArray strokes = (JArray)noteObject["strokes"];
            foreach (JObject stroke in strokes)
            {
                // Points and color are flat float arrays, as ThreeDGesturesNoteWriter stores them.
                pointList.Add(stroke["points"].Values<float>().ToArray());
                colorList.Add(stroke["color"].Values<float>().ToArray());
            }
            SThreeDGestureNote note = new SThreeDGestureNote();
            if (!note.Create3DGestureNote(pointList, colorList, strokes.Select(s => (int)s["width"]).ToArray(), sviewControl.GetNViewer()))
                return;
            note.SetGUID((string)noteObject["guid"]);
            note.SetAuthor((string)noteObject["author"]);
            sviewControl.GetMeasureManager().Add(note);
            // The cache is keyed by the note's engine id, so picks on the shape find this object.
            sviewControl.NativeShapeManager.AddShape(note.GetID(), note);
        }
    }
}
