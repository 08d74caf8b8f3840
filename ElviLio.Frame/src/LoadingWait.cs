using System.Windows.Controls;

namespace ElviLio.Frame
{
    /// <summary>
    /// The frame's waiting box (loadingWait): a tip shown over the view while a meeting is being
    /// created or joined.
    /// </summary>
    public class LoadingWait : Label
    {
        /// <summary>
        /// 提示内容
        /// </summary>
        public object TipContent
        {
            get { return Content; }
            set { Content = value; }
        }
    }
}
