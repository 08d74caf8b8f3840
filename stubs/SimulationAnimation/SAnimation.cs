// Stand-in for the native simulation-animation engine behind AnimationDesignerCLI: animations
// (CSAnimation), their timelines and timeline ranges, target objects and behaviour actions. An
// animation is a target path plus key frames (tick -> values) kept as plain state; the editing
// operations (copy, delete, mirror, reverse, slice) rewrite those key frames. Nothing is shown.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using NS_SimulationAnimation;

/// <summary>
/// An animation of one target object.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct CSAnimation
{
    private IntPtr m_hState;

    private AnimationData Data
    {
        get { return EngineObject.Of<AnimationData>(m_hState); }
    }

    public char* GetName()
    {
        return Data.m_name.Pointer;
    }

    public STargetObject* GetTarget()
    {
        return (STargetObject*)Data.m_target.m_pNative;
    }

    public CSTimeline* GetTimeline()
    {
        return (CSTimeline*)Data.m_timeline.m_pNative;
    }

    public bool IsExpanded()
    {
        return Data.m_bExpanded;
    }

    public void SetExpanded(bool bExpanded)
    {
        Data.m_bExpanded = bExpanded;
    }

    public int GetFirstTick()
    {
        return Data.FirstTick;
    }

    public int GetLastTick()
    {
        return Data.LastTick;
    }

    public bool IsLocked(bool bStep)
    {
        return Data.m_locked[bStep ? 1 : 0];
    }

    public void SetLockedStatus(bool bLock, bool bStep)
    {
        Data.m_locked[bStep ? 1 : 0] = bLock;
    }

    /// <summary>
    /// Reverses the key frames in time; returns how many were rewritten (0 when locked or when
    /// there are fewer than two).
    /// </summary>
    public int Reversion(bool bStep)
    {
        return Data.Reversion(bStep);
    }

    /// <summary>
    /// Mirrors the motion before iTick about iTick; returns the number of key frames added.
    /// </summary>
    public int MirrorImageSingle(int iTick)
    {
        AnimationData data = Data;
        if (data.IsAnyLocked)
        {
            return 0;
        }
        return data.MirrorAbout(data.FirstTick, iTick);
    }

    /// <summary>
    /// Appends the mirror image of the whole animation after its last tick, so it plays back to
    /// its start; returns the number of key frames added.
    /// </summary>
    public int MirrorImage(bool bStep)
    {
        AnimationData data = Data;
        if (data.m_locked[bStep ? 1 : 0])
        {
            return 0;
        }
        return data.MirrorAbout(data.FirstTick, data.LastTick);
    }

    /// <summary>
    /// Mirrors the key frames of the range (key frame indices) about its end key frame; the key
    /// frames after the range move on to make room. Returns the number of key frames added.
    /// </summary>
    public int MirrorImageSelect(CTimeLineRange* pRange)
    {
        AnimationData data = Data;
        if (data.IsAnyLocked || pRange == null)
        {
            return 0;
        }
        int[] ticks = data.m_keyFrames.Keys.ToArray();
        int iBegin = pRange->GetBeginKeyFrameIndex();
        int iEnd = pRange->GetEndKeyFrameIndex();
        if (iBegin < 0 || iEnd >= ticks.Length || iBegin >= iEnd)
        {
            return 0;
        }
        return data.MirrorAbout(ticks[iBegin], ticks[iEnd]);
    }

    /// <summary>
    /// Copies the key frame at iSrcTick to iTargetTick, replacing what is there.
    /// </summary>
    public void CopyKeyFrame(int iSrcTick, int iTargetTick)
    {
        AnimationData data = Data;
        float[] values;
        if (!data.IsAnyLocked && data.m_keyFrames.TryGetValue(iSrcTick, out values))
        {
            data.m_keyFrames[iTargetTick] = (float[])values.Clone();
        }
    }

    public void DeleteKeyFrames(int iTick)
    {
        AnimationData data = Data;
        if (!data.IsAnyLocked)
        {
            data.m_keyFrames.Remove(iTick);
        }
    }

    /// <summary>
    /// An animation can be sliced when it is unlocked and has a key frame between its first and
    /// last one.
    /// </summary>
    public bool IsCanSlice()
    {
        AnimationData data = Data;
        return !data.IsAnyLocked && data.m_keyFrames.Count >= 3;
    }

    /// <summary>
    /// Splits the animation at its inner key frames: it keeps the first segment, and each later
    /// segment becomes a new animation of the same target, placed after it in the action.
    /// </summary>
    public bool Slice()
    {
        if (!IsCanSlice())
        {
            return false;
        }
        AnimationData data = Data;
        int[] ticks = data.m_keyFrames.Keys.ToArray();
        int iInsertAt = data.m_owner == null ? -1 : data.m_owner.m_animations.IndexOf(data) + 1;
        for (int i = 1; i < ticks.Length - 1; i++)
        {
            AnimationData segment = new AnimationData();
            segment.m_name.Value = data.m_name.Value + "_" + i;
            segment.m_target.m_path.Value = data.m_target.m_path.Value;
            segment.m_keyFrames[ticks[i]] = (float[])data.m_keyFrames[ticks[i]].Clone();
            segment.m_keyFrames[ticks[i + 1]] = (float[])data.m_keyFrames[ticks[i + 1]].Clone();
            if (data.m_owner != null)
            {
                segment.m_owner = data.m_owner;
                data.m_owner.m_animations.Insert(iInsertAt++, segment);
            }
        }
        for (int i = 2; i < ticks.Length; i++)
        {
            data.m_keyFrames.Remove(ticks[i]);
        }
        return true;
    }

    public bool GetCollisionFlg()
    {
        return Data.m_bCollision;
    }

    public void SetCollisionFlg(bool bCollisionFlg)
    {
        Data.m_bCollision = bCollisionFlg;
    }

    public int GetLoop(bool bSteps)
    {
        return Data.m_loop[bSteps ? 1 : 0];
    }

    public void SetLoop(int iLoop, bool bSteps)
    {
        Data.m_loop[bSteps ? 1 : 0] = iLoop;
    }

    public NS_SimulationAnimation.CSBehaviorAction* GetBehaviorAction()
    {
        AnimationData data = Data;
        return data.m_owner == null ? null : (NS_SimulationAnimation.CSBehaviorAction*)data.m_owner.m_pNative;
    }

    /// <summary>
    /// Prepares execution: the owning action's current tick goes to this animation's first tick.
    /// </summary>
    public void InitExecuteAnimationData()
    {
        AnimationData data = Data;
        if (data.m_owner != null)
        {
            data.m_owner.m_currentTick = data.FirstTick;
        }
    }

    //-----------
    // path animation (an animation that moves its target along a stored path)
    //-----------

    public int GetPathID()
    {
        return Data.m_pathID;
    }

    public int GetReverse()
    {
        return Data.m_reverse;
    }

    public int GetSpan()
    {
        return Data.m_span;
    }

    public int GetOffset()
    {
        return Data.m_offset;
    }

    public AniPoint GetUpDirection()
    {
        return Data.m_up;
    }

    /// <summary>
    /// The animation that carries the key frames executing this path animation; it is created in
    /// the same action, for the same target, the first time it is asked for.
    /// </summary>
    public CSAnimation* GetExecuteAnimation()
    {
        AnimationData data = Data;
        if (data.m_execute == null)
        {
            data.m_execute = new AnimationData();
            data.m_execute.m_name.Value = data.m_name.Value;
            data.m_execute.m_target.m_path.Value = data.m_target.m_path.Value;
            if (data.m_owner != null)
            {
                data.m_owner.Add(data.m_execute);
            }
        }
        return (CSAnimation*)data.m_execute.m_pNative;
    }
}

