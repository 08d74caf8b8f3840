using M3DCLI;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;

namespace ElviLio.Base.Extern
{
    /// <summary>
    /// Reads the .scene entry that SceneWriter writes and gives the open models, matched by path,
    /// their saved name and visibility.
    /// </summary>
    public class SceneReader
    {
        private SViewControl viewControl;

        public SceneReader(SViewControl viewControl)
        {
            this.viewControl = viewControl;
        }

        /// <summary>
        /// Returns the number of models set; -1 without a model, a .scene entry or readable XML.
        /// </summary>
        public int ReadSceneFile()
        {
            SModel topModel = viewControl?.GetTopModel();
            if (topModel == null)
                return -1;
            string xml = Loader.SVLXEntry.Read(viewControl.ReadFilePath, "scene");
            if (xml == null)
                return -1;
            XDocument document;
            try
            {
                document = XDocument.Parse(xml);
            }
            catch (XmlException)
            {
                return -1;
            }
            Dictionary<string, SModel> models = new Dictionary<string, SModel>();
            AddModels(models, topModel);
            int count = 0;
            foreach (XElement element in document.Descendants("Model"))
            {
                SModel model;
                if (models.TryGetValue((string)element.Attribute("path"), out model))
                {
                    model.SetName((string)element.Attribute("name"));
                    model.SetVisible((bool)element.Attribute("visible"));
                    count++;
                }
            }
            return count;
        }

        private void AddModels(Dictionary<string, SModel> models, SModel model)
        {
            models[model.GetPath() ?? ""] = model;
            if (model.GetChildren() != null)
            {
                foreach (SModel child in model.GetChildren())
                {
                    AddModels(models, child);
                }
            }
        }
    }
}
