/*
 * Connects managed objects to a native undo engine by giving each object a numeric key and keeping
 * a key-to-object map on the managed side. CLIUnDoManager owns the native manager and registers
 * managed callbacks with it. It also holds the key map together with a reference count per key.
 * CLIUnDoRecorder, obtained from the manager, records create, delete and edit operations between
 * BeginRecord and EndRecord, and adds every key it passes to the native side to the manager's map.
 * When the native side restores a step, the manager turns the keys back into objects, raises
 * restore events and calls the CLIUnDoObject hooks; when it drops an operation, the matching
 * counts fall and entries are removed at zero.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Threading;
using UnDo;

namespace UnDoCLI
{
    /// <summary>
    /// 撤销操作记录器
    /// </summary>
    public partial class CLIUnDoRecorder : IDisposable
    {
        /// <summary>
        /// Owning manager; it supplies the native manager and receives every key this recorder
        /// produces.
        /// </summary>
        private CLIUnDoManager m_pCLIUnDoManager;
        
        /// <summary>
        /// Native recorder, null until GetUnDoRecord first finds a native manager, then cached.
        /// </summary>
        private unsafe UnDoRecorder* m_pUnDoRecorder;

        /// <summary>
        /// Key counter shared by all recorders; Interlocked.Increment returns the new value, so the
        /// first key handed out is 1.
        /// </summary>
        private static long s_nNextObjectKey = 0;
        /// <summary>
        /// Maps each object to its boxed key without keeping the object alive; the entry goes away
        /// when the object is collected.
        /// </summary>
        private static readonly ConditionalWeakTable<object, object> s_objectKeys = new ConditionalWeakTable<object, object>();

        /// <summary>
        /// A null object gets a fresh number on every call, so two nulls never share a key; a
        /// non-null object gets one number the first time and the same number afterwards. Example:
        /// object A gives 1, null gives 2, A again gives 1, another null gives 3.
        /// </summary>
        private static unsafe void* GetObjectKey(object pObject)
        {
            if (pObject == null)
            {
                return (void*)Interlocked.Increment(ref s_nNextObjectKey);
            }
            // GetValue runs the factory only for an object not yet in the table; the stored boxed
            // long is unboxed and then cast to a pointer.
            return (void*)(long)s_objectKeys.GetValue(pObject, k => Interlocked.Increment(ref s_nNextObjectKey));
        }

        /// <summary>
        /// Looks the native recorder up lazily; while the manager or its native manager is missing,
        /// the field stays null and the lookup is tried again on the next call.
        /// </summary>
        private unsafe UnDoRecorder* GetUnDoRecord()
        {
            if (m_pUnDoRecorder == null)
            {
                if (m_pCLIUnDoManager != null && m_pCLIUnDoManager.GetUnDoManager() != null)
                {
                    m_pUnDoRecorder = m_pCLIUnDoManager.GetUnDoManager()->GetUnDoRecorder();
                }
            }
            return m_pUnDoRecorder;
        }

        /// <summary>
        /// The native recorder is not fetched here; GetUnDoRecord fetches it on first use.
        /// </summary>
        public unsafe CLIUnDoRecorder(CLIUnDoManager pCLIUnDoManager)
        {
            m_pCLIUnDoManager = pCLIUnDoManager;
            m_pUnDoRecorder = null;
        }

        /// <summary>
        /// 结束记录，如果没有BeginRecord会操作异常
        /// </summary>
        /// <param name="bApply">true：提交修改到Document并生成undo记录；false：强制中断事务，将执行BeginRecord以来的操作全部UnDo掉</param>
        /// <param name="bReedit">修正的情况下是否需要重新编辑</param>
        public unsafe void EndRecord(bool bApply, bool bReedit)
        {
            // Passes straight to the native recorder; the manager's change-check callback is what
            // decides, per edit, whether that edit is kept.
            GetUnDoRecord()->EndRecord(bApply, bReedit);
        }
        public unsafe void EndRecord(bool bApply)
        {
            // The short form never asks for re-editing.
            EndRecord(bApply, false);
        }

        /// <summary>
        /// 是否已经开始进行操作记录
        /// </summary>
        /// <returns></returns>
        public unsafe bool IsRecording()
        {
            // Reports the state of the native recorder; the Create, Delete and Edit methods below
            // check it before doing anything.
            return GetUnDoRecord()->IsRecording();
        }

        public unsafe void CreateObject(object pObject, object pParentObject, CLIObjectType ObjectType, CLIObjectType ParentObjectType)
        {
            // Outside a recording the call does nothing: no key is made and nothing enters the
            // manager's map.
            if (GetUnDoRecord()->IsRecording())
            {
                // The key is a unique number per object cast to a pointer, not an object
                // address. The same object always yields the same key, so recording it twice
                // raises the count of one map entry.
                void* pObjectKey = GetObjectKey(pObject);
                void* pParentObjectKey = GetObjectKey(pParentObject);

                // The enums are converted by numeric value, so CLIObjectType and the native
                // ObjectType must keep matching values.
                GetUnDoRecord()->CreateObject(pObjectKey, (global::UnDo.ObjectType)ObjectType, pParentObjectKey, (global::UnDo.ObjectType)ParentObjectType, null, false);

                // Each call adds one reference for the object and one for the parent;
                // DeleteOperationed releases both when the native side drops this operation. A
                // null parent gets a fresh key mapped to null.
                m_pCLIUnDoManager.AddObject2CliObjectItem(pObjectKey, pObject);
                m_pCLIUnDoManager.AddObject2CliObjectItem(pParentObjectKey, pParentObject);
            }
        }
        public void CreateObject(object pObject, object pParentObject)
        {
            // Both types default to UnKnow.
            CreateObject(pObject, pParentObject, CLIObjectType.UnKnow, CLIObjectType.UnKnow);
        }
        public unsafe void DeleteObject(object pObject, object pParentObject, CLIObjectType ObjectType, CLIObjectType ParentObjectType)
        {
            if (GetUnDoRecord()->IsRecording())
            {
                // Keys as in CreateObject.
                void* pObjectKey = GetObjectKey(pObject);
                void* pParentObjectKey = GetObjectKey(pParentObject);

                GetUnDoRecord()->DeleteObject(pObjectKey, (global::UnDo.ObjectType)ObjectType, pParentObjectKey, (global::UnDo.ObjectType)ParentObjectType, null, false);

                // Same pair of references as CreateObject, so that dropping a delete operation
                // releases the parent too.
                m_pCLIUnDoManager.AddObject2CliObjectItem(pObjectKey, pObject);
                m_pCLIUnDoManager.AddObject2CliObjectItem(pParentObjectKey, pParentObject);
            }
        }
        public void DeleteObject(object pObject, object pParentObject)
        {
            DeleteObject(pObject, pParentObject, CLIObjectType.UnKnow, CLIObjectType.UnKnow);
        }
        /// <summary>
        /// 记录对象的修改，须在修改前调用；EndRecord时对象没有变化则不记录
        /// </summary>
        public unsafe void EditObject(object pObject, CLIObjectType ObjectType)
        {
            // Must run before the object is changed, so the captured values are the old ones.
            if (GetUnDoRecord()->IsRecording())
            {
                // Keys as in CreateObject. The pre-edit property values are mapped under a fresh
                // key of their own; at EndRecord they are replaced by the changed values.
                void* pObjectKey = GetObjectKey(pObject);
                void* pPropertyValuesKey = GetObjectKey(null);

                // Objects that are not CLIUnDoObject store null under the values key.
                CLIUnDoObject pCLIUnDoObject = pObject as CLIUnDoObject;
                Dictionary<string, string> prePropertyValues = pCLIUnDoObject != null ? pCLIUnDoObject.UnDoRecordPrePropertyValues() : null;

                GetUnDoRecord()->EditObject(pObjectKey, (global::UnDo.ObjectType)ObjectType, pPropertyValuesKey);

                m_pCLIUnDoManager.AddObject2CliObjectItem(pObjectKey, pObject);
                // The values key was just made, so its count starts at 1 and only this edit
                // operation holds it.
                m_pCLIUnDoManager.AddObject2CliObjectItem(pPropertyValuesKey, prePropertyValues);
            }
        }
        public void EditObject(object pObject)
        {
            // Object type defaults to UnKnow.
            EditObject(pObject, CLIObjectType.UnKnow);
        }

        /// <summary>
        /// 开始记录，到EndRecord为止的操作成为一步undo记录
        /// </summary>
        /// <param name="strName">undo记录名称</param>
        public unsafe void BeginRecord(string strName)
        {
            // The string is pinned only for the duration of the call, so the native side can read
            // the name only while BeginRecord runs; a null string gives a null pointer.
            fixed (char* pName = strName)
            {
                GetUnDoRecord()->BeginRecord(pName);
            }
        }
        /// <summary>
        /// With disposing false nothing is released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing == true)
            {
                DisposeUnManagerResource();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 释放非托管资源
        /// </summary>
        private void DisposeUnManagerResource()
        {
        }

    }

    /// <summary>
    /// 撤销管理器：撤销管理器用于管理操作记录，是undo、redo和Restore的操作基础
    /// </summary>
    public class CLIUnDoManager : IDisposable
    {
        /// <summary>
        /// Raised by the native end-record callback, by Clear and by FireEndRecordEvent.
        /// </summary>
        public delegate void EndRecordEventHandler(CLIUnDoManager unDoManager);
        public event EndRecordEventHandler EndRecordEvent;

        /// <summary>
        /// Raised three times for each restored step: before the objects change, after they change,
        /// and once with the undo/redo view of the operations.
        /// </summary>
        public delegate void RestoreEventHandler(CLIUnDoManager sender, RestoreEventArgs restoreEventArgs);
        public event RestoreEventHandler RestoreEvent;

        /// <summary>
        /// Native manager created in the constructor and deleted in DisposeUnManagerResource.
        /// </summary>
        private unsafe UnDoManager* m_pUnDoManager;
        /// <summary>
        /// Created on first request by GetCLIUnDoRecorder; one recorder per manager.
        /// </summary>
        private CLIUnDoRecorder m_pCLIUnDoRecorder;
        /// <summary>
        /// C++对象地址->C#对象地址
        /// </summary>
        private Dictionary<long, object> m_dictionaryObject2CliObject;
        /// <summary>
        /// 记录C++对象下的CLI对象个数，用于控制C++对象的释放
        /// </summary>
        private Dictionary<long, int> m_dictionaryObject2CliObjectReferenceCount;

        /// <summary>
        /// C++回调委托的Handle
        /// </summary>
        private GCHandle m_checkChangedPropertyValuesHandle;
        private GCHandle m_endRecordHandle;
        private GCHandle m_restoreHandle;
        private GCHandle m_deleteOperationHandle;

        /// <summary>
        /// The two maps are created before the native manager so that the handle passed to it
        /// refers to a live dictionary.
        /// </summary>
        public unsafe CLIUnDoManager()
        {
            m_dictionaryObject2CliObject = new Dictionary<long, object>();
            m_dictionaryObject2CliObjectReferenceCount = new Dictionary<long, int>();

            m_pUnDoManager = UnDoManager.Create();
            // The native side gets a handle to this same dictionary instance, so the map is only
            // ever cleared, never replaced.
            m_pUnDoManager->SetSetDictionaryObject2CliObject(GCHandle.ToIntPtr(GCHandle.Alloc(m_dictionaryObject2CliObject)));

            // 注册C++回调，Handle保证委托不被回收
            CheckChangedPropertyValuesCallback checkChangedPropertyValues = new CheckChangedPropertyValuesCallback(CheckChangedPropertyValuesed);
            m_checkChangedPropertyValuesHandle = GCHandle.Alloc(checkChangedPropertyValues);
            // The native side keeps only the function pointer; the handle above keeps the delegate
            // that backs it alive.
            m_pUnDoManager->SetCheckChangedPropertyValuesCallback(Marshal.GetFunctionPointerForDelegate(checkChangedPropertyValues));

            EndRecordCallback endRecord = new EndRecordCallback(EndRecorded);
            m_endRecordHandle = GCHandle.Alloc(endRecord);
            m_pUnDoManager->SetEndRecordCallback(Marshal.GetFunctionPointerForDelegate(endRecord));

            RestoreCallback restore = new RestoreCallback(Restored);
            m_restoreHandle = GCHandle.Alloc(restore);
            m_pUnDoManager->SetRestoreCallback(Marshal.GetFunctionPointerForDelegate(restore));

            DeleteOperationCallback deleteOperation = new DeleteOperationCallback(DeleteOperationed);
            m_deleteOperationHandle = GCHandle.Alloc(deleteOperation);
            m_pUnDoManager->SetDeleteOperationCallback(Marshal.GetFunctionPointerForDelegate(deleteOperation));
        }

        /// <summary>
        /// Every handle is checked with IsAllocated and the native pointer is set to null, so a
        /// second call finds nothing left to free apart from clearing the empty maps.
        /// </summary>
        private unsafe void DisposeUnManagerResource()
        {
            if (m_checkChangedPropertyValuesHandle.IsAllocated)
            {
                m_checkChangedPropertyValuesHandle.Free();
            }

            if (m_endRecordHandle.IsAllocated)
            {
                m_endRecordHandle.Free();
            }

            if (m_restoreHandle.IsAllocated)
            {
                m_restoreHandle.Free();
            }

            if (m_deleteOperationHandle.IsAllocated)
            {
                m_deleteOperationHandle.Free();
            }

            UnDoManager* pUnDoManager = m_pUnDoManager;
            if (pUnDoManager != null)
            {
                // The native manager's handle to the key map is reset before the manager is
                // deleted.
                pUnDoManager->SetSetDictionaryObject2CliObject(IntPtr.Zero);
                UnDoManager.Delete(pUnDoManager);
                m_pUnDoManager = null;
            }

            m_dictionaryObject2CliObject.Clear();
            m_dictionaryObject2CliObjectReferenceCount.Clear();
        }

        public unsafe UnDoManager* GetUnDoManager()
        {
            return m_pUnDoManager;
        }

        /// <summary>
        /// The recorder is made once and then reused for the life of the manager.
        /// </summary>
        public CLIUnDoRecorder GetCLIUnDoRecorder()
        {
            if (m_pCLIUnDoRecorder == null)
            {
                m_pCLIUnDoRecorder = new CLIUnDoRecorder(this);
            }
            return m_pCLIUnDoRecorder;

        }

        public unsafe bool IsUndoing()
        {
            // Passes straight through to the native manager, as do the three count methods below.
            return m_pUnDoManager->IsUndoing();
        }

        public unsafe bool IsRedoing()
        {
            return m_pUnDoManager->IsRedoing();
        }

        public unsafe int GetUndoCount()
        {
            return m_pUnDoManager->GetUndoCount();
        }

        public unsafe int GetRedoCount()
        {
            return m_pUnDoManager->GetRedoCount();
        }

        /// <summary>
        /// 获取第i步undo记录的名称，0为最早的记录
        /// </summary>
        public unsafe string GetUndoStepName(int i)
        {
            // new string(char*) copies the characters up to the first null into a managed string.
            return new string(m_pUnDoManager->GetUndoStepName(i));
        }

        /// <summary>
        /// 获取第i步redo记录的名称，0为最后被重做的记录
        /// </summary>
        public unsafe string GetRedoStepName(int i)
        {
            return new string(m_pUnDoManager->GetRedoStepName(i));
        }

        /// <summary>
        /// 撤销最近一次记录
        /// </summary>
        public unsafe void Undo()
        {
            m_pUnDoManager->Undo();
        }

        /// <summary>
        /// 重做最近一次被撤销记录
        /// </summary>
        public unsafe void Redo()
        {
            m_pUnDoManager->Redo();
        }

        /// <summary>
        /// 清除所有undo/redo记录
        /// </summary>
        public unsafe void Clear()
        {
            // Native history and both managed maps are emptied together, so no key stays mapped
            // once its operation is gone.
            m_pUnDoManager->Clear();
            m_dictionaryObject2CliObject.Clear();
            m_dictionaryObject2CliObjectReferenceCount.Clear();

            // 触发EndRecordEvent
            EndRecordEventHandler tmpHandler = EndRecordEvent;
            if (tmpHandler != null)
            {
                tmpHandler(this);
            }
        }

        /// <summary>
        /// 触发EndRecordEvent
        /// </summary>
        public void FireEndRecordEvent()
        {
            // Copying the delegate to a local keeps it from turning null between the check and the
            // call if a handler unsubscribes.
            EndRecordEventHandler tmpHandler = EndRecordEvent;
            if (tmpHandler != null)
            {
                tmpHandler(this);
            }
        }

        /// <summary>
        /// 增加对象一个有效引用计数
        /// </summary>
        /// <param name="pObject">对象编号</param>
        /// <param name="cliObject">对象引用指针</param>
        public unsafe void AddObject2CliObjectItem(void* pObject, object cliObject)
        {
            // The first object stored under a key is kept; later calls only raise the count.
            // Example: key 5 added by CreateObject and again by EditObject maps to the same object
            // with count 2.
            if (!m_dictionaryObject2CliObject.ContainsKey((long)pObject))
            {
                m_dictionaryObject2CliObject.Add((long)pObject, cliObject);
            }

            int tmpReferenceCount = 0;
            if (!m_dictionaryObject2CliObjectReferenceCount.TryGetValue((long)pObject, out tmpReferenceCount))
            {
                m_dictionaryObject2CliObjectReferenceCount.Add((long)pObject, 1);
            }
            else
            {
                m_dictionaryObject2CliObjectReferenceCount[(long)pObject] = tmpReferenceCount + 1;
            }
        }
        /// <summary>
        /// 移除一个Object2CliObjectItem的有效引用计数
        /// </summary>
        /// <param name="pObject"></param>
        public unsafe void RemoveObject2CliObjectItem(void* pObject)
        {
            // Unknown keys are ignored. Example: count 2 becomes 1 and both entries stay; count 1
            // becomes 0 and the key leaves both maps.
            int tmpReferenceCount = 0;
            if (m_dictionaryObject2CliObjectReferenceCount.TryGetValue((long)pObject, out tmpReferenceCount))
            {
                tmpReferenceCount--;
                if (tmpReferenceCount > 0)
                {
                    m_dictionaryObject2CliObjectReferenceCount[(long)pObject] = tmpReferenceCount;
                }
                else
                {
                    m_dictionaryObject2CliObjectReferenceCount.Remove((long)pObject);
                    if (m_dictionaryObject2CliObject.ContainsKey((long)pObject))
                    {
                        m_dictionaryObject2CliObject.Remove((long)pObject);
                    }
                }
            }
        }

        /// <summary>
        /// Called by the native manager when a recording ends.
        /// </summary>
        private void EndRecorded()
        {
            // 触发EndRecordEvent
            EndRecordEventHandler tmpHandler = EndRecordEvent;
            if (tmpHandler != null)
            {
                tmpHandler(this);
            }
        }

        /// <summary>
        /// Objects that are null or not CLIUnDoObject are passed over; only the object's own hook
        /// runs, with its parent passed along.
        /// </summary>
        private void CreateRestored(object cliObject, CLIObjectType eObjectType, object cliParentObject, CLIObjectType eParentObjectType)
        {
            if (cliObject != null)
            {
                CLIUnDoObject pCLIUnDoObject = cliObject as CLIUnDoObject;
                if (pCLIUnDoObject != null)
                {
                    pCLIUnDoObject.UnDoCreateRestore(cliObject, cliParentObject);
                }
            }
        }

        /// <summary>
        /// Same dispatch as CreateRestored, for the delete hook.
        /// </summary>
        private void DeleteRestored(object cliObject, CLIObjectType eObjectType, object cliParentObject, CLIObjectType eParentObjectType)
        {
            if (cliObject != null)
            {
                CLIUnDoObject pCLIUnDoObject = cliObject as CLIUnDoObject;
                if (pCLIUnDoObject != null)
                {
                    pCLIUnDoObject.UnDoDeleteRestore(cliObject, cliParentObject);
                }
            }
        }

        private void MoveRestored(object cliObject, CLIObjectType eObjectType, object cliParentObject, CLIObjectType eParentObjectType)
        {
            if (cliObject != null)
            {
                CLIUnDoObject pCLIUnDoObject = cliObject as CLIUnDoObject;
                if (pCLIUnDoObject != null)
                {
                    pCLIUnDoObject.UnDoMoveRestore(cliObject, cliParentObject);
                }
            }
        }

        /// <summary>
        /// The values key is the one made by EditObject and later filled by
        /// CheckChangedPropertyValuesed.
        /// </summary>
        private unsafe void EditRestored(object cliObject, CLIObjectType eObjectType, void* pPropertyValues)
        {
            if (cliObject != null)
            {
                CLIUnDoObject pCLIUnDoObject = cliObject as CLIUnDoObject;
                if (pCLIUnDoObject != null)
                {
                    // The object swaps the stored values with its current ones, so the same
                    // values serve the next undo or redo.
                    Dictionary<string, string> changedProperties = GetCliObject(pPropertyValues) as Dictionary<string, string>;
                    pCLIUnDoObject.UnDoEditRestore(ref changedProperties);
                    // The value is written back because UnDoEditRestore takes the dictionary by
                    // ref and may replace it.
                    m_dictionaryObject2CliObject[(long)pPropertyValues] = changedProperties;
                }
            }
        }

        /// <summary>
        /// Returns null both for a key not in the map and for a key mapped to null.
        /// </summary>
        private unsafe object GetCliObject(void* pObject)
        {
            object cliObject = null;
            m_dictionaryObject2CliObject.TryGetValue((long)pObject, out cliObject);
            return cliObject;
        }

        /// <summary>
        /// EndRecord时检查编辑操作的对象是否有变化，没有变化返回false（不记录）
        /// </summary>
        private unsafe bool CheckChangedPropertyValuesed(UnDoOperationBase* pOperation)
        {
            // Objects that can't compare their values count as changed.
            CLIUnDoObject pCLIUnDoObject = GetCliObject(pOperation->m_pObject) as CLIUnDoObject;
            if (pCLIUnDoObject == null)
            {
                return true;
            }

            // The operation is read as an edit operation to reach the key under which EditObject
            // stored the old values.
            void* pPropertyValues = ((UnDoOperationEdit*)pOperation)->m_pPropertyValues;
            Dictionary<string, string> changedProperties = pCLIUnDoObject.UnDoCheckChangedPropertyValues(GetCliObject(pPropertyValues) as Dictionary<string, string>);
            // No reported changes means the edit is not kept; the base CLIUnDoObject returns null
            // here, so an object that does not override the check never keeps an edit.
            if (changedProperties == null || changedProperties.Count == 0)
            {
                return false;
            }
            // The old values are replaced by the changed values under the same key, and
            // EditRestored later hands these to the object.
            m_dictionaryObject2CliObject[(long)pPropertyValues] = changedProperties;
            return true;
        }

        /// <summary>
        /// undo/redo一步记录：触发CLICHANGEVALUE_BEFORE，按顺序恢复各操作的对象，再触发CLICHANGEVALUE_AFTER和UndoAndRedo
        /// </summary>
        private unsafe void Restored(UnDoOperationBase** ppOperations, int nCount)
        {
            // The first pass builds both event lists before anything is restored, so BEFORE
            // handlers see every object of the step while it is still unchanged.
            List<CLIRestoreOperationData> operationDataA = new List<CLIRestoreOperationData>();
            List<CLIRestoreOperationData> undoAndRedoDataA = new List<CLIRestoreOperationData>();
            for (int i = 0; i < nCount; i++)
            {
                UnDoOperationBase* pOperation = ppOperations[i];
                CLIRestoreOperationData operationData = new CLIRestoreOperationData();
                operationData.ObjectType = (CLIObjectType)pOperation->m_eObjectType;
                operationData.SObject = GetCliObject(pOperation->m_pObject);
                operationData.OperationType = CLIOperationType.CLICHANGEVALUE;
                // Create and delete operations are both read through the create type to get the
                // parent key.
                if (pOperation->GetOperationType() != OperationType.OperationEdit)
                {
                    operationData.ParentSObject = GetCliObject(((UnDoOperationCreate*)pOperation)->m_pParentObject);
                    // Create maps to CLIINSERT and every other non-edit type to CLIDELETE; edits
                    // stay CLICHANGEVALUE with no parent.
                    operationData.OperationType = pOperation->GetOperationType() == OperationType.OperationCreate ? CLIOperationType.CLIINSERT : CLIOperationType.CLIDELETE;
                }
                operationDataA.Add(operationData);

                // For UndoAndRedo: restoring a create removes the object, restoring a delete adds it back.
                CLIRestoreOperationData undoAndRedoData = new CLIRestoreOperationData();
                undoAndRedoData.ObjectType = operationData.ObjectType;
                undoAndRedoData.SObject = operationData.SObject;
                undoAndRedoData.ParentSObject = operationData.ParentSObject;
                // Example: CLIINSERT becomes Delete, CLIDELETE becomes Add, CLICHANGEVALUE is
                // passed on unchanged.
                undoAndRedoData.OperationType = operationData.OperationType == CLIOperationType.CLIINSERT ? CLIOperationType.Delete
                    : operationData.OperationType == CLIOperationType.CLIDELETE ? CLIOperationType.Add : operationData.OperationType;
                undoAndRedoDataA.Add(undoAndRedoData);
            }

            FireRestoreEvent(new RestoreEventArgs(CLIRestoreEvent.CLICHANGEVALUE_BEFORE, operationDataA));
            // Restores in the order the native side passed the operations; index i in the list
            // matches pointer i because the first pass adds one entry per operation.
            for (int i = 0; i < nCount; i++)
            {
                UnDoOperationBase* pOperation = ppOperations[i];
                CLIRestoreOperationData operationData = operationDataA[i];
                switch (pOperation->GetOperationType())
                {
                    case OperationType.OperationCreate:
                        // The parent type comes from the native record, not from the event data.
                        CreateRestored(operationData.SObject, operationData.ObjectType, operationData.ParentSObject, (CLIObjectType)((UnDoOperationCreate*)pOperation)->m_eParentObjectType);
                        break;
                    case OperationType.OperationDelete:
                        DeleteRestored(operationData.SObject, operationData.ObjectType, operationData.ParentSObject, (CLIObjectType)((UnDoOperationCreate*)pOperation)->m_eParentObjectType);
                        break;
                    case OperationType.OperationEdit:
                        EditRestored(operationData.SObject, operationData.ObjectType, ((UnDoOperationEdit*)pOperation)->m_pPropertyValues);
                        break;
                }
            }
            // AFTER carries the same list as BEFORE, now that every object has been restored.
            FireRestoreEvent(new RestoreEventArgs(CLIRestoreEvent.CLICHANGEVALUE_AFTER, operationDataA));
            FireRestoreEvent(new RestoreEventArgs(CLIRestoreEvent.UndoAndRedo, undoAndRedoDataA));
        }

        /// <summary>
        /// Called by the native manager when an operation is discarded; it undoes the references
        /// that the recorder methods added for that operation.
        /// </summary>
        private unsafe void DeleteOperationed(IntPtr pOperation)
        {
            // A zero pointer is ignored.
            if (pOperation != IntPtr.Zero)
            {
                UnDoOperationBase* pOperationPointer = (UnDoOperationBase*)pOperation.ToPointer();
                if (pOperationPointer != null)
                {
                    // Dropping any operation releases one reference for its object. Only create
                    // and delete also release the parent, matching the two keys added by
                    // CreateObject and DeleteObject; edit releases its property values instead.
                    if (m_dictionaryObject2CliObject.ContainsKey((long)pOperationPointer->m_pObject))
                    {
                        RemoveObject2CliObjectItem(pOperationPointer->m_pObject);
                    }

                    // 若是创建或删除操作，则移除父对象的引用计数
                    OperationType eOperationType = pOperationPointer->GetOperationType();
                    switch (eOperationType)
                    {
                        case OperationType.OperationCreate:
                        case OperationType.OperationDelete:
                            {
                                if (m_dictionaryObject2CliObject.ContainsKey((long)((UnDoOperationCreate*)pOperationPointer)->m_pParentObject))
                                {
                                    RemoveObject2CliObjectItem(((UnDoOperationCreate*)pOperationPointer)->m_pParentObject);
                                }
                            }
                            break;
                        case OperationType.OperationEdit:
                            {
                                // 若是编辑操作，则移除属性值的引用计数
                                RemoveObject2CliObjectItem(((UnDoOperationEdit*)pOperationPointer)->m_pPropertyValues);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        private void FireRestoreEvent(RestoreEventArgs restoreEventArgs)
        {
            // Local copy for the same reason as in FireEndRecordEvent.
            RestoreEventHandler tmpHandler = RestoreEvent;
            if (tmpHandler != null)
            {
                tmpHandler(this, restoreEventArgs);
            }
        }

        /// <summary>
        /// Releases the native manager and the callback handles only when disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing == true)
            {
                DisposeUnManagerResource();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// 撤销对象：在CLIUnDoCore中的对象若派生自本类则具备了撤销、恢复功能
    /// </summary>
    public class CLIUnDoObject : IDisposable
    {
        public CLIUnDoObject()
        {
        }

        /// <summary>
        /// 将对象的所有属性恢复为UnDo记录时的状态
        /// 注意：对象中只有关键属性或者说可以独立存在的属性在这里恢复，与其他对象建立的联系由本对象的父对象管理
        /// </summary>
        /// <param name="ChangedProperties">记录进行了属性变化的属性项</param>
        public virtual void UnDoEditRestore(ref Dictionary<string, string> ChangedProperties)
        {
        }
        /// <summary>
        /// 恢复当前对象的Create过程
        /// 注意：对象中只有关键属性或者说可以独立存在的属性在这里恢复，与其他对象建立的联系由本对象的父对象管理
        /// </summary>
        /// <param name="cliObject"></param>
        /// <param name="cliParentObject"></param>
        public virtual void UnDoCreateRestore(object cliObject, object cliParentObject)
        {
        }
        /// <summary>
        /// 恢复当前对象的Delete过程
        /// 注意：对象中只有关键属性或者说可以独立存在的属性在这里恢复，与其他对象建立的联系由本对象的父对象管理
        /// </summary>
        /// <param name="cliObject"></param>
        /// <param name="cliParentObject"></param>
        public virtual void UnDoDeleteRestore(object cliObject, object cliParentObject)
        {
        }
        /// <summary>
        /// 恢复当前对象的Move过程
        /// 注意：对象中只有关键属性或者说可以独立存在的属性在这里恢复，与其他对象建立的联系由本对象的父对象管理
        /// </summary>
        /// <param name="cliObject"></param>
        /// <param name="cliParentObject"></param>
        public virtual void UnDoMoveRestore(object cliObject, object cliParentObject)
        {
        }
        /// <summary>
        /// 记录对象修改前的相关信息preInfo（本函数用于Indirect或Edit修改时）
        /// </summary>
        /// <returns></returns>
        public virtual Dictionary<string, string> UnDoRecordPrePropertyValues()
        {
            // The base returns null, so EditObject stores null as the old values.
            return null;
        }
        /// <summary>
        /// 到了EndRecord时对是否有修改进行检查
        /// 注意：如果检查到没有变化则不进行记录，有变化则记录changedInfo
        /// </summary>
        /// <param name="prePropertyValues">修改前相关信息</param>
        /// <returns></returns>
        public virtual Dictionary<string, string> UnDoCheckChangedPropertyValues(Dictionary<string, string> prePropertyValues)
        {
            // The base returns null, which CheckChangedPropertyValuesed takes as no change.
            return null;
        }
        /// <summary>
        /// 获取指定对象的父对象及类型
        /// 注意：如果返回的pParentObject为空，则precessed中的CreateObject、DeleteObject、MoveObject将会失效
        /// </summary>
        /// <param name="pObject">子对象</param>
        /// <param name="pParentObject">[out]父对象</param>
        /// <param name="eParentObjectType">[out]父对象类型；如果是CreateObject类型将会自动找到父对象所属的NameObjectGroup名称，如果没有则显式添加，如果显式添加了则保存使用</param>
        public virtual void UnDoGetObjectParent(
            object pObject,
            ref object pParentObject,
            ref CLIObjectType eParentObjectType)
        {
            // The base reports no parent.
            pParentObject = null;
        }
        /// <summary>
        /// 获取指定对象的上一兄弟对象及类型
        /// 比较少用的情况：如果不是从下往上找父对象而是从左往右找兄弟对象，且只有上一兄弟对象匹配
        /// </summary>
        /// <param name="pObject">子对象</param>
        /// <param name="pParentObject">父对象</param>
        /// <param name="pPreObject">[out]上一兄弟对象</param>
        /// <param name="ePreObjectType">[out]上一兄弟对象</param>
        public virtual void UnDoGetPreObject(object pObject, object pParentObject, ref object pPreObject, ref CLIObjectType ePreObjectType)
        {
            // The base reports no previous sibling.
            pPreObject = null;
        }

        /// <summary>
        /// Same pattern as the other two classes; with disposing false nothing happens.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing == true)
            {
                DisposeUnManagerResource();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 释放非托管资源
        /// </summary>
        private void DisposeUnManagerResource()
        {
        }
    }
}
