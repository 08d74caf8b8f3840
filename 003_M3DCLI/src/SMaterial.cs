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
		public static int MaterialType_Base = 0;
		public static int MaterialType_Phong = 1;
		public static int MaterialType_Pbr = 2;
		public static int MaterialType_Shader = 3;
		public static int MaterialType_MatCap = 4;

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
