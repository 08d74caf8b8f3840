/*
 * Measure command for editing existing measurements: it sets the viewer's select type on creation
 * and hands every touch to ProcessEditAndDrag, reporting the event as handled only when that
 * returns 1.
 */
using M3DCLI;

namespace ElviLio.Base.MeasureCommand
{
    public class MeasureEditCommand : SMeasureCommand
    {
        public MeasureEditCommand(SViewControl sviewControl) : base(sviewControl)
        {
            SetCommandType(MeasureCommandType.MEASURE_EDIT);
            sviewControl.GetNViewer().SetSelectType(50);//Only Clickable EditMeasure
        }

        protected override int OnPreSelected(object sender, SMotionEvent e)
        {
            return 1;
        }

        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            bool isDone = false;
            int ret = ProcessEditAndDrag(sender, e);
            if (ret == 1)
            {
                return true;
            }
            else if (ret == 2)
            {
                return false;
            }
            return isDone;
        }
    }
}
