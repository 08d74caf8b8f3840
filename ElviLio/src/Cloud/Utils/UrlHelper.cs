using ElviLio.Base.Utils;
using ElviLio.SViewUser;

namespace ElviLio.Cloud.Utils
{
    public class UrlHelper
    {
        /// <summary>
        /// 返回云端服务器路径
        /// </summary>
        /// <returns></returns>
        public static string GetServicePath()
        {
            // setting "servicePath" points it elsewhere
            string servicePath = SViewUserParameter.GetSettingString("servicePath", "http://service.models.example/v5/service/");
            return servicePath;
        }

        /// <summary>
        /// 获取模型详细信息的地址
        /// </summary>
        /// <param name="modelID"></param>
        /// <returns></returns>
        public static string GetModelDownlaodUrl(string modelID)
        {
            // setting "modelPreviewUrl" points it elsewhere
            return string.Format(SViewUserParameter.GetSettingString("modelPreviewUrl", "http://www.models.example/model/preview/{0}"), modelID);
        }
    }
}
