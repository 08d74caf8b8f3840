/*
 * Wraps a native model manager and the view control's viewer so that edits to the model tree also
 * keep the view control's shape cache and selection in step and raise managed events carrying the
 * affected model IDs. Most edit methods follow one order: clear the selection, uncache or cache
 * the affected shapes through NativeShapeManager, call the native manager, then fire the matching
 * event. The Asyn methods call the viewer directly while holding the view control's LockThis lock,
 * to open files, create the top model, and add or remove models. Undo restores come back through
 * UndoRestoreEventHandler, which replays inserts, deletes and moves through the same methods so
 * their events fire again. A few helpers walk the tree to collect every model, or to find, create
 * or search the top-level child named ScanBody.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using M3DCLI;
using SyriNex;
using UnDoCLI;
using AnimationDesignerCLI;
using ElviLio.Base.Utils;
using netoaster;
using Log4N;

namespace ElviLio.Base.Extern
{
    /// <summary>
    /// Most methods dereference viewControl or cliModelManager without a check, so an instance is
    /// only usable for editing when its constructor received a non-null view control.
    /// </summary>
    public class SModelManager
    {
        /// <summary>
        /// deleteEvent receives the IDs of the models about to be deleted; it fires before the
        /// selection is cleared, the shapes are uncached and the native delete runs.
        /// </summary>
        public event DeleteModelHandler deleteEvent;
        public event InsertModelHandler insertEvent;
        /// <summary>
        /// Raised by both CopyTo overloads with the IDs of the new copies, after those copies have
        /// been cached.
        /// </summary>
        public event PasteModelHandler pasteEvent;
        /// <summary>
        /// beforeMoveEvent and afterMoveEvent bracket a move; the before list names the models
        /// asked to move, and the after list names only those that actually moved.
        /// </summary>
        public event BeforeMoveModelHandler beforeMoveEvent;
        public event AfterMoveModelHandler afterMoveEvent;
        /// <summary>
        /// beforeReplaceEvent and afterReplaceEvent each carry a single model ID: the old model
        /// before the replace, then the new one after it.
        /// </summary>
        public event BeforeReplaceModelHandler beforeReplaceEvent;
        public event AfterReplaceModelHandler afterReplaceEvent;
        /// <summary>
        /// Carries the parent ID and the new child list, and fires before the old children are
        /// removed.
        /// </summary>
        public event ReplaceChildrenHandler replaceChildrenEvent;
        /// <summary>
        /// Raised by ReName after a successful rename, and by undo restores that change a model's
        /// name.
        /// </summary>
        public event RenameModelHandler renameModelEvent;

        /// <summary>
        /// With a null view control the native manager is never created and nothing is subscribed,
        /// so viewControl and cliModelManager both stay null.
        /// </summary>
        public SModelManager(SViewControl viewControl)
        {
            if (viewControl != null)
            {
                this.cliModelManager = new CLIModelManager(viewControl.GetNViewer());
                this.ViewControl = viewControl;
                // Undo and redo of model operations reach this class through this subscription and
                // are replayed in UndoRestoreEventHandler.
                this.ViewControl.UnDoManager.RestoreEvent += new CLIUnDoManager.RestoreEventHandler(UndoRestoreEventHandler);
            }
            // This runs even when viewControl is null; in that case it does nothing.
            AddGeometryAttributeLoadedEvent();
        }

        /// <summary>
        /// Removing a newly built delegate works because two delegates for the same method and
        /// target compare equal.
        /// </summary>
        ~SModelManager()
        {
            if (this.ViewControl != null)
            {
                this.ViewControl.UnDoManager.RestoreEvent -= new CLIUnDoManager.RestoreEventHandler(UndoRestoreEventHandler);
            }
        }

        #region 事件

        /// <summary>
        /// Each call adds one more subscription, so a second call after the constructor would
        /// forward every callback twice.
        /// </summary>
        public void AddGeometryAttributeLoadedEvent()
        {
            if (ViewControl != null)
            {
                ViewControl.GetNViewer().GetCallbackManager().GeometryAttributeLoadedEvent += SModelManager_GeometryAttributeLoadedEvent;
            }
        }

        /// <summary>
        /// This only starts the native load; the data comes back later through the
        /// GeometryAttributeLoadedEvent callback.
        /// </summary>
        public void LoadGeometryAttribute()
        {
            ViewControl.GetNViewer().LoadGeometryAttribute();
        }

        public delegate void GeometryAttributeLoadedHandler(string geometryAttributeData, bool isLoaded);
        public event GeometryAttributeLoadedHandler GeometryAttributeLoadedEvent;

        /// <summary>
        /// The native state value iState is ignored, and listeners always receive isLoaded as true.
        /// </summary>
        private void SModelManager_GeometryAttributeLoadedEvent(CLICallbackManager callbackManager, string geometryAttributeLoadedData, int iState)
        {
            if (GeometryAttributeLoadedEvent != null)
            {
                GeometryAttributeLoadedEvent(geometryAttributeLoadedData, true);
            }
        }

        #endregion


        /// <summary>
        /// Setting this swaps only the field; the native manager and the undo subscription made in
        /// the constructor stay bound to the old view control.
        /// </summary>
        public SViewControl ViewControl
        {
            get { return this.viewControl; }
            set { this.viewControl = value; }
        }


        #region 模型操作

        #region 公共操作

        /// <summary>
        /// Returns false without doing anything when the viewer or the model is null; otherwise
        /// listeners are told first, then the selection is cleared and the shape is uncached before
        /// the native delete.
        /// </summary>
        public bool Delete(SModel model, bool bRelease = true)
        {
            bool b = false;
            lock (viewControl.LockThis)
            {
                if (viewControl.GetNViewer() != null && model != null)
                {
                    List<UInt64> modelIdList = new List<UInt64>();
                    modelIdList.Add(model.GetID());
                    if (deleteEvent != null) deleteEvent(modelIdList);

                    viewControl.Selector.Clear();
                    viewControl.NativeShapeManager.UnCache(model, true);
                    // bRelease is passed straight through; the undo handler calls this with false.
                    b = this.cliModelManager.Delete(model, bRelease);
                }
            }
            return b;
        }

        /// <summary>
        /// Null entries are skipped. The result is that of the last non-null entry's delete, so for
        /// models [a, b, c] where only c fails, the method returns false even though a and b were
        /// deleted.
        /// </summary>
        public bool Delete(List<SModel> modelList, bool bRelease = true)
        {
            bool b = false;
            lock (viewControl.LockThis)
            {
                if (viewControl.GetNViewer() != null && modelList != null && modelList.Count > 0)
                {
                    // The selection is cleared once, before any model is removed.
                    viewControl.Selector.Clear();

                    List<UInt64> modelIdList = new List<UInt64>();
                    for (int i = 0; i < modelList.Count; i++)
                    {
                        if (modelList[i] != null)
                        {
                            modelIdList.Add(modelList[i].GetID());
                        }
                    }
                    // One event lists every non-null model, and it fires before any of them is
                    // uncached or deleted.
                    if (deleteEvent != null) deleteEvent(modelIdList);

                    for (int i = 0; i < modelList.Count; i++)
                    {
                        if (modelList[i] != null)
                        {
                            viewControl.NativeShapeManager.UnCache(modelList[i], true);
                            b = this.cliModelManager.Delete(modelList[i], bRelease);
                        }
                    }
                }
            }
            return b;
        }

        /// <summary>
        /// 设置模型矩阵
        /// </summary>
        /// <param name="model"></param>
        /// <param name="plcMatrix"></param>
        /// <param name="transformSpace"> 0:local space 1:parent space 2：world space
        ///                              default: 1
        /// </param>
        public void SetTransform(SModel model, Matrix3x4 plcMatrix, int transformSpace = (int)TransformSpace.TS_PARENT)
        {
            // A null model is ignored and no event is raised for a transform change.
            if (model != null)
            {
                this.cliModelManager.SetTransform(model, plcMatrix, transformSpace);
            }
        }

        /// <summary>
        /// 设置模型位置(父节点坐标系)
        /// </summary>
        /// <param name="model"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="z"></param>
        public void SetPosition(SModel model, float x, float y, float z)
        {
            // Only the translation of a new Matrix3x4 is set, and the default parent space of
            // SetTransform applies.
            Vector3 position = new Vector3(x, y, z);
            Matrix3x4 plcMatrix = new Matrix3x4();
            plcMatrix.SetTranslation(position);
            SetTransform(model, plcMatrix);
        }

        /// <summary>
        /// 设置模型旋转状态，四元数表示(父节点坐标系)
        /// </summary>
        /// <param name="model"></param>
        /// <param name="axisX"></param>
        /// <param name="aixsY"></param>
        /// <param name="axiyZ"></param>
        /// <param name="angle"></param>
        public void SetRotation(SModel model, float axisX, float aixsY, float axiyZ, float angle)
        {
            // The angle is the first Quaternion argument and the three axis values form its axis
            // vector; the resulting rotation matrix goes into a new matrix applied in parent
            // space.
            Quaternion rotation = new Quaternion(angle, new Vector3(axisX, aixsY, axiyZ));
            Matrix3x4 plcMatrix = new Matrix3x4();
            plcMatrix.SetRotation(rotation.RotationMatrix());
            SetTransform(model, plcMatrix);
        }

        /// <summary>
        /// 设置模型材质
        /// </summary>
        /// <param name="model"></param>
        /// <param name="material"></param>
        public void SetMaterial(SModel model, SMaterial material)
        {
            // A null model or material changes nothing and raises no setMaterialEvent.
            if (model == null || material == null)
            {
                return;
            }
            model.SetMaterial(material);
            // The event fires after the material has been applied, with the model's ID.
            if (setMaterialEvent != null) setMaterialEvent(model.GetID());
        }
        /// <summary>
        /// Raised only from SetMaterial.
        /// </summary>
        public event SetMaterialHandler setMaterialEvent;

        /// <summary>
        /// 设置缩放
        /// </summary>
        /// <param name="model"></param>
        /// <param name="scaleX"></param>
        /// <param name="scaleY"></param>
        /// <param name="scaleZ"></param>
        public void SetScale(SModel model, float scaleX, float scaleY, float scaleZ)
        {
            // Only the scale of a new matrix is set, and it is applied in parent space.
            Vector3 scale = new Vector3(scaleX, scaleY, scaleZ);
            Matrix3x4 plcMatrix = new Matrix3x4();
            plcMatrix.SetScale(scale);
            SetTransform(model, plcMatrix);
        }

        /// <summary>
        /// Same as SetPosition, except the matrix is applied in world space (2 in the SetTransform
        /// summary).
        /// </summary>
        public void SetWorldPosition(SModel model, float x, float y, float z)
        {
            Vector3 position = new Vector3(x, y, z);
            Matrix3x4 plcMatrix = new Matrix3x4();
            plcMatrix.SetTranslation(position);
            SetTransform(model, plcMatrix, (int)TransformSpace.TS_WORLD);
        }

        /// <summary>
        /// Same as SetRotation, except the matrix is applied in world space.
        /// </summary>
        public void SetWorldRotation(SModel model, float axisX, float aixsY, float axiyZ, float angle)
        {
            Quaternion rotation = new Quaternion(angle, new Vector3(axisX, aixsY, axiyZ));
            Matrix3x4 plcMatrix = new Matrix3x4();
            plcMatrix.SetRotation(rotation.RotationMatrix());
            SetTransform(model, plcMatrix, (int)TransformSpace.TS_WORLD);
        }

        /// <summary>
        /// Same as SetScale, except the matrix is applied in world space.
        /// </summary>
        public void SetWorldScale(SModel model, float scaleX, float scaleY, float scaleZ)
        {
            Vector3 scale = new Vector3(scaleX, scaleY, scaleZ);
            Matrix3x4 plcMatrix = new Matrix3x4();
            plcMatrix.SetScale(scale);
            SetTransform(model, plcMatrix, (int)TransformSpace.TS_WORLD);
        }

        /// <summary>
        /// 设置窗口中模型的层次关系
        /// </summary>
        /// <param name="model"></param>
        /// <param name="parentModel"></param>
        /// <returns></returns>
        public bool MoveTo(SModel model, SModel parentModel)
        {
            // The before-move event fires unconditionally, and the after-move event fires only
            // when the native MoveTo returns true.
            viewControl.Selector.Clear();
            UInt64 modelId = 0;
            modelId = model.GetID();
            List<UInt64> modelIdList = new List<UInt64>();
            modelIdList.Add(modelId);
            if (beforeMoveEvent != null) beforeMoveEvent(modelIdList);
            bool bInsert = this.cliModelManager.MoveTo(model, parentModel);
            if (bInsert)
            {
                List<UInt64> MovemodelIdList = new List<UInt64>();
                MovemodelIdList.Add(model.GetID());
                if (afterMoveEvent != null) afterMoveEvent(MovemodelIdList);
            }
            return bInsert;
        }

        /// <summary>
        /// An after-move event is sent even when no model moved, with an empty list. The returned
        /// bInsert is true when at least one model moved.
        /// </summary>
        public bool MoveTo(List<SModel> modelList, SModel parentModel)
        {
            bool bInsert = false;
            viewControl.Selector.Clear();
            List<UInt64> modelIdList = new List<UInt64>();
            for (int i = 0; i < modelList.Count; i++)
            {
                modelIdList.Add(modelList[i].GetID());
            }
            if (beforeMoveEvent != null) beforeMoveEvent(modelIdList);

            List<UInt64> MovemodelIdList = new List<UInt64>();
            // Each model is moved on its own, so one failure does not stop the rest. For [a, b, c]
            // where b fails, the before list is [a, b, c], the after list is [a, c], and the
            // method returns true.
            for (int i = 0; i < modelList.Count; i++)
            {          
                if (this.cliModelManager.MoveTo(modelList[i], parentModel))
                {
                    bInsert = true;
                    MovemodelIdList.Add(modelList[i].GetID());
                }
            }
            if (afterMoveEvent != null) afterMoveEvent(MovemodelIdList);

            return bInsert;
        }

        /// <summary>
        /// The native MoveTo attaches the model under parentModel. Caching happens before it, so
        /// the shape can already be looked up when insertEvent fires with index -1.
        /// </summary>
        public bool AddTo(SModel model, SModel parentModel)
        {
            viewControl.Selector.Clear();
            if (model != null)
            {
                viewControl.NativeShapeManager.Cache(model, true);
            }
            bool bInsert = this.cliModelManager.MoveTo(model, parentModel);
            if (bInsert)
            {
                // An index of -1 tells listeners that no position was given.
                if (insertEvent != null) insertEvent(-1, model.GetID());
            }
            return bInsert;
        }

        /// <summary>
        /// iIndex is only forwarded to insertEvent; the native MoveTo does not receive it. The undo
        /// handler uses this overload to restore a deleted model at its recorded index.
        /// </summary>
        public bool AddTo(int iIndex, SModel model, SModel parentModel)
        {
            viewControl.Selector.Clear();
            if (model != null)
            {
                viewControl.NativeShapeManager.Cache(model, true);
            }
            bool bInsert = this.cliModelManager.MoveTo(model, parentModel);
            if (bInsert)
            {
                if (insertEvent != null) insertEvent(iIndex, model.GetID());
            }
            return bInsert;
        }

        /// <summary>
        /// Rewires the tree directly on the SModel objects instead of going through the native
        /// manager. The model is detached from its old parent, appended to parentModel, and the
        /// method returns true without checking AddChild.
        /// </summary>
        public bool AddSmodelTo(SModel model, SModel parentModel)
        {
            viewControl.Selector.Clear();
            if (model != null)
            {
                viewControl.NativeShapeManager.Cache(model, true);
            }
            SModel oldParentModel = model.GetParent();
            if (null != oldParentModel)
            {
                oldParentModel.RemoveChild(model);
            }
            parentModel.AddChild(model);

            if (insertEvent != null) insertEvent(-1, model.GetID());
            return true;
        }

        /// <summary>
        /// An exception while clearing the selection is caught and ignored, and the model is still
        /// cached and added. No event is raised for temporary models.
        /// </summary>
        public bool AddToTemp(SModel model)
        {
            try
            {
                viewControl.Selector.Clear();
            }
            catch (Exception e)
            {
            }
           
            if (model != null)
            {
                viewControl.NativeShapeManager.Cache(model, true);
            }
            return this.cliModelManager.AddToTemp(model);
        }

        /// <summary>
        /// Unlike Delete, only this model is removed from the selection, and no deleteEvent fires.
        /// </summary>
        public bool DeleteFromTemp(SModel model)
        {
            bool b = false;
            lock (viewControl.LockThis)
            {
                if (viewControl.GetNViewer() != null && model != null)
                {
                    viewControl.Selector.RemoveShape(model);
                    viewControl.NativeShapeManager.UnCache(model, true);
                    b = this.cliModelManager.DeleteFromTemp(model);
                }
            }
            return b;
        }

        /// <summary>
        /// Returns null and raises no event when the native copy fails; otherwise the copy is
        /// cached and announced through pasteEvent.
        /// </summary>
        public SModel CopyTo(SModel model, SModel parentModel)
        {
            SModel newModel = null;
            viewControl.Selector.Clear();
            newModel = this.cliModelManager.CopyTo(model, parentModel);
            if (newModel != null)
            {
                viewControl.NativeShapeManager.Cache(newModel, true);

                List<UInt64> modelIdList = new List<UInt64>();
                modelIdList.Add(newModel.GetID());
                if (pasteEvent != null) pasteEvent(modelIdList);
            }
            return newModel;
        }

        /// <summary>
        /// Failed copies are left out, so the returned list can be shorter than modelList while
        /// keeping the source order.
        /// </summary>
        public List<SModel> CopyTo(List<SModel> modelList, SModel parentModel)
        {
            List<SModel> newModelList = new List<SModel>();
            viewControl.Selector.Clear();
            for (int i = 0; i < modelList.Count; i++)
            {
                SModel newModel = this.cliModelManager.CopyTo(modelList[i], parentModel);
                if (newModel != null)
                {
                    viewControl.NativeShapeManager.Cache(newModel, true);
                    newModelList.Add(newModel);
                }
            }
            // IDs are collected after all copies are made, and pasteEvent fires even when the list
            // is empty.
            List<UInt64> modelIdList = new List<ulong>();
            for (int i = 0; i < newModelList.Count; i++)
			{
			     modelIdList.Add(newModelList[i].GetID());
			}
            if (pasteEvent != null) pasteEvent(modelIdList);
            return newModelList;
        }

        /// <summary>
        /// Loads a model from fileName under parentModel; caching and insertEvent (index -1) happen
        /// only when the native load returns a model.
        /// </summary>
        public SModel AddTo(string fileName, SModel parentModel)
        {
            viewControl.Selector.Clear();
            SModel newModel = this.cliModelManager.AddTo(fileName, parentModel);
            if (newModel != null)
            {
                viewControl.NativeShapeManager.Cache(newModel, true);
                if (insertEvent != null) insertEvent(-1, newModel.GetID());
            }
            return newModel;
        }

        /// <summary>
        /// 保存到文件
        /// </summary>
        /// <param name="model"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public bool SaveTo(SModel model, string filePath)
        {
            // Returns false without calling the native manager when model is null or the path is
            // null or empty.
            bool bSave = false;

            if (model != null && !string.IsNullOrEmpty(filePath))
            {
                bSave = this.cliModelManager.SaveTo(model, filePath);
            }

            return bSave;
        }

        #endregion

        /// <summary>
        /// The old model is uncached before the native replace, and the new one is cached after it.
        /// The before-replace event always fires, but the after-replace event fires only when the
        /// native replace returns a model.
        /// </summary>
        public SModel ReplaceWith(SModel model, string fileName, bool bRelease = true)
        {
            viewControl.Selector.Clear();
            if (beforeReplaceEvent != null) beforeReplaceEvent(model.GetID());
            viewControl.NativeShapeManager.UnCache(model, true);
            SModel newModel = this.cliModelManager.ReplaceWith(model, fileName, bRelease);
           
            if (newModel != null)
            {
                viewControl.NativeShapeManager.Cache(newModel, true);
                if (afterReplaceEvent != null) afterReplaceEvent(newModel.GetID());
            }
            else
            {
                // When the native replace returns null, the old model is cached again, so it stays
                // findable through NativeShapeManager.
                viewControl.NativeShapeManager.Cache(model, true);
            }
            return newModel;
        }

        /// <summary>
        /// Passes straight through to the native manager, with no cache update and no event.
        /// </summary>
        public void ImportLodLevel(SModel model, int level, string fileName)
        {
            this.cliModelManager.ImportLodLevel(model, level, fileName);
        }

        /// <summary>
        /// Swaps replaceModel for an existing model at the same position under the same parent. If
        /// either argument is null, only the selection is cleared and model is returned unchanged.
        /// </summary>
        public SModel ReplaceWith(SModel replaceModel, SModel model, bool bRealse = true)
        {
            viewControl.Selector.Clear();
            if (model != null && replaceModel != null)
            {
                // The position defaults to 0 when replaceModel has no parent. For example, if it
                // is the third child, GetIndex gives that position and the new model is inserted
                // there after the old one is deleted.
                int index = 0;
                SModel modelParent = replaceModel.GetParent();
                if (modelParent != null)
                {
                    index = modelParent.GetIndex(replaceModel);
                }

                if (beforeReplaceEvent != null) beforeReplaceEvent(replaceModel.GetID());

                viewControl.NativeShapeManager.UnCache(replaceModel, true);
                // The old model is deleted natively before the insert, so the saved index points
                // at the gap it leaves.
                this.cliModelManager.Delete(replaceModel, bRealse);

                // Without a parent, the new model is not inserted anywhere, but it is still cached
                // and announced.
                if (modelParent != null)
                {
                    modelParent.InsertChild(model, index);
                }
                viewControl.NativeShapeManager.Cache(model, true);

                if (afterReplaceEvent != null) afterReplaceEvent(model.GetID());
            }
            return model;
        }

        /// <summary>
        /// Replaces every child of parentModel with the given models. Nothing happens besides
        /// clearing the selection when either argument is null.
        /// </summary>
        public void ReplaceWith(SModel parentModel, List<SModel> models, bool bRealse = true)
        {
            viewControl.Selector.Clear();
            if (parentModel != null && models != null)
            {
                // Listeners get the parent ID and the new list before any old child is removed.
                if (replaceChildrenEvent != null) replaceChildrenEvent(parentModel.GetID(), models);

                ArrayList childModels = parentModel.GetChildren();
                if (childModels != null)
                {
                    // Iterating a snapshot from ToArray keeps the loop valid while each delete
                    // removes children from the parent.
                    foreach (SModel child in childModels.ToArray())
                    {
                        viewControl.NativeShapeManager.UnCache(child, true);
                        this.cliModelManager.Delete(child, bRealse);
                    }
                }

                // New children are appended in list order and cached one by one; no per-child
                // insert event is raised.
                foreach (SModel child in models)
                {
                    parentModel.AddChild(child);
                    viewControl.NativeShapeManager.Cache(child, true);
                }
            }
        }

        /// <summary>
        /// The native top-model creation runs first, and then the view control is asked for the
        /// current top model.
        /// </summary>
        public SModel CreateTopModel()
        {
            this.AsynAddTopModel();
            return this.viewControl.GetTopModel();
        }

        /// <summary>
        /// The new model is neither cached nor attached; CreateScanBodyRoot, for example, attaches
        /// one afterwards through AddTo.
        /// </summary>
        public SModel CreateModel()
        {
            return this.cliModelManager.CreateModel();
        }

        public SImage CreateImage()
        {
            return this.cliModelManager.CreateImage();
        }

        public void SetExtendInfoManager(SModel model)
        {
            this.cliModelManager.SetExtendInfoManager(model);
        }

        /// <summary>
        /// renameModelEvent fires only when the native rename reports success.
        /// </summary>
        public bool ReName(SModel model, string name)
        {
            bool bRename = this.cliModelManager.ReName(model, name);
            if (bRename)
            {
                if (renameModelEvent != null) renameModelEvent(model.GetID());
            }
            return bRename;
        }

        #endregion

        /// <summary>
        /// Opens a document from memory. The shape cache is cleared first so no shapes from the
        /// previous document remain. The buffer is pinned while its address goes to the viewer, and
        /// an empty buffer throws IndexOutOfRangeException at the element access. The new top model
        /// is cached afterwards.
        /// </summary>
        public unsafe void AsynOpenFile(ReadParameter readParameter)
        {
            viewControl.NativeShapeManager.Clear();
            byte[] byteReadBuffer = readParameter.GetByteBuffer();
            fixed (byte* pReadBuffer = &byteReadBuffer[0])
            {
                viewControl.GetNViewer().OpenFile((sbyte*)pReadBuffer, byteReadBuffer.Length);
            }
            viewControl.NativeShapeManager.Cache(viewControl.GetNViewer().GetTopModel());
        }

        #region 异步

        /**
       * @brief 创建顶层模型
       * @return 成功返回true，失败返回false
       */
        private bool AsynAddTopModel()
        {
            bool bCreate = false;

            // C# lock is re-entrant, so AsynGetModel can call this while already holding LockThis
            // without blocking itself.
            lock (viewControl.LockThis)
            {
                if (viewControl.GetNViewer() != null)
                {
                    //千方百计的创建，当发生这样的情况：刚关闭一个模型，未做其他操作就创建一个新模型
                    viewControl.GetNViewer().AsynCreateTopModel();
                    //增加到ShapeManager中进行管理
                    viewControl.NativeShapeManager.Cache(viewControl.GetTopModel());
                }
            }
            return bCreate;
        }

        /**
        * @brief 异步创建模型
        * @return 成功返回true，失败返回false
        */
        public SModel AsynCreateModel()
        {
            // Returns null when the view control has no viewer; otherwise the new model is cached
            // right after the viewer creates it.
            SModel modelPointer = null; ;
            lock (viewControl.LockThis)
            {
                if (viewControl.GetNViewer() != null)
                {
                    modelPointer = viewControl.GetNViewer().AsynCreateModel();
                    //增加到ShapeManager中进行管理
                    viewControl.NativeShapeManager.Cache(modelPointer);
                }
            }
            return modelPointer;
        }

        /**
        * @brief 异步删除模型
        * @param model
        * @return 成功返回true，失败返回false
        */
        public bool AsynRemoveModel(SModel model)
        {
            // Listeners are told before anything is removed; then the selection is cleared, the
            // shape is uncached, the viewer removes the model, and Clear marks the managed object.
            bool bRemove = false;
            lock (viewControl.LockThis)
            {
                if (viewControl.GetNViewer() != null && model != null)
                {
                    List<UInt64> modelIdList = new List<UInt64>();
                    modelIdList.Add(model.GetID());
                    if (deleteEvent != null) deleteEvent(modelIdList);

                    LogHelper.WriteLog("AsynRemoveModel step0");
                    viewControl.Selector.Clear();
                    viewControl.NativeShapeManager.UnCache(model, true);
                    bRemove = viewControl.GetNViewer().AsynRemoveModel(model);
                    //设置模型析构标志
                    model.Clear();
                    LogHelper.WriteLog("AsynRemoveModel step1");
                }
            }
            return bRemove;
        }

        /// <summary>
        /// 异步删除模型
        /// </summary>
        /// <param name="models"></param>
        /// <returns></returns>
        public bool AsynRemoveModel(List<SModel> models)
        {
            // Entries are dereferenced without a null check. The result is that of the last
            // model's removal, so an earlier failure is not reported when the last one succeeds.
            bool bRemove = false;
            lock (viewControl.LockThis)
            {
                if (viewControl.GetNViewer() != null && models != null && models.Count >= 1)
                {
                    viewControl.Selector.Clear();

                    List<UInt64> modelIdList = new List<UInt64>();
                    for (int i = 0; i < models.Count; i++)
                    {
                        modelIdList.Add(models[i].GetID());
                    }
                    if (deleteEvent != null) deleteEvent(modelIdList);

                    LogHelper.WriteLog("AsynRemoveModels step0");
                    for (int i = 0; i < models.Count; i++)
                    {
                        viewControl.NativeShapeManager.UnCache(models[i], true);
                        bRemove = viewControl.GetNViewer().AsynRemoveModel(models[i]);
                        //设置模型析构标志
                        models[i].Clear();
                    }
                    LogHelper.WriteLog("AsynRemoveModels step1");
                }
            }
            return bRemove;
        }

        /**
       * @brief 异步将指定模型添加到顶层模型中
       * @param parentModel
       * @param model
       * @return 成功返回true，失败返回false
       */
        public bool AsynAddModelInLast(SModel model, SModel parentModel = null)
        {
            // The model is cached whether or not the viewer reports a successful add, and no
            // insertEvent is raised.
            bool bAdd = false;
            lock (viewControl.LockThis)
            {
                if (viewControl.GetNViewer() != null && model != null)
                {
                    bAdd = viewControl.GetNViewer().AsynAddModel(parentModel, model);
                    //增加到ShapeManager中进行管理
                    viewControl.NativeShapeManager.Cache(model);
                }
            }
            return bAdd;
        }

        /// <summary>
        /// 异步获取模型里面的内容
        /// </summary>
        /// <param name="readParameter"></param>
        /// <returns></returns>
        public unsafe SModel AsynGetModel(ReadParameter readParameter)
        {
            // Reads a model from a file path or a memory buffer, creating the top model first if
            // none exists. Any other read type returns null.
            SModel model = null;
            lock (viewControl.LockThis)
            {
                if (viewControl.GetTopModel() == null)
                {
                    this.AsynAddTopModel();
                }

                if (readParameter.GetReadType() == (int)ReadType.ReadFromFile)
                {
                    model = viewControl.GetNViewer().AsynGetModel(readParameter.GetfilePath());
                }
                else if (readParameter.GetReadType() == (int)ReadType.ReadFromeMemery)
                {
                    byte[] byteReadBuffer = readParameter.GetByteBuffer();
                    // The buffer is pinned only for the duration of the viewer call; an empty
                    // buffer throws at the element access.
                    fixed (byte* pReadBuffer = &byteReadBuffer[0])
                    {
                        model = viewControl.GetNViewer().AsynGetModel((sbyte*)pReadBuffer, byteReadBuffer.Length);
                    }
                }
            }
            return model;
        }

        /// <summary>
        /// 异步填充数据
        /// </summary>
        /// <param name="fileBuffer"></param>
        /// <param name="bufferLength"></param>
        public unsafe void AsynSetFillModelBuffer(byte* fileBuffer, int bufferLength)
        {
            // The caller owns the buffer, and the pointer must stay valid at least until the
            // viewer call returns; the call is serialized with the other Asyn methods by LockThis.
            lock (viewControl.LockThis)
            {
                viewControl.GetNViewer().SetAsynFillModelBuffer((sbyte*)fileBuffer, bufferLength);
            }
        }

        #endregion

        /// <summary>
        /// Lights, resources and cached shapes are all cleared before the file is opened so nothing
        /// from the previous document survives. The path is then recorded on the view control and
        /// the new top model is cached.
        /// </summary>
        public void AsynOpenFile(string filePath)
        {
            lock (viewControl.LockThis)
            {
                viewControl.LightManager.RemoveAllLights();
                viewControl.ResourceManager.Clear();
                viewControl.NativeShapeManager.Clear();
                viewControl.GetNViewer().OpenFile(filePath);
                viewControl.ReadFilePath = filePath;
                viewControl.NativeShapeManager.Cache(viewControl.GetNViewer().GetTopModel());
            }
        }

        /// <summary>
        /// 异步填充非几何图元数据
        /// </summary>
        public void LoadAttribute()
        {
            // When the view control reports low memory, the user gets a warning toast and the
            // native load is skipped.
            if (!viewControl.IsMemoryRich())
            {
                string strError = ControlResource.FindString("Warning");
                UIHelper.ShowWarning(viewControl, (string)System.Windows.Application.Current.FindResource("Memory_Warning_stop_Fill_model"), strError,
                                    ToasterPosition.TopCenter, ToasterAnimation.FadeInAndOut, 10);
                return;
            }
            // Any exception from the native load is caught and shown as a warning toast instead of
            // being thrown to the caller.
            try
            {
                viewControl.GetNViewer().LoadAttribute();
            }
            catch (Exception error)
            {
                string strError = ControlResource.FindString("Memory_Warning_stop_model");
                UIHelper.ShowWarning(viewControl, (string)System.Windows.Application.Current.FindResource("Warning"), strError,
                                    ToasterPosition.TopCenter, ToasterAnimation.FadeInAndOut, 10);
            }
        }
        /// <summary>
        /// 模型是否有几何图元数据
        /// </summary>
        /// <returns></returns>
        public bool GetHasAttribute()
        {
            // Reports the viewer's own flag and does not trigger a load.
            return viewControl.GetNViewer().IsLoadAttribute();
        }

        /// <summary>
        /// Maps a shape to its owning model. A face or edge is first resolved to its body through
        /// its body ID, and the body is then resolved to a model through its model ID. For example,
        /// a face with body ID 7 gives cached shape 7; if that body's model ID is 3, the result is
        /// cached shape 3 as an SModel.
        /// </summary>
        public SModel GetModel(SShape shape)
        {
            int nBodyId = -1;
            SBody body = shape as SBody;
            if (body == null)
            {
                SFace face = shape as SFace;
                if (face != null)
                {
                    nBodyId = face.GetBodyId();
                }

                SEdge edge = shape as SEdge;
                if (edge != null)
                {
                    nBodyId = edge.GetBodyId();
                }
                // A shape that is neither a body, a face nor an edge keeps the ID -1 and yields
                // null.
                if (nBodyId == -1)
                {
                    return null;
                }

                // Returns null from the final step when the ID is not cached or the cached shape
                // is not an SBody.
                body = viewControl.NativeShapeManager.GetShape((ulong)nBodyId) as SBody;
            }
            if (body != null)
            {
                int nModelId = body.GetModelId();
                return viewControl.NativeShapeManager.GetShape((ulong)nModelId) as SModel;
            }

            return null;
        }

        #region 朔源与回调

        /// <summary>
        /// Rebuilds managed state after the native undo manager restores operations. The BEFORE
        /// phase announces upcoming moves, and the AFTER phase replays tree changes and refreshes
        /// changed models.
        /// </summary>
        public void UndoRestoreEventHandler(object sender, RestoreEventArgs e)
        {
            // Only operations whose object is an SModel are handled; everything else in
            // OperationDataA is skipped.
            if (e.RestoreEvent == CLIRestoreEvent.CLICHANGEVALUE_AFTER)
            {
                List<UInt64> modelIdList = new List<UInt64>();
                for (int i = 0; i < e.OperationDataA.Count; i++)
                {
                    CLIRestoreOperationData operationData = (CLIRestoreOperationData)e.OperationDataA[i];
                    if (!(operationData.SObject is SModel))
                    {
                        continue;
                    }

                    if (operationData.ParentSObject is SModel)
                    {
                        switch (operationData.OperationType)
                        {
                            case CLIOperationType.CLIINSERT:
                                {
                                    // Undoing an insert removes the model through Delete with
                                    // bRelease false, which also raises deleteEvent.
                                    Delete(operationData.SObject as SModel, false);
                                    break;
                                }
                            case CLIOperationType.CLIDELETE:
                                {
                                    // Undoing a delete puts the model back at its recorded index
                                    // through AddTo, which caches it and raises insertEvent with
                                    // that index.
                                    AddTo(operationData.SObjectIndex, (operationData.SObject as SModel),
                                                                    operationData.ParentSObject as SModel);
                                    break;
                                }
                            case CLIOperationType.CLIMOVE:
                                {

                                    // The model is taken out of ParentSObject and inserted into
                                    // NewParentSObject at the recorded index; only these moved IDs
                                    // are collected for afterMoveEvent.
                                    SModel currentModel = operationData.SObject as SModel;
                                    SModel oldParentModel = (SModel)(operationData.ParentSObject);      //源级父节点
                                    SModel nowParentModel = (SModel)(operationData.NewParentSObject);     //朔源后为目标父节点
                                    oldParentModel.RemoveChild(currentModel);
                                    nowParentModel.InsertChild(currentModel, operationData.SObjectIndex);
                                    modelIdList.Add(currentModel.GetID());
                                    break;
                                }
                        }
                    }

                    // This check runs for any model operation of this type, even when the parent
                    // is not an SModel. The model is reloaded and its properties rebuilt from the
                    // restored data.
                    if (operationData.OperationType == CLIOperationType.CLICHANGEVALUE)
                    {
                        SModel model = (SModel)(operationData.SObject);
                        string strCurrentSModelName = model.GetName();
                        model.ReLoad();
                        //增加朔源接口
                        model.InitProperties();
                        string strNextSModelName = model.GetName();
                        // Comparing the names before and after the reload means renameModelEvent
                        // fires only for restores that actually change the name.
                        if (strCurrentSModelName != strNextSModelName)
                        {
                            if (renameModelEvent != null) renameModelEvent(model.GetID());
                        }
                    }

                }
                // In the AFTER phase afterMoveEvent always fires, even with an empty list when no
                // move was restored.
                if (afterMoveEvent != null) afterMoveEvent(modelIdList);
            }
            else if (e.RestoreEvent == CLIRestoreEvent.CLICHANGEVALUE_BEFORE)
            {
                // The BEFORE phase only collects the IDs of models about to be moved; it changes
                // no tree structure.
                List<UInt64> modelIdList = new List<UInt64>();
                for (int i = 0; i < e.OperationDataA.Count; i++)
                {
                    CLIRestoreOperationData operationData = (CLIRestoreOperationData)e.OperationDataA[i];
                    if (operationData.SObject is SModel && operationData.ParentSObject is SModel &&
                       operationData.OperationType == CLIOperationType.CLIMOVE)
                    {
                        // The selection is cleared only when at least one move is found.
                        this.viewControl.Selector.Clear();
                        SModel movedSModel = operationData.SObject as SModel;
                        modelIdList.Add(movedSModel.GetID());
                    }

                }

                // beforeMoveEvent fires even when no move operation was found, with an empty list.
                if (beforeMoveEvent != null) beforeMoveEvent(modelIdList);
            }
        }

        /// <summary>
        /// Moves the model directly between parents at iIndex, raises no move events, and always
        /// returns true; the native command history is cleared after the move.
        /// </summary>
        public bool MoveRestore(SModel model, SModel srcParentModel, SModel targetParentModel, int iIndex)
        {
            this.viewControl.Selector.Clear();
            srcParentModel.RemoveChild(model);
            targetParentModel.InsertChild(model, iIndex);
            this.cliModelManager.ClearCommandHistoryManager();
            return true;
        }

        #endregion

        /// <summary>
        /// 获取顶模型和所有子模型
        /// </summary>
        /// <returns></returns>
        public List<SModel> GetAllModels()
        {
            // Returns null rather than an empty list when there is no top model.
            SModel topModel = this.viewControl.GetTopModel();
            if (topModel == null)
            {
                return null;
            }

            // The list is built depth-first in pre-order, so a top model T with children A (which
            // holds A1) and B gives [T, A, A1, B].
            List<SModel> parentModels = new List<SModel>();
            parentModels.Add(topModel);
            this.GetAllChildrenModels(topModel, ref parentModels);

            return parentModels;
        }

        /// <summary>
        /// 获取父模型的所有子模型（包括子模型下的子模型）
        /// </summary>
        /// <param name="parentModel">父模型</param>
        /// <param name="models">子模型集合</param>
        public void GetAllChildrenModels(SModel parentModel, ref List<SModel> models)
        {
            // Null entries are skipped along with their subtrees, and a null child list ends that
            // branch.
            if (null == parentModel)
            {
                return;
            }

            ArrayList childModels = parentModel.GetChildren();
            if (null == childModels)
            {
                return;
            }

            for (int i = 0; i < childModels.Count; i++)
            {
                SModel childModel = (SModel)childModels[i];
                if (childModel != null)
                {
                    models.Add(childModel);
                    // 递归获取所有子模型
                    this.GetAllChildrenModels(childModel, ref models);
                }
            }
        }

        /// <summary>
        /// 移除所有扫描块
        /// </summary>
        public void RemoveAllScanBody()
        {
            // Only the first top-level child named exactly ScanBody is removed, together with
            // whatever it contains.
            if (viewControl == null || viewControl.ModelManager == null)
            {
                return;
            }
            SModel topModel = viewControl.GetTopModel();
            if (topModel == null)
            {
                return;
            }

            SModel scanBodyModel = null;
            var modelList = topModel.GetChildren();
            if (modelList.Count > 0)
            {
                foreach (SModel item in modelList)
                {
                    if (item.GetName().Equals("ScanBody"))
                    {
                        scanBodyModel = item;
                        break;
                    }
                }
            }
            // The delete goes through the view control's ModelManager with release true, which
            // raises deleteEvent before the node is uncached.
            if (scanBodyModel != null)
            {
                //解决第二次打开x-t报错
                viewControl.ModelManager.Delete(scanBodyModel, true);
            }
        }

        /// <summary>
        /// 获取或创建ScanBody根节点
        /// </summary>
        /// <returns></returns>
        public SModel CreateScanBodyRoot()
        {
            // Returns the existing top-level ScanBody node, or creates one; it returns null only
            // when there is no top model.
            SModel scanBodyModel = null;

            SModel topModel = viewControl.GetTopModel();
            if (topModel == null)
            {
                return scanBodyModel;
            }

            //判断是否含有扫描块信息，没有，就添加它;先找到节点
            var modelList = topModel.GetChildren();
            if (modelList != null && modelList.Count > 0)
            {
                foreach (SModel item in modelList)
                {
                    if (item.GetName().Equals("ScanBody"))
                    {
                        scanBodyModel = item;
                        break;
                    }
                }
            }

            //创建扫描块的父节点
            if (scanBodyModel == null)
            {
                // A new node gets the name ScanBody and the resource manager's default material
                // before it is attached.
                scanBodyModel = viewControl.ModelManager.CreateModel();
                scanBodyModel.SetName("ScanBody");
                scanBodyModel.SetMaterial(viewControl.ResourceManager.DefaultMaterial);
                // AddTo caches the new node and raises insertEvent with index -1.
                viewControl.ModelManager.AddTo(scanBodyModel, topModel);
            }

            return scanBodyModel;
        }

        /// <summary>
        /// 模型模型树结构是否存在某个扫描块
        /// </summary>
        /// <param name="scanBody"></param>
        /// <returns></returns>
        public bool hasScanBody(ScanBody scanBody)
        {
            // Returns false when there is no top model, scanBody is null, or no ScanBody node
            // exists.
            bool ish = false;

            SModel scanBodyModel = null;
            SModel topModel = viewControl.GetTopModel();
            if (topModel == null || scanBody == null)
            {
                return ish;
            }

            var modelList = topModel.GetChildren();
            if (modelList != null && modelList.Count > 0)
            {
                foreach (SModel item in modelList)
                {
                    if (item.GetName().Equals("ScanBody"))
                    {
                        scanBodyModel = item;
                        break;
                    }
                }
            }
            if (scanBodyModel == null)
            {
                return ish;
            }

            // Only direct children of the ScanBody node are searched; deeper descendants are not
            // checked.
            ArrayList scanBodyList = scanBodyModel.GetChildren();
            if (scanBodyList.Count > 0)
            {
                for (int i = 0; i < scanBodyList.Count; i++)
                {
                    // The match is by ID, with scanBody cast to SModel, so a different object with
                    // the same ID also counts as present.
                    if (((SModel)scanBodyList[i]).GetID() == ((SModel)scanBody).GetID())
                    {
                        ish = true;
                        break;
                    }
                }
            }

            return ish;
        }

        /// <summary>
        /// Backing field of ViewControl; it is set only by the constructor when the argument is
        /// non-null, or through the property setter.
        /// </summary>
        private SViewControl viewControl;

        /// <summary>
        /// Created once in the constructor from the view control's viewer; it stays null when no
        /// view control was given.
        /// </summary>
        private CLIModelManager cliModelManager = null;
    }
}
