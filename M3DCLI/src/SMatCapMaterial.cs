/*
 * Wraps a native MatCap material: it reads and writes the MatCap texture, the normal map and the
 * opacity, and compares itself with other materials. A material made by the default constructor
 * has no native object, so every setter does nothing and every getter returns its default until
 * m_native is set.
 */
using System;
using SyriNex;

namespace M3DCLI
{
	public partial class SMatCapMaterial
        : SMaterial
    {
        public SMatCapMaterial(SMatCapMaterial smmt)
        {
            clone(smmt);
        }
        public unsafe SMatCapMaterial()
        {
            m_native = null;
            // Compare checks material type 4 first, so that it compares only materials of the same
            // type.
            m_materialType = 4;
        }

        public unsafe void SetMatCapMap(STexture texture)
        {
            M3D.MatCapMaterial* m = (M3D.MatCapMaterial*)m_native;
            if (m_native != null)
            {
                if (texture != null && texture.GetNative() != null)
                {
                    M3D.MatCapMaterial.MatCapMaterial_SetMatCapMap((M3D.Material*)m, texture.GetNative());
                }
                else
                {
                    // A null texture, or one with no native object, clears the map by passing
                    // null.
                    M3D.MatCapMaterial.MatCapMaterial_SetMatCapMap((M3D.Material*)m, null);
                }
            }
        }

        public unsafe void SetNormalMap(STexture texture)
        {
            M3D.MatCapMaterial* m = (M3D.MatCapMaterial*)m_native;
            if (m_native != null)
            {
                if (texture != null && texture.GetNative() != null)
                {
                    M3D.MatCapMaterial.MatCapMaterial_SetNormalMap((M3D.Material*)m, texture.GetNative());
                }
                else
                {
                    M3D.MatCapMaterial.MatCapMaterial_SetNormalMap((M3D.Material*)m, null);
                }
            }
        }

        public unsafe void SetOpacity(float value)
        {
            if (m_native != null)
            {
                M3D.MatCapMaterial.MatCapMaterial_SetOpacity((M3D.Material*)m_native, value);
            }
        }

        public unsafe float GetOpacity()
        {
            float opacity = 0.0f;
            if (m_native != null)
            {
                opacity = M3D.MatCapMaterial.MatCapMaterial_GetOpacity((M3D.Material*)m_native);
            }
            return opacity;
        }

        public unsafe STexture GetMatCapMap()
        {
            STexture texture = null;
            if (m_native != null)
            {
                // A new STexture is built around whatever the native getter returns, so the result
                // is non-null whenever the material has a native object, even when no map is set.
                texture = new STexture(M3D.MatCapMaterial.MatCapMaterial_GetMatCapMap((M3D.Material*)m_native));
            }
            return texture;
        }

        public unsafe STexture GetNormalMap()
        {
            STexture texture = null;
            if (m_native != null)
            {
                texture = new STexture(M3D.MatCapMaterial.MatCapMaterial_GetNormalMap((M3D.Material*)m_native));
            }
            return texture;
        }

        public override unsafe bool Compare(SMaterial smaterial)
        {
            if (GetMaterialType() != smaterial.GetMaterialType())
            {
                return false;
            }

            // The cast relies on the type check above: a different SMaterial subclass that reports
            // the same type would throw InvalidCastException.
            SMatCapMaterial phongMaterial = (SMatCapMaterial)smaterial;

            if (!GetDiffuseColor().Equals(phongMaterial.GetDiffuseColor()))
            {
                return false;
            }

            float opacity2 = 0;
            if (phongMaterial.m_native != null)
            {
                opacity2 = phongMaterial.GetOpacity();
            }

            float opacity1 = 0;
            if (m_native != null)
            {
                opacity1 = GetOpacity();
            }

            // object.Equals boxes both floats and uses float.Equals, so NaN matches NaN. A
            // material without a native object counts as opacity 0 and therefore matches one whose
            // opacity is 0.
            if (!object.Equals(opacity1, opacity2))
            {
                return false;
            }


            // The normal map scale is the last test and decides the result; the textures
            // themselves are never compared.
            if (GetNormalMapScale().Equals(phongMaterial.GetNormalMapScale()))
            {
                return true;
            }

            return false;
        }
    }
}
