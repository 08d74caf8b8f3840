// Stand-in for the native simulation-animation engine behind AnimationDesignerCLI: the animation
// document (CSimulationAnimationManager) with its behaviour actions, play settings, path store and
// callbacks; the step manager (CAnimationStepManager) with its processes (CProcessManager, child
// animations CChildAnimation) and steps (CProcess). There is no frame clock: a play runs through to
// its end at once, moving the actions' ticks and calling the update-view and play-end callbacks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace NS_SimulationAnimation
{
    public unsafe delegate void UpdateViewCallback(CSBehaviorAction* pBehaviorAction, void* pInstance);

    public unsafe delegate void PlayEndCallback(CSBehaviorAction* pBehaviorAction, void* pInstance);

    /// <summary>
    /// An animation document.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct CSimulationAnimationManager
    {
        private IntPtr m_hState;

        public static CSimulationAnimationManager* Create()
        {
            return (CSimulationAnimationManager*)new SAManagerData().m_pNative;
        }

        private SAManagerData Data
        {
            get { return EngineObject.Of<SAManagerData>(m_hState); }
        }

        /// <summary>
        /// Empties the document and keeps its file path; an empty name becomes the file's name.
        /// </summary>
        public void InitData()
        {
            Data.InitData();
        }

        /// <summary>
        /// Empties the document and forgets its name and paths; a play is stopped.
        /// </summary>
        public void ClearData()
        {
            SAManagerData data = Data;
            data.ClearContent();
            data.m_name.Value = "";
            data.m_saFilePath.Value = "";
            data.m_tempFilePath.Value = "";
            data.m_state = PlayState.Stopped;
        }

        public bool ReadFromData(char* pData)
        {
            return SAFile.Read(Data, NativeText.Read(pData));
        }

        public bool ReadFromFile(char* pFilePath)
        {
            string text;
            try
            {
                text = System.IO.File.ReadAllText(NativeText.Read(pFilePath));
            }
            catch (Exception)
            {
                return false;
            }
            return SAFile.Read(Data, text);
        }

        public bool WriteToFile(char* pFilePath)
        {
            return SAFile.WriteFile(Data, null, NativeText.Read(pFilePath));
        }

        public void SetSAFilePath(char* pFilePath)
        {
            Data.m_saFilePath.Value = NativeText.Read(pFilePath);
        }

        public void SetName(char* pName)
        {
            Data.m_name.Value = NativeText.Read(pName);
        }

        public void SetTempFilePath(char* pFilePath)
        {
            Data.m_tempFilePath.Value = NativeText.Read(pFilePath);
        }

        public bool HasAnimations()
        {
            return Data.m_actions.Any(a => a.m_animations.Count > 0);
        }

        public CAniPathManager* GetPathManager()
        {
            return (CAniPathManager*)Data.m_pathManager.m_pNative;
        }

        public void ClearPath()
        {
            Data.m_pathManager.Clear();
        }

        public CAnimationStepManager* GetAnimationStepManager()
        {
            return (CAnimationStepManager*)Data.m_stepManager.m_pNative;
        }

        public CAnimationCallBack* GetAnimationCallBack()
        {
            return (CAnimationCallBack*)Data.m_callBack.m_pNative;
        }

        public int GetPathAnimationCount()
        {
            return Data.PathAnimations().Count;
        }

        public CSAnimation* GetPathAnimationAt(int iIndex)
        {
            List<AnimationData> animations = Data.PathAnimations();
            if (iIndex < 0 || iIndex >= animations.Count)
            {
                return null;
            }
            return (CSAnimation*)animations[iIndex].m_pNative;
        }

        /// <summary>
        /// Removes every path animation; their execution animations stay.
        /// </summary>
        public void DeletePathAnimation()
        {
            foreach (AnimationData animation in Data.PathAnimations())
            {
                animation.m_owner.Remove(animation);
            }
        }

        /// <summary>
        /// Plays every behaviour action of the document by time; step mode is the step manager's
        /// play of the current step.
        /// </summary>
        public void PlayAnimation(int iPlayMode, bool bReverse, bool bChangeProcess)
        {
            SAManagerData data = Data;
            if (iPlayMode == CAnimationStepManager.PLAY_MODE_STEP)
            {
                GetAnimationStepManager()->PlayAnimation(iPlayMode, bReverse, bChangeProcess);
                return;
            }
            data.Play(new List<BehaviorActionData>(data.m_actions), bReverse);
        }

        public void StopAnimation()
        {
            Data.m_state = PlayState.Stopped;
        }

        public void PauseAnimation()
        {
            SAManagerData data = Data;
            if (data.m_state == PlayState.Playing)
            {
                data.m_state = PlayState.Paused;
            }
        }

        public bool IsPlaying()
        {
            return Data.m_state == PlayState.Playing;
        }

        public bool IsPauseState()
        {
            return Data.m_state == PlayState.Paused;
        }

        public void SetLoadChildrenAnimationWhenOpen(bool bLoad)
        {
            Data.m_bLoadChildren = bLoad;
        }

        public bool GetReversePlay()
        {
            return Data.m_bReversePlay;
        }

        public void SetReversePlay(bool bReverse)
        {
            Data.m_bReversePlay = bReverse;
        }

        public bool GetContinuousPlay()
        {
            return Data.m_bContinuousPlay;
        }

        public void SetContinuousPlay(bool bContinuous)
        {
            Data.m_bContinuousPlay = bContinuous;
        }

        public int GetCollisionDelay()
        {
            return Data.m_collisionDelay;
        }

        /// <summary>
        /// The collision check interval in milliseconds, kept within [1, 1000].
        /// </summary>
        public void SetCollisionDelay(int iDelay)
        {
            Data.m_collisionDelay = Math.Max(1, Math.Min(1000, iDelay));
        }

        public bool IsStopPlayAfterCollision()
        {
            return Data.m_bStopPlayAfterCollision;
        }

        public void SetStopPlayAfterCollision(bool bStop)
        {
            Data.m_bStopPlayAfterCollision = bStop;
        }

        public bool IsPlayImage()
        {
            return Data.m_bPlayImage;
        }

        public void SetPlayImage(bool bPlay)
        {
            Data.m_bPlayImage = bPlay;
        }

        public bool IsClearClipPlane()
        {
            return Data.m_bClearClipPlane;
        }

        public void SetClearClipPlaneStatus(bool bClear)
        {
            Data.m_bClearClipPlane = bClear;
        }

        public bool IsCameraPlay()
        {
            return Data.m_bCameraPlay;
        }

        public void SetCameraPlay(bool bPlay)
        {
            Data.m_bCameraPlay = bPlay;
        }

        public bool IsPositionPlay()
        {
            return Data.m_bPositionPlay;
        }

        public void SetPositionPlay(bool bPlay)
        {
            Data.m_bPositionPlay = bPlay;
        }

        public bool IsVisiblePlay()
        {
            return Data.m_bVisiblePlay;
        }

        public void SetVisiblePlay(bool bPlay)
        {
            Data.m_bVisiblePlay = bPlay;
        }

        public bool IsColorPlay()
        {
            return Data.m_bColorPlay;
        }

        public void SetColorPlay(bool bPlay)
        {
            Data.m_bColorPlay = bPlay;
        }

        public bool IsClipPlay()
        {
            return Data.m_bClipPlay;
        }

        public void SetClipPlay(bool bPlay)
        {
            Data.m_bClipPlay = bPlay;
        }

        public bool IsSoundPlay()
        {
            return Data.m_bSoundPlay;
        }

        public void SetSoundPlay(bool bPlay)
        {
            Data.m_bSoundPlay = bPlay;
        }

        public bool IsCollisionPlay()
        {
            return Data.m_bCollisionPlay;
        }

        public void SetCollisionPlay(bool bPlay)
        {
            Data.m_bCollisionPlay = bPlay;
        }

        public bool IsShowTrochoid()
        {
            return Data.m_bShowTrochoid;
        }

        public void SetShowTrochoid(bool bShow)
        {
            Data.m_bShowTrochoid = bShow;
        }

        public float GetAnimationPlaySpeed()
        {
            return Data.m_playSpeed;
        }

        public void SetAnimationPlaySpeed(float fSpeed)
        {
            Data.m_playSpeed = fSpeed;
        }
    }

    /// <summary>
    /// The processes of a document and the play by process and step.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct CAnimationStepManager
    {
        public const int PLAY_MODE_TIME = 0;
        public const int PLAY_MODE_STEP = 1;

        private IntPtr m_hState;

        private StepManagerData Data
        {
            get { return EngineObject.Of<StepManagerData>(m_hState); }
        }

        public int GetPlayMode()
        {
            return Data.m_playMode;
        }

        public void SetPlayMode(int iPlayMode)
        {
            Data.m_playMode = iPlayMode;
        }

        /// <summary>
        /// Adds a process under pParent, or at the top when pParent is null.
        /// </summary>
        public CProcessManager* AddProcessManager(int iID, char* pName, CProcessManager* pParent)
        {
            StepManagerData data = Data;
            ProcessManagerData process = new ProcessManagerData();
            process.m_owner = data;
            process.m_id = iID;
            process.m_name.Value = NativeText.Read(pName);
            if (pParent == null)
            {
                data.m_processManagers.Add(process);
            }
            else
            {
                ProcessManagerData parent = pParent->Data;
                process.m_parent = parent;
                parent.m_children.Add(process);
            }
            return (CProcessManager*)process.m_pNative;
        }

        public int GetProcessManagerCount()
        {
            return Data.m_processManagers.Count;
        }

        public CProcessManager* GetProcessManagerByIndex(int iIndex)
        {
            List<ProcessManagerData> processes = Data.m_processManagers;
            if (iIndex < 0 || iIndex >= processes.Count)
            {
                return null;
            }
            return (CProcessManager*)processes[iIndex].m_pNative;
        }

        public CProcessManager* GetProcessManagerByID(int iID)
        {
            ProcessManagerData process = Data.AllProcessManagers().FirstOrDefault(p => p.m_id == iID);
            return process == null ? null : (CProcessManager*)process.m_pNative;
        }

        public CProcessManager* GetCurrentProcessManager()
        {
            ProcessManagerData process = Data.m_current;
            return process == null ? null : (CProcessManager*)process.m_pNative;
        }

        /// <summary>
        /// Makes the process current and its first step the current step (see
        /// CProcessManager.SetCurProcessByID for the flags). Returns false for an unknown id.
        /// </summary>
        public bool SetCurProcessManagerByID(int iID, bool bApplyPreviousSteps, bool bRewindStep, bool bUpdateView)
        {
            ProcessManagerData process = Data.AllProcessManagers().FirstOrDefault(p => p.m_id == iID);
            if (process == null)
            {
                return false;
            }
            Data.m_current = process;
            if (process.m_processes.Count > 0)
            {
                process.SetCurrent(process.m_processes[0], bApplyPreviousSteps, bRewindStep, bUpdateView);
            }
            return true;
        }

        public CProcess* GetCurrentProcess()
        {
            ProcessManagerData process = Data.m_current;
            if (process == null || process.m_current == null)
            {
                return null;
            }
            return (CProcess*)process.m_current.m_pNative;
        }

        public CProcessManager* GetChildAnimationByPlcPath(char* pPlcPath)
        {
            string plcPath = NativeText.Read(pPlcPath);
            ProcessManagerData child = Data.AllProcessManagers().OfType<ChildAnimationData>().FirstOrDefault(c => c.m_plcPath.Value == plcPath);
            return child == null ? null : (CProcessManager*)child.m_pNative;
        }

        public CProcess* FindProcessByAnimationID(int iBehaviorActionID)
        {
            foreach (ProcessManagerData process in Data.AllProcessManagers())
            {
                foreach (ProcessData step in process.m_processes)
                {
                    if (step.m_action != null && step.m_action.m_id == iBehaviorActionID)
                    {
                        return (CProcess*)step.m_pNative;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Time mode plays every step of the current process (the whole document when there is no
        /// current process); step mode plays the current step and, with bChangeProcess, then makes
        /// the next step current.
        /// </summary>
        public void PlayAnimation(int iPlayMode, bool bReverse, bool bChangeProcess)
        {
            StepManagerData data = Data;
            data.m_document.Play(data.Scope(iPlayMode), bReverse);
            ProcessManagerData process = data.m_current;
            if (iPlayMode == PLAY_MODE_STEP && bChangeProcess && process != null && process.m_current != null)
            {
                int iNext = process.m_processes.IndexOf(process.m_current) + 1;
                if (iNext < process.m_processes.Count)
                {
                    process.m_current = process.m_processes[iNext];
                }
            }
        }

        /// <summary>
        /// Puts the actions of the mode's scope back to their start (to their end when bReverse)
        /// and stops the play.
        /// </summary>
        public void Rewind(int iPlayMode, bool bReverse)
        {
            StepManagerData data = Data;
            foreach (BehaviorActionData action in data.Scope(iPlayMode))
            {
                action.m_currentTick = bReverse ? action.AllAniLastTick : action.AllAniFirstTick;
                data.m_document.m_callBack.UpdateView(action);
            }
            data.m_document.m_state = PlayState.Stopped;
        }

        /// <summary>
        /// Resumes a paused play where it stopped.
        /// </summary>
        public void Continue()
        {
            SAManagerData document = Data.m_document;
            if (document.m_state == PlayState.Paused)
            {
                document.Play(document.m_playing, document.m_bPlayingReverse);
            }
        }
    }

    /// <summary>
    /// A process: its steps and child processes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct CProcessManager
    {
        private IntPtr m_hState;

        internal ProcessManagerData Data
        {
            get { return EngineObject.Of<ProcessManagerData>(m_hState); }
        }

        public int GetID()
        {
            return Data.m_id;
        }

        public char* GetName()
        {
            return Data.m_name.Pointer;
        }

        public bool IsChildAnimation()
        {
            return Data is ChildAnimationData;
        }

        public CProcess* GetProcessByID(int iID)
        {
            ProcessData step = Data.m_processes.FirstOrDefault(p => p.m_id == iID);
            return step == null ? null : (CProcess*)step.m_pNative;
        }

        public int GetProcessCount()
        {
            return Data.m_processes.Count;
        }

        public CProcess* GetProcessByIndex(int iIndex)
        {
            List<ProcessData> steps = Data.m_processes;
            if (iIndex < 0 || iIndex >= steps.Count)
            {
                return null;
            }
            return (CProcess*)steps[iIndex].m_pNative;
        }

        public int GetChildProcessManagerCount()
        {
            return Data.m_children.Count;
        }

        public CProcessManager* GetChildProcessManagerByIndex(int iIndex)
        {
            List<ProcessManagerData> children = Data.m_children;
            if (iIndex < 0 || iIndex >= children.Count)
            {
                return null;
            }
            return (CProcessManager*)children[iIndex].m_pNative;
        }

        /// <summary>
        /// Makes the step current, and this process the current one. bApplyPreviousSteps puts the
        /// earlier steps' actions at their end, bRewindStep puts the step's action at its start,
        /// bUpdateView reports the step's action to the update-view callbacks. Returns false for
        /// an unknown id.
        /// </summary>
        public bool SetCurProcessByID(int iID, bool bApplyPreviousSteps, bool bRewindStep, bool bUpdateView)
        {
            ProcessManagerData data = Data;
            ProcessData step = data.m_processes.FirstOrDefault(p => p.m_id == iID);
            if (step == null)
            {
                return false;
            }
            data.SetCurrent(step, bApplyPreviousSteps, bRewindStep, bUpdateView);
            return true;
        }

        /// <summary>
        /// Copies the process (steps with their actions, and child processes) under pParent, with
        /// new ids.
        /// </summary>
        public CProcessManager* Clone(CProcessManager* pParent)
        {
            if (pParent == null)
            {
                return null;
            }
            ProcessManagerData parent = pParent->Data;
            int iNextID = parent.m_owner.AllProcessManagers().Max(p => p.m_id) + 1;
            ProcessManagerData copy = Data.Copy(parent.m_owner, ref iNextID);
            copy.m_parent = parent;
            parent.m_children.Add(copy);
            return (CProcessManager*)copy.m_pNative;
        }

        /// <summary>
        /// Writes this process alone, with the actions of its steps, as an animation file.
        /// </summary>
        public bool SaveAs(char* pFilePath)
        {
            ProcessManagerData data = Data;
            return SAFile.WriteFile(data.m_owner.m_document, data, NativeText.Read(pFilePath));
        }
    }

    /// <summary>
    /// A child animation: a process that was loaded from the animation file of one instance.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct CChildAnimation
    {
        private IntPtr m_hState;

        public char* GetSAFileName()
        {
            return EngineObject.Of<ChildAnimationData>(m_hState).m_saFileName.Pointer;
        }
    }

    /// <summary>
    /// A step of a process, playing one behaviour action.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct CProcess
    {
        private IntPtr m_hState;

        private ProcessData Data
        {
            get { return EngineObject.Of<ProcessData>(m_hState); }
        }

        public int GetID()
        {
            return Data.m_id;
        }

        public char* GetName()
        {
            return Data.m_name.Pointer;
        }

        public int GetProcessManagerID()
        {
            ProcessData data = Data;
            return data.m_manager == null ? -1 : data.m_manager.m_id;
        }

        /// <summary>
        /// The step's description text, shown while it plays.
        /// </summary>
        public char* GetDescription()
        {
            return Data.m_desc.Pointer;
        }

        /// <summary>
        /// The behaviour action the step plays; null when it has none.
        /// </summary>
        public CSBehaviorAction* GetBehaviorAction()
        {
            BehaviorActionData action = Data.m_action;
            return action == null ? null : (CSBehaviorAction*)action.m_pNative;
        }

        /// <summary>
        /// Copies the step, with a copy of its action, to the end of pParent under a new id.
        /// </summary>
        public CProcess* Clone(CProcessManager* pParent)
        {
            if (pParent == null)
            {
                return null;
            }
            ProcessManagerData parent = pParent->Data;
            ProcessData copy = Data.Copy(parent.m_owner.m_document, parent.m_processes.Count == 0 ? 0 : parent.m_processes.Max(p => p.m_id) + 1);
            copy.m_manager = parent;
            parent.m_processes.Add(copy);
            return (CProcess*)copy.m_pNative;
        }
    }

    /// <summary>
    /// The callbacks a document calls while playing.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct CAnimationCallBack
    {
        private IntPtr m_hState;

        public void AddUpdateViewCB(UpdateViewCallback pCallBack, void* pInstance)
        {
            EngineObject.Of<AnimationCallBackData>(m_hState).m_updateView.Add(new KeyValuePair<UpdateViewCallback, IntPtr>(pCallBack, (IntPtr)pInstance));
        }

        public void AddPlayEndCB(PlayEndCallback pCallBack, void* pInstance)
        {
            EngineObject.Of<AnimationCallBackData>(m_hState).m_playEnd.Add(new KeyValuePair<PlayEndCallback, IntPtr>(pCallBack, (IntPtr)pInstance));
        }
    }

    internal enum PlayState
    {
        Stopped,
        Playing,
        Paused
    }

    internal sealed unsafe class AnimationCallBackData : EngineObject
    {
        internal readonly List<KeyValuePair<UpdateViewCallback, IntPtr>> m_updateView = new List<KeyValuePair<UpdateViewCallback, IntPtr>>();
        internal readonly List<KeyValuePair<PlayEndCallback, IntPtr>> m_playEnd = new List<KeyValuePair<PlayEndCallback, IntPtr>>();

        internal void UpdateView(BehaviorActionData action)
        {
            foreach (KeyValuePair<UpdateViewCallback, IntPtr> callBack in m_updateView.ToArray())
            {
                callBack.Key((CSBehaviorAction*)action.m_pNative, (void*)callBack.Value);
            }
        }

        internal void PlayEnd(BehaviorActionData action)
        {
            foreach (KeyValuePair<PlayEndCallback, IntPtr> callBack in m_playEnd.ToArray())
            {
                callBack.Key((CSBehaviorAction*)action.m_pNative, (void*)callBack.Value);
            }
        }
    }

    internal sealed class SAManagerData : EngineObject
    {
        internal readonly NativeText m_name = new NativeText();
        internal readonly NativeText m_saFilePath = new NativeText();
        internal readonly NativeText m_tempFilePath = new NativeText();
        internal readonly List<BehaviorActionData> m_actions = new List<BehaviorActionData>();
        internal readonly StepManagerData m_stepManager;
        internal readonly AniPathManagerData m_pathManager = new AniPathManagerData();
        internal readonly AnimationCallBackData m_callBack = new AnimationCallBackData();

        internal bool m_bLoadChildren;
        internal bool m_bReversePlay;
        internal bool m_bContinuousPlay;
        internal int m_collisionDelay = 100;
        internal bool m_bStopPlayAfterCollision;
        internal bool m_bPlayImage;
        internal bool m_bClearClipPlane;
        internal bool m_bCameraPlay;
        internal bool m_bPositionPlay;
        internal bool m_bVisiblePlay;
        internal bool m_bColorPlay;
        internal bool m_bClipPlay;
        internal bool m_bSoundPlay;
        internal bool m_bCollisionPlay;
        internal bool m_bShowTrochoid;
        internal float m_playSpeed = 1.0f;

        internal PlayState m_state;
        internal List<BehaviorActionData> m_playing = new List<BehaviorActionData>();
        internal bool m_bPlayingReverse;

        internal SAManagerData()
        {
            m_stepManager = new StepManagerData(this);
        }

        internal int NextActionID()
        {
            return m_actions.Count == 0 ? 1 : m_actions.Max(a => a.m_id) + 1;
        }

        internal BehaviorActionData NewAction()
        {
            BehaviorActionData action = new BehaviorActionData();
            action.m_id = NextActionID();
            m_actions.Add(action);
            return action;
        }

        internal List<AnimationData> PathAnimations()
        {
            return m_actions.SelectMany(a => a.m_animations).Where(a => a.m_bPath).ToList();
        }

        internal void ClearContent()
        {
            m_state = PlayState.Stopped;
            m_playing.Clear();
            m_stepManager.Clear();
            foreach (BehaviorActionData action in m_actions)
            {
                action.Release();
            }
            m_actions.Clear();
            m_pathManager.Clear();
        }

        internal void InitData()
        {
            ClearContent();
            if (m_name.Value == "" && m_saFilePath.Value != "")
            {
                m_name.Value = System.IO.Path.GetFileNameWithoutExtension(m_saFilePath.Value);
            }
        }

        /// <summary>
        /// Runs the actions to their end (their start when reversed), reporting each to the
        /// update-view callbacks and then to the play-end callbacks while the play still counts as
        /// running. A continuous play then starts over and keeps running; any other play stops.
        /// </summary>
        internal void Play(List<BehaviorActionData> actions, bool bReverse)
        {
            m_playing = actions;
            m_bPlayingReverse = bReverse;
            m_state = PlayState.Playing;
            foreach (BehaviorActionData action in actions)
            {
                action.m_currentTick = bReverse ? action.AllAniFirstTick : action.AllAniLastTick;
                m_callBack.UpdateView(action);
            }
            foreach (BehaviorActionData action in actions)
            {
                m_callBack.PlayEnd(action);
            }
            if (m_state != PlayState.Playing)
            {
                return;
            }
            if (m_bContinuousPlay)
            {
                foreach (BehaviorActionData action in actions)
                {
                    action.m_currentTick = bReverse ? action.AllAniLastTick : action.AllAniFirstTick;
                }
            }
            else
            {
                m_state = PlayState.Stopped;
            }
        }
    }

    internal sealed class StepManagerData : EngineObject
    {
        internal readonly SAManagerData m_document;
        internal readonly List<ProcessManagerData> m_processManagers = new List<ProcessManagerData>();
        internal ProcessManagerData m_current;
        internal int m_playMode;

        internal StepManagerData(SAManagerData document)
        {
            m_document = document;
        }

        internal IEnumerable<ProcessManagerData> AllProcessManagers()
        {
            return m_processManagers.SelectMany(p => p.SelfAndDescendants());
        }

        internal List<BehaviorActionData> Scope(int iPlayMode)
        {
            List<BehaviorActionData> actions = new List<BehaviorActionData>();
            if (m_current == null)
            {
                if (iPlayMode != CAnimationStepManager.PLAY_MODE_STEP)
                {
                    actions.AddRange(m_document.m_actions);
                }
            }
            else if (iPlayMode == CAnimationStepManager.PLAY_MODE_STEP)
            {
                if (m_current.m_current != null && m_current.m_current.m_action != null)
                {
                    actions.Add(m_current.m_current.m_action);
                }
            }
            else
            {
                foreach (ProcessManagerData process in m_current.SelfAndDescendants())
                {
                    actions.AddRange(process.m_processes.Where(p => p.m_action != null).Select(p => p.m_action));
                }
            }
            return actions;
        }

        internal void Clear()
        {
            foreach (ProcessManagerData process in m_processManagers)
            {
                process.Release();
            }
            m_processManagers.Clear();
            m_current = null;
        }
    }

    internal class ProcessManagerData : EngineObject
    {
        internal readonly NativeText m_name = new NativeText();
        internal readonly List<ProcessData> m_processes = new List<ProcessData>();
        internal readonly List<ProcessManagerData> m_children = new List<ProcessManagerData>();
        internal StepManagerData m_owner;
        internal ProcessManagerData m_parent;
        internal ProcessData m_current;
        internal int m_id;

        internal IEnumerable<ProcessManagerData> SelfAndDescendants()
        {
            yield return this;
            foreach (ProcessManagerData child in m_children)
            {
                foreach (ProcessManagerData process in child.SelfAndDescendants())
                {
                    yield return process;
                }
            }
        }

        internal void SetCurrent(ProcessData step, bool bApplyPreviousSteps, bool bRewindStep, bool bUpdateView)
        {
            m_current = step;
            m_owner.m_current = this;
            if (bApplyPreviousSteps)
            {
                for (int i = 0; i < m_processes.IndexOf(step); i++)
                {
                    if (m_processes[i].m_action != null)
                    {
                        m_processes[i].m_action.m_currentTick = m_processes[i].m_action.AllAniLastTick;
                    }
                }
            }
            if (step.m_action != null)
            {
                if (bRewindStep)
                {
                    step.m_action.m_currentTick = step.m_action.AllAniFirstTick;
                }
                if (bUpdateView)
                {
                    m_owner.m_document.m_callBack.UpdateView(step.m_action);
                }
            }
        }

        /// <summary>
        /// A copy for the same document; it and its children take ids from iNextID on.
        /// </summary>
        internal ProcessManagerData Copy(StepManagerData owner, ref int iNextID)
        {
            ProcessManagerData copy = NewOfSameKind();
            copy.m_owner = owner;
            copy.m_id = iNextID++;
            copy.m_name.Value = m_name.Value;
            foreach (ProcessData step in m_processes)
            {
                ProcessData stepCopy = step.Copy(owner.m_document, step.m_id);
                stepCopy.m_manager = copy;
                copy.m_processes.Add(stepCopy);
            }
            foreach (ProcessManagerData child in m_children)
            {
                ProcessManagerData childCopy = child.Copy(owner, ref iNextID);
                childCopy.m_parent = copy;
                copy.m_children.Add(childCopy);
            }
            return copy;
        }

        protected virtual ProcessManagerData NewOfSameKind()
        {
            return new ProcessManagerData();
        }

        internal override void Release()
        {
            foreach (ProcessData step in m_processes)
            {
                step.Release();
            }
            foreach (ProcessManagerData child in m_children)
            {
                child.Release();
            }
            m_name.Free();
            base.Release();
        }
    }

    internal sealed class ChildAnimationData : ProcessManagerData
    {
        internal readonly NativeText m_saFileName = new NativeText();
        internal readonly NativeText m_plcPath = new NativeText();

        protected override ProcessManagerData NewOfSameKind()
        {
            ChildAnimationData copy = new ChildAnimationData();
            copy.m_saFileName.Value = m_saFileName.Value;
            copy.m_plcPath.Value = m_plcPath.Value;
            return copy;
        }

        internal override void Release()
        {
            m_saFileName.Free();
            m_plcPath.Free();
            base.Release();
        }
    }

    internal sealed class ProcessData : EngineObject
    {
        internal readonly NativeText m_name = new NativeText();
        internal readonly NativeText m_desc = new NativeText();
        internal ProcessManagerData m_manager;
        internal BehaviorActionData m_action;
        internal int m_id;

        internal ProcessData Copy(SAManagerData document, int iNewID)
        {
            ProcessData copy = new ProcessData();
            copy.m_id = iNewID;
            copy.m_name.Value = m_name.Value;
            copy.m_desc.Value = m_desc.Value;
            if (m_action != null)
            {
                copy.m_action = m_action.Copy(document.NextActionID());
                document.m_actions.Add(copy.m_action);
            }
            return copy;
        }

        internal override void Release()
        {
            m_name.Free();
            m_desc.Free();
            base.Release();
        }
    }
}
