/*
 * Models one hotspot: a 3D anchor point with a saved camera pose (position, four-component
 * rotation, zoom, projection), display text, visibility flags, a linked image, animation ids, a
 * voice file and link strings used to match it to parts. It plugs into an undo system through four
 * overrides. Before an edit, UnDoRecordPrePropertyValues snapshots name and describe. After the
 * edit, UnDoCheckChangedPropertyValues keeps only the entries whose old value differs, and
 * UnDoEditRestore later swaps those stored values with the current ones, so the same dictionary
 * serves both undo and redo. Undoing a creation removes the hotspot from an SHotSpotManager
 * parent, and undoing a deletion adds it back.
 */
using M3DCLI;
using System;
using System.Collections.Generic;
using System.Linq;
using UnDoCLI;

namespace ElviLio.SViewExtension.HotSpot
{
    /// <summary>
    /// The undo hooks below record and restore edits to name and describe only. Changes to the
    /// camera pose, flags or any other property are not tracked by them.
    /// </summary>
    public class SHotSpot : CLIUnDoObject
    {
        /// <summary>
        /// 唯一识别码
        /// </summary>
		public ulong ID { get; set; }
        /// <summary>
        /// 热点x坐标
        /// </summary>
		public float posX { get; set; }
        /// <summary>
        /// 热点y坐标
        /// </summary>
		public float posY { get; set; }
        /// <summary>
        /// 热点z坐标
        /// </summary>
		public float posZ { get; set; }
        /// <summary>
        /// 相机位置x
        /// </summary>
		public float cameraPositionX { get; set; }
        /// <summary>
        /// 相机位置y
        /// </summary>
		public float cameraPositionY { get; set; }
        /// <summary>
        /// 相机位置z
        /// </summary>
		public float cameraPositionZ { get; set; }
        /// <summary>
        /// 相机旋转x
        /// </summary>
		public float cameraRotationX { get; set; }
        /// <summary>
        /// 相机旋转y
        /// </summary>
		public float cameraRotationY { get; set; }
        /// <summary>
        /// 相机旋转z
        /// </summary>
		public float cameraRotationZ { get; set; }
        /// <summary>
        /// 相机旋转w
        /// </summary>
		public float cameraRotationW { get; set; }
        /// <summary>
        /// 相机缩放x
        /// </summary>
		public float cameraZoomX { get; set; }
        /// <summary>
        /// 相机缩放y
        /// </summary>
		public float cameraZoomY { get; set; }
        /// <summary>
        /// 相机缩放z
        /// </summary>
		public float cameraZoomZ { get; set; }
        /// <summary>
        /// 视图投影方式
        /// </summary>
		public int cameraProjectionType { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
		public string name { get; set; }
        /// <summary>
        ///类型
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 热点关键字
        /// </summary>
		public string refs { get; set; }
        /// <summary>
        ///是否可用
        /// </summary>
		public bool isEnable { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
		private string _describe="";

        /// <summary>
        /// Never returns null. A null value, whether from the setter or the constructor, is
        /// replaced with an empty string on the first read, so callers and the undo comparison can
        /// always treat it as text.
        /// </summary>
        public string describe 
        {
            get{
                if (_describe==null)
                {
                    _describe = "";
                }
                return _describe;
            }
            set{
                _describe = value;
            }
        }

        public bool isVisible { get; set; }
        /// <summary>
        /// 线的起始点
        /// </summary>
		public string  startPos { get; set; }
        /// <summary>
        /// 线的终点
        /// </summary>
		public string endPos { get; set; }
        /// <summary>
        ///热点的图片
        /// </summary>
        public SImage hotspotImage { get; set; }
        /// <summary>
        /// 热点图元所在视图的id
        /// </summary>
        public int modelViewID { get; set; }
        /// <summary>
        ///热点动画过程
        /// </summary>
        public int AnimationProcessID { get; set; }
        /// <summary>
        ///热点动画步骤
        /// </summary>
        public int AnimationStepID { get; set; }
        /// <summary>
        /// 热点语音文件路径
        /// </summary>
        private string _voiceName = "";

        /// <summary>
        /// Like describe, this reads back an empty string instead of null. The manager compares
        /// these names between hotspots and combines them into a path when a hotspot is deleted.
        /// </summary>
        public string voiceFileName
        {
            get{
                if (_voiceName == null)
                {
                    _voiceName = "";
                }
                return _voiceName;
            }
            set{
                _voiceName = value;
            }
        }
        /// <summary>
        /// Starts empty, so GetLinkStr returns null only if SetLinkStr was given null. The manager
        /// treats entries containing "INS:" as part references and converts the text after the last
        /// colon into a model path.
        /// </summary>
        List<string> linkStr = new List<string>();
        /// <summary>
        /// Optional associated shape, null until SetRelationShape is called.
        /// </summary>
        SShape relationShape;
        
        /// <summary>
        /// 获取图元的id
        /// </summary>
        /// <returns> 图元的id</returns>
        public ulong GetID()
        {
            return ID;
        }
        /// <summary>
        /// 获取图元的名称
        /// </summary>
        /// <returns> 图元的名称</returns>
        public string GetName()
        {
            return name;
        }
        /// <summary>
        /// 获取图元热点的关键数据
        /// </summary>
        /// <returns> 图元热点的关键数据</returns>
        public string GetRef()
        {
            return refs;
        }

        /// <summary>
        /// 判断热点是否可用
        /// </summary>
        /// <returns> true代表可用;
        ///         false代表不可用 </returns>
        public bool IsEnable()
        {
            return isEnable;
        }

        /// <summary>
        /// 获取图元热点的描述
        /// </summary>
        /// <returns> 图元热点的描述</returns>
        public string GetDescribe()
        {
            return describe;
        }
        /// <summary>
        /// 判断热点能否可见
        /// </summary>
        /// <returns> true代表可用;
        ///         false代表不可用 </returns>
        public bool IsVisible()
        {
            return isVisible;
        }
        /// <summary>
        /// 设置热点的可见性
        /// </summary>
        /// <param name="visible">true代表可见;
        ///  false代表不可见 </param>
        public void SetVisible(bool visible)
        {
            isVisible = visible;
        }

        /// <summary>
        /// Sets only the identity, text, flag and line-endpoint fields. The camera pose, image,
        /// view id and animation ids keep their defaults (zero or null), and the voice file name
        /// stays empty; these must be assigned afterwards.
        /// </summary>
        public SHotSpot(ulong id, string name, string refs, string describe,
                bool isEnable, bool isVisible, string startPos, string endPos)
        {
            ID = id;

            this.name = name;

            this.refs = refs;

            this.describe = describe;

            this.isEnable = isEnable;

            this.isVisible = isVisible;

            this.startPos = startPos;

            this.endPos = endPos;

        }
        //默认构造函数
        public SHotSpot()
        {

        }
        public List<String> GetLinkStr()
        {
            return linkStr;
        }
        /// <summary>
        /// Stores the caller's list reference itself, not a copy, so later changes the caller makes
        /// to that list are visible here.
        /// </summary>
        public void SetLinkStr(List<string> linkStr)
        {
            this.linkStr = linkStr;
        }
        public SShape GetRelationShape()
        {
            return relationShape;
        }


        public void SetRelationShape(SShape relationShape)
        {
            this.relationShape = relationShape;
        }


        /// <summary>
        /// 由具体的CLIUnDoObject 继承类实现 UnDo把ChangedProperties中保存的值 赋给当前CLIUnDoObject
        /// </summary>
        /// <param name="ChangedProperties"></param>
        public override void UnDoEditRestore(ref Dictionary<string, string> ChangedProperties)
        {
            // A null dictionary means nothing was recorded, so there is nothing to swap.
            if (ChangedProperties == null)
                return;

            // Each recorded entry is swapped with the live value: the old value goes into the
            // object, and the current value is written back under the same key. Calling this again
            // therefore reverses the step. For example, with name "A" recorded and then renamed to
            // "B", the first call sets name to "A" and stores "B"; a second call sets it back to
            // "B".
            for (int i = 0; i < ChangedProperties.Count; i++)
            {
                var entry = ChangedProperties.ElementAt(i);
                string propertyName = entry.Key;
                string prePropertyValue = entry.Value;
                if (propertyName == "name")
                {
                    string tmpValue = prePropertyValue;
                    ChangedProperties[propertyName] = this.name;
                    this.name = tmpValue;
                }
                if(propertyName=="describe")
                {
                    string tmpValue = prePropertyValue;
                    ChangedProperties[propertyName] = this.describe;
                    this.describe = tmpValue;
                }
            }

        }
        /// <summary>
        /// 由具体的CLIUnDoObject 继承类实现 UnDo创建时 处理
        /// </summary>
        /// <param name="obj"></param>
        public override void UnDoCreateRestore(Object cliObject, object cliParentObject)
        {
            // Goes through SHotSpotManager.DeleteHotspot, which also raises the manager's delete
            // event and may remove a voice file or the resource folder. If the manager has no file
            // name, that call does nothing. Arguments of any other type are ignored.
            if (cliObject == null || (cliObject is SHotSpot) == false)
            {
                return;
            }
            if (cliParentObject == null || (cliParentObject is SHotSpotManager) == false)
            {
                return;
            }

            ((SHotSpotManager)cliParentObject).DeleteHotspot((SHotSpot)cliObject);
        }

        /// <summary>
        /// 由具体的CLIUnDoObject 继承类实现 UnDo删除时 处理
        /// </summary>
        /// <param name="obj"></param>
        public override void UnDoDeleteRestore(Object cliObject, object cliParentObject)
        {
            // The hotspot is appended to the end of the manager's list, not put back at its former
            // position. Arguments of any other type are ignored.
            if (cliObject == null || (cliObject is SHotSpot) == false)
            {
                return;
            }

            if (cliParentObject == null || (cliParentObject is SHotSpotManager) == false)
            {
                return;
            }

            ((SHotSpotManager)cliParentObject).AddHotspot((SHotSpot)cliObject);
        }

        /// <summary>
        /// 由具体的CLIUnDoObject 继承类实现 UnDo编辑时记录前置属性值
        /// 修改动作前调用 默认操作为返回空 当需要记录时由具体继承类实现需要属性
        /// </summary>
        /// <returns>修改动作前CliObject属性值键-值对集合</returns>
        public override Dictionary<string, string> UnDoRecordPrePropertyValues()
        {
            // This snapshot is taken before an edit. Because describe is read through its getter,
            // a null description is recorded as an empty string.
            return new Dictionary<string, string>()
                       {{"name", this.name}
                           , {"describe", this.describe}};
        }
        /// <summary>
        /// 由具体的CLIUnDoObject 继承类实现 UnDo编辑时根据前置属性值与当前属性值进行比较
        /// 返回产生变化的属性键-值 以便于必要时保存并能在UnDo|ReDo时恢复
        /// 修改动作完毕后调用 默认操作为返回空 当需要记录时由具体继承类实现需要属性
        /// </summary>
        /// <param name="prePropertyValues">调用RecordPrePropertyValues()记录的前置属性值 </param>
        /// <returns>产生变化的CliObject属性值键-值对集合</returns>
        public override Dictionary<string, string> UnDoCheckChangedPropertyValues(Dictionary<string, string> prePropertyValues)
        {
            // Returns null rather than an empty dictionary when no snapshot was given.
            if (prePropertyValues == null)
                return null;
            var dicPropertyValues = new Dictionary<string, string>();
            // Keeps the old value of each tracked key whose value now differs, using ordinal
            // string equality. For example, {name:"A", describe:""} checked against name "B" and
            // describe "" yields {name:"A"}. An edit that changed neither property gives an empty
            // dictionary.
            foreach (var dicEntry in prePropertyValues)
            {
                if (dicEntry.Key == "name")
                {
                    if (dicEntry.Value != name)
                        dicPropertyValues.Add(dicEntry.Key, dicEntry.Value);
                }
                if (dicEntry.Key == "describe")
                {
                    if (dicEntry.Value != describe)
                        dicPropertyValues.Add(dicEntry.Key, dicEntry.Value);
                }
            }
            return dicPropertyValues;
        }
    }
}
