// Stand-in for the ActiveX host around SViewWrap (the native MFC/ATL control, which is not rebuilt):
// its window handle and point types, ATL's wide string and the C++/CLI reading of its characters,
// the control's document, and DocumentEvents, through which the document passes the viewer's events
// on to the page or container. Each type holds what it is given at a real unmanaged address, and the
// events fired on a document are kept so that they can be read back.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// The native window type an HWND points to; only its address is passed around.
/// </summary>
public struct HWND__
{
    public int unused;
}

/// <summary>
/// A point in window pixels.
/// </summary>
public struct tagPOINT
{
    public int x;
    public int y;
}

namespace ATL
{
    /// <summary>
    /// ATL's string base: a pointer to the string's null-terminated UTF-16 characters.
    /// </summary>
    public unsafe struct CSimpleStringW
    {
        public char* m_pszData;
    }

    /// <summary>
    /// ATL's wide string. Its base comes first, so a CStringW* reads as a CSimpleStringW*.
    /// </summary>
    public unsafe struct CStringW
    {
        public CSimpleStringW baseString;

        /// <summary>
        /// A new string in unmanaged memory holding a copy of the characters of value.
        /// </summary>
        public static CStringW* Create(string value)
        {
            CStringW* str = (CStringW*)Marshal.AllocHGlobal(sizeof(CStringW));
            str->baseString.m_pszData = (char*)Marshal.StringToHGlobalUni(value);
            return str;
        }
    }
}

/// <summary>
/// The C++/CLI reading of a native string: the address of its characters.
/// </summary>
public static unsafe class NativeString
{
    public static char* GetString(ATL.CSimpleStringW* str)
    {
        return str->m_pszData;
    }
}

/// <summary>
/// The control's document. The stand-in's document is the address it lives at; DocumentEvents keeps
/// the events fired on it.
/// </summary>
public unsafe struct CSViewForWindowsDoc
{
    public int unused;

    public static CSViewForWindowsDoc* Create()
    {
        return (CSViewForWindowsDoc*)Marshal.AllocHGlobal(sizeof(CSViewForWindowsDoc));
    }
}

/// <summary>
/// Fires the control's events on a document. The real control raises them to its container; the
/// stand-in records each as "Name(arg, ...)", in the order fired, under the document's address.
/// Booleans come as shorts (1 true, 0 false), as the control's events take them.
/// </summary>
public static unsafe class DocumentEvents
{
    private static readonly Dictionary<IntPtr, List<string>> received = new Dictionary<IntPtr, List<string>>();

    /// <summary>
    /// The events fired on doc so far, oldest first.
    /// </summary>
    public static string[] Received(CSViewForWindowsDoc* doc)
    {
        lock (received)
        {
            List<string> events;
            return received.TryGetValue((IntPtr)doc, out events) ? events.ToArray() : new string[0];
        }
    }

    private static void Fire(CSViewForWindowsDoc* doc, string name, params object[] args)
    {
        lock (received)
        {
            List<string> events;
            if (!received.TryGetValue((IntPtr)doc, out events))
                received[(IntPtr)doc] = events = new List<string>();
            events.Add(name + "(" + string.Join(", ", args) + ")");
        }
    }

    public static void FireFullScreen(CSViewForWindowsDoc* doc, short isFullScreen) { Fire(doc, "FullScreen", isFullScreen); }
    public static void FireFileLoadBegin(CSViewForWindowsDoc* doc) { Fire(doc, "FileLoadBegin"); }
    public static void FireFileLoading(CSViewForWindowsDoc* doc) { Fire(doc, "FileLoading"); }
    public static void FireFileLoadEnd(CSViewForWindowsDoc* doc, string loadEndInfo) { Fire(doc, "FileLoadEnd", loadEndInfo); }
    public static void FireRightMouseDown(CSViewForWindowsDoc* doc, string x, string y) { Fire(doc, "RightMouseDown", x, y); }
    public static void FireRestoreView(CSViewForWindowsDoc* doc) { Fire(doc, "RestoreView"); }
    public static void FireMouseHover(CSViewForWindowsDoc* doc, string x, string y) { Fire(doc, "MouseHover", x, y); }
    public static void FireLeftMouseDown(CSViewForWindowsDoc* doc, string x, string y) { Fire(doc, "LeftMouseDown", x, y); }
    public static void FireModelMoveEnd(CSViewForWindowsDoc* doc, string type, string matrixInfo) { Fire(doc, "ModelMoveEnd", type, matrixInfo); }
    public static void FireOperationChangedEnd(CSViewForWindowsDoc* doc, string id, string type, string action, short isSuccess) { Fire(doc, "OperationChangedEnd", id, type, action, isSuccess); }
    public static void FireModelSelectedEnd(CSViewForWindowsDoc* doc, string rootName, string svlPath, short isSelected) { Fire(doc, "ModelSelectedEnd", rootName, svlPath, isSelected); }
    public static void FireOpenFinished(CSViewForWindowsDoc* doc, int viewID, string fileUrl, string modelID) { Fire(doc, "OpenFinished", viewID, fileUrl, modelID); }
    public static void FireActionBefore(CSViewForWindowsDoc* doc, string ret) { Fire(doc, "ActionBefore", ret); }
    public static void FireActionAfter(CSViewForWindowsDoc* doc, string ret) { Fire(doc, "ActionAfter", ret); }
    public static void FireCommandBefore(CSViewForWindowsDoc* doc, string ret) { Fire(doc, "CommandBefore", ret); }
    public static void FireCommandAfter(CSViewForWindowsDoc* doc, string ret) { Fire(doc, "CommandAfter", ret); }
}
