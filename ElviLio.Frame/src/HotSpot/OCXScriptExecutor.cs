/*
 * Plain data classes for hot spots. SHotSpot takes its id, name, reference, description, flags and
 * position strings in the constructor; the link list, action list and related shape are set
 * afterwards through their setters. SHotSpotAction pairs an id with a type string, and
 * SHotSpotActionType lists the type strings an action can be compared against.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace ElviLio.Frame.HotSpot
{
    /// <summary>
    /// SView热点模型类
    /// </summary>
    public class SHotSpot
    {
        /// <summary>
        /// Starts as an empty list, so GetLinkStr returns an empty list rather than null until
        /// SetLinkStr replaces it.
        /// </summary>
        List<String> linkStr = new List<String>();

        List<SHotSpotAction> actionList = new List<SHotSpotAction>();

        /// <summary>
        /// Stays null until SetRelationShape is called.
        /// </summary>
        M3DCLI.SShape relationShape = null;

        public int ID { get; set; }

        public string name { get; set; }

        /// <summary>
        /// The constructor does not set type, so it stays null unless assigned through the
        /// property.
        /// </summary>
        public string type { get; set; }

        public string refs { get; set; }

        public bool isEnable { get; set; }

        public string describe { get; set; }

        public bool isVisible { get; set; }

        /// <summary>
        /// Start and end positions are kept as strings; nothing in this class parses them.
        /// </summary>
        public string startPos { get; set; }

        public string endPos { get; set; }

        public SHotSpot(int id, string name, string refs, string describe, 
            bool isEnable, bool isVisible, string startPos, string endPos)
        {
            this.ID = id;
            this.name = name;
            this.refs = refs;
            this.describe = describe;
            this.isEnable = isEnable;
            this.isVisible = isVisible;
            this.startPos = startPos;
            this.endPos = endPos;
        }

        public int GetID()
        {
            return this.ID;
        }

        public string GetName()
        {
            return this.name;
        }

        public string GetRef()
        {
            return this.refs;
        }

        public bool IsEnable()
        {
            return this.isEnable;
        }

        public string GetDescribe()
        {
            return this.describe;
        }

        public bool IsVisible()
        {
            return this.isVisible;
        }

        public void SetVisible(bool visible)
        {
            this.isVisible = visible;
        }
        public void SetLinkStr(List<String> linkStr)
        {
            // Stores the caller's list itself, so later changes the caller makes to that list are
            // visible through GetLinkStr.
            this.linkStr = linkStr;
        }
        public List<String> GetLinkStr()
        {
            return this.linkStr;
        }

        public void SetActionList(List<SHotSpotAction> actionList)
        {
            // Same as SetLinkStr: the given list is kept, not copied.
            this.actionList = actionList;
        }
        public List<SHotSpotAction> GetActionList()
        {
            return this.actionList;
        }

        public M3DCLI.SShape GetRelationShape()
        {
            return this.relationShape;
        }

        public void SetRelationShape(M3DCLI.SShape relationShape)
        {
            this.relationShape = relationShape;
        }
    }

#region 热点响应结构体
    public class SHotSpotAction
    {
        public int id { get; set; }

        public string type { get; set; }

        public int GetId()
        {
            return this.id;
        }
        public string GetActionType()
        {
            return this.type;
        }
    }

    /// <summary>
    /// Public static fields, not constants, holding the strings that SHotSpotAction.type is
    /// compared against.
    /// </summary>
    public class SHotSpotActionType
    {
        public static string OPENFILE = "OpenFile";
        public static string OPENWEB = "OpenWeb";
        public static string OPENFTP = "OpenFtp";
        public static string OPENVIEW = "OpenView";
        public static string SHOWNOTE = "ShowNote";
        public static string PLAYANIMATION = "PlayAnimation";
        public static string HIGHLIGHTPARTS = "HighlightParts";
        public static string SHOWDESCRIPTION = "ShowDescription"; 
    }
#endregion
}
