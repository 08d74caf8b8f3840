using System;
using SyriNex;

namespace M3DCLI
{
    /// <summary>
    /// Property measure of a single shape (its id, name, size, volume or position), shown either
    /// in the properties panel (UI_SHOW) or at an anchor in the view.
    /// </summary>
    public class SMeasureProperty : SMeasure
    {
        /// <summary>
        /// Show types: the properties go to the panel, or to an anchor placed in the view.
        /// </summary>
        public static int ANCHOR_SHOW = 0;
        public static int UI_SHOW = 1;

        private uint m_propertyShape;
        private int m_showType;

        public SMeasureProperty()
        {
            m_propertyShape = 0;
            m_showType = UI_SHOW;
            this.Init();
        }

        public uint GetPropertyShape()
        {
            return this.m_propertyShape;
        }

        public void SetPropertyShape(uint propertyShape)
        {
            this.m_propertyShape = propertyShape;
        }

        public int GetShowType()
        {
            return this.m_showType;
        }

        /// <summary>
        /// Measures the properties of the picked shape. m_viewer must be set. On failure (no such
        /// shape) the previous native pointer is kept and false is returned.
        /// </summary>
        public override unsafe bool Create()
        {
            M3D.Measure* pcreateApi = NativeMethods.measure_create_property((int)this.m_propertyShape, this.GetMeasureType(), NativeMethods.viewer_getview(this.m_viewer.GetView()));
            if (pcreateApi == null)
            {
                return false;
            }
            this.m_nativeMeasure = pcreateApi;
            return base.Create();
        }

        /// <summary>
        /// The measured properties as "key::value" entries joined by ";;"; null before Create
        /// succeeded.
        /// </summary>
        public unsafe string GetMeasureProperties()
        {
            if (this.m_nativeMeasure != null)
            {
                return NativeMethods.measure_gettext(this.m_nativeMeasure);
            }
            return null;
        }
    }
}
