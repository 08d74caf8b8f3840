/*
 * Keeps the list of measures shown in a view control and keeps the native shape manager, the
 * selector and the undo history in step with it. Removal follows one order: the native shape by
 * id, then the selection, then the list, then Delete on the measure itself; RemoveWithoutDelete
 * stops before Delete. Undo and redo restores re-add or drop measures through
 * UndoRestoreEventHandler. Measure data pushed by the native viewer's callback is turned into
 * measures by MeasureReader before MeasureLoadedEvent is raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviLio.Base.Native;
using M3DCLI;
using UnDoCLI;
using ElviLio.SViewExtension;
using System.Windows;

namespace ElviLio.Base.Native
{
    public class MeasureManager
    {
        /// <summary>
        /// Raised with true after measure data from the native callback has been handed to
        /// MeasureReader.
        /// </summary>
        public delegate void MeasureLoadedHandler(bool isLoaded);
        public event MeasureLoadedHandler MeasureLoadedEvent;

        private SViewControl sviewControl;
        /// <summary>
        /// Ordered by insertion, which RemoveLastMeasure relies on; Add keeps the entries unique.
        /// </summary>
        private List<SMeasure> measures = new List<SMeasure>();

        /// <summary>
        /// A null control skips the undo subscription, and AddMeasureLoadedEvent also checks for
        /// null, so construction still succeeds.
        /// </summary>
        public MeasureManager(SViewControl sviewControl)
        {
            this.sviewControl = sviewControl;
            if (this.sviewControl != null)
            {
                this.sviewControl.UnDoManager.RestoreEvent += UndoRestoreEventHandler;
            }

            AddMeasureLoadedEvent();
        }

        /// <summary>
        /// Detaches from the undo manager of whichever control is held at that time.
        /// </summary>
        ~MeasureManager()
        {
            if (sviewControl != null)
            {
                sviewControl.UnDoManager.RestoreEvent -= UndoRestoreEventHandler;
            }
        }

        public void AddMeasureLoadedEvent()
        {
            if (sviewControl != null)
            {
                sviewControl.GetNViewer().GetCallbackManager().MeasureLoadedEvent += MeasureManager_MeasureLoadedEvent;
            }
        }

        /// <summary>
        /// The list is not touched here; creation is left to MeasureReader. The event is raised
        /// with true whatever the reader produced.
        /// </summary>
        private void MeasureManager_MeasureLoadedEvent(CLICallbackManager callbackManager, string measureData)
        {
            MeasureReader measureReader = new MeasureReader(sviewControl);
            measureReader.CreateMasuresFromJson(measureData, true);
            MeasureLoadedEvent?.Invoke(true);  //加载外部测量回调事件
        }

        /// <summary>
        /// Removes only the most recently added measure whose type is in types, then stops. It
        /// returns true when one was removed.
        /// </summary>
        public bool RemoveLastMeasure(List<int> types)
        {
            bool ret = false;
            for(int i=measures.Count-1;i>=0;i--)
            {
                SMeasure measure = measures.ElementAt(i);
                if (types.Contains(measure.GetMeasureType()))
                {
                    ulong id = measure.GetID();
                    // Shape and selection are detached before the native measure is deleted once.
                    sviewControl.NativeShapeManager.RemoveShape(id);
                    sviewControl.Selector.RemoveShape(measure);
                    measures.Remove(measure);
                    measure.Delete();
                    ret = true;

                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns false for null or for a measure already listed, so callers such as the undo
        /// handler can tell whether it was newly added.
        /// </summary>
        public bool Add(SMeasure measure)
        {
            bool ret = false;
            if (measure != null && !measures.Contains(measure))
            {
                measures.Add(measure);
                ret = true;
            }
            return ret;
        }
        public bool Remove(SMeasure measure)
        {
            bool ret = false;
            if (measure != null && measures.Contains(measure))
            {
                ulong id = measure.GetID();
                sviewControl.NativeShapeManager.RemoveShape(id);
                sviewControl.Selector.RemoveShape(measure);
                measures.Remove(measure);
                measure.Delete();
                ret = true;
            }
            return ret;
        }
        /// <summary>
        /// Detaches the measure from display, selection and the list but leaves the object alive,
        /// so a later undo Add can register it again.
        /// </summary>
        public bool RemoveWithoutDelete(SMeasure measure)
        {
            bool ret = false;
            if (measure != null && measures.Contains(measure))
            {
                ulong id = measure.GetID();
                sviewControl.NativeShapeManager.RemoveShape(id);
                sviewControl.Selector.RemoveShape(measure);
                measures.Remove(measure);

                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Only deselects; the measures stay listed and displayed.
        /// </summary>
        public void ClearSelected()
        {
            foreach(SMeasure measure in measures)
            {
                sviewControl.Selector.RemoveShape(measure);
            }
        }

        /// <summary>
        /// Clears the whole selection first, then detaches and deletes each measure. The list is
        /// emptied after the loop because removing items inside the foreach would break the
        /// enumeration.
        /// </summary>
        public bool Clear()
        {
            bool ret = false;

            sviewControl.Selector.Clear();
            foreach(SMeasure measure in measures)
            {
                ulong id = measure.GetID();
                sviewControl.NativeShapeManager.RemoveShape(id);
                sviewControl.Selector.RemoveShape(measure);
                measure.Delete();
            }
            measures.Clear();
            return ret;
        }

        public List<SMeasure> GetMeasures(int measureType)
        {
            List<SMeasure> temp = new List<SMeasure>();
            foreach(SMeasure measure in measures)
            {
                if (measure.GetMeasureType() == measureType)
                {
                    temp.Add(measure);
                }
            }
            return temp;
        }

        public List<SMeasure> GetMeasures(List<int> types)
        {
            List<SMeasure> temp = new List<SMeasure>();
            foreach (SMeasure measure in measures)
            {
                if (types.Contains(measure.GetMeasureType()))
                {
                    temp.Add(measure);
                }
            }
            return temp;
        }

        /// <summary>
        /// Returns the internal list itself, not a copy, so any change the caller makes affects
        /// this manager.
        /// </summary>
        public List<SMeasure> GetMeasures()
        {
            return measures;
        }

        /// <summary>
        /// Matches are collected first because Remove changes measures, which would invalidate a
        /// foreach over it. Returns true when at least one measure matched.
        /// </summary>
        public bool RemoveMeasuresByType(List<int> types)
        {
            bool ret = false;
            List<SMeasure> temp = new List<SMeasure>();
            foreach (SMeasure measure in measures)
            {
                if (types.Contains(measure.GetMeasureType()))
                {
                    temp.Add(measure);
                }
            }
            if(temp.Count > 0)
            {
                foreach(SMeasure measure in temp)
                {
                    Remove(measure);
                }
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// A null guid returns false, and measures whose GUID is null never match.
        /// </summary>
        public bool RemoveMeasureByGUID(string guid)
        {
            bool ret = false;
            if (guid != null)
            {                
                List<SMeasure> temp = new List<SMeasure>();
                foreach (SMeasure measure in measures)
                {
                    string measureGUID = measure.GetGUID();
                    if(measureGUID!=null && measureGUID.Equals(guid))
                    {
                        temp.Add(measure);
                    }                    
                }
                if (temp.Count > 0)
                {
                    foreach (SMeasure measure in temp)
                    {
                        Remove(measure);
                    }
                    ret = true;
                }
            }
            return ret;
        }
   

        /// <summary>
        /// Same steps as Clear, but without the preceding Selector.Clear.
        /// </summary>
        public void ClearMeasure()
        {
            foreach (SMeasure measure in measures)
            {
                sviewControl.NativeShapeManager.RemoveShape(measure.GetID());
                sviewControl.Selector.RemoveShape(measure);
                measure.Delete();
            }
            measures.Clear();
        }

        public void SetMeasureVisible(bool Visible)
        {
            foreach(SMeasure measure in measures)
            {
                measure.SetVisible(Visible);
            }
        }

        /// <summary>
        /// Compares with ==, so a null guid returns the first measure whose GUID is null; returns
        /// null when nothing matches.
        /// </summary>
        public SMeasure GetMeasureByGUId(string guid)
        {
            SMeasure ret = null;
                   
            foreach (SMeasure measure in measures)
            {
                if (measure.GetGUID() == guid)
                {
                    ret = measure;
                    break;
                }
            }
         
            return ret;
        }

        /// <summary>
        /// Matches on GetCreateID, the value the writer stores as createID, and not on GetID, which
        /// keys the native shapes.
        /// </summary>
        public SMeasure GetMeasureById(ulong id)
        {
            SMeasure ret = null;

            foreach (SMeasure measure in measures)
            {
                if (measure.GetCreateID() == id)
                {
                    ret = measure;
                    break;
                }
            }  
            return ret;
        }

        public SViewControl GetsView()
        {
            return sviewControl ;
        }

        /// <summary>
        /// Removing the handler before adding it keeps it from being attached twice when the same
        /// control is set again.
        /// </summary>
        public void SetsView(SViewControl sView)
        {
            sviewControl = sView;
            if (sviewControl != null)
            {
                sviewControl.UnDoManager.RestoreEvent -= UndoRestoreEventHandler;
                sviewControl.UnDoManager.RestoreEvent += UndoRestoreEventHandler;
            }
        }

        /// <summary>
        /// Handles only UndoAndRedo restores. For each measure operation, Delete detaches the
        /// measure without deleting it and Add re-adds it. The as cast yields null for other
        /// objects, and both Add and RemoveWithoutDelete reject null.
        /// </summary>
        public void UndoRestoreEventHandler(object sender, RestoreEventArgs e)
        {
            if (e.RestoreEvent == CLIRestoreEvent.UndoAndRedo)
            {
                for (int i = 0; i < e.OperationDataA.Count; i++)
                {
                    CLIRestoreOperationData operationData = e.OperationDataA[i];
                    if (operationData.ObjectType == CLIObjectType.SMeasureObject)
                    {
                        SMeasure measure = operationData.SObject as SMeasure;
                        if (operationData.OperationType == CLIOperationType.Delete)
                        {
                            RemoveWithoutDelete(measure);
                        }
                        else if (operationData.OperationType == CLIOperationType.Add)
                        {
                            if (Add(measure))
                            {
                                // The measure is cached only when Add accepted it, so one that is
                                // already listed is not cached twice.
                                sviewControl.NativeShapeManager.Cache(measure, true); //标注和测量的图形显示
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Forwards the path unchanged to the native viewer.
        /// </summary>
        public void RequestMeasure(string filePath)
        {
            sviewControl.GetNViewer().RequestMeasure(filePath);
        }

    }
}
