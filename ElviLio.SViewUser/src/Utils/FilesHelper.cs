using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ElviLio.SViewUser
{
    /// <summary>
    /// 文件帮助类.
    /// </summary>
    public class FilesHelper
    {
        /// <summary>
        /// The file's MD5 in lower-case hex, as the upload reference check compares it.
        /// </summary>
        public static string GetFileMD5(string filePath)
        {
            using (FileStream file = File.OpenRead(filePath))
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(file);
                StringBuilder sb = new StringBuilder();
                foreach (byte b in hash)
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }
    }
}
