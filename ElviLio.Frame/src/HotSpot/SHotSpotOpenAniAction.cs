/*
 * Hotspot action that plays an animation. The play mode, process ID and step ID are all kept as
 * strings. SHotSpotReader fills the process and step IDs with "0" when their attributes are
 * absent, so neither is null when built that way.
 */
using ElviLio.Frame.HotSpot;

namespace ElviLio.Frame.HotSpot
{
    /// <summary>
    /// 打开动画动作
    /// </summary>
    public class SHotSpotOpenAniAction : SHotSpotAction
    {
        //播放模式
        private string playMode;
        //流程ID
        private string processID;
        //步骤ID
        private string stepID;

        public string GetStepID()
        {
            return stepID;
        }

        public string GetPlayMode()
        {
            return playMode;
        }

        public string GetProcessID()
        {
            return processID;
        }

        /// <summary>
        /// The id and type go into fields inherited from SHotSpotAction.
        /// </summary>
        public SHotSpotOpenAniAction(int id, string type, string playMode, string processID, string stepID)
        {
            //传参
            this.id = id;
            this.type = type;
            this.playMode = playMode;
            this.processID = processID;
            this.stepID = stepID;
        }
    }
}
