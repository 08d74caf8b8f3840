/*
 * Holds the image and the native image model of a rotation center. Destroy clears the image when
 * there is one and drops the model pointer without freeing it.
 */
using SyriNex;
using System;

namespace M3DCLI
{
    public partial class SRotationCenter: IDisposable
    {
        unsafe private M3D.ImageModel *m_imageModel;
        private SImage m_image = null;

        public SRotationCenter()
        {
            
        }

        unsafe public void Destroy()
        {
            if (m_image != null)
            {
                m_image.Clear();
            }
            m_imageModel = null;
        }

        public SImage GetImage()
        {
            return m_image;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
