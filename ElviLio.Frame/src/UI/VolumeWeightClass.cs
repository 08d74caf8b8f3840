/*
 * Holds one density category; materials refer to it through their DensityId.
 */
namespace ElviLio.Frame.UI
{
    public class VolumeWeightClass
    {
        public string DensityId
        {
            get;
            set;
        }

        public string DensityName
        {
            get;
            set;
        }
    }
}
