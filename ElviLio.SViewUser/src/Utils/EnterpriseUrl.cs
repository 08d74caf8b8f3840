/*
 * Builds the table of enterprise service addresses keyed by UrlEnum. All entries are rooted at
 * UserUtility.enteripiseServicePath, which is read once in the constructor. Page addresses carry a
 * "{0}" placeholder for the online id. Service addresses insert the API version segment, for
 * example root + "/7.1/user/login".
 */
using System;
using System.Collections.Generic;

namespace ElviLio.SViewUser.Utils
{
    /// <summary>
    /// 政企版URL.<br />
    /// 我的设置-用户中心.<br />
    /// 我的设置-我的信息.<br />
    /// 2014/10/8 15:22:21.
    /// </summary>
    public class EnterpriseUrl : UrlBase
    {
        Dictionary<UrlEnum, string> mineMenuUrls = new Dictionary<UrlEnum, string>();

        public EnterpriseUrl()
        {
            string mineMenuUrl = UserUtility.enteripiseServicePath;

            mineMenuUrls.Add(UrlEnum.URL_Mine_MySpace, mineMenuUrl + "/windows/myspace?onlineid={0}");
            mineMenuUrls.Add(UrlEnum.URL_Mine_MyConvert, mineMenuUrl + "/windows/converting?onlineid={0}");
            mineMenuUrls.Add(UrlEnum.URL_Mine_MyShare, mineMenuUrl + "/windows/myshare?onlineid={0}");
            mineMenuUrls.Add(UrlEnum.URL_Mine_MyFavorite, mineMenuUrl + "/windows/collection?onlineid={0}");
            mineMenuUrls.Add(UrlEnum.URL_Find_ModelLibrary, mineMenuUrl + "/windows/sample?onlineid={0}");
            mineMenuUrls.Add(UrlEnum.URL_Mine_MyUserInfo, mineMenuUrl + "/windows/info?onlineid={0}");

            // The bare root, with no path appended.
            mineMenuUrls.Add(UrlEnum.URL_Tool_DownloadFormat, mineMenuUrl);

            const string version = "7.1";
            
            mineMenuUrls.Add(UrlEnum.Service_User_Login, String.Format("{0}/{1}/user/login",mineMenuUrl,version));
            // This is a query-string template, not an address. Its four placeholders are, in
            // order, name, password, device id and login IP. The device type and custom type are
            // fixed.
            mineMenuUrls.Add(UrlEnum.Service_User_Login_ParmeterFormat_Custom, "name={0}&password={1}&deviceid={2}&devicetype=Windows&customtype=3&loginip={3}");
            mineMenuUrls.Add(UrlEnum.Service_User_ReqCode, String.Format("{0}/{1}/user/reqvcode", mineMenuUrl, version));
            mineMenuUrls.Add(UrlEnum.Service_User_Reg, String.Format("{0}/{1}/user/reg", mineMenuUrl,version));
            mineMenuUrls.Add(UrlEnum.Service_User_Info, String.Format("{0}/{1}/user/info", mineMenuUrl, version));
        }

        public Dictionary<UrlEnum, string> GetURLDictionary()
        {
            // Returns the live dictionary, not a copy, so a caller that changes it changes this
            // instance.
            return mineMenuUrls;
        }
    }
}
