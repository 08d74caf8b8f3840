/*
 * Builds and sends a multipart/form-data POST by hand. SetFieldValue and SetFile collect text
 * fields and file paths in two dictionaries. Upload then writes each field part, each file part
 * with its bytes streamed from disk, and a closing boundary, and returns the response body. Field
 * and file names must be unique within an instance, because Add throws on a repeated key; Clear
 * empties both dictionaries so the instance can build another request. On a WebException the
 * exception message is returned in place of the response text and the result is false.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace ElviLio.SViewUser
{
    /// <summary>
    /// 上传文件类
    /// </summary>
    public class HttpUploader
    {
        private Dictionary<string, string> formFieldDic = new Dictionary<string, string>();
        private Dictionary<string, string> formFileDic = new Dictionary<string, string>();
        private Encoding encoding = Encoding.UTF8;

        /// <summary>
        /// 上传文件类的构造函数
        /// </summary>
        public HttpUploader()
        {
        }

        /// <summary>
        /// 执行文件上传
        /// </summary>
        /// <param name="requestUrl">接收文件的URL地址</param>
        /// <param name="responseText">服务器端返回的字符串信息</param>
        /// <returns>成功返回true，失败返回false</returns>
        public bool Upload(string requestUrl, out string responseText)
        {
            responseText = "";
            string paramString = "";
            // The boundary is a run of dashes plus the current tick count in hex, so it changes on
            // each call.
            string boundary = "---------------------------" + System.DateTime.Now.Ticks.ToString("x");
            WebResponse response = null;
            if (string.IsNullOrEmpty(requestUrl))
            {
                return false;
            }

            try
            {
                //构造request请求
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(requestUrl);

                request.ContentType = "multipart/form-data; boundary=" + boundary;
                request.Method = "POST";
                request.KeepAlive = true;
                Stream requestStream = request.GetRequestStream();

                int fieldItemCount = formFieldDic.Keys.Count;
                int fieldItemInfoIndex = 1;
                foreach (KeyValuePair<string, string> kv in formFieldDic)
                {
                    string key = kv.Key;
                    string value = kv.Value;

                    string item_info = "--" + boundary + "\r\nContent-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}\r\n";
                    // The last field leaves out its trailing CRLF, because every file header and
                    // the tail begin with one. For example, with two fields, field one ends in
                    // CRLF, field two does not, and the part that follows supplies the line break.
                    if (fieldItemInfoIndex == fieldItemCount)
                    { item_info = "--" + boundary + "\r\nContent-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}"; }

                    string item = string.Format(item_info, key, value);
                    byte[] itemBytes = encoding.GetBytes(item);
                    requestStream.Write(itemBytes, 0, itemBytes.Length);

                    paramString += item;
                    fieldItemInfoIndex++;
                }

                foreach (KeyValuePair<string, string> kv in formFileDic)
                {
                    string key = kv.Key;       //上传域的名称
                    string file = kv.Value;    //本地文件的路径

                    string fileName = (new FileInfo(file)).Name;   //获得文件名称

                    // Every file part is sent as application/octet-stream, with only the file's
                    // name, not its full path, in the filename parameter.
                    string head_info = "\r\n--" + boundary + "\r\nContent-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\nContent-Type: {2}\r\n\r\n";
                    string head = string.Format(head_info,
                                                key,
                                                fileName,
                                                "application/octet-stream");
                    byte[] headBytes = encoding.GetBytes(head);
                    requestStream.Write(headBytes, 0, headBytes.Length);

                    paramString += head;

                    FileStream fileStream = new FileStream(file, FileMode.Open, FileAccess.Read);
                    // Copies the file in 409600-byte chunks, so the whole file is never held in
                    // memory at once.
                    byte[] bytes = new byte[409600];
                    int readedSize = 0;
                    while ((readedSize = fileStream.Read(bytes, 0, bytes.Length)) != 0)
                    {
                        requestStream.Write(bytes, 0, readedSize);
                    }
                    fileStream.Close();

                    paramString += file;
                }

                // The closing boundary carries the extra "--" that ends the multipart body.
                string tail = "\r\n--" + boundary + "--\r\n";
                byte[] tailBytes = encoding.GetBytes(tail);
                requestStream.Write(tailBytes, 0, tailBytes.Length);

                paramString += tail;

                // The request stream has to be closed before GetResponse sends the request and
                // waits for the reply.
                requestStream.Close();


                response = request.GetResponse();
                Stream responseStream = response.GetResponseStream();
                StreamReader sReader = new StreamReader(responseStream);
                responseText = sReader.ReadToEnd();

                return true;
            }
            catch (WebException ex)
            {
                // Only WebException is caught here. Other errors, such as a missing file,
                // propagate to the caller.
                responseText = ex.Message;
            }
            finally
            {
                if (response != null)
                {
                    response.Close();
                }
            }

            return false;
        }

        /// <summary>
        /// 设置表单域的值
        /// </summary>
        public void SetFieldValue(string fieldName, string fieldValue)
        {
            // Dictionary.Add throws ArgumentException if the same field name was already set.
            formFieldDic.Add(fieldName, fieldValue);
        }

        /// <summary>
        /// 设置上传文件的路径
        /// </summary>
        public void SetFile(string fieldName, string filePath)
        {
            formFileDic.Add(fieldName, filePath);
        }

        /// <summary>
        /// 清空信息，可以让此实例重复使用
        /// </summary>
        public void Clear()
        {
            formFieldDic.Clear();
            formFileDic.Clear();
        }
    }
}
