namespace ElviLio.Frame.Utils
{
    /// <summary>
    /// Members are numbered 0 to 3 by position, so reordering changes values.
    /// </summary>
    public enum ProductType
    { 
        FullWebEmbedApp,        //完整版 -> 网页嵌入应用模式
        FullWebEmbedEnterprise, //完整版 -> 网络嵌入企业模式
        HybirdWebEmbedApp,      //混合版 -> 网页嵌入应用模式 
        HybirdWebEmbedEnterprise,//混合版 -> 网络嵌入企业模式
    }
}
