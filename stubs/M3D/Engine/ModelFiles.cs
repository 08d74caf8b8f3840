// Stand-in for the native 3D engine's model file reader and writer (M3DLIB.dll): it reads the
// triangles of an STL file (text or binary) into a model named after the file, and those of the STL
// items of an SVLX package (a zip of items), and puts that model as the part below a top model when
// the scene opens the file; it takes any other file as an empty model of that name,
// writes a model's triangles back as binary STL, and writes SVLX packages (items, the assembly list
// and the mesh).
namespace M3D
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.IO.Compression;
    using System.Text;

    internal static class ModelFiles
    {
        internal static ModelState Read(string path)
        {
            ModelState model = new ModelState();
            model.Name = Path.GetFileNameWithoutExtension(path);
            model.SvlPath = path;
            if (File.Exists(path))
            {
                ReadMesh(Path.GetExtension(path), File.ReadAllBytes(path), model.Vertices);
            }
            return model;
        }

        /// <summary>A file's model as the scene opens it: the top model, named after the file, above the file's model, its part.</summary>
        internal static ModelState Top(ModelState part)
        {
            ModelState top = new ModelState();
            top.Name = part.Name;
            top.SvlPath = part.SvlPath;
            top.AddChild(part, -1);
            return top;
        }

        /// <summary>
        /// Reads the triangles of data into vertices: an STL file's own, or those of every STL item of
        /// an SVLX package (a zip). Other data gives none.
        /// </summary>
        internal static void ReadMesh(string extension, byte[] data, List<float> vertices)
        {
            if (string.Equals(extension, ".stl", StringComparison.OrdinalIgnoreCase))
            {
                ReadStl(data, vertices);
                return;
            }
            foreach (KeyValuePair<string, byte[]> item in ReadItems(data))
            {
                if (item.Key.EndsWith(".stl", StringComparison.OrdinalIgnoreCase))
                {
                    ReadStl(item.Value, vertices);
                }
            }
        }

        /// <summary>The items of an SVLX package (a zip) by name, in their order; none for other data.</summary>
        internal static List<KeyValuePair<string, byte[]>> ReadItems(byte[] data)
        {
            List<KeyValuePair<string, byte[]>> items = new List<KeyValuePair<string, byte[]>>();
            if (data == null || data.Length < 4 || data[0] != 'P' || data[1] != 'K')
            {
                return items;
            }
            try
            {
                using (ZipArchive zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
                {
                    foreach (ZipArchiveEntry entry in zip.Entries)
                    {
                        using (Stream stream = entry.Open())
                        {
                            MemoryStream copy = new MemoryStream();
                            stream.CopyTo(copy);
                            items.Add(new KeyValuePair<string, byte[]>(entry.FullName, copy.ToArray()));
                        }
                    }
                }
            }
            catch (InvalidDataException)
            {
                items.Clear();
            }
            return items;
        }

        /// <summary>
        /// The assembly list of the model tree: one line per model, its path, a tab and its name.
        /// </summary>
        internal static string Bom(ModelState top)
        {
            StringBuilder text = new StringBuilder();
            if (top != null)
            {
                foreach (ModelState m in top.Subtree())
                {
                    text.Append(m.Path()).Append('\t').Append(m.Name).Append('\n');
                }
            }
            return text.ToString();
        }

        /// <summary>
        /// Writes an SVLX package: items (those of the source package, say), then name.bom and
        /// name.stl for the model tree, which replace items of those names. False when the file
        /// can't be written.
        /// </summary>
        internal static bool WriteSvlx(ModelState top, string name, List<KeyValuePair<string, byte[]>> items, string path)
        {
            string stl = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".stl");
            try
            {
                if (!WriteStl(top, stl))
                {
                    return false;
                }
                Dictionary<string, byte[]> all = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
                foreach (KeyValuePair<string, byte[]> item in items)
                {
                    all[item.Key] = item.Value;
                }
                all[name + ".bom"] = Encoding.UTF8.GetBytes(Bom(top));
                all[name + ".stl"] = File.ReadAllBytes(stl);
                using (ZipArchive zip = new ZipArchive(File.Create(path), ZipArchiveMode.Create))
                {
                    foreach (KeyValuePair<string, byte[]> item in all)
                    {
                        using (Stream stream = zip.CreateEntry(item.Key).Open())
                        {
                            stream.Write(item.Value, 0, item.Value.Length);
                        }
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
            finally
            {
                File.Delete(stl);
            }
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
