namespace ElviLio.SViewUser.Utils
{
    /// <summary>
    /// 网页的Url枚举
    /// </summary>
    public enum UrlEnum
    {
        /// <summary>
        /// 我的空间
        /// </summary>
        URL_Mine_MySpace,

        /// <summary>
        /// 我的素材
        /// </summary>
        URL_Mine_MyConvert,

        /// <summary>
        /// Page key for the user's shares under the personal space, between materials and
        /// favourites.
        /// </summary>
        URL_Mine_MyShare,

        /// <summary>
        /// 我的收藏
        /// </summary>
        URL_Mine_MyFavorite,

        /// <summary>
        /// 我的消息
        /// </summary>
        URL_Mine_MyMessage,

        /// <summary>
        /// 个人资料
        /// </summary>
        URL_Mine_MyUserInfo,

        /// <summary>
        /// Page key for the model library, the first of the find pages; the community timeline
        /// follows it.
        /// </summary>
        URL_Find_ModelLibrary,

        /// <summary>
        /// 社区
        /// </summary>
        URL_Find_ShareTimeline,

        /// <summary>
        /// 项目
        /// </summary>
        URL_Project_Main,

        /// <summary>
        /// 下载
        /// </summary>
        URL_Tool_DownloadFormat,

        /// <summary>
        /// Sign-in page URL key. Members have no explicit values, so each one's number is its
        /// position in this list; inserting or reordering members shifts every later member's
        /// value, which changes any stored or cast integers.
        /// </summary>
        URL_Tool_LoginFormat,

        /// <summary>
        /// Url验证接口
        /// </summary>
        Service_User_Login,

        /// <summary>
        /// Url验证接口的参数部分-邮箱
        /// </summary>
        Service_User_Login_ParmeterFormat_Email,

        /// <summary>
        /// Url验证接口的参数部分-手机
        /// </summary>
        Service_User_Login_ParmeterFormat_Phone,

        /// <summary>
        /// Url验证接口的参数部分-账户
        /// </summary>
        Service_User_Login_ParmeterFormat_Account,

        /// <summary>
        /// 用户验证附带INFO接口
        /// </summary>
        Service_User_Login_Info,

        /// <summary>
        /// 用户验证附带INFO接口的参数部分
        /// </summary>
        Service_User_Login_ParmeterFormat_Info,

        /// <summary>
        /// 用户验证
        /// </summary>
        Service_User_Login_ParmeterFormat_Custom,

        /// <summary>
        /// 用户验证,新版
        /// </summary>
        Service_User_ReqCode,

        /// <summary>
        /// 用户注册
        /// </summary>
        Service_User_Reg,

        /// <summary>
        /// 用户信息接口
        /// </summary>
        Service_User_Info,

        /// <summary>
        /// 会议
        /// </summary>
        URL_Conference
    }
}
