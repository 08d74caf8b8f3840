/*
 * Declares private delegate types that mirror OpenGL and WGL function signatures: integer vertex
 * attribute setters, vertex attribute format and pointer setup, raster window position setters in
 * core and ARB forms, and WGL calls for choosing a pixel format, creating a context and reading
 * extensions. Only signatures live here; a native function pointer can be wrapped in the matching
 * delegate type, for example with Marshal.GetDelegateForFunctionPointer, and then called like a
 * method.
 */
using System;

using M3DCLI;

namespace ElviLio.Base
{
    public partial class OpenGL
    {
        /// <summary>
        /// Delegate signatures for GL and WGL entry points that are resolved at run time; the
        /// parameter types must match the native signatures exactly.
        /// </summary>
        private delegate void glVertexAttribI3iv(uint index, int[] v);
        private delegate void glVertexAttribI3ui(uint index, uint x, uint y, uint z);
        /// <summary>
        /// Array forms pass the array as a pointer to its first element, so it must hold at least
        /// as many items as the digit in the name, here three.
        /// </summary>
        private delegate void glVertexAttribI3uiv(uint index, uint[] v);
        private delegate void glVertexAttribI4bv(uint index, sbyte[] v);
        private delegate void glVertexAttribI4i(uint index, int x, int y, int z, int w);
        private delegate void glVertexAttribI4iv(uint index, int[] v);
        private delegate void glVertexAttribI4sv(uint index, short[] v);
        private delegate void glVertexAttribI4ubv(uint index, byte[] v);
        private delegate void glVertexAttribI4ui(uint index, uint x, uint y, uint z, uint w);
        private delegate void glVertexAttribI4uiv(uint index, uint[] v);
        private delegate void glVertexAttribI4usv(uint index, ushort[] v);
        /// <summary>
        /// relativeoffset is a byte offset inside one vertex; for example, an attribute after three
        /// floats sits at 12.
        /// </summary>
        private delegate void glVertexAttribIFormat(uint attribindex, int size, uint type, uint relativeoffset);
        /// <summary>
        /// When a buffer is bound, pointer carries a byte offset into it rather than an address,
        /// such as new IntPtr(16).
        /// </summary>
        private delegate void glVertexAttribIPointer(uint index, int size, uint type, int stride, IntPtr pointer);
        private delegate void glVertexAttribLFormat(uint attribindex, int size, uint type, uint relativeoffset);
        /// <summary>
        /// With normalized true, integer data is mapped into the range 0 to 1 or -1 to 1; a stride
        /// of 0 means tightly packed.
        /// </summary>
        private delegate void glVertexAttribPointer(uint index, int size, uint type, bool normalized, int stride, IntPtr pointer);
        private delegate void glVertexAttribPointerARB(uint index, int size, uint type, bool normalized, int stride, IntPtr pointer);
        /// <summary>
        /// A divisor of 0 advances the attribute per vertex; a divisor of 1 advances it once per
        /// instance.
        /// </summary>
        private delegate void glVertexBindingDivisor(uint bindingindex, uint divisor);
        /// <summary>
        /// Sets the raster position directly in window coordinates, skipping the modelview and
        /// projection transforms.
        /// </summary>
        private delegate void glWindowPos2d(double x, double y);
        /// <summary>
        /// Each ARB variant has the same signature as its core twin, so either exported name fits
        /// one call pattern.
        /// </summary>
        private delegate void glWindowPos2dARB(double x, double y);
        private delegate void glWindowPos2dv(double[] v);
        private delegate void glWindowPos2dvARB(double[] v);
        private delegate void glWindowPos2f(float x, float y);
        private delegate void glWindowPos2fARB(float x, float y);
        private delegate void glWindowPos2fv(float[] v);
        private delegate void glWindowPos2fvARB(float[] v);
        private delegate void glWindowPos2i(int x, int y);
        private delegate void glWindowPos2iARB(int x, int y);
        private delegate void glWindowPos2iv(int[] v);
        private delegate void glWindowPos2ivARB(int[] v);
        private delegate void glWindowPos2s(short x, short y);
        private delegate void glWindowPos2sARB(short x, short y);
        private delegate void glWindowPos2sv(short[] v);
        private delegate void glWindowPos2svARB(short[] v);
        private delegate void glWindowPos3d(double x, double y, double z);
        private delegate void glWindowPos3dARB(double x, double y, double z);
        private delegate void glWindowPos3dv(double[] v);
        private delegate void glWindowPos3dvARB(double[] v);
        private delegate void glWindowPos3f(float x, float y, float z);
        private delegate void glWindowPos3fARB(float x, float y, float z);
        private delegate void glWindowPos3fv(float[] v);
        private delegate void glWindowPos3fvARB(float[] v);
        private delegate void glWindowPos3i(int x, int y, int z);
        private delegate void glWindowPos3iARB(int x, int y, int z);
        private delegate void glWindowPos3iv(int[] v);
        private delegate void glWindowPos3ivARB(int[] v);
        private delegate void glWindowPos3s(short x, short y, short z);
        private delegate void glWindowPos3sARB(short x, short y, short z);
        private delegate void glWindowPos3sv(short[] v);
        private delegate void glWindowPos3svARB(short[] v);
        /// <summary>
        /// piFormats is passed by ref as one int, so at most one format index can be returned here;
        /// nMaxFormats should be 1.
        /// </summary>
        private delegate int wglChoosePixelFormatARB(IntPtr hdc, int[] piAttribIList, float[] pfAttribFList, int nMaxFormats, ref int piFormats, ref uint nNumFormats);
        /// <summary>
        /// attribList holds name and value pairs ended by a zero; hShareContext can be IntPtr.Zero
        /// to share nothing, and a zero return means no context was made.
        /// </summary>
        private delegate IntPtr wglCreateContextAttribsARB(IntPtr hDC, IntPtr hShareContext, int[] attribList);
        /// <summary>
        /// The native call returns a char pointer that the driver owns, so it is taken as a pointer
        /// (read with Marshal.PtrToStringAnsi) and never freed here.
        /// </summary>
        private delegate IntPtr wglGetExtensionsStringARB(IntPtr hdc);
    }
}
