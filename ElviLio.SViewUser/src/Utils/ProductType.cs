/*
 * Four embedding modes: full or hybrid web, each with an app-resolved or a fixed enterprise
 * server.
 */
namespace ElviLio.SViewUser.Utils
{
    public enum ProductType
    {
        FullWebEmbedApp, //全web内嵌本地获取服务器地址嵌入模式
        FullWebEmbedEnterprise, //全Web内嵌指定企业服务器地址模式
        HybirdWebEmbedApp, //本地内容与web系统内容混合内嵌本地获取服务器地址模式
        HybirdWebEmbedEnterprise //本地内容与web系统内容混合内嵌指定企业服务器地址模式
    }
}
