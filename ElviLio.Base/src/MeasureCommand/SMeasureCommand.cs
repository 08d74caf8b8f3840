/*
 * Base class for measure commands: holds the view, the measure being built, the step counter and
 * the touch state that subclasses share. ProcessEditAndDrag sorts raw touch events into three
 * cases for subclass OnTouchHandle methods: dragging an existing measure's image, hover
 * pre-selection through the overridable OnPreSelected, or a single click that selects a measure
 * and plays a voice note. IsSingleClick follows down, move and up and uses a distance limit to
 * tell a click from a drag. SaveMeasure, ExecuteNew and Close end a measurement and start the next
 * one through MeasureCommandManager.
 */
using M3DCLI;
using System;
using System.Windows.Input;

namespace ElviLio.Base.MeasureCommand
{
    public class SMeasureCommand : SAsyncCommand
    {
        protected SViewControl sviewControl;
        int _measureType;
        protected MeasureCommandType measureCommandType;

        /// <summary>
        /// Position at touch down, and whether the current gesture can still count as a single
        /// click.
        /// </summary>
        float _previousX = 0;
        float _previousY = 0;
        bool _clickflag = false;

        /// <summary>
        /// Last pointer position seen while dragging.
        /// </summary>
        float _priDragX = 0;
        float _priDragY = 0;

        /// <summary>
        /// Step of the measurement in progress; subclasses advance it and set it back to 0.
        /// </summary>
        protected int measureStep = 0;
        /// <summary>
        /// Measure hit at touch down. While it is non-null, moves become drags; touch up clears it.
        /// </summary>
        private SMeasure _touchDownSelectedShape;
        /// <summary>
        /// Set by a drag so the next event that falls through, such as the touch up, returns 1 and
        /// is not treated as a click.
        /// </summary>
        private bool _onDrag;

        public int MeasureType
        {
            get
            {
                return _measureType;
            }
            set
            {
                _measureType = value;
            }
        }

        private bool _useFeaturePnt = true;

        public SMeasureCommand(SViewControl sviewControl)
        {
            this.sviewControl = sviewControl;
            SetCommandType(MeasureCommandType.MEASURE_NONE);
        }
        /// <summary>
        /// Puts the view back to its normal select type and turns pre-select off before the base
        /// closes.
        /// </summary>
        public override void Close()
        {
            sviewControl.IsPreSelect = false;
            sviewControl.GetNViewer().SetSelectType(4);//Common mode
            base.Close();
        }

        public MeasureCommandManager MeasureCommandManager { get; set; } 

        /// <summary>
        /// Null until assigned; methods here and in subclasses check it before use.
        /// </summary>
        public SMeasure Measure { get; set; } = null;

        /// <summary>
        /// The measure a new measurement of this command is taken on; the manager gives it the
        /// viewer and the SMeasure type.
        /// </summary>
        public virtual SMeasure NewMeasure()
        {
            return new SMeasureProperty();
        }

        /// <summary>
        /// Adds the measure to the manager. Clipping is then turned off on the current Measure when
        /// a shape with code 60 is found at the anchor.
        /// </summary>
        public void SaveMeasure(SMeasure measure)
        {
            sviewControl.GetMeasureManager().Add(measure);
            if (sviewControl.GetNViewer().SelectTempShape(measure.GetAnchorX(), measure.GetAnchorY(), 60, 0) > 0)
            {
                Measure.SetNeedClip(false);
            }
        }
        /// <summary>
        /// Needs MeasureCommandManager and Measure to be set whenever a view exists.
        /// </summary>
        public void ExecuteNew()
        {
            if (sviewControl != null)
            {
                MeasureCommandManager.ExcuateCmmand(GetCommandType(), Measure.GetMeasureType());
            }
        }
        /// <summary>
        /// Turns the view's pre-select flag off before the base runs the command.
        /// </summary>
        public override void OnExecute()
        {
            if (sviewControl != null)
            {
                sviewControl.IsPreSelect = false;
            }
            base.OnExecute();
        }
        public void SetCommandType(MeasureCommandType measureCommandType)
        {
            this.measureCommandType = measureCommandType;
        }
        public MeasureCommandType GetCommandType()
        {
            return measureCommandType;
        }
        /// <summary>
        /// Does nothing here, because measurements are driven by touch events.
        /// </summary>
        protected override void OnAsyncExecute(string[] args)
        {
        }

