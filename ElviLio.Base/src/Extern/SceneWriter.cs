using M3DCLI;
using System.Xml.Linq;

namespace ElviLio.Base.Extern
{
    /// <summary>
    /// Writes the scene tree as XML into the .scene entry of the package: one Model element per
    /// model, nested as in the tree, with its path, name and visibility.
    /// </summary>
    public class SceneWriter
    {
        protected SViewControl sviewControl;
        protected string svlxFileName;

        public SceneWriter(SViewControl sviewControl, string fileName)
        {
            this.sviewControl = sviewControl;
            svlxFileName = fileName;
        }

        /// <summary>
        /// 保存场景树xml文件 .scene
        /// </summary>
        public int WriteSceneFile()
        {
            SModel topModel = sviewControl?.GetTopModel();
            if (topModel == null || string.IsNullOrEmpty(svlxFileName))
                return -1;
            XDocument document = new XDocument(new XElement("Scene", GetModelElement(topModel)));
            return Loader.SVLXEntry.Write(svlxFileName, "scene", document.ToString()) ? 0 : -1;
        }

        private XElement GetModelElement(SModel model)
        {
            XElement element = new XElement("Model",
                new XAttribute("path", model.GetPath() ?? ""),
                new XAttribute("name", model.GetName() ?? ""),
                new XAttribute("visible", model.Visible()));
            if (model.GetChildren() != null)
            {
                foreach (SModel child in model.GetChildren())
                {
                    element.Add(GetModelElement(child));
                }
            }
            return element;
        }
    }

    /// <summary>
    /// The designer's scene writer; it writes the same scene tree.
    /// </summary>
    public class SSceneWriter : SceneWriter
    {
        public SSceneWriter(SViewControl sviewControl, string fileName) : base(sviewControl, fileName)
        {
        }
    }
}
