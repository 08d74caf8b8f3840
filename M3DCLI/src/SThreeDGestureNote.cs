using System.Collections;

namespace M3DCLI
{
    /// <summary>
    /// 3D gesture note: strokes drawn on the screen (flat x,y point arrays, an RGBA colour and a
    /// width each), kept as a note measure of type MEASURE_THREED_GESTURE_NOTE.
    /// </summary>
    public class SThreeDGestureNote : SMeasure
    {
        private ArrayList m_points = new ArrayList();
        private ArrayList m_colors = new ArrayList();
        private int[] m_widths = new int[0];

        public SThreeDGestureNote()
        {
            this.Init();
            this.SetMeasureType(MEASURE_THREED_GESTURE_NOTE);
        }

        /// <summary>
        /// Creates the note in the viewer from parallel stroke lists: float[] points, float[]
        /// colours and one width per stroke. False when the viewer can't create it.
        /// </summary>
        public bool Create3DGestureNote(ArrayList pointList, ArrayList colorList, int[] widths, Viewer viewer)
        {
            this.SetView(viewer);
            if (!this.CreateMeasure())
            {
                return false;
            }
            m_points = pointList;
            m_colors = colorList;
            m_widths = widths;
            this.Create();
            return true;
        }

        public ArrayList GetPointList()
        {
            return m_points;
        }

        public ArrayList GetColorList()
        {
            return m_colors;
        }

        public int[] GetWidths()
        {
            return m_widths;
        }
    }
}
