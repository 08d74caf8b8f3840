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
    }
}
