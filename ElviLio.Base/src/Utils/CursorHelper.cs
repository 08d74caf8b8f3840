using System.IO;
using System.Windows.Input;

namespace ElviLio.Base.Utils
{
    public static class CursorHelper
    {
        /// <summary>
        /// A cursor showing the PNG image, with its hot spot at (hotX, hotY): the image is wrapped
        /// as the one entry of a .cur file in memory.
        /// </summary>
        public static Cursor CreateCursor(string pngPath, int hotX, int hotY)
        {
            byte[] png = File.ReadAllBytes(pngPath);
            // The PNG header's IHDR chunk holds width and height, big-endian, at bytes 16 and 20.
            int width = (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19];
            int height = (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23];
            MemoryStream cur = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(cur);
            writer.Write((short)0);                       // reserved
            writer.Write((short)2);                       // type: cursor
            writer.Write((short)1);                       // one image
            writer.Write((byte)(width >= 256 ? 0 : width));
            writer.Write((byte)(height >= 256 ? 0 : height));
            writer.Write((byte)0);                        // no palette
            writer.Write((byte)0);                        // reserved
            writer.Write((short)hotX);
            writer.Write((short)hotY);
            writer.Write(png.Length);
            writer.Write(22);                             // the image follows this 22-byte header
            writer.Write(png);
            writer.Flush();
            cur.Position = 0;
            return new Cursor(cur);
        }
    }
}
