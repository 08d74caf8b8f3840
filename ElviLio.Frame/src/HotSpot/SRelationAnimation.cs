/*
 * Animation linked to a fault, given by a type, a process ID and a step ID, all as strings.
 * SWearingPartReader uses "0" when Type is missing and "-1" when StepID is missing.
 */
namespace ElviLio.Frame.HotSpot
{
    /// <summary>
    /// 关联动画
    /// </summary>
    public class SRelationAnimation
    {
        private string processID;
        private string stepID;
        private string type;

        public string GetTypes()
        {
            return type;
        }

        public string GetProcessID()
        {
            return processID;
        }

        public string GetStepID()
        {
            return stepID;
        }

        /// <summary>
        /// The argument order (type, processID, stepID) differs from the field order.
        /// </summary>
        public SRelationAnimation(string type, string processID, string stepID)
        {
            this.processID = processID;
            this.stepID = stepID;
            this.type = type;
        }
    }
}
