// Stand-in for the GL layer under SViewControl (a SharpGL-like OpenGL wrapper): the event arguments and
// handler of the GL draw/initialise/resize events, and the context type and version enums.
using System;

namespace ElviLio.Base
{
    public class OpenGLEventArgs : EventArgs
    {
        public OpenGLEventArgs(OpenGL openGL)
        {
            OpenGL = openGL;
        }

        public OpenGL OpenGL { get; private set; }
    }

    public delegate void OpenGLEventHandler(object sender, OpenGLEventArgs args);

    public enum RenderContextType
    {
        DIBSection,
        FBO
    }

    public enum OpenGLVersion
    {
        OpenGL2_1
    }
}
