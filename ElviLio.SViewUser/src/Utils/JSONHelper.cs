/*
 * Defines a token result entity whose five string values are each reachable through a public field
 * and a matching property, plus static JSON helpers. GetJson<T> and ParseFromJson<T> convert
 * between objects and UTF-8 JSON text by running DataContractJsonSerializer over a MemoryStream.
 * SerializeDictionaryToJsonString uses Newtonsoft.Json instead. GetJson(string) downloads text
 * from a URL. No state is shared between the helpers.
 */
#region

using System;


using System.Collections.Generic;

using System.IO;

using System.Net;

using System.Runtime.Serialization.Json;

using System.Text;
using Newtonsoft.Json;

#endregion

namespace ElviLio.SViewUser

{
    //token结果实体

    public class OAuth_Token

    {



        public string _access_token;

        public string access_token

        {

            get { return _access_token; }

            set { _access_token = value; }

        }



        public string _expires_in;

        public string expires_in

        {

            get { return _expires_in; }

            set { _expires_in = value; }

        }



        public string _refresh_token;

        public string refresh_token

        {

            get { return _refresh_token; }

            set { _refresh_token = value; }

        }



        public string _openid;

        public string openid

        {

            get { return _openid; }

            set { _openid = value; }

        }



        public string _scope;

        public string scope

        {

            get { return _scope; }

            set { _scope = value; }

        }



    }

    public class JSONHelper

    {

        /// <summary>

        /// 对象转JSON

        /// </summary>

        /// <param name="obj">对象</param>

        /// <returns>JSON格式的字符串</returns>

        public static string GetJson<T>(T obj)

        {

            // The serializer is built from the runtime type of obj, not from T, so a derived
            // instance is written with its own members; a null obj throws here on GetType.
            DataContractJsonSerializer json = new DataContractJsonSerializer(obj.GetType());

            using (MemoryStream stream = new MemoryStream())

            {

                json.WriteObject(stream, obj);

                string szJson = Encoding.UTF8.GetString(stream.ToArray());

                return szJson;

            }

        }



        /// <summary>

        /// 讲Json字符串反序列化为对象

        /// </summary>

        /// <typeparam name="T"></typeparam>

        /// <param name="szJson"></param>

        /// <returns></returns>

        public static T ParseFromJson<T>(string szJson)

        {

            // This instance only supplies the type for the serializer and is then discarded; the
            // returned object is the one ReadObject creates. CreateInstance<T> needs a public
            // parameterless constructor on T.
            T obj = Activator.CreateInstance<T>();

            // The string is turned into UTF-8 bytes so the serializer reads the same encoding
            // GetJson<T> writes.
            using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(szJson)))

            {

                DataContractJsonSerializer serializer = new DataContractJsonSerializer(obj.GetType());

                return (T)serializer.ReadObject(ms);

            }

        }



        /// <summary>
        /// 对象转json
        /// </summary>
        /// <returns></returns>
        public static string SerializeDictionaryToJsonString<TKey, TValue>(Dictionary<TKey, TValue> dict)
        {
            // An empty dictionary yields "" rather than "{}"; a null dictionary throws on Count.
            if (dict.Count == 0) return "";

            string jsonString = JsonConvert.SerializeObject(dict);

            return jsonString;
        }

        //向指定URL地址获取JSON数据

        public static string GetJson(string url)

        {

            WebClient wc = new WebClient();

            // Requests go out with the default credentials of the running process, and the body is
            // decoded as UTF-8.
            wc.Credentials = CredentialCache.DefaultCredentials;

            wc.Encoding = Encoding.UTF8;         

            string returnText = wc.DownloadString(url);



            if (returnText.Contains("errcode"))

            {

                //可能发生错误



            }



            return returnText;

        }

    }

}