        /// <summary>
        /// With isFerture true it asks for a feature point first and falls back to a plain point
        /// when that gives 0; with false only the fallback runs. Returns 0 when both miss.
        /// </summary>
        public UInt32 SelectedPnt(float x, float y, bool isFerture)
        {

            UInt32 selectedPnt = 0;

            if (isFerture)
            {
                selectedPnt = sviewControl.GetNViewer().SelectTempShape(x, y, -2, 0);
            }
            if (selectedPnt <= 0)
            {
                selectedPnt = sviewControl.GetNViewer().SelectTempShape(x, y, -1, 0);
            }
            return selectedPnt;
        }

        public bool IsUseFeaturePnt()
        {
            return _useFeaturePnt;
        }

        public void SetUseFeaturePnt(bool useFeaturePnt)
        {
            _useFeaturePnt = useFeaturePnt;
        }
        /// <summary>
        /// Clears the selector's pre-selection, sets the native pre-select state to match selected,
        /// and adds or removes the id in the selector.
        /// </summary>
        public void SetShapeSelected(UInt32 nativeId, Boolean selected)
        {
            sviewControl.Selector.RemovePreSelect();
            sviewControl.GetNViewer().PreSelect(nativeId, selected);
            if (selected)
            {
                sviewControl.Selector.AddShape((ulong)nativeId);
            }
            else
            {
                sviewControl.Selector.RemoveShape((ulong)nativeId);
            }
        }
        /// <summary>
        /// A click needs a one-finger down, then an up, with no move in between that reached the
        /// distance limit. For example, with a limit of 5, moving from (100,100) to (104,103) still
        /// counts as a click, but moving to (105,100) does not. A multi-finger down updates the
        /// start point but does not arm the flag.
        /// </summary>
        protected bool IsSingleClick(SMotionEvent e)
        {
            bool isClick = false;
            switch (e.EventType)
            {
                case SMotionEvent.TOUCH_MASK.TOUCH_DOWN:
                    {
                        if (e.TouchCount == 1)
                        {
                            _clickflag = true;
                        }
                        _previousX = e.X;
                        _previousY = e.Y;
                    }
                    break;
                case SMotionEvent.TOUCH_MASK.TOUCH_MOVE:
                    {
                        UInt32 limitdistance = SParameters.GetLimitDistance();
                        // Reaching the limit on either axis means the move is no longer a click.
                        if (System.Math.Abs(e.X - _previousX) >= limitdistance || System.Math.Abs(e.Y - _previousY) >= limitdistance)
                        {
                            _clickflag = false;
                        }
                    }
                    break;
                case SMotionEvent.TOUCH_MASK.TOUCH_UP:
                    {
                        if (_clickflag)
                        {
                            isClick = true;
                        }
                        _clickflag = false;
                    }
                    break;
            }
            return isClick;
        }

        /// <summary>
        /// Default hover result 1, which the OnTouchHandle implementations report as handled.
        /// </summary>
        protected virtual int OnPreSelected(object sender, SMotionEvent e)
        {
            return 1;
        }

