using System.Collections.Generic;
using M3DCLI;

namespace ElviLio.Base.Layer
{
    /// <summary>
    /// A layer: the models whose "Layer" property carries its name.
    /// </summary>
    public class SLayer
    {
        public string Name { get; set; }

        public List<SModel> Models { get; } = new List<SModel>();
    }
}
