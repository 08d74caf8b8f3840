using System;
using SyriNex;

namespace M3DCLI{
    /// <summary>
    /// Material
    /// </summary>
    public class SMaterial : IDisposable
    {
        #region private data

        // material uuid
        protected string m_uuid;

        // sample Material;
        protected unsafe M3D.BaseMaterial* m_native;

        // material cli resource manager
        protected CLIResourceManager m_cliResourceManager;

        // material  name
        protected string m_name;

        // material displayName
        protected string m_displayName;

        // material type
        // 0: basematerial, 1: phongmaterial, 2: pbrmateria, 3: shadermaterial, 4: matcapmaterial  
		protected int m_materialType;// default 0

		/// <summary>
		/// Values held in m_materialType and returned by GetMaterialType. Both constructors of this
		/// class leave it at 0.
		/// </summary>
		public const int MaterialType_Base = 0;
		public const int MaterialType_Phong = 1;
		public const int MaterialType_Pbr = 2;
		public const int MaterialType_Shader = 3;
		public const int MaterialType_MatCap = 4;

        #endregion // private data

        /// <summary>
        /// Initializes a new instance of the <see cref="M3DCLI.SMaterial"/> class.
        /// </summary>
        /// <param name="native">Native.</param>
        public unsafe SMaterial(M3D.BaseMaterial* native)
        {
            // Stores the pointer without taking ownership. This class's Dispose does not release
            // it.
            m_native = native;
            m_materialType = 0;
            m_cliResourceManager = null;

            m_name = null;
            m_displayName = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="M3DCLI.SMaterial"/> class.
        /// </summary>
        public SMaterial()
        {
            
        }

        #region new destroy
        protected virtual void Dispose(bool disposeManagedResources)
        {
            // Nothing is released here, including m_native.
            if (disposeManagedResources)
            {
                // dispose managed resources
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion new destroy

        /// <summary>
        /// Gets the I.
        /// </summary>
        /// <returns>The I.</returns>
        public virtual ulong GetID()
        {
            // This class reports 0 for every material.
            return 0;
        }

        /// <summary>
        /// Gets the native.
        /// </summary>
        /// <returns>The natvie.</returns>
        public unsafe M3D.BaseMaterial* GetNatvie()
		{
			return this.m_native;
        }

        public unsafe System.ValueType GetNatviePtr(){
            // Boxes the pointer as IntPtr for callers without unsafe code.
            return (System.IntPtr)this.m_native;
        }

        /// <summary>
        /// Gets the type of the material.
        /// </summary>
        /// <returns>The material type.</returns>
        public int GetMaterialType()
        {
            return this.m_materialType;
        }

        /// <summary>
        /// Sets the C LI resource manager.
        /// </summary>
        /// <param name="cliResourceManager">Cli resource manager.</param>
        public void SetCLIResourceManager(CLIResourceManager cliResourceManager)
        {
            this.m_cliResourceManager = cliResourceManager;
        }

        /// <summary>
        /// Gets the C LI resource manager.
        /// </summary>
        /// <returns>The C LI resource manager.</returns>
        public CLIResourceManager GetCLIResourceManager()
        {
            return this.m_cliResourceManager;
        }

        /// <summary>
        /// Binds the wrapper to a native material made by the resource manager.
        /// </summary>
        internal unsafe void SetNative(M3D.BaseMaterial* native)
        {
            this.m_native = native;
        }

        /// <summary>
        /// Takes over the type, display name, resource manager and every native setting and map
        /// of smaterial. A wrapper without a native material gets a new one first; a wrapper
        /// without a name takes smaterial's.
        /// </summary>
        /// <param name="smaterial">Smaterial.</param>
        public unsafe void clone(SMaterial smaterial)
        {
            // smaterial must not be null.
            this.m_materialType = smaterial.m_materialType;
            this.m_displayName = smaterial.m_displayName;
            this.m_cliResourceManager = smaterial.m_cliResourceManager;
            if (this.m_name == null)
            {
                this.m_name = smaterial.m_name;
            }
            if (this.m_native == null)
            {
                this.m_native = NativeMethods.material_create(this.m_materialType);
            }
            if (smaterial.m_native != null)
            {
                NativeMethods.material_copy(this.m_native, smaterial.m_native);
            }
        }

        /// <summary>
        /// Sets the diffuse color; ignored without a native material.
        /// </summary>
        public unsafe void SetDiffuseColor(Color color)
        {
            if (this.m_native != null && color != null)
            {
                NativeMethods.material_setdiffusecolor(this.m_native, color.Address());
            }
        }

        /// <summary>
        /// The color getters return null without a native material.
        /// </summary>
        public unsafe Color GetDiffuseColor()
        {
            Color color = null;
            if (this.m_native != null)
            {
                M3D.Color c = NativeMethods.material_getdiffusecolor(this.m_native);
                color = new Color(c.m_r, c.m_g, c.m_b, c.m_a);
            }
            return color;
        }

        public unsafe Color GetAmbientColor()
        {
            Color color = null;
            if (this.m_native != null)
            {
                M3D.Color c = NativeMethods.material_getambientcolor(this.m_native);
                color = new Color(c.m_r, c.m_g, c.m_b, c.m_a);
            }
            return color;
        }

        public unsafe Color GetSpecularColor()
        {
            Color color = null;
            if (this.m_native != null)
            {
                M3D.Color c = NativeMethods.material_getspecularcolor(this.m_native);
                color = new Color(c.m_r, c.m_g, c.m_b, c.m_a);
            }
            return color;
        }

        public unsafe Color GetEmissiveColor()
        {
            Color color = null;
            if (this.m_native != null)
            {
                M3D.Color c = NativeMethods.material_getemissivecolor(this.m_native);
                color = new Color(c.m_r, c.m_g, c.m_b, c.m_a);
            }
            return color;
        }

        /// <summary>
        /// Returns 0 without a native material.
        /// </summary>
        public unsafe float GetNormalMapScale()
        {
            float result = 0f;
            if (this.m_native != null)
            {
                result = NativeMethods.material_getnormalmapscale(this.m_native);
            }
            return result;
        }

        /// <summary>
        /// The UV getters return null without a native material.
        /// </summary>
        public unsafe Vector2 GetUvTranslate()
        {
            Vector2 result = null;
            if (this.m_native != null)
            {
                M3D.Vector2 v = NativeMethods.material_getuvtranslate(this.m_native);
                result = new Vector2(v.m_x, v.m_y);
            }
            return result;
        }

        public unsafe Vector2 GetUvScale()
        {
            Vector2 result = null;
            if (this.m_native != null)
            {
                M3D.Vector2 v = NativeMethods.material_getuvscale(this.m_native);
                result = new Vector2(v.m_x, v.m_y);
            }
            return result;
        }

        /// <summary>
        /// Compare the specified smaterial.
        /// </summary>
        /// <param name="smaterial">Smaterial.</param>
        public virtual bool Compare(SMaterial smaterial)
        {
            // Only the type is compared, so two different materials of the same type compare
            // equal. smaterial must not be null.
            return this.GetMaterialType() == smaterial.GetMaterialType() ? true : false;
        }
    }
}
