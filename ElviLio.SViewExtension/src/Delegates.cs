namespace ElviLio.SViewExtension
{
    /// <summary>
    /// 剪贴板设置数据事件委托，参数为被设置的对象
    /// </summary>
    /// <param name="curObject">被设置的对象</param>
    public delegate void ClipboardSetDataHandler(object curObject);

    /// <summary>
    /// 删除热点事件委托，参数为被删除热点的名称
    /// </summary>
    /// <param name="hotspotName">热点名称</param>
    public delegate void DeleteHotspotHandler(string hotspotName);

    /// <summary>
    /// 添加自定义属性事件委托，参数为实例id
    /// </summary>
    /// <param name="instanceId">实例id</param>
    public delegate void AddUserDefinedAttributeHandler(int instanceId);

    /// <summary>
    /// 删除自定义属性事件委托，参数为实例id
    /// </summary>
    /// <param name="instanceId">实例id</param>
    public delegate void DeleteUserDefinedAttributeHandler(int instanceId);
}
