namespace ElviLio.Base.NoteCommand
{
    /// <summary>
    /// Command manager of the note commands of the view control.
    /// </summary>
    public class NoteCommandManager
    {
        private SViewControl _sviewControl;

        public NoteCommandManager(SViewControl sview)
        {
            _sviewControl = sview;
        }

        public SViewControl GetSviewControl()
        {
            return _sviewControl;
        }
    }
}
