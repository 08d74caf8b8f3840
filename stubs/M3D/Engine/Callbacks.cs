// Stand-in for the native 3D engine's calls back into its host (M3DLIB.dll): the engine keeps the
// function pointers the wrappers register and calls them when a LOD level switches or a part of a
// file has been loaded.
namespace M3D
{
    using System;

    internal static unsafe class Callbacks
    {
        internal static bool LodSwitch(IntPtr fn, int level, IntPtr userData)
        {
            return ((delegate* unmanaged[Cdecl]<int, void*, byte>)fn)(level, (void*)userData) != 0;
        }

        internal static void Loaded(IntPtr fn, sbyte* buffer, int size, int state, IntPtr userData)
        {
            ((delegate* unmanaged[Cdecl]<sbyte*, int, int, void*, void>)fn)(buffer, size, state, (void*)userData);
        }

        internal static void MeshLoaded(IntPtr fn, sbyte* buffer, int size, int lodLevel, int state, IntPtr userData)
        {
            ((delegate* unmanaged[Cdecl]<sbyte*, int, int, int, void*, void>)fn)(buffer, size, lodLevel, state, (void*)userData);
        }

        internal static void BeginLoad(IntPtr fn, std.AnAllocator* loadType, sbyte* buffer)
        {
            ((delegate* unmanaged[Cdecl]<std.AnAllocator*, sbyte*, void>)fn)(loadType, buffer);
        }
    }
}
