namespace ElviLio.Base.NoteCommand
{
    /// <summary>
    /// Command for picking the notes that already exist; it creates no note.
    /// </summary>
    public class NoteEditCommand : SNoteCommand
    {
        public NoteEditCommand(SViewControl sviewControl) : base(sviewControl)
        {
            sviewControl.GetNViewer().SetSelectType(50);//Only Clickable EditMeasure
        }

        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            return IsSingleClick(e) && SelectNote(e);
        }
    }
}
