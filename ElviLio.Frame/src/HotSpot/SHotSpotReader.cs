/*
 * Parses hotspot XML into SHotSpot objects, each with its link strings, its actions and an
 * optional related model shape. ReadHotSpotXml trims the text after the last "</Root>", loads it,
 * and walks Root/HotSpots/HotSpot. It keeps only hotspots with at least one recognised action.
 * GetHotSpotParameter builds each hotspot from its Links and Actions children plus its attributes.
 * GetHotSpotActions chooses a concrete action class by the Type attribute. The public hotSpotList
 * is cleared and refilled on every read, and SHotSpotManager hands out this same list.
 */
using M3DCLI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace ElviLio.Frame.HotSpot
{
    /// <summary>
    /// 热点解析器
    /// </summary>
    public class SHotSpotReader
    {

        //SView主程序
        private SViewFrame sviewFrame;

        //构造函数
        public SHotSpotReader(SViewFrame sviewFrame)
        {
            // Used to load PNG bytes from the package and to resolve link instance IDs to model
            // shapes while parsing, so the model must already be open.
            this.sviewFrame = sviewFrame;
        }


        //热点列表
        public List<SHotSpot> hotSpotList = new List<SHotSpot>();

        //读取热点
        public void ReadHotSpotXml(string xmlstring)
        {

            //加载XML文件
            XmlDocument document = new XmlDocument();
            // With no resolver, LoadXml fetches no external DTDs or entities named in the text.
            document.XmlResolver = null;
            //只保留正确的帽子结尾之前的内容
            string rootEnd = "</Root>";
            // If "</Root>" starts at index 100, n2 is 107 and Remove cuts everything after the
            // closing tag. Without the tag, LastIndexOf gives -1, so n2 is 6. Then only the first
            // six characters remain and LoadXml throws, or Remove throws if the text is shorter
            // than six.
            int n2 = xmlstring.LastIndexOf(rootEnd) + rootEnd.Length;
            string validData = xmlstring.Remove(n2);

            document.LoadXml(validData);

            // Relative to the document node, so only HotSpots elements that are direct children of
            // a root named Root are visited.
            XmlNodeList hotSpotsList = document.SelectNodes("Root/HotSpots");
            // Clearing the list rather than replacing it keeps SHotSpotManager's reference to the
            // same list valid.
            hotSpotList.Clear();
            for (int i = 0; i < hotSpotsList.Count; i++)
            {
                XmlNode childNode = hotSpotsList.Item(i);

                XmlElement element = (XmlElement)childNode;

                if ("HotSpots".Equals(element.Name))
                {
                    XmlNodeList childNodes = element.ChildNodes;

                    foreach(XmlNode node in childNodes)
                    {
                        // Every child of HotSpots must be an element. An XML comment node there
                        // would make this cast throw.
                        XmlElement tempe = (XmlElement)node;
                        if ("HotSpot".Equals(tempe.Name))
                        {
                            //从XML文件中读取热点参数

                            SHotSpot mHotSpot = GetHotSpotParameter(node);
                            //判断热点动作是否存在
                            if (mHotSpot.GetActionList().Count > 0)
                            {
                                // A hotspot whose Actions element is missing, empty or holds only
                                // unknown types is dropped here.
                                hotSpotList.Add(mHotSpot);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获取热点
        /// </summary>
        /// <returns></returns>
        private SHotSpot GetHotSpotParameter(XmlNode childNode)
        {

            // Both lists default to empty, so a hotspot without Links or Actions still gets
            // non-null lists. If either element appears twice, the later one wins.
            List<string> linkNameList = new List<string>();
            List<SHotSpotAction> actionList = new List<SHotSpotAction>();

            XmlElement xmlElement = (XmlElement)childNode;

            XmlNodeList l3childNodes = xmlElement.ChildNodes;

            for (int k = 0; k < l3childNodes.Count; k++)
            {

                XmlNode l3childNode = l3childNodes.Item(k);

                // As in ReadHotSpotXml, every child must be an element or the cast throws.
                XmlElement l3childElement = (XmlElement)l3childNode;

                if ("Links".Equals(l3childElement.Name))
                {
                    //获取热点关联的名称
                    linkNameList = GetHotSpotLinks(l3childElement);
                }
                if ("Actions".Equals(l3childElement.Name))
                {
                    actionList = GetHotSpotActions(l3childElement);

                }
            }


            // ID, Name, Ref, Enable, Text and Visible are required, because a missing one makes
            // Attributes[...] null and .Value throw. ID must parse as int. Enable and Visible must
            // be "true" or "false" in any letter case for bool.Parse.
            string hotSpotID = xmlElement.Attributes["ID"].Value;
            string hotSpotName = xmlElement.Attributes["Name"].Value;
            string hotSpotRef = xmlElement.Attributes["Ref"].Value;
            string hotSpotEnable = xmlElement.Attributes["Enable"].Value;
            string Text = xmlElement.Attributes["Text"].Value;
            string Vis = xmlElement.Attributes["Visible"].Value;
            // Used when StartPos or EndPos is absent.
            string start = "0 0 0";
            string end = "0 0 0";
            //添加起止坐标
            if (xmlElement.Attributes["StartPos"] != null)
            {
                start = xmlElement.Attributes["StartPos"].Value;
            }
            if (xmlElement.Attributes["EndPos"] != null)
            {
                end = xmlElement.Attributes["EndPos"].Value;
            }
            //传递热点对应参数
            SHotSpot hotSpot = new SHotSpot(int.Parse(hotSpotID), hotSpotName, hotSpotRef, Text, bool.Parse(hotSpotEnable), bool.Parse(Vis), start, end);

            // The related shape is derived from the same link list after it is stored.
            hotSpot.SetLinkStr(linkNameList);
            hotSpot.SetActionList(actionList);
            //保存热点与零件关联
            hotSpot.SetRelationShape(GetRelationShape(linkNameList));

            return hotSpot;


        }

        /// <summary>
        /// 获取热点关联路径集合
        /// </summary>
        /// <param name="linkNode"></param>
        /// <returns></returns>
        private List<string> GetHotSpotLinks(XmlElement linkNode)
        {


            List<string> linkList = new List<string>();

            XmlNodeList linksChildList = linkNode.ChildNodes;

            //遍历热点路径集合
            for (int m = 0; m < linksChildList.Count; m++)
            {
                XmlNode linkChildNode = linksChildList.Item(m);

                XmlElement linkChildElement = (XmlElement)linkChildNode;

                if ("Link".Equals(linkChildElement.Name))
                {
                    // The whole inner text of each Link element becomes one link string, for
                    // example "INS:12".
                    string hotSpotLink = linkChildElement.InnerText;
                    linkList.Add(hotSpotLink);
                }

            }
            return linkList;
        }

        /// <summary>
        /// 获取热点动作集合
        /// </summary>
        /// <param name="actionsNode"></param>
        /// <returns></returns>
        private List<SHotSpotAction> GetHotSpotActions(XmlElement actionsNode)
        {
            List<SHotSpotAction> actions = new List<SHotSpotAction>();

            XmlNodeList actionsChildList = actionsNode.ChildNodes;

            //遍历热点动作集合
            for (int m = 0; m < actionsChildList.Count; m++)
            {
                XmlNode actionChildNode = actionsChildList.Item(m);

                XmlElement actionChildElement = (XmlElement)actionChildNode;


                if ("Action".Equals(actionChildElement.Name))
                {

                    // ID and Type are required on every Action element. ID is parsed as int in
                    // each branch below.
                    string id = actionChildElement.Attributes["ID"].Value;
                    string type = actionChildElement.Attributes["Type"].Value;

                    //判断动作的类型
                    if (type.Equals(SHotSpotActionType.OPENFILE) || type.Equals(SHotSpotActionType.OPENFTP)||type.Equals(SHotSpotActionType.OPENWEB))
                    {
                        // Url is required for the three URL types.
                        string url = actionChildElement.Attributes["Url"].Value;
                        //为图像设置字节数组

                        byte[] bytes = null;


                        // This is a substring test with two exact casings: "pic.png" and "PIC.PNG"
                        // match, but "pic.Png" does not. A URL such as "pic.png" yields the
                        // package item path "hotspotres\pic.png".
                        if ((url.IndexOf("png") > -1 || url.IndexOf("PNG") > -1))
                        {

                            string resPath = "hotspotres" + "\\" + url;
                            // A null frame makes bytes null instead of throwing. A present frame's
                            // view control is used as-is.
                            bytes = sviewFrame?.GetViewControl().GetSVLXFileItem(resPath, false);

                        }



                        //创建并传递打开Url参数
                        
                        SHotSpotOpenUrlAction openUrlAction = new SHotSpotOpenUrlAction(int.Parse(id), type, url, bytes);
                    
                        // Actions keep the order of their elements in the XML.
                        actions.Add(openUrlAction);
                    }
                    else if (type.Equals(SHotSpotActionType.OPENVIEW))
                    {
                        //视图ID
                        string viewID = actionChildElement.Attributes["ViewID"].Value;
                        //创建并传递打开视图动作参数
                        SHotSpotOpenViewAction openViewAction = new SHotSpotOpenViewAction(int.Parse(id), type, int.Parse(viewID));
                        // ViewID is required and must parse as int.
                        actions.Add(openViewAction);
                    }
                    else if (type.Equals(SHotSpotActionType.SHOWNOTE))
                    {
                        //高亮零件
                        string part = actionChildElement.Attributes["Part"].Value;
                        //描述ID
                        string noteID = actionChildElement.Attributes["NoteID"].Value;
                        //创建并传递展示描述动作参数
                        SHotSpotShowNoteAction showNoteAction = new SHotSpotShowNoteAction(int.Parse(id), type, part, int.Parse(noteID));
                        // Part and NoteID are both required, and NoteID must parse as int.
                        actions.Add(showNoteAction);
                    }
                    else if (type.Equals(SHotSpotActionType.PLAYANIMATION))
                    {
                        //动画播放模式
                        string playMode = actionChildElement.Attributes["PlayMode"].Value;

                        //播放模式为流程         
                        //流程ID
                        string processID="0";
                        //如果存在流程ID，则采用设置的流程ID,否则为零   
                        if (actionChildElement.Attributes["ProcessID"] != null)
                        {                          
                                // Without these attributes the IDs stay "0".
                                processID = actionChildElement.Attributes["ProcessID"].Value;
                        }
                        //步骤ID
                        string stepID = "0";
                        //如果存在步骤ID，则采用设置的步骤ID,否则为零
                        if (actionChildElement.Attributes["StepID"] != null)
                        {
                            stepID = actionChildElement.Attributes["StepID"].Value;
                        }

                        //创建并传递播放动画动作参数
                        SHotSpotOpenAniAction openAniAction = new SHotSpotOpenAniAction(int.Parse(id), type, playMode, processID, stepID);
                        actions.Add(openAniAction);

                    }
                    else if (type.Equals(SHotSpotActionType.SHOWDESCRIPTION))
                    {
                        //文本
                        string descriptionStr = actionChildElement.Attributes["Text"].Value;
                        //创建并传递展示描述动作参数
                        SHotSpotDescriptionAction descriptionAction = new SHotSpotDescriptionAction(int.Parse(id), type, descriptionStr);
                        actions.Add(descriptionAction);

                    }
                    else if (type.Equals(SHotSpotActionType.HIGHLIGHTPARTS))
                    {

                        //高亮零件Path集合
                        List<String> parts = new List<String>();

                        // Only direct children named Part count, and each must be an element or
                        // the cast below throws.
                        XmlNodeList partList = actionChildElement.ChildNodes;

                        for (int m2 = 0; m2 < partList.Count; m2++)
                        {

                            XmlNode partNode = partList.Item(m2);

                            XmlElement partElement = (XmlElement)partNode;

                            if ("Part".Equals(partElement.Name))
                            {
                                string part = partElement.InnerText;
                                parts.Add(part);

                            }

                        }

                        // An Action with no Part children still creates an action, with an empty
                        // parts list.
                        SHotSpotHighLightPartAction highlightAction = new SHotSpotHighLightPartAction(int.Parse(id), type, parts);
                        actions.Add(highlightAction);

                    }
                }
            }
            // Action elements whose Type matches none of the branches are skipped without error.
            return actions;
        }

        /// <summary>
        /// 获取模型与热点的CShape类型
        /// </summary>
        /// <param name="linkList"></param>
        /// <returns></returns>
        private SShape GetRelationShape(List<string> linkList)
        {

            // Stays null when the link does not resolve to a model.
            SShape relationShape = null;

            // Only the first link is used. A hotspot with no Links element or an empty one gets no
            // related shape.
            if (linkList.Count > 0 && linkList.First().Contains("INS:"))
            {
                //从关联名称中找出实例ID
                string insStr = linkList.First().Substring(linkList.First().LastIndexOf(":") + 1);

                //根据实例ID找到实例ID下对应到零件路径
                //动画中实例ID
                string model1 = sviewFrame.GetViewControl().GetNViewer().AnimationPathToM3D(insStr);
                //M3D中需要的路径
                string model2 = sviewFrame.GetViewControl().GetNViewer().M3DPathToSVLPath(model1);


                // The instance ID goes from the animation path to an M3D path, then to an SVL
                // path, and then to the model, so any step that finds nothing ends with null here.
                SModel shapeAsModel = sviewFrame.viewControl.GetModelByPath(model2);
                if (shapeAsModel != null)
                {
                    relationShape = shapeAsModel;
                }
            }

            return relationShape;
        }
    }

}
