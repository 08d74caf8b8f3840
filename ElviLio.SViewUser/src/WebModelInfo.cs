/*
 * Holds one cloud model entry as parsed from the models service reply and bound in the cloud model
 * list.
 */
namespace ElviLio.SViewUser
{
    public class WebModelInfo
    {
        public string id;
        public string name;
        public string createtime;
        public string imagefilepathX;
        public string svlSize;
        public string svlfilepathX;
        public string webUrl;
        public string author;
        /// <summary>
        /// Five of the eight fields get property wrappers, since WPF binding reads properties, not
        /// fields.
        /// </summary>
        public string Name { get => name; set => name = value; }
        public string Createtime { get => createtime; set => createtime = value; }
        public string SvlSize { get => svlSize; set => svlSize = value; }
        public string Author { get => author; set => author = value; }
        public string ImagefilepathX { get => imagefilepathX; set => imagefilepathX = value; }
    }
}
