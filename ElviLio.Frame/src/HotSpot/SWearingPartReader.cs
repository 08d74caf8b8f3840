/*
 * Parses the maintenance XML into two public lists. Text outside the "<Root" … "</Root>" span is
 * trimmed off before loading. Root/Parts/Part elements go into partList first.
 * Root/WearingParts/WearingPart elements follow, each with Problems/Problem children carrying
 * reason, investigate and solve texts plus related parts, animations and images. The order
 * matters: wearing part names and related parts are looked up in partList by ID, so parts must be
 * complete before any wearing part is built.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace ElviLio.Frame.HotSpot
{
    /// <summary>
    /// 维护件解析器
    /// </summary>
    public class SWearingPartReader
    {
        //维护件数组
        public List<SWearingPart> wearingPartList = new List<SWearingPart>();
        //零件数组
        public List<SPart> partList = new List<SPart>();


        /// <summary>
        /// 读取维护件
        /// </summary>
        /// <param name="wearingPartXml"></param>
        public void ReadWearingPartxml(string wearingPartXml)
        {

            // Both lists are cleared in place, so managers holding these lists see the new
            // contents.
            wearingPartList.Clear();
            partList.Clear();
            //加载XML文件

            XmlDocument document = new XmlDocument();
            // No external DTDs or entities are fetched while loading.
            document.XmlResolver = null;

            //只保留正确的帽子结尾之前的内容
            string rootEnd = "</Root>";
            // If "</Root>" starts at index 200, n2 is 207 and everything after the tag is dropped.
            // If the tag is missing, n2 is 6, so at most six characters survive and loading fails.
            int n2 = wearingPartXml.LastIndexOf(rootEnd) + rootEnd.Length;
            string validData = wearingPartXml.Remove(n2);

            //只保留Xml正确格式开始之后的数据
            string rootStart = "<Root";
            // When "<Root" starts at index 3, the first three characters are removed. At index 0
            // or when not found (-1), nothing is removed.
            int n3 = validData.IndexOf(rootStart);
            if (n3 > 0)
                validData = validData.Remove(0, n3);

            document.LoadXml(validData);
            // Only Parts elements directly under a root named Root are read.
            XmlNodeList l1NodeList = document.SelectNodes("Root/Parts");

            //根目录下的第Parts节点
            for (int i = 0; i < l1NodeList.Count; i++)
            {
                XmlNode l1childNode = l1NodeList.Item(i);
                XmlElement l1childElement = (XmlElement)l1childNode;

                if ("Parts".Equals(l1childElement.Name))
                {

                    XmlNodeList l2childNodes = l1childElement.ChildNodes;
                    //遍历Parts下的子节点
                    for (int l2i = 0; l2i < l2childNodes.Count; l2i++)
                    {
                        XmlNode l2childNode = l2childNodes.Item(l2i);
                        // Every child of Parts must be an element, or this cast throws.
                        XmlElement l2childElement = (XmlElement)l2childNode;

                        if ("Part".Equals(l2childElement.Name))
                        {
                            //获取Part的参数
                            SPart part = GetPartsParameter(l2childElement);
                            // Parts are stored in document order. Duplicate IDs are kept, and
                            // later lookups take the first match.
                            partList.Add(part);
                        }
                    }
                }
            }

            // Runs only after partList is complete, which the name and related-part lookups need.
            l1NodeList = document.SelectNodes("Root/WearingParts");

            //根目录下的第WearingParts节点
            for (int i = 0; i < l1NodeList.Count; i++)
            {
                XmlNode l1childNode = l1NodeList.Item(i);
                XmlElement l1childElement = (XmlElement)l1childNode;

                if ("WearingParts".Equals(l1childElement.Name))
                {

                    XmlNodeList l2childNodes = l1childElement.ChildNodes;
                    //遍历WearingParts下的子节点
                    for (int l2i = 0; l2i < l2childNodes.Count; l2i++)
                    {
                        XmlNode l2childNode = l2childNodes.Item(l2i);
                        XmlElement l2childElement = (XmlElement)l2childNode;

                        if ("WearingPart".Equals(l2childElement.Name))
                        {
                            //获取WearingPart的参数
                            SWearingPart wearingPart = GetWearingPartsParameter(l2childElement);
                            wearingPartList.Add(wearingPart);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获取零件的参数
        /// </summary>
        /// <param name="partNode"></param>
        /// <returns></returns>
        private SPart GetPartsParameter(XmlElement partNode)
        {


            XmlElement childElement = partNode;

            // ID, PlcPath, BarCode and Name are all required, and ID must parse as int.
            string ID = childElement.Attributes["ID"].Value;
            string PlcPath = childElement.Attributes["PlcPath"].Value;
            string BarCode = childElement.Attributes["BarCode"].Value;
            string name = childElement.Attributes["Name"].Value;

            SPart part = new SPart(int.Parse(ID), PlcPath, BarCode, name);

            return part;
        }

        /// <summary>
        /// 获取维护件的参数
        /// </summary>
        /// <param name="wearingPartNode"></param>
        /// <returns></returns>
        private SWearingPart GetWearingPartsParameter(XmlElement wearingPartNode)
        {

            XmlElement childElement = wearingPartNode;

            XmlNodeList l3childNodes = childElement.ChildNodes;

            List<SProblem> problemList = new List<SProblem>();

            // Only Problems children are read here. If several Problems elements appear, each
            // one's problems are appended to the same list.
            for (int l3i = 0; l3i < l3childNodes.Count; l3i++)
            {
                XmlNode l3childNode = l3childNodes.Item(l3i);
                XmlElement l3childElement = (XmlElement)l3childNode;

                //Problems节点
                if ("Problems".Equals(l3childElement.Name))
                {

                    XmlNodeList problemsChildList = l3childElement.ChildNodes;

                    //遍历Problems下的子节点
                    for (int l4i = 0; l4i < problemsChildList.Count; l4i++)
                    {
                        XmlNode problemChildNode = problemsChildList.Item(l4i);
                        XmlElement problemChildElement = (XmlElement)problemChildNode;

                        if ("Problem".Equals(problemChildElement.Name))
                        {
                            //获取Problem的参数
                            SProblem problem = GetProblemParameter(problemChildElement);
                            problemList.Add(problem);
                        }
                    }
                }
            }

            // ID, Name and PartID are required. The PartID text is both parsed as int and used
            // as-is for the name lookup.
            string ID = childElement.Attributes["ID"].Value;
            string name = childElement.Attributes["Name"].Value;
            string partID = childElement.Attributes["PartID"].Value;

            SWearingPart wearingPart = new SWearingPart(int.Parse(ID), name, int.Parse(partID));
            // Replaces the Name attribute. With PartID "7" and an SPart of ID 7, that part's name
            // is used. With PartID "07", int.Parse gives 7 but the string comparison against "7"
            // fails, so the name becomes "".
            wearingPart.SetName(GetWearingPartName(partID));
            wearingPart.SetProblemList(problemList);

            return wearingPart;
        }

        /// <summary>
        /// 获取故障的参数
        /// </summary>
        /// <param name="problemNode"></param>
        /// <returns></returns>
        private SProblem GetProblemParameter(XmlElement problemNode)
        {

            XmlElement childElement = problemNode;

            XmlNodeList l5childNodes = childElement.ChildNodes;

            // The text fields stay empty strings when their elements are absent. The relation
            // lists stay empty.
            string Reason = "";
            string Investigate = "";
            string Solve = "";
            List<SPart> partList = new List<SPart>();
            List<SRelationAnimation> animationList = new List<SRelationAnimation>();
            List<SRelationImage> imageList = new List<SRelationImage>();

            for (int l5i = 0; l5i < l5childNodes.Count; l5i++)
            {

                XmlNode l5childNode = l5childNodes.Item(l5i);
                // Every child of a Problem must be an element, or this cast throws.
                XmlElement l5childElement = (XmlElement)l5childNode;

                //判断是否是关联零件节点
                if ("RelationParts".Equals(l5childElement.Name))
                {

                    // If one of these elements appears more than once, the last one's value wins.
                    partList = GetRelationPartParameter(l5childElement);
                }
                //动画的关系节点
                else if ("RelationAnimations".Equals(l5childElement.Name))
                {
                    animationList = GetRelationAnimationParameter(l5childElement);
                }
                //图像的关系节点
                else if ("RelationImages".Equals(l5childElement.Name))
                {
                    imageList = GetRelationImageParameter(l5childElement);
                }
                else if ("Reason".Equals(l5childElement.Name))
                {
                    Reason = l5childElement.InnerText;
                }
                else if ("Investigate".Equals(l5childElement.Name))
                {
                    Investigate = l5childElement.InnerText;
                }
                else if ("Solve".Equals(l5childElement.Name))
                {
                    Solve = l5childElement.InnerText;
                }

            }



            // ID, Code and Name are required, and ID must parse as int.
            string ID = childElement.Attributes["ID"].Value;
            string Code = childElement.Attributes["Code"].Value;

            string name = childElement.Attributes["Name"].Value;

            SProblem problem = new SProblem(int.Parse(ID), name, Code, Reason, Investigate, Solve);

            problem.SetRelationAnimationList(animationList);
            problem.SetRelationPartList(partList);
            problem.SetRelationImageList(imageList);

            return problem;
        }

        /// <summary>
        /// 根据部件ID获取部件名称
        /// </summary>
        /// <param name="partID"></param>
        /// <returns></returns>
        public string GetWearingPartName(string partID)
        {
            // A linear search that returns the first part whose ID, written as a decimal string,
            // equals partID exactly.
            foreach (SPart part in partList)
            {
                if (part.GetID().ToString().Equals(partID))
                {
                    return part.GetName();
                }
            }
            // No match, including an empty partList, gives an empty name instead of null.
            return "";
        }

        /// <summary>
        /// 获取关联部件
        /// </summary>
        /// <param name="relationPartNode"></param>
        /// <returns></returns>
        private List<SPart> GetRelationPartParameter(XmlElement relationPartNode)
        {

            List<SPart> relationPartList = new List<SPart>();

            XmlNodeList childNodes = relationPartNode.ChildNodes;

            //遍历关联零件
            for (int i = 0; i < childNodes.Count; i++)
            {
                XmlNode childNode = childNodes.Item(i);
                XmlElement childElement = (XmlElement)childNode;

                //类型为RelationPart的节点
                if ("RelationPart".Equals(childElement.Name))
                {
                    //获取关联的零件ID
                    string partID = childElement.Attributes["PartID"].Value;

                    //根据ID从parts中找到对应的零件
                    foreach (SPart part in partList)
                    {

                        // Every part with a matching ID is added, so duplicate IDs add several
                        // parts. When partList is empty this comparison never runs, so a
                        // non-numeric PartID goes undetected. Otherwise int.Parse throws on it.
                        if (part.GetID() == int.Parse(partID))
                        {
                            //添加零件
                            relationPartList.Add(part);
                        }
                    }
                }
            }
            return relationPartList;
        }

        /// <summary>
        /// 获取动画信息
        /// </summary>
        /// <param name="relationAnimationPartNode"></param>
        /// <returns></returns>
        private List<SRelationAnimation> GetRelationAnimationParameter(XmlElement relationAnimationPartNode)
        {

            List<SRelationAnimation> relationAnimationList = new List<SRelationAnimation>();

            XmlNodeList childNodes = relationAnimationPartNode.ChildNodes;

            //遍历基本动画
            for (int i = 0; i < childNodes.Count; i++)
            {

                XmlNode childNode = childNodes.Item(i);
                XmlElement childElement = (XmlElement)childNode;

                //判断基本动画的节点
                if ("RelationAnimation".Equals(childElement.Name))
                {


                    //类型  0普通1一键
                    string type = "0";
                    // Falls back to "0" when the attribute is missing.
                    if (childElement.Attributes["Type"] != null)
                    {
                        type = childElement.Attributes["Type"].Value;
                    }

                    //动画Path
                    string pathID = childElement.Attributes["ProcessID"].Value;

                    //步骤ID
                    string stepID = "-1";
                    // A missing StepID becomes "-1" here, unlike the "0" the hotspot reader uses
                    // for animation actions.
                    if (childElement.Attributes["StepID"] != null)
                    {
                        stepID = childElement.Attributes["StepID"].Value;
                    }

                    // ProcessID read above is required, so a RelationAnimation without it throws.
                    SRelationAnimation relationAnimation = new SRelationAnimation(type, pathID, stepID);

                    relationAnimationList.Add(relationAnimation);

                }
            }
            return relationAnimationList;

        }

        /// <summary>
        /// 获取图片信息
        /// </summary>
        /// <param name="relationImageNode"></param>
        /// <returns></returns>
        private List<SRelationImage> GetRelationImageParameter(XmlElement relationImageNode)
        {
            List<SRelationImage> relationImageList = new List<SRelationImage>();

            XmlNodeList childNodes = relationImageNode.ChildNodes;

            //遍历关联图片
            for (int i = 0; i < childNodes.Count; i++)
            {
                XmlNode childNode = childNodes.Item(i);
                // Unlike the other element-name checks in this reader, the test below ignores
                // case, so "relationimage" also counts.
                XmlElement childElement = (XmlElement)childNode;

                //类型为RelationImage的节点
                if ("RelationImage".ToLower().Equals(childElement.Name.ToLower()))
                {
                    //图片存储路径
                    string filePath = childElement.Attributes["FilePath"].Value;
                    // FilePath and Name are both required.
                    string name = childElement.Attributes["Name"].Value;
                    // Name is passed first, then the file path, to match SRelationImage's
                    // constructor.
                    SRelationImage relationImage = new SRelationImage(name, filePath);
                    relationImageList.Add(relationImage);
                }
            }
            return relationImageList;
        }

    }
}
