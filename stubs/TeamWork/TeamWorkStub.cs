// Stand-in for the native conferencing library ("TeamWork"): the entry points that the scene, view,
// camera, group and gesture-note wrappers and the msclr marshaling helpers call as TeamWorkStub.*
// (in the global namespace, where the msclr helpers find them). They share the memory and macro
// state of Module1's entry points.
using TeamWork;
using TeamWorkCLI;

public static unsafe class TeamWorkStub
{
    public static void* AllocateMemory(ulong size)
    {
        return Module1.AllocateMemory(size);
    }

    public static void delete(void* p)
    {
        Module1.delete(p);
    }

    /// <summary>Frees a raw buffer of this library; null is ignored.</summary>
    public static void FreeRawMemory(void* p)
    {
        NativeHeap.Release(p);
    }

    public static CSceneMacro* CloneSceneMacro(CSceneMacro* p) { return Module1.Place(p, MacroType.Scene); }
    public static CViewMacro* CloneViewMacro(CViewMacro* p) { return Module1.Place(p, MacroType.View); }
    public static CGestureNoteMacro* CloneGestureNoteMacro(CGestureNoteMacro* p) { return Module1.Place(p, MacroType.GestureNote); }

    public static uint GetSceneMacroFrameCount(CSceneMacro* p)
    {
        MacroState state = Module1.Macro(p);
        return state == null ? 0u : (uint)state.Integer("FrameCount");
    }

    public static void SetSceneMacroFrameCount(CSceneMacro* p, uint frameCount)
    {
        MacroState state = Module1.Macro(p);
        if (state != null)
        {
            state.Fields["FrameCount"] = (int)frameCount;
        }
    }

    /// <summary>Restores the initial view: a view macro with no view index.</summary>
    public static CViewMacro* CreateViewMacro()
    {
        return Module1.New<CViewMacro>(MacroType.View, "RestoreView");
    }

    /// <summary>Sets the view with index iIndex.</summary>
    public static CViewMacro* CreateViewMacroAt(int iIndex)
    {
        CViewMacro* p = Module1.New<CViewMacro>(MacroType.View, "SetView");
        Module1.Macro(p).Fields["Index"] = iIndex;
        return p;
    }

    public static int GetViewMacroIndex(CViewMacro* p)
    {
        MacroState state = Module1.Macro(p);
        return state == null ? 0 : state.Integer("Index");
    }

    /// <summary>Asks for the initial camera: the default camera macro.</summary>
    public static CCameraMacro* CreateDefaultCameraMacro()
    {
        return Module1.New<CCameraMacro>(MacroType.Camera, "RequestInit");
    }

    public static CCameraMacro* CreateCameraMacro()
    {
        return Module1.New<CCameraMacro>(MacroType.Camera, "SetCamera");
    }

    private static void SetVector(CCameraMacro* p, string name, float x, float y, float z)
    {
        MacroState state = Module1.Macro(p);
        if (state != null)
        {
            state.Fields[name + "X"] = x;
            state.Fields[name + "Y"] = y;
            state.Fields[name + "Z"] = z;
        }
    }

    public static void SetCameraTarget(CCameraMacro* p, float x, float y, float z)
    {
        SetVector(p, "Target", x, y, z);
    }

    public static void SetCameraPosition(CCameraMacro* p, float x, float y, float z)
    {
        SetVector(p, "Position", x, y, z);
    }

    public static void SetCameraRotation(CCameraMacro* p, float x, float y, float z, float w)
    {
        SetVector(p, "Rotation", x, y, z);
        MacroState state = Module1.Macro(p);
        if (state != null)
        {
            state.Fields["RotationW"] = w;
        }
    }

    public static bool IsGroupMacroLocked(CGroupMacro* p)
    {
        MacroState state = Module1.Macro(p);
        return state != null && state.Flag("Locked");
    }

    /// <summary>A group macro is empty while it carries no parameters and no named values.</summary>
    public static bool IsGroupMacroEmpty(CGroupMacro* p)
    {
        MacroState state = Module1.Macro(p);
        return state == null || (state.Parameters.Value.Length == 0 && state.Texts.Count == 0 && state.Fields.Count == 0);
    }

    /// <summary>Opens the gesture-note panel: the default gesture-note macro.</summary>
    public static CGestureNoteMacro* CreateDefaultGestureNoteMacro()
    {
        return Module1.New<CGestureNoteMacro>(MacroType.GestureNote, "OpenGestureNote");
    }

    public static CGestureNoteMacro* CreateGestureNoteMacro()
    {
        return Module1.New<CGestureNoteMacro>(MacroType.GestureNote, "CloseGestureNote");
    }

    /// <summary>Whether the gesture note shows its points in space.</summary>
    public static bool IsGestureNoteVisible(CGestureNoteMacro* p)
    {
        MacroState state = Module1.Macro(p);
        return state != null && state.Flag("Visible");
    }

    public static void SetGestureNoteVisible(CGestureNoteMacro* p, bool bVisible)
    {
        MacroState state = Module1.Macro(p);
        if (state != null)
        {
            state.Fields["Visible"] = bVisible;
        }
    }
}
