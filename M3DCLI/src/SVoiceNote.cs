using System;

namespace M3DCLI
{
    /// <summary>
    /// Voice note: a note measure (type MEASURE_VOICE_NOTE) that the measure command plays when it
    /// is clicked.
    /// </summary>
    public class SVoiceNote : SMeasure
    {
        public SVoiceNote()
        {
            this.Init();
            this.SetMeasureType(MEASURE_VOICE_NOTE);
        }

        /// <summary>
        /// The recorded voice, base64 encoded, as the note holds it for its text; null while the
        /// note is not created.
        /// </summary>
        public string GetVoiceDataString()
        {
            return this.GetMeasureValue();
        }

        /// <summary>
        /// Gives the created note its recorded voice, base64 encoded; does nothing while the note
        /// is not created.
        /// </summary>
        public unsafe void SetVoiceDataString(string voiceData)
        {
            if (this.m_nativeMeasure != null)
            {
                NativeMethods.note_settext((M3D.Note*)this.m_nativeMeasure, voiceData);
            }
        }
    }
}
