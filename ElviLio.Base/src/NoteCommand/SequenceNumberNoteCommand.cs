namespace ElviLio.Base.NoteCommand
{
    /// <summary>
    /// Adds sequence number notes: each click numbers the next note, counting on from the begin
    /// number. The number is padded with one space on each side, as the note panel expects.
    /// </summary>
    public class SequenceNumberNoteCommand : NoteAddCommand
    {
        //本轮已添加的序号数
        private static int _counter;
        //序号起始数
        private static int _lastBeginNum;

        public SequenceNumberNoteCommand(SViewControl sviewControl) : base(sviewControl)
        {
        }

        public static void SetCounterZero()
        {
            _counter = 0;
        }

        public static void SetLastBeginNum(int lastBeginNum)
        {
            _lastBeginNum = lastBeginNum;
        }

        protected override string GetNoteText()
        {
            _counter++;
            return " " + (_lastBeginNum + _counter) + " ";
        }

        protected override void OnNoteCreated(string noteJson)
        {
            sviewControl.GetSequenceNoteXmlValue(noteJson);
        }
    }
}
