/*
 * Defines the data that listeners receive when an undo or redo restores objects. A
 * RestoreEventArgs carries which of the three restore events is firing and the list of restored
 * operations. Each operation names its operation type, the kind of object, the object and its
 * parent, and the new parent for a move. Its index stays -1 when unknown. Nothing here raises the
 * events or fills the list.
 */
using System;
using System.Collections.Generic;

namespace UnDoCLI
{
    /// <summary>
    /// 记录对象的类型（与UnDo.ObjectType取值相同）
    /// </summary>
    public enum CLIObjectType
    {
        /// <summary>
        /// UnKnow is 0, so it is the default for any CLIObjectType field that is never set, such as
        /// ObjectType on a newly built CLIRestoreOperationData.
        /// </summary>
        UnKnow = 0,
        SModelObject = 1,
        SModelViewObject = 2,
        SMeasureObject = 3,
        SAnnotationObject = 4,
    }

    /// <summary>
    /// 恢复数据的操作类型
    /// CLIINSERT、CLIDELETE、CLIMOVE、CLICHANGEVALUE：被恢复的记录操作（CLICHANGEVALUE_BEFORE/AFTER事件中使用）
    /// Add、Delete：恢复后对象被加入或被移除（UndoAndRedo事件中使用）
    /// </summary>
    public enum CLIOperationType
    {
        /// <summary>
        /// With no explicit values CLIINSERT is 0, so a new CLIRestoreOperationData reports
        /// CLIINSERT until OperationType is set.
        /// </summary>
        CLIINSERT,
        CLIDELETE,
        CLIMOVE,
        CLICHANGEVALUE,
        Add,
        Delete,
    }

    /// <summary>
    /// 恢复事件：每次undo/redo依次触发CLICHANGEVALUE_BEFORE、CLICHANGEVALUE_AFTER、UndoAndRedo
    /// </summary>
    public enum CLIRestoreEvent
    {
        /// <summary>
        /// 对象恢复之前
        /// </summary>
        CLICHANGEVALUE_BEFORE,
        /// <summary>
        /// 对象恢复之后
        /// </summary>
        CLICHANGEVALUE_AFTER,
        /// <summary>
        /// 对象恢复之后，操作类型为对象的加入或移除
        /// </summary>
        UndoAndRedo,
    }

    /// <summary>
    /// 一个被恢复操作的数据
    /// </summary>
    public class CLIRestoreOperationData
    {
        public CLIOperationType OperationType { get; set; }
        public CLIObjectType ObjectType { get; set; }
        /// <summary>
        /// SObject and ParentSObject are typed as object, so nothing here checks that they match
        /// ObjectType.
        /// </summary>
        public object SObject { get; set; }
        public object ParentSObject { get; set; }
        /// <summary>
        /// 移动后的父对象（仅CLIMOVE）
        /// </summary>
        public object NewParentSObject { get; set; }
        /// <summary>
        /// 对象在父对象中的序号，未知时为-1
        /// </summary>
        public int SObjectIndex { get; set; } = -1;
    }

    /// <summary>
    /// 恢复事件参数
    /// </summary>
    public class RestoreEventArgs : EventArgs
    {
        public RestoreEventArgs(CLIRestoreEvent eRestoreEvent, List<CLIRestoreOperationData> operationDataA)
        {
            RestoreEvent = eRestoreEvent;
            // The list is stored as given, not copied, so later changes to it by the caller show
            // through OperationDataA; the private setter only stops the reference from being
            // replaced.
            OperationDataA = operationDataA;
        }

        public CLIRestoreEvent RestoreEvent { get; private set; }
        /// <summary>
        /// 本次undo/redo恢复的操作，按恢复顺序
        /// </summary>
        public List<CLIRestoreOperationData> OperationDataA { get; private set; }
    }
}
