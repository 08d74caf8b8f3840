/*
 * Defines the data shapes exchanged as JSON with a remote service and kept as local settings, plus
 * a few WPF-facing view models. Most response classes pair a "return" flag with a "msg" failure
 * text, then add call-specific fields or a nested list of plain item classes. Classes marked
 * [DataContract] use [DataMember(Name=...)] to map JSON keys onto differently named C# members and
 * leave unmarked members out, while plain classes use their property names as keys. Only
 * CloudModelSv3D has logic: its computed properties format a tooltip and substitute a bundled icon
 * for a missing image URL.
 */
namespace ElviLio.Frame {
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Media.Imaging;
    using ElviLio.SViewUser;

    /// <summary>
    /// Token fields keep the lowercase wire names, so a name-based deserializer can fill them
    /// without attributes; expires_in is numeric, while remind_in is kept as a string.
    /// </summary>
    public class WeiboAccessToken
    {
        public string access_token { get; set; }

        public string remind_in { get; set; }

        public int expires_in { get; set; }

        public string uid { get; set; }
    }
    /*************~微博请求~**************************/
    public class WeiboUser
    {
        /// <summary>
        /// The numeric id is a long, so values beyond the int range are kept; idstr is a separate
        /// string field beside it.
        /// </summary>
        public long id { get; set; }

        public string idstr { get; set; }

        public string screen_name { get; set; }

        public string name { get; set; }

        public string province { get; set; }

        public string city { get; set; }

        public string location { get; set; }

        public string description { get; set; }

        public string url { get; set; }

        public string profile_image_url { get; set; }

        public string profile_url { get; set; }

        public string gender { get; set; }
    }
    //注册json格式
    [DataContract]
    public class RegisterJson
    {
        /// <summary>
        /// The key "return" is a C# keyword, so it is mapped onto ResponseFlag; the flag stays text
        /// and is never parsed to a number or bool here.
        /// </summary>
        [DataMember(Name = "return")]
        public string ResponseFlag { get; set; }
        [DataMember(Name = "msg")]
        public string FailureMsg { get; set; }
    }
    //请求校验验证码json
    [DataContract]
    public class ReqPhoneCodeJson
    {
        [DataMember(Name = "return")]
        public string ResponseFlag { get; set; }
        [DataMember(Name = "msg")]
        public string FailureMsg { get; set; }
        /// <summary>
        /// Adds one field to the shared return/msg pair, read from the key validate.
        /// </summary>
        [DataMember(Name = "validate")]
        public string Validate { get; set; }
    }
    /// <summary>
    /// A request body rather than a response: it has no attributes, so each property name is its
    /// own JSON key, and usertype is the only numeric member.
    /// </summary>
    public class RegisterUser
    {
        public string type { get; set; }
        public int usertype { get; set; }
        public string phone { get; set; }
        public string verify_code { get; set; }
        public string password { get; set; }
        public string email { get; set; }
        public string name { get; set; }
    }
    //登录json格式
    [DataContract]
    public class LoginJson
    {
        [DataMember(Name = "return")]
        public string ResponseFlag { get; set; }
        [DataMember(Name = "msg")]
        public string FailureMsg { get; set; }
        /// <summary>
        /// The key online_id maps to onlineid, so renaming this property does not change the wire
        /// format, but changing the Name string does.
        /// </summary>
        [DataMember(Name = "online_id")]
        public string onlineid { get; set; }
    }
    //个人信息json格式
    [DataContract]
    public class GetInfoJson
    {
        [DataMember(Name = "return")]
        public string ResponseFlag { get; set; }
        [DataMember(Name = "msg")]
        public string FailureMsg { get; set; }
        /// <summary>
        /// Profile fields keep their wire names as both member name and key; only the shared flag
        /// and message are renamed.
        /// </summary>
        [DataMember(Name = "user_id")]
        public string user_id { get; set; }

        [DataMember(Name = "name")]
        public string name { get; set; }
        [DataMember(Name = "nick_name")]
        public string nick_name { get; set; }
        [DataMember(Name = "image")]
        public string image { get; set; }
        [DataMember(Name = "email")]
        public string email { get; set; }
        [DataMember(Name = "phone")]
        public string phone { get; set; }
    }
    //个人信息更新json格式
    [DataContract]
    public class UpdataInfoJson
    {
        [DataMember(Name = "return")]
        public string ResponseFlag { get; set; }
        [DataMember(Name = "msg")]
        public string FailureMsg { get; set; }
    }
    //用户空间model

