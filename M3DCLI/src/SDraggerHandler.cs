using System;
using System.Runtime.InteropServices;
using SyriNex;

namespace M3DCLI
{
    public class SDraggerHandler
    {
        /// <summary>
        /// Static, so one handle is shared by all instances; it starts unallocated.
        /// </summary>
        static GCHandle delegateHandle = new GCHandle();
        public SDraggerHandler()
        {
            
        }

        /// <summary>
        /// Keeps the drag type callback alive, as delegateHandle does the drag value callback.
        /// </summary>
        static GCHandle delegateTypeHandle = new GCHandle();

        /// <summary>
        /// Sets how the dragger moves the selection (move, rotate, ...); a null viewer does nothing.
        /// </summary>
        public static unsafe void SetMode(Viewer viewer, int mode)
        {
            if (viewer != null)
            {
                SVIEW.TouchHandler.TouchHandler_SetDraggerMode(M3D.View.View_GetTouchHandler(viewer.GetView()), mode);
            }
        }

        public static unsafe void SetAxis(Viewer viewer, int axis)
        {
            if (viewer != null)
            {
                SVIEW.TouchHandler.TouchHandler_SetDraggerAxis(M3D.View.View_GetTouchHandler(viewer.GetView()), axis);
            }
        }

        /// <summary>
        /// Moves the dragged selection by value along the dragger's axis.
        /// </summary>
        public static unsafe void SetMoveValue(Viewer viewer, double value)
        {
            if (viewer != null)
            {
                SVIEW.TouchHandler.TouchHandler_SetDraggerMoveValue(M3D.View.View_GetTouchHandler(viewer.GetView()), (float)value);
            }
        }

        public static unsafe void ResetDragInfo(Viewer viewer)
        {
            if (viewer != null)
            {
                SVIEW.TouchHandler.TouchHandler_ResetDragInfo(M3D.View.View_GetTouchHandler(viewer.GetView()));
            }
        }

        /// <summary>
        /// Registers the callback the dragger reports drag values to; null unregisters it.
        /// </summary>
        public static unsafe void SetDragModelCB(Viewer viewer, EventDelegateDragModel callback)
        {
            if (viewer == null)
            {
                return;
            }
            if (delegateHandle.IsAllocated)
            {
                delegateHandle.Free();
            }
            IntPtr fn = IntPtr.Zero;
            if (callback != null)
            {
                delegateHandle = GCHandle.Alloc(callback);
                fn = Marshal.GetFunctionPointerForDelegate(callback);
            }
            SVIEW.TouchHandler.TouchHandler_SetDragModelCB(M3D.View.View_GetTouchHandler(viewer.GetView()), fn);
        }

        /// <summary>
        /// Registers the callback the dragger reports the drag type to; null unregisters it.
        /// </summary>
        public static unsafe void SetDragModelTypeCB(Viewer viewer, EventDelegateDragModelType callback)
        {
            if (viewer == null)
            {
                return;
            }
            if (delegateTypeHandle.IsAllocated)
            {
                delegateTypeHandle.Free();
            }
            IntPtr fn = IntPtr.Zero;
            if (callback != null)
            {
                delegateTypeHandle = GCHandle.Alloc(callback);
                fn = Marshal.GetFunctionPointerForDelegate(callback);
            }
            SVIEW.TouchHandler.TouchHandler_SetDragModelTypeCB(M3D.View.View_GetTouchHandler(viewer.GetView()), fn);
        }
	}
}
