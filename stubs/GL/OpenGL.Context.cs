// Stand-in for the GL layer under SViewControl (a SharpGL-like OpenGL wrapper): the part of the partial
// class OpenGL beside the delegate part in ElviLio.Base/src/OpenGL.cs. A renderer is not rebuilt:
// the context keeps its version, stereo type and render context provider (sizes and a blank frame
// buffer); the state calls draw nothing, as the M3D engine stand-in draws nothing.
using System;

using ElviLio.Base.RenderContextProviders;

namespace ElviLio.Base
{
    public partial class OpenGL
    {
        /// <summary>
        /// Stereo modes a context can be created with: none, or active (quad-buffered) stereo.
        /// </summary>
        public enum StereoTypeEM
        {
            ST_NONE,
            ST_ACTIVE
        }

        public const uint GL_COLOR_BUFFER_BIT = 0x00004000;
        public const uint GL_SMOOTH = 0x1D01;
        public const uint GL_DEPTH_TEST = 0x0B71;
        public const uint GL_LEQUAL = 0x0203;
        public const uint GL_PERSPECTIVE_CORRECTION_HINT = 0x0C50;
        public const uint GL_NICEST = 0x1102;

        internal OpenGLVersion Version { get; private set; }

        /// <summary>
        /// The stereo mode the context was created with; ST_NONE until a stereo context exists.
        /// </summary>
        public StereoTypeEM StereoType { get; private set; }

        public RenderContextProvider RenderContextProvider { get; private set; }

        /// <summary>
        /// Creates the render context of the given type and size. The stand-in has no
        /// quad-buffered display, so a request for active stereo makes a plain context and returns
        /// false, as a failed stereo pixel format would.
        /// </summary>
        public bool Create(OpenGLVersion openGLVersion, RenderContextType renderContextType, int width, int height, int bitDepth, object parameter, StereoTypeEM stereoType)
        {
            RenderContextProvider?.Dispose();
            Version = openGLVersion;
            StereoType = StereoTypeEM.ST_NONE;
            RenderContextProvider = renderContextType == RenderContextType.FBO ? new FBORenderContextProvider() : new RenderContextProvider();
            RenderContextProvider.Create(width, height, bitDepth);
            return stereoType == StereoTypeEM.ST_NONE;
        }

        public void SetDimensions(int width, int height)
        {
            RenderContextProvider?.SetDimensions(width, height);
        }

        // One context per instance and nothing is drawn: these calls change no frame.
        public void MakeCurrent() { }
        public void Blit(IntPtr hdc) { }
        public void Clear(uint mask) { }
        public void ShadeModel(uint mode) { }
        public void ClearColor(float red, float green, float blue, float alpha) { }
        public void ClearDepth(double depth) { }
        public void Enable(uint cap) { }
        public void DepthFunc(uint func) { }
        public void Hint(uint target, uint mode) { }
    }
}
