/*
 * Declares the shapes that the server's JSON replies are read into, plus the session state kept
 * after sign-in. In classes marked [DataContract], each DataMember Name is the JSON key, and the
 * C# member it fills may have a different name. The unmarked classes have no contract attributes,
 * so under data-contract serialization their own property names serve as the keys. The top-level
 * reply classes all carry the pair "return" and "msg" for the outcome flag and the failure text.
 * LoginUserGlobal keeps the signed-in user's ids, profile and edit flag in process-wide statics.
 * ShareResources adds display-only properties and notifies bindings when likeStr is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Windows.Media.Imaging;
using System.Windows;
using System.ComponentModel;
using System.IO;
using System.Net;

namespace ElviLio.SViewUser
{



    // 微信token
    // {
    //      "access_token":"ACCESS_TOKEN",
    //      "expires_in":7200,
    //      "refresh_token":"REFRESH_TOKEN",
    //      "openid":"OPENID",
    //      "scope":"SCOPE" 
    //  }
    // QQ回调对象 http://wiki.connect.qq.com/使用authorization_code获取access_token


    #region 用户账户

    /// <summary>
    /// 自己向sview管理后台注册的用户
    /// </summary>
    [DataContract]
    public class RegisterJson
    {
        /// <summary>
        /// "return" is a C# keyword, so the Name mapping moves that JSON key onto ResponseFlag.
        /// Every reply class here uses the same mapping.
        /// </summary>
        [DataMember(Name = "return")]
        public string ResponseFlag { get; set; }

        /// <summary>
        /// The failure text is kept as the server sent it. A reply without "msg" leaves the
        /// property null.
        /// </summary>
        [DataMember(Name = "msg")]
        public string FailureMsg { get; set; }
    }

    /// <summary>
    /// 账户相关接口,用户注册
    /// </summary>
    [DataContract]
    public class ReqPhoneCodeJson
    {
        [DataMember(Name = "return")]
        public string ResponseFlag { get; set; }

        [DataMember(Name = "msg")]
        public string FailureMsg { get; set; }

        /// <summary>
        /// The "validate" value is kept as text, and this class does not interpret it.
        /// </summary>
        [DataMember(Name = "validate")]
        public string Validate { get; set; }
    }

    /// <summary>
    /// 登陆返回包
    /// </summary>
    [DataContract]
    public class LoginJson : InterfaceLoginResult
    {
        [DataMember(Name = "return")]
        public string ResponseFlag { get; set; }

        [DataMember(Name = "msg")]
        public string FailureMsg { get; set; }

        /// <summary>
        /// This reply reads the session id from the key "online_id". The enterprise reply class
        /// reads it from "onlineid" instead.
        /// </summary>
        [DataMember(Name = "online_id")]
        public string onlineid { get; set; }

        /// <summary>
        /// The user id is kept as text, like every id in these replies.
        /// </summary>
        [DataMember(Name = "user_id")]
        public string userid { get; set; }

        /// <summary>
        /// The nested "user" object is read through UserEnt's own contract. If the key is missing,
        /// UserInfo stays null.
        /// </summary>
        [DataMember(Name = "user")]
        public UserEnt UserInfo { get; set; }
    }

    /// <summary>
    /// 政企版登陆返回包
    /// </summary>
    [DataContract]
    public class LoginJsonEnt : InterfaceLoginResult
    {
        /// <summary>
        /// Apart from the session-id key, this class has the same members and keys as LoginJson,
        /// and both implement InterfaceLoginResult.
        /// </summary>
        [DataMember(Name = "return")]
        public string ResponseFlag { get; set; }

        [DataMember(Name = "msg")]
        public string FailureMsg { get; set; }

        /// <summary>
        /// The key has no underscore, unlike LoginJson's "online_id". A reply that uses the other
        /// spelling leaves onlineid null.
        /// </summary>
        [DataMember(Name = "onlineid")]
        public string onlineid { get; set; }

        [DataMember(Name = "user_id")]
        public string userid { get; set; }

        /// <summary>
        /// Both login reply classes read "user" into the same UserEnt shape.
        /// </summary>
        [DataMember(Name = "user")]
        public UserEnt UserInfo { get; set; }
    }

    /// <summary>
    /// 登录用户信息
    /// </summary>
    [DataContract]
    public class UserEnt
    {
        [DataMember(Name = "nickname")]
        public string nickname { get; set; }

        /// <summary>
        /// photo is stored as the raw text from the reply.
        /// </summary>
        [DataMember(Name = "photo")]
        public string photo { get; set; }

        /// <summary>
        /// Both space sizes arrive as text, so any arithmetic on them needs parsing first.
        /// </summary>
        [DataMember(Name = "usedspacesize")]
        public string usedspacesize { get; set; }

        [DataMember(Name = "userspacesize")]
        public string userspacesize { get; set; }
    }

    /// <summary>
    /// 用户商业信息返回包
    /// </summary>
    [DataContract]
    public class UserInfoJson : InterfaceUserInfoResult
    {
        /// <summary>
        /// The business-info reply has the same outcome pair as the login replies.
        /// </summary>
        [DataMember(Name = "return")]
        public string ResponseFlag { get; set; }

        [DataMember(Name = "msg")]
        public string FailureMsg { get; set; }

        /// <summary>
        /// The JSON key is the same "user" as in the login replies, but here it is read into
        /// UserAppInfo rather than UserEnt.
        /// </summary>
        [DataMember(Name = "user")]
        public UserAppInfo UserInfo { get; set; }
    }

    /// <summary>
    /// 用户商业信息
    /// </summary>
    [DataContract]
    public class UserAppInfo
    {
        /// <summary>
        /// "1" for a VIP user.
        /// </summary>
        [DataMember(Name = "vip")]
        public string vip { get; set; }
    }

    //登录全局变量
    public static class LoginUserGlobal
    {
        /// <summary>
        /// All members start as "" rather than null, so reads before any login give empty text.
        /// These statics live for the whole process and are shared by every window and by every
        /// part (the frame and the cloud plug-in read this one class), and nothing in this class
        /// ever resets them.
        /// </summary>
        private static string mOnlineId = "";
        /// <summary>
        /// The nickname is cached for display after sign-in and starts empty.
        /// </summary>
        private static string nickName = "";
        /// <summary>
        /// The user id starts empty, so code that reads it before any sign-in gets "" rather than
        /// null.
        /// </summary>
        private static string userId = "";
        //获取或设置onlineId
        public static string OnlineId
        {
            // The getter returns whatever was last assigned, or "" if nothing has been assigned
            // yet.
            get { return mOnlineId; }
            // The setter does no checking, so assigning null replaces the empty default with null.
            set { mOnlineId = value; }
        }
        //获取缓存的用户名
        public static string NickName
        {
            get { return nickName; }
            // Like OnlineId, the setter stores any value, null included.
            set { nickName = value; }
        }
        //获取用户ID
        public static string UserId
        {
            get { return userId; }
            // The setter stores the value as given and does not validate or trim it.
            set { userId = value; }  
        }
        /// <summary>
        /// 登录用户信息 (nickname, photo, space sizes), from the sign-in reply.
        /// </summary>
        public static UserEnt UserInfo { get; set; }
        /// <summary>
        /// 用户商业信息 (VIP flag), from the user-info reply.
        /// </summary>
        public static UserAppInfo UserAPPInfo { get; set; }
        /// <summary>
        /// 登录密码, kept for the web sign-in page.
        /// </summary>
        public static string UserPassword { get; set; }
        /// <summary>
        /// This is the backing field for bEdit. Its default of true means editing is allowed from
        /// process start.
        /// </summary>
        private static bool m_bEdit = true;
        /// <summary>
        /// 获取或设置编辑状态，true代表可编辑
        /// bEdit is true until something sets it otherwise.
        /// </summary>
        public static bool bEdit
        {
            // The getter returns the stored flag unchanged.
            get { return m_bEdit; }
            set { m_bEdit = value; }
        }
    }

    /// <summary>
    /// 用户获取信息返回包
    /// </summary>
    [DataContract]
    public class GetInfoJson
    {
        /// <summary>
        /// Reply to a user info request. Its keys use underscores, such as "user_id" and
        /// "nick_name".
        /// </summary>
        [DataMember(Name = "return")]
        public string ResponseFlag { get; set; }

        [DataMember(Name = "msg")]
        public string FailureMsg { get; set; }

        /// <summary>
        /// The key "user_id" is kept under the same name in C#.
        /// </summary>
        [DataMember(Name = "user_id")]
        public string user_id { get; set; }

        [DataMember(Name = "name")]
         public string name { get; set; }

        /// <summary>
        /// "nick_name" is a different key from the "nickname" key used in UserEnt.
        /// </summary>
        [DataMember(Name = "nick_name")]
        public string nick_name { get; set; }

        [DataMember(Name = "image")]
        public string image { get; set; }

        [DataMember(Name = "email")]
        public string email { get; set; }

        [DataMember(Name = "phone")]
        public string phone { get; set; }
    }

    #endregion

    /// <summary>
    /// 获取空间文件信息
    /// </summary>
    [DataContract]
    public class UserSpaceJson
    {
        /// <summary>
        /// folders is a public field rather than a property, and DataMember maps fields just the
        /// same. A reply without "folders" leaves it null rather than empty.
        /// </summary>
        [DataMember(Name = "folders")]
        public List<SpaceFoldersJson> folders;

        /// <summary>
        /// The entries in files are SpaceFilesJson, which has no contract attributes, so each file
        /// object is matched by SpaceFilesJson's property names.
        /// </summary>
        [DataMember(Name = "files")]
        public List<SpaceFilesJson> files;

        /// <summary>
        /// A space listing carries the same outcome pair alongside its two lists.
        /// </summary>
        [DataMember(Name = "return")]
        public string ResponseFlag { get; set; }

        [DataMember(Name = "msg")]
        public string FailureMsg { get; set; }
 
    }

    /// <summary>
    /// 文件信息
    /// </summary>
    public class SpaceFilesJson
    {
        /// <summary>
        /// 描述
        /// </summary>
        public string desc { get; set; }
        /// <summary>
        /// 文件ID
        /// </summary>
        public string userfileid { get; set; }
        /// <summary>
        /// 文件名
        /// </summary>
        public string name{ get; set; }
        /// <summary>
        /// 文件名
        /// </summary>
        public string filename{ get; set; }
        /// <summary>
        /// 文件MD5值
        /// </summary>
        public string filemd5{ get; set; }
        /// <summary>
        /// 缩略图
        /// </summary>
        public string input{ get; set; }
        /// <summary>
        /// 是否允许转换
        /// </summary>
        public string isallowedconvert { get; set; }
        /// <summary>
        /// 是否允许添加文件
        /// </summary>
        public string isallowedaddfile { get; set; }
        /// <summary>
        /// 模型类型
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 模型大小
        /// </summary>
        public string filesize { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        public string modifytime {get;set;}
        /// <summary>
        /// 要显示的图片
        /// </summary>
        public BitmapImage curImg { get; set; }
    }

    /// <summary>
    /// 转换任务列表
    /// </summary>
    [DataContract]
    public class UserSpaceConvertJson
    {
        /// <summary>
        /// Each row is a SpaceConvertJson, matched by its plain property names. A reply without
        /// "rows" leaves the list null.
        /// </summary>
        [DataMember(Name = "rows")]
        public List<SpaceConvertJson> rows;

        /// <summary>
        /// The outcome flag of a convert-task listing.
        /// </summary>
        [DataMember(Name = "return")]
        public string ResponseFlag { get; set; }

        [DataMember(Name = "msg")]
        public string FailureMsg { get; set; }
    }

    /// <summary>
    /// 转换任务
    /// </summary>
    public class SpaceConvertJson
    {
        /// <summary>
        /// Without contract attributes, each JSON key must equal one of these property names for
        /// that value to be read.
        /// </summary>
        public string taskid { get; set; }
        public string userfileid { get; set; }
        /// <summary>
        /// filename and filesize are kept as text, just as the server sends them.
        /// </summary>
        public string filename { get; set; }
        public string filesize { get; set; }
        /// <summary>
        /// createtime is stored as raw text, with no date parsing.
        /// </summary>
        public string createtime { get; set; }
    }

    /// <summary>
    /// 下载参数对象
    /// </summary>
    public class DownLoadDataModel
    {
        /// <summary>
        /// Every value in this download parameter object is a string, including size and the type
        /// fields.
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
        /// <summary>
        /// saveFilePath is the only member that names a local path. The other members describe the
        /// remote item.
        /// </summary>
        public string saveFilePath { get; set; }
        public string downLoadType { get; set; }
    }

    /// <summary>
    /// 文件夹信息
    /// </summary>
    [DataContract]
    public class SpaceFoldersJson
    {
        /// <summary>
        /// 文件夹名字
        /// </summary>
        [DataMember(Name = "name")]
        public string filename { get; set; }

        /// <summary>
        /// 文件夹ID
        /// </summary>
        [DataMember(Name = "folderid")]
        public string folderid { get; set; }

        /// <summary>
        /// 父ID
        /// </summary>
        [DataMember(Name = "parentfolderid")]
        public string parentfolderid { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        [DataMember(Name = "modifytime")]
        public string modifytime { get; set; }

        /// <summary>
        /// 要显示的图片
        /// </summary>
        public BitmapImage curImg { get; set; }
    }

    /// <summary>
    /// Reply that reports an existing upload. It has the same keys as UploadReference, apart from
    /// "is_exist".
    /// </summary>
    [DataContract]
    public class SpaceUploadExist
    {
        [DataMember(Name = "return")]
        public string ResponseFlag { get; set; }

        [DataMember(Name = "msg")]
        public string FailureMsg { get; set; }

        /// <summary>
        /// The user file id is read from "user_file_id".
        /// </summary>
        [DataMember(Name = "user_file_id")]
        public string UserFileId { get; set; }

        /// <summary>
        /// The model id is read from "model_id" and kept as text.
        /// </summary>
        [DataMember(Name = "model_id")]
        public string ModelId { get; set; }
    }


    #region 分享

    /// <summary>
    /// 评论
    /// </summary>
    public class ShareComments
    {
        /// <summary>
        /// 评论Id
        /// </summary>
        public string comment_id { get; set; }

        /// <summary>
        /// Comment entries have no contract attributes, so these property names double as the JSON
        /// keys.
        /// </summary>
        public string user_id { get; set; }

        public string user_img { get; set; }

        public string user_nickname { get; set; }

        /// <summary>
        /// The comment text is kept as sent.
        /// </summary>
        public string content { get; set; }

        public string comment_time { get; set; }
    }

    /// <summary>
    /// 点赞
    /// </summary>
    public class ShareLikeNames
    {
        public string id { get; set; }

        /// <summary>
        /// likeStr joins these names into one line.
        /// </summary>
        public string like_user_name { get; set; }

        /// <summary>
        /// userId is camel-cased, unlike the user_id keys elsewhere, and an unmarked class matches
        /// its key exactly as written.
        /// </summary>
        public string userId { get; set; }
    }

    /// <summary>
    /// 分享对象
    /// </summary>
     [DataContract]
    public class ShareResources : INotifyPropertyChanged
     {
         #region 评论相关对象

        /// <summary>
        /// comments is a list of ShareComments, read by their property names. A share without
        /// "comments" leaves it null.
        /// </summary>
        [DataMember(Name = "comments")]
        public List<ShareComments> comments;

        /// <summary>
        /// likeStr walks this list, so it must be non-null whenever likeStr is read.
        /// </summary>
        [DataMember(Name = "likenames")]
        public List<ShareLikeNames> likenames;

        #endregion

         /// <summary>
         /// The share id is read from "share_id".
         /// </summary>
         [DataMember(Name = "share_id")]
        public string share_id { get; set; }

        [DataMember(Name = "sn")]
        public string sn { get; set; }

        [DataMember(Name = "user_id")]
        public string user_id { get; set; }

        [DataMember(Name = "user_img")]
         public string user_img { get; set; }

        /// <summary>
        /// name and title come from separate keys.
        /// </summary>
        [DataMember(Name = "name")]
        public string name { get; set; }

        [DataMember(Name = "user_nickname")]
        public string user_nickname { get; set; }

        [DataMember(Name = "image")]
        public string image { get; set; }

        [DataMember(Name = "size")]
        public string size { get; set; }

        /// <summary>
        /// share_type and show_type are kept as text and are not interpreted here.
        /// </summary>
        [DataMember(Name = "share_type")]
        public string share_type { get; set; }

        [DataMember(Name = "show_type")]
        public string show_type { get; set; }

        [DataMember(Name = "title")]
        public string title { get; set; }

        [DataMember(Name = "desc")]
        public string desc { get; set; }

        [DataMember(Name = "share_time")]
        public string share_time { get; set; }

                 /// <summary>
                 /// The file size in bytes is kept as text, and sizeStr parses it.
                 /// </summary>
                 [DataMember(Name = "file_size")]
        public string file_size { get; set; }

        [DataMember(Name = "file_name")]
        public string file_name { get; set; }

        /// <summary>
        /// The file's MD5 is kept as text.
        /// </summary>
        [DataMember(Name = "file_md5")]
        public string file_md5 { get; set; }
        /// <summary>
        /// 评论数
        /// </summary>
        [DataMember(Name = "annotate_count")]
        public string annotate_count { get; set; }

        /// <summary>
        /// 用户图标地址
        /// </summary>
        public string iconSafeImgUrl
        {
            // This property has no DataMember, so data-contract reading ignores it. It is worked
            // out from user_img each time it is read.
            get
            {
                string img = this.user_img;
                // A null, empty or whitespace-only user_img all count as no icon.
                if (string.IsNullOrWhiteSpace(img))
                {
                    // Falls back to the default user icon image that is packaged with the
                    // application.
                    img = @"pack://application:,,,/SViewFrame;Component/Image/default_icon_user.png";
                }
                return img;                    
            }
        }

        /// <summary>
        /// 点赞名字
        /// </summary>
        public string likeStr {
            // Builds the line from likenames on every read. For names A, B and C it gives "❤A",
            // then "❤A,B", then "❤A,B,C". An empty list gives "".
            get
            {
                string likename = "";

                for (int i = 0; i < this.likenames.Count;i++ )
                {
                    ShareLikeNames l = this.likenames[i];

                    // Only the first name gets the heart prefix. Each later name is appended after
                    // a comma with no space.
                    if (i == 0)
                    {
                        likename = string.Format("❤{0}", l.like_user_name);
                    }else
                    {
                        likename = string.Format("{0},{1}", likename, l.like_user_name);
                    }
                }

                // Each read stores the rebuilt text in _likeStr before returning it.
                _likeStr = likename;

                return _likeStr;
                
            }
            set
            {
                _likeStr = value;
                // Raises the change notice so that WPF bindings read likeStr again, which rebuilds
                // the text from likenames.
                OnPropertyChanged("likeStr");
            }
        }

         /// <summary>
         /// Backing field that both the getter and the setter write.
         /// </summary>
         private string _likeStr;

        public event PropertyChangedEventHandler PropertyChanged;

         /// <summary>
         /// protected internal virtual, so subclasses and code in this assembly can raise the
         /// notice.
         /// </summary>
         protected internal virtual void OnPropertyChanged(String propertyName)
         {

             // With no subscribers, no notice is raised.
             if (this.PropertyChanged != null)
                 PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
         }

         /// <summary>
         /// 模型图片地址
         /// </summary>
         public string modelSafeImgUrl
         {
             get
             {
                 string img = this.image;
                 // A null or whitespace-only image is treated as missing.
                 if (string.IsNullOrWhiteSpace(img))
                 {
                     // Falls back to the packaged loading image.
                     img = @"pack://application:,,,/SViewFrame;Component/Image/isloading.jpg";
                 }
                 return img;
             }
         }

        /// <summary>
         /// 文件大小字符
         /// </summary>
        public string sizeStr {
            get
            {
                // file_size must hold a number that float.Parse accepts. For example, "5242880" /
                // 1048576 = 5, and "1572864" gives 1.5.
                float sizePre = float.Parse(this.file_size) / (1024 * 1024);

                // F2 keeps two decimals, so 5 becomes "5.00M" and 1.5 becomes "1.50M".
                return String.Format("{0}M", sizePre.ToString("F2"));
            }
        }
    }

    [DataContract]
    public class UserSharesModel
    {
        /// <summary>
        /// Each entry is a ShareResources with its own contract, so its lists and display
        /// properties work as described above.
        /// </summary>
        [DataMember(Name = "shareResources")]
        public List<ShareResources> shareResources;


        [DataMember(Name = "return")]
        public string ResponseFlag { get; set; }

        [DataMember(Name = "msg")]
        public string FailureMsg { get; set; }
               
    }

    #endregion

    #region 创建会议

    [DataContract]
    public class UploadConferenceInfoJson
    {
        /// <summary>
        /// Reply to a create-meeting request, which carries only the outcome pair.
        /// </summary>
        [DataMember(Name = "return")]
        public string ResponseFlag { get; set; }

        [DataMember(Name = "msg")]
        public string FailureMsg { get; set; }

    }

    #endregion

    #region 开始应用 配置文件

    /// <summary>
    /// 上传文件引用信息
    /// </summary>
    [DataContract]
    public class UploadReference
    {
        [DataMember(Name = "return")]
        public string ResponseFlag { get; set; }

        [DataMember(Name = "msg")]
        public string FailureMsg { get; set; }

        /// <summary>
        /// is_exist is kept as text, and this class does not interpret its values.
        /// </summary>
        [DataMember(Name = "is_exist")]
        public string is_exist { get; set; }

        /// <summary>
        /// user_file_id and model_id use the same keys as SpaceUploadExist.
        /// </summary>
        [DataMember(Name = "user_file_id")]
        public string user_file_id { get; set; }

        [DataMember(Name = "model_id")]
        public string model_id { get; set; }

    }

    #endregion
}
