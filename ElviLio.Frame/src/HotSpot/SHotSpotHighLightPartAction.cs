/*
 * Hotspot action that lists the parts to highlight. SHotSpotReader fills the list from the
 * InnerText of each Part child element, in document order. The id and type go into fields
 * inherited from SHotSpotAction.
 */
using System;
using System.Collections.Generic;
using ElviLio.Frame.HotSpot;

namespace ElviLio.Frame.HotSpot
{
    /// <summary>
    /// 高亮零件动作
    /// </summary>
    public class SHotSpotHighLightPartAction : SHotSpotAction
    {
        //零件列表
        private List<String> parts = new List<String>();

        public SHotSpotHighLightPartAction(int id, string type, List<String> parts)
        {
            //保存参数
            this.id = id;
            this.type = type;
            // The caller's list replaces the initial empty list by reference, so later changes to
            // it show through getParts.
            this.parts = parts;
        }
        //获取高亮零件列表
        public List<String> getParts()
        {
            return parts;
        }        
    }
}
