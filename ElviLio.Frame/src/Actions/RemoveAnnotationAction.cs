/*
 * Deletes one annotation by its numeric ID through the view control's annotation manager, after
 * the shared base check passes.
 */
using ElviLio.Base;
using M3DCLI;

namespace ElviLio.Frame.Actions
{
    internal class RemoveAnnotationAction : ActionsJson
    {
        /// <summary>
        /// 批注ID
        /// </summary>
        public int ID { set; get; }

        /// <summary>
        /// 添加或者撤销
        /// Undo=false：撤销
        /// Undo=true：添加
        /// </summary>
        public bool Undo { set; get; }

        public RemoveAnnotationAction (SViewFrame sviewFrame)
            : base (sviewFrame) { }

        #region ExecuteAction

        /// <summary>
        /// 执行动作
        /// </summary>
        public override bool ExecuteAction ()
        {
            bool isSuccess = base.ExecuteAction ();
            if (!isSuccess)
                return false;

            return RemoveAnnotation ();
        }
        private bool RemoveAnnotation ()
        {
            // The int ID goes through its string form into ulong.Parse. A negative ID such as -3
            // prints as "-3" and makes the parse throw OverflowException.
            string annoId = ID.ToString ();
            if (annoId != null)
            {
                sviewFrame.viewControl.AnnotationManager.DeleteAnnotation (ulong.Parse (annoId));
                return true;
            }
            else
                return false;
        }
        #endregion
    }
}
