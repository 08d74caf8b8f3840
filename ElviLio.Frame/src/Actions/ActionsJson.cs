/*
 * This is the base for a parsed action, holding its name, view id, version, type and the frame it
 * runs against. It gives subclasses helpers to run a named action with JSON parameters and to find
 * a model in a tree by path. ExecuteAction and RunAction return false when no frame is set.
 */
using System;

namespace ElviLio.Frame.Actions
{
    /// <summary>
    /// 动作描述类
    /// </summary>
    public class ActionsJson
    {
        /// <summary>
        /// 动作名称
        /// </summary>
        public string ActionName
        {
            get;
            set;
        }

        /// <summary>
        /// viewid
        /// </summary>
        public int ViewID
        {
            get;
            set;
        }

        /// <summary>
        /// SView_Version
        /// </summary>
        public string Version
        {
            get;
            set;
        }

        /// <summary>
        /// 动作类型
        /// </summary>
        public JsonAction_Type JsonActionType
        {
            get;
            set;
        }
        public SViewFrame sviewFrame = null;
        public ActionsJson(SViewFrame sviewFrame)
        {
            this.sviewFrame = sviewFrame;
        }
        /// <summary>
        /// 执行动作（由子类实现）
        /// </summary>
        /// <returns></returns>
        public virtual bool ExecuteAction()
        {
            // The base only checks that a frame is set; an override can call it first to keep that
            // check.
            if (sviewFrame == null)
                return false;
            return true;
        }


        /// <summary>
        /// 通过路径获取模型
        /// </summary>
        /// <returns></returns>
        /// <summary>
        /// Runs the action of the given name (as a script names it) with these parameters.
        /// </summary>
        protected bool RunAction(string name, Newtonsoft.Json.Linq.JObject paras)
        {
            if (sviewFrame == null)
                return false;
            // Each call builds a fresh Action and calls Do directly, with no queue; true only
            // means Do returned.
            Action action = new Action(sviewFrame);
            action.SetName(name);
            action.SetParas(paras);
            action.Do();
            return true;
        }

        /// <summary>
        /// At each level all direct children are compared with strPath before any subtree is
        /// entered, so a matching child is returned before a deeper match. modelTree itself is
        /// never compared, and retModel changes only on success.
        /// </summary>
        protected bool GetModel(M3DCLI.SModel modelTree, ref string strPath, ref M3DCLI.SModel retModel)
        { 
            if(modelTree == null || strPath == null)
                return false;
            // A null child list ends the search at this node as not found.
            if (modelTree.GetChildren() == null)
                return false;
            foreach(M3DCLI.SModel item in modelTree.GetChildren())
            {
                if (strPath.Equals(item.GetPath()))
                {
                    retModel = item;
                    return true;
                }
            }
            foreach(M3DCLI.SModel item in modelTree.GetChildren())
            {
                bool bRet = GetModel(item, ref strPath, ref retModel);
                if (bRet)
                    return bRet;
            }
            return false;
        }
    }
}
