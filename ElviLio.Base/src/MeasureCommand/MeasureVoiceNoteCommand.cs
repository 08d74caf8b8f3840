using M3DCLI;
using System;
using System.IO;

namespace ElviLio.Base.MeasureCommand
{
    /// <summary>
    /// Adds a voice note where the model is clicked: the click picks the point the note is placed
    /// at, the frame records the voice into a file and hands the recording back (base64, as
    /// NoteControl reads it from that file), and the note holding it is saved with the measures.
    /// A click on a note already there selects it, and plays a voice note.
    /// </summary>
    public class MeasureVoiceNoteCommand : SMeasureCommand
    {
        public MeasureVoiceNoteCommand(SViewControl sviewControl) : base(sviewControl)
        {
            SetCommandType(MeasureCommandType.MEASURE_VOICE_NOTE);
        }

        public override SMeasure NewMeasure()
        {
            return new SVoiceNote();
        }

        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            int ret = ProcessEditAndDrag(sender, e);
            if (ret == 1)
            {
                return true;
            }
            else if (ret == 2)
            {
                return false;
            }
            SVoiceNote note = Measure as SVoiceNote;
            if (note == null)
            {
                return false;
            }
            // A click off the model picks no point and places no note. The point only places the
            // note, so it goes again at once.
            UInt32 pntId = SelectedPnt(e.X, e.Y, false);
            if (pntId == 0)
            {
                return false;
            }
            sviewControl.GetNViewer().RemoveShape(pntId);
            string voicePath = SViewParameters.GetAppDefaultVoiceWorkPath();
            Directory.CreateDirectory(voicePath);
            // Null when the recording was cancelled: no note then.
            string voiceData = sviewControl.MeasureVoiceNoteStr("record", voicePath + note.GetGUID() + ".wav");
            if (string.IsNullOrEmpty(voiceData) || !note.CreateMeasure())
            {
                return false;
            }
            note.SetVoiceDataString(voiceData);
            note.SetAnchorX(e.X);
            note.SetAnchorY(e.Y);
            note.UpdateImagePos(e.X, e.Y);
            note.Create();
            SaveMeasure(note);
            sviewControl.NativeShapeManager.Cache(note);
            sviewControl.Refresh();
            // The next click records a new note.
            Close();
            ExecuteNew();
            return true;
        }
    }
}
