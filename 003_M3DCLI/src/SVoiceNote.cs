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
    }
}
