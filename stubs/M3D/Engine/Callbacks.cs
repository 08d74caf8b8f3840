// Stand-in for the native 3D engine's calls back into its host (M3DLIB.dll): the engine keeps the
// function pointers the wrappers register and calls them when a LOD level switches, a part of a
// file has been loaded, a read ends, the view needs redrawing, a GUI message is sent or the engine
// drops a model from its selection.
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

        internal static void ReadEnd(IntPtr fn, int state, IntPtr userData)
        {
            ((delegate* unmanaged[Cdecl]<int, void*, void>)fn)(state, (void*)userData);
        }

        internal static void Refresh(IntPtr fn, int refreshTime)
        {
            ((delegate* unmanaged[Cdecl]<int, void>)fn)(refreshTime);
        }

        internal static void Gui(IntPtr fn, IntPtr message, int size)
        {
            ((delegate* unmanaged[Cdecl]<IntPtr, int, void>)fn)(message, size);
        }

        internal static void ModelSelected(IntPtr fn, int modelId, bool selected)
        {
            ((delegate* unmanaged[Cdecl]<int, byte, void>)fn)(modelId, selected ? (byte)1 : (byte)0);
        }
    }
}
