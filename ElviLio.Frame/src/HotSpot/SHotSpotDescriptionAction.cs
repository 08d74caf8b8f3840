/*
 * Hotspot action that carries a text to show. SHotSpotReader builds it from an Action element's
 * Text attribute. The id and type go into fields inherited from SHotSpotAction.
 */
using ElviLio.Frame.HotSpot;

namespace ElviLio.Frame.HotSpot
{
    /// <summary>
    /// 展示描述动作
    /// </summary>
    public class SHotSpotDescriptionAction : SHotSpotAction
    {
        public SHotSpotDescriptionAction(int id, string type, string descriptionStr)
        {
            //保存参数
            this.id = id;
            this.type = type;
            this.descriptionStr = descriptionStr;
        }

        //描述文本
        private string descriptionStr;
        public string getDescriptionStr()
        {
            // Returns the Text attribute as read, which may be an empty string.
            return descriptionStr;
        }

    }

}
