// Stand-in for the native 3D engine's calls back into its host (M3DLIB.dll): the engine keeps the
// function pointers the wrappers register and calls them when a LOD level switches or a part of a
// file has been loaded.
namespace M3D
{
    using System;
    using System.Runtime.InteropServices;

    internal static unsafe class Callbacks
    {
        [return: MarshalAs(UnmanagedType.U1)]
        private delegate bool LodSwitchFn(int iLevel, void* userData);

        private delegate void LoadedFn(sbyte* bufferData, int bufferSize, int iState, void* userData);

        private delegate void MeshLoadedFn(sbyte* bufferData, int bufferSize, int iLodLevel, int iState, void* userData);

        private delegate void BeginLoadFn(std.AnAllocator* loadType, sbyte* bufferData);

        internal static bool LodSwitch(IntPtr fn, int level, IntPtr userData)
        {
            return Marshal.GetDelegateForFunctionPointer<LodSwitchFn>(fn)(level, (void*)userData);
        }

        internal static void Loaded(IntPtr fn, sbyte* buffer, int size, int state, IntPtr userData)
        {
            Marshal.GetDelegateForFunctionPointer<LoadedFn>(fn)(buffer, size, state, (void*)userData);
        }

        internal static void MeshLoaded(IntPtr fn, sbyte* buffer, int size, int lodLevel, int state, IntPtr userData)
        {
            Marshal.GetDelegateForFunctionPointer<MeshLoadedFn>(fn)(buffer, size, lodLevel, state, (void*)userData);
        }

        internal static void BeginLoad(IntPtr fn, std.AnAllocator* loadType, sbyte* buffer)
        {
            Marshal.GetDelegateForFunctionPointer<BeginLoadFn>(fn)(loadType, buffer);
        }
    }
}
