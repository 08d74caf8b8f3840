using M3DCLI;
using Newtonsoft.Json.Linq;
using System;

namespace ElviLio.Base.Extern
{
    /// <summary>
    /// Reads the .section entry that SectionWriter writes, sets the three-plane section and opens
    /// its enabled planes.
    /// </summary>
    public class SectionReader
    {
        private SViewControl viewControl;

        public SectionReader(SViewControl viewControl)
        {
            this.viewControl = viewControl;
        }

        /// <summary>
        /// 读取剖切文件 .section; -1 without a viewer, a .section entry or readable JSON.
        /// </summary>
        public int ReadsectionFile()
        {
            Viewer viewer = viewControl?.GetNViewer();
            if (viewer == null)
                return -1;
            string json = Loader.SVLXEntry.Read(viewControl.ReadFilePath, "section");
            if (json == null)
                return -1;
            JObject sectionObject;
            try
            {
                sectionObject = (JObject)JObject.Parse(json)["section"];
            }
            catch (Exception)
            {
                return -1;
            }
            if (sectionObject == null)
                return -1;
            CLISectionManager sections = new CLISectionManager(viewer);
            sections.SetEnableXY((bool)sectionObject["enableXY"]);
            sections.SetEnableXZ((bool)sectionObject["enableXZ"]);
            sections.SetEnableYZ((bool)sectionObject["enableYZ"]);
            sections.SetShowPlaneRect((bool)sectionObject["showPlaneRect"]);
            sections.SetShowClipPlane((bool)sectionObject["showClipPlane"]);
            sections.SetShowCappingPlane((bool)sectionObject["showCappingPlane"]);
            sections.SetReversePlane((bool)sectionObject["reversePlane"]);
            bool enableXY = (bool)sectionObject["enableXY"], enableXZ = (bool)sectionObject["enableXZ"], enableYZ = (bool)sectionObject["enableYZ"];
            if (enableXY || enableXZ || enableYZ)
            {
                // The planes open as the clip-plane panel opens them: the X, Y and Z directions
                // cut along the YZ, XZ and XY planes (reversed with reversePlane), each through the
                // middle of the model, where the panel's sliders start (5, sent as 50).
                int direction = (bool)sectionObject["reversePlane"] ? -1 : 1;
                viewControl.SetMultiClipPlane(enableYZ ? direction : 0, enableXZ ? direction : 0, enableXY ? direction : 0, 50, 50, 50,
                    (bool)sectionObject["showClipPlane"], (bool)sectionObject["showCappingPlane"], (bool)sectionObject["showPlaneRect"]);
            }
            return 0;
        }
    }
}
