/*
 * Represents one named group of scene items, with a visibility flag, a selection flag and a
 * time-based numeric ID, and takes part in undo through the CLIUnDoObject overrides. The members
 * themselves live in an attached SGroupShape. The IsVisible and IsSelected setters store the flag
 * and forward it to that shape once one is attached. Until then, the lookup methods return false
 * and the add/remove methods do nothing. Edit undo works on a Name/Visible string dictionary:
 * UnDoRecordPrePropertyValues captures it, UnDoCheckChangedPropertyValues keeps the entries that
 * changed, and UnDoEditRestore swaps them with the current values.
 */
using M3DCLI;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Windows;
using System.Windows.Controls;
using UnDoCLI;

namespace ElviLio.Base.Group
{
    public class SGroup : CLIUnDoObject
    {
        /// <summary>
        /// Handed on to each attached shape so its selection calls can reach the view's selector,
        /// and used by UnDoEditRestore to reach the group manager.
        /// </summary>
        private SViewControl viewControl;

        public SGroup(SViewControl viewControl)
        {
            this.viewControl = viewControl;
            IsSelected = false;
            // Runs before Type is set; SGroupReader overwrites this ID with the stored one when it
            // loads a group from a file.
            AllotGroupID();
            Type = "default";
        }

        /// <summary>
        /// Shared by every SGroup in the process; the lock makes reading, comparing and storing the
        /// last ID one step, so two concurrent AllotGroupID calls cannot hand out the same number.
        /// </summary>
        private static ulong lastGroupID;
        private static readonly object groupIDLock = new object();

        public void AllotGroupID()
        {
            // Ticks are 100 ns units, so dividing by 10,000,000 gives whole seconds. For example,
            // 638,000,000,000,000,000 ticks gives 63,800,000,000. A group created within the same
            // second as the previous one takes the next number after the last ID handed out.
            lock (groupIDLock)
            {
                ulong id = Convert.ToUInt64(DateTime.Now.Ticks/10000000);
                if (id <= lastGroupID)
                {
                    id = lastGroupID + 1;
                }
                lastGroupID = id;
                ID = id;
            }
        }
        private bool isVisible = true;


        private bool isSelected;
        private SGroupShape shape;

        //组是否可见
        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                isVisible = value;
                if (shape != null)
                {
                    shape.SetVisible(value);
                }
            }
        }
        //组ID
        public ulong ID { get; set; }
        // 组名
        public string Name { get; set; }
        // 组创建类型（正常、装配、干涉、碰撞、间隙）
        // default、asmup、interference、clash、gap
        public string Type { get; set; }

        // 是否选中
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                if (shape != null)
                {
                    shape.SetSelected(value);
                }
            }
        }

        /// <summary>
        /// The setter needs a non-null value because it stamps the group's ID and view control onto
        /// the shape. Only a hidden group pushes its state, so a visible group leaves its members'
        /// visibility as it finds it.
        /// </summary>
        public SGroupShape Shape
        {
            get { return shape; }
            set
            {
                shape = value;
                shape.GroupID = ID;
                shape.ViewControl = viewControl;
                if (!IsVisible)
                {
                    shape.SetVisible(IsVisible);
                }
            }
        }
        /// <summary>
        /// 根据路径查找零件
        /// </summary>
        public bool FindModel(string strPlcPath)
        {
            if (shape == null)
            {
                return false;
            }
            return shape.FindModel(strPlcPath);
        }

        public bool FindNote(ulong id)
        {
            if (shape == null)
            {
                return false;
            }
            return shape.FindNote(id);
        }

        public void Clear()
        {
            if (shape != null)
            {
                shape.Clear();
            }
        }

        public void AddShape(SShape shape)
        {
            if (Shape == null)
                return;

            Shape.AddShape(shape);
        }

        public void RemoveShape(SShape shape)
        {
            if (Shape == null)
                return;

            Shape.RemoveShape(shape);
        }

        #region UnDo

        /// <summary>
        /// Swaps each stored value with the current one, so the same dictionary can serve the next
        /// redo. For example, {Visible: "True"} on a hidden group sets IsVisible to true and stores
        /// "False". A Name change also raises the manager's name-update event for this ID. Keys
        /// other than Name and Visible are ignored.
        /// </summary>
        public override void UnDoEditRestore(ref Dictionary<string, string> ChangedProperties)
        {
            if (ChangedProperties == null) return;
            for (int i = 0; i < ChangedProperties.Count; i++)
            {
                KeyValuePair<String, String> tmpKeyValuePair = ChangedProperties.ElementAt(i);
                string strKey = tmpKeyValuePair.Key;
                string strValue = tmpKeyValuePair.Value;
                if (strKey == "Name")
                {
                    string tmpStr = strValue;
                    ChangedProperties[strKey] = this.Name;
                    this.Name = tmpStr;
                    this.viewControl.GroupManager.InvokeUpdateGroupName(ID);
                }
                if (strKey == "Visible")
                {
                    string tmpStr = strValue;
                    ChangedProperties[strKey] = this.IsVisible.ToString();
                    this.IsVisible = bool.Parse(tmpStr);
                }
            }
        }

        /// <summary>
        /// Undoes a creation. When the second object is a manager, the group is erased from it;
        /// when it is a shape, that shape leaves this group. Any other pairing does nothing.
        /// </summary>
        public override void UnDoCreateRestore(object cliObject, object cliObject2)
        {
            if (cliObject == null) return;
            if (!(cliObject is SGroup)) return; //cliObject为当前对象 为"组"
            if (cliObject2 == null) return;
            if (cliObject2 is SGroupManager)
            {
                ((SGroupManager)cliObject2).EraseGroup((SGroup)cliObject);
            }
            else if (cliObject2 is SShape)
            {
                RemoveShape((SShape)cliObject2);
            }
        }

        /// <summary>
        /// Reverse of UnDoCreateRestore: either the group is added back to the manager with the add
        /// event raised, or the shape is added back to this group.
        /// </summary>
        public override void UnDoDeleteRestore(object cliObject, object cliObject2)
        {
            if (cliObject == null) return;
            if (!(cliObject is SGroup)) return;
            if (cliObject2 == null) return;
            if (cliObject2 is SGroupManager)
            {
                ((SGroupManager)cliObject2).AddGroup((SGroup)cliObject, true);
            }
            else if (cliObject2 is SShape)
            {
                AddShape((SShape)cliObject2);
            }
        }

        public override Dictionary<string, string> UnDoRecordPrePropertyValues()
        {
            Dictionary<string, string> prePropertyValues = new Dictionary<string, string>();
            prePropertyValues.Add("Name", Name);
            prePropertyValues.Add("Visible", IsVisible.ToString());

            return prePropertyValues;
        }

        /// <summary>
        /// Returns only the recorded entries that differ from the current state, keeping the old
        /// value. Visibility is compared as the bool's "True"/"False" text. A null input returns
        /// null rather than an empty dictionary.
        /// </summary>
        public override Dictionary<string, string> UnDoCheckChangedPropertyValues(Dictionary<string, string> prePropertyValues)
        {
            if (prePropertyValues == null) return null;
            Dictionary<string, string> ChangedProperties = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> kvp in prePropertyValues)
            {
                if (kvp.Key == "Name" && kvp.Value != this.Name)
                {
                    ChangedProperties.Add(kvp.Key, kvp.Value);
                }
                else if (kvp.Key == "Visible")
                {
                    if (kvp.Value != this.IsVisible.ToString())
                    {
                        ChangedProperties.Add(kvp.Key, kvp.Value);
                    }
                }
            }
            return ChangedProperties;
        }

        #endregion
    }
}
