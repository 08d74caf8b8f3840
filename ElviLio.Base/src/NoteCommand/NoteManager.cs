using M3DCLI;

namespace ElviLio.Base.NoteCommand
{
    /// <summary>
    /// The notes the note commands work on, found through the view's shape cache.
    /// </summary>
    public class NoteManager
    {
        private SViewControl _sviewControl;

        public NoteManager(SViewControl sviewControl)
        {
            _sviewControl = sviewControl;
        }

        /// <summary>
        /// Returns null when the id is not cached or is not a note.
        /// </summary>
        public SAnnotation GetNoteById(ulong id)
        {
            return _sviewControl.NativeShapeManager.GetShape(id) as SAnnotation;
        }

        /// <summary>
        /// Takes every cached note out of the selection; other selected shapes stay selected.
        /// </summary>
        public void ClearSelected()
        {
            foreach (SShape shape in _sviewControl.NativeShapeManager.NativeShapeCache.Values)
            {
                if (shape is SAnnotation)
                {
                    _sviewControl.Selector.RemoveShape(shape);
                }
            }
        }
    }
}
