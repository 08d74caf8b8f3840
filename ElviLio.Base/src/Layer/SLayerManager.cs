using System.Collections;
using System.Collections.Generic;
using M3DCLI;

namespace ElviLio.Base.Layer
{
    /// <summary>
    /// The layers of the open model, built from its models' "Layer" property when the model's
    /// extra information is filled in (UseLayer setting).
    /// </summary>
    public class SLayerManager
    {
        private const string LayerKey = "Layer";

        private SViewControl viewControl;
        /// <summary>
        /// Keyed by layer name with the default comparer, so "A" and "a" are separate layers.
        /// </summary>
        private Dictionary<string, SLayer> layers = new Dictionary<string, SLayer>();

        public SLayerManager(SViewControl viewControl)
        {
            this.viewControl = viewControl;
        }

        /// <summary>
        /// Rebuilds from scratch each time; a null top model leaves no layers.
        /// </summary>
        public void ConstructLayers()
        {
            layers.Clear();
            AddModel(viewControl.GetTopModel());
        }

        private void AddModel(SModel model)
        {
            if (model == null)
            {
                return;
            }
            // A model with a null or empty Layer value joins no layer, but its children are still
            // walked.
            string name = model.GetPropertyByKey(LayerKey);
            if (!string.IsNullOrEmpty(name))
            {
                SLayer layer;
                if (!layers.TryGetValue(name, out layer))
                {
                    layer = new SLayer { Name = name };
                    layers[name] = layer;
                }
                layer.Models.Add(model);
            }
            ArrayList children = model.GetChildren();
            if (children != null)
            {
                foreach (object child in children)
                {
                    // A child that is not an SModel becomes null and is skipped by the null check
                    // above.
                    AddModel(child as SModel);
                }
            }
        }

        public void Clear()
        {
            layers.Clear();
        }
    }
}
