/*
 * Builds the App modes' lookup table from each UrlEnum key to either a full address or a
 * query-string format. The constructor reads the portal path once and puts it in front of every
 * page and service address. The sign-in and info parameter formats are stored without that prefix.
 * Entries holding {0}, {1} and so on are composite format strings, and the caller fills in their
 * placeholders.
 */
using System;
using System.Collections.Generic;

namespace ElviLio.SViewUser.Utils
{
    /// <summary>
    /// 应用版URL.<br />
    /// The App modes' table: the user-centre pages and the account service on the portal
    /// (setting "portalPath"), with the sign-in forms of the v5 API (phonePass, email, namePass).
    /// </summary>
    public class AppUrl : UrlBase
    {
        /// <summary>
        /// Only the constructor fills this table. Each key is added once, because Dictionary.Add
        /// throws on a repeated key.
        /// </summary>
        Dictionary<UrlEnum, string> mineMenuUrls = new Dictionary<UrlEnum, string>();

        public AppUrl()
        {
            // The portal path is read only here, so changing the portal setting later does not
            // reach a table that is already built.
            string portal = UserUtility.GetPortalPath();

            // With onlineid "42", formatting this entry gives the portal path followed by
            // /windows/myspace?onlineid=42.
            mineMenuUrls.Add(UrlEnum.URL_Mine_MySpace, portal + "/windows/myspace?onlineid={0}");
            mineMenuUrls.Add(UrlEnum.URL_Mine_MyConvert, portal + "/windows/converting?onlineid={0}");
            mineMenuUrls.Add(UrlEnum.URL_Mine_MyShare, portal + "/windows/myshare?onlineid={0}");
            mineMenuUrls.Add(UrlEnum.URL_Mine_MyFavorite, portal + "/windows/collection?onlineid={0}");
            mineMenuUrls.Add(UrlEnum.URL_Mine_MyUserInfo, portal + "/windows/info?onlineid={0}");
            mineMenuUrls.Add(UrlEnum.URL_Find_ModelLibrary, portal + "/windows/sample?onlineid={0}");
            mineMenuUrls.Add(UrlEnum.URL_Find_ShareTimeline, portal + "/windows/newshares?onlineid={0}");
            mineMenuUrls.Add(UrlEnum.URL_Project_Main, portal + "/windows/project?onlineid={0}");
            mineMenuUrls.Add(UrlEnum.URL_Tool_LoginFormat, portal + "/windows/login?name={0}&password={1}");
            // The download entry is the bare portal path, with no page and no placeholder.
            mineMenuUrls.Add(UrlEnum.URL_Tool_DownloadFormat, portal);

            mineMenuUrls.Add(UrlEnum.Service_User_Login, portal + "/service/user/login");
            // All three sign-in formats share the same last three placeholders: password as {1},
            // device id as {2} and language as {3}. Only the first key differs: phone, email or
            // user_name.
            mineMenuUrls.Add(UrlEnum.Service_User_Login_ParmeterFormat_Phone, "type=phonePass&phone={0}&password={1}&device_type=PC&device_id={2}&lang={3}");
            mineMenuUrls.Add(UrlEnum.Service_User_Login_ParmeterFormat_Email, "type=email&email={0}&password={1}&device_type=PC&device_id={2}&lang={3}");
            mineMenuUrls.Add(UrlEnum.Service_User_Login_ParmeterFormat_Account, "type=namePass&user_name={0}&password={1}&device_type=PC&device_id={2}&lang={3}");
            mineMenuUrls.Add(UrlEnum.Service_User_Login_Info, portal + "/service/user/info");
            // Unlike the sign-in parameter formats, this one starts with '?', so it can be
            // appended directly to the info service address above.
            mineMenuUrls.Add(UrlEnum.Service_User_Login_ParmeterFormat_Info, "?onlineid={0}&userid={1}&lang={2}");
            mineMenuUrls.Add(UrlEnum.Service_User_ReqCode, portal + "/service/user/reqvcode");
            mineMenuUrls.Add(UrlEnum.Service_User_Reg, portal + "/service/user/reg");
        }

        /// <summary>
        /// Returns the field itself rather than a copy, so any change made through the result
        /// alters this instance's table.
        /// </summary>
        public Dictionary<UrlEnum, string> GetURLDictionary()
        {
            return mineMenuUrls;
        }
    }
}
