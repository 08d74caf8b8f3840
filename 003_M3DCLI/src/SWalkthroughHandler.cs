using System;

namespace M3DCLI
{
	 /// <summary>
	 /// All members are static; the constructor does nothing.
	 /// </summary>
	 public class SWalkthroughHandler
    {
        public SWalkthroughHandler()
        {
           
        }

        /// <summary>
        /// A null viewer, or a view with no touch handler, does nothing.
        /// </summary>
        unsafe public static void SetDefaultViewType(Viewer viewer, int defaultViewType)
        {
            if (viewer != null)
            {
                SVIEW.TouchHandler* nQH = M3D.View.View_GetTouchHandler(viewer.GetView());
                if ((void*)nQH != null)
                {
                    SVIEW.TouchHandler.TouchHandler_SetDefaultViewType(nQH, defaultViewType);
                }
            }
        }

        unsafe public static void SetFirstPersionSpeed(Viewer viewer, float speed)
        {
            if (viewer == null)
            {
                return;
            }
            SVIEW.TouchHandler.TouchHandler_SetFirstPersonSpeed(M3D.View.View_GetTouchHandler(viewer.GetView()), speed);
        }

        /// <summary>
        /// When open is true, parameters are set before the animation starts so it runs with them.
        /// When false, only the animation stops, and fristShapeId and speed are ignored.
        /// </summary>
        unsafe public static void SetBirdEye(Viewer viewer, Boolean open, int fristShapeId, float speed)
        {
            if (viewer != null)
            {
                SVIEW.TouchHandler * pXf = M3D.View.View_GetTouchHandler(viewer.GetView());
                if (open)
                {
                    SVIEW.TouchHandler.TouchHandler_SetBirdEyeParameter(pXf, fristShapeId, speed);
                    SVIEW.TouchHandler.TouchHandler_StartAnimation(pXf);
                }
                else
                {
                    SVIEW.TouchHandler.TouchHandler_StopAnimation(pXf);
                }
            }
        }

        /// <summary>
        /// Closing uses the same StopAnimation call as SetBirdEye.
        /// </summary>
        unsafe public static void SetFixedPointRotate(Viewer viewer, Boolean open, int fristShapeId, float speed)
        {
            if (viewer != null)
            {
                SVIEW.TouchHandler * pXf = M3D.View.View_GetTouchHandler(viewer.GetView());
                if (open)
                {
                    SVIEW.TouchHandler.TouchHandler_SetFixedPointRotateParameter(pXf, fristShapeId, speed);
                    SVIEW.TouchHandler.TouchHandler_StartAnimation(pXf);
                }
                else
                {
                    SVIEW.TouchHandler.TouchHandler_StopAnimation(pXf);
                }
            }
        }

        /// <summary>
        /// Uses the model rotate start and stop calls, not StartAnimation; fristShapeId is not used
        /// here.
        /// </summary>
        unsafe public static void SetModelFixedPointRotate(Viewer viewer, Boolean open, int fristShapeId, float speed)
        {
            if (viewer != null)
            {
                SVIEW.TouchHandler * pXf = M3D.View.View_GetTouchHandler(viewer.GetView());
                if (open)
                {
                    SVIEW.TouchHandler.TouchHandler_SetModelFixedPointRotateSpeed(pXf, speed);
                    SVIEW.TouchHandler.TouchHandler_StartModelRotate(pXf);
                }
                else
                {
                    SVIEW.TouchHandler.TouchHandler_StopModelRotate(pXf);
                }
            }
        }
    }
}
