// Stand-in for the native 3D engine's materials, textures and images (M3DLIB.dll): one plain record
// per material holding the Phong, physically based and MatCap settings and maps (the engine reads a
// BaseMaterial* as Material*, InnerMaterial*, PbrMaterial* or MatCapMaterial*), textures that refer
// to an image, and images that hold the bytes of their file. Nothing is uploaded or drawn.
namespace M3D
{
    using System;
    using System.IO;

    internal unsafe class MaterialState : NativeObject
    {
        internal int Type;
        internal string Name = "";
        internal Color Ambient = ShapeState.NewColor(0.2f, 0.2f, 0.2f, 1f);
        internal Color Diffuse = ShapeState.NewColor(0.8f, 0.8f, 0.8f, 1f);
        internal Color Specular = ShapeState.NewColor(0f, 0f, 0f, 1f);
        internal Color Emissive = ShapeState.NewColor(0f, 0f, 0f, 1f);
        internal int SpecularLevel;
        internal float Shininess;
        internal float Opacity = 1f;
        internal float NormalMapScale = 1f;
        internal float DisplacementScale = 1f;
        internal float DisplacementBias;
        internal float UvRotate;
        internal Vector2 UvTranslate;
        internal Vector2 UvScale = M3DMath.V2(1f, 1f);
        internal float Metalness;
        internal float Roughness = 1f;
        internal float AoMapIntensity = 1f;
        internal float EnvIntensity = 1f;
        internal bool UseClearCoat;
        internal float ClearCoat;
        internal float ClearCoatRoughness;
        internal TextureState DiffuseMap;
        internal TextureState SpecularMap;
        internal TextureState NormalMap;
        internal TextureState DisplacementMap;
        internal TextureState EnvMap;
        internal TextureState EnvIrradianceMap;
        internal TextureState EmissiveMap;
        internal TextureState AmbientOcclusionMap;
        internal TextureState MetalnessRoughnessMap;
        internal TextureState MatCapMap;

        internal MaterialState(int type)
        {
            Type = type;
        }

        internal static MaterialState Of(void* p)
        {
            return NativeHeap.Get<MaterialState>(p);
        }

        /// <summary>Takes every setting and map of src (the name and type stay).</summary>
        internal void CopyFrom(MaterialState src)
        {
            string name = Name;
            int type = Type;
            Ambient = src.Ambient;
            Diffuse = src.Diffuse;
            Specular = src.Specular;
            Emissive = src.Emissive;
            SpecularLevel = src.SpecularLevel;
            Shininess = src.Shininess;
            Opacity = src.Opacity;
            NormalMapScale = src.NormalMapScale;
            DisplacementScale = src.DisplacementScale;
            DisplacementBias = src.DisplacementBias;
            UvRotate = src.UvRotate;
            UvTranslate = src.UvTranslate;
            UvScale = src.UvScale;
            Metalness = src.Metalness;
            Roughness = src.Roughness;
            AoMapIntensity = src.AoMapIntensity;
            EnvIntensity = src.EnvIntensity;
            UseClearCoat = src.UseClearCoat;
            ClearCoat = src.ClearCoat;
            ClearCoatRoughness = src.ClearCoatRoughness;
            DiffuseMap = src.DiffuseMap;
            SpecularMap = src.SpecularMap;
            NormalMap = src.NormalMap;
            DisplacementMap = src.DisplacementMap;
            EnvMap = src.EnvMap;
            EnvIrradianceMap = src.EnvIrradianceMap;
            EmissiveMap = src.EmissiveMap;
            AmbientOcclusionMap = src.AmbientOcclusionMap;
            MetalnessRoughnessMap = src.MetalnessRoughnessMap;
            MatCapMap = src.MatCapMap;
            Name = name;
            Type = type;
        }

        internal static Texture* Ptr(TextureState t)
        {
            return t == null ? null : (Texture*)t.Address;
        }
    }

    internal class TextureState : NativeObject
    {
        internal int Type = 1;
        internal ImageState Image;

        internal static unsafe TextureState Of(void* p)
        {
            return NativeHeap.Get<TextureState>(p);
        }

        /// <summary>Two textures are the same when they are one object or show one image file the same way.</summary>
        internal bool SameAs(TextureState other)
        {
            if (other == null)
            {
                return false;
            }
            if (other == this)
            {
                return true;
            }
            return Type == other.Type && Image != null && other.Image != null
                && string.Equals(Image.Path, other.Image.Path, StringComparison.Ordinal);
        }
    }

    /// <summary>An image: its file and the bytes last read from it.</summary>
    internal class ImageState : NativeObject
    {
        internal string Path = "";
        internal byte[] Data = new byte[0];
        internal int Version;

        internal static unsafe ImageState Of(void* p)
        {
            return NativeHeap.Get<ImageState>(p);
        }

        /// <summary>Reads the file again; a missing file leaves the data as it was.</summary>
        internal void Reload()
        {
            if (File.Exists(Path))
            {
                Data = File.ReadAllBytes(Path);
                Version++;
            }
        }
    }
}
