/*
 * Holds the JSON data contracts for the meeting-info and file-upload replies, plus two static
 * helpers. GetFileMD5 hashes a local file into lowercase hex. UploadMeetingModel first posts the
 * model's metadata to the reference endpoint. It posts the file itself to the upload endpoint only
 * when that reply parses with the flag "1001".
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Windows;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Media.Media3D;
using ElviLio.SViewUser;

namespace ElviLio.Frame.Conference
{
    internal class MeetingUtility
    {
        #region-----------Json转换数据类（会议场景预约-http方式)-----------
        /// <summary>
        /// The DataMember names are the JSON keys on the wire. Properties can be renamed freely,
        /// but changing a Name stops that key from being read.
        /// </summary>
        [DataContract]
        public class MeetingInfoJson
        {
            /// <summary>
            /// 返回状态字符串
            /// </summary>
            [DataMember(Name = "return")]
            public string ResponseFlag { get; set; }

            /// <summary>
            /// 返回失败信息，发送token给服务器，一般都是token错误，需要重新登陆或者单点登陆服务器获取token
            /// </summary>
            [DataMember(Name = "msg")]
            public string FailureMsg { get; set; }

            /// <summary>
            /// 会议内容（指定模型）
            /// </summary>
            [DataMember(Name = "meeting")]
            public MeetingDetail meeting { get; set; }
        }

        /// <summary>
        /// 会议模型详细信息
        /// </summary>
        [DataContract]
        public class MeetingDetail
        {
            /// <summary>
            /// 会议状态 1:正常2:暂定3:结束
            /// </summary>
            [DataMember(Name = "meetingstate")]
            public string MeetingState { get; set; }

            /// <summary>
            /// 模型的id,只能是文件id
            /// </summary>
            [DataMember(Name = "modelid")]
            public string ModelId { get; set; }

            /// <summary>
            /// 模型文件名
            /// </summary>
            [DataMember(Name = "modelname")]
            public string ModelName { get; set; }

            /// <summary>
            /// 模型md5
            /// </summary>
            [DataMember(Name = "modelmd5")]
            public string ModelMd5 { get; set; }
        }
        #endregion

        #region-----------Json转换数据类（资源上传-http方式)-----------
        /// <summary>
        /// Parsed from the reply of the reference call. Only ResponseFlag is read in this file,
        /// where it is compared with "1001".
        /// </summary>
        [DataContract]
        public class UploadResJson
        {
            /// <summary>
            /// 返回状态字符串
            /// </summary>
            [DataMember(Name = "return")]
            public string ResponseFlag { get; set; }

            /// <summary>
            /// 返回失败信息，发送token给服务器，一般都是token错误，需要重新登陆或者单点登陆服务器获取token
            /// </summary>
            [DataMember(Name = "msg")]
            public string FailureMsg { get; set; }

            /// <summary>
            /// 返回的文件ID
            /// </summary>
            [DataMember(Name = "fileid")]
            public string FileId { get; set; }
        }
        #endregion


        /// <summary>
        /// Streams the file through MD5 and writes each of the 16 hash bytes as two lowercase hex
        /// digits, giving 32 characters. For example, byte 0x0A becomes "0a". A path that does not
        /// exist makes OpenRead throw.
        /// </summary>
        static public string GetFileMD5(string filepath)
        {
            // Any path starting with "http", including "https", is not hashed and yields an empty
            // string.
            if (filepath.StartsWith("http")) return "";

            StringBuilder sb = new StringBuilder();
            using (MD5 md5Hash = MD5.Create())
            {
                using (FileStream fs = System.IO.File.OpenRead(filepath))
                {
                    byte[] bytearr = md5Hash.ComputeHash(fs);
                    foreach (var item in bytearr)
                    {
                        sb.Append(item.ToString("x2"));
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Uploads the meeting's model to the cloud service in the user space's upload form: the
        /// reference check, then the file itself when the service does not hold it yet. The meeting
        /// id goes with it, so that meeting/info names this model and meeting/download sends it.
        /// </summary>
        static public void UploadMeetingModel(string serviceUrl, string onlineId, string meetingId, string filePath, string md5)
        {
            string fileName = Path.GetFileName(filePath);
            HttpUploader http = new HttpUploader();
            http.SetFieldValue("online_id", onlineId);
            http.SetFieldValue("meetingid", meetingId);
            http.SetFieldValue("file_md5sum", md5);
            // The size comes from the local file, so filePath must point to an existing file even
            // for the reference call.
            http.SetFieldValue("file_size", new FileInfo(filePath).Length.ToString());
            http.SetFieldValue("file_name", fileName);
            // The file name is sent under both "file_name" and "name".
            http.SetFieldValue("name", fileName);
            string result;
            // Because of &&, the reply is parsed only when Upload returns true. A failed request,
            // or any flag other than "1001", ends the method without a second request, and the
            // caller is not told either way.
            if (http.Upload(serviceUrl + "userspace/files/reference", out result)
                && JSONHelper.ParseFromJson<UploadResJson>(result).ResponseFlag == "1001")
            {
                // Adds the file part and folder id to the uploader that was set up for the
                // reference call. The reply to this second upload is not checked.
                http.SetFile("modelfile", filePath);
                http.SetFieldValue("folder_id", "0");
                http.Upload(serviceUrl + "userspace/files/upload", out result);
            }
        }

    }

}
