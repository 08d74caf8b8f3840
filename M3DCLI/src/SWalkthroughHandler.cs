/*
 * Static helpers that drive the viewer's touch handler for walkthrough navigation: default view
 * type, first-person speed, camera field of view, up direction, stepwise moves and timed
 * animations. Each method does nothing for a null viewer and fetches the touch handler again on
 * every call, so no state is kept here. Bird-eye flight and fixed-point rotation share the
 * handler's start and stop animation calls, while model rotation has its own pair.
 */
using System;

namespace M3DCLI
{
	 public class SWalkthroughHandler
    {
        public SWalkthroughHandler()
        {
           
        }

        unsafe public static void SetDefaultViewType(Viewer viewer, int defaultViewType)
        {
            if (viewer != null)
            {
                SVIEW.TouchHandler* nQH = M3D.View.View_GetTouchHandler(viewer.GetView());
                // This is the only helper that also checks the touch handler pointer before
                // calling into it.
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
            // The speed is handed over as it is, and no range is enforced here.
            SVIEW.TouchHandler.TouchHandler_SetFirstPersonSpeed(M3D.View.View_GetTouchHandler(viewer.GetView()), speed);
        }

        unsafe public static void SetBirdEye(Viewer viewer, Boolean open, int fristShapeId, float speed)
        {
            if (viewer != null)
            {
                SVIEW.TouchHandler * pXf = M3D.View.View_GetTouchHandler(viewer.GetView());
                if (open)
                {
                    // The parameters are set before StartAnimation, so the animation starts with
                    // this shape id and speed.
                    SVIEW.TouchHandler.TouchHandler_SetBirdEyeParameter(pXf, fristShapeId, speed);
                    SVIEW.TouchHandler.TouchHandler_StartAnimation(pXf);
                }
                else
                {
                    // StopAnimation is the same call that SetFixedPointRotate uses, so closing
                    // either one stops the shared animation, whichever of them started it.
                    SVIEW.TouchHandler.TouchHandler_StopAnimation(pXf);
                }
            }
        }

        unsafe public static void SetFixedPointRotate(Viewer viewer, Boolean open, int fristShapeId, float speed)
        {
            if (viewer != null)
            {
                SVIEW.TouchHandler * pXf = M3D.View.View_GetTouchHandler(viewer.GetView());
                if (open)
                {
                    // Uses the same order as SetBirdEye: the parameters first, then the shared
                    // StartAnimation.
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
        /// Sets which axis of the model points up; a null viewer does nothing.
        /// </summary>
        unsafe public static void SetUpDirection(Viewer viewer, int upDirection)
        {
            if (viewer != null)
            {
                SVIEW.TouchHandler.TouchHandler_SetUpDirection(M3D.View.View_GetTouchHandler(viewer.GetView()), upDirection);
            }
        }

        unsafe public static void SetCameraFov(Viewer viewer, float fov)
        {
            if (viewer != null)
            {
                // fov is passed through unchanged, and GetCameraFov reads it back from the same
                // handler.
                SVIEW.TouchHandler.TouchHandler_SetCameraFov(M3D.View.View_GetTouchHandler(viewer.GetView()), fov);
            }
        }

        /// <summary>
        /// Returns 0 for a null viewer.
        /// </summary>
        unsafe public static float GetCameraFov(Viewer viewer)
        {
            if (viewer == null)
            {
                return 0f;
            }
            return SVIEW.TouchHandler.TouchHandler_GetCameraFov(M3D.View.View_GetTouchHandler(viewer.GetView()));
        }

        /// <summary>
        /// The three moves walk the camera forward, sideways or up by speed (negative goes back).
        /// </summary>
        unsafe public static void MoveStraight(Viewer viewer, float speed)
        {
            if (viewer != null)
            {
                // The direction codes passed to TouchHandler_Move are 0 for straight, 1 for
                // sideways in MoveSideways, and 2 for up and down in MoveUpAndDown.
                SVIEW.TouchHandler.TouchHandler_Move(M3D.View.View_GetTouchHandler(viewer.GetView()), 0, speed);
            }
        }

        unsafe public static void MoveSideways(Viewer viewer, float speed)
        {
            if (viewer != null)
            {
                SVIEW.TouchHandler.TouchHandler_Move(M3D.View.View_GetTouchHandler(viewer.GetView()), 1, speed);
            }
        }

        unsafe public static void MoveUpAndDown(Viewer viewer, float speed)
        {
            if (viewer != null)
            {
                SVIEW.TouchHandler.TouchHandler_Move(M3D.View.View_GetTouchHandler(viewer.GetView()), 2, speed);
            }
        }

        unsafe public static void SetModelFixedPointRotate(Viewer viewer, Boolean open, int fristShapeId, float speed)
        {
            if (viewer != null)
            {
                SVIEW.TouchHandler * pXf = M3D.View.View_GetTouchHandler(viewer.GetView());
                if (open)
                {
                    // Model rotation takes only a speed and uses its own StartModelRotate and
                    // StopModelRotate rather than StartAnimation and StopAnimation.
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
