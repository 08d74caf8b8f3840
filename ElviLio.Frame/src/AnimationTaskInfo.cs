/*
 * Plain row data with settable properties and no logic. Color is kept as a string, not as a brush.
 */
namespace ElviLio.Frame
{
    /// <summary>
    /// 动画列表中的一行：任务ID、步骤序号、名称和行颜色
    /// </summary>
    public class AnimationTaskInfo
    {
        public int ID { get; set; }

        public int Index { get; set; }

        public string Name { get; set; }

        public string Color { get; set; }
    }
}
