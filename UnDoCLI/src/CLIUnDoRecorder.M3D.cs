/*
 * Gives the partial CLIUnDoRecorder M3D-typed entry points. Each one passes the object, and for a
 * creation its owning model, to CreateObject or EditObject with the matching CLIObjectType tags.
 */
using M3DCLI;

namespace UnDoCLI
{
    public partial class CLIUnDoRecorder
    {
        /// <summary>
        /// 记录视图的创建
        /// </summary>
        /// <param name="modelView">创建的视图</param>
        /// <param name="model">视图所属的模型</param>
        public void CreateModelView(SModelView modelView, SModel model)
        {
            CreateObject(modelView, model, CLIObjectType.SModelViewObject, CLIObjectType.SModelObject);
        }

        /// <summary>
        /// 记录批注的修改
        /// </summary>
        /// <param name="annotation">修改的批注</param>
        public void EditAnnotation(SAnnotation annotation)
        {
            EditObject(annotation, CLIObjectType.SAnnotationObject);
        }
    }
}
