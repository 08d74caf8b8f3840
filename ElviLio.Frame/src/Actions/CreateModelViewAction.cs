/*
 * Collects view descriptions through AddModelView and, when executed, registers one model view per
 * description with the view control's ModelViewManager. CreateModelView walks the list in the
 * order entries were added. Each entry's Status picks one of three factory calls, and every
 * created view is passed to Add.
 */
using System;
using System.Collections;
using System.Linq;
using ElviLio.Base.Native;
using SyriNex;
using M3DCLI;

namespace ElviLio.Frame.Actions
{
    class CreateModelViewAction : ActionsJson
    {
        public bool Undo { set; get; }
        /// <summary>
        /// Entries stay here after execution because this class never clears the list, so running
        /// the action a second time creates the same views again.
        /// </summary>
        public ArrayList jsonActionModelViewList = null;

        public CreateModelViewAction(SViewFrame sviewFrame)
            : base(sviewFrame)
        {
            jsonActionModelViewList = new ArrayList();
        }

        public void AddModelView(ActionModelView jsonActionModelView)
        {
            jsonActionModelViewList.Add(jsonActionModelView);
        }


        public override bool ExecuteAction()
        {
            if (sviewFrame == null)
                return false;
            return CreateModelView();
        }

        /// <summary>
        ///  创建视图
        /// </summary>
        private bool CreateModelView()
        {
            // An empty list or a missing view control fails before any view is created.
            if (sviewFrame.viewControl == null || jsonActionModelViewList.Count <= 0)
                return false;
            bool result = true;

            //创建视图
            foreach (ActionModelView jsonActionModelView in jsonActionModelViewList)
            {
                // A null entry stops the loop and returns false, but views created for earlier
                // entries stay added; with entries [A, null, B], only A's view exists afterwards.
                if (jsonActionModelView == null)
                    return false;

                // An entry whose Status matches none of CURRENT, USER or MODES is skipped, and the
                // result stays true.
                if (jsonActionModelView.Status == (int)ModelState.CURRENT)
                {
                    SModelView curCameraView = sviewFrame.viewControl.ModelViewManager.CreateCameraView(SModelViewType.MODEL_VIEW, jsonActionModelView.Name);
                    sviewFrame.viewControl.ModelViewManager.Add(curCameraView);
                }
                else if (jsonActionModelView.Status == (int)ModelState.USER)
                {
                    SModelView curUserView = sviewFrame.viewControl.ModelViewManager.Create(SModelViewType.MODEL_VIEW, jsonActionModelView.Name);
                    sviewFrame.viewControl.ModelViewManager.Add(curUserView);
                }
                else if (jsonActionModelView.Status == (int)ModelState.MODES)
                {
                    SModelView curModelView = sviewFrame.viewControl.ModelViewManager.CreateModeState(SModelViewType.MODEL_VIEW, jsonActionModelView.Name);
                    sviewFrame.viewControl.ModelViewManager.Add(curModelView);
                }  
            }
            return result;
        }
    }
}
