using System.Collections;
using System.Collections.Generic;
using System.Windows.Shapes;

namespace ElviLio.Frame
{
    /// <summary>
    /// 手势批注的笔画数据：画布上的线段，以及交给三维手势批注的点、颜色、线宽和每笔的线段数
    /// </summary>
    public class SGestureStroke
    {
        public List<Line> linesList = new List<Line>();
        public ArrayList linePointsArrayList = new ArrayList();
        public ArrayList lineColorsArrayList = new ArrayList();
        public List<int> lineWidthList = new List<int>();
        public List<int> lineCountList = new List<int>();
        public float[] colorArray = new float[4];
        public int width;

        /// <summary>
        /// 颜色分量（0-255）换算为0-1写入colorArray
        /// </summary>
        public void SetColorRGB(byte r, byte g, byte b, byte a)
        {
            // Each channel is divided by 255f, so 255 becomes 1.0 and 128 becomes about 0.502. The
            // stored values always lie between 0 and 1.
            colorArray[0] = r / 255f;
            colorArray[1] = g / 255f;
            colorArray[2] = b / 255f;
            colorArray[3] = a / 255f;
        }
    }
}