    [DataContract]
    public class UserSpaceJson
    {
        [DataMember(Name = "return")]
        public string ResponseFlag { get; set; }
        [DataMember(Name = "msg")]
        public string FailureMsg { get; set; }
        /// <summary>
        /// files and folders are public fields, not properties; the serializer still fills them
        /// because they carry [DataMember]. Either list stays null when its key is absent from the
        /// response.
        /// </summary>
        [DataMember(Name = "files")]
        public List<SpaceFilesJson> files;
        [DataMember(Name = "folders")]
        public List<SpaceFoldersJson> folders;
    }
    /// <summary>
    /// Item type inside the files array; with no [DataContract], its property names are the JSON
    /// keys, so they must match the service's spelling.
    /// </summary>
    public class SpaceFilesJson
    {
        public string id { get; set; }
        public string desc { get; set; }
        public string user_file_id { get; set; }
        public string file { get; set; }
        public string name { get; set; }
        public string img { get; set; }
        public string type { get; set; }
        public string size { get; set; }
        public string modify_time { get; set; }
        public string saveFilePath { get; set; }
        /// <summary>
        /// Holds a WPF BitmapImage object, separate from the img string that the JSON carries.
        /// </summary>
        public BitmapImage curImg
        {
            get; set;
        }
    }
    //下载文件Model
    public class DownLoadDataModel
    {
        /// <summary>
        /// A plain model with no serializer attributes that gathers file identity, display names,
        /// shareId and a downLoadType string, all as text.
        /// </summary>
        public string user_file_id { get; set; }
        public string file { get; set; }
        public string name { get; set; }
        public string img { get; set; }
        public string type { get; set; }
        public string ModelName { get; set; }
        public string ModelType { get; set; }
        public string shareId { get; set; }
        public string size { get; set; }
        public string saveFilePath { get; set; }
        public  string downLoadType { get; set; }
    }
    /// <summary>
    /// Item type inside the folders array, matched to JSON keys by property name, the same way as
    /// SpaceFilesJson.
    /// </summary>
    public class SpaceFoldersJson
    {
        public string id { get; set; }
        public string parent { get; set; }
        public string name { get; set; }
        public string modify_time { get; set; }
        //图片相对路径
        public string img { get; set; }
        public string size { get; set; }
        public BitmapImage curImg
        {
            get; set;
        }
    }
    //下载文件返回json格式
    [DataContract]
    public class DownLoadModelJson
    {
        /// <summary>
        /// The download reply repeats the file metadata under the shared return/msg pair; every
        /// field, size included, arrives as a string.
        /// </summary>
        [DataMember(Name = "return")]
        public string ResponseFlag { get; set; }
        [DataMember(Name = "msg")]
        public string FailureMsg { get; set; }
        [DataMember(Name = "id")]
        public string id { get; set; }
        [DataMember(Name = "type")]
        public string type { get; set; }
        [DataMember(Name = "img")]
        public string img { get; set; }
        [DataMember(Name = "file")]
        public string file { get; set; }
        [DataMember(Name = "name")]
        public string name { get; set; }
        [DataMember(Name = "size")]
        public string size { get; set; }
        [DataMember(Name = "desc")]
        public string desc { get; set; }
    }
    //判断是否存在文件及用户空间id
    [DataContract]
    public class SpaceUploadExist
    {
        [DataMember(Name = "return")]
        public string ResponseFlag { get; set; }
        [DataMember(Name = "msg")]
        public string FailureMsg { get; set; }
        /// <summary>
        /// user_file_id and model_id are renamed to PascalCase members here, unlike
        /// UploadReference, which keeps the keys as member names.
        /// </summary>
        [DataMember(Name = "user_file_id")]
        public string UserFileId { get; set; }
        /// <summary>
        /// The blank line below does not detach the attribute; it still applies to ModelId.
        /// </summary>
        [DataMember(Name = "model_id")]

        public string ModelId { get; set; }
    }
    /// <summary>
    /// Six members map to JSON keys; curImg, LocalFilePath, Tips and SafeImgUrl lack [DataMember],
    /// so the contract leaves them out of serialization.
    /// </summary>
    [DataContract]
    public class CloudModelSv3D
    {
        /// <summary>
        /// createtime
        /// </summary>
        [DataMember(Name = "createtime")]
        public string CreateTime
        {
            get;set;
        }

        /// <summary>
        /// id
        /// </summary>
        [DataMember(Name = "id")]
        public string ID
        {
            get;set;
        }

