using System;

namespace M3DCLI
{
    /// <summary>
    /// Managed façade over the native view. Holds the native view for its whole life; every other
    /// wrapper that needs the scene reaches it through GetView().
    /// </summary>
    public class Viewer
    {
        private unsafe SVIEW.View* m_view;
        // wrapper of the scene's top model, made again when the native top model changes
        private SModel m_topModel;

        /// <summary>
        /// Creates the native view with an empty scene.
        /// </summary>
        public unsafe Viewer()
        {
            this.m_view = M3D.View.View_Create();
            this.m_topModel = null;
        }

        public unsafe SVIEW.View* GetView()
        {
            return this.m_view;
        }

        /// <summary>
        /// Null while the scene has no top model. The same wrapper is returned until the native top
        /// model changes.
        /// </summary>
        public unsafe SModel GetTopModel()
        {
            M3D.Model* topModel = null;
            if (this.m_view != null)
            {
                topModel = M3D.View.View_GetTopModel(this.m_view);
            }
            if (topModel == null)
            {
                this.m_topModel = null;
            }
            else if (this.m_topModel == null || this.m_topModel.GetModel() != topModel)
            {
                this.m_topModel = new SModel(topModel);
            }
            return this.m_topModel;
        }

        public unsafe void SetMouseSensitivity(float fSpeed)
        {
            if (this.m_view != null)
            {
                M3D.View.View_SetMouseSensitivity(this.m_view, fSpeed);
            }
        }

        /// <summary>
        /// Moves the measure's text image to the screen position x, y. A measure without a native
        /// object is skipped.
        /// </summary>
        public unsafe void UpdateMeasureImagePos(SMeasure measure, float x, float y)
        {
            if (measure != null && measure.GetMeasureObj() != null)
            {
                NativeMethods.measure_setimagepos(measure.GetMeasureObj(), x, y);
            }
        }

        /// <summary>
        /// The value of the measure with this id as XML; null when the view holds no such measure.
        /// </summary>
        public unsafe string GetMeasureDistanceXmlValue(int id)
        {
            string xmlValue = null;
            if (this.m_view != null)
            {
                xmlValue = M3D.View.View_GetMeasureXmlValue(this.m_view, id);
            }
            return xmlValue;
        }

        /// <summary>
        /// Removes the shape with this id from the scene; an unknown id does nothing.
        /// </summary>
        public unsafe void RemoveShape(uint id)
        {
            if (this.m_view != null)
            {
                M3D.View.View_RemoveShape(this.m_view, id);
            }
        }

        /// <summary>
        /// Moves the note's image to the screen position x, y. A note without an annotation object
        /// is skipped.
        /// </summary>
        public unsafe void UpdateAnnotationImagePos(SAnnotation annotation, float x, float y)
        {
            if (annotation != null)
            {
                M3D.Annotation* annotationObj = (M3D.Annotation*)(IntPtr)annotation.GetAnnotationPtr();
                if (annotationObj != null)
                {
                    NativeMethods.measure_setimagepos((M3D.Measure*)annotationObj, x, y);
                }
            }
        }

        /// <summary>
        /// Hands the note's annotation type to its annotation object.
        /// </summary>
        public unsafe void UpdateAnnotationTagType(SAnnotation annotation)
        {
            if (annotation != null)
            {
                M3D.Annotation* annotationObj = (M3D.Annotation*)(IntPtr)annotation.GetAnnotationPtr();
                if (annotationObj != null)
                {
                    NativeMethods.annotation_settagtype(annotationObj, annotation.GetAnnotationType());
                }
            }
        }
    }
}
