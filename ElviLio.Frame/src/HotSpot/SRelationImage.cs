/*
 * Image linked to a fault: a display name and a file path, both from attributes of a RelationImage
 * element.
 */
namespace ElviLio.Frame.HotSpot
{
    /// <summary>
    /// 关联图片
    /// </summary>
    public class SRelationImage
    {
        //文件路径
        private string imagePath;
        //名字
        private string name;

        public string GetImagePath()
        {
            return imagePath;
        }

        public string GetName()
        {
            return name;
        }

        /// <summary>
        /// The name comes first in the arguments, then the path.
        /// </summary>
        public SRelationImage(string name, string imagePath)
        {
            //传递参数
            this.imagePath = imagePath;
            this.name = name;

        }
    }
}