/// <summary>
/// The timeline of one animation.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct CSTimeline
{
    private IntPtr m_hState;
}

/// <summary>
/// A selected range of a timeline, as key frame indices.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct CTimeLineRange
{
    private IntPtr m_hState;

    private TimeLineRangeData Data
    {
        get { return EngineObject.Of<TimeLineRangeData>(m_hState); }
    }

    public int GetBeginKeyFrameIndex()
    {
        return Data.m_iBegin;
    }

    public int GetEndKeyFrameIndex()
    {
        return Data.m_iEnd;
    }
}

namespace NS_SimulationAnimation
{
    /// <summary>
    /// The object an animation drives, named by its path ("PLCID:..." for an instance,
    /// "CAMERA:..." for the camera).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct STargetObject
    {
        private IntPtr m_hState;

        public char* GetPath()
        {
            return EngineObject.Of<TargetData>(m_hState).m_path.Pointer;
        }
    }

    /// <summary>
    /// A behaviour action: the animations that play together, and the tick they stand at.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct CSBehaviorAction
    {
        private IntPtr m_hState;

        private BehaviorActionData Data
        {
            get { return EngineObject.Of<BehaviorActionData>(m_hState); }
        }

        public float GetCurrentTick()
        {
            return Data.m_currentTick;
        }

        public void SetCurrentTick(float fTick)
        {
            Data.m_currentTick = fTick;
        }

        /// <summary>
        /// The last tick over all animations of the action (0 when it has none).
        /// </summary>
        public int GetAllAniLastTick()
        {
            return Data.AllAniLastTick;
        }
    }

    internal sealed class TargetData : EngineObject
    {
        internal readonly NativeText m_path = new NativeText();

        internal override void Release()
        {
            m_path.Free();
            base.Release();
        }
    }

    internal sealed class TimelineData : EngineObject
    {
        internal readonly AnimationData m_animation;

        internal TimelineData(AnimationData animation)
        {
            m_animation = animation;
        }
    }

    internal sealed class TimeLineRangeData : EngineObject
    {
        internal int m_iBegin;
        internal int m_iEnd;
    }

    internal sealed class AnimationData : EngineObject
    {
        internal readonly NativeText m_name = new NativeText();
        internal readonly TargetData m_target = new TargetData();
        internal readonly TimelineData m_timeline;
        internal readonly SortedDictionary<int, float[]> m_keyFrames = new SortedDictionary<int, float[]>();
        internal readonly bool[] m_locked = new bool[2];
        internal readonly int[] m_loop = new int[2];
        internal BehaviorActionData m_owner;
        internal bool m_bExpanded;
        internal bool m_bCollision;

