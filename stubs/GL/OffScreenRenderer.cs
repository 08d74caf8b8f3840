// Stand-in for the GL layer under SViewControl (a SharpGL-like OpenGL wrapper): the offscreen
// (multisampled FBO) target that snapshots render into. Nothing is rendered: the target is a blank
// buffer of the asked size, and a capture returns it as a bitmap of that size.
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

using ElviLio.Base.RenderContextProviders;

namespace ElviLio.Base
{
    public class OffScreenRenderer
    {
        private readonly DIBSection target = new DIBSection();

        public OffScreenRenderer(OpenGL gl, int width, int height, int samples)
        {
            target.Create(width, height, 32);
        }

        // The stand-in's context draws nothing, so binding the target changes no frame.
        public void Bind() { }
        public void UnBind() { }

        public Bitmap Capture()
        {
            Bitmap bitmap = new Bitmap(target.Width, target.Height, PixelFormat.Format32bppArgb);
            if (target.Bits != System.IntPtr.Zero)
            {
                BitmapData data = bitmap.LockBits(new Rectangle(0, 0, target.Width, target.Height), ImageLockMode.WriteOnly, bitmap.PixelFormat);
                byte[] row = new byte[target.Width * 4];
                for (int y = 0; y < target.Height; y++)
                {
                    Marshal.Copy(target.Bits + y * row.Length, row, 0, row.Length);
                    Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, row.Length);
                }
                bitmap.UnlockBits(data);
            }
            return bitmap;
        }

        public Bitmap Capture(float dpiX, float dpiY)
        {
            Bitmap bitmap = Capture();
            bitmap.SetResolution(dpiX, dpiY);
            return bitmap;
        }

        public void Destroy()
        {
            target.Destroy();
        }
    }
}
