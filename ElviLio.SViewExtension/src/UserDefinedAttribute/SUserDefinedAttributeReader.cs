/*
 * Loads user-defined attributes into the shared manager, either from the attribute entry inside a
 * zip-format model archive (ReadFile) or from a standalone file whose extension is "attribute"
 * (ReadFile2). Either way the content is buffered in a MemoryStream, the manager is cleared unless
 * insert mode is on, and the text is parsed as JSON shaped like {"Instances":[{"id":...,
 * "title":"value", ...}]}. In insert mode, each id is increased by SIDCreator.GetSVLIDOffset().
 * ReadFile ignores archive errors, and both methods ignore parsing errors and return 0.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Ionic.Zip;
using Newtonsoft.Json.Linq;
using M3DCLI;

namespace ElviLio.SViewExtension.UserDefinedAttribute
{
    public class SUserDefinedAttributeReader
    {
        private SUserDefinedAttributeManager _userDefinedAttributeManager;
        private string svlxFile;

        private string attributeFile;
        private string attributeFileName;
        private MemoryStream attributeStream;

        private bool _bIsInsertMode;
        public SUserDefinedAttributeReader(string fileName,bool bIsInsertMode)
        {
            _bIsInsertMode = bIsInsertMode;
            svlxFile = fileName;
            _userDefinedAttributeManager = SUserDefinedAttributeManager.GetUserDefinedAttributeManager();
        }

        public int ReadFile()
        {
            int iRet = 0;
            //获取svlx中的attribute文件
            attributeFile = svlxFile.Substring(0, svlxFile.LastIndexOf('.')) + ".attribute";
            // Takes the file-name part after the last backslash, so "dir\model.svlx" gives
            // "model.attribute". Only '\' is treated as a separator.
            attributeFileName = attributeFile.Substring(attributeFile.LastIndexOf('\\') + 1,
                attributeFile.Length - attributeFile.LastIndexOf('\\') - 1);
            try
            {
                using (ZipFile zipFile = new ZipFile(svlxFile, Encoding.UTF8))
                {
                    ICollection<ZipEntry> entrys = zipFile.Entries;
                    ZipEntry entry = null;
                    // Takes the first entry, in archive order, that is either named exactly like
                    // that file or has any name ending in ".attribute".
                    foreach (ZipEntry entryTemp in entrys)
                    {
                        string fileExt = entryTemp.FileName.Substring(entryTemp.FileName.LastIndexOf('.') + 1,
                              entryTemp.FileName.Length - entryTemp.FileName.LastIndexOf('.') - 1);

                        if (entryTemp.FileName == attributeFileName || fileExt == "attribute")
                        {
                            entry = entryTemp;
                            break;
                        }

                    }
                    if (entry != null)
                    {
                        attributeStream = new MemoryStream();
                        // The entry is extracted into memory so the archive can be closed before
                        // parsing.
                        entry.Extract(attributeStream);
                    }
                }
            }
            catch (Exception)
            {	//文件不是zip格式
            }

            // The clear happens even when no entry was found or the archive could not be opened. A
            // normal load of an archive without attributes therefore leaves the manager empty.
            if (_bIsInsertMode == false)
            {
                _userDefinedAttributeManager.Clear();
            }
            InitAttribute();
            return iRet;
        }

        public int ReadFile2()
        {
            int iRet = 0;
            attributeStream = null;

            // The extension must match exactly and case-sensitively. For any other file the stream
            // stays null, so outside insert mode only the clear takes effect.
            if (svlxFile.Substring(svlxFile.LastIndexOf('.') + 1) == "attribute")
            {
                attributeStream = new MemoryStream();
                FileStream fileStream = new FileStream(svlxFile, FileMode.Open, FileAccess.Read);
                Byte[] bytes = new Byte[fileStream.Length];
                fileStream.Read(bytes, 0, (int)fileStream.Length);
                attributeStream.Write(bytes, 0, (int)fileStream.Length);
                fileStream.Close();
            }

            if (_bIsInsertMode == false)
            {
                _userDefinedAttributeManager.Clear();
            }
            InitAttribute();
            return iRet;
        }
        private int InitAttribute()
        {
            int iRet = 0;
            if (attributeStream != null)
            {	//文件存在
                // Rewinds the stream, because writing or extracting leaves its position at the
                // end.
                attributeStream.Seek(0, SeekOrigin.Begin);
                StreamReader streamReader = new StreamReader(attributeStream);
                string strAttrContent = streamReader.ReadToEnd();

                InitAttributeByJson(strAttrContent);
            }

            return iRet;
        }

        public void InitAttributeByJson(string attributeJson)
        {
            try
            {
                // An empty string returns early. A null string, malformed JSON, a missing
                // "Instances" array or a bad id ends the loop through the catch, keeping any
                // attributes already added from earlier nodes.
                if (attributeJson.Equals(""))
                    return;

                JObject jsonObject = JObject.Parse(attributeJson);
                JArray jsonArray = (JArray)jsonObject["Instances"];
                foreach (JObject node in jsonArray)
                {
                    int iRes = InitAttribute(node);
                }
            }
            catch (Exception)
            { }
        }
        private int InitAttribute(JObject instanceAttributesObject)
        {
            var iRet = 0;
            var count= instanceAttributesObject.Count;
            // Every property except "id" becomes one attribute, titled by the property name and
            // holding the value's text form. For example, {"id":"3","Color":"red"} with an offset
            // of 100 in insert mode adds Color=red to instance 103.
            foreach (JProperty attr in instanceAttributesObject.Children())
            {
                if (attr.Name == "id")
                    continue;

                int _offset = 0;
                if (_bIsInsertMode)
                {
                    _offset = SIDCreator.GetSVLIDOffset();
                }
                int id = (int)Convert.ToUInt32(instanceAttributesObject["id"]
                                             .ToString()) + _offset;
                _userDefinedAttributeManager.AddInstanceAttribute(id,
                    attr.Name, attr.Value.ToString());         
            }

            return iRet;
        }
    }
}
