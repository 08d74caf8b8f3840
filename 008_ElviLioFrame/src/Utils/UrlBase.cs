using System.Collections.Generic;

namespace ElviLio.Frame.Utils
{
    public interface UrlBase
    {
        /// <summary>
        /// Returns the address string kept for each UrlEnum service key.
        /// </summary>
        Dictionary<UrlEnum, string> GetURLDictionary();
    }

    public enum UrlEnum
    { 
        URL_Conference
    }
}
