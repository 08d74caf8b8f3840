/*
 * Hotspot action for the open-file, open-FTP and open-web types. bytes is set only when the URL
 * contains "png" or "PNG" and the frame returns a matching item from the package. Otherwise it
 * stays null.
 */
using ElviLio.Frame.HotSpot;

namespace ElviLio.Frame.HotSpot
{
    /// <summary>
    /// 打开URL连接动作
    /// </summary>
    public class SHotSpotOpenUrlAction : SHotSpotAction
    {
        //URL连接
        private string url;
        private byte[] bytes = null;//用于显示连接文件的字节数组

        public SHotSpotOpenUrlAction(int id, string type, string url, byte[] bytes)
        {
            //传递参数
            this.id = id;
            this.type = type;
            this.url = url;
            this.bytes = bytes;
        }

        public string GetUrl()
        {
            return url;
        }

        /// <summary>
        /// Callers must expect null for non-image URLs or when the package item was not found.
        /// </summary>
        public byte[] GetByte()
        {
            return bytes;
        }
    }

}
