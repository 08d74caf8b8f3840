/*
 * Looks up a model by its SVL path string through the view control and acts on it. GetShapeAction
 * performs only the lookup. SetShapeNameAction renames the model, SetModelParentAction attaches it
 * under a parent found by numeric ID, and SetModelWorldPositionAction moves it to a world
 * position. Each class returns false for a null frame, and the three that change the model cast
 * the found shape to SModel.
 */
using System;
using System.Collections.Generic;
using ElviLio.SViewExtension.HotSpot;
using ElviLio.Base;
using M3DCLI;
using SyriNex;

using BOOL=System.Int32;

namespace ElviLio.Frame.Actions
{
    public class GetShapeAction : ActionsJson
    {
        /// <summary>
        ///  ID:形状ID
        /// </summary>
        public int ID { set; get; }

        /// <summary>
        ///  ID:形状SVL路径
        /// </summary>
        public string PlcPath { set; get; }

        public GetShapeAction(SViewFrame sviewFrame)
            : base(sviewFrame) { }

        #region ExecuteAction

        /// <summary>
        /// 执行动作
        /// </summary>
        public override bool ExecuteAction()
        {
            if (sviewFrame == null)
            {
                return false;
            }
            return GetShape();
        }

        private bool GetShape()
        {
            // This uses the viewControl field directly, so a frame without a view control throws
            // here instead of returning false.
            sviewFrame.viewControl.GetShapBySVLPath(PlcPath);
            return true;
        }
        #endregion
    }

    public class SetShapeNameAction : ActionsJson
    {
        /// <summary>
        ///  ID:形状SVL路径
        /// </summary>
        public string PlcPath { set; get; }

        /// <summary>
        ///  设置形状的名称
        /// </summary>
        public string Name { set; get; }

        public SetShapeNameAction(SViewFrame sviewFrame)
            : base(sviewFrame) { }

        #region ExecuteAction

        /// <summary>
        /// 执行动作
        /// </summary>
        public override bool ExecuteAction()
        {
            if (sviewFrame == null)
            {
                return false;
            }
            return SetShapeName();
        }

        private bool SetShapeName()
        {
            SShape shape = sviewFrame.GetViewControl().GetShapBySVLPath(PlcPath);
            if (shape == null)
            {
                return false;
            }
            // The cast throws if the shape is not an SModel; a missing shape makes the action fail.
            SModel smodel = (SModel)shape;
            smodel.SetName(Name);
            return true;
        }
        #endregion
    }

    public class SetModelParentAction : ActionsJson
    {
        /// <summary>
        ///  ID:形状SVL路径
        /// </summary>
        public string PlcPath { set; get; }

        /// <summary>
        ///  设置父节点ID
        /// </summary>
        public int ParentID { set; get; }

        public SetModelParentAction(SViewFrame sviewFrame)
            : base(sviewFrame) { }

        #region ExecuteAction

        /// <summary>
        /// 执行动作
        /// </summary>
        public override bool ExecuteAction()
        {
            if (sviewFrame == null)
            {
                return false;
            }
            return SetModelParent();
        }

        private bool SetModelParent()
        {
            SShape shape = sviewFrame.GetViewControl().GetShapBySVLPath(PlcPath);
            // The cast runs before the null check. A null shape casts to a null SModel without
            // throwing, the null check then skips reparenting, and the action still reports true.
            SModel smodel = (SModel)shape;
            if (shape != null)
            {
                // ParentID is widened to ulong for the native shape manager. In an unchecked
                // context a negative ID wraps, so -1 becomes 18446744073709551615. The cast to
                // SModel throws if the found shape is of another type, and a null parent is passed
                // on as null.
                SModel parent = (SModel)sviewFrame.viewControl.NativeShapeManager.GetShape((ulong)ParentID);
                smodel.SetParent(parent);
            }
            return true;
        }
        #endregion
    }

    /// <summary>
    /// Moves the model at PlcPath to a world position (x, y, z).
    /// </summary>
    public class SetModelWorldPositionAction : ActionsJson
    {
        /// <summary>
        ///  ID:形状SVL路径
        /// </summary>
        public string PlcPath { set; get; }

        /// <summary>
        ///  Position:形状的位置
        /// </summary>
        public List<float> Position { set; get; }

        public SetModelWorldPositionAction(SViewFrame sviewFrame)
            : base(sviewFrame) { }

        #region ExecuteAction

        /// <summary>
        /// 执行动作
        /// </summary>
        public override bool ExecuteAction()
        {
            if (sviewFrame == null)
            {
                return false;
            }
            return SetModelWorldPosition();
        }

        private bool SetModelWorldPosition()
        {
            SShape shape = sviewFrame.GetViewControl().GetShapBySVLPath(PlcPath);
            if (shape == null)
            {
                return false;
            }
            SModel smodel = (SModel)shape;
            Vector3 v3 = new Vector3();
            // With a null Position the model goes to the default vector.
            if (Position != null)
            {
                // Position needs at least three entries (x, y, z). A shorter list throws
                // ArgumentOutOfRangeException, and entries after the third are ignored.
                v3.m_x = Position[0];
                v3.m_y = Position[1];
                v3.m_z = Position[2];
            }
            smodel.SetWorldPosition(v3);
            return true;
        }
        #endregion
    }
}
