/*
 * Creates one measurement on the frame's viewer. The Type code chooses the measure kind, a
 * SMeasureDistance object receives that kind and the viewer, and its CreateMeasure result becomes
 * the action's result. At least one entry must be queued through AddMeasure before the action
 * runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using ElviLio.Base;
using M3DCLI;
using SyriNex;

namespace ElviLio.Frame.Actions
{
    /// <summary>
    /// 创建测量
    /// </summary>
    internal class MeasureAction : ActionsJson
    {
        /// <summary>
        ///  Type: 测量类型（0=Base 1=距离，2=角度）
        /// </summary>
        public int Type { set; get; }

        /// <summary>
        ///  StartPoint:起点（List<float>四个点，分别为x,y,z,w）
        /// </summary>
        public List<float> StartPoint { set; get; }

        /// <summary>
        ///  EndPoint:终点（List<float>四个点，分别为x,y,z,w）
        /// </summary>
        public List<float> EndPoint { set; get; }

        /// <summary>
        ///  ScreenPos:屏幕点位置（List<float>两个点，分别为x,y）
        /// </summary>
        public List<float> ScreenPos { set; get; }

        //测量列表
        public ArrayList jsonActionMeasureList = null;

        public MeasureAction (SViewFrame sviewFrame)
            : base (sviewFrame)
        {
            jsonActionMeasureList = new ArrayList ();
        }

        public void AddMeasure (ActionMeasure jsonActionMeasure)
        {
            jsonActionMeasureList.Add (jsonActionMeasure);
        }

        #region ExecuteAction

        /// <summary>
        /// 执行动作
        /// </summary>
        public override bool ExecuteAction ()
        {
            if (sviewFrame == null)
            {
                return false;
            }
            return CreateMeasure ();
        }

        private bool CreateMeasure ()
        {
            // A missing view control or an empty queue fails before anything is created.
            if (sviewFrame.viewControl == null || jsonActionMeasureList.Count <= 0)
                return false;

            bool isSuccess = false;
            SMeasure measure = null;

            //创建测量
            //测量类型（0=Base 1=距离，2=角度）

            int type = SMeasure.MEASURE_TYPE_BASE;
            // Type 1 maps to point-to-point distance and 2 to line-to-line angle. Type 0 and every
            // other value keep the base type, so Type 5 creates a base measure.
            if (Type == 1)
                type = SMeasure.MEASURE_TYPE_PNT_PNT_DISTANCE;
            else if (Type == 2)
                type = SMeasure.MEASURE_TYPE_LINE_LINE_ANGLE;

            // The object is a SMeasureDistance for every type code; only its measure type changes.
            measure = new SMeasureDistance ();
            measure.SetMeasureType (type);
            //创建测量前设置视图
            measure.SetView (sviewFrame.viewControl.GetNViewer ());
            isSuccess = measure.CreateMeasure ();

            if (!isSuccess)
            {
                return isSuccess;
            }

            return isSuccess;
        }
        #endregion
    }
}
