/*
 * Carries one pointer event as a touch-style record: an event type, X and Y coordinates, a touch
 * count, and the mouse arguments it came from. Each constructor stores only one of the two mouse
 * argument kinds, WPF or Windows Forms, so the other property stays null. Callers must set
 * EventType and TouchCount after construction, or those keep their default values.
 */
using System;

namespace ElviLio.Base
{
    public class SMotionEvent : Object
    {
        public enum TOUCH_MASK
        {
            /// <summary>
            /// A new instance's eventType field starts at zero, so it reads as TOUCH_DOWN until it
            /// is assigned.
            /// </summary>
            TOUCH_DOWN = 0,
            TOUCH_MOVE = 1,
            TOUCH_UP = 2,
            TOUCH_CANCELLED = 3
        }
        private TOUCH_MASK eventType;
        public TOUCH_MASK EventType
        {
            get { return this.eventType; }
            set { this.eventType = value; }
        }
        private int touchCount;
        private float x;
        private float y;
        private System.Windows.Input.MouseEventArgs mouseEvent;
        public System.Windows.Input.MouseEventArgs MouseEvent
        {
            get { return this.mouseEvent; }
            set { this.mouseEvent = value; }
        }
        private System.Windows.Forms.MouseEventArgs mouseEventWinForm;
        public System.Windows.Forms.MouseEventArgs MouseEventWinForm
        {
            get { return this.mouseEventWinForm; }
            set { this.mouseEventWinForm = value; }
        }
        public float X
        {
            get { return this.x; }
            set { this.x = value; }
        }
        public float Y
        {
            get { return this.y; }
            set { this.y = value; }
        }
        public int TouchCount
        {
            get { return this.touchCount; }
            set { this.touchCount = value; }
        }
        /// <summary>
        /// The coordinates come from the X and Y arguments, not from the event arguments.
        /// </summary>
        public SMotionEvent(System.Windows.Input.MouseEventArgs mouseEvent, float X, float Y)
        {
            this.MouseEvent = mouseEvent;
            this.X = X;
            this.Y = Y;
        }
        public SMotionEvent(System.Windows.Forms.MouseEventArgs mouseEvent, float X, float Y)
        {
            this.mouseEventWinForm = mouseEvent;
            this.X = X;
            this.Y = Y;
        }
    }
}
