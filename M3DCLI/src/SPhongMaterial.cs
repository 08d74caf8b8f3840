/*
 * Exposes a Phong-style material whose native object is reached through the m_native pointer and
 * m_materialType code inherited from SMaterial. Each property is forwarded to NativeMethods after
 * the pointer is reinterpreted as Material, or as InnerMaterial for UV rotation. While m_native is
 * null, setters are no-ops and getters return 0 or a null STexture. Texture setters take wrapper
 * objects and pass down only their native Texture pointer. Compare checks colors, scalars, map
 * identities and UV transforms in turn and stops at the first difference.
 */
using System;
using System.Runtime.InteropServices;
using M3D;

namespace M3DCLI
{
	public class SPhongMaterial : SMaterial
	{
		/// <summary>
		/// Copies state from spmt through the inherited clone; if clone throws, flag stays false
		/// and the finally block disposes this partly built instance before the exception leaves
		/// the constructor.
		/// </summary>
		public SPhongMaterial(SPhongMaterial spmt)
		{
			bool flag = false;
			try
			{
				this.clone(spmt);
				flag = true;
			}
			finally
			{
				if (!flag)
				{
					base.Dispose(true);
				}
			}
		}

		/// <summary>
		/// Starts unbound with material type code 1, which Compare uses to tell Phong materials
		/// from others; until m_native is assigned, every accessor below is inert.
		/// </summary>
		public unsafe SPhongMaterial()
		{
			bool flag = false;
			try
			{
				this.m_native = null;
				this.m_materialType = 1;
				flag = true;
			}
			finally
			{
				if (!flag)
				{
					base.Dispose(true);
				}
			}
		}

		/// <summary>
		/// A null wrapper and a wrapper holding a null pointer both send a null Texture pointer
		/// down; every map setter in this class follows the same rule.
		/// </summary>
		public unsafe void SetDiffuseMap(STexture texture)
		{
			BaseMaterial* nativePtr = this.m_native;
			if (nativePtr != null)
			{
				Material* materialPtr = (Material*)nativePtr;
				Texture* textureAddress;
				if (texture != null && texture.GetNative() != null)
				{
					textureAddress = texture.GetNative();
				}
				else
				{
					textureAddress = null;
				}
				NativeMethods.SetDiffuseMap(materialPtr, textureAddress);
			}
		}

		public unsafe void SetSpecularMap(STexture texture)
		{
			BaseMaterial* nativePtr = this.m_native;
			if (nativePtr != null)
			{
				Material* materialPtr = (Material*)nativePtr;
				Texture* textureAddress;
				if (texture != null && texture.GetNative() != null)
				{
					textureAddress = texture.GetNative();
				}
				else
				{
					textureAddress = null;
				}
				NativeMethods.SetSpecularMap(materialPtr, textureAddress);
			}
		}

		public unsafe void SetNormalMap(STexture texture)
		{
			BaseMaterial* nativePtr = this.m_native;
			if (nativePtr != null)
			{
				Material* materialPtr = (Material*)nativePtr;
				Texture* textureAddress;
				if (texture != null && texture.GetNative() != null)
				{
					textureAddress = texture.GetNative();
				}
				else
				{
					textureAddress = null;
				}
				NativeMethods.SetNormalMap(materialPtr, textureAddress);
			}
		}

		public unsafe void SetDisplacementMap(STexture texture)
		{
			BaseMaterial* nativePtr = this.m_native;
			if (nativePtr != null)
			{
				Material* materialPtr = (Material*)nativePtr;
				Texture* textureAddress;
				if (texture != null && texture.GetNative() != null)
				{
					textureAddress = texture.GetNative();
				}
				else
				{
					textureAddress = null;
				}
				NativeMethods.SetDisplacementMap(materialPtr, textureAddress);
			}
		}

		public unsafe void SetEnvMap(STexture texture)
		{
			BaseMaterial* nativePtr = this.m_native;
			if (nativePtr != null)
			{
				Material* materialPtr = (Material*)nativePtr;
				Texture* textureAddress;
				if (texture != null && texture.GetNative() != null)
				{
					textureAddress = texture.GetNative();
				}
				else
				{
					textureAddress = null;
				}
				NativeMethods.SetEnvMap(materialPtr, textureAddress);
			}
		}

