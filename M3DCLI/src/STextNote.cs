namespace M3DCLI
{
    /// <summary>
    /// Text note: a note measure (type MEASURE_TEXT_NOTE). Its text is kept bare here; the note
    /// shows the text EditText gives it, which for another user's note starts with the author.
    /// </summary>
    public class STextNote : SMeasure
    {
        private string m_text = "";
        private bool m_isOwnCreate;

        public STextNote()
        {
            this.Init();
            this.SetMeasureType(MEASURE_TEXT_NOTE);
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

        /// <summary>
        /// True for a note made here (through Create); false for one read from a file or received
        /// from another user.
        /// </summary>
        public bool GetIsOwnCreate()
        {
            return m_isOwnCreate;
        }

        public override bool Create()
        {
            m_isOwnCreate = true;
            return base.Create();
        }
    }
}
