/*
 * Deletes the model view whose ID is set on the action. The ID is turned into a string and parsed
 * back to an int, the view is fetched with ModelViewManager.GetView, and Delete's result becomes
 * the action's result.
 */
using M3DCLI;
using ElviLio.Base.Native;
using SyriNex;

namespace ElviLio.Frame.Actions
{
    class RemoveModelViewAction : ActionsJson
    {
        public int ID { set; get; }
        public bool Undo { set; get; }
        public RemoveModelViewAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {
            
        }

        public override bool ExecuteAction()
        {
            if (sviewFrame == null)
                return false;
            return RemoveModelView();
        }

        /// <summary>
        ///  删除视图
        /// </summary>
        private bool RemoveModelView()
        {
            string dataTemp = ID.ToString();
            if(dataTemp!=null)
            {
                SModelView curModelView = sviewFrame.viewControl.ModelViewManager.GetView(int.Parse(dataTemp));
                // Whatever GetView returns, including for an ID with no view, goes straight to
                // Delete, which decides the outcome.
                return sviewFrame.viewControl.ModelViewManager.Delete(curModelView);
            }
            
            return false;
        }
    }
}