        /// <summary>
        /// imagefilepath
        /// </summary>
        [DataMember(Name = "imagefilepathX")]
        public string ImgUrl
        {
            // Read from the key imagefilepathX, not imagefilepath; SafeImgUrl returns this value
            // with a fallback for blanks.
            get;set;
        }

        /// <summary>
        /// model_name
        /// </summary>
        [DataMember(Name = "name")]
        public string ModelName
        {
            get;set;
        }

        /// <summary>
        /// sv3DSize2
        /// </summary>
        [DataMember(Name = "svlSize")]
        public string SizeStr
        {
            // Size comes from the key svlSize as text, and Tips shows it unchanged.
            get;set;
        }

        /// <summary>
        /// sv3Dfilepath
        /// </summary>
        [DataMember(Name = "svlfilepathX")]
        public string FileUrl
        {
            // Read from the key svlfilepathX; ToString returns this value.
            get;set;
        }
        public BitmapImage curImg
        {
            get;set;
        }
        /// <summary>
        /// 本地文件路径
        /// </summary>
        public string LocalFilePath
        {
            set;get;
        }
        /// <summary>
        /// Read-only tooltip text, rebuilt on each get from SizeStr and CreateTime with a CRLF
        /// between them. For example, SizeStr "12MB" gives a first line of "文件大小：12MB", then a line
        /// break and "创建时间：" followed by CreateTime. A null value formats as an empty string.
        /// </summary>
        public string Tips
        {
            get
            {
                return string.Format("文件大小：{0}\r\n创建时间：{1}", SizeStr, CreateTime);
            }
        }
        /// <summary>
        /// Returns ImgUrl unchanged when it has visible text. When ImgUrl is null, empty or
        /// whitespace, it returns a pack URI to sview_icon.png in the SViewFrame assembly instead.
        /// For example, an ImgUrl of " " yields that pack URI.
        /// </summary>
        public string SafeImgUrl
        {
            get
            {
                string realImg = this.ImgUrl;
                if (string.IsNullOrWhiteSpace(realImg))
                {
                    realImg = "pack://application:,,,/SViewFrame;Component/Image/sview_icon.png";
                }
                return realImg;
            }
        }

        /// <summary>
        /// Text display of the object shows FileUrl, and this returns null if FileUrl was never
        /// set.
        /// </summary>
        public override string ToString()
        {
            return this.FileUrl;
        }
    }
    public  class ShareComments
    {
        public string comment_id { get; set; }
        public string user_id { get; set; }
        public string user_img { get; set; }
        public string user_nickname { get; set; }
        public string content { get; set; }
        public string comment_time { get; set; }
    }
    
    public class ShareLikeNames
    {
        public string id { get; set; }
        public string like_user_name { get; set; }
        public string userId { get; set; }
    }
    //版本信息json格式
    public class VersionInfoJson
    {
        [DataMember(Name = "version")]
        public string Version { get; set; }
        [DataMember(Name = "return")]
        public string ResponseFlag { get; set; }
    }
    //用户分享数据json格式
    [DataContract]
    public class UserSharesModel
    {
        [DataMember(Name = "return")]
        public string ResponseFlag { get; set; }
        [DataMember(Name = "msg")]
        public string FailureMsg { get; set; }
        /// <summary>
        /// shareResources is a public field filled from the key of the same name; it stays null if
        /// the response lacks that key.
        /// </summary>
        [DataMember(Name = "shareResources")]
        public List<ShareResources> shareResources;
    }
    //上传会议室信息返回Json数据格式
    [DataContract]
    public class UploadConferenceInfoJson
    {
        [DataMember(Name = "return")]
        public string ResponseFlag { get; set; }
        [DataMember(Name = "msg")]
        public string FailureMsg { get; set; }
    }
    //获取会议信息返回Json数据格式
    [DataContract]
    public class GetConferenceInfoJson
    {
        [DataMember(Name = "return")]
        public string ResponseFlag { get; set; }
        [DataMember(Name = "msg")]
        public string FailureMsg { get; set; }
        /// <summary>
        /// Meeting is a nested object read from the key meeting; it is null when the key is absent.
        /// </summary>
        [DataMember(Name = "meeting")]
        public ConferenceInfoJson Meeting { get; set; }
    }
    /// <summary>
    /// 会议信息
    /// </summary>
    [DataContract]
    public class ConferenceInfoJson
    {
        /// <summary>
        /// Every member is renamed from a snake_case key, so the property names can change freely
        /// while the key strings must stay as they are.
        /// </summary>
        [DataMember(Name = "meeting_state")]
        public string MeetingState { get; set; }

