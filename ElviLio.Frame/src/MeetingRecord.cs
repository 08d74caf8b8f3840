/*
 * JSON helpers for meeting records. The outer static methods and SerializerHelper.Deserialize use
 * DataContractJsonSerializer over a UTF-8 MemoryStream, while GetJsonData and GetModelData use
 * JavaScriptSerializer. ConfRecordWindow reads each history record through
 * SerializerHelper.Deserialize<Meeting>.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Web;
using System.Windows;

namespace ElviLio.Frame
{
    class MeetingRecord
    {
        /// <summary>  
        /// Serialization,turn JSON | Key:Class name, value:content.  
        /// </summary>  
        /// <param name="obj"></param>  
        /// <returns></returns>  
        public static string ObjectToJson(object obj)
        {
            // The serializer is built for the object's runtime type, not the parameter's declared
            // type.
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(obj.GetType());
            MemoryStream ms = new MemoryStream();
            serializer.WriteObject(ms, obj);
            StreamReader reader = new StreamReader(ms);
            // WriteObject leaves the stream at its end, so it is rewound before the text is read
            // back.
            ms.Position = 0;
            string jsonString = reader.ReadToEnd();
            reader.Close();
            ms.Close();
            return jsonString;
        }

        /// <summary>  
        /// Deserialize,Turn JSON into entity.  
        /// </summary>  
        /// <param name="jsonString"></param>  
        /// <returns></returns>  
        public static object JsonToObject(string jsonString, object obj)
        {
            // obj only supplies the type; the result is a new instance that the caller must cast.
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(obj.GetType());
            MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(jsonString));
            return serializer.ReadObject(ms);
        }

        public class SerializerHelper
        {
            /// <summary>
            /// Object To JsonString
            /// </summary>
            /// <typeparam name="T"></typeparam>
            /// <param name="data"></param>
            /// <returns></returns>
            public static string GetJsonData<T>(T data) where T : class, new()
            {
                System.Web.Script.Serialization.JavaScriptSerializer jsonSeria = new System.Web.Script.Serialization.JavaScriptSerializer();
                string jsonData = jsonSeria.Serialize(data);
                return jsonData;
            }

            /// <summary>
            /// JsonString To Object
            /// </summary>
            /// <typeparam name="T"></typeparam>
            /// <param name="data"></param>
            /// <returns></returns>
            public static T GetModelData<T>(string data) where T : class, new()
            {
                System.Web.Script.Serialization.JavaScriptSerializer jsonSeria = new System.Web.Script.Serialization.JavaScriptSerializer();
                // This instance is replaced by the deserialized result.
                T model = new T();
                model = jsonSeria.Deserialize<T>(data);
                return model;
            }


            /// <summary>  
            /// Json Deserialize.  
            /// </summary>  
            /// <param name="json"></param>  
            /// <returns></returns>  
            public static T Deserialize<T>(string json)
            {
                // The created instance only supplies the type, so T needs a public parameterless
                // constructor. For Meeting, the "operator" key reaches Operation.operatoror
                // through its DataMember name. Malformed JSON throws, and the history list catches
                // this and skips the record.
                T obj = Activator.CreateInstance<T>();
                using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(json)))
                {
                    DataContractJsonSerializer serializer = new DataContractJsonSerializer(obj.GetType());
                    return (T)serializer.ReadObject(ms);
                }
            }
        }

    }
}
