/*
 * Changes the visibility and focus of models in a frame's view control, and refreshes the frame's
 * assembly tree view. The manager keeps the frame and the view control read from it at
 * construction, and its methods work through those two references, calling SetVisible on each
 * SModel directly.
 */
using ElviLio.Base;
using M3DCLI;
using System.Collections;
using System.Collections.Generic;

namespace ElviLio.Frame.Manager
{
    /// <summary>
    /// 模组管理类
    /// </summary>
    public class FModelManager
    {
        private SViewFrame frame;
        private SViewControl sviewControl = null;

        public FModelManager(SViewFrame frame)
        {
            this.frame = frame;
            // The view control is read once here, so the methods keep using the control the frame
            // had when the manager was built.
            this.sviewControl = frame.viewControl;
        }

        /// <summary>
        /// 递归设置模组可见性
        /// </summary>
        /// <param name="model"></param>
        /// <param name="visible"></param>
        public void SetAllModelsVisible(SModel model, bool visible)
        {
            if (model == null)
                return;
            // The parent is set before its children, depth first; a null child list ends the walk,
            // and null entries in it are skipped.
            model.SetVisible(visible);
            ArrayList alist = model.GetChildren();
            if (alist == null)
                return;
            for (int i = 0; i < alist.Count; i++)
            {
                // Children come back as an untyped ArrayList, so each entry is cast to SModel.
                SModel m = (SModel)alist[i];
                if (m == null)
                    continue;
                SetAllModelsVisible(m, visible);
            }
        }
        /// <summary>
        /// 递归设置模组可见性
        /// </summary>
        /// <param name="modelList"></param>
        /// <param name="visible"></param>
        public void SetAllModelsVisible(List<SModel> modelList, bool visible)
        {
            foreach (SModel m in modelList)
            {
                if (m != null)
                {
                    SetAllModelsVisible(m, visible);
                }
            }
        }


        public void RefreshAssemblytree()
        {
            // Each link of the chain from the frame to the tree is checked, so the call does
            // nothing until the assembly tree exists.
            if (this.frame == null || this.frame.treeViewAssemblytree == null || this.frame.treeViewAssemblytree.treeViewAssemblytree == null)
                return;
            this.frame.treeViewAssemblytree.treeViewAssemblytree.Items.Refresh();
        }

        /// <summary>
        /// 隐藏所有模组
        /// </summary>
        public void HideAllModels()
        {
            SModel sm = sviewControl.GetTopModel();
            // Nothing is hidden unless a top model exists; when one does, each model in the model
            // manager's list is hidden on its own, without recursing through children.
            if (sm != null)
            {
                List<SModel> modelList = sviewControl.ModelManager.GetAllModels();
                foreach (SModel m in modelList)
                {
                    if (m != null)
                    {
                        m.SetVisible(false);
                    }
                }
            }
        }

        /// <summary>
        /// 聚焦模组
        /// </summary>
        /// <param name="shapeList"></param>
        public void FocusModels(List<SShape> shapeList)
        {
            // An empty list falls back to focusing the top model, or does nothing when there is no
            // top model.
            if (shapeList.Count == 0)
            {
                SModel sm = sviewControl.GetTopModel();
                if (sm != null)
                {
                    sviewControl.FocusModel(sm);
                }
            }
            else
            {
                sviewControl.FocusModels(shapeList);
            }
        }

        /// <summary>
        /// 切换模型显隐
        /// </summary>
        /// <param name="modelList"></param>
        public void HideOrShowExchange(List<SModel> modelList)
        {
            foreach (SModel m in modelList)
            {
                if (m != null)
                {
                    // Each model is flipped on its own, so a mixed list stays mixed: a visible A
                    // and a hidden B end as a hidden A and a visible B.
                    if (m.Visible())
                    {
                        m.SetVisible(false);
                    }
                    else
                    {
                        m.SetVisible(true);
                    }
                }
            }
        }
    }
}
