using System;
using System.Collections.Generic;
using System.Globalization;
using SyriNex;

namespace M3DCLI
{
    /// <summary>
    /// How one model instance looks in a model view, as read from the view file: its path, its
    /// placement path, its visibility, placement matrix and colour (each kept as given).
    /// </summary>
    public class SInstanceAttribute
    {
        private Dictionary<string, string> m_attribute;

        public SInstanceAttribute(Dictionary<string, string> attribute)
        {
            m_attribute = attribute;
        }

        private string Get(string key)
        {
            string value;
            return m_attribute != null && m_attribute.TryGetValue(key, out value) ? value : null;
        }

        /// <summary>
        /// The entries as the view file gave them (path, plcPathID, visible, matrix, color).
        /// </summary>
        public Dictionary<string, string> GetAttribute()
        {
            return m_attribute;
        }

        /// <summary>
        /// The placement path ID; null when the view did not give one.
        /// </summary>
        public string GetPlcPath()
        {
            return Get("plcPathID");
        }

        /// <summary>
        /// The placement matrix from the "matrix" entry: twelve numbers, row by row, for the 3x4
        /// part (a 4x4 matrix's last row is left out). The identity when there is no usable matrix.
        /// </summary>
        public unsafe Matrix4 GetPlaceMatrix()
        {
            Matrix3x4 matrix = new Matrix3x4();
            string text = Get("matrix");
            if (text != null)
            {
                string[] parts = text.Split(new char[] { ' ', ',', '[', ']', '\r', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                float[] values = new float[12];
                bool valid = parts.Length == 12 || parts.Length == 16;
                for (int i = 0; valid && i < 12; i++)
                {
                    valid = float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]);
                }
                if (valid)
                {
                    float* m = (float*)matrix.Address();
                    for (int i = 0; i < 12; i++)
                    {
                        m[i] = values[i];
                    }
                }
            }
            return matrix.ToMatrix4();
        }
    }
}
