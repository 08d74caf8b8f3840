/*
 * Wraps a native light model held by the SModel base and exposes its intensity, color, shadow
 * flag, on/off state, light ID and sign-display flags by forwarding each call to NativeMethods.
 * Every accessor first fetches the Model pointer from the base. When that pointer is null, setters
 * do nothing and getters return 0, false or 0uL, so native code is not reached. Light operations
 * reinterpret the pointer as BaseLight and sign operations as SignModel, with no type check.
 * Integer codes for light kinds are assigned once in the static constructor.
 */
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using M3D;

namespace M3DCLI
{
	public class SLight : SModel
	{
		/// <summary>
		/// The pointer goes straight to SModel, which hands it back through GetModel; this class
		/// keeps no copy of its own.
		/// </summary>
		public unsafe SLight(Model* nativeModel) : base(nativeModel)
		{
		}

		public unsafe void SetIntensity(float value)
		{
			Model* modelPtr = base.GetModel();
			if (modelPtr != null)
			{
				NativeMethods.SetIntensity((BaseLight*)modelPtr, value);
			}
		}

		public unsafe float GetIntensity()
		{
			Model* modelPtr = base.GetModel();
			if (modelPtr != null)
			{
				return NativeMethods.GetIntensity((BaseLight*)modelPtr);
			}
			return 0f;
		}

		public unsafe void SetLightColor(SyriNex.Color color)
		{
			Model* modelPtr = base.GetModel();
			if (modelPtr != null)
			{
				// The color is handed to native code by its address rather than by value.
				M3D.Color* color2 = color.Address();
				NativeMethods.SetLightColor((BaseLight*)modelPtr, color2);
			}
		}

		public unsafe void SetCastShadow([MarshalAs(UnmanagedType.U1)] bool castShadow)
		{
			Model* modelPtr = base.GetModel();
			if (modelPtr != null)
			{
				NativeMethods.SetCastShadow((BaseLight*)modelPtr, castShadow);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool CastShadow()
		{
			Model* modelPtr = base.GetModel();
			if (modelPtr != null)
			{
				return NativeMethods.GetCastShadow((BaseLight*)modelPtr);
			}
			return false;
		}

		/// <summary>
		/// Reads the pointer as a SignModel, the same reinterpretation GetShowAllSign and
		/// SetShowAllSign use; false is both a native false and the result for a missing model.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool GetShowSimpleSign()
		{
			Model* model;
			bool flag = false;
			model = base.GetModel();
			if (model != null)
			{
				SignModel* signModel = (SignModel*)model;
				flag = NativeMethods.GetShowSimpleSign(signModel);
			}
			return flag;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool GetShowAllSign()
		{
			Model* model;
			bool flag = false;
			model = base.GetModel();
			if (model != null)
			{
				SignModel* signModel = (SignModel*)model;
				flag = NativeMethods.GetShowAllSign(signModel);
			}
			return flag;
		}

		public unsafe void SetShowAllSign([MarshalAs(UnmanagedType.U1)] bool val)
		{
			Model* modelPtr = base.GetModel();
			if (modelPtr != null)
			{
				SignModel* signModel = (SignModel*)modelPtr;
				NativeMethods.SetShowAllSign(signModel, val);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsTurnOn()
		{
			Model* modelPtr = base.GetModel();
			if (modelPtr != null)
			{
				return NativeMethods.IsTurnOn((BaseLight*)modelPtr);
			}
			return false;
		}

		/// <summary>
		/// This overload writes rather than reads: the bool argument is passed to SetTurnOn.
		/// </summary>
		public unsafe void IsTurnOn([MarshalAs(UnmanagedType.U1)] bool val)
		{
			Model* modelPtr = base.GetModel();
			if (modelPtr != null)
			{
				NativeMethods.SetTurnOn((BaseLight*)modelPtr, val);
			}
		}

		public unsafe void SetLightID(ulong lightID)
		{
			Model* modelPtr = base.GetModel();
			if (modelPtr != null)
			{
				NativeMethods.SetLightID((BaseLight*)modelPtr, lightID);
			}
		}

		public unsafe ulong GetLightID()
		{
			Model* modelPtr = base.GetModel();
			if (modelPtr != null)
			{
				return NativeMethods.GetLightID((BaseLight*)modelPtr);
			}
			return 0uL;
		}

		private void ReleaseManagedResources()
		{
		}

		/// <summary>
		/// When disposing, the base release sits in a finally block, so it still runs if
		/// ReleaseManagedResources throws; on the non-disposing path only base.Dispose(false) runs.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					this.ReleaseManagedResources();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}

		/// <summary>
		/// Light kind codes run from 0 for the base kind to 5; the fields are public and not
		/// readonly, so any caller can overwrite them after this runs.
		/// </summary>
		static SLight()
		{
			SLight.HEISPHERE_LIGHT = 5;
			SLight.SPOT_LIGHT = 4;
			SLight.POINT_LIGHT = 3;
			SLight.DIRECTION_LIGHT = 2;
			SLight.AMBIENT_LIGHT = 1;
			SLight.BASE_LIGHT = 0;
		}

		public static int BASE_LIGHT;

		public static int AMBIENT_LIGHT;

		public static int DIRECTION_LIGHT;

		public static int POINT_LIGHT;

		public static int SPOT_LIGHT;

		public static int HEISPHERE_LIGHT;
	}
}
