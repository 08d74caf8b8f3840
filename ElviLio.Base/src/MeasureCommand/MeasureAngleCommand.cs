/*
 * Measures the angle between two picked edges or faces. It reuses the distance command's picking,
 * note placement and saving, and differs only in the measure object, the engine call and the
 * report to the frame.
 */
using M3DCLI;

namespace ElviLio.Base.MeasureCommand
{
    /// <summary>
    /// Builds an angle measure between two edges or faces on the distance command's steps.
    /// </summary>
    public class MeasureAngleCommand : MeasureDistanceCommand
    {
        public MeasureAngleCommand(SViewControl sviewControl) : base(sviewControl)
        {
            SetCommandType(MeasureCommandType.MEASURE_ANGLE);
        }

        public override SMeasure NewMeasure()
        {
            return new SMeasureAngle();
        }

        protected override bool CreateTempMeasure(int[] picks)
        {
            SMeasureAngle measure = (SMeasureAngle)Measure;
            measure.SetFirstShape(pickedShapes[0]);
            measure.SetSecondShape(pickedShapes[1]);
            // Each anchor code comes from that step's pick type; for a line-face angle, picks {1,
            // 3} give the first-line and second-face codes.
            measure.SetFristAnChorShape((uint)AnchorShapes[picks[0]][0]);
            measure.SetSecondAnChorShape((uint)AnchorShapes[picks[1]][1]);
            return measure.CreateTempMeasure();
        }

        protected override void ReportMeasure()
        {
            sviewControl.GetMeasureAngleXmlValue(((SMeasureAngle)Measure).GetMeasureAngleXmlValue());
        }
    }
}
