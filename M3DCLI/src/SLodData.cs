namespace M3DCLI
{
    /// <summary>
    /// One LOD level of a model as SModel lists it: its index and whether it is the level shown.
    /// </summary>
    public class SLodData
    {
        private int m_level;
        private bool m_bVisible;

        public void SetLevel(int level)
        {
            m_level = level;
        }

        public void SetVisible(bool visible)
        {
            m_bVisible = visible;
        }
    }
}
