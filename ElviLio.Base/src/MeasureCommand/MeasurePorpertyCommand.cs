/*
 * Creates property notes for a point, a length, a circle or a model. Each type runs two steps
 * tracked in measureStep. Step 0 picks the shape under the cursor. Step 1 takes the click as the
 * note anchor, creates and saves the measure, and restarts the command through ExecuteNew. Hover
 * feedback comes from OnPreSelected, which maps the type to a pre-select code or, for points, to a
 * temporary point shape. With the UI_SHOW display type, a successful pick shows the properties
 * dialog from the measure's JSON and returns to step 0 instead of waiting for an anchor.
 */
using M3DCLI;
using System;




namespace ElviLio.Base.MeasureCommand
{
    public class MeasurePorpertyCommand : SMeasureCommand
    {
        /// <summary>
        /// Id of the temporary point shape made while hovering in point mode; 0 means there is
        /// none.
        /// </summary>
        private UInt32 _prenativePntId = 0;

        public MeasurePorpertyCommand(SViewControl sviewControl) : base(sviewControl)
        {
            SetCommandType(MeasureCommandType.MEASURE_PROPERTY);
        }
        /// <summary>
        /// Always returns 1, which OnTouchHandle receives from ProcessEditAndDrag on a hover move
        /// and reports as handled.
        /// </summary>
        protected override int OnPreSelected(object sender, SMotionEvent e)
        {

            int ret = 1;
            M3DCLI.SMeasure measure = Measure;
            if (measure == null)
                return ret;
            int type = measure.GetMeasureType();
            int preSelectType = 0;
            int direction = 0;

            // Pre-select codes are chosen only in step 0. In step 1 the code stays 0 and
            // PreSelectShape is still called with it, while in step 2 the code becomes -100 so
            // nothing is pre-selected.
            if (type == SMeasure.MEASURE_TYPE_PNT_COORD)
            {
                if (measureStep == 0)
                {
                    preSelectType = -1;
                }
            }
            else if (type == SMeasure.MEASURE_TYPE_LENGTH)
            {
                if (measureStep == 0)
                {
                    preSelectType = 1;
                }
            }
            else if (type == SMeasure.MEASURE_TYPE_CIRCLE)
            {
                if (measureStep == 0)
                {
                    preSelectType = 2;
                }
            }
            else if (type == SMeasure.MEASURE_TYPE_MODEL)
            {
                if (measureStep == 0)
                {
                    preSelectType = 4;
                }
            }

            if (measureStep == 2)
            {
                preSelectType = -100;
            }
            // The previous hover point is removed before a new one is picked, so at most one hover
            // point exists at a time.
            if (preSelectType == -1)
            {
                if (_prenativePntId > 0)
                {
                    sviewControl.GetNViewer().RemoveShape(_prenativePntId);
                    _prenativePntId = 0;
                }
                _prenativePntId = SelectedPnt(e.X, e.Y, IsUseFeaturePnt());
            }
            else
            {
                if (preSelectType != -100)
                {
                    sviewControl.PreSelectShape(e.X, e.Y, preSelectType, direction);
                }
            }
            return ret;
        }
        /// <summary>
        /// Editing and dragging existing measures comes first: 1 (handled) and 2 (not a click)
        /// return early. Only a single click that selected no measure reaches the type dispatch,
        /// which returns true for all four known types.
        /// </summary>
        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            bool isDone = false;
            int ret = ProcessEditAndDrag(sender, e);
            if (ret == 1)
            {
                return true;
            }
            else if (ret == 2)
            {
                return false;
            }
            SMeasure measure = Measure;
            if (measure == null)
                return false;
            int type = measure.GetMeasureType();
            if (type == SMeasure.MEASURE_TYPE_PNT_COORD)
            {
                CoordPorperty(e);
                isDone = true;
            }
            else if (type == SMeasure.MEASURE_TYPE_LENGTH)
            {
                LengthPorperty(e);
                isDone = true;
            }
            else if (type == SMeasure.MEASURE_TYPE_CIRCLE)
            {
                CirclePorperty(e);
                isDone = true;
            }
            else if (type == SMeasure.MEASURE_TYPE_MODEL)
            {
                ModelPorperty(e);
                isDone = true;
            }
            return isDone;
        }