		public unsafe void SetShininess(float value)
		{
			BaseMaterial* nativePtr = this.m_native;
			if (nativePtr != null)
			{
				NativeMethods.SetShininess((Material*)nativePtr, value);
			}
		}

		public unsafe void SetOpacity(float value)
		{
			BaseMaterial* nativePtr = this.m_native;
			if (nativePtr != null)
			{
				NativeMethods.SetOpacity((Material*)nativePtr, value);
			}
		}

		public unsafe void SetSpecular(int iSpecular)
		{
			BaseMaterial* nativePtr = this.m_native;
			if (nativePtr != null)
			{
				NativeMethods.SetSpecular((Material*)nativePtr, iSpecular);
			}
		}

		public unsafe void SetEmissiveMap(STexture texture)
		{
			BaseMaterial* nativePtr = this.m_native;
			if (nativePtr != null)
			{
				Material* materialPtr = (Material*)nativePtr;
				Texture* textureAddress;
				if (texture != null && texture.GetNative() != null)
				{
					textureAddress = texture.GetNative();
				}
				else
				{
					textureAddress = null;
				}
				NativeMethods.SetEmissiveMap(materialPtr, textureAddress);
			}
		}

		public void SetAmbientOcclusiontMap(STexture texture)
		{
		}

		public void SetAoMapIntensity(float value)
		{
		}

		public unsafe void SetDisplacementScale(float value)
		{
			BaseMaterial* nativePtr = this.m_native;
			if (nativePtr != null)
			{
				NativeMethods.SetDisplacementScale((Material*)nativePtr, value);
			}
		}

		public unsafe void SetDisplacementBias(float value)
		{
			BaseMaterial* nativePtr = this.m_native;
			if (nativePtr != null)
			{
				NativeMethods.SetDisplacementBias((Material*)nativePtr, value);
			}
		}

		/// <summary>
		/// UV rotation goes through the InnerMaterial view of the same pointer, while the other
		/// accessors here use Material.
		/// </summary>
		public unsafe void SetUvRotate(float rotate)
		{
			BaseMaterial* nativePtr = this.m_native;
			if (nativePtr != null)
			{
				NativeMethods.SetUvRotate((InnerMaterial*)nativePtr, rotate);
			}
		}

		/// <summary>
		/// Returns the integer value stored by SetSpecular, or 0 when unbound.
		/// </summary>
		public unsafe int GetiSpecular()
		{
			BaseMaterial* nativePtr = this.m_native;
			if (nativePtr != null)
			{
				return NativeMethods.GetSpecular((Material*)nativePtr);
			}
			return 0;
		}

		public unsafe float GetShininess()
		{
			BaseMaterial* nativePtr = this.m_native;
			float result = 0f;
			if (nativePtr != null)
			{
				result = NativeMethods.GetShininess((Material*)nativePtr);
			}
			return result;
		}

		public unsafe float GetOpacity()
		{
			BaseMaterial* nativePtr = this.m_native;
			float result = 0f;
			if (nativePtr != null)
			{
				result = NativeMethods.GetOpacity((Material*)nativePtr);
			}
			return result;
		}

		/// <summary>
		/// Returns a constant 0 without touching native state, so Compare never finds two Phong
		/// materials different on this value.
		/// </summary>
		public float GetAoMapIntensity()
		{
			return 0f;
		}

		public unsafe float GetDisplacementScale()
		{
			BaseMaterial* nativePtr = this.m_native;
			float result = 0f;
			if (nativePtr != null)
			{
				result = NativeMethods.GetDisplacementScale((Material*)nativePtr);
			}
			return result;
		}

		public unsafe float GetDisplacementBias()
		{
			BaseMaterial* nativePtr = this.m_native;
			float result = 0f;
			if (nativePtr != null)
			{
				result = NativeMethods.GetDisplacementBias((Material*)nativePtr);
			}
			return result;
		}

		/// <summary>
		/// Each call builds a fresh STexture around the pointer the native getter returns, so two
		/// calls give different wrapper objects for the same texture; compare them through
		/// GetNative or MapAddress, not by reference. An unbound material returns null instead of a
		/// wrapper.
		/// </summary>
		public unsafe STexture GetDiffuseMap()
		{
			STexture result = null;
			BaseMaterial* nativePtr = this.m_native;
			if (nativePtr != null)
			{
				result = new STexture(NativeMethods.GetDiffuseMap((Material*)nativePtr));
			}
			return result;
		}

