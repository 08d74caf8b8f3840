namespace M3DCLI
{
    /// <summary>
    /// Text note: a note measure of type MEASURE_TEXT_NOTE holding its text; the text it shows is
    /// set apart (another user's note shows "author:text").
    /// </summary>
    public class STextNote : SMeasure
    {
        private string m_text = "";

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
        /// Sets the text the note shows.
        /// </summary>
        public void EditText(string text)
        {
            this.SetName(text);
        }

        /// <summary>
        /// Whether this user made the note; notes read from a file keep their author's name.
        /// </summary>
        public bool GetIsOwnCreate()
        {
            return string.IsNullOrEmpty(this.GetAuthor());
        }
    }

    /// <summary>
    /// Sequence-number note: a note measure of type MEASURE_SEQUENCE_NUMBER_NOTE showing a number.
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

        public void EditText(string text)
        {
            this.SetName(text);
        }
    }
}
