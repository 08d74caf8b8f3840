namespace M3DCLI
{
	public class ViewNatives
    {
        /// <summary>
        /// A null viewer is ignored; otherwise fSpeed is passed through unchanged.
        /// </summary>
        public static void SetMouseSensitivity(Viewer viewer, float fSpeed)
        {
            if (viewer != null)
            {
                viewer.SetMouseSensitivity(fSpeed);
            }
        }

        /// <summary>
        /// The four navigation modes: look round, orbit, constrained orbit and free view. Turning
        /// one on makes it the view's mode; a null viewer is ignored.
        /// </summary>
        public static unsafe void SetLookRoundMode(Viewer viewer, bool on)
        {
            if (viewer != null)
            {
                SVIEW.TouchHandler.TouchHandler_SetViewMode(M3D.View.View_GetTouchHandler(viewer.GetView()), SVIEW.TouchHandler.VIEW_MODE_LOOKROUND, on);
            }
        }

        public static unsafe void SetOribitMode(Viewer viewer, bool on)
        {
            if (viewer != null)
            {
                SVIEW.TouchHandler.TouchHandler_SetViewMode(M3D.View.View_GetTouchHandler(viewer.GetView()), SVIEW.TouchHandler.VIEW_MODE_ORBIT, on);
            }
        }

        public static unsafe void SetConstraintMode(Viewer viewer, bool on)
        {
            if (viewer != null)
            {
                SVIEW.TouchHandler.TouchHandler_SetViewMode(M3D.View.View_GetTouchHandler(viewer.GetView()), SVIEW.TouchHandler.VIEW_MODE_CONSTRAINT, on);
            }
        }

        public static unsafe void SetFreeViewMode(Viewer viewer, bool on)
        {
            if (viewer != null)
            {
                SVIEW.TouchHandler.TouchHandler_SetViewMode(M3D.View.View_GetTouchHandler(viewer.GetView()), SVIEW.TouchHandler.VIEW_MODE_FREE, on);
            }
        }

        /// <summary>
        /// The properties of the shape with this id as "key::value" entries joined by ";;"; empty
        /// for a null viewer or an unknown id.
        /// </summary>
        public static unsafe string GetProperties(Viewer viewer, ulong shapeId)
        {
            if (viewer == null)
            {
                return "";
            }
            return M3D.View.View_GetShapeProperties(viewer.GetView(), shapeId);
        }
	}
}
