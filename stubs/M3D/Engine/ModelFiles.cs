// Stand-in for the native 3D engine's model file reader and writer (M3DLIB.dll): it reads the
// triangles of an STL file (text or binary) into a model named after the file, takes any other file
// as an empty model of that name, and writes a model's triangles back as binary STL.
namespace M3D
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Text;

    internal static class ModelFiles
    {
        internal static ModelState Read(string path)
        {
            ModelState model = new ModelState();
            model.Name = Path.GetFileNameWithoutExtension(path);
            model.SvlPath = path;
            if (File.Exists(path) && string.Equals(Path.GetExtension(path), ".stl", StringComparison.OrdinalIgnoreCase))
            {
                ReadStl(File.ReadAllBytes(path), model.Vertices);
            }
            return model;
        }

        internal static void ReadStl(byte[] data, List<float> vertices)
        {
            if (data.Length >= 84)
            {
                uint count = BitConverter.ToUInt32(data, 80);
                if (84 + (long)count * 50 == data.Length)
                {
                    for (int t = 0; t < count; t++)
                    {
                        int at = 84 + t * 50 + 12;
                        for (int k = 0; k < 9; k++)
                        {
                            vertices.Add(BitConverter.ToSingle(data, at + k * 4));
                        }
                    }
                    return;
                }
            }
            foreach (string line in Encoding.ASCII.GetString(data).Split('\n'))
            {
                string[] parts = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 4 && parts[0] == "vertex")
                {
                    for (int k = 1; k < 4; k++)
                    {
                        vertices.Add(float.Parse(parts[k], CultureInfo.InvariantCulture));
                    }
                }
            }
        }

        /// <summary>Writes the world-space triangles of the model and all below it; false when the file can't be written.</summary>
        internal static bool WriteStl(ModelState model, string path)
        {
            List<float> world = new List<float>();
            foreach (ModelState m in model.Subtree())
            {
                Matrix3x4 w = m.World();
                for (int i = 0; i + 2 < m.Vertices.Count; i += 3)
                {
                    Vector3 p = M3DMath.Transform(w, M3DMath.V3(m.Vertices[i], m.Vertices[i + 1], m.Vertices[i + 2]));
                    world.Add(p.m_x);
                    world.Add(p.m_y);
                    world.Add(p.m_z);
                }
            }
            try
            {
                using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
                {
                    writer.Write(new byte[80]);
                    writer.Write((uint)(world.Count / 9));
                    for (int i = 0; i + 8 < world.Count; i += 9)
                    {
                        writer.Write(new byte[12]);
                        for (int k = 0; k < 9; k++)
                        {
                            writer.Write(world[i + k]);
                        }
                        writer.Write((ushort)0);
                    }
                }
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
