
namespace ElviLio.Frame.OCX
{
    /// <summary>
    /// Script command that an embedding page drives: it passes one parameter string, runs Execute
    /// against the frame, then reads the state back as a string.
    /// </summary>
    public interface IFrameOCXScript
    {
        /// <summary>
        /// 设置外部参数
        /// </summary>
        /// <param name="parameter"></param>
        void SetParameters(string parameter);

        /// <summary>
        /// 执行指令
        /// </summary>
        void Execute(SViewFrame sViewFrame);

        /// <summary>
        /// 获取执行状态
        /// </summary>
        /// <returns></returns>
        string GetExecuteState();
    }
}
