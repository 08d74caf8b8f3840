/*
 * Exposes a physically based material stored behind the inherited m_native pointer and tagged with
 * material type code 2. Each setting is forwarded to NativeMethods after the pointer is
 * reinterpreted as PbrMaterial, or as InnerMaterial for UV rotation. Every method checks m_native
 * first: while it is unbound, setters are skipped and getters return 0, false or a null STexture.
 * Texture setters accept wrappers and pass their native pointer, or null when the wrapper or its
 * pointer is absent. Compare checks colors, scalar factors, three map identities, clear-coat
 * settings and UV transforms in a fixed order and returns at the first mismatch.
 */
using System;
using System.Runtime.InteropServices;
using M3D;

namespace M3DCLI
{
	public class SPhysicsMaterial : SMaterial
	{
		/// <summary>
		/// If the inherited clone throws, flag is still false and the finally block calls
		/// base.Dispose(true) on this instance before the exception propagates.
		/// </summary>
		public SPhysicsMaterial(SPhysicsMaterial spmt)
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
		/// Type code 2 separates this class from SPhongMaterial's code 1 in Compare; the native
		/// pointer stays null until assigned, so every accessor is inert until then.
		/// </summary>
		public unsafe SPhysicsMaterial()
		{
			bool flag = false;
			try
			{
				this.m_native = null;
				this.m_materialType = 2;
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
		/// A null wrapper and a null native pointer both become a null Texture argument; every map
		/// setter below follows the same rule.
		/// </summary>
		public unsafe void SetDiffuseMap(STexture texture)
		{
			BaseMaterial* nativePtr = this.m_native;
			if (nativePtr != null)
			{
				PbrMaterial* pbrMaterialPtr = (PbrMaterial*)nativePtr;
				Texture* textureAddress;
				if (texture != null && texture.GetNative() != null)
				{
					textureAddress = texture.GetNative();
				}
				else
				{
					textureAddress = null;
				}
				NativeMethods.SetDiffuseMap(pbrMaterialPtr, textureAddress);
			}
		}

		public unsafe void SetEmissiveMap(STexture texture)
		{
			BaseMaterial* nativePtr = this.m_native;
			if (nativePtr != null)
			{
				PbrMaterial* pbrMaterialPtr = (PbrMaterial*)nativePtr;
				Texture* textureAddress;
				if (texture != null && texture.GetNative() != null)
				{
					textureAddress = texture.GetNative();
				}
				else
				{
					textureAddress = null;
				}
				NativeMethods.SetEmissiveMap(pbrMaterialPtr, textureAddress);
			}
		}

		public unsafe void SetNormalMap(STexture texture)
		{
			BaseMaterial* nativePtr = this.m_native;
			if (nativePtr != null)
			{
				PbrMaterial* pbrMaterialPtr = (PbrMaterial*)nativePtr;
				Texture* textureAddress;
				if (texture != null && texture.GetNative() != null)
				{
					textureAddress = texture.GetNative();
				}
				else
				{
					textureAddress = null;
				}
				NativeMethods.SetNormalMap(pbrMaterialPtr, textureAddress);
			}
		}

		/// <summary>
		/// Stores the ambient-occlusion map, whose strength is set separately by SetAoMapIntensity
		/// and read by GetAoMapIntensity, which Compare checks.
		/// </summary>
		public unsafe void SetAmbientOcclusiontMap(STexture texture)
		{
			BaseMaterial* nativePtr = this.m_native;
			if (nativePtr != null)
			{
				PbrMaterial* pbrMaterialPtr = (PbrMaterial*)nativePtr;
				Texture* textureAddress;
				if (texture != null && texture.GetNative() != null)
				{
					textureAddress = texture.GetNative();
				}
				else
				{
					textureAddress = null;
				}
				NativeMethods.SetAmbientOcclusionMap(pbrMaterialPtr, textureAddress);
			}
		}

		public unsafe void SetEnvMap(STexture texture)
		{
			BaseMaterial* nativePtr = this.m_native;
			if (nativePtr != null)
			{
				PbrMaterial* pbrMaterialPtr = (PbrMaterial*)nativePtr;
				Texture* textureAddress;
				if (texture != null && texture.GetNative() != null)
				{
					textureAddress = texture.GetNative();
				}
				else
				{
					textureAddress = null;
				}
				NativeMethods.SetEnvMap(pbrMaterialPtr, textureAddress);
			}
		}

		/// <summary>
		/// Sets the irradiance map alongside SetEnvMap and SetEnvIntensity; none of the three has a
		/// getter here, so Compare does not see them.
		/// </summary>
		public unsafe void SetEnvIrradianceMap(STexture texture)
		{
			BaseMaterial* nativePtr = this.m_native;
			if (nativePtr != null)
			{
				PbrMaterial* pbrMaterialPtr = (PbrMaterial*)nativePtr;
				Texture* textureAddress;
				if (texture != null && texture.GetNative() != null)
				{
					textureAddress = texture.GetNative();
				}
				else
				{
					textureAddress = null;
				}
				NativeMethods.SetEnvIrradianceMap(pbrMaterialPtr, textureAddress);
			}
		}

		/// <summary>
		/// Metalness and roughness come from one shared texture; GetMetalnessRoughnessMap reads it
		/// back and Compare checks it by native address.
		/// </summary>
		public unsafe void SetMetalnessRoughnessMap(STexture texture)
		{
			BaseMaterial* nativePtr = this.m_native;
			if (nativePtr != null)
			{
				PbrMaterial* pbrMaterialPtr = (PbrMaterial*)nativePtr;
				Texture* textureAddress;
				if (texture != null && texture.GetNative() != null)
				{
					textureAddress = texture.GetNative();
				}
				else
				{
					textureAddress = null;
				}
				NativeMethods.SetMetalnessRoughnessMap(pbrMaterialPtr, textureAddress);
			}
		}

		public unsafe void SetMetalnessFactor(float value)
		{
			BaseMaterial* nativePtr = this.m_native;
			if (nativePtr != null)
			{
				NativeMethods.SetMetalnessFactor((PbrMaterial*)nativePtr, value);
			}
		}

		/// <summary>
		/// Paired with GetRougthnessFactor, which Compare uses to read the value back.
		/// </summary>
		public unsafe void SetRougthnessFactor(float value)
		{
			BaseMaterial* nativePtr = this.m_native;
			if (nativePtr != null)
			{
				NativeMethods.SetRoughnessFactor((PbrMaterial*)nativePtr, value);
			}
		}

		public unsafe void SetDisplacementMap(STexture texture)
		{
			BaseMaterial* nativePtr = this.m_native;
			if (nativePtr != null)
			{
				PbrMaterial* pbrMaterialPtr = (PbrMaterial*)nativePtr;
				Texture* textureAddress;
				if (texture != null && texture.GetNative() != null)
				{
					textureAddress = texture.GetNative();
				}
				else
				{
					textureAddress = null;
				}
				NativeMethods.SetDisplacementMap(pbrMaterialPtr, textureAddress);
			}
		}

		public unsafe void SetAoMapIntensity(float value)
		{
			BaseMaterial* nativePtr = this.m_native;
			if (nativePtr != null)
			{
				NativeMethods.SetAoMapIntensity((PbrMaterial*)nativePtr, value);
			}
		}

		public unsafe void SetDisplacementScale(float value)
		{
			BaseMaterial* nativePtr = this.m_native;
			if (nativePtr != null)
			{
				NativeMethods.SetDisplacementScale((PbrMaterial*)nativePtr, value);
			}
		}

		public unsafe void SetDisplacementBias(float value)
		{
			BaseMaterial* nativePtr = this.m_native;
			if (nativePtr != null)
			{
				NativeMethods.SetDisplacementBias((PbrMaterial*)nativePtr, value);
			}
		}

		public unsafe void SetEnvIntensity(float value)
		{
			BaseMaterial* nativePtr = this.m_native;
			if (nativePtr != null)
			{
				NativeMethods.SetEnvIntensity((PbrMaterial*)nativePtr, value);
			}
		}

		public unsafe void SetOpacity(float value)
		{
			BaseMaterial* nativePtr = this.m_native;
			if (nativePtr != null)
			{
				NativeMethods.SetOpacity((PbrMaterial*)nativePtr, value);
			}
		}

		/// <summary>
		/// Clear-coat flag; SetClearCoat and SetClearCoatRoughness hold the layer's values, and
		/// Compare checks the flag and both values.
		/// </summary>
		public unsafe void SetUseClearCoat([MarshalAs(UnmanagedType.U1)] bool value)
		{
			BaseMaterial* nativePtr = this.m_native;
			if (nativePtr != null)
			{
				NativeMethods.SetUseClearCoat((PbrMaterial*)nativePtr, value);
			}
		}

		public unsafe void SetClearCoat(float value)
		{
			BaseMaterial* nativePtr = this.m_native;
			if (nativePtr != null)
			{
				NativeMethods.SetClearCoat((PbrMaterial*)nativePtr, value);
			}
		}

		public unsafe void SetClearCoatRoughness(float value)
		{
			BaseMaterial* nativePtr = this.m_native;
			if (nativePtr != null)
			{
				NativeMethods.SetClearCoatRoughness((PbrMaterial*)nativePtr, value);
			}
		}

		public unsafe void SetUvRotate(float rotate)
		{
			BaseMaterial* nativePtr = this.m_native;
			if (nativePtr != null)
			{
				NativeMethods.SetUvRotate((InnerMaterial*)nativePtr, rotate);
			}
		}

		/// <summary>
		/// Returns 0 when unbound, so an unbound material and one with factor 0 look alike here and
		/// in Compare.
		/// </summary>
		public unsafe float GetMetalnessFactor()
		{
			BaseMaterial* nativePtr = this.m_native;
			float result = 0f;
			if (nativePtr != null)
			{
				result = NativeMethods.GetMetalnessFactor((PbrMaterial*)nativePtr);
			}
			return result;
		}

		public unsafe float GetRougthnessFactor()
		{
			BaseMaterial* nativePtr = this.m_native;
			float result = 0f;
			if (nativePtr != null)
			{
				result = NativeMethods.GetRoughnessFactor((PbrMaterial*)nativePtr);
			}
			return result;
		}

		/// <summary>
		/// Reads the value stored by SetAoMapIntensity from the native material, 0 when unbound.
		/// </summary>
		public unsafe float GetAoMapIntensity()
		{
			BaseMaterial* nativePtr = this.m_native;
			float result = 0f;
			if (nativePtr != null)
			{
				result = NativeMethods.GetAoMapIntensity((PbrMaterial*)nativePtr);
			}
			return result;
		}

		public unsafe float GetDisplacementScale()
		{
			BaseMaterial* nativePtr = this.m_native;
			float result = 0f;
			if (nativePtr != null)
			{
				result = NativeMethods.GetDisplacementScale((PbrMaterial*)nativePtr);
			}
			return result;
		}

		public unsafe float GetDisplacementBias()
		{
			BaseMaterial* nativePtr = this.m_native;
			float result = 0f;
			if (nativePtr != null)
			{
				result = NativeMethods.GetDisplacementBias((PbrMaterial*)nativePtr);
			}
			return result;
		}

		public unsafe float GetOpacity()
		{
			BaseMaterial* nativePtr = this.m_native;
			float result = 0f;
			if (nativePtr != null)
			{
				result = NativeMethods.GetOpacity((PbrMaterial*)nativePtr);
			}
			return result;
		}

		/// <summary>
		/// Builds a new wrapper on every call, so wrappers from two calls are never the same object
		/// even for one texture; MapPtr compares the native pointers instead. Returns null when
		/// unbound.
		/// </summary>
		public unsafe STexture GetDiffuseMap()
		{
			STexture result = null;
			BaseMaterial* nativePtr = this.m_native;
			if (nativePtr != null)
			{
				result = new STexture(NativeMethods.GetDiffuseMap((PbrMaterial*)nativePtr));
			}
			return result;
		}

		public unsafe STexture GetNormalMap()
		{
			STexture result = null;
			BaseMaterial* nativePtr = this.m_native;
			if (nativePtr != null)
			{
				result = new STexture(NativeMethods.GetNormalMap((PbrMaterial*)nativePtr));
			}
			return result;
		}

		public unsafe STexture GetMetalnessRoughnessMap()
		{
			STexture result = null;
			BaseMaterial* nativePtr = this.m_native;
			if (nativePtr != null)
			{
				result = new STexture(NativeMethods.GetMetalnessRoughnessMap((PbrMaterial*)nativePtr));
			}
			return result;
		}

		/// <summary>
		/// False means either a native false or an unbound material; the value alone does not tell
		/// the two apart.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool GetUseClearCoat()
		{
			BaseMaterial* nativePtr = this.m_native;
			if (nativePtr != null)
			{
				return NativeMethods.GetUseClearCoat((PbrMaterial*)nativePtr);
			}
			return false;
		}

		public unsafe float GetClearCoat()
		{
			BaseMaterial* nativePtr = this.m_native;
			float result = 0f;
			if (nativePtr != null)
			{
				result = NativeMethods.GetClearCoat((PbrMaterial*)nativePtr);
			}
			return result;
		}

		public unsafe float GetClearCoatRoughness()
		{
			BaseMaterial* nativePtr = this.m_native;
			float result = 0f;
			if (nativePtr != null)
			{
				result = NativeMethods.GetClearCoatRoughness((PbrMaterial*)nativePtr);
			}
			return result;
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
		/// Reduces a wrapper to its native address, IntPtr.Zero for null, so an unbound material
		/// (null wrapper) and a bound one with an empty slot (wrapper of a null pointer) compare
		/// equal on that map.
		/// </summary>
		private static unsafe IntPtr MapPtr(STexture texture)
		{
			return texture != null ? new IntPtr((void*)texture.GetNative()) : IntPtr.Zero;
		}

		/// <summary>
		/// Needs a non-null smaterial; equal type codes are taken to mean an SPhysicsMaterial, or
		/// the cast throws InvalidCastException. Each check runs only if all earlier ones matched,
		/// and result2 carries the outcome out to result.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public override unsafe bool Compare(SMaterial smaterial)
		{
			bool result;
			if (this.GetMaterialType() != smaterial.GetMaterialType())
			{
				result = false;
			}
			else
			{
				SPhysicsMaterial spmt = (SPhysicsMaterial)smaterial;
				bool result2;
				if (!this.GetDiffuseColor().Equals(spmt.GetDiffuseColor()))
				{
					result2 = false;
				}
				else if (!this.GetEmissiveColor().Equals(spmt.GetEmissiveColor()))
				{
					result2 = false;
				}
				else
				{
					// Reads the metalness factor from both native pointers directly, with 0 for a
					// null pointer, which gives the same values as GetMetalnessFactor. Example:
					// this bound at 0.5 and spmt unbound gives 0.5 against 0, so result2 becomes
					// false.
					BaseMaterial* nativePtr = this.m_native;
					float metalnessFactor = 0f;
					if (nativePtr != null)
					{
						metalnessFactor = NativeMethods.GetMetalnessFactor((PbrMaterial*)nativePtr);
					}
					BaseMaterial* nativePtr2 = spmt.m_native;
					float metalnessFactor2 = 0f;
					if (nativePtr2 != null)
					{
						metalnessFactor2 = NativeMethods.GetMetalnessFactor((PbrMaterial*)nativePtr2);
					}
					if (!metalnessFactor.Equals(metalnessFactor2))
					{
						result2 = false;
					}
					else if (!this.GetRougthnessFactor().Equals(spmt.GetRougthnessFactor()))
					{
						result2 = false;
					}
					else if (!this.GetNormalMapScale().Equals(spmt.GetNormalMapScale()))
					{
						result2 = false;
					}
					else if (!this.GetAoMapIntensity().Equals(spmt.GetAoMapIntensity()))
					{
						result2 = false;
					}
					else if (!this.GetDisplacementScale().Equals(spmt.GetDisplacementScale()))
					{
						result2 = false;
					}
					else if (!this.GetDisplacementBias().Equals(spmt.GetDisplacementBias()))
					{
						result2 = false;
					}
					else if (!this.GetOpacity().Equals(spmt.GetOpacity()))
					{
						result2 = false;
					}
					else if (MapPtr(this.GetDiffuseMap()) != MapPtr(spmt.GetDiffuseMap()))
					{
						result2 = false;
					}
					else if (MapPtr(this.GetNormalMap()) != MapPtr(spmt.GetNormalMap()))
					{
						result2 = false;
					}
					else if (MapPtr(this.GetMetalnessRoughnessMap()) != MapPtr(spmt.GetMetalnessRoughnessMap()))
					{
						result2 = false;
					}
					else if (this.GetUseClearCoat() != spmt.GetUseClearCoat())
					{
						result2 = false;
					}
					else if (!this.GetClearCoat().Equals(spmt.GetClearCoat()))
					{
						result2 = false;
					}
					else if (!this.GetClearCoatRoughness().Equals(spmt.GetClearCoatRoughness()))
					{
						result2 = false;
					}
					else if (!this.GetUvTranslate().Equals(spmt.GetUvTranslate()))
					{
						result2 = false;
					}
					else if (!this.GetUvScale().Equals(spmt.GetUvScale()))
					{
						result2 = false;
					}
					else
					{
						// UV rotation is read inline through the InnerMaterial view of each
						// pointer, 0 when null; its equality is the final answer once every
						// earlier check matched.
						BaseMaterial* nativePtr3 = this.m_native;
						float uvRotate = 0f;
						if (nativePtr3 != null)
						{
							uvRotate = NativeMethods.GetUvRotate((InnerMaterial*)nativePtr3);
						}
						BaseMaterial* nativePtr4 = spmt.m_native;
						float uvRotate2 = 0f;
						if (nativePtr4 != null)
						{
							uvRotate2 = NativeMethods.GetUvRotate((InnerMaterial*)nativePtr4);
						}
						result2 = uvRotate.Equals(uvRotate2);
					}
				}
				result = result2;
			}
			return result;
		}
	}
}
