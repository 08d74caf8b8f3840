// Stand-in for the native undo engine behind UnDoCLI: the object and operation kinds, the memory
// layouts of the recorded operations (read by UnDoCLI through UnDoOperationBase* and
// UnDoOperationCreate*), and the shapes of the four callbacks the engine calls back through.
using System;
using System.Runtime.InteropServices;

namespace UnDo
{
    /// <summary>
    /// Kind of a recorded object. The engine keeps it and hands it back unchanged; the values are the
    /// same as UnDoCLI.CLIObjectType's.
    /// </summary>
    public enum ObjectType
    {
        UnKnow = 0,
        SModelObject = 1,
        SModelViewObject = 2,
        SMeasureObject = 3,
        SAnnotationObject = 4,
    }

    /// <summary>
    /// Kind of a recorded operation.
    /// </summary>
    public enum OperationType
    {
        OperationCreate = 0,
        OperationDelete = 1,
        OperationEdit = 2,
    }

    /// <summary>
    /// Head of every operation: its kind and the key and kind of the object it concerns.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct UnDoOperationBase
    {
        public OperationType m_eOperationType;
        public ObjectType m_eObjectType;
        public void* m_pObject;

        public OperationType GetOperationType()
        {
            return m_eOperationType;
        }
    }

    /// <summary>
    /// Create and delete operations share this layout (the kind is in the head), so that undoing one
    /// turns it into the other in place.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct UnDoOperationCreate
    {
        public UnDoOperationBase m_base;
        public void* m_pParentObject;
        public ObjectType m_eParentObjectType;
        /// <summary>Key of the previous sibling, null when none was given.</summary>
        public void* m_pPreObject;
        public byte m_bIndirect;
    }

    /// <summary>
    /// Edit operation: besides the object it keeps the caller's key of the object's property values,
    /// which the engine never reads.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct UnDoOperationEdit
    {
        public UnDoOperationBase m_base;
        public void* m_pPropertyValues;
    }

    /// <summary>
    /// Called for each edit operation when its record is applied; false drops the operation (nothing
    /// changed).
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.I1)]
    public unsafe delegate bool CheckChangedPropertyValuesCallback(UnDoOperationBase* pOperation);

    /// <summary>
    /// Called when a record has ended.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void EndRecordCallback();

    /// <summary>
    /// Called once per undo or redo step with its operations, in the order they are to be restored.
    /// On return the engine turns each create into a delete and the other way round.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public unsafe delegate void RestoreCallback(UnDoOperationBase** ppOperations, int nCount);

    /// <summary>
    /// Called for each operation just before the engine frees it.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void DeleteOperationCallback(IntPtr pOperation);
}
