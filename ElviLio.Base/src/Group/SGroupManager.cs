/*
 * Keeps the groups of the current view, keyed by group ID, and raises events when groups are
 * added, deleted or renamed. Group data can arrive from the viewer: after SetViewer and
 * AddGroupLoadedEvent, the viewer's callback passes JSON to a new SGroupReader, which fills this
 * manager, and GroupLoadedEvent is raised afterwards. Callers also add and remove groups directly
 * and route shapes into a group's shape lists. Most of the mutators catch exceptions and report
 * them as false. GetGroupManager hands out one shared instance, built without a view control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Media3D;
using M3DCLI;
using Ionic.Zip;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using System.Windows.Forms;
using log4net;
using Newtonsoft.Json;
using System.Windows;

namespace ElviLio.Base.Group
{
    public class SGroupManager
    {
        public event DeleteGroupHandler deleteGroupHandler;
        public event SetGroupNameHandler setGroupNameHandler;
        public event AddGroupHandler addGroupHandler;

        /// <summary>
        /// 单例模式
        /// </summary>

        static private SGroupManager _groupManager;

        private SGroup _curGroup = null;
        private Viewer viewer;
        public string SVersion { get; set; }
        /// <summary>
        /// This is the live dictionary; getGroupArray returns this same object, so changes made
        /// through it raise none of the events.
        /// </summary>
        public Dictionary<ulong, SGroup> GroupArray { get; set; }
        public SViewControl ViewControl
        {
            get => viewControl;
            set => viewControl = value;
        }

        public delegate void GroupLoadedHandler(string groupData,bool isLoaded);

        public event GroupLoadedHandler GroupLoadedEvent;

        private SViewControl viewControl;

        public SGroupManager()
        {
            GroupArray = new Dictionary<ulong, SGroup>();
        }
        public SGroupManager(SViewControl viewControl)
        {
            GroupArray = new Dictionary<ulong, SGroup>();
            this.viewControl = viewControl;
        }

        public void SetSViewControl(SViewControl viewControl)
        {
            this.viewControl = viewControl;
        }

        public void SetViewer(Viewer viewer)
        {
            // Only the first viewer is kept; later calls are ignored.
            if (this.viewer == null)
            {
                this.viewer = viewer;
            }
        }

        /// <summary>
        /// Needs SetViewer first; without a viewer nothing is subscribed.
        /// </summary>
        public void AddGroupLoadedEvent()
        {
            if (viewer != null)
            {
                viewer.GetCallbackManager().GroupLoadedEvent += SGroupManager_GroupLoadedEvent;
            }
        }

        private void SGroupManager_GroupLoadedEvent(CLICallbackManager callbackManager, string geometryData)
        {
            if (viewControl == null)
                return;
            // An empty file name is enough because only InitGroupByJson is used. It adds the
            // parsed groups to this manager without raising addGroupHandler.
            SGroupReader groupReader = new SGroupReader(viewControl, this, "");
            groupReader.InitGroupByJson(geometryData);

            if (viewControl == null)
                return;
            // Marks the viewer as having its group data loaded before GroupLoadedEvent listeners
            // are told.
            viewer?.SetIsGroupLoad(true);

            GroupLoadedEvent?.Invoke(geometryData, true);
        }

        public void RequestGroup(string filePath)
        {
            viewer?.RequestGroup(filePath);
        }

        /// <summary>
        /// The shared instance starts with no view control, so SetSViewControl must supply one
        /// before viewer group data is processed; until then the loaded handler returns early.
        /// </summary>
        public static SGroupManager GetGroupManager()
        {
            if (_groupManager == null)
            {
                _groupManager = new SGroupManager();
            }

            return _groupManager;
        }

        //重命名组
        public bool ReNameGroup(SGroup group)
        {
            try
            {
                // An unknown ID makes the indexer throw, which is reported as false; this method
                // raises no rename event.
                GroupArray[group.ID].Name = group.Name;
            }
            catch (Exception ex)
            {
                return false;
            }
            return true;
        }

        //添加组
        public bool AddGroup(SGroup group,bool bEvent)
        {
            try
            {
                // A duplicate ID makes Dictionary.Add throw, so the method returns false and no
                // event fires. The reader passes false for bEvent; undo passes true.
                ulong nID = group.ID;
                GroupArray.Add(nID, group);
                if (bEvent)
                {
                    addGroupHandler?.Invoke(nID);
                }
            }
            catch (Exception ex)
            {
                return false;
            }
            return true;
        }

        //删除组
        public bool EraseGroup(ulong groupID)
        {
            try
            {
                // The handler runs while the group is still in GroupArray, so listeners can still
                // look it up. An unknown ID raises nothing and still returns true.
                if (GroupArray.ContainsKey(groupID))
                {
                    deleteGroupHandler?.Invoke(groupID);
                }
                SGroup tempGroup = null;
                GroupArray.TryGetValue(groupID, out tempGroup);
                GroupArray.Remove(groupID);
            }
            catch (Exception ex)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Unlike the ID overload, this raises deleteGroupHandler even when the group is not in
        /// GroupArray.
        /// </summary>
        public bool EraseGroup(SGroup group)
        {
            try
            {
                deleteGroupHandler?.Invoke(group.ID);
                GroupArray.Remove(group.ID);
            }
            catch (Exception ex)
            {
                return false;
            }
            return true;
        }

        //删除所有
        public bool ClearGroupArray()
        {
            try
            {
                // Empties each group's shape lists before clearing the dictionary; no delete
                // events are raised.
                var keys = GroupArray.Keys;
                foreach (var key in keys)
                {
                    SGroup tempGroup = null;
                    GroupArray.TryGetValue(key, out tempGroup);

                    if (tempGroup != null)
                    {
                        tempGroup.Clear();
                    }
                }
                GroupArray.Clear();
            }
            catch (Exception ex)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Appends directly to the shape's lists with no duplicate check; bodies, faces and edges
        /// all go into BodyList. Returns false for a missing group, a group without a shape, or a
        /// node of any other type.
        /// </summary>
        public bool AddNodeToGroup(ulong sID, SShape node)
        {
            bool bRet = false;
            try
            {
                SGroup sGroup = this.GetGroup(sID);

                if (sGroup == null || sGroup.Shape == null)
                    return bRet;

                bRet = true;

                if (node is SModel)
                {
                    sGroup.Shape.ModelList.Add(node);
                }
                else if (node is SAnnotation)
                {
                    sGroup.Shape.NoteList.Add(node);
                }
                else if (node is SPMIData)
                {
                    sGroup.Shape.PmiList.Add(node);
                }
                else if (node is SBody || node is SFace || node is SEdge)
                {
                    sGroup.Shape.BodyList.Add(node);
                }
                else
                {
                    bRet = false;
                }
            }
            catch (Exception ex)
            {
                return false;
            }
            return bRet;
        }

        /// <summary>
        /// 向组中去除节点
        /// </summary>
        /// <param name="sID"></param>
        /// <param name="node"></param>
        /// <returns></returns>
        public bool EraseNodeToGroup(ulong sID, SShape node)
        {
            try
            {
                SGroup sGroup = this.GetGroup(sID);

                if (sGroup == null || sGroup.Shape == null)
                    return false;

                // Unlike AddNodeToGroup, an unrecognised node type or a node that is not in the
                // list still returns true.
                if (node is SModel)
                {
                    sGroup.Shape.ModelList.Remove(node);
                }
                else if (node is SAnnotation)
                {
                    sGroup.Shape.NoteList.Remove(node);
                }
                else if (node is SPMIData)
                {
                    sGroup.Shape.PmiList.Remove(node);
                }
                else if (node is SBody || node is SFace || node is SEdge)
                {
                    sGroup.Shape.BodyList.Remove(node);
                }
            }
            catch (Exception ex)
            {
                return false;
            }
            return true;
        }

        //生成组名调用
        public void InvokeUpdateGroupName(ulong groupID)
        {
            // Called by SGroup when undo restores a group's name.
            if (setGroupNameHandler != null)
            {
                setGroupNameHandler(groupID);
            }
        }

        public int getGroupSize()
        {
            return GroupArray.Count();
        }

        public Dictionary<ulong, SGroup> getGroupArray()
        {
            return GroupArray;
        }


        public SGroup GetGroup(ulong id)
        {
            SGroup tempGroup = null;
            GroupArray.TryGetValue(id, out tempGroup);
            return tempGroup;
        }

        public void SetCurrentGroup(SGroup group)
        {
            this._curGroup = group;
        }

        public SGroup GetCurrentGroup()
        {
            return this._curGroup;
        }

    }
}
