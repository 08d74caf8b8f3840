/*
 * Declares the callback types through which loaded data and loading, selection, drag, pivot, path
 * and refresh events are handed to handlers. Most loaded-data callbacks share one shape: a raw
 * byte pointer with its length, an integer state and an untyped userData pointer. Pointer
 * signatures are unsafe and carry native types, while the CLI-prefixed ones use managed types such
 * as string, ref parameters and SyriNex structures.
 */
using System;
using System.Runtime.InteropServices;

namespace M3DCLI
{
    /// <summary>
    /// bufferData and bufferSize describe the data as a pointer and a byte count; iState is a
    /// status code whose values are not defined here.
    /// </summary>
    public unsafe delegate void AnimationLoadedDelegate(sbyte* bufferData, int bufferSize, int iState, void* userData);

    public unsafe delegate void BeginLoadDelgate(std.AnAllocator* loadType, sbyte* bufferData);

    public unsafe delegate void BomLoadedDelegate(sbyte* bufferData, int bufferSize, int iState, void* userData);

    public delegate void CLIDRAGGERCB(ref int nType, ref string cDraggerName);

    public delegate void CLIGUICB(IntPtr pBuf, int nSize);

    /// <summary>
    /// U1 marshals selected as a single byte instead of the default four-byte Win32 BOOL.
    /// </summary>
    public delegate void CLIModelSelectedCB(int modelID, [MarshalAs(UnmanagedType.U1)] bool selected);

    /// <summary>
    /// Every parameter is ref, so the handler can replace the type, name, matrix or whole models
    /// array it receives, and the caller sees the new values.
    /// </summary>
    public delegate void CLIPIVOTCB(ref int nType, ref string cDraggerName, ref SyriNex.Matrix3x4 matrix3x4, ref string[] models);

    public delegate void CLIPathMakeCurveLineCB(ulong iPathID);

    public delegate void CLIPathSetNameCB(ulong iPathID);

    public delegate void CLIPathUpdateSelectedPointCB(ulong iPathID, SyriNex.Vector3 prePoint, SyriNex.Vector3 nextPoint);

    public unsafe delegate void CLIReadEndCB(int state, void* userData);

    public delegate void CLIRecodModelSelectedCB(int modelID);

    public delegate void CLIRecodModelTransformCB(int modelID);

    public delegate void CLIRefreshCB(int refreshTime);

    public delegate int DragedModelEvent(uint shapeId);

    /// <summary>
    /// Both arguments are pointers, so a handler that writes through them changes the caller's
    /// storage.
    /// </summary>
    public unsafe delegate void DraggerCBDelegate(int* nCmdType, std.NativeString* strDraggerName);

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe delegate bool EventDelegate(void* p0, sbyte* p1);

    [return: MarshalAs(UnmanagedType.U1)]
    public delegate bool EventDelegateDragModel(int iType, float fValue, int iUnit);

    [return: MarshalAs(UnmanagedType.U1)]
    public delegate bool EventDelegateDragModelType(int iType);

    public unsafe delegate void GeometryAttributeDelegate(sbyte* bufferData, int bufferSize, int iState, void* userData);

    public unsafe delegate void GeometryLoadedDelegate(sbyte* bufferData, int bufferSize, int iState, void* userData);

    public unsafe delegate void GroupLoadedDelegate(sbyte* bufferData, int bufferSize, int iState, void* userData);

    public unsafe delegate void HotSpotLoadedDelegate(sbyte* bufferData, int bufferSize, int iState, void* userData);

    public unsafe delegate void InstanceNameDelegate(sbyte* bufferData, int bufferSize, int iState, void* userData);

    public unsafe delegate void LightLoadedDelegate(sbyte* bufferData, int bufferSize, int iState, void* userData);

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe delegate bool LodSwitchDelegate(int iLevel, void* userData);

    public unsafe delegate void MeasureLoadedDelegate(sbyte* bufferData, int bufferSize, int iState, void* userData);

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe delegate bool MeasureTextDelegate(sbyte* measureText, float fontSize, sbyte* fontName, float* o_rect1Start, float* o_rect1End);

    /// <summary>
    /// Unlike the other loaded callbacks, iLodLevel comes before iState, so a handler for the
    /// five-argument shape cannot be used here.
    /// </summary>
    public unsafe delegate void MeshLoadedDelegate(sbyte* bufferData, int bufferSize, int iLodLevel, int iState, void* userData);

    public unsafe delegate void ModelAttributeLoadedDelegate(sbyte* bufferData, int bufferSize, int iState, void* userData);

    public unsafe delegate void NoteLoadedDelegate(sbyte* bufferData, int bufferSize, int iState, void* userData);

    public unsafe delegate void PMILoadedDelegate(sbyte* bufferData, int bufferSize, int iState, void* userData);

    /// <summary>
    /// Pointer form taking M3D.Matrix3x4 and a native model holder, where CLIPIVOTCB takes
    /// SyriNex.Matrix3x4 and a string array.
    /// </summary>
    public unsafe delegate void PivotCBDelegate(int* nCmdType, std.NativeString* strDraggerName, M3D.Matrix3x4* matrix3x4, std.ModelAllocatorHolder* vecModels);

    public unsafe delegate void SceneLoadedDelegate(sbyte* bufferData, int bufferSize, int iState, void* userData);

    public unsafe delegate void SecitonLoadedDelegate(sbyte* bufferData, int bufferSize, int iState, void* userData);

    public unsafe delegate void UserDefinedAttributeDelegate(sbyte* bufferData, int bufferSize, int iState, void* userData);

    public unsafe delegate void ViewLoadedDelegate(sbyte* bufferData, int bufferSize, int iState, void* userData);
}