        /// <summary>
        /// 1 选中 ,2 截取mouseup事件，但是什么动作都不执行,0放过不管
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public int ProcessEditAndDrag(object sender, SMotionEvent e)
        {
            int ret = 0;
            switch (e.EventType)
            {
                case SMotionEvent.TOUCH_MASK.TOUCH_DOWN:
                    {
                        // One-finger down records the start point. The remembered measure changes
                        // only when a measure is hit or when nothing is hit.
                        if (e.TouchCount == 1)
                        {
                            _priDragX = e.X;
                            _priDragY = e.Y;
                            UInt32 id = sviewControl.GetNViewer().SelectTempShape(_priDragX, _priDragY, 50, 0);
                            if (id > 0)
                            {
                                if (sviewControl.NativeShapeManager.GetShape(id) is SMeasure)
                                {
                                    _touchDownSelectedShape = (SMeasure)sviewControl.NativeShapeManager.GetShape(id);
                                }
                            }
                            else
                            {
                                _touchDownSelectedShape = null;
                            }
                        }
                    }
                    break;
                case SMotionEvent.TOUCH_MASK.TOUCH_MOVE:
                    {
                        if (e.TouchCount == 1)
                        {
                            // Drag: moves the measure's image to the pointer and refreshes, then
                            // returns at once so the click logic below never sees the move.
                            if (_touchDownSelectedShape != null)
                            {
                                _onDrag = true;
                                _priDragX = e.X;
                                _priDragY = e.Y;
                                _touchDownSelectedShape.UpdateImagePos(_priDragX, _priDragY);
                                sviewControl.Refresh();
                                return 1;
                            }
                            else
                            {
                                // A hover with no button held, detected from WPF button states
                                // first and then from the WinForms event, runs OnPreSelected and
                                // returns its result.
                                MouseEventArgs mouseEventArgs = e.MouseEvent;
                                if (mouseEventArgs.LeftButton == MouseButtonState.Released
                                    && mouseEventArgs.MiddleButton == MouseButtonState.Released
                                    && mouseEventArgs.RightButton == MouseButtonState.Released)
                                {
                                    sviewControl.Refresh();
                                    return OnPreSelected(sender, e);
                                }
                                else
                                {
                                    System.Windows.Forms.MouseEventArgs mouseEvent = e.MouseEventWinForm;
                                    if (mouseEvent != null)
                                    {
                                        if (mouseEvent.Button == System.Windows.Forms.MouseButtons.None)
                                        {
                                            sviewControl.Refresh();
                                            ret = OnPreSelected(sender, e);
                                            // In the WinForms hover case, clipping is also turned
                                            // off on the current measure when a shape with code 60
                                            // is under the pointer.
                                            if (sviewControl.GetNViewer().SelectTempShape(e.X, e.Y, 60, 0) > 0)
                                            {
                                                Measure?.SetNeedClip(false);
                                            }
                                            return ret;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
                case SMotionEvent.TOUCH_MASK.TOUCH_UP:
                    _touchDownSelectedShape = null;
                    break;
            }
            if (_onDrag)
            {
                _onDrag = false;
                return 1;
            }
            // Any event that is not the up of a single click returns 2, including downs and moves
            // that fell through.
            if (!IsSingleClick(e))
            {
                return 2;
            }
            float fx = e.X;
            float fy = e.Y;
            UInt32 resultId = 0;
            // A click on a measure adds it to the selector and returns 1, and plays it if it is a
            // voice note. A click on nothing clears the measure selection and returns 0, which
            // lets subclasses start a new measurement.
            resultId = sviewControl.GetNViewer().SelectTempShape(e.X, e.Y, 50, 0);
            if (resultId > 0)
            {
                SShape shape = sviewControl.NativeShapeManager.GetShape(resultId);
                if (shape != null)
                {
                    sviewControl.Selector.AddShape(shape);
                    ret = 1;
                    if (shape is SVoiceNote)
                    {
                        SMeasure measure = shape as SMeasure;
                        sviewControl.MeasureVoiceNoteStr("play", measure.GetGUID().ToString());
                    }
                }
            }
            else
            {
                sviewControl.GetMeasureManager().ClearSelected();
            }
            return ret;
        }
    }
}
