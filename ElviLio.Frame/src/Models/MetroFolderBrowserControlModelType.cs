/*
 * Kinds of folder-browser entries, where Directory, as value 0, is the default.
 */
using System.IO;

namespace ElviLio.Frame.Models
{
    internal enum MetroFolderBrowserControlModelType
    {
        Directory,
        Desktop,
        Computer,
        Disk,
    }
}
