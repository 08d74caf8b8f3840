/*
 * A contract for types that supply a map from UrlEnum keys to URL strings.
 */
using System.Collections.Generic;
using System.Windows;

namespace ElviLio.SViewUser.Utils
{
    /// <summary>
    /// URL库类（存储相关URL网址）
    /// </summary>
    public interface UrlBase
    {
        Dictionary<UrlEnum, string> GetURLDictionary();
    }
}
