/*
 * Shows the model view whose ID is set on the action by calling the frame's ShowModelView with
 * true as the second argument. The ID is converted to a string and parsed back first, and the
 * action reports true once that call returns.
 */
using M3DCLI;
using ElviLio.Base.Native;
using SyriNex;

namespace ElviLio.Frame.Actions
{
    class ShowModelViewAction : ActionsJson
    {
        public int ID { set; get; }
        public bool Undo { set; get; }
        public ShowModelViewAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {
            
        }

        public override bool ExecuteAction()
        {
            if (sviewFrame == null)
                return false;
            return ShowModelView();
        }

        /// <summary>
        ///  显示视图
        /// </summary>
        private bool ShowModelView()
        {

            string dataTemp = ID.ToString();
            if (dataTemp != null)
            { 
                // The result of ShowModelView is not checked, so an ID with no matching view still
                // reports true here.
                sviewFrame.ShowModelView(int.Parse(dataTemp), true);
                return true;
            }
            return false;
        }
    }
}
