/*
 * Tracks the viewer's current selection as an ordered list of shapes plus one preselected shape.
 * It sets each shape's selected flag, mirrors changes into the control's selector model, and tells
 * registered listeners and events. Each public method takes the control's LockThis object. Because
 * C# locks are re-entrant, composite calls such as SetShape, which runs Clear and then AddShape,
 * can nest. Shapes given by id are resolved through the control's NativeShapeManager, so they must
 * be cached before they can be selected that way. Listeners subclass Listener and override only
 * the callbacks they need.
 */
using System.Collections.Generic;
using M3DCLI;

using ElviLio;

namespace ElviLio.Base
{
    /// <summary>
    /// SView选择管理器
    /// </summary>
    public class Selector
    {
        #region selector event
        /// <summary>
        /// Base callback class whose virtual methods all do nothing. Subclasses are registered with
        /// AddListener, and each one is called in order of registration.
        /// </summary>
        public class Listener
        {
            public const int SelectChanged_Msg = 0;

            public virtual void OnHandle(object sender, int msg)
            {
            }

            public virtual void OnAddShape(Selector selector, SShape shapes)
            {
            }
            public virtual void OnAddShapes(Selector selector, SShape[] shapes)
            {
            }
            public virtual void OnAddPMI(Selector selector, SPMIData pmi)
            {
            }
            public virtual void OnAddPMIs(Selector selector, SPMIData[] pmis)
            {
            }
            public virtual void OnAddPreSelectShape(Selector selector,SShape shapes)
            {
            }

            public virtual void OnRemovePreSelectShape(Selector selector,SShape shapes)
            {
            }

            public virtual void OnRemoveShape(Selector selector, SShape shape)
            {
            }

            public virtual void OnRemoveShapes(Selector selector, SShape[] shape)
            {
            }

            public virtual void OnClear(Selector selector)
            {
            }
        }
        #endregion

        #region Selector Coordinate
        /// <summary>
        /// Pointer event stored for the selection; this class only keeps it through the Coordiante
        /// property.
        /// </summary>
        private SMotionEvent SelectCoordinate;
        public SMotionEvent Coordiante
        {
            get { return SelectCoordinate; }
            set { SelectCoordinate = value; }
        }
        #endregion

        #region Click Select Listener
        public const int SelectChanged_Msg = 0;
        public const int SelectChangedFromShapePick_Msg = 1;
        public const int SelectChangedFromTreeList_Msg = 2;
        #endregion

        #region ClearSelect Listener
        /// <summary>
        /// Shares the value 1 with SelectChangedFromShapePick_Msg, so a listener cannot tell the
        /// two apart by the number alone.
        /// </summary>
        public const int SelectCleared_Msg = 1;
        #endregion

        private SShape preSelectShape;  // pre select shape;
        private SViewControl sView;

        /// <summary>
        /// Clear select object event
        /// </summary>
        public event ClearShapeHandler clearShapeEvent;
        /// <summary>
        /// Remove select object event
        /// </summary>
        public event RemoveShapeHandler removeShapeEvent;

        /// <summary>
        /// Listeners, kept free of nulls and duplicates by AddListener.
        /// </summary>
        private List<Listener> selListeners = new List<Listener>();
        /// <summary>
        /// Selection in order of adding; the last entry is what GetShape returns.
        /// </summary>
        private List<SShape> shapeList = new List<SShape>();  // shape list

        public Selector(SViewControl sView)
        {
            this.sView = sView;
        }

        public void AddListener(Listener listener)
        {
            lock (sView.LockThis)
            {
                if ((listener != null)
                    && !selListeners.Contains(listener))
                {
                    selListeners.Add(listener);
                }
            }
        }

        public void RemoveListener(Listener listener)
        {
            lock (sView.LockThis)
            {
                if ((listener != null)
                    && selListeners.Contains(listener))
                {
                    selListeners.Remove(listener);
                }
            }
        }

        /// <summary>
        /// Unlike the other listener methods, this one does not take the lock.
        /// </summary>
        public void ClearListener()
        {
            selListeners.Clear();
        }

        #region pre select
        // 预选择
        public void AddPreSelect(SShape preSelShape)
        {
            lock (sView.LockThis)
            {
                if (preSelShape == null)
                {
                    RemovePreSelect();
                    return;
                }

                // Passing the shape already preselected does nothing, so listeners are not told
                // twice.
                if (preSelectShape != preSelShape)
                {
                    RemovePreSelect();

                    preSelectShape = preSelShape;
                    preSelectShape.SetSelected(true);
                    sView.Refresh();

                    foreach (Listener item in selListeners)
                    {
                        item.OnAddPreSelectShape(this, preSelectShape);
                    }
                }
            }
        }

