using M3DCLI;

namespace ElviLio.Base.MeasureCommand
{
    /// <summary>
    /// Builds a diameter or radius measure on the distance command's steps, with one pick: the
    /// circle or arc measured.
    /// </summary>
    public class MeasureDiametreCommand : MeasureDistanceCommand
    {
        /// <summary>
        /// type is MEASURE_CIRCULAR (diameters) or MEASURE_RADIUS.
        /// </summary>
        public MeasureDiametreCommand(SViewControl sviewControl, MeasureCommandType type) : base(sviewControl)
        {
            SetCommandType(type);
        }

        public override SMeasure NewMeasure()
        {
            return new SMeasureDiametre();
        }

        protected override bool CreateTempMeasure(int[] picks)
        {
            SMeasureDiametre measure = (SMeasureDiametre)Measure;
            measure.SetShape(pickedShapes[0]);
            return measure.CreateTempMeasure();
        }

        /// <summary>
        /// Diameters and radii are told as distances; the frame names them by their type.
        /// </summary>
        protected override void ReportMeasure()
        {
            sviewControl.GetMeasureDistanceXmlValue(sviewControl.GetNViewer().GetMeasureDistanceXmlValue((int)Measure.GetID()));
        }
    }
}