        /// <summary>
        /// Model properties pick the model in step 0 and place the note in step 1.
        /// </summary>
        private void ModelPorperty(SMotionEvent e)
        {
            if (measureStep == 0)
            {
                ModelPorpertyStep0(e);
            }
            else if (measureStep == 1)
            {
                ModelPorpertyStep1(e);
            }
        }
        /// <summary>
        /// Unlike the length and circle steps, the picked model goes straight into the selector,
        /// without the pre-select toggling in SetShapeSelected.
        /// </summary>
        private void ModelPorpertyStep0(SMotionEvent e)
        {
            SMeasureProperty measure = (SMeasureProperty)Measure;

            UiShowBegin(measure);

            UInt32 shapeid = 0;
            float fx = e.X;
            float fy = e.Y;
            shapeid = sviewControl.GetNViewer().SelectTempShape(fx, fy, 4, 0);
            measure.SetPropertyShape(shapeid);
            // A zero id leaves measureStep at 0, so the next click picks again; the zero id is
            // still stored on the measure.
            if (shapeid > 0)
            {
                sviewControl.Selector.AddShape(sviewControl.NativeShapeManager.GetShape(shapeid));
                measureStep++;
            }
            UiShowEnd(measure);
        }
        /// <summary>
        /// If Create fails the command stays in step 1, so another click retries the anchor. On
        /// success the step resets, the measure is saved, and Close followed by ExecuteNew starts a
        /// fresh command of the same kind.
        /// </summary>
        private void ModelPorpertyStep1(SMotionEvent e)
        {
            SMeasureProperty measure = (SMeasureProperty)Measure;
            measure.SetAnchorX(e.X);
            measure.SetAnchorY(e.Y);
            if (measure.Create())
            {
                measureStep = 0;
                SaveMeasure(measure);
                Close();
                ExecuteNew();
            }
        }

        private void CoordPorperty(SMotionEvent e)
        {
            if (measureStep == 0)
            {
                CoordPorpertyStep0(e);
            }
            else if (measureStep == 1)
            {
                CoordPorpertyStep1(e);
            }
        }

        private void LengthPorperty(SMotionEvent e)
        {
            if (measureStep == 0)
            {
                LengthPorpertyStep0(e);
            }
            else if (measureStep == 1)
            {
                LengthPorpertyStep1(e);
            }
        }

        private void CirclePorperty(SMotionEvent e)
        {
            if (measureStep == 0)
            {
                CirclePorpertyStep0(e);
            }
            else if (measureStep == 1)
            {
                CirclePorpertyStep1(e);
            }
        }
        /// <summary>
        /// Same flow as the length step, with pre-select code 2 instead of 1.
        /// </summary>
        private void CirclePorpertyStep0(SMotionEvent e)
        {
            SMeasureProperty measure = (SMeasureProperty)Measure;

            UiShowBegin(measure);

            UInt32 shapeid = 0;
            float fx = e.X;
            float fy = e.Y;
            shapeid = sviewControl.GetNViewer().SelectTempShape(fx, fy, 2, 0);
            measure.SetPropertyShape(shapeid);
            if (shapeid > 0)
            {
                SetShapeSelected(shapeid, true);
                measureStep++;
            }
            UiShowEnd(measure);
        }
        /// <summary>
        /// Same anchor step as ModelPorpertyStep1.
        /// </summary>
        private void CirclePorpertyStep1(SMotionEvent e)
        {
            SMeasureProperty measure = (SMeasureProperty)Measure;
            measure.SetAnchorX(e.X);
            measure.SetAnchorY(e.Y);
            if (measure.Create())
            {
                measureStep = 0;
                SaveMeasure(measure);
                Close();
                ExecuteNew();
            }
        }

        /// <summary>
        /// Picks with code 1, stores the id even when it is 0, and moves to step 1 only on a hit.
        /// </summary>
        private void LengthPorpertyStep0(SMotionEvent e)
        {
            SMeasureProperty measure = (SMeasureProperty)Measure;

            UiShowBegin(measure);

            UInt32 shapeid = 0;
            float fx = e.X;
            float fy = e.Y;
            shapeid = sviewControl.GetNViewer().SelectTempShape(fx, fy, 1, 0);
            measure.SetPropertyShape(shapeid);
            if (shapeid > 0)
            {
                SetShapeSelected(shapeid, true);
                measureStep++;
            }
            UiShowEnd(measure);
        }
        /// <summary>
        /// Same anchor step as ModelPorpertyStep1.
        /// </summary>
        private void LengthPorpertyStep1(SMotionEvent e)
        {
            SMeasureProperty measure = (SMeasureProperty)Measure;
            measure.SetAnchorX(e.X);
            measure.SetAnchorY(e.Y);
            if (measure.Create())
            {
                measureStep = 0;
                SaveMeasure(measure);
                Close();
                ExecuteNew();
            }
        }

