/*
 * Wraps a native Texture pointer along with an optional CLIResourceManager reference and exposes
 * image refresh and native equality on it. The pointer is set once in the constructor and read
 * through GetNative. Static integer codes name texture kinds.
 */
using System.Runtime.InteropServices;
using M3D;

namespace M3DCLI
{
	public class STexture
	{
		static STexture()
		{
			STexture.TEXTURE_GEO = 4;
			STexture.TEXTURE_CUBE = 3;
			STexture.TEXTURE_3D = 2;
			STexture.TEXTURE_2D = 1;
			STexture.TEXTURE_BASE = 0;
		}

		public unsafe STexture(Texture* native)
		{
			this.m_native = native;
			this.m_cliResourceManager = null;
		}

		public unsafe Texture* GetNative()
		{
			return this.m_native;
		}

		public void SetCLIResourceManager(CLIResourceManager cliResourceManager)
		{
			this.m_cliResourceManager = cliResourceManager;
		}

		public CLIResourceManager GetCLIResourceManager()
		{
			return this.m_cliResourceManager;
		}

		/// <summary>
		/// Returns true only when both the texture pointer and its image are non-null and
		/// UpdateImageData was called; false means nothing was updated.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool UpdateImageData()
		{
			Texture* native;
			Image* image;
			bool flag = false;
			native = this.m_native;
			if (native != null)
			{
				image = NativeMethods.GetImage(native);
				if (image != null)
				{
					NativeMethods.UpdateImageData(image);
					flag = true;
				}
			}
			return flag;
		}

		/// <summary>
		/// With a null own pointer this returns true whatever is passed in; otherwise the native
		/// TextureEquals decides.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool Equals(Texture* native)
		{
			Texture* ptr;
			bool result = true;
			ptr = this.m_native;
			if (ptr != null)
			{
				result = NativeMethods.TextureEquals(ptr, native);
			}
			return result;
		}

		public static int TEXTURE_BASE;

		public static int TEXTURE_2D;

		public static int TEXTURE_3D;

		public static int TEXTURE_CUBE;

		public static int TEXTURE_GEO;

		protected unsafe Texture* m_native;

		protected CLIResourceManager m_cliResourceManager;
	}
}
