/*
 * Sends HTTP POST and GET requests and returns the response body as a string. Both methods first
 * ask wininet's InternetGetConnectedState; when it reports no connection they show a message box
 * and return null. Any exception, including a failed HTTP status, is shown in a message box and
 * also yields null, so a caller cannot tell the two cases apart from the return value. Each call
 * builds a fresh CookieContainer, so no cookies carry over between requests.
 */
using System;



using System.Text;



namespace ElviLio.SViewUser

{
    /// <summary>

    ///  POSTDATA站点通讯类

    /// </summary>

    public class PostData

    {

        /// <summary>

        /// 检测网络系统是否已经联网

        /// </summary>

        /// <param name="connectionDescription"></param>

        /// <param name="reservedValue"></param>

        /// <returns></returns>

        [System.Runtime.InteropServices.DllImport("wininet.dll", EntryPoint = "InternetGetConnectedState")]

        private extern static bool InternetGetConnectedState(out int connectionDescription, int reservedValue);



        /// <summary>

        /// Http通过POST请求站点

        /// </summary>

        /// <param name="Url">站点地址</param>

        /// <param name="postDataStr">POST内容</param>

        /// <returns>返回值</returns>

        public static string HttpPost(string Url, string postDataStr)

        {

            try

            {

                int i = 0;



                // Only the bool result decides; the connection flags written to i are not used.
                if (!InternetGetConnectedState(out i, 0))

                {

                    System.Windows.Forms.MessageBox.Show("没有连接到网络,请检查本地网络!");

                    return null;

                }



                System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(Url);

                System.Net.CookieContainer cookieContainer = new System.Net.CookieContainer();

                request.Method = "POST";

                // Timeout is in milliseconds: 50000 means 50 seconds for getting the request
                // stream and the response.
                request.Timeout = 50000;

                // The body is sent as form data, so postDataStr must already be url-encoded by the
                // caller, for example "a=1&b=2".
                request.ContentType = "application/x-www-form-urlencoded;charset=utf8";

                request.CookieContainer = cookieContainer;

                request.KeepAlive = true;

                request.ProtocolVersion = System.Net.HttpVersion.Version10;

                // With Expect100Continue off, the body is sent straight away instead of waiting
                // for a 100 Continue reply.
                request.ServicePoint.Expect100Continue = false;



                // The body has to be written and the writer closed before GetResponse is called,
                // or the request is not complete when the response is awaited.
                System.IO.Stream myRequestStream = request.GetRequestStream();

                System.IO.StreamWriter myStreamWriter = new System.IO.StreamWriter(myRequestStream);

                myStreamWriter.Write(postDataStr);

                myStreamWriter.Close();



                string retString = null;



                // HttpWebRequest throws a WebException for error status codes such as 404 or 500,
                // so those land in the catch block and return null.
                System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.GetResponse();
                if (response != null)
                {
                    // Copies the cookies this call's container collected for the final response
                    // address onto the response.
                    response.Cookies = cookieContainer.GetCookies(response.ResponseUri);
                    System.IO.Stream myResponseStream = response.GetResponseStream();
                    // The body is decoded as UTF-8 whatever charset the server declares.
                    System.IO.StreamReader myStreamReader = new System.IO.StreamReader(myResponseStream, Encoding.GetEncoding("utf-8"));
                    retString = myStreamReader.ReadToEnd();
                    myStreamReader.Close();

                    myResponseStream.Close();
                    myResponseStream.Dispose();
                    myRequestStream.Close();
                    myRequestStream.Dispose();
                }



                return retString;

            }

            catch (Exception ex)

            {



                System.Windows.Forms.MessageBox.Show(ex.Message);



                return null;

            }

        }



        /// <summary>

        /// Http通过GET请求站点

        /// </summary>

        /// <param name="Url">站点地址</param>

        /// <returns>返回值</returns>

        public static string HttpGet(string Url)

        {

            try

            {

                int i = 0;

                if (!InternetGetConnectedState(out i, 0))

                {
                    System.Windows.Forms.MessageBox.Show("没有连接到网络,请检查本地网络!");

                    return null;

                }
                System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(Url);

                System.Net.CookieContainer cookieContainer = new System.Net.CookieContainer();

                request.Method = "Get";

                request.Timeout = 50000;

                request.CookieContainer = cookieContainer;

                // Unlike the POST, this request asks for the connection to be closed after the
                // response.
                request.KeepAlive = false;

                request.ProtocolVersion = System.Net.HttpVersion.Version10;

                // A failed status throws here as in HttpPost, and the catch block returns null.
                System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.GetResponse();



                response.Cookies = cookieContainer.GetCookies(response.ResponseUri);



                System.IO.Stream myResponseStream = response.GetResponseStream();

                System.IO.StreamReader myStreamReader = new System.IO.StreamReader(myResponseStream, Encoding.GetEncoding("utf-8"));

                string retString = myStreamReader.ReadToEnd();

                myStreamReader.Close();

                myResponseStream.Close();



                return retString;

            }

            catch (Exception ex)

            {

                System.Windows.Forms.MessageBox.Show(ex.Message);



                return null;

            }

        }

    }
}
