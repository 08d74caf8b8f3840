// Stand-in for the native conferencing library ("TeamWork") behind TeamWorkCLI: the native types
// the wrappers hold pointers to. The object types carry no fields of their own; the state behind
// each address lives in NativeHeap (Library.cs). ConfUserInfo and ChatMsgInfo are the records the
// library hands to the callbacks and the member list, read field by field by the wrappers.
using System;
using System.Runtime.InteropServices;

namespace TeamWork
{
    public struct CTeamWorkApi { }
    public struct CNotifyCB { }
    public struct CConferenceObject { }
    public struct CMacrosManager { }
    public struct CMacroFactory { }

    public struct CMacro { }
    public struct CCameraMacro { }
    public struct CViewMacro { }
    public struct CSceneMacro { }
    public struct CGroupMacro { }
    public struct CGestureNoteMacro { }
    public struct CSectionMacro { }
    public struct CTextNoteMacro { }
    public struct CSequenceNoteMacro { }
    public struct CMeasureDistanceMacro { }
    public struct CMarkMacro { }
    public struct CMeasureAngleMacro { }
    public struct CSetRenderModeMacro { }
    public struct CMenuMacro { }
    public struct CFileMacro { }
    public struct CExplosionMacro { }
    public struct CShapeMacro { }
    public struct CWalkThroughMacro { }
    public struct CAnimationMacro { }

    /// <summary>The kind of a macro, as GetMacroType reports it.</summary>
    public enum MacroType
    {
        Macro = 0,
        Camera,
        View,
        Scene,
        Group,
        GestureNote,
        Section,
        TextNote,
        SequenceNote,
        MeasureDistance,
        Mark,
        MeasureAngle,
        SetRenderMode,
        Menu,
        File,
        Explosion,
        Shape,
        WalkThrough,
        Animation,
    }

    /// <summary>The events a notify sink hands to its registered callbacks.</summary>
    public enum NotifyType
    {
        JoinConference,
        LeaveConference,
        CloseConference,
        GetEachConference,
        RemoveClosedConf,
        ReceiveMacro,
        ShowOperationDesc,
        AddUser,
        RemoveUser,
        ModifyUser,
        ReceiveChatMsg,
        GetFileMD5,
    }

    /// <summary>Role bits of a member (ConfUserInfo.userRole): bit n stands for role value n of SetUserRole.</summary>
    public static class UserRole
    {
        public const uint RT_ROLE_ATTENDEE = 1u << 0;
        public const uint RT_ROLE_HOST = 1u << 1;
        public const uint RT_ROLE_PRESENTOR = 1u << 2;
    }

    /// <summary>Audio state of a member (ConfUserInfo.audioState).</summary>
    public static class AudioState
    {
        public const int AUDIO_CLOSED = 0;
        public const int AUDIO_OPENED = 1;
    }

    /// <summary>Results of the library calls; 0 is success.</summary>
    public static class TeamWorkError
    {
        public const int TW_OK = 0;
        public const int TW_ERR_NOT_INIT = -1;
        public const int TW_ERR_NO_CONFERENCE = -2;
        public const int TW_ERR_WRONG_PASSWORD = -3;
        public const int TW_ERR_IN_CONFERENCE = -4;
        public const int TW_ERR_CONFERENCE_HELD = -5;
        public const int TW_ERR_NOT_IN_CONFERENCE = -6;
        public const int TW_ERR_NOT_HOST = -7;
        public const int TW_ERR_NO_USER = -8;
        public const int TW_ERR_BAD_ARGUMENT = -9;
        public const int TW_ERR_FORBIDDEN = -10;
    }

    /// <summary>One member of a conference.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct ConfUserInfo
    {
        public NativeWString userName;
        public uint userID;
        public uint userRole;
        public int audioState;
        public uint* pChannelIDs;
        public int nChannelCount;
    }

    /// <summary>One chat message; the chat callback gets the address of a slot that holds its address.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ChatMsgInfo
    {
        public NativeWString userName;
        public int userID;
        public NativeWString strMsg;
        public int bIsPublic;
    }
}

/// <summary>A native wide string: its characters (zero-terminated) and their count.</summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct NativeWString
{
    internal char* m_pData;
    internal int m_nLength;
}
