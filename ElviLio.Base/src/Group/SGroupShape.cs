/*
 * Holds the members of one group in four lists (annotations, models, bodies/faces/edges and PMIs)
 * and applies visibility or selection to all of them at once. Lookup by model path or by note
 * creation ID scans the matching list. The owning SGroup sets GroupID and ViewControl when the
 * shape is attached, and selection needs that view control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using M3DCLI;
using UnDoCLI;

namespace ElviLio.Base.Group
{
    public class SGroupShape : CLIUnDoObject
    {
        private SViewControl viewControl;

        public SViewControl ViewControl
        {
            get => viewControl;
            set => viewControl = value;
        }

        public UInt64 GroupID { get; set; }

        /// <summary>
        /// NoteList must hold only SAnnotation and ModelList only SModel, because FindNote,
        /// FindModel, SetVisible and the writer cast each element in their foreach loops.
        /// </summary>
        public List<SShape> NoteList { get; set; }

        public List<SShape> ModelList { get; set; }

        public List<SShape> BodyList { get; set; }

        public List<SShape> PmiList { get; set; }

        public SGroupShape()
        {
            NoteList = new List<SShape>();
            ModelList = new List<SShape>();
            BodyList = new List<SShape>();
            PmiList = new List<SShape>();
        }

        public bool FindModel(string strPlcPath)
        {
            bool bRet = false;

            foreach (SModel tempModel in ModelList)
            {
                if (tempModel.GetPath() == strPlcPath)
                {
                    bRet = true;
                    break;
                }
            }
            return bRet;
        }

        public bool FindNote(ulong noteID)
        {
            bool bRet = false;

            foreach (SAnnotation tempNote in NoteList)
            {
                if (tempNote.GetCreateID() == noteID)
                {
                    bRet = true;
                    break;
                }
            }

            return bRet;
        }

        /// <summary>
        /// The Count checks only skip empty lists; the result would be the same without them.
        /// </summary>
        public void SetVisible(bool bVisible)
        {
            if (NoteList.Count > 0)
            {
                foreach (SAnnotation tempNote in NoteList)
                {
                    tempNote.SetVisible(bVisible);
                }
            }

            if (ModelList.Count > 0)
            {
                foreach (SModel tempModel in ModelList)
                {
                    tempModel.SetVisible(bVisible);
                }

            }

            if (BodyList.Count > 0)
            {
                foreach (var tempbody in BodyList)
                {
                    tempbody.SetVisible(bVisible);
                }
            }

            if (PmiList.Count > 0)
            {
                foreach (var tempPMI in PmiList)
                {
                    tempPMI.SetVisible(bVisible);
                }
            }
        }

        /// <summary>
        /// Does nothing until ViewControl is set. Each list is copied to an array and added to or
        /// removed from the view's selector as one batch.
        /// </summary>
        public void SetSelected(bool bSelected)
        {
            if (viewControl == null) return;
            if (NoteList.Count > 0)
            {
                var tempNote = NoteList.ToArray();
                if (bSelected)
                {
                    viewControl.Selector.AddShapes(tempNote);
                }
                else
                {
                    viewControl.Selector.RemoveShapes(tempNote);
                }
            }

            if (ModelList.Count > 0)
            {
                var tempModel = ModelList.ToArray();
                if (bSelected)
                {
                    viewControl.Selector.AddShapes(tempModel);
                }
                else
                {
                    viewControl.Selector.RemoveShapes(tempModel);
                }
            }

            if (this.BodyList.Count > 0)
            {
                var tempBody = BodyList.ToArray();
                if (bSelected)
                {
                    viewControl.Selector.AddShapes(tempBody);
                }
                else
                {
                    viewControl.Selector.RemoveShapes(tempBody);
                }
            }

            if (this.PmiList.Count > 0)
            {
                var tempPMI = PmiList.ToArray();
                if (bSelected)
                {
                    viewControl.Selector.AddShapes(tempPMI);
                }
                else
                {
                    viewControl.Selector.RemoveShapes(tempPMI);
                }
            }
        }

        /// <summary>
        /// Only empties the lists; the members themselves are left untouched.
        /// </summary>
        public void Clear()
        {
            NoteList.Clear();
            ModelList.Clear();
            BodyList.Clear();
            PmiList.Clear();
        }

        /// <summary>
        /// Only models and annotations are handled here. Bodies, faces, edges and PMIs are ignored;
        /// they reach BodyList or PmiList through SGroupManager.AddNodeToGroup.
        /// </summary>
        public void AddShape(SShape shape)
        {
            if (shape == null)
                return;

            if (shape is SModel)
            {
                ModelList.Add(shape);
            }
            else if (shape is SAnnotation)
            {
                NoteList.Add(shape);
            }
        }

        /// <summary>
        /// Follows the same type rule as AddShape; removing a shape that is not in the list does
        /// nothing.
        /// </summary>
        public void RemoveShape(SShape shape)
        {
            if (shape == null)
                return;

            if (shape is SModel)
            {
                ModelList.Remove(shape);
            }
            else if (shape is SAnnotation)
            {
                NoteList.Remove(shape);
            }
        }
    }
}
