/*
 * Holds a two-level material category template in memory and keeps it in sync with a JSON file.
 * Load clears the dictionary and parses the file at Path. It turns each object under
 * materialCategroys into an SMaterialCategroyData keyed by its name, with nested
 * SMaterialCategroyDeatilData entries for sub-categories. Callers then add, remove or update
 * categories and sub-categories through the manager. Write serialises the whole dictionary back to
 * Path using the keys Load reads, so a written file can be loaded again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using System.IO;
using M3DCLI;
using System.Windows;

namespace ElviLio.Base.Extern
{

    /// <summary>
    /// 材质中心的数据类
    /// </summary>
    public class SMaterialCategroyData
    {
        public SMaterialCategroyData()
        {
        }

        private string _name;
        /// <summary>
        /// Used by the manager as the dictionary key when a category is loaded or added.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Starts as an empty list so Load and callers can add to it without a null check; the
        /// setter can swap in another list.
        /// </summary>
        private List<SMaterialCategroyDeatilData> _detailList = new List<SMaterialCategroyDeatilData>();
        public List<SMaterialCategroyDeatilData> DetailList
        {
            get { return _detailList; }
            set { _detailList = value; }
        }

        private string _displayName;
        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        /// <summary>
        /// Plain strings read from the category's categroy array and written back unchanged; the
        /// manager does not interpret them.
        /// </summary>
        private List<string> _categroyList = new List<string>();
        public List<string> CategroyList
        {
            get { return _categroyList; }
            set { _categroyList = value; }
        }

        /// <summary>
        /// Optional in the file at this level; a category without the key keeps false.
        /// </summary>
        private bool _isSysTemplate;
        public bool IsSysTemplate
        {
            get { return _isSysTemplate; }
            set { _isSysTemplate = value; }
        }
    }

    public class SMaterialCategroyDeatilData
    {
        public SMaterialCategroyDeatilData()
        {
        }

        private string _detailName;
        public string DetailName
        {
            get { return _detailName; }
            set { _detailName = value; }
        }

        /// <summary>
        /// Replaced as a whole by UpdateMaterialCategroyData when an incoming sub-category has the
        /// same DetailName.
        /// </summary>
        private List<string> _detailCategroyList = new List<string>();
        public List<string> DetailCategroyList
        {
            get { return _detailCategroyList; }
            set { _detailCategroyList = value; }
        }

        private string _displayDetailName;
        /// <summary>
        /// 显示名称
        /// </summary>
        public string DisplayDetailName
        {
            get { return _displayDetailName; }
            set { _displayDetailName = value; }
        }

        private bool _isSysTemplate;
        public bool IsSysTemplate
        {
            get { return _isSysTemplate; }
            set { _isSysTemplate = value; }
        }
    }

    public class SMaterialCategroyManager
    {
        /// <summary>
        /// Keyed by category name; the property exposes this same instance, so callers changing it
        /// change what Write saves.
        /// </summary>
        private Dictionary<string, SMaterialCategroyData> m_templateMaterials;
        public Dictionary<string, SMaterialCategroyData> TemplateMaterials
        {
            get { return m_templateMaterials; }
        }

        private SResourceManager resourceManager;
        /// <summary>
        /// 材质中心管理构造函数
        /// </summary>
        /// <param name="resmgr"></param>
        public SMaterialCategroyManager(SResourceManager resmgr)
        {
            resourceManager = resmgr;
            m_templateMaterials = new Dictionary<string, SMaterialCategroyData>();
        }
        /// <summary>
        /// Defaults to data\materialTemplate\materialCategroy.material under the application base
        /// directory; Load and Write both use whatever Path holds at call time.
        /// </summary>
        private string path = AppDomain.CurrentDomain.BaseDirectory + @"data\materialTemplate\materialCategroy.material";
        public string Path
        {
            get { return path; }
            set { path = value; }
        }

        /// <summary>
        /// 加载材质中心模板文件
        /// </summary>
        /// <returns></returns>
        public bool Load()
        {
            bool bRet = true;
            // Clearing first means that after a failed load the dictionary holds only the
            // categories processed before the failure, or none.
            m_templateMaterials.Clear();
            // ReadFile runs outside the try, so a missing or unreadable file raises an exception
            // to the caller rather than returning false.
            String input = ReadFile(Path);

            try
            {
                JObject jsonObject = JObject.Parse(input);
                JArray materialsArray = null;

                if (jsonObject["materialCategroys"] != null)
                {
                    materialsArray = (JArray)jsonObject["materialCategroys"];
                }

                // A file without a materialCategroys array leaves the dictionary empty and returns
                // false.
                if (materialsArray == null)
                    return false;


                // Each element is cast to JObject; a non-object element, or a category missing a
                // required key, throws and the catch turns it into false.
                foreach (JObject value in materialsArray)
                {
                    this.ProcessMaterial(value);
                }

            }
            catch (Exception)
            {
                return false;
            }

            return bRet;
        }

        /// <summary>
        /// 读取文件
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private string ReadFile(string path)
        {
            StreamReader sr = new StreamReader(path, Encoding.UTF8);
            string json = sr.ReadToEnd();
            sr.Close();
            return json;
        }

        /// <summary>
        /// 处理材质中心文件中的每一个材质数据
        /// </summary>
        /// <param name="materialObject"></param>
        private void ProcessMaterial(JObject materialObject)
        {
            SMaterialCategroyData newMaterialData = new SMaterialCategroyData();

            // name and displayName are required: a missing key gives a null string, the ToString
            // call throws, and Load reports false.
            String name = ((string)materialObject["name"]).ToString();
            newMaterialData.Name = name;
            newMaterialData.DisplayName = ((String)materialObject["displayName"]).ToString();

            if (materialObject["IsSysTemplate"] != null)
                newMaterialData.IsSysTemplate = (bool)materialObject["IsSysTemplate"];

            JArray detailMaterialArray = null;
            if (materialObject["detailMaterial"] != null)
            {
                detailMaterialArray = (JArray)materialObject["detailMaterial"];
            }

            // categroy and detailMaterial are optional; when either is absent the matching list
            // stays empty.
            JToken[] categroys = null;
            if (materialObject["categroy"] != null)
            {
                categroys = ((JArray)materialObject["categroy"]).ToArray();
            }

            if (categroys != null)
            {
                foreach (var categroy in categroys)
                {
                    string strCat = (string)categroy;
                    newMaterialData.CategroyList.Add(strCat);
                }
            }


            if (detailMaterialArray != null)
            {
                foreach (JObject detailObject in detailMaterialArray)
                {
                    SMaterialCategroyDeatilData detailData = ProcessCategoryData(detailObject);
                    newMaterialData.DetailList.Add(detailData);
                }
            }

            // Indexer assignment lets a later category with the same name replace an earlier one
            // instead of throwing.
            m_templateMaterials[name] = newMaterialData;
        }

        /// <summary>
        /// 处理材质中心文件中详细材质部分
        /// </summary>
        /// <param name="materialObject"></param>
        /// <returns></returns>
        private SMaterialCategroyDeatilData ProcessCategoryData(JObject materialObject)
        {
            SMaterialCategroyDeatilData data = new SMaterialCategroyDeatilData();

            // Every sub-category key is read without a presence check, so detailName,
            // displayDetailName, IsSysTemplate and detailCategroy must all exist or the exception
            // ends Load with false.
            String name = ((string)materialObject["detailName"]).ToString();
            data.DetailName = name;
            data.DisplayDetailName = ((String)materialObject["displayDetailName"]).ToString();

            data.IsSysTemplate = (bool)materialObject["IsSysTemplate"];
            JToken[] categroys = ((JArray)materialObject["detailCategroy"]).ToArray();

            foreach (var categroy in categroys)
            {
                string strCat = (string)categroy;
                data.DetailCategroyList.Add(strCat);
            }

            return data;
        }


        /// <summary>
        /// Adds or replaces by Name, so a category with the same name is overwritten; always
        /// returns true.
        /// </summary>
        public bool AddMaterialCategroyData(SMaterialCategroyData categroyData)
        {
            bool bRet = true;
            string strName = categroyData.Name;
            this.m_templateMaterials[strName] = categroyData;

            return bRet;
        }

        //删除材质模板中的指定分类
        public void RemoveCatogryData(String key)
        {
            // Unknown keys are ignored.
            if (m_templateMaterials.ContainsKey(key))
            {
                m_templateMaterials.Remove(key);
            }
        }

        /// <summary>
        /// Removes only the first sub-category whose DetailName equals key; returning right after
        /// Remove ends the loop before the changed list is enumerated again. An unknown category or
        /// detail name does nothing.
        /// </summary>
        public void RemoveCatogryDetailData(String catogryKey, String key)
        {
            if (m_templateMaterials.ContainsKey(catogryKey))
            {
                SMaterialCategroyData catogryData = m_templateMaterials[catogryKey];
                if (catogryData != null && catogryData.DetailList.Count >= 0)
                {
                    foreach (var detailData in catogryData.DetailList)
                    {
                        if (detailData.DetailName == key)
                        {
                            catogryData.DetailList.Remove(detailData);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Changes only the sub-category lists of an existing category. Stored sub-categories
        /// matched by DetailName receive the incoming DetailCategroyList object itself, so later
        /// edits to it show in the stored data. Example: stored A and B, incoming A and C gives A
        /// the new list, B keeps its own, and C is ignored. Names, display names and the category
        /// list are not applied, and an unknown category name does nothing.
        /// </summary>
        public void UpdateMaterialCategroyData(SMaterialCategroyData categroyData)
        {
            string strName = categroyData.Name;
            if (this.m_templateMaterials.ContainsKey(strName))
            {
                SMaterialCategroyData data = m_templateMaterials[strName];
                if (data != null)
                {
                    foreach (var item in data.DetailList)
                    {
                        // SingleOrDefault throws when two incoming sub-categories share a name.
                        // When none matches, the stored sub-category keeps its list.
                        var data1 = categroyData.DetailList.SingleOrDefault((p) => { return p.DetailName == item.DetailName; });
                        if (data1 != null)
                            item.DetailCategroyList = data1.DetailCategroyList;
                    }
                }
            }
        }

        /// <summary>
        ///把当前的材质分类信息保存到默认路径上
        /// </summary>
        /// <returns></returns>
        public bool Write()
        {
            bool bRet = true;

            JObject jsonObject = new JObject();
            JArray materialArray = new JArray();
            foreach (KeyValuePair<string, SMaterialCategroyData> templateMaterial in m_templateMaterials)
            {
                String key = templateMaterial.Key;
                SMaterialCategroyData value = templateMaterial.Value;

                JObject oneMaterialObject = new JObject();
                // The dictionary key, not value.Name, is written as name, so if the two differ the
                // category is saved under the key.
                oneMaterialObject.Add("name", key);
                oneMaterialObject.Add("displayName", value.DisplayName);
                // IsSysTemplate is always written, so a reloaded file carries the flag even though
                // it is optional on input at this level.
                oneMaterialObject.Add("IsSysTemplate", value.IsSysTemplate);

                JArray categroysArray = new JArray();
                foreach (var categroy in value.CategroyList)
                {
                    categroysArray.Add(categroy);
                }
                oneMaterialObject.Add("categroy", categroysArray);


                JArray detailMaterialArray = new JArray();
                foreach (SMaterialCategroyDeatilData detailValue in value.DetailList)
                {
                    JObject oneDetailMaterialObject = new JObject();
                    JArray categroyDetailArray = new JArray();

                    oneDetailMaterialObject.Add("detailName", detailValue.DetailName);
                    oneDetailMaterialObject.Add("displayDetailName", detailValue.DisplayDetailName);
                    // Every sub-category key Load requires is written, with empty arrays for empty
                    // lists, so the output satisfies ProcessCategoryData.
                    oneDetailMaterialObject.Add("IsSysTemplate", detailValue.IsSysTemplate);

                    foreach (var categroy in detailValue.DetailCategroyList)
                    {
                        categroyDetailArray.Add(categroy);
                    }

                    oneDetailMaterialObject.Add("detailCategroy", categroyDetailArray);

                    detailMaterialArray.Add(oneDetailMaterialObject);
                }

                oneMaterialObject.Add("detailMaterial", detailMaterialArray);

                materialArray.Add(oneMaterialObject);
            }

            jsonObject.Add("materialCategroys", materialArray);
            string outputJson = jsonObject.ToString();


            // Overwrites the file at Path; write errors are not caught, so the method either
            // throws or returns true.
            File.WriteAllText(Path, outputJson);
            return bRet;
        }
    }
}