		public unsafe STexture GetEmissiveMap()
		{
			STexture result = null;
			BaseMaterial* nativePtr = this.m_native;
			if (nativePtr != null)
			{
				result = new STexture(NativeMethods.GetEmissiveMap((Material*)nativePtr));
			}
			return result;
		}

		public unsafe STexture GetSpecularMap()
		{
			STexture result = null;
			BaseMaterial* nativePtr = this.m_native;
			if (nativePtr != null)
			{
				result = new STexture(NativeMethods.GetSpecularMap((Material*)nativePtr));
			}
			return result;
		}

		public unsafe STexture GetNormalMap()
		{
			STexture result = null;
			BaseMaterial* nativePtr = this.m_native;
			if (nativePtr != null)
			{
				result = new STexture(NativeMethods.GetNormalMap((Material*)nativePtr));
			}
			return result;
		}

		/// <summary>
		/// Turns a wrapper into its native address, with IntPtr.Zero for a null wrapper, so map
		/// checks test which native texture is used. Example: an unbound material gets null from
		/// GetDiffuseMap, hence Zero; a bound one whose diffuse slot holds a null pointer wraps
		/// null, also Zero, so the two compare equal.
		/// </summary>
		private static unsafe IntPtr MapAddress(STexture texture)
		{
			return texture != null ? new IntPtr((void*)texture.GetNative()) : IntPtr.Zero;
		}

		public unsafe float GetUvRotate()
		{
			BaseMaterial* nativePtr = this.m_native;
			float result = 0f;
			if (nativePtr != null)
			{
				result = NativeMethods.GetUvRotate((InnerMaterial*)nativePtr);
			}
			return result;
		}

		/// <summary>
		/// Needs a non-null smaterial. Equal type codes are taken to mean smaterial is an
		/// SPhongMaterial; otherwise the cast throws InvalidCastException. Floats are compared with
		/// Equals, which counts two NaN values as equal.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public override unsafe bool Compare(SMaterial smaterial)
		{
			if (this.GetMaterialType() != smaterial.GetMaterialType())
			{
				return false;
			}
			SPhongMaterial spmt = (SPhongMaterial)smaterial;
			if (!this.GetAmbientColor().Equals(spmt.GetAmbientColor()))
			{
				return false;
			}
			if (!this.GetDiffuseColor().Equals(spmt.GetDiffuseColor()))
			{
				return false;
			}
			if (!this.GetSpecularColor().Equals(spmt.GetSpecularColor()))
			{
				return false;
			}
			if (!this.GetEmissiveColor().Equals(spmt.GetEmissiveColor()))
			{
				return false;
			}
			if (!this.GetShininess().Equals(spmt.GetShininess()))
			{
				return false;
			}
			if (!this.GetOpacity().Equals(spmt.GetOpacity()))
			{
				return false;
			}
			if (!this.GetNormalMapScale().Equals(spmt.GetNormalMapScale()))
			{
				return false;
			}
			if (!this.GetAoMapIntensity().Equals(spmt.GetAoMapIntensity()))
			{
				return false;
			}
			if (!this.GetDisplacementScale().Equals(spmt.GetDisplacementScale()))
			{
				return false;
			}
			if (!this.GetDisplacementBias().Equals(spmt.GetDisplacementBias()))
			{
				return false;
			}
			// Only diffuse, emissive, specular and normal maps take part, each compared by native
			// address.
			if (MapAddress(this.GetDiffuseMap()) != MapAddress(spmt.GetDiffuseMap()))
			{
				return false;
			}
			if (MapAddress(this.GetEmissiveMap()) != MapAddress(spmt.GetEmissiveMap()))
			{
				return false;
			}
			if (MapAddress(this.GetSpecularMap()) != MapAddress(spmt.GetSpecularMap()))
			{
				return false;
			}
			if (MapAddress(this.GetNormalMap()) != MapAddress(spmt.GetNormalMap()))
			{
				return false;
			}
			if (!this.GetUvTranslate().Equals(spmt.GetUvTranslate()))
			{
				return false;
			}
			if (!this.GetUvScale().Equals(spmt.GetUvScale()))
			{
				return false;
			}
			// The last check decides the result: true only when every earlier property matched.
			return this.GetUvRotate().Equals(spmt.GetUvRotate());
		}
	}
}