        // 移除预选择
        public void RemovePreSelect()
        {
            lock (sView.LockThis)
            {
                if (preSelectShape != null)
                {
                    // A preselected shape that is also selected, directly or through a selected
                    // ancestor, keeps its highlight when preselection ends.
                    if (!shapeList.Contains(preSelectShape) && !ChildContain(preSelectShape))
                    {
                        preSelectShape.SetSelected(false);
                        sView.Refresh();
                    }
                    preSelectShape = null;
                    foreach (Listener item in selListeners)
                    {
                        // Listeners are called through OnAddPreSelectShape with null, which marks
                        // the end of preselection.
                        item.OnAddPreSelectShape(this, preSelectShape);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Walks up the parent chain and returns true as soon as an ancestor is in the selection.
        /// Example: with A above B above C and A selected, C's parent B is not in the list, so the
        /// walk goes on to B, whose parent A is, and the result is true. Shapes that are not models
        /// always give false.
        /// </summary>
        public bool ChildContain(SShape shape)
        {
            lock(sView.LockThis)
            { 
            if (shape is SModel)
            {
                SShape pShape = (shape as SModel).GetParent();
                if (pShape != null)
                {
                    if (shapeList.Contains(pShape))
                        return true;
                    else
                        return ChildContain(pShape);
                }
            }
            return false;
            }
        }

        // 增加选择对象
        public void AddShape(ulong shapeId)
        {
            lock (sView.LockThis)
            {
                if (sView != null)
                {
                    SShape shape = sView.NativeShapeManager.GetShape(shapeId);
                    if (shape != null)
                    {
                        AddShape(shape);
                    }
                }
            }
        }

        // 移除选择对象
        public void RemoveShape(ulong shapeId)
        {
            lock (sView.LockThis)
            {
                if (sView != null)
                {
                    SShape shape = sView.NativeShapeManager.GetShape(shapeId);
                    if (shape != null)
                    {
                        if (shape is SModel)
                        {
                            // Deselecting a model that has children empties the whole selection,
                            // not just that entry.
                            if (shape.GetChildren() != null && shape.GetChildren().Count > 0)
                            {
                                Clear();
                                return;
                            }
                        }
                        RemoveShape(shape);
                    }
                }
            }
        }

        /// <summary>
        /// Toggles like AddShape(SShape). It reports only OnAddShape, sends no PMI callback, and
        /// has no null check on listeners.
        /// </summary>
        public void OnlyAddShape(ulong shapeId)
        {
            lock (sView.LockThis)
            {
                SShape shape = sView.NativeShapeManager.GetShape(shapeId);
                if (shape != null)
                {
                    if (!shapeList.Contains(shape))
                    {
                        sView.AddSelectorModel(shape);
                        shapeList.Add(shape);
                        shape.SetSelected(true);

                        for (int i = 0; i < selListeners.Count; i++)
                        {
                            selListeners[i].OnAddShape(this,shape);
                        }
                    }
                    else
                        RemoveShape(shape);

                    Refresh();
                }
            }
        }

        // 增加选择对象
        public void AddShape(SShape shape)
        {
            lock (sView.LockThis)
            {
                if (shape != null)
                {
                    // A shape already selected is toggled off: passing it again removes it through
                    // RemoveShape.
                    if (!shapeList.Contains(shape))
                    {
                        sView.AddSelectorModel(shape);
                        shapeList.Add(shape);
                        shape.SetSelected(true);
                        for (int i = 0; i < selListeners.Count; i++)
                        {
                            var l = selListeners[i];
                            if (l != null)
                            {
                                l.OnAddShape(this, shape);
                                if (shape is SPMIData)
                                {
                                    // A PMI shape gets OnAddShape first and then OnAddPMI from the
                                    // same listener.
                                    l.OnAddPMI(this, (SPMIData)shape);
                                }
                            }
                        }
                    }
                    else
                        RemoveShape(shape);

                    Refresh();
                }
            }
        }

        // 增加选择对象
        public void AddShapes(SShape[] shapes)
        {
            lock (sView.LockThis)
            {
                // Shapes already selected are kept, not toggled off as in AddShape, and nulls are
                // skipped.
                foreach (SShape shape in shapes)
                {
                    if (shape != null)
                    {
                        if (!shapeList.Contains(shape))
                        {
                            sView.AddSelectorModel(shape);
                            shapeList.Add(shape);
                            shape.SetSelected(true);
                        }
                    }
                }

                for (int i = 0; i < selListeners.Count; i++)
                {
                    var l = selListeners[i];
                    if (l != null)
                    {
                        // Listeners receive the whole array as given, including any entries that
                        // were skipped.
                        l.OnAddShapes(this, shapes);
                    }
                }
            }

            Refresh();
        }

        // 清除选中的对象
        public void Clear()
        {
            lock (sView.LockThis)
            {
                sView.ClearSelectorModel();

                // Flags are reset and OnClear is called while shapeList still holds the old
                // selection, so listeners can still read it.
                foreach (SShape shape in shapeList)
                {
                    shape.SetSelected(false);
                }

                if (selListeners != null)
                {
                    foreach (Listener listener in selListeners)
                    {
                        listener.OnClear(this);
                    }
                }

                shapeList.Clear();

                // This runs after the list is emptied, so ChildContain finds no selected ancestor.
                // The preselected shape is therefore always unhighlighted.
                RemovePreSelect();
            }

            Refresh();

            // The redraw and clearShapeEvent run outside the lock.
            if (null != clearShapeEvent)
                this.clearShapeEvent();
        }

        public void FireSelectEvent()
        {
            lock (sView.LockThis)
            {
                FireSelectEvent(Listener.SelectChanged_Msg);
            }
        }

        public void FireSelectEvent(int msg)
        {
            lock (sView.LockThis)
            {
                foreach (Listener listener in selListeners)
                {
                    listener.OnHandle(this, msg);
                }
            }
        }

        // 获取选中的对象
        public SShape GetShape()
        {
            lock (sView.LockThis)
            {
                // Returns the most recently added shape, or null when nothing is selected.
                if (shapeList.Count == 0)
                    return null;

                return shapeList[shapeList.Count - 1];
            }
        }

        public List<SShape> GetShapes()
        {
            lock (sView.LockThis)
            {
                // The internal list itself is returned, so later selection changes show up in the
                // caller's reference.
                return shapeList;
            }
        }

        public List<SModel> GetModels()
        {
            lock (sView.LockThis)
            {
                List<SModel> models = new List<SModel>();
                foreach (var item in shapeList)
                {
                    SModel m = item as SModel;
                    if (m != null)
                    {
                        models.Add(m);
                    }
                }
                return models;
            }
        }

        public List<SAnnotation> GetNotes()
        {
            lock (sView.LockThis)
            {
                List<SAnnotation> notes = new List<SAnnotation>();
                foreach (var item in shapeList)
                {
                    SAnnotation m = item as SAnnotation;
                    if (m != null)
                    {
                        notes.Add(m);
                    }
                }
                return notes;
            }
        }
        // 判断选择列表是否为空
        public bool IsEmpty()
        {
            lock (sView.LockThis)
            {
                return (shapeList.Count == 0);
            }
        }

        /// <summary>
        /// 移除选择对象
        /// </summary>
        /// <param name="shape"></param>
        public void RemoveShape(SShape shape)
        {
            lock (sView.LockThis)
            {
                if (shapeList.Contains(shape))
                {
                    sView.RemoveSelectorModel(shape);

                    // The flag is cleared before the list entry is removed and before listeners
                    // are called.
                    shape.SetSelected(false);

                    shapeList.Remove(shape);


                    foreach (Listener listener in selListeners)
                    {
                        listener.OnRemoveShape(this,shape);
                    }
                }
            }

            Refresh();

            // Raised on every call, whether or not the shape was in the selection.
            if (null != removeShapeEvent)
                this.removeShapeEvent(shape);
        }

        /// <summary>
        /// when sub model select empty,trigger this method
        /// </summary>
        /// <param name="shape"></param>
        public void RemoveSingleShape(SShape shape)
        {
            lock (sView.LockThis)
            {
                // Deselects and notifies listeners but keeps the shape in shapeList. ShapeContain,
                // GetShapes and GetShape still report it, and there is no redraw.
                if (shapeList.Contains(shape))
                {
                    sView.RemoveSelectorModel(shape);

                    shape.SetSelected(false);
                    //只触发外部对象删除事件，不从整体移除

                    foreach (Listener listener in selListeners)
                    {
                        listener.OnRemoveShape(this, shape);
                    }
                }
            }
        }

        /// <summary>
        /// remove multi select objects
        /// </summary>
        /// <param name="shapes"></param>
        public void RemoveShapes(SShape[] shapes)
        {
            lock (sView.LockThis)
            {
                foreach (SShape shape in shapes)
                {
                    // Each shape is deselected and removed with no membership check. Listeners
                    // then get one OnRemoveShapes call with the whole array.
                    sView.RemoveSelectorModel(shape);
                    shape.SetSelected(false);
                    shapeList.Remove(shape);
                }
                foreach (Listener listener in selListeners)
                {
                    listener.OnRemoveShapes(this, shapes);
                }
            }
            Refresh();
        }

        // set select shape
        public void SetShape(SShape shape)
        {
            lock (sView.LockThis)
            {
                // After Clear the list is empty, so the following AddShape always adds and never
                // toggles off. Both clearShapeEvent and OnClear fire first.
                Clear();
                AddShape(shape);
            }
        }

        private void Refresh()
        {
            // Redraw is skipped when no control was supplied.
            if (sView != null)
            {
                sView.Refresh();
            }
        }

        // set multi select objects
        public void SetShapes(SShape[] shapes)
        {
            lock (sView.LockThis)
            {
                // Selection is replaced: listeners get OnClear, then a single OnAddShapes with the
                // new array.
                Clear();
                AddShapes(shapes);
            }
        }

        // 判斷列表是否包含該選擇對象
        public bool ShapeContain(SShape shape)
        {
            lock (sView.LockThis)
            {
                return shapeList.Contains(shape);
            }
        }
    }
}
