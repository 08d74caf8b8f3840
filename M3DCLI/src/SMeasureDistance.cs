/*
 * A distance measurement between two shapes, identified by uint IDs with an anchor code each, plus
 * two stored points. CreateTempMeasure passes the IDs, anchors and measure type to the engine.
 * Delete and the XML lookup reach the viewer by this object's ID. The points live only in managed
 * fields and are never sent to the engine here.
 */
using System;
using SyriNex;

namespace M3DCLI
{
    public class SMeasureDistance : SMeasure
    {
        private int m_fristAnChorShape;
        private int m_secondAnChorShape;
        private uint m_firstShape;
        private uint m_secondShape;
        private ShapeType m_firstShapeType;
        private ShapeType m_secondShapeType;
        private Vector3 m_firstPnt;
        private Vector3 m_secondPnt;

        public SMeasureDistance()
        {
            m_fristAnChorShape = 0;
            m_secondAnChorShape = 0;
            m_firstShape = 0;
            m_secondShape = 0;
            this.Init();
        }

        /// <summary>
        /// Uses the same rule as SMeasureAngle.Delete. The pointer is cleared when the use count is
        /// at most 1, the viewer then deletes the measure by ID, and false is returned.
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

        /// <summary>
        /// The ID is cast to int before the test, so an ID that turns negative on the cast returns
        /// null, as does 0.
        /// </summary>
        public string GetMeasureDistanceXmlValue()
        {
            string xmlValue;
            xmlValue = null;
            int id;
            id = (int)this.GetID();
            if (id > 0)
            {
                xmlValue = this.m_viewer.GetMeasureDistanceXmlValue(id);
            }
            return xmlValue;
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
        /// new hides SMeasure.GetCreateID, so a call through an SMeasure reference runs the base
        /// version. Both make the same native call and return 0 when there is no measure.
        /// </summary>
        public new unsafe ulong GetCreateID()
        {
            if (this.m_nativeMeasure != null)
            {
                return NativeMethods.measure_getcreateid(this.m_nativeMeasure);
            }

            return 0;
        }
        public new unsafe void SetCreateID(ulong createID)
        {
            if (this.m_nativeMeasure != null)
            {
                NativeMethods.measure_setcreateid(this.m_nativeMeasure, createID);
            }
        }
        /// <summary>
        /// Has the engine measure between the two shapes, as SMeasureAngle.CreateTempMeasure does;
        /// shape IDs are cast to int for the native call. On failure the previous native pointer
        /// stays and false is returned.
        /// </summary>
        public unsafe bool CreateTempMeasure()
        {
            M3D.Measure* pcreateApi = NativeMethods.measure_create_secondMeasure((int)this.m_firstShape, (int)this.m_secondShape, this.m_fristAnChorShape, this.m_secondAnChorShape, this.GetMeasureType(), NativeMethods.viewer_getview(this.m_viewer.GetView()));
            if (pcreateApi == null)
            {
                return false;
            }
            this.m_nativeMeasure = pcreateApi;
            return true;
        }
        /// <summary>
        /// The points are plain managed state; CreateTempMeasure does not use them.
        /// </summary>
        public void SetFristPnt(Vector3 firstPnt)
        {
            this.m_firstPnt = firstPnt;
        }
        public Vector3 GetFristPnt()
        {
            return this.m_firstPnt;
        }
        public void SetSecondPnt(Vector3 secondPnt)
        {
            this.m_secondPnt = secondPnt;
        }
        public Vector3 GetSecondPntt()
        {
            return this.m_secondPnt;
        }
    }
}
