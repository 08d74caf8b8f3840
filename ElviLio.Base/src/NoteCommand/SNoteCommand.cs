using ElviLio.Base.MeasureCommand;
using M3DCLI;
using System;

namespace ElviLio.Base.NoteCommand
{
    /// <summary>
    /// Base class for note commands. Notes are note measures in the engine, so the click detection
    /// is the measure commands'; a click on a note already there selects it.
    /// </summary>
    public class SNoteCommand : SMeasureCommand
    {
        public SNoteCommand(SViewControl sviewControl) : base(sviewControl)
        {
        }

        public NoteCommandManager NoteCommandManager { get; set; }

        /// <summary>
        /// The note the command makes next; its annotation type tells the kind.
        /// </summary>
        public SAnnotation CurAnnotation { get; set; }

        /// <summary>
        /// Selection type 50 hits the notes; the hit note joins the selection. False on a miss.
        /// </summary>
        protected bool SelectNote(SMotionEvent e)
        {
            UInt32 id = sviewControl.GetNViewer().SelectTempShape(e.X, e.Y, 50, 0);
            SShape shape = id > 0 ? sviewControl.NativeShapeManager.GetShape(id) : null;
            if (shape == null)
            {
                return false;
            }
            sviewControl.Selector.AddShape(shape);
            return true;
        }
    }
}
