namespace M3DCLI
{
    /// <summary>
    /// Sequence number note: a note measure (type MEASURE_SEQUENCE_NUMBER_NOTE) showing a number.
    /// </summary>
    public class SSequenceNumberNote : SMeasure
    {
        private string m_text = "";

        public SSequenceNumberNote()
        {
            this.Init();
            this.SetMeasureType(MEASURE_SEQUENCE_NUMBER_NOTE);
        }

        public string GetText()
        {
            return m_text;
        }

        public void SetText(string text)
        {
            m_text = text;
        }

        /// <summary>
        /// Shows the text on the note in the viewer; does nothing while the note is not created.
        /// </summary>
        public unsafe void EditText(string text)
        {
            if (this.m_nativeMeasure != null)
            {
                NativeMethods.note_settext((M3D.Note*)this.m_nativeMeasure, text);
            }
        }
    }
}
