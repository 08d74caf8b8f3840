/*
 * Hotspot action that opens a view. The view ID is parsed to int by SHotSpotReader, and the id and
 * type go into inherited fields.
 */
using ElviLio.Frame.HotSpot;

namespace ElviLio.Frame.HotSpot
{
    /// <summary>
    /// 打开视图动作
    /// </summary>
    public class SHotSpotOpenViewAction : SHotSpotAction
    {
        //视图ID
        private int viewID;

        public SHotSpotOpenViewAction(int id, string type, int viewID)
        {
            //保存参数
            this.id = id;
            this.type = type;
            this.viewID = viewID;
        }

        //获取视图ID
        public int getViewID()
        {
            return viewID;
        }
    }
}
