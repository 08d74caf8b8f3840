/*
 * Holds client_id and openid as two settable strings.
 */
namespace ElviLio.SViewUser

{
    /// <summary>

    /// QQ回调实体

    /// </summary>

    public class QQCallBack

    {

        public string client_id { get; set; }



        public string openid { get; set; }

    }
}