        [DataMember(Name = "model_id")]
        public string ModelId { get; set; }

        [DataMember(Name = "model_name")]
        public string ModelName { get; set; }

        [DataMember(Name = "model_md5")]
        public string ModelMd5 { get; set; }

        [DataMember(Name = "model_path")]
        public string ModelPath { get; set; }
    }
    //渲染配置信息Json
    public class RenderConfig
    {
        /// <summary>
        /// Render settings are kept entirely as strings, so flags and numbers such as MsaaNum or
        /// RemoveSize must be parsed by whoever reads them. With no attributes, the property names
        /// are the keys inside the Render array.
        /// </summary>
        public string IsConRotate { get; set; }
        public string IsSimplityMode { get; set; }
        public string DrawDataBufferType { get; set; }
        public string IsMergeFace { get; set; }
        public string IsReadEdgeFlag { get; set; }
        public string IsRecalculateNormal { get; set; }
        public string IsHighPerformanceView { get; set; }
        public string IsUseLOD { get; set; }
        public string RemoveMode { get; set; }
        public string RemoveSize { get; set; }
        public string MeasureUnit { get; set; }
        public string PreSelect { get; set; }
        public string IsShowPMI { get; set; }
        public string MsaaNum { get; set; }
        public string GLES { get; set; }
        public string BackgroundImagePath { get; set; }
        /// <summary>
        /// 将fps显示到页面
        /// </summary>
        public string AllowShowFPS { get; set; }
    }
    //布局信息Json
    [DataContract]
    public class LayoutJson
    {
        /// <summary>
        /// Keys match the member names except ToolBar, which maps to Toolbar; every value is a
        /// string.
        /// </summary>
        [DataMember(Name = "MainMenu")]
        public string MainMenu { get; set; }
        [DataMember(Name = "AssemblyTree")]
        public string AssemblyTree { get; set; }
        [DataMember(Name = "ModelView")]
        public string ModelView { get; set; }
        [DataMember(Name = "ToolBar")]
        public string Toolbar { get; set; }
        [DataMember(Name = "TreeNodeVisible")]
        public string TreeNodeVisible { get; set; }
        [DataMember(Name = "AutoLeftToolbarWith")]
        public string AutoLeftToolbarWith { get; set; }
        [DataMember(Name = "LeftToolbarWith")]
        public string LeftToolbarWith { get; set; }
        [DataMember(Name = "LeftToolVrButton")]
        public string LeftToolVrButton { get; set; }
        [DataMember(Name = "LeftToolMettingButton")]
        public string LeftToolMettingButton { get; set; }
        [DataMember(Name = "RightShowAllMenu")]
        public string RightShowAllMenu { get; set; }
        /// <summary>
        /// 不显示加载进度条
        /// </summary>
        [DataMember(Name = "ShowReadProgressBar")]
        public string ShowReadProgressBar { get; set; }
    }
    /// <summary>
    /// 配置信息JSON
    /// </summary>
    [DataContract]
    public class SViewConfig
    {
        /// <summary>
        /// Each section is a list, so the configuration JSON holds an array under Render, Common
        /// and Layout; a missing section leaves its field null.
        /// </summary>
        [DataMember(Name = "Render")]
        public List<RenderConfig> render;
        [DataMember(Name = "Common")]
        public List<CommonConfig> common;
        [DataMember(Name = "Layout")]
        public List<LayoutJson> layout;
    }
    /// <summary>
    /// 其它配置参数
    /// </summary>
    public class CommonConfig
    {
        /// <summary>
        /// 连续旋转
        /// </summary>
        [DataMember(Name = "IsConRotate")]
        public string IsConRotate { get; set; }
        /// <summary>
        /// 外观模式
        /// </summary>
        [DataMember(Name = "ShowMode")]
        public string ShowMode { get; set; }
        /// <summary>
        /// 昵称
        /// </summary>
        [DataMember(Name = "nick_name")]
        public string nick_name { get; set; }
        /// <summary>
        /// 图片路径
        /// </summary>
        [DataMember(Name = "image")]
        public string image { get; set; }
        /// <summary>
        /// 邮箱地址
        /// </summary>
        [DataMember(Name = "email")]
        public string email { get; set; }
        /// <summary>
        /// 手机号
        /// </summary>
        [DataMember(Name = "phone")]
        public string phone { get; set; }
        /// <summary>
        /// 保存文件
        /// </summary>
        [DataMember(Name = "saveModelPath")]
        public string saveModelPath { get; set; }
        /// <summary>
        /// 保留本地文件
        /// </summary>
        [DataMember(Name = "keepLocalFile")]
        public string keepLocalFile { get; set; }
        /// <summary>
        /// 显示上次选择
        /// </summary>
        [DataMember(Name = "PreSelected")]
        public string PreSelected { get; set; }
        /// <summary>
        /// 异步加载Mesh
        /// </summary>
        [DataMember(Name = "AsynLoadMesh")]
        public string AsynLoadMesh { get; set; }
    }
    //个人空间上传素材返回json格式
    [DataContract]
    public class UploadReference
    {
        /// <summary>
        /// Unlike SpaceUploadExist, user_file_id and model_id keep their wire names as members;
        /// is_exist arrives as a string.
        /// </summary>
        [DataMember(Name = "return")]
        public string ResponseFlag { get; set; }
        [DataMember(Name = "msg")]
        public string FailureMsg { get; set; }
        [DataMember(Name = "is_exist")]
        public string is_exist { get; set; }
        [DataMember(Name = "user_file_id")]
        public string user_file_id { get; set; }
        [DataMember(Name = "model_id")]
        public string model_id { get; set; }
    }
    //上传统一格式json格式
    public class ConvertUploadRefence
    {
        /// <summary>
        /// This conversion upload reply adds a code field beside return and msg; userfileid and
        /// modelid are spelled without underscores, unlike UploadReference.
        /// </summary>
        [DataMember(Name = "return")]
        public string ResponseFlag { get; set; }
        [DataMember(Name = "msg")]
        public string FailureMsg { get; set; }
        [DataMember(Name = "userfileid")]
        public string userfileid { get; set; }
        [DataMember(Name = "modelid")]
        public string modelid { get; set; }
        [DataMember(Name = "code")]
        public string code { get; set; }
    }
    //统一格式文件返回Json格式
    public class UploadModelFile
    {
        /// <summary>
        /// Has the same fields as ConvertUploadRefence, minus the return flag.
        /// </summary>
        [DataMember(Name = "msg")]
        public string FailureMsg { get; set; }
        [DataMember(Name = "userfileid")]
        public string userfileid { get; set; }

