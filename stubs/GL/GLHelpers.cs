// Stand-in for the GL layer under SViewControl (a SharpGL-like OpenGL wrapper): the helper that reports
// the GL driver, and the conversion of a DIB section handle into a WPF bitmap.
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using ElviLio.Base.RenderContextProviders;

namespace ElviLio.Base
{
    public static class GLVersionHelper
    {
        /// <summary>
        /// Vendor, renderer and version of the context, one per line.
        /// </summary>
        public static string GetGLInfo(OpenGL gl)
        {
            return "GL_VENDOR: none (GL stand-in)\nGL_RENDERER: none\nGL_VERSION: " + gl.Version;
        }
    }

    public static class BitmapConversion
    {
        public static BitmapSource HBitmapToBitmapSource(IntPtr hBitmap)
        {
            DIBSection dib = DIBSection.FromHBitmap(hBitmap);
            int stride = dib.Width * (dib.BitCount >> 3);
            PixelFormat format = dib.BitCount == 32 ? PixelFormats.Bgra32 : PixelFormats.Bgr24;
            return BitmapSource.Create(dib.Width, dib.Height, 96, 96, format, null, dib.Bits, stride * dib.Height, stride);
        }
    }
}
