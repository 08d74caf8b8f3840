using System;
using System.Collections.Generic;

namespace M3DCLI{
    /// <summary>
    /// Model attachment properties
    /// </summary>
    public class SProperties : IDisposable
    {
        #region private member

        // one property list
        private Dictionary<string, string> mProperties;
        #endregion // private member

        /// <summary>
        /// Initializes a new instance of the <see cref="M3DCLI.SProperties"/> class.
        /// </summary>
        public SProperties()
        {
            // Each key holds one value. AddProperty overwrites an existing key, so a key never
            // appears twice.
            mProperties = new Dictionary<string, string>();
        }

        /// <summary>
        /// Adds the property.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="value">Value.</param>
        public void AddProperty(string key, string value)
        {
            // Inserts a new key or overwrites an existing one. A null key makes the Dictionary
            // throw ArgumentNullException.
            if (this.mProperties.ContainsKey(key))
            {
                this.mProperties[key] = value;
            }
            else
            {
                this.mProperties.Add(key, value);
            }
        }

        /// <summary>
        /// Edits the property.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="newvalue">Newvalue.</param>
        public void EditProperty(string key, string newvalue)
        {
            // Unlike AddProperty, a missing key stays absent and nothing is reported.
            if (mProperties.ContainsKey(key))
            {
                mProperties[key] = newvalue;
            }
        }

        /// <summary>
        /// Removes the property.
        /// </summary>
        /// <param name="key">Key.</param>
        public void removeProperty(string key)
        {
            // A missing key is a no-op. Remove reports it only through a false return, which is
            // discarded here.
            mProperties.Remove(key);
        }

        /// <summary>
        /// Clear Property list
        /// </summary>
        public void clear()
        {
            mProperties.Clear();
        }

        /// <summary>
        /// Gets the property.
        /// </summary>
        /// <returns>The property.</returns>
        /// <param name="key">Key.</param>
        public string getProperty(string key)
        {
            // Null means the key is absent or the stored value is itself null. Callers cannot tell
            // the two apart.
            if (mProperties.ContainsKey(key))
            {
                return mProperties[key];
            }
            return null;

        }

        /// <summary>
        /// Return true if empty
        /// </summary>
        /// <returns></returns>
        public bool isEmpty()
        {
            if (this.mProperties != null) return this.mProperties.Count == 0;
            return true;
        }

        /// <summary>
        ///  Return true if Property Lists are Equal
        /// </summary>
        /// <returns><c>true</c>, if equal was evaled, <c>false</c> otherwise.</returns>
        /// <param name="spp">Spp.</param>
        public bool Equals(SProperties spp)
        {
            // spp must not be null. If the counts match and every key here is found in spp with
            // the same value, both lists hold the same key set.
            Dictionary<string, string> lists1 = this.mProperties;
            Dictionary<string, string> lists2 = spp.mProperties;

            if (lists1.Count != lists2.Count)
            {
                return false;
            }

            foreach (var key in lists1.Keys)
            {
                if (lists2.ContainsKey(key))
                {
                    // String == compares ordinally, and two null values count as equal.
                    if (!(lists1[key] == lists2[key]))
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }

            }

            return true;
        }

        public Dictionary<string, string> GetAllProperties()
        {
            // Returns the live dictionary, not a copy, so changes made by the caller alter this
            // list.
            return this.mProperties;
        }

        #region new destroy
        protected virtual void Dispose(bool disposeManagedResources)
        {
            if (disposeManagedResources)
            {
                // dispose managed resources
                (mProperties as IDisposable)?.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion new destroy
    }
}
