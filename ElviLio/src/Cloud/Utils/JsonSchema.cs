/*
 * Defines the data shapes for JSON exchanged with OAuth login providers, the cloud model service
 * and the application's configuration text, all nested inside one container class with no state.
 * Classes marked [DataContract] are opt-in: DataContractJsonSerializer reads and writes only their
 * [DataMember] members, whose Name maps a JSON key to a differently named property, while unmarked
 * classes are mapped by public property name. Several classes repeat the same pair of members for
 * the return flag and msg text. CloudModelSv3D adds client-side fields and display strings
 * computed from its deserialized size and time, and SViewConfig gathers RenderConfig, CommonConfig
 * and LayoutJson lists under its Render, Common and Layout keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using ElviLio.Base.Utils;
using ElviLio.Base;
using System.Windows.Media.Imaging;
using System.Windows;
using System.ComponentModel;
using System.IO;
using System.Net;

namespace ElviLio.Cloud.Utils
{
    /// <summary>
    /// Has no members of its own; code refers to the nested types as JsonSchema.Name, and each one
    /// is used on its own.
    /// </summary>
    public class JsonSchema
    {
        /// <summary>
        /// OAuth用户对象
        /// </summary>
        public class OAuthUser
        {
            /// <summary>
            /// Private backing fields are not serialized: with no DataContract on the class,
            /// DataContractJsonSerializer maps JSON keys to the public properties below, so the
            /// lowercase property names are the key names, case included.
            /// </summary>
            private string _openID;
            private string _searchText;
            private string _nickname;
            private string _sex;
            private string _province;
            private string _city;
            private string _country;
            private string _headimgUrl;
            private string _privilege;
            private string _unionid;

            /// <summary>
            /// openid
            /// </summary>
            public string openid
            {
                get { return _openID; }
                set { _openID = value; }
            }

            /// <summary>
            /// 搜索文本
            /// </summary>
            public string SearchText
            {
                // SearchText follows the same name rule, so only a JSON key spelled SearchText
                // would fill it; otherwise it stays null until code sets it.
                get { return _searchText; }
                set { _searchText = value; }
            }

            /// <summary>
            /// 用户昵称
            /// </summary>
            public string nickname
            {
                get { return _nickname; }
                set { _nickname = value; }
            }
            /// <summary>
            /// 性别
            /// </summary>
            public string sex
            {
                get { return _sex; }
                set { _sex = value; }
            }
            /// <summary>
            /// 普通用户个人资料填写的省份
            /// </summary>
            public string province
            {
                get { return _province; }
                set { _province = value; }
            }
            /// <summary>
            /// 普通用户个人资料填写的城市
            /// </summary>
            public string city
            {
                get { return _city; }
                set { _city = value; }
            }
            /// <summary>
            /// 	国家，如中国为CN
            /// </summary>
            public string country
            {
                get { return _country; }
                set { _country = value; }
            }
            /// <summary>
            /// 用户头像
            /// </summary>
            public string headimgurl
            {
                get { return _headimgUrl; }
                set { _headimgUrl = value; }
            }
            /// <summary>
            /// 用户特权信息，json数组，如微信沃卡用户为（chinaunicom）
            /// </summary>
            public string privilege
            {
                get { return _privilege; }
                set { _privilege = value; }
            }
            /// <summary>
            /// 用户统一标识
            /// </summary>
            public string unionid
            {
                get { return _unionid; }
                set { _unionid = value; }
            }
        }

        // 微信token
        // {
        //      "access_token":"ACCESS_TOKEN",
        //      "expires_in":7200,
        //      "refresh_token":"REFRESH_TOKEN",
        //      "openid":"OPENID",
        //      "scope":"SCOPE" 
        //  }
        // QQ回调对象 http://wiki.connect.qq.com/使用authorization_code获取access_token

        /// <summary>
        /// 微博token对象
        /// </summary>
        public class WeiboAccessToken
        {
            /// <summary>
            /// access_token，采用OAuth授权方式为必填参数，其他授权方式不需要此参数。
            /// </summary>
            public string access_token { get; set; }
            /// <summary>
            /// 保留字段，后期版本可能会取消，开发中请勿依赖此返回值。
            /// </summary>
            public string remind_in { get; set; }
            /// <summary>
            /// Access Token的生命周期，单位是秒数。
            /// </summary>
            public int expires_in { get; set; }
            /// <summary>
            /// 当前授权用户的UID。
            /// </summary>
            public string uid { get; set; }
        }

        /// <summary>
        /// 获取微博登录信息
        /// </summary>
        public class WeiboUser
        {
            /// <summary>
            /// id
            /// </summary>
            public long id { get; set; }
            /// <summary>
            /// id字符串
            /// </summary>
            public string idstr { get; set; }
            /// <summary>
            /// 屏幕上名字
            /// </summary>
            public string screen_name { get; set; }
            /// <summary>
            /// 名字
            /// </summary>
            public string name { get; set; }
            /// <summary>
            /// 省
            /// </summary>
            public string province { get; set; }
            /// <summary>
            /// 市
            /// </summary>
            public string city { get; set; }
            /// <summary>
            /// 位置
            /// </summary>
            public string location { get; set; }
            /// <summary>
            /// 描述
            /// </summary>
            public string description { get; set; }
            /// <summary>
            /// 链接
            /// </summary>
            public string url { get; set; }
            /// <summary>
            /// 用户头像地址（中图），50×50像素
            /// </summary>
            public string profile_image_url { get; set; }
            /// <summary>
            /// 用户个人主页，uid存在的时候有效
            /// </summary>
            public string profile_url { get; set; }
            /// <summary>
            /// 性别：m：男、f：女、n：未知
            /// </summary>
            public string gender { get; set; }
        }

        #region 用户账户

        /// <summary>
        /// 新用户
        /// </summary>
        public class RegisterUser
        {
            /// <summary>
            /// 注册类型：phone(默认)、email'
            /// </summary>
            public string type { get; set; }
            /// <summary>
            /// 用户类型：0=>个人(默认)、1=>企业
            /// </summary>
            public int usertype { get; set; }
            /// <summary>
            /// 用户手机号
            /// </summary>
            public string phone { get; set; }
            /// <summary>
            /// 手机验证码
            /// </summary>
            public string verify_code { get; set; }
            /// <summary>
            /// 密码
            /// </summary>
            public string password { get; set; }
            /// <summary>
            /// 用户邮箱
            /// </summary>
            public string email { get; set; }
            /// <summary>
            /// 昵称
            /// </summary>
            public string name { get; set; }
        }

        /// <summary>
        /// Used for replies that carry only a status; with DataContractJsonSerializer any further
        /// keys in the JSON are skipped rather than rejected.
        /// </summary>
        [DataContract]
        public class UpdataInfoJson
        {
            /// <summary>
            /// The key is return, a C# keyword, so the DataMember Name binds it to ResponseFlag;
            /// DownLoadModelJson and GetConferenceInfoJson repeat this mapping.
            /// </summary>
            [DataMember(Name = "return")]
            public string ResponseFlag { get; set; }

            /// <summary>
            /// Null when the reply has no msg key.
            /// </summary>
            [DataMember(Name = "msg")]
            public string FailureMsg { get; set; }
        }

        #endregion

        /// <summary>
        /// 下载模型
        /// </summary>
        [DataContract]
        public class DownLoadModelJson
        {
            [DataMember(Name = "return")]
            public string ResponseFlag { get; set; }

            [DataMember(Name = "msg")]
            public string FailureMsg { get; set; }

            /// <summary>
            /// From here down the properties carry no DataMember, so in this DataContract class
            /// DataContractJsonSerializer neither reads nor writes them; they stay null unless code
            /// assigns them.
            /// </summary>
            public string id { get; set; }

            public string type { get; set; }

            public string img { get; set; }

            public string file { get; set; }

            public string name { get; set; }

            public string size { get; set; }

            public string desc { get; set; }
        }

        /// <summary>
        /// 个人空间模型
        /// </summary>
        [DataContract]
        public class CloudModelSv3D
        {
            /// <summary>
            /// Every mapped member is a string, including the size and the creation time; Tips and
            /// TimeSize below format them for display.
            /// </summary>
            [DataMember(Name = "createtime")]
            public string CreateTime { get; set; }

            [DataMember(Name = "id")]
            public string ID { get; set; }

            /// <summary>
            /// The JSON key ends in X, and only that exact, case-sensitive spelling fills ImgUrl; a
            /// reply without it leaves ImgUrl null, which SafeImgUrl covers.
            /// </summary>
            [DataMember(Name = "imagefilepathX")]
            public string ImgUrl { get; set; }

            [DataMember(Name = "name")]
            public string ModelName { get; set; }

            /// <summary>
            /// Kept as the server's text and never parsed: the display properties only upper-case
            /// it, so 1.2mb is shown as 1.2MB.
            /// </summary>
            [DataMember(Name = "svlSize")]
            public string SizeStr { get; set; }

            [DataMember(Name = "svlfilepathX")]
            public string FileUrl { get; set; }


            /// <summary>
            /// Outside the contract, so never filled from JSON; holds a WPF BitmapImage that code
            /// assigns.
            /// </summary>
            public BitmapImage curImg { get; set; }

            /// <summary>
            /// Also outside the contract; null until code assigns it.
            /// </summary>
            public string LocalFilePath { get; set; }

            /// <summary>
            /// Two lines joined by CRLF: the upper-cased size, then CreateTime as received; a null
            /// SizeStr makes ToUpper throw NullReferenceException, so this needs a reply that
            /// carried svlSize.
            /// </summary>
            public string Tips
            {
                get
                {
                    return string.Format("文件大小：{0}\r\n创建时间：{1}", this.SizeStr.ToUpper(), this.CreateTime);
                }
            }

            /// <summary>
            /// Size, two spaces, then the date part of CreateTime as year-month-day;
            /// Convert.ToDateTime uses the current culture and throws FormatException on text it
            /// cannot parse, while a null CreateTime becomes DateTime.MinValue; a null SizeStr
            /// throws as in Tips.
            /// </summary>
            public string TimeSize
            {
                get 
                {
                    return this.SizeStr.ToUpper() + "  " + Convert.ToDateTime(this.CreateTime).ToString("yyyy-MM-dd");
                }
            }

            /// <summary>
            /// Bind to this rather than ImgUrl: a null, empty or whitespace-only ImgUrl is replaced
            /// by the packaged icon's pack URI, so a non-empty image source string is always
            /// returned.
            /// </summary>
            public string SafeImgUrl
            {
                get
                {
                    string img = this.ImgUrl;
                    if ( string.IsNullOrWhiteSpace( img ) )
                    {
                        img = @"pack://application:,,,/SViewFrame;Component/Image/sview_icon.png";
                    }
                    return img;                    
                }
            }

            /// <summary>
            /// Any text conversion of the object, such as a list without an item template, shows
            /// the download path, or nothing when FileUrl is null.
            /// </summary>
            public override string ToString()
            {
                return FileUrl;
            }
        }      
      

        #region 分享

        #endregion

        #region 创建会议

        [DataContract]
        public class GetConferenceInfoJson
        {
            [DataMember(Name = "return")]
            public string ResponseFlag { get; set; }

            [DataMember(Name = "msg")]
            public string FailureMsg { get; set; }

            /// <summary>
            /// Filled from the nested meeting object through ConferenceInfoJson's own contract;
            /// stays null when the reply has no meeting key, so readers need a null check.
            /// </summary>
            [DataMember(Name = "meeting")]
            public ConferenceInfoJson Meeting { get; set; }
            
        }

        /// <summary>
        /// 会议信息对象
        /// </summary>
        [DataContract]
        public class ConferenceInfoJson
        {
           /// <summary>
            /// 会议状态
           /// </summary>
            [DataMember(Name = "meeting_state")]
            public string MeetingState { get; set; }

            /// <summary>
            /// 模型id
            /// </summary>
            [DataMember(Name = "model_id")]
            public string ModelId { get; set; }

            /// <summary>
            /// 模型名字
            /// </summary>
            [DataMember(Name = "model_name")]
            public string ModelName { get; set; }

            /// <summary>
            /// 模型MD5
            /// </summary>
            [DataMember(Name = "model_md5")]
            public string ModelMd5 { get; set; }

            /// <summary>
            /// 模型下载路径
            /// </summary>
            [DataMember(Name = "model_path")]
            public string ModelPath { get; set; }
        }

        #endregion

        #region 开始应用 配置文件

        /// <summary>
        /// No attributes: DataContractJsonSerializer maps each JSON key to the property of exactly
        /// the same name, and every setting is typed string, so flags and numbers are converted by
        /// the code that reads them.
        /// </summary>
        public class RenderConfig
        {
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
        }

        /// <summary>
        /// Key names match the property names except ToolBar, which feeds Toolbar; since each Name
        /// is fixed, renaming a property does not change the key that is read.
        /// </summary>
        [DataContract]
        public class LayoutJson
        {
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

        }

        /// <summary>
        /// Root object of the configuration text: each of its three keys holds a JSON array, and a
        /// missing key leaves the matching list null.
        /// </summary>
        [DataContract]
        public class SViewConfig
        {
            /// <summary>
            /// Public fields, not properties; DataMember works on fields as well, binding the
            /// capitalized keys Render, Common and Layout to these lowercase names.
            /// </summary>
            [DataMember(Name = "Render")]
            public List<RenderConfig> render;
            [DataMember(Name = "Common")]
            public List<CommonConfig> common;
            [DataMember(Name = "Layout")]
            public List<LayoutJson> layout;
        }

        /// <summary>
        /// No DataContract on this class, so DataContractJsonSerializer ignores the DataMember
        /// attributes below and maps keys by property name; every Name here equals its property
        /// name, so the result is the same, but a Name changed alone has no effect.
        /// </summary>
        public class CommonConfig
        {
            /// <summary>
            /// Separate from RenderConfig.IsConRotate: each lives in its own section and is read on
            /// its own.
            /// </summary>
            [DataMember(Name = "IsConRotate")]
            public string IsConRotate { get; set; }
            [DataMember(Name = "ShowMode")]
            public string ShowMode { get; set; }

            [DataMember(Name = "nick_name")]
            public string nick_name { get; set; }

            [DataMember(Name = "image")]
            public string image { get; set; }

            [DataMember(Name = "email")]
            public string email { get; set; }

            [DataMember(Name = "phone")]
            public string phone { get; set; }

            [DataMember(Name = "saveModelPath")]
            public string saveModelPath { get; set; }

            [DataMember(Name = "keepLocalFile")]
            public string keepLocalFile { get; set; }
        }

        #endregion
    }
}