        [DataMember(Name = "modelid")]
        public string modelid { get; set; }
        [DataMember(Name = "code")]
        public string code { get; set; }
    }
    //转换文件Json格式
    public class ConvertModelFile
    {
        /// <summary>
        /// The return value is named ReturnState here rather than ResponseFlag, and taskid carries
        /// a task identifier as a string.
        /// </summary>
        [DataMember(Name = "return")]
        public string ReturnState { get; set; }
        [DataMember(Name = "taskid")]
        public string taskid { get; set; }
        [DataMember(Name = "msg")]
        public string FailureMsg { get; set; }
        [DataMember(Name = "code")]
        public string code { get; set; }
    }

    [DataContract]
    public class NodeList
    {
        [DataMember(Name = "return")]
        public string ResponseFlag { get; set; }
        /// <summary>
        /// The outerlist array fills WebModelViews, whose ModelView elements are matched to keys by
        /// property name.
        /// </summary>
        [DataMember(Name = "outerlist")]
        public List<ModelView> WebModelViews { set; get; }
    }
    /// <summary>
    /// Items use the key image1 for their picture and keep every value, isactivated included, as a
    /// string.
    /// </summary>
    public class ModelView
    {
        public string id { get; set; }
        public string fileid { get; set; }
        public string isactivated { get; set; }
        public string modelid { get; set; }
        public string name { get; set; }
        public string image1 { get; set; }
        public string creatorid { get; set; }
        public string creator { get; set; }
        public string createtime { get; set; }
    }
    /// <summary>
    /// 会议列表
    /// </summary>
    [DataContract]
    public class TimConfList
    {
        [DataMember(Name = "return")]
        public string ResponseFlag { set; get; }

        /// <summary>
        /// The groups array fills TimConfs; each TimConf keeps state and isdelete as strings, so
        /// callers compare text rather than booleans.
        /// </summary>
        [DataMember(Name = "groups")]
        public List<TimConf> TimConfs { get; set; }
    }
    public class TimConf
    {
        public string id { get; set; }
        public string userid { get; set; }
        public string host { get; set; }
        public string createtime { get; set; }
        public string isdelete { get; set; }
        public string name { get; set; }
        public string state { get; set; }
    }
}
