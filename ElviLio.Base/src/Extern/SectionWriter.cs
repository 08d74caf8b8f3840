using M3DCLI;
using Newtonsoft.Json.Linq;

namespace ElviLio.Base.Extern
{
    /// <summary>
    /// Writes the state of the three-plane section as JSON into the .section entry of the package.
    /// </summary>
    public class SectionWriter
    {
        private SectionManager _sectionManager;
        private string svlxFileName;

        public SectionWriter(SectionManager sectionManager, string fileName)
        {
            _sectionManager = sectionManager;
            svlxFileName = fileName;
        }

        /// <summary>
        /// 生成剖切文件 .section
        /// </summary>
        public int WriteSectionFile()
        {
            Viewer viewer = _sectionManager?.ViewControl?.GetNViewer();
            if (viewer == null || string.IsNullOrEmpty(svlxFileName))
                return -1;
            CLISectionManager sections = new CLISectionManager(viewer);
            JObject sectionObject = new JObject();
            // A plane counts as enabled while it is open and shown (planes 0 XY, 1 XZ, 2 YZ), so
            // a package saved without a section opens none when it is read.
            sectionObject.Add("enableXY", new JValue(sections.GetEnableXY() && sections.GetSectionPlane(0).Visible()));
            sectionObject.Add("enableXZ", new JValue(sections.GetEnableXZ() && sections.GetSectionPlane(1).Visible()));
            sectionObject.Add("enableYZ", new JValue(sections.GetEnableYZ() && sections.GetSectionPlane(2).Visible()));
            sectionObject.Add("showPlaneRect", new JValue(sections.GetShowPlaneRect()));
            sectionObject.Add("showClipPlane", new JValue(sections.GetShowClipPlane()));
            sectionObject.Add("showCappingPlane", new JValue(sections.GetShowCappingPlane()));
            sectionObject.Add("reversePlane", new JValue(sections.GetReversePlane()));
            JObject rootObject = new JObject();
            rootObject.Add("section", sectionObject);
            return Loader.SVLXEntry.Write(svlxFileName, "section", rootObject.ToString()) ? 0 : -1;
        }
    }
}
