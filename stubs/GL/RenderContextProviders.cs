// Stand-in for the GL layer under SViewControl (a SharpGL-like OpenGL wrapper): the render context
// providers and the DIB section a frame is read back into. A frame buffer is not rendered: the DIB
// section keeps a blank (zeroed) pixel buffer of the context's size and bit depth at a fixed address,
// and a handle that BitmapConversion turns back into the section.
using System;
using System.Runtime.InteropServices;

namespace ElviLio.Base.RenderContextProviders
{
    /// <summary>
    /// A device-independent bitmap: Width x Height pixels of BitCount bits, at Bits.
    /// </summary>
    public class DIBSection
    {
        private GCHandle pixels;
        private GCHandle self;

        public int Width { get; private set; }
        public int Height { get; private set; }
        public int BitCount { get; private set; }
        public IntPtr Bits => pixels.IsAllocated ? pixels.AddrOfPinnedObject() : IntPtr.Zero;

        /// <summary>
        /// Zero while the section holds no pixels, as for a failed CreateDIBSection.
        /// </summary>
        public IntPtr HBitmap => self.IsAllocated ? GCHandle.ToIntPtr(self) : IntPtr.Zero;

        public void Create(int width, int height, int bitCount)
        {
            Destroy();
            Width = width;
            Height = height;
            BitCount = bitCount;
            if (width > 0 && height > 0)
            {
                pixels = GCHandle.Alloc(new byte[width * height * (bitCount >> 3)], GCHandleType.Pinned);
                self = GCHandle.Alloc(this);
            }
        }

        public void Destroy()
        {
            if (pixels.IsAllocated)
                pixels.Free();
            if (self.IsAllocated)
                self.Free();
        }

        internal static DIBSection FromHBitmap(IntPtr hBitmap)
        {
            return (DIBSection)GCHandle.FromIntPtr(hBitmap).Target;
        }
    }

    /// <summary>
    /// A render context drawing into a DIB section.
    /// </summary>
    public class RenderContextProvider : IDisposable
    {
        public int Width { get; private set; }
        public int Height { get; private set; }
        public int BitDepth { get; private set; }
        public DIBSection InternalDIBSection { get; } = new DIBSection();

        public void Create(int width, int height, int bitDepth)
        {
            BitDepth = bitDepth;
            SetDimensions(width, height);
        }

        public void SetDimensions(int width, int height)
        {
            Width = width;
            Height = height;
            InternalDIBSection.Create(width, height, BitDepth);
        }

        public void Dispose()
        {
            InternalDIBSection.Destroy();
        }
    }

    /// <summary>
    /// A render context drawing into a frame buffer object whose frames are read back into the
    /// DIB section at ImageDataPtr.
    /// </summary>
    public class FBORenderContextProvider : RenderContextProvider
    {
        public IntPtr ImageDataPtr => InternalDIBSection.Bits;

        // Nothing is drawn, so binding and framing leave the read-back buffer as it is.
        public void BindFrameBuffer() { }
        public void BeginFrame() { }
        public void EndFrame() { }
        public void UnBindFrameBuffer() { }
    }
}
