namespace M3DCLI
{
    /// <summary>
    /// Makes the native materials and textures of the scene. Each material and texture it makes
    /// keeps a reference to it.
    /// </summary>
    public class CLIResourceManager
    {
        /// <summary>
        /// A new native material of materialType (SMaterial.MaterialType_*) in the matching
        /// wrapper: Phong, physically based or MatCap; any other type gets a plain SMaterial.
        /// </summary>
        public unsafe SMaterial CreateMaterial(int materialType)
        {
            SMaterial material;
            if (materialType == SMaterial.MaterialType_Phong)
            {
                material = new SPhongMaterial();
            }
            else if (materialType == SMaterial.MaterialType_Pbr)
            {
                material = new SPhysicsMaterial();
            }
            else if (materialType == SMaterial.MaterialType_MatCap)
            {
                material = new SMatCapMaterial();
            }
            else
            {
                material = new SMaterial();
            }
            material.SetNative(NativeMethods.material_create(materialType));
            material.SetCLIResourceManager(this);
            return material;
        }

        /// <summary>
        /// A new native texture showing the image file at imagePath.
        /// </summary>
        public unsafe STexture CreateTexture(string imagePath)
        {
            STexture texture = new STexture(NativeMethods.texture_create(imagePath));
            texture.SetCLIResourceManager(this);
            return texture;
        }
    }
}
