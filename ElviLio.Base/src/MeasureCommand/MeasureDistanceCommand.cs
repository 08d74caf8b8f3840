using M3DCLI;
using System;
using System.Collections.Generic;

namespace ElviLio.Base.MeasureCommand
{
    /// <summary>
    /// Builds a distance measure in steps: step 0 picks the first shape and step 1 the second, and
    /// the engine measures between them; the next click places the note there and saves the
    /// measure. The measure type says what is picked: points, edges, faces, or the arcs whose
    /// shafts or centres are measured.
    /// </summary>
    public class MeasureDistanceCommand : SMeasureCommand
    {
        /// <summary>
        /// The shapes each measure type picks, in order: 0 a point (made by SelectedPnt), 1 an
        /// edge, 2 a circle or arc, 3 a face (the selection types of SelectTempShape).
        /// </summary>
        protected static readonly Dictionary<int, int[]> PickTypes = new Dictionary<int, int[]>
        {
            { SMeasure.MEASURE_TYPE_PNT_PNT_DISTANCE, new[] { 0, 0 } },
            { SMeasure.MEASURE_TYPE_PNT_LINE_DISTANCE, new[] { 0, 1 } },
            { SMeasure.MEASURE_TYPE_PNT_FACE_DISTANCE, new[] { 0, 3 } },
            { SMeasure.MEASURE_TYPE_LINE_LINE_DISTANCE, new[] { 1, 1 } },
            { SMeasure.MEASURE_TYPE_LINE_FACE_DISTANCE, new[] { 1, 3 } },
            { SMeasure.MEASURE_TYPE_FACE_FACE_DISTANCE, new[] { 3, 3 } },
            { SMeasure.MEASURE_TYPE_SHAFT_SHAFT_DISTANCE, new[] { 2, 2 } },
            { SMeasure.MEASURE_TYPE_CENTER_CENTER_DISTANCE, new[] { 2, 2 } },
            { SMeasure.MEASURE_TYPE_LINE_LINE_ANGLE, new[] { 1, 1 } },
            { SMeasure.MEASURE_TYPE_FACE_FACE_ANGLE, new[] { 3, 3 } },
            { SMeasure.MEASURE_TYPE_LINE_FACE_ANGLE, new[] { 1, 3 } },
            { SMeasure.MEASURE_TYPE_DIAMETRE, new[] { 2 } },
            { SMeasure.MEASURE_TYPE_RADIUS, new[] { 2 } },
        };

        /// <summary>
        /// By pick type, the anchor-shape codes of a first and a second shape; the engine is told
        /// them with the shapes.
        /// </summary>
        protected static readonly int[][] AnchorShapes =
        {
            new[] { SMeasure.MEASURE_FRIST_SHAPE_PNT, SMeasure.MEASURE_SECOND_SHAPE_PNT },
            new[] { SMeasure.MEASURE_FRIST_SHAPE_LINE, SMeasure.MEASURE_SECOND_SHAPE_LINE },
            new[] { SMeasure.MEASURE_SHAPE_ARC, SMeasure.MEASURE_SHAPE_ARC },
            new[] { SMeasure.MEASURE_FRIST_SHAPE_FACE, SMeasure.MEASURE_SECOND_SHAPE_FACE },
        };

        /// <summary>
        /// By pick type, the tips (MeasureChangedTipMessageType) asking for a first and a second
        /// shape.
        /// </summary>
        private static readonly int[][] Tips =
        {
            new[] { SMeasure.MEASURE_FRIST_SHAPE_PNT, SMeasure.MEASURE_SECOND_SHAPE_PNT },
            new[] { SMeasure.MEASURE_SHAPE_LINE, SMeasure.MEASURE_SECOND_SHAPE_LINE },
            new[] { SMeasure.MEASURE_SHAPE_ARC, SMeasure.MEASURE_SHAPE_ARC },
            new[] { SMeasure.MEASURE_SHAPE_FACE, SMeasure.MEASURE_SECOND_SHAPE_FACE },
        };

        /// <summary>
        /// The shapes picked so far, in order. Points were made by the pick and are removed again;
        /// the model's edges, faces and arcs are only deselected.
        /// </summary>
        protected readonly List<UInt32> pickedShapes = new List<UInt32>();

        /// <summary>
        /// Native id of the temporary hover point; it must be removed before another is created, or
        /// the old one stays in the scene.
        /// </summary>
        private UInt32 _prenativePntId = 0;

        public MeasureDistanceCommand(SViewControl sviewControl) : base(sviewControl)
        {
            SetCommandType(MeasureCommandType.MEASURE_DIST);
        }

        public override SMeasure NewMeasure()
        {
            return new SMeasureDistance();
        }

