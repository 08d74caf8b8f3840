using System.Collections.Generic;
using ElviLio.Base;
using M3DCLI;
using SyriNex;

namespace ElviLio.Frame.Actions
{
    /// <summary>
    /// 编辑批注动作
    /// </summary>
    internal class EditAnnotationAction : ActionsJson
    {
        /// <summary>
        /// 批注ID
        /// </summary>
        public int ID { set; get; }

        /// <summary>
        /// 批注文字
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// 批注框颜色 reg(0.0-1 r,0.0-1 g,0.0-1 b,0.0-1 a)
        /// </summary>
        public List<float> FrameColor { get; set; }

        /// <summary>
        /// 批注背景颜色 reg(0.0-1 r,0.0-1 g,0.0-1 b,0.0-1 a)
        /// </summary>
        public List<float> FillColor { get; set; }

        /// <summary>
        /// 添加或者撤销
        /// </summary>
        public bool Undo { set; get; }

        /// <summary>
        /// Defaults give an opaque black frame and an opaque white fill, as RGBA in the 0 to 1
        /// range.
        /// </summary>
        public EditAnnotationAction (SViewFrame sviewFrame)
            : base (sviewFrame)
        {
            FrameColor = new List<float> ();
            FrameColor.Add (0.0f);
            FrameColor.Add (0.0f);
            FrameColor.Add (0.0f);
            FrameColor.Add (1.0f);

            FillColor = new List<float> ();
            FillColor.Add (1.0f);
            FillColor.Add (1.0f);
            FillColor.Add (1.0f);
            FillColor.Add (1.0f);
        }

        #region ExecuteAction

        /// <summary>
        /// 执行动作
        /// </summary>
        public override bool ExecuteAction ()
        {
            bool isSuccess = base.ExecuteAction ();
            if (!isSuccess)
                return false;

            return EditAnnotation ();
        }
        /// <summary>
        /// Only the text is applied; FrameColor, FillColor and Undo are not read here.
        /// </summary>
        private bool EditAnnotation ()
        {
            //修改批注数据

            string annoId = ID.ToString ();
            if (annoId != null)
            {
                //获取批注形状
                SAnnotation annotation = sviewFrame.viewControl.GetNoteManager ().GetNoteById (ulong.Parse (annoId));
                // GetNoteById may return null for an unknown ID, and the edit then fails.
                if (annotation == null)
                    return false;
                annotation.SetText (Text);
                //批注过程数据记录
                SViewControl viewControl = sviewFrame.viewControl;
                // The undo recorder gets the annotation after its text has changed.
                viewControl?.GetUnDoRecorder ().EditAnnotation (annotation);
            }
            return true;
        }
        #endregion
    }
}
