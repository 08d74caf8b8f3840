using System.Collections;
using System.Collections.Generic;
using M3DCLI;
using SyriNex;

namespace ElviLio.Base.Extern
{
    /// <summary>
    /// The materials of the open file by name. They are made through the engine's resource
    /// manager (CLIResourceManager); a model's material is found by its native material.
    /// </summary>
    public class SResourceManager
    {
        private SViewControl viewControl;
        private CLIResourceManager cliResourceManager = new CLIResourceManager();
        private Dictionary<string, SMaterial> materials = new Dictionary<string, SMaterial>();
        private SPhongMaterial defaultMaterial;

        public SResourceManager(SViewControl viewControl)
        {
            this.viewControl = viewControl;
        }

        /// <summary>
        /// The Phong material given to models that have none (scan bodies, made geometry).
        /// </summary>
        public SPhongMaterial DefaultMaterial
        {
            get
            {
                if (defaultMaterial == null)
                {
                    defaultMaterial = GetOrCreateMaterial("material_default", SMaterial.MaterialType_Phong) as SPhongMaterial;
                }
                return defaultMaterial;
            }
        }

        public Dictionary<string, SMaterial> GetAllMaterial()
        {
            return materials;
        }

        /// <summary>
        /// The material of that name, made with materialType (SMaterial.MaterialType_*) when there is none.
        /// </summary>
        public SMaterial GetOrCreateMaterial(string name, int materialType)
        {
            SMaterial material;
            if (!materials.TryGetValue(name, out material))
            {
                material = cliResourceManager.CreateMaterial(materialType);
                materials[name] = material;
            }
            return material;
        }

        public void RemoveMaterial(string name)
        {
            materials.Remove(name);
        }

        /// <summary>
        /// The stored material the model is drawn with; null when its material is none of them.
        /// </summary>
        public unsafe SMaterial GetMaterial(SModel model)
        {
            M3D.BaseMaterial* native = model != null ? model.GetNativeMaterial() : null;
            if (native == null)
            {
                return null;
            }
            foreach (SMaterial material in materials.Values)
            {
                if (material.GetNatvie() == native)
                {
                    return material;
                }
            }
            return null;
        }

        /// <summary>
        /// Finds a stored Phong material of this diffuse colour and opacity.
        /// </summary>
        public bool IsMaterialExisted(ref SMaterial existed, Color color, float alpha)
        {
            foreach (SMaterial material in materials.Values)
            {
                SPhongMaterial phong = material as SPhongMaterial;
                if (phong == null || phong.GetOpacity() != alpha)
                {
                    continue;
                }
                Color diffuse = phong.GetDiffuseColor();
                if (diffuse.m_r == color.m_r && diffuse.m_g == color.m_g && diffuse.m_b == color.m_b && diffuse.m_a == color.m_a)
                {
                    existed = material;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Finds a stored material, other than the one stored under name, equal to material.
        /// </summary>
        public bool IsMaterialExisted(ref SMaterial existed, SMaterial material, string name)
        {
            if (material == null)
            {
                return false;
            }
            foreach (KeyValuePair<string, SMaterial> pair in materials)
            {
                if (pair.Key != name && pair.Value.GetMaterialType() == material.GetMaterialType() && pair.Value.Compare(material))
                {
                    existed = pair.Value;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when a model under root (root included), other than except, is drawn with material.
        /// </summary>
        public unsafe bool IsMaterialUsed(SModel root, SMaterial material, SModel except)
        {
            if (root == null || material == null)
            {
                return false;
            }
            if (root != except && root.GetNativeMaterial() != null && root.GetNativeMaterial() == material.GetNatvie())
            {
                return true;
            }
            ArrayList children = root.GetChildren();
            if (children != null)
            {
                foreach (object child in children)
                {
                    if (IsMaterialUsed(child as SModel, material, except))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public void Clear()
        {
            materials.Clear();
            defaultMaterial = null;
        }
    }
}
