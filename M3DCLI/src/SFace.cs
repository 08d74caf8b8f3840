using System;
using System.Collections;
using SyriNex;

namespace M3DCLI
{
    /// <summary>
    /// S face.
    /// </summary>
    public class SFace : SShape, IDisposable
    {
        #region private data
        private unsafe M3D.Face* nativeFace;
        #endregion // private data

        public unsafe SFace(M3D.Face* nativeFace)
        {
            // Holds only the native face pointer. Dispose releases nothing, and this wrapper never
            // frees the face.
            this.nativeFace = nativeFace;
        }

        #region new destroy
        protected virtual void Dispose(bool disposeManagedResources)
        {
            if (disposeManagedResources)
            {
                // dispose managed resources
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion new destroy

        #region SShape interface
        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <returns>The name.</returns>
        public virtual string GetName()
        {
            // These SShape members keep no state. Setters discard their input, and GetName,
            // GetColor, GetChildren, GetSVLPath and GetPropertyByKey return null, so callers must
            // handle null.
            return null;
        }

        /// <summary>
        /// Sets the name.
        /// </summary>
        /// <param name="name">Name.</param>
        public virtual void SetName(string name)
        {
        }

        /// <summary>
        /// Gets the property by key.
        /// </summary>
        /// <returns>The property by key.</returns>
        /// <param name="key">Key.</param>
        public virtual string GetPropertyByKey(string key)
        {
            return null;
        }

        /// <summary>
        /// Visible this instance.
        /// </summary>
        /// <returns><c>true</c>, if ble was visibed, <c>false</c> otherwise.</returns>
        public virtual bool Visible()
        {
            // Always true, whatever SetVisible was given.
            return true;
        }

        /// <summary>
        /// Sets the visible.
        /// </summary>
        /// <param name="visible">If set to <c>true</c> visible.</param>
        public virtual void SetVisible(bool visible)
        {
        }

        /// <summary>
        /// Gets the color.
        /// </summary>
        /// <returns>The color.</returns>
        public virtual SyriNex.Color GetColor()
        {
            return null;
        }

        /// <summary>
        /// Sets the color.
        /// </summary>
        /// <param name="color">Color.</param>
        public virtual void SetColor(SyriNex.Color color)
        {
        }

        /// <summary>
        /// Sets the alpha.
        /// </summary>
        /// <param name="alpha">Alpha.</param>
        public virtual void SetAlpha(float alpha)
        {
        }

        /// <summary>
        /// Resets the alpha.
        /// </summary>
        public virtual void ResetAlpha()
        {
        }

        /// <summary>
        /// Restores the color.
        /// </summary>
        public virtual void RestoreColor()
        {
        }

        /// <summary>
        /// Restores the alpha.
        /// </summary>
        public virtual void RestoreAlpha()
        {
        }

        /// <summary>
        /// Restore this instance.
        /// </summary>
        public virtual void Restore()
        {
        }

        /// <summary>
        /// Clear this instance.
        /// </summary>
        /// <returns><c>true</c>, if ble was cleared, <c>false</c> otherwise.</returns>
        public virtual bool Clear()
        {
            return true;
        }

        /// <summary>
        /// Gets the children.
        /// </summary>
        /// <returns>The children.</returns>
        public virtual ArrayList GetChildren()
        {
            // Null, not an empty list, so callers must check before iterating.
            return null;
        }

        /// <summary>
        /// Gets the S VL path.
        /// </summary>
        /// <returns>The S VL path.</returns>
        public virtual string GetSVLPath()
        {
            return null;
        }

        /// <summary>
        /// Gets the ID; 0 without a native face.
        /// </summary>
        public virtual unsafe ulong GetID()
        {
            if (this.nativeFace != null)
            {
                return NativeMethods.shape_getid((M3D.Shape*)this.nativeFace);
            }
            return 0;
        }

        /// <summary>
        /// Gets the SVL ID; -1 without a native face.
        /// </summary>
        public virtual unsafe int GetSVLId()
        {
            if (this.nativeFace != null)
            {
                return NativeMethods.shape_getsvlid((M3D.Shape*)this.nativeFace);
            }
            return -1;
        }

        public virtual unsafe void SetSelected(bool selected)
        {
            if (this.nativeFace != null)
            {
                NativeMethods.shape_setselected((M3D.Shape*)this.nativeFace, selected);
            }
        }

        public virtual unsafe bool IsSelected()
        {
            if (this.nativeFace != null)
            {
                return NativeMethods.shape_isselected((M3D.Shape*)this.nativeFace);
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Gets the ID of the body the face belongs to; -1 without a native face.
        /// </summary>
        public unsafe int GetBodyId()
        {
            if (this.nativeFace != null)
            {
                return NativeMethods.face_getbodyid(this.nativeFace);
            }
            return -1;
        }

        /// <summary>
        /// Gets the type of the face.
        /// default M3D_FACE_TYPE_UNKNOWN
        /// </summary>
        /// <returns>The face type.</returns>
        public unsafe FaceTypeEnum GetFaceType()
        {
            // Starts as UNKNOWN, so a null face and any geometry type not matched below both
            // return UNKNOWN.
            FaceTypeEnum n_faceType = FaceTypeEnum.M3D_FACE_TYPE_UNKNOWN;
            M3D.Face* nativeFace = this.nativeFace;
            if (nativeFace != null)
            {
                M3D.GeometryAttribute* nativeGeoAttribute;
                // A face without a geometry attribute returns UNKNOWN at once.
                nativeGeoAttribute = M3DCLI.Module1.GetGeometryAttribute(nativeFace, true);
                if (nativeGeoAttribute == null)
                {
                    n_faceType = FaceTypeEnum.M3D_FACE_TYPE_UNKNOWN;
                    return n_faceType;
                }
                M3D.GeoAttrTypeEnum geoType = M3DCLI.Module1.GetGeometryAttributeType(nativeGeoAttribute);
                // Mapping: planar to PLANE, spun to REVOLUTION, swept to CYLINDER, conical to
                // CONICAL.
                if (geoType != M3D.GeoAttrTypeEnum.M3D_GEOM_ATTRIB_PLANAR_SRF)
                {
                    if (geoType != M3D.GeoAttrTypeEnum.M3D_GEOM_ATTRIB_SPUN_SRF)
                    {
                        if (geoType != M3D.GeoAttrTypeEnum.M3D_GEOM_ATTRIB_SWEPT_SRF)
                        {
                            if (geoType == M3D.GeoAttrTypeEnum.M3D_GEOM_ATTRIB_CONI_SRF)
                            {
                                n_faceType = FaceTypeEnum.M3D_FACE_TYPE_CONICAL;
                            }
                        }
                        else
                        {
                            n_faceType = FaceTypeEnum.M3D_FACE_TYPE_CYLINDER;
                        }
                    }
                    else
                    {
                        n_faceType = FaceTypeEnum.M3D_FACE_TYPE_REVOLUTION;
                    }
                }
                else
                {
                    n_faceType = FaceTypeEnum.M3D_FACE_TYPE_PLANE;
                }
            }
            return n_faceType;
        }

        /// <summary>
        /// Gets the native face.
        /// </summary>
        /// <returns>The native face.</returns>
        public unsafe M3D.Face* GetNative()
        {
            return this.nativeFace;
        }

        /// <summary>
        /// Init the specified nativeFace.
        /// </summary>
        /// <param name="nativeFace">Native face.</param>
        private unsafe void Init(M3D.Face* nativeFace)
        {
            this.nativeFace = nativeFace;
        }
    }
}
