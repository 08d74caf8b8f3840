/*
 * Hotspot action that shows a note. It keeps the note ID, parsed as int, and a part string, both
 * taken from the Action element's attributes. The id and type go into fields inherited from
 * SHotSpotAction.
 */
using ElviLio.Frame.HotSpot;

namespace ElviLio.Frame.HotSpot
{
    /// <summary>
    /// 展示描述动作
    /// </summary>
    public class SHotSpotShowNoteAction : SHotSpotAction
    {
        //描述ID

        private int noteID;
        //高亮零件ID
        private string part;


        public string GetPart()
        {
            return part;
        }

        public int GetNoteID()
        {
            return noteID;
        }

        /// <summary>
        /// The constructor takes part before noteID, while the fields are declared in the other
        /// order.
        /// </summary>
        public SHotSpotShowNoteAction(int id, string type, string part, int noteID)
        {
            //保存参数
            this.id = id;
            this.type = type;
            this.part = part;
            this.noteID = noteID;
        }

    }

}