        /// <summary>
        /// Has the engine take the measure on the picked shapes; false when it can't (the same
        /// shape twice, say).
        /// </summary>
        protected virtual bool CreateTempMeasure(int[] picks)
        {
            SMeasureDistance measure = (SMeasureDistance)Measure;
            measure.SetFirstShape(pickedShapes[0]);
            measure.SetSecondShape(pickedShapes[1]);
            measure.SetFristAnChorShape((uint)AnchorShapes[picks[0]][0]);
            measure.SetSecondAnChorShape((uint)AnchorShapes[picks[1]][1]);
            return measure.CreateTempMeasure();
        }

        /// <summary>
        /// Hands the saved measure's value to the frame, which records it for the meeting.
        /// </summary>
        protected virtual void ReportMeasure()
        {
            sviewControl.GetMeasureDistanceXmlValue(((SMeasureDistance)Measure).GetMeasureDistanceXmlValue());
        }

        private int[] GetPicks()
        {
            int[] picks = null;
            if (Measure != null)
            {
                PickTypes.TryGetValue(Measure.GetMeasureType(), out picks);
            }
            return picks;
        }

        /// <summary>
        /// Hover handler: a temporary point where a point is to be picked, the preselection of the
        /// shape to pick otherwise, and none while the note is placed.
        /// </summary>
        protected override int OnPreSelected(object sender, SMotionEvent e)
        {
            int[] picks = GetPicks();
            if (picks == null || measureStep >= picks.Length)
            {
                return 1;
            }
            if (picks[measureStep] == 0)
            {
                RemovePrePnt();
                _prenativePntId = SelectedPnt(e.X, e.Y, IsUseFeaturePnt());
            }
            else
            {
                sviewControl.PreSelectShape(e.X, e.Y, picks[measureStep], 0);
            }
            return 1;
        }

        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            // Edit and drag run first; a click on an existing note or a drag never picks.
            int ret = ProcessEditAndDrag(sender, e);
            if (ret == 1)
            {
                return true;
            }
            else if (ret == 2)
            {
                return false;
            }
            int[] picks = GetPicks();
            if (picks == null)
            {
                return false;
            }
            if (measureStep < picks.Length)
            {
                PickStep(e, picks);
            }
            else
            {
                PlaceStep(e, picks);
            }
            return true;
        }

        /// <summary>
        /// A miss keeps the step. Once the last shape is picked the engine measures; an invalid
        /// measure is told and the picks start again.
        /// </summary>
        private void PickStep(SMotionEvent e, int[] picks)
        {
            int pickType = picks[measureStep];
            UInt32 shapeid = pickType == 0 ? SelectedPnt(e.X, e.Y, IsUseFeaturePnt())
                : sviewControl.GetNViewer().SelectTempShape(e.X, e.Y, pickType, 0);
            if (shapeid == 0)
            {
                return;
            }
            if (pickType != 0)
            {
                SetShapeSelected(shapeid, true);
            }
            pickedShapes.Add(shapeid);
            measureStep++;
            if (measureStep < picks.Length)
            {
                sviewControl.MeasureTipType(Tips[picks[measureStep]][measureStep]);
            }
            else if (CreateTempMeasure(picks))
            {
                sviewControl.MeasureTipType(SMeasure.MEASURE_SHOW_RESULT);
            }
            else
            {
                ClearTmpSource();
                sviewControl.MeasureTipType(SMeasure.MEASURE_TYPE_ERROR);
            }
            sviewControl.Refresh();
        }

        /// <summary>
        /// Places the note at the click and saves the measure; the command then starts a new
        /// measurement of the same type.
        /// </summary>
        private void PlaceStep(SMotionEvent e, int[] picks)
        {
            SMeasure measure = Measure;
            measure.SetAnchorX(e.X);
            measure.SetAnchorY(e.Y);
            measure.UpdateImagePos(e.X, e.Y);
            if (measure.Create())
            {
                measureStep = 0;
                SaveMeasure(measure);
                sviewControl.NativeShapeManager.Cache(measure);
                ReportMeasure();
                Close();
                sviewControl.MeasureTipType(Tips[picks[0]][0]);
                ExecuteNew();
            }
        }

        /// <summary>
        /// Always resets the step to 0. A measure taken but not placed is deleted; the picked
        /// points are removed and the picked shapes deselected.
        /// </summary>
        private void ClearTmpSource()
        {
            int[] picks = GetPicks();
            if (picks != null && measureStep >= picks.Length)
            {
                Measure.Delete();
            }
            for (int i = 0; i < pickedShapes.Count; i++)
            {
                if (picks != null && picks[i] == 0)
                {
                    sviewControl.GetNViewer().RemoveShape(pickedShapes[i]);
                }
                else
                {
                    SetShapeSelected(pickedShapes[i], false);
                }
            }
            pickedShapes.Clear();
            measureStep = 0;
            RemovePrePnt();
        }

        private void RemovePrePnt()
        {
            if (_prenativePntId > 0)
            {
                sviewControl.GetNViewer().RemoveShape(_prenativePntId);
                _prenativePntId = 0;
            }
        }

        public override void Close()
        {
            // Runs the base close first, which restores selection type 4, then releases the
            // temporary shapes.
            base.Close();
            ClearTmpSource();
        }
    }
}
