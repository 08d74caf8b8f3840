/*
 * Control data for a group; the constructor sets only the label.
 */
namespace ElviLio.ControlDataLibrary
{
    /// <summary>
    /// 菜单组的数据：只有标签
    /// </summary>
    public class GroupData : ControlData
    {
        public GroupData(string label)
        {
            Label = label;
        }
    }
}
