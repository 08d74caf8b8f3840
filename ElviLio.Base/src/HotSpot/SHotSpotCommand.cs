/*
 * Base command for hot-spot editing on a view control, turning raw touch and mouse events into
 * dragging, hover pre-highlighting and click selection of temporary shapes. ProcessEditAndDrag is
 * the per-event entry point that subclasses call. A touch-down remembers any image under the
 * pointer; moves either drag that image or, with no button held, go to OnPreSelected; everything
 * else passes through IsSingleClick before a click picks a shape. Drag, click and position state
 * lives in private fields kept between events, so the logic assumes events arrive in down, move,
 * up order on the same instance. Executing and closing both switch the control's pre-select flag
 * off.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Log4N;
using M3DCLI;
using SyriNex;

namespace ElviLio.Base.HotSpot
{
    public class SHotSpotCommand : SAsyncCommand
    {
        protected int noteStep;
        private bool _useFeaturePnt;
        /// <summary>
        /// Image found under the pointer on touch-down; while set, single-touch moves count as a
        /// drag, and it is cleared on touch-up.
        /// </summary>
        private SImage _touchDownSelectedShape;
        /// <summary>
        /// Set during a drag move and consumed by the next event that reaches the end of
        /// ProcessEditAndDrag, which then reports Editing instead of testing for a click.
        /// </summary>
        private bool _onDrag;
        protected SViewControl sviewControl;
        protected HotSpotCommandType noteCommandType;

        public SHotSpotCommand(SViewControl sviewControl)
        {
            this.sviewControl = sviewControl;
            SetCommandType(HotSpotCommandType.NOTE_NONE);
        }
        public override void Close()
        {
            // Pre-select is switched off and the viewer's selection type set to 4 before the base
            // class closes the command.
            sviewControl.IsPreSelect = false;
            sviewControl.GetNViewer().SetSelectType(4);
            base.Close();
        }

        public HotSpotCommandManager HotSpotCommandManager { get; set; }

        public SImage CurHotSpot { get; set; }

        public void SaveNote(SImage note)
        {
            
        }

        public void ExecuteNew()
        {
        }

        public override void OnExecute()
        {
            if (sviewControl != null)
            {
                // The null check guards only this line; the base execution runs either way.
                sviewControl.IsPreSelect = false;
            }
            base.OnExecute();
            
        }
        public void SetCommandType(HotSpotCommandType noteCommandType)
        {
            this.noteCommandType = noteCommandType;
        }
        public HotSpotCommandType GetCommandType()
        {
            return noteCommandType;
        }

        /*异步执行*/
        protected override void OnAsyncExecute(string[] arg0)
        {

        }
        //选择temp后移到非temp后不能预选中
        public uint  SelectedPnt(float x, float y, bool isFerture)
        {
            uint nativeId = 0;
            if (isFerture)
            {
                // With isFerture the first pick passes -2; a result of 0 means nothing was hit,
                // and then, as whenever isFerture is false, the pick with -1 runs.
                nativeId = sviewControl.GetNViewer().SelectTempShape(x, y, -2, 0);
            }
            // nativeId is unsigned, so this test is true only for 0.
            if (nativeId <= 0)
            {
                nativeId = sviewControl.GetNViewer().SelectTempShape(x, y, -1, 0);
            }
            return nativeId;
        }
        /// <summary>
        /// 是否使用 稀疏点附着
        /// </summary>
        /// <returns></returns>
        public bool IsUseFeaturePnt()
        {
            return _useFeaturePnt;
        }

        /// <summary>
        /// 设置是否使用 特征点
        /// </summary>
        /// <param name="useFeaturePnt"></param>
        public void SetUseFeaturePnt(bool useFeaturePnt)
        {
            _useFeaturePnt = useFeaturePnt;
        }
        //设置选择状态
        public void SetShapeSelected(uint nativeId, bool selected)
        {
            // The previous pre-highlight is removed first so it does not linger; the selector's
            // membership is then updated to match the selected flag.
            sviewControl.Selector.RemovePreSelect();
            sviewControl.GetNViewer().PreSelect(nativeId, selected);          

            if (selected)
            {
                sviewControl.Selector.AddShape(nativeId);
            }
            else
            {
                sviewControl.Selector.RemoveShape(nativeId);
            }
        }

        /// <summary>
        /// A press counts as a click only when it starts with one touch and is released without
        /// moving too far. Movement counts as a drag once X or Y reaches the limit distance.
        /// </summary>
        protected bool IsSingleClick(SMotionEvent e)
        {
            bool clickflag = false;
            // _clickflag carries the click candidate across events, while the local result is set
            // only on a touch-up. Example with a limit distance of 5: a down at (100, 100) and a
            // move to (103, 104) keep the candidate, since 3 and 4 are below 5. A move to (105,
            // 100) clears it, because 5 is not below 5, and the later touch-up returns false.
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
                        break;
                    }
                case SMotionEvent.TOUCH_MASK.TOUCH_MOVE:
                    {
                        uint limitDist = SParameters.GetLimitDistance();
                        if (!(Math.Abs(e.X - _previousX) < limitDist) || !(Math.Abs(e.Y - _previousY) < limitDist))
                        {
                            _clickflag = false;
                        }
                        break;
                    }
                case SMotionEvent.TOUCH_MASK.TOUCH_UP:
                    {
                        if (_clickflag)
                        {
                            clickflag = true;
                        }
                        // Reset on every touch-up so the next press starts fresh.
                        _clickflag = false;
                        break;
                    }
            }

            return clickflag;
        }

        /// <summary>
        /// 鼠标操作模式下 实现 模型预高亮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns>执行状态 1:继续执行镜头操作；2:不执行镜头操作; 3:继续执行其他功能操作</returns>
        protected virtual int OnPreSelected(object sender, SMotionEvent e)
        {
            // The default reports Editing; subclasses override it to change what a hover move
            // returns.
            return (int)EditStatus.Editing;
        }
        /// <summary>
        /// Pointer position at the last touch-down, used by IsSingleClick to measure movement.
        /// </summary>
        private float _previousX;
        private float _previousY;
        private bool _clickflag;
        private float _priDragX; // 平面移动 记录上次坐标x
        private float _priDragY; // 平面移动 记录上次坐标y

        /// <summary>
        /// 是否处于编辑状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public int ProcessEditAndDrag(object sender, SMotionEvent e)
        {
            int status = (int)EditStatus.NotEditing;

            switch (e.EventType)
            {
                case SMotionEvent.TOUCH_MASK.TOUCH_DOWN: 
                {
                    if (e.TouchCount == 1)
                    {
                        _priDragX = e.X;
                        _priDragY = e.Y;

                        // 50 and 0 are passed as given to the viewer's temp-shape pick; a returned
                        // ID of 0 means no shape.
                        uint shapeId = sviewControl.GetNViewer().SelectTempShape(_priDragX, _priDragY, 50, 0);
                        
                        if (shapeId > 0)
                        {
                            var shape = sviewControl.NativeShapeManager.GetShape(shapeId);
                            // Only an image can become the drag target; any other shape type, or
                            // no hit, clears it.
                            if (shape is SImage)
                            {
                                _touchDownSelectedShape = (SImage)shape;
                            }
                            else
                            {
                                _touchDownSelectedShape = null;
                            }
                        }
                        else
                        {
                            _touchDownSelectedShape = null;
                        }
                        
                    }
                    break;
                }
                case SMotionEvent.TOUCH_MASK.TOUCH_MOVE:
                {
                    if (e.TouchCount == 1)
                    {
                        // While an image is held, each move refreshes the view and returns Editing
                        // at once, skipping the click tracking below; _onDrag then makes the
                        // release report Editing instead of a click.
                        if (_touchDownSelectedShape != null)
                        {
                            _onDrag = true;
                            _priDragX = e.X;
                            _priDragY = e.Y;
                            sviewControl.Refresh();
                            return (int)EditStatus.Editing;
                        }

                        MouseEventArgs mouseEventArgs = e.MouseEvent;
                        // With no WPF mouse button pressed this is a hover move, answered by
                        // OnPreSelected after a repaint; the WinForms check below does the same
                        // for WinForms events.
                        if (mouseEventArgs != null && mouseEventArgs.LeftButton == MouseButtonState.Released && mouseEventArgs.MiddleButton == MouseButtonState.Released &&
                            mouseEventArgs.RightButton == MouseButtonState.Released)
                        {
                            sviewControl.Refresh();
                            return OnPreSelected(sender, e); ;
                        }

                        System.Windows.Forms.MouseEventArgs mouseEventArgsWinform = e.MouseEventWinForm;
                        if (mouseEventArgsWinform != null && mouseEventArgsWinform.Button == System.Windows.Forms.MouseButtons.None)
                        {
                            sviewControl.Refresh();
                            return OnPreSelected(sender, e);
                        }
                    }
                    break;
                }
                case SMotionEvent.TOUCH_MASK.TOUCH_UP: 
                {
                    _touchDownSelectedShape = null;
                    break;
                }
            }

            // Reached on the touch-up after a drag: the flag is cleared and the release is
            // reported as Editing, so it is never also treated as a click.
            if (_onDrag)
            {
                _onDrag = false;
                return (int) EditStatus.Editing;
            }

            // Touch-downs, moves with a button held and releases after too much movement all end
            // here with status 2.
            if (!IsSingleClick(e))
            {
                return 2;
            }

            int editStatus = (int) EditStatus.NotEditing;

            // A click picks the temp shape under the pointer, with 205 and 0 passed as given; a
            // hit with a known shape is added to the selector and reported as Editing.
            uint nativeId = sviewControl.GetNViewer().SelectTempShape(e.X, e.Y, 205, 0);
            if (nativeId > 0)
            {
                var shape = sviewControl.NativeShapeManager.GetShape(nativeId);
                if (shape != null)
                {
                    sviewControl.Selector.AddShape(shape);
                    editStatus = (int)EditStatus.Editing;
                }

            }
            else
            {
                // Clicking empty space clears the note manager's selection and reports NotEditing;
                // a hit ID with no managed shape also reports NotEditing, without clearing.
                var hotSpotManager = sviewControl.GetNoteManager();
                hotSpotManager.ClearSelected();
            }
            return editStatus;
        }
    }
}