        /// <summary>
        /// Points are picked through SelectedPnt, trying feature points first when that is enabled.
        /// The id is stored only on a hit, unlike the other step-0 methods.
        /// </summary>
        private void CoordPorpertyStep0(SMotionEvent e)
        {
            SMeasureProperty measure = (SMeasureProperty)Measure;

            UiShowBegin(measure);

            UInt32 shapeid = 0;
            float fx = e.X;
            float fy = e.Y;
            shapeid = SelectedPnt(fx, fy, IsUseFeaturePnt());
            if (shapeid != 0)
            {
                measure.SetPropertyShape(shapeid);
                measureStep++;
            }
            UiShowEnd(measure);
        }
        /// <summary>
        /// Same anchor step as ModelPorpertyStep1.
        /// </summary>
        private void CoordPorpertyStep1(SMotionEvent e)
        {
            SMeasureProperty measure = (SMeasureProperty)Measure;
            measure.SetAnchorX(e.X);
            measure.SetAnchorY(e.Y);
            if (measure.Create())
            {
                measureStep = 0;
                SaveMeasure(measure);
                Close();
                ExecuteNew();
            }
        }

        /// <summary>
        /// In dialog mode each pick starts from a clean state: the previous temporary point or
        /// selection is dropped and measureStep returns to 0.
        /// </summary>
        private void UiShowBegin(SMeasureProperty measure)
        {
            if (measure.GetShowType() == SMeasureProperty.UI_SHOW)
            {
                ClearTmpSource();
            }
        }
        private void UiShowEnd(SMeasureProperty measure)
        {
            if (measure.GetShowType() == SMeasureProperty.UI_SHOW)
            {
                // Dialog mode shows the properties when Create succeeds or, failing that, when a
                // shape was at least picked. In both cases the command goes back to step 0.
                if (measure.Create())
                {
                    measureStep = 0;
                    ShowPropertiesDialog(measure);
                }
                else
                {
                    if (measure.GetPropertyShape() != 0)
                    {
                        measureStep = 0;
                        ShowPropertiesDialog(measure);
                    }
                }
            }
            else
            {
                // Outside dialog mode the temporary source is cleared only when nothing was
                // picked, so a successful step-0 pick moves on to the anchor step.
                if (measure.GetPropertyShape() == 0)
                {
                    ClearTmpSource();
                }
            }
        }
        /// <summary>
        /// Null or empty JSON shows nothing.
        /// </summary>
        private void ShowPropertiesDialog(SMeasureProperty measure)
        {
            string jsonPropertiesStr = measure.GetMeasureProperties();
            if (!string.IsNullOrEmpty(jsonPropertiesStr))
            {
                sviewControl.MeasurePropertyStr(jsonPropertiesStr);
            }
        }
        /// <summary>
        /// Resets the step and undoes temporary state: a coordinate measure's point shape is
        /// removed from the viewer, any other measure's picked shape is deselected, and the hover
        /// point is removed. In both cases the property shape id goes back to 0.
        /// </summary>
        private void ClearTmpSource()
        {
            SMeasure measure = Measure;
            measureStep = 0;
            if (measure == null)
                return;
            if (measure.GetMeasureType() == SMeasure.MEASURE_TYPE_PNT_COORD
                && measure is SMeasureProperty)
            {
                SMeasureProperty measureProperty = (SMeasureProperty)measure;
                UInt32 pntId = measureProperty.GetPropertyShape();
                if (pntId > 0)
                {
                    sviewControl.GetNViewer().RemoveShape(pntId);
                    measureProperty.SetPropertyShape(0);
                }
            }
            else
            {
                SMeasureProperty measureProperty = (SMeasureProperty)measure;
                UInt32 pntId = measureProperty.GetPropertyShape();
                if (pntId > 0)
                {
                    SetShapeSelected(pntId, false);
                    measureProperty.SetPropertyShape(0);
                }
            }
            if (_prenativePntId > 0)
            {
                sviewControl.GetNViewer().RemoveShape(_prenativePntId);
                _prenativePntId = 0;
            }
        }

        /// <summary>
        /// The base cleanup resets the select type and turns pre-select off, then the temporary
        /// shapes are cleared.
        /// </summary>
        public override void Close()
        {
            base.Close();
            ClearTmpSource();
        }
    }
}
