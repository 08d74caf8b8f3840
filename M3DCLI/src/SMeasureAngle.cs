/*
 * An angle measurement between two shapes, identified by uint shape IDs with an anchor code for
 * each. CreateTempMeasure hands the IDs, anchors and measure type to the engine and keeps the
 * returned native measure; Delete removes the measure from the viewer by this object's ID. The
 * shape IDs, anchors and type must be set before CreateTempMeasure.
 */
using System;
using SyriNex;

namespace M3DCLI
{
    public class SMeasureAngle : SMeasure
    {
        private uint m_firstShape;
        private uint m_secondShape;
        private int m_fristAnChorShape;
        private int m_secondAnChorShape;

        public SMeasureAngle()
        {
            m_firstShape = 0;
            m_secondShape = 0;
            this.Init();
        }
        /// <summary>
        /// Only an object with a positive ID is deleted. If the native object's use count is 1 or
        /// less, this wrapper drops its pointer before the viewer deletes measure id; with other
        /// users the pointer is kept. The result is false in every case.
        /// </summary>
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

        public uint GetFirstShape()
        {
            return this.m_firstShape;
        }
        public void SetFirstShape(uint firstShape)
        {
            this.m_firstShape = firstShape;
        }
        public uint GetSecondShape()
        {
            return this.m_secondShape;
        }
        public void SetSecondShape(uint secondShape)
        {
            this.m_secondShape = secondShape;
        }
        /// <summary>
        /// Anchors are stored as int and cast back, so any uint value round-trips bit for bit.
        /// </summary>
        public uint GetFristAnChorShape()
        {
            return (uint)this.m_fristAnChorShape;
        }
        public void SetFristAnChorShape(uint fristAnChorShape)
        {
            this.m_fristAnChorShape = (int)fristAnChorShape;
        }
        public uint GetSecondAnChorShape()
        {
            return (uint)this.m_secondAnChorShape;
        }
        public void SetSecondAnChorShape(uint secondAnChorShape)
        {
            this.m_secondAnChorShape = (int)secondAnChorShape;
        }
        /// <summary>
        /// Uses the viewer's distance XML lookup for this ID; returns null while the ID is 0.
        /// </summary>
        public string GetMeasureAngleXmlValue()
        {
            string xmlValue;
            xmlValue = null;
            ulong id;
            id = this.GetID();
            if (id > 0)
            {
                xmlValue = this.m_viewer.GetMeasureDistanceXmlValue((int)id);
            }
            return xmlValue;
        }
        public unsafe bool CreateTempMeasure()
        {
            M3D.Measure* pcreateApi = null;
            bool bSucceed = false;
            uint firstShape, secondShape;
            int firstAnChorShape = this.m_fristAnChorShape,
                secondAnChorShape = this.m_secondAnChorShape,
                measureType = this.GetMeasureType();
            firstShape = this.m_firstShape;
            secondShape = this.m_secondShape;
            // Shape IDs above int.MaxValue turn negative in the int casts passed to the engine. On
            // failure the previous pointer stays and false is returned.
            pcreateApi = NativeMethods.measure_create_secondMeasure((int)firstShape, (int)secondShape, firstAnChorShape, secondAnChorShape, measureType, NativeMethods.viewer_getview(this.m_viewer.GetView()));
            if (pcreateApi != null)
            {
                this.m_nativeMeasure = pcreateApi;
                bSucceed = true;
            }

            return bSucceed;
        }
    }
}
