/*
 * A diameter measurement on one shape, identified by a uint ID. CreateTempMeasure passes that ID
 * and the measure type to the engine and keeps the returned measure, leaving the old pointer in
 * place on failure. Delete follows the same use-count rule as the angle measure and always returns
 * false.
 */
using System;
using SyriNex;

namespace M3DCLI
{
    public class SMeasureDiametre : SMeasure
    {
        private uint m_Shape;

        public SMeasureDiametre()
        {
            m_Shape = 0;

            this.Init();
        }
        /// <summary>
        /// Returns true without calling the base Create, so no creation date is stamped.
        /// </summary>
        public override bool Create()
        {

            return true;
        }

        public override unsafe bool Delete()
        {
            if (this.GetID() > 0)
            {
                M3D.Measure* measure;
                int id = (int)this.GetID();
                measure = this.m_nativeMeasure;
                if (measure != null && NativeMethods.object_getusedcount((M3D.Object*)measure) <= 1)
                {
                    this.m_nativeMeasure = null;
                }
                NativeMethods.viewer_DeleteMeasure(this.m_viewer.GetView(), id);
            }
            return false;
        }
        public override bool Clear()
        {
            return false;
        }

        public uint GetShape()
        {
            return this.m_Shape;
        }
        public void SetShape(uint firstShape)
        {
            this.m_Shape = firstShape;
        }
        public unsafe bool CreateTempMeasure()
        {
            M3D.Measure* pcreateApi = null;
            bool bSucceed = false;
            int measureType = this.GetMeasureType();
            uint Shape;
            Shape = m_Shape;
            // The shape ID is cast to int for the engine, so IDs above int.MaxValue arrive
            // negative.
            pcreateApi = NativeMethods.measure_create_secondMeasure_dia((int)Shape, measureType, NativeMethods.viewer_getview(this.m_viewer.GetView()));
            if (pcreateApi != null)
            {
                this.m_nativeMeasure = pcreateApi;
                bSucceed = true;
            }

            return bSucceed;
        }
    }
}
