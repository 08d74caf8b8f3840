/*
 * Holds one material with its density value. DensityId ties it to a category's DensityId, and
 * DensityChildId identifies the material itself.
 */
namespace ElviLio.Frame.UI
{
    public class VolumeWeightChildClass
    {
        public string DensityId
        {
            get;
            set;
        }

        public string DensityChildId
        {
            get;
            set;
        }

        public string DensityChildName
        {
            get;
            set;
        }

        public double DensityValue
        {
            get;
            set;
        }
    }
}
