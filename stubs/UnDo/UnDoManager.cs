// Stand-in for the native undo engine behind UnDoCLI: UnDoManager (undo and redo stacks of named
// records) and UnDoRecorder (records operations between BeginRecord and EndRecord). Both live in
// unmanaged memory and share one engine state; operations and step names are unmanaged blocks.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace UnDo
{
    /// <summary>
    /// Undo manager: keeps the applied records (undo stack) and the undone ones (redo stack).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct UnDoManager
    {
        private IntPtr m_hEngine;
        private UnDoRecorder* m_pUnDoRecorder;

        public static UnDoManager* Create()
        {
            IntPtr hEngine = GCHandle.ToIntPtr(GCHandle.Alloc(new UnDoEngine()));
            UnDoManager* pUnDoManager = (UnDoManager*)Marshal.AllocHGlobal(sizeof(UnDoManager));
            pUnDoManager->m_hEngine = hEngine;
            pUnDoManager->m_pUnDoRecorder = (UnDoRecorder*)Marshal.AllocHGlobal(sizeof(UnDoRecorder));
            pUnDoManager->m_pUnDoRecorder->m_hEngine = hEngine;
            return pUnDoManager;
        }

        /// <summary>
        /// Frees the manager, its recorder and every operation it holds, without calling back.
        /// </summary>
        public static void Delete(UnDoManager* pUnDoManager)
        {
            if (pUnDoManager == null)
            {
                return;
            }
            GCHandle hEngine = GCHandle.FromIntPtr(pUnDoManager->m_hEngine);
            ((UnDoEngine)hEngine.Target).Release();
            hEngine.Free();
            Marshal.FreeHGlobal((IntPtr)pUnDoManager->m_pUnDoRecorder);
            Marshal.FreeHGlobal((IntPtr)pUnDoManager);
        }

        private UnDoEngine Engine
        {
            get { return (UnDoEngine)GCHandle.FromIntPtr(m_hEngine).Target; }
        }

        public UnDoRecorder* GetUnDoRecorder()
        {
            return m_pUnDoRecorder;
        }

        public bool IsUndoing()
        {
            return Engine.m_bUndoing;
        }

        public bool IsRedoing()
        {
            return Engine.m_bRedoing;
        }

        public int GetUndoCount()
        {
            return Engine.m_undoRecords.Count;
        }

        public int GetRedoCount()
        {
            return Engine.m_redoRecords.Count;
        }

        /// <summary>
        /// Name of undo step i, 0 being the oldest.
        /// </summary>
        public char* GetUndoStepName(int i)
        {
            return (char*)Engine.m_undoRecords[i].m_pName;
        }

        /// <summary>
        /// Name of redo step i, 0 being the one redone last.
        /// </summary>
        public char* GetRedoStepName(int i)
        {
            return (char*)Engine.m_redoRecords[i].m_pName;
        }

        public void Undo()
        {
            Engine.Undo();
        }

        public void Redo()
        {
            Engine.Redo();
        }

        /// <summary>
        /// Drops every undo and redo step.
        /// </summary>
        public void Clear()
        {
            Engine.Clear();
        }

        /// <summary>
        /// Takes a GCHandle (as IntPtr) to the caller's key-to-object dictionary and keeps it; the
        /// handle held before, if any, is freed. IntPtr.Zero drops the link.
        /// </summary>
        public void SetSetDictionaryObject2CliObject(IntPtr pDictionaryObject2CliObject)
        {
            Engine.SetDictionaryObject2CliObject(pDictionaryObject2CliObject);
        }

        public void SetCheckChangedPropertyValuesCallback(IntPtr pCallback)
        {
            Engine.m_checkChangedPropertyValues = pCallback == IntPtr.Zero ? null
                : (CheckChangedPropertyValuesCallback)Marshal.GetDelegateForFunctionPointer(pCallback, typeof(CheckChangedPropertyValuesCallback));
        }

        public void SetEndRecordCallback(IntPtr pCallback)
        {
            Engine.m_endRecord = pCallback == IntPtr.Zero ? null
                : (EndRecordCallback)Marshal.GetDelegateForFunctionPointer(pCallback, typeof(EndRecordCallback));
        }

        public void SetRestoreCallback(IntPtr pCallback)
        {
            Engine.m_restore = pCallback == IntPtr.Zero ? null
                : (RestoreCallback)Marshal.GetDelegateForFunctionPointer(pCallback, typeof(RestoreCallback));
        }

        public void SetDeleteOperationCallback(IntPtr pCallback)
        {
            Engine.m_deleteOperation = pCallback == IntPtr.Zero ? null
                : (DeleteOperationCallback)Marshal.GetDelegateForFunctionPointer(pCallback, typeof(DeleteOperationCallback));
        }
    }

    /// <summary>
    /// Recorder: collects operations into the open record.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct UnDoRecorder
    {
        internal IntPtr m_hEngine;

        private UnDoEngine Engine
        {
            get { return (UnDoEngine)GCHandle.FromIntPtr(m_hEngine).Target; }
        }

        /// <summary>
        /// Opens a record named pName (a null-terminated UTF-16 string, may be null). Records nest:
        /// only the outermost EndRecord closes it.
        /// </summary>
        public void BeginRecord(char* pName)
        {
            Engine.BeginRecord(pName);
        }

        /// <summary>
        /// Closes the record. bApply true keeps its operations as one undo step (edits that changed
        /// nothing are dropped first); false restores them at once and drops them. bReedit is
        /// accepted and has no effect here. Throws when no record is open.
        /// </summary>
        public void EndRecord(bool bApply, bool bReedit)
        {
            Engine.EndRecord(bApply);
        }

        public bool IsRecording()
        {
            return Engine.m_recordDepth > 0;
        }

        public void CreateObject(void* pObject, ObjectType eObjectType, void* pParentObject, ObjectType eParentObjectType, void* pPreObject, bool bIndirect)
        {
            Engine.AddCreateOperation(OperationType.OperationCreate, pObject, eObjectType, pParentObject, eParentObjectType, pPreObject, bIndirect);
        }

        public void DeleteObject(void* pObject, ObjectType eObjectType, void* pParentObject, ObjectType eParentObjectType, void* pPreObject, bool bIndirect)
        {
            Engine.AddCreateOperation(OperationType.OperationDelete, pObject, eObjectType, pParentObject, eParentObjectType, pPreObject, bIndirect);
        }

        public void EditObject(void* pObject, ObjectType eObjectType, void* pPropertyValues)
        {
            UnDoOperationEdit* pOperation = (UnDoOperationEdit*)Engine.AllocOperation(sizeof(UnDoOperationEdit), OperationType.OperationEdit, pObject, eObjectType);
            pOperation->m_pPropertyValues = pPropertyValues;
        }
    }

    /// <summary>
    /// The engine state shared by a manager and its recorder.
    /// </summary>
    internal unsafe class UnDoEngine
    {
        internal sealed class Record
        {
            /// <summary>Step name, UTF-16 in unmanaged memory.</summary>
            public IntPtr m_pName;
            /// <summary>Operations in the order they were done.</summary>
            public List<IntPtr> m_operations = new List<IntPtr>();
        }

        internal List<Record> m_undoRecords = new List<Record>();
        internal List<Record> m_redoRecords = new List<Record>();
        internal Record m_currentRecord;
        internal int m_recordDepth;
        internal bool m_bUndoing;
        internal bool m_bRedoing;
        internal IntPtr m_pDictionaryObject2CliObject;

        internal CheckChangedPropertyValuesCallback m_checkChangedPropertyValues;
        internal EndRecordCallback m_endRecord;
        internal RestoreCallback m_restore;
        internal DeleteOperationCallback m_deleteOperation;

        internal void SetDictionaryObject2CliObject(IntPtr pDictionaryObject2CliObject)
        {
            if (m_pDictionaryObject2CliObject != IntPtr.Zero)
            {
                GCHandle.FromIntPtr(m_pDictionaryObject2CliObject).Free();
            }
            m_pDictionaryObject2CliObject = pDictionaryObject2CliObject;
        }

        internal void BeginRecord(char* pName)
        {
            if (m_recordDepth++ == 0)
            {
                m_currentRecord = new Record();
                m_currentRecord.m_pName = Marshal.StringToHGlobalUni(pName == null ? string.Empty : new string(pName));
            }
        }

        internal void EndRecord(bool bApply)
        {
            if (m_recordDepth == 0)
            {
                throw new InvalidOperationException("EndRecord without BeginRecord");
            }
            if (--m_recordDepth > 0)
            {
                return;
            }
            Record record = m_currentRecord;
            m_currentRecord = null;
            if (bApply)
            {
                for (int i = record.m_operations.Count - 1; i >= 0; i--)
                {
                    UnDoOperationBase* pOperation = (UnDoOperationBase*)record.m_operations[i];
                    if (pOperation->m_eOperationType == OperationType.OperationEdit
                        && m_checkChangedPropertyValues != null && !m_checkChangedPropertyValues(pOperation))
                    {
                        FreeOperation(record.m_operations[i]);
                        record.m_operations.RemoveAt(i);
                    }
                }
                if (record.m_operations.Count > 0)
                {
                    m_undoRecords.Add(record);
                    foreach (Record redoRecord in m_redoRecords)
                    {
                        FreeRecord(redoRecord);
                    }
                    m_redoRecords.Clear();
                }
                else
                {
                    FreeRecord(record);
                }
            }
            else
            {
                m_bUndoing = true;
                try
                {
                    Restore(record);
                }
                finally
                {
                    m_bUndoing = false;
                }
                FreeRecord(record);
            }
            if (m_endRecord != null)
            {
                m_endRecord();
            }
        }

        internal void AddCreateOperation(OperationType eOperationType, void* pObject, ObjectType eObjectType, void* pParentObject, ObjectType eParentObjectType, void* pPreObject, bool bIndirect)
        {
            UnDoOperationCreate* pOperation = (UnDoOperationCreate*)AllocOperation(sizeof(UnDoOperationCreate), eOperationType, pObject, eObjectType);
            pOperation->m_pParentObject = pParentObject;
            pOperation->m_eParentObjectType = eParentObjectType;
            pOperation->m_pPreObject = pPreObject;
            pOperation->m_bIndirect = bIndirect ? (byte)1 : (byte)0;
        }

        /// <summary>
        /// Allocates a zeroed operation of nSize bytes with its head filled in and adds it to the open
        /// record. Throws when no record is open.
        /// </summary>
        internal UnDoOperationBase* AllocOperation(int nSize, OperationType eOperationType, void* pObject, ObjectType eObjectType)
        {
            if (m_currentRecord == null)
            {
                throw new InvalidOperationException("no record is open");
            }
            IntPtr pMemory = Marshal.AllocHGlobal(nSize);
            byte* pBytes = (byte*)pMemory;
            for (int i = 0; i < nSize; i++)
            {
                pBytes[i] = 0;
            }
            UnDoOperationBase* pOperation = (UnDoOperationBase*)pMemory;
            pOperation->m_eOperationType = eOperationType;
            pOperation->m_eObjectType = eObjectType;
            pOperation->m_pObject = pObject;
            m_currentRecord.m_operations.Add(pMemory);
            return pOperation;
        }

        internal void Undo()
        {
            if (m_recordDepth > 0 || m_undoRecords.Count == 0)
            {
                return;
            }
            Record record = m_undoRecords[m_undoRecords.Count - 1];
            m_undoRecords.RemoveAt(m_undoRecords.Count - 1);
            m_bUndoing = true;
            try
            {
                Restore(record);
            }
            finally
            {
                m_bUndoing = false;
            }
            m_redoRecords.Add(record);
        }

        internal void Redo()
        {
            if (m_recordDepth > 0 || m_redoRecords.Count == 0)
            {
                return;
            }
            Record record = m_redoRecords[m_redoRecords.Count - 1];
            m_redoRecords.RemoveAt(m_redoRecords.Count - 1);
            m_bRedoing = true;
            try
            {
                Restore(record);
            }
            finally
            {
                m_bRedoing = false;
            }
            m_undoRecords.Add(record);
        }

        /// <summary>
        /// Restores a record's operations last first, then leaves them as their inverse (create and
        /// delete swap) in reverse order, ready to be restored the other way.
        /// </summary>
        private void Restore(Record record)
        {
            record.m_operations.Reverse();
            int nCount = record.m_operations.Count;
            IntPtr* ppOperations = stackalloc IntPtr[nCount];
            for (int i = 0; i < nCount; i++)
            {
                ppOperations[i] = record.m_operations[i];
            }
            if (m_restore != null)
            {
                m_restore((UnDoOperationBase**)ppOperations, nCount);
            }
            for (int i = 0; i < nCount; i++)
            {
                UnDoOperationBase* pOperation = (UnDoOperationBase*)ppOperations[i];
                if (pOperation->m_eOperationType == OperationType.OperationCreate)
                {
                    pOperation->m_eOperationType = OperationType.OperationDelete;
                }
                else if (pOperation->m_eOperationType == OperationType.OperationDelete)
                {
                    pOperation->m_eOperationType = OperationType.OperationCreate;
                }
            }
        }

        internal void Clear()
        {
            foreach (Record record in m_undoRecords)
            {
                FreeRecord(record);
            }
            foreach (Record record in m_redoRecords)
            {
                FreeRecord(record);
            }
            m_undoRecords.Clear();
            m_redoRecords.Clear();
        }

        private void FreeOperation(IntPtr pOperation)
        {
            if (m_deleteOperation != null)
            {
                m_deleteOperation(pOperation);
            }
            Marshal.FreeHGlobal(pOperation);
        }

        private void FreeRecord(Record record)
        {
            foreach (IntPtr pOperation in record.m_operations)
            {
                FreeOperation(pOperation);
            }
            record.m_operations.Clear();
            Marshal.FreeHGlobal(record.m_pName);
        }

        /// <summary>
        /// Frees everything at the manager's deletion; the callbacks are no longer called.
        /// </summary>
        internal void Release()
        {
            m_checkChangedPropertyValues = null;
            m_endRecord = null;
            m_restore = null;
            m_deleteOperation = null;
            Clear();
            if (m_currentRecord != null)
            {
                FreeRecord(m_currentRecord);
                m_currentRecord = null;
            }
            SetDictionaryObject2CliObject(IntPtr.Zero);
        }
    }
}
