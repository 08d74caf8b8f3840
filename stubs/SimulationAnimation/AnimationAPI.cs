// Stand-in for the native simulation-animation engine behind AnimationDesignerCLI: the animation
// session (CAnimationAPI). It works on the animation document it is given: record checks, reverse
// play, saving the document to its SA file, record settings, key frames along a path, and the
// conversion of a placement path into the engine's target path. Nothing is recorded from a screen.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using NS_SimulationAnimation;

/// <summary>
/// The animation session of one view.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct CAnimationAPI
{
    /// <summary>Target type of an instance (a placed part or assembly).</summary>
    public const int TARGET_INSTANCE = 0;

    private IntPtr m_hState;

    public static CAnimationAPI* CreateCAnimationAPI(int iVersion, int iOption)
    {
        AnimationAPIData data = new AnimationAPIData();
        data.m_iVersion = iVersion;
        data.m_iOption = iOption;
        return (CAnimationAPI*)data.m_pNative;
    }

    private AnimationAPIData Data
    {
        get { return EngineObject.Of<AnimationAPIData>(m_hState); }
    }

    public void SetSAManager(CSimulationAnimationManager* pSAManager)
    {
        Data.m_document = pSAManager == null ? null : EngineObject.Of<SAManagerData>(*(IntPtr*)pSAManager);
    }

    /// <summary>
    /// Whether the session can record now: record mode is on, a document is set and it is not
    /// playing.
    /// </summary>
    public bool OnRecord(int iRecordType)
    {
        AnimationAPIData data = Data;
        return data.RecStatus && data.m_document.m_state != PlayState.Playing;
    }

    /// <summary>
    /// Record mode is on while the record UI is shown and a document is set.
    /// </summary>
    public bool GetRecStatus()
    {
        return Data.RecStatus;
    }

    public bool GetShowRecUI()
    {
        return Data.m_bShowRecUI;
    }

    public void SetShowRecUI(bool bShow)
    {
        Data.m_bShowRecUI = bShow;
    }

    /// <summary>
    /// Whether the document is a multi-stage (process) animation.
    /// </summary>
    public bool GetEvaluateFlag()
    {
        SAManagerData document = Data.m_document;
        return document != null && document.m_stepManager.m_processManagers.Count > 0;
    }

    /// <summary>
    /// Whether key frames are joined by straight lines rather than curves.
    /// </summary>
    public bool GetLinear()
    {
        return Data.m_bLinear;
    }

    /// <summary>
    /// Reverse play is the document's setting; without a document it is off.
    /// </summary>
    public bool bIsReversePlay()
    {
        SAManagerData document = Data.m_document;
        return document != null && document.m_bReversePlay;
    }

    public void SetReversePlay(bool bReverse)
    {
        SAManagerData document = Data.m_document;
        if (document != null)
        {
            document.m_bReversePlay = bReverse;
        }
    }

    /// <summary>
    /// Writes the document to its SA file: 0 when written, 1 without a document, 2 when the
    /// document has no file path, 3 when the file cannot be written.
    /// </summary>
    public int SaveSAFile()
    {
        SAManagerData document = Data.m_document;
        if (document == null)
        {
            return 1;
        }
        if (document.m_saFilePath.Value == "")
        {
            return 2;
        }
        return SAFile.WriteFile(document, null, document.m_saFilePath.Value) ? 0 : 3;
    }

    public bool SAFilePathNameIsEmpty()
    {
        SAManagerData document = Data.m_document;
        return document == null || document.m_saFilePath.Value == "";
    }

    /// <summary>
    /// Saves the SA file when auto save is on; true when it was written.
    /// </summary>
    public bool AutoSaveSAFile()
    {
        return Data.m_bAutoSave && SaveSAFile() == 0;
    }

    public bool GetAutoSave()
    {
        return Data.m_bAutoSave;
    }

    public void SetAutoSave(bool bAutoSave)
    {
        Data.m_bAutoSave = bAutoSave;
    }

    /// <summary>
    /// Ticks between two key frames the session makes by itself.
    /// </summary>
    public int GetAutoKeyFrameNum()
    {
        return Data.m_autoKeyFrameNum;
    }

    public void SetAutoKeyFrameNum(int iNum)
    {
        Data.m_autoKeyFrameNum = iNum;
    }

    /// <summary>
    /// Records a colour wink (fDelay seconds, iTimes blinks) when the session can record; returns
    /// the number of colour winks the session has recorded, 0 when it cannot record.
    /// </summary>
    public int onSARecColorWinkMaxTimes(float fDelay, int iTimes)
    {
        AnimationAPIData data = Data;
        if (!OnRecord(0))
        {
            return 0;
        }
        data.m_colorWinks.Add(new KeyValuePair<float, int>(fDelay, iTimes));
        return data.m_colorWinks.Count;
    }

    /// <summary>
    /// Hands the current key frame data to the key editor; the session counts the hand-overs.
    /// </summary>
    public void SendKeyEditorData()
    {
        Data.m_keyEditorUpdates++;
    }

    /// <summary>
    /// Adds an empty behaviour action to the document; null without a document.
    /// </summary>
    public CSBehaviorAction* NewBehaviorAction()
    {
        SAManagerData document = Data.m_document;
        if (document == null)
        {
            return null;
        }
        return (CSBehaviorAction*)document.NewAction().m_pNative;
    }

    /// <summary>
    /// Writes camera key frames along a path into pExecution: one per position, the auto key
    /// frame number of ticks apart from the action's current tick on. A key frame holds the
    /// position, the rotation (the last one given is reused when there are fewer rotations than
    /// positions), the zoom, the window size and the centre. bReplace first removes the
    /// animation's key frames; bClose returns to the first position at the end. Returns the
    /// number of key frames written (0 for a locked or missing animation).
    /// </summary>
    public int AddCameraPosRotFollowPathKeyFrame(AniPoint* pCenter, AniPoint* pPositions, int iPositionCount,
        float* pRotations, int iRotationCount, float fZoom, float* pIntWind, bool bReplace, int iPathID,
        CSAnimation* pExecution, bool bClose)
    {
        if (pExecution == null)
        {
            return 0;
        }
        AnimationData animation = EngineObject.Of<AnimationData>(*(IntPtr*)pExecution);
        if (animation.IsAnyLocked)
        {
            return 0;
        }
        if (bReplace)
        {
            animation.m_keyFrames.Clear();
        }
        int iStep = Data.m_autoKeyFrameNum;
        int iStart = animation.m_owner == null ? animation.FirstTick : (int)Math.Round(animation.m_owner.m_currentTick);
        int iCount = bClose && iPositionCount > 1 ? iPositionCount + 1 : iPositionCount;
        for (int i = 0; i < iCount; i++)
        {
            int iPoint = i % iPositionCount;
            float[] rotation = { 0, 0, 0, 1 };
            if (iRotationCount > 0)
            {
                int iRotation = Math.Min(iPoint, iRotationCount - 1);
                rotation = new[] { pRotations[iRotation * 4], pRotations[iRotation * 4 + 1], pRotations[iRotation * 4 + 2], pRotations[iRotation * 4 + 3] };
            }
            animation.m_keyFrames[iStart + i * iStep] = new[]
            {
                pPositions[iPoint].x, pPositions[iPoint].y, pPositions[iPoint].z,
                rotation[0], rotation[1], rotation[2], rotation[3],
                fZoom, pIntWind == null ? 0 : pIntWind[0], pIntWind == null ? 0 : pIntWind[1],
                pCenter->x, pCenter->y, pCenter->z
            };
        }
        return iCount;
    }

    /// <summary>
    /// Turns a placement path ("0|12|31") into the engine's target path: for an instance,
    /// "PLCID:" followed by the ids written in base iRadix ("PLCID:0|c|1f" for 16); other
    /// segments stay as they are. Other target types keep the path.
    /// </summary>
    public char* ConvertPlcPathToSAPlcPath(char* pPlcPath, int iRadix, int iTargetType)
    {
        string plcPath = NativeText.Read(pPlcPath);
        if (iTargetType == TARGET_INSTANCE)
        {
            string[] segments = plcPath.Split('|');
            for (int i = 0; i < segments.Length; i++)
            {
                ulong id;
                if (ulong.TryParse(segments[i], out id))
                {
                    segments[i] = InRadix(id, iRadix);
                }
            }
            plcPath = "PLCID:" + string.Join("|", segments);
        }
        AnimationAPIData data = Data;
        data.m_saPlcPath.Value = plcPath;
        return data.m_saPlcPath.Pointer;
    }

    private static string InRadix(ulong value, int iRadix)
    {
        if (iRadix < 2 || iRadix > 36)
        {
            iRadix = 10;
        }
        const string digits = "0123456789abcdefghijklmnopqrstuvwxyz";
        StringBuilder text = new StringBuilder();
        do
        {
            text.Insert(0, digits[(int)(value % (ulong)iRadix)]);
            value /= (ulong)iRadix;
        }
        while (value > 0);
        return text.ToString();
    }
}

namespace NS_SimulationAnimation
{
    internal sealed class AnimationAPIData : EngineObject
    {
        internal readonly List<KeyValuePair<float, int>> m_colorWinks = new List<KeyValuePair<float, int>>();
        internal readonly NativeText m_saPlcPath = new NativeText();
        internal SAManagerData m_document;
        internal int m_iVersion;
        internal int m_iOption;
        internal bool m_bShowRecUI;
        internal bool m_bAutoSave;
        internal bool m_bLinear;
        internal int m_autoKeyFrameNum = 10;
        internal int m_keyEditorUpdates;

        internal bool RecStatus
        {
            get { return m_bShowRecUI && m_document != null; }
        }
    }
}
