/*
 * Serializes every instance in the shared attribute manager to JSON and writes it to a temporary
 * ".attribute" file next to the model archive. It then replaces any ".attribute" entries inside
 * the archive with that file. The JSON holds a version string and an "Instances" array with one
 * object per instance: its id plus one property per attribute title. WriteFile returns 0 on
 * success and -1 if the archive step fails, and the temporary file is deleted afterwards in both
 * cases.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Ionic.Zip;
using Newtonsoft.Json.Linq;

namespace ElviLio.SViewExtension.UserDefinedAttribute
{
    public class SUserDefinedAttributeWriter
    {
        private SUserDefinedAttributeManager _attributeManager;
        private string svlxFileName;
        private string attributeFile;
        private string attributeFileName;

        public SUserDefinedAttributeWriter(string fileName)
        {
            svlxFileName = fileName;
            _attributeManager = SUserDefinedAttributeManager.GetUserDefinedAttributeManager();
           
        }
        public int WriteFile()
        {
            int iRet = 0;
            // The temporary file path is the archive path with its extension replaced, so
            // "dir\model.svlx" gives "dir\model.attribute".
            attributeFile = svlxFileName.Substring(0, svlxFileName.LastIndexOf('.')) + ".attribute";
            attributeFileName = attributeFile.Substring(attributeFile.LastIndexOf('\\') + 1,
                attributeFile.Length - attributeFile.LastIndexOf('\\') - 1);

            JObject jsonObject = new JObject();
	 
            jsonObject.Add("version", new JValue("2.0.0"));   // JValue代表你要添加的值类型
 
            //Instances
            JArray attributes = new JArray();//（1）JArray里放的可以随便放，只要是json这种略过标准的可以放进去
 
            //以下开始构造jsonObject1节点
            foreach (var sv in _attributeManager.GetInstancesAttributes())
            {
                JObject jsonObject1 = new JObject(); //（2）JObject所有的属性值（在这里理解为key）都是对象
                // The id is written as a JSON number. The reader converts the token's text, so it
                // accepts this form.
                jsonObject1.Add("id", new JValue(sv.Key));
                
                foreach (KeyValuePair<string, SUserDefinedAttribute> attributesValue in sv.Value)
                {
                    // Titles must not be "id": JObject.Add throws on a repeated property name, and
                    // the reader skips "id" when loading.
                    jsonObject1.Add(attributesValue.Key, attributesValue.Value.attributeValue);
                }
                attributes.Add(jsonObject1);
            }
           
            jsonObject.Add("Instances", attributes);
           
            string json = jsonObject.ToString();  //这条语句是将jsonObject转换成字符串，返回给变量json 
            File.WriteAllText(attributeFile,json);
            //将attribute文件添加至svlx中
            iRet = AddFileToSVLX();
            return iRet;
        }
        /// <summary>
        /// 奖attribute文件添加至svlx中
        /// </summary>
        /// <returns></returns>
        private int AddFileToSVLX()
        {
            int iRet = 0;
            try
            {
                using (ZipFile zipFile = new ZipFile(svlxFileName, Encoding.UTF8))
                {
                    // Only entries ending in ".attribute" are removed. The new file is then added
                    // at the archive root and the archive is saved in place.
                    if (File.Exists(attributeFile))
                    {
                        RemoveFile(zipFile, "attribute");
                        zipFile.AddFile(attributeFile, "./");
                        zipFile.Save();
                    }
                }
            }
            catch (Exception)
            {
                iRet = -1;
            }
            // Runs after the catch, so the temporary file is removed whether or not the archive
            // update succeeded.
            File.Delete(attributeFile);
            return iRet;
        }
        /// <summary>
        /// 如果压缩文件中已经存在，则先删除
        /// </summary>
        private void RemoveFile(ZipFile zipFile, string fileExt)
        {
            ICollection<ZipEntry> entrys = zipFile.Entries;
            List<ZipEntry> RemoveEntryCol = new List<ZipEntry>();
            foreach (ZipEntry entry in entrys)
            {
                // The extension is the text after the last dot, compared case-sensitively. A name
                // without a dot is compared whole.
                string fileExt1 = entry.FileName.Substring(entry.FileName.LastIndexOf('.') + 1,
                              entry.FileName.Length - entry.FileName.LastIndexOf('.') - 1);

                if (fileExt1 == fileExt)
                {
                    RemoveEntryCol.Add(entry);
                }

            }
            // Matches are collected first and removed afterwards, so the archive's entry
            // collection is not modified while it is being enumerated.
            foreach (ZipEntry entry in RemoveEntryCol)
            {
                zipFile.RemoveEntry(entry);
            }
        }
    }
}
