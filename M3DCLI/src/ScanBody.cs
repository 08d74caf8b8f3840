using System;

namespace M3DCLI
{
    /// <summary>
    /// A scanned body: a model made from sketch geometry (a pipe along a curve), kept in the
    /// geometry tree under its parent's ID.
    /// </summary>
    public class ScanBody : SModel
    {
        private UInt64 m_parentId;
        private bool m_bSaveModel;

        public unsafe ScanBody(M3D.Model* nativeModel) : base(nativeModel)
        {
        }

        /// <summary>
        /// This hides object.GetType, as in SBaseGeoData: a scan body is SHAPE_SCANNINGBODY.
        /// </summary>
        public new ShapeType GetType()
        {
            return ShapeType.SHAPE_SCANNINGBODY;
        }

        public unsafe M3D.Model* GetNativeModel()
        {
            return this.GetModel();
        }

        public UInt64 GetParentID()
        {
            return this.m_parentId;
        }

        public void SetParentID(UInt64 parentId)
        {
            this.m_parentId = parentId;
        }

        /// <summary>
        /// Whether the body is saved with the model tree rather than kept as geometry only; false
        /// for a new body.
        /// </summary>
        public bool GetIsSaveModel()
        {
            return this.m_bSaveModel;
        }

        public void SetIsSaveModel(bool bSaveModel)
        {
            this.m_bSaveModel = bSaveModel;
        }
    }
}
