/*
 * Drives an image model in the scene through the native image calls. Each member fetches the
 * native model and reinterprets it as an image model, so the wrapper must hold one. Without a
 * native model, setters do nothing and getters return null.
 */
using SyriNex;

namespace M3DCLI
{
    /// <summary>
    /// An image shown in the scene (a seal, a hot spot marker, the rotation centre): an image
    /// model with its picture file, position and size.
    /// </summary>
    public class SImage : SModel
    {
        public unsafe SImage(M3D.Model* nativeModel) : base(nativeModel)
        {
        }

        public unsafe void SetImagePath(string path)
        {
            // The cast trusts that the node behind this wrapper really is an image model; nothing
            // checks it.
            M3D.Model* model = this.GetModel();
            if (model != null)
            {
                NativeMethods.image_setpath((M3D.ImageModel*)model, path);
            }
        }

        /// <summary>
        /// Null when there is no native image.
        /// </summary>
        public unsafe string GetImagePath()
        {
            M3D.Model* model = this.GetModel();
            if (model != null)
            {
                return NativeMethods.image_getpath((M3D.ImageModel*)model);
            }
            return null;
        }

        /// <summary>
        /// Places the image at position with the given size.
        /// </summary>
        public unsafe void SetImageSize(Vector3 position, Vector2 size)
        {
            M3D.Model* model = this.GetModel();
            // A null position or size leaves the image unchanged rather than partly set.
            if (model != null && position != null && size != null)
            {
                // The vectors are unpacked into five floats: x, y and z of the position, then the
                // two size components.
                NativeMethods.image_setpositionsize((M3D.ImageModel*)model, position.m_x, position.m_y, position.m_z, size.m_x, size.m_y);
            }
        }

        public unsafe Vector3 GetImagePosition()
        {
            M3D.Model* model = this.GetModel();
            if (model != null)
            {
                M3D.Vector3 position = NativeMethods.image_getposition((M3D.ImageModel*)model);
                // Copied into a new managed vector on each call, so changing it does not move the
                // image.
                return new Vector3(position.m_x, position.m_y, position.m_z);
            }
            return null;
        }

        public unsafe Vector2 GetImageSize()
        {
            M3D.Model* model = this.GetModel();
            if (model != null)
            {
                M3D.Vector2 size = NativeMethods.image_getsize((M3D.ImageModel*)model);
                // As with the position, a fresh copy; SetImageSize is needed to change the size.
                return new Vector2(size.m_x, size.m_y);
            }
            return null;
        }

        public unsafe void SetAllowScall(bool allow)
        {
            M3D.Model* model = this.GetModel();
            if (model != null)
            {
                NativeMethods.image_setallowscale((M3D.ImageModel*)model, allow);
            }
        }

        public unsafe void SetAllowRotate(bool allow)
        {
            M3D.Model* model = this.GetModel();
            if (model != null)
            {
                NativeMethods.image_setallowrotate((M3D.ImageModel*)model, allow);
            }
        }

        public unsafe void SetInTopShow(bool inTop)
        {
            M3D.Model* model = this.GetModel();
            if (model != null)
            {
                NativeMethods.image_setintop((M3D.ImageModel*)model, inTop);
            }
        }
    }
}