        // Path animation data; m_bPath marks an animation that follows the path m_pathID.
        internal bool m_bPath;
        internal int m_pathID;
        internal int m_reverse;
        internal int m_span;
        internal int m_offset;
        internal AniPoint m_up;
        internal AnimationData m_execute;

        internal AnimationData()
        {
            m_timeline = new TimelineData(this);
        }

        internal int FirstTick
        {
            get { return m_keyFrames.Count == 0 ? 0 : m_keyFrames.Keys.First(); }
        }

        internal int LastTick
        {
            get { return m_keyFrames.Count == 0 ? 0 : m_keyFrames.Keys.Last(); }
        }

        internal bool IsAnyLocked
        {
            get { return m_locked[0] || m_locked[1]; }
        }

        internal int Reversion(bool bStep)
        {
            if (m_locked[bStep ? 1 : 0] || m_keyFrames.Count < 2)
            {
                return 0;
            }
            int iFirst = FirstTick;
            int iLast = LastTick;
            KeyValuePair<int, float[]>[] frames = m_keyFrames.ToArray();
            m_keyFrames.Clear();
            foreach (KeyValuePair<int, float[]> frame in frames)
            {
                m_keyFrames[iFirst + iLast - frame.Key] = frame.Value;
            }
            return frames.Length;
        }

        /// <summary>
        /// Mirrors the key frames in [iFrom, iPivot) about iPivot. Key frames after iPivot move on
        /// by the mirrored length first. Returns the number of key frames added.
        /// </summary>
        internal int MirrorAbout(int iFrom, int iPivot)
        {
            KeyValuePair<int, float[]>[] mirrored = m_keyFrames.Where(f => f.Key >= iFrom && f.Key < iPivot).ToArray();
            if (mirrored.Length == 0)
            {
                return 0;
            }
            int iShift = iPivot - iFrom;
            KeyValuePair<int, float[]>[] later = m_keyFrames.Where(f => f.Key > iPivot).ToArray();
            foreach (KeyValuePair<int, float[]> frame in later)
            {
                m_keyFrames.Remove(frame.Key);
            }
            foreach (KeyValuePair<int, float[]> frame in later)
            {
                m_keyFrames[frame.Key + iShift] = frame.Value;
            }
            foreach (KeyValuePair<int, float[]> frame in mirrored)
            {
                m_keyFrames[2 * iPivot - frame.Key] = (float[])frame.Value.Clone();
            }
            return mirrored.Length;
        }

        internal AnimationData Copy()
        {
            AnimationData copy = new AnimationData();
            copy.m_name.Value = m_name.Value;
            copy.m_target.m_path.Value = m_target.m_path.Value;
            foreach (KeyValuePair<int, float[]> frame in m_keyFrames)
            {
                copy.m_keyFrames[frame.Key] = (float[])frame.Value.Clone();
            }
            Array.Copy(m_locked, copy.m_locked, 2);
            Array.Copy(m_loop, copy.m_loop, 2);
            copy.m_bExpanded = m_bExpanded;
            copy.m_bCollision = m_bCollision;
            copy.m_bPath = m_bPath;
            copy.m_pathID = m_pathID;
            copy.m_reverse = m_reverse;
            copy.m_span = m_span;
            copy.m_offset = m_offset;
            copy.m_up = m_up;
            return copy;
        }

        internal override void Release()
        {
            m_name.Free();
            m_target.Release();
            m_timeline.Release();
            base.Release();
        }
    }

    internal sealed class BehaviorActionData : EngineObject
    {
        internal readonly List<AnimationData> m_animations = new List<AnimationData>();
        internal int m_id;
        internal float m_currentTick;

        internal int AllAniLastTick
        {
            get { return m_animations.Count == 0 ? 0 : m_animations.Max(a => a.LastTick); }
        }

        internal int AllAniFirstTick
        {
            get { return m_animations.Count == 0 ? 0 : m_animations.Min(a => a.FirstTick); }
        }

        internal void Add(AnimationData animation)
        {
            animation.m_owner = this;
            m_animations.Add(animation);
        }

        internal void Remove(AnimationData animation)
        {
            m_animations.Remove(animation);
            animation.Release();
        }

        internal BehaviorActionData Copy(int iNewID)
        {
            BehaviorActionData copy = new BehaviorActionData();
            copy.m_id = iNewID;
            copy.m_currentTick = m_currentTick;
            foreach (AnimationData animation in m_animations)
            {
                copy.Add(animation.Copy());
            }
            for (int i = 0; i < m_animations.Count; i++)
            {
                int iExecute = m_animations.IndexOf(m_animations[i].m_execute);
                if (iExecute >= 0)
                {
                    copy.m_animations[i].m_execute = copy.m_animations[iExecute];
                }
            }
            return copy;
        }

        internal override void Release()
        {
            foreach (AnimationData animation in m_animations)
            {
                animation.Release();
            }
            m_animations.Clear();
            base.Release();
        }
    }
}
