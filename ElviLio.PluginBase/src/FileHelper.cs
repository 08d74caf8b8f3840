/*
 * Thin wrappers over File and Directory. The two checks return false rather than throw on a bad
 * path, and CreateDir also creates missing parent folders and succeeds if the folder already
 * exists.
 */
using System.IO;

namespace ElviLio.PluginBase
{
    /// <summary>
    /// 文件操作
    /// </summary>
    public static class FileHelper
    {
        public static bool IsExistFile(string filePath)
        {
            return File.Exists(filePath);
        }

        public static bool IsExistDirectory(string directoryPath)
        {
            return Directory.Exists(directoryPath);
        }

        public static void CreateDir(string directoryPath)
        {
            Directory.CreateDirectory(directoryPath);
        }
    }
}
