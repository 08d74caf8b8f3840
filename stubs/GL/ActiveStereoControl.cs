// Stand-in for the GL layer under SViewControl (a SharpGL-like OpenGL wrapper): the WinForms control
// that hosts an active (quad-buffered) stereo context. It is a plain WinForms control; the stand-in has
// no stereo display, so its context reports failure (GLContextStat 1) and SViewControl takes the FBO
// path.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ElviLio.Base
{
    public class ActiveStereoControl : UserControl, ISupportInitialize
    {
        public OpenGL OpenGL { get; } = new OpenGL();

        /// <summary>
        /// 0 when the stereo context was created; anything else when it was not.
        /// </summary>
        public int GLContextStat { get; private set; } = 1;

        /// <summary>
        /// Raised on every DoRender to draw the frame.
        /// </summary>
        public event OpenGLEventHandler M3dDrawEvent;

        public void BeginInit() { }

        public void EndInit()
        {
            GLContextStat = OpenGL.Create(OpenGLVersion.OpenGL2_1, RenderContextType.DIBSection, Width, Height, 32, null, OpenGL.StereoTypeEM.ST_ACTIVE) ? 0 : 1;
        }

        public void DoRender()
        {
            OpenGL.MakeCurrent();
            M3dDrawEvent?.Invoke(this, new OpenGLEventArgs(OpenGL));
            OpenGL.Blit(IntPtr.Zero);
        }
    }
}
