using System;
using SyriNex;
using System.Collections;

namespace M3DCLI
{
    /// <summary>
    /// S body.
    /// </summary>
    public class SBody : SShape, IDisposable
    {
        #region private data
        private unsafe M3D.Body* nativeBody;
        private ArrayList faces;
        private ArrayList edges;
        #endregion // private data

        public unsafe SBody(M3D.Body* nativeBody)
        {
            // Holds only the native body pointer. This wrapper never frees the body.
            this.nativeBody = nativeBody;
        }

        #region new destroy
        protected virtual void Dispose(bool disposeManagedResources)
        {
            // Nothing is released, and nativeBody stays set after Dispose.
            if (disposeManagedResources)
            {
                // dispose managed resources
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion new destroy

        #region SShape interface
        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <returns>The name.</returns>
        public virtual string GetName()
        {
            // As in SFace, these SShape members keep no state. Getters return null or true, and
            // setters discard their input.
            return null;
        }

        /// <summary>
        /// Sets the name.
        /// </summary>
        /// <param name="name">Name.</param>
        public virtual void SetName(string name)
        {
        }

        /// <summary>
        /// Gets the property by key.
        /// </summary>
        /// <returns>The property by key.</returns>
        /// <param name="key">Key.</param>
        public virtual string GetPropertyByKey(string key)
        {
            return null;
        }

        /// <summary>
        /// Visible this instance.
        /// </summary>
        /// <returns><c>true</c>, if ble was visibed, <c>false</c> otherwise.</returns>
        public virtual bool Visible()
        {
            // Always true, regardless of the native body.
            return true;
        }

        /// <summary>
        /// Gets the color.
        /// </summary>
        /// <returns>The color.</returns>
        public virtual SyriNex.Color GetColor()
        {
            return null;
        }

        /// <summary>
        /// Sets the color.
        /// </summary>
        /// <param name="color">Color.</param>
        public virtual void SetColor(SyriNex.Color color)
        {
        }

        /// <summary>
        /// Sets the alpha.
        /// </summary>
        /// <param name="alpha">Alpha.</param>
        public virtual void SetAlpha(float alpha)
        {
        }

        /// <summary>
        /// Resets the alpha.
        /// </summary>
        public virtual void ResetAlpha()
        {
        }

        /// <summary>
        /// Restores the color.
        /// </summary>
        public virtual void RestoreColor()
        {
        }

        /// <summary>
        /// Restores the alpha.
        /// </summary>
        public virtual void RestoreAlpha()
        {
        }

        /// <summary>
        /// Restore this instance.
        /// </summary>
        public virtual void Restore()
        {
        }

        /// <summary>
        /// Clear this instance.
        /// </summary>
        /// <returns><c>true</c>, if ble was cleared, <c>false</c> otherwise.</returns>
        public virtual bool Clear()
        {
            // Always true.
            return true;
        }

        /// <summary>
        /// Gets the children.
        /// </summary>
        /// <returns>The children.</returns>
        public virtual ArrayList GetChildren()
        {
            // Null, not an empty list, so callers must check before iterating.
            return null;
        }

        /// <summary>
        /// Gets the S VL path.
        /// </summary>
        /// <returns>The S VL path.</returns>
        public virtual string GetSVLPath()
        {
            return null;
        }
        #endregion

        /// <summary>
        /// Init the specified nativeBody.
        /// </summary>
        /// <param name="nativeBody">Native body.</param>
        private unsafe void Init(M3D.Body* nativeBody)
        {
            this.nativeBody = nativeBody;
        }
    }
}
