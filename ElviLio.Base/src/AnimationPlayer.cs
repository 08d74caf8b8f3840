using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AnimationDesignerCLI;
using M3DCLI;

namespace ElviLio.Base
{
    /// <summary>
    /// Plays the animation control file of the open model through the engine's animation control,
    /// and the animation document of the open model (SViewControl.SAManager) step by step. Its
    /// task list holds each process followed by its steps, then its child processes. The steps
    /// play one after the other; each takes an equal share of the 0 to 100 percent range.
    /// </summary>
    public class AnimationPlayer
    {
        private SViewControl _sviewControl;
        private SAnimationControl _animationControl;
        private List<AnimationManager.IAnimatinTaskListener> _taskListeners = new List<AnimationManager.IAnimatinTaskListener>();
        //穿戴部件动画：只播放给定的任务
        private bool _isSWearingPartAni;
        private List<SAnimationTask> _sWearingPartTasks = new List<SAnimationTask>();
        // Index in the play list of the step being played; -1 while the player plays nothing.
        private int _playIndex = -1;
        // The engine holds these two; they stay referenced here.
        private CLIUpdateViewCB _updateViewCB;
        private CLIPlayEndCB _playEndCB;

        public AnimationPlayer(SViewControl sviewControl)
        {
            _sviewControl = sviewControl;
        }

        /// <summary>
        /// Takes the control file for the next play; a file that does not exist, or a view without
        /// a native viewer, opens nothing and returns false.
        /// </summary>
        public bool OpenFile(string filePath)
        {
            CloseFile();
            if (_sviewControl.GetNViewer() == null || !File.Exists(filePath))
            {
                return false;
            }
            _animationControl = new SAnimationControl(_sviewControl.GetNViewer());
            _animationControl.SetControlFilePath(filePath);
            return true;
        }

        /// <summary>
        /// Opens the animation document of the open model for playing: every step plays again, not
        /// only a wearing part's. False when the document has no step.
        /// </summary>
        public bool OpenFile()
        {
            _isSWearingPartAni = false;
            AddCallBacks();
            return GetAnimationTasksCount() > 0;
        }

        /// <summary>
        /// Registers the play-end and update callbacks once. A play calls it too, since the
        /// animation panel and the step list play without OpenFile; without the play-end callback
        /// only the first step would play.
        /// </summary>
        private void AddCallBacks()
        {
            if (_updateViewCB == null)
            {
                _updateViewCB = new CLIUpdateViewCB(UpdateViewCallBack);
                _playEndCB = new CLIPlayEndCB(PlayEndCallBack);
                CCLIAnimationCallBack callBack = _sviewControl.SAManager.GetCLIAnimationCB();
                callBack.AddUpdateViewCB(_updateViewCB);
                callBack.AddPlayEndCB(_playEndCB);
            }
        }

        public bool IsPlaying()
        {
            return (_animationControl != null && _animationControl.IsPlaying()) || GetAnimationManager().IsPlaying();
        }

        //停止播放，回到开头
        public void StopPlayer()
        {
            _animationControl?.Reset();
            _playIndex = -1;
            GetAnimationManager().StopAnimation();
            SetPercent(0);
        }

        public void Play()
        {
            Resume();
        }

        /// <summary>
        /// Plays from the start of the index-th step of the play list.
        /// </summary>
        public void Play(int index)
        {
            PlayFrom(index, true);
        }

        /// <summary>
        /// Continues a paused play; otherwise plays from the active step, or from the start when no
        /// step is active or the last one has played to its end.
        /// </summary>
        public void Resume()
        {
            AnimationManager manager = GetAnimationManager();
            if (manager.IsPauseState())
            {
                manager.Continue();
                return;
            }
            int index = IndexOf(GetPlayTasks(), GetActiveTask() as SAnimationStep);
            if (index < 0 || GetPercent() >= 100f)
            {
                SetPercent(0);
                index = 0;
            }
            PlayFrom(index, false);
        }

        public void Pause()
        {
            GetAnimationManager().PauseAnimation();
        }

        public void PlayNext()
        {
            int index = IndexOf(GetPlayTasks(), GetActiveTask() as SAnimationStep) + 1;
            if (index < GetPlayTasks().Count)
            {
                Play(index);
            }
        }

        public void PlayPre()
        {
            Play(Math.Max(IndexOf(GetPlayTasks(), GetActiveTask() as SAnimationStep) - 1, 0));
        }

        /// <summary>
        /// Makes index the playing step (from its start when rewind) and plays it; when it has
        /// played, PlayEndCallBack plays the next one. Past the last step the listeners are told
        /// the play stopped.
        /// </summary>
        private void PlayFrom(int index, bool rewind)
        {
            List<SAnimationStep> tasks = GetPlayTasks();
            if (index < 0 || index >= tasks.Count)
            {
                _playIndex = -1;
                foreach (AnimationManager.IAnimatinTaskListener listener in _taskListeners.ToArray())
                {
                    listener.OnStopTask(this, GetActiveTask());
                }
                return;
            }
            if (rewind)
            {
                Seek(tasks, index, 0);
            }
            _playIndex = index;
            foreach (AnimationManager.IAnimatinTaskListener listener in _taskListeners.ToArray())
            {
                listener.OnExecute(this, tasks[index]);
            }
            // A step with no action has nothing to play and no end to wait for.
            if (tasks[index].GetCLIProcess().GetBehaviorAction() == null)
            {
                PlayFrom(index + 1, true);
                return;
            }
            AddCallBacks();
            _sviewControl.SAManager.GetAnimationStepManager().PlayAnimation(CLIAnimationPlayMode.AP_STEP, false, false);
        }

        private void PlayEndCallBack(CLISBehaviorAction pBehaviorAction, IntPtr pInstance)
        {
            if (_playIndex >= 0)
            {
                PlayFrom(_playIndex + 1, true);
            }
        }

        private void UpdateViewCallBack(IntPtr pBehaviorAction, IntPtr pInstance)
        {
            foreach (AnimationManager.IAnimatinTaskListener listener in _taskListeners.ToArray())
            {
                listener.OnTick(this, GetActiveTask());
            }
        }

        public void AddTaskListener(AnimationManager.IAnimatinTaskListener listener)
        {
            if (!_taskListeners.Contains(listener))
            {
                _taskListeners.Add(listener);
            }
        }

        /// <summary>
        /// Where the play stands: the active step's place in the play list plus how far its action
        /// has played (0 to 100).
        /// </summary>
        public float GetPercent()
        {
            List<SAnimationStep> tasks = GetPlayTasks();
            int index = IndexOf(tasks, GetActiveTask() as SAnimationStep);
            if (index < 0)
            {
                return 0;
            }
            CLISBehaviorAction action = tasks[index].GetCLIProcess().GetBehaviorAction();
            float played = 1;
            if (action != null && action.GetAllAniLastTick() > 0)
            {
                played = Math.Min(Math.Max(action.GetCurrentTick() / action.GetAllAniLastTick(), 0), 1);
            }
            return 100f * (index + played) / tasks.Count;
        }

        /// <summary>
        /// The percent at which the index-th step of the play list starts.
        /// </summary>
        public float GetPercent(int index)
        {
            int count = GetPlayTasks().Count;
            return count == 0 ? 0 : 100f * index / count;
        }

        /// <summary>
        /// Puts the play at the percent: the steps before the one it falls in at their end, the
        /// steps after at their start, and that one active, played as far as its share says.
        /// </summary>
        public void SetPercent(float percent)
        {
            List<SAnimationStep> tasks = GetPlayTasks();
            if (tasks.Count == 0)
            {
                return;
            }
            float position = Math.Min(Math.Max(percent, 0), 100) / 100f * tasks.Count;
            int index = Math.Min((int)position, tasks.Count - 1);
            Seek(tasks, index, position - index);
        }

        private void Seek(List<SAnimationStep> tasks, int index, float playedPart)
        {
            for (int i = 0; i < tasks.Count; i++)
            {
                CLISBehaviorAction action = tasks[i].GetCLIProcess().GetBehaviorAction();
                if (action != null)
                {
                    float played = i < index ? 1 : (i > index ? 0 : playedPart);
                    action.SetCurrentTick(played * action.GetAllAniLastTick());
                }
            }
            CCLIProcessManager process = _sviewControl.SAManager.GetAnimationStepManager().GetCLIProcessManagerByID(tasks[index].GetProcessId());
            process?.SetCurProcessByID(tasks[index].GetId(), false, false, false);
            foreach (AnimationManager.IAnimatinTaskListener listener in _taskListeners.ToArray())
            {
                listener.OnActive(this, tasks[index]);
            }
            _sviewControl.Refresh();
        }

        public float GetSpeed()
        {
            return GetAnimationManager().GetPlaySpeed();
        }

        public void SetSpeed(float speed)
        {
            GetAnimationManager().SetPlaySpeed(speed);
        }

        public bool IsLoop()
        {
            return GetAnimationManager().GetContinuousPlay();
        }

        public void SetLoop(bool isLoop)
        {
            GetAnimationManager().SetContinuousPlay(isLoop);
        }

        //播放时相机跟随动画
        public bool GetAutoWalkCamera()
        {
            return GetAnimationManager().IsCameraPlay();
        }

        public void SetAutoWalkCamera(bool autoWalk)
        {
            GetAnimationManager().SetCameraPlay(autoWalk);
        }

        /// <summary>
        /// Every process, each followed by its steps and then its child processes.
        /// </summary>
        public List<SAnimationTask> GetAnimationTasksWithProcess()
        {
            List<SAnimationTask> tasks = new List<SAnimationTask>();
            CCLIAnimationStepManager stepManager = _sviewControl.SAManager.GetAnimationStepManager();
            for (int i = 0; i < stepManager.GetProcessManagerCount(); i++)
            {
                AddProcessTasks(tasks, stepManager.GetCLIProcessManagerByIndex(i));
            }
            return tasks;
        }

        private static void AddProcessTasks(List<SAnimationTask> tasks, CCLIProcessManager process)
        {
            tasks.Add(new SAnimationProcess(process));
            for (int i = 0; i < process.GetProcessCount(); i++)
            {
                tasks.Add(new SAnimationStep(process.GetProcessByIndex(i)));
            }
            for (int i = 0; i < process.GetChildProcessManagerCount(); i++)
            {
                AddProcessTasks(tasks, process.GetChildProcessManagerByIndex(i));
            }
        }

        /// <summary>
        /// The steps of the task list.
        /// </summary>
        public List<SAnimationTask> GetAnimationTasks()
        {
            return GetAnimationTasksWithProcess().Where(t => t is SAnimationStep).ToList();
        }

        public int GetAnimationTasksCount()
        {
            return GetAnimationTasks().Count;
        }

        /// <summary>
        /// The current step of the document; null when there is none.
        /// </summary>
        public SAnimationTask GetActiveTask()
        {
            CCLIProcess step = _sviewControl.SAManager.GetAnimationStepManager().GetCurrentCLIProcess();
            return step == null ? null : new SAnimationStep(step);
        }

        /// <summary>
        /// The active step's row in GetAnimationTasksWithProcess; -1 when no step is active.
        /// </summary>
        public int GetActiveTaskWithProcessIndex()
        {
            SAnimationStep active = GetActiveTask() as SAnimationStep;
            List<SAnimationTask> tasks = GetAnimationTasksWithProcess();
            return active == null ? -1 : tasks.FindIndex(t => t is SAnimationStep && SameStep((SAnimationStep)t, active));
        }

        public SAnimationProcess GetProcess(int processId)
        {
            CCLIProcessManager process = _sviewControl.SAManager.GetAnimationStepManager().GetCLIProcessManagerByID(processId);
            return process == null ? null : new SAnimationProcess(process);
        }

        public List<SAnimationProcess> GetAllProcess()
        {
            return GetAnimationTasksWithProcess().OfType<SAnimationProcess>().ToList();
        }

        /// <summary>
        /// The steps of the process with the given id, without those of its child processes.
        /// </summary>
        public List<SAnimationTask> FilterTasks(int processId)
        {
            return GetAnimationTasks().Where(t => ((SAnimationStep)t).GetProcessId() == processId).ToList();
        }

        public SAnimationStep GetAniStep(int processId, int stepId)
        {
            return GetAnimationTasks().Cast<SAnimationStep>().FirstOrDefault(t => t.GetProcessId() == processId && t.GetId() == stepId);
        }

        /// <summary>
        /// While on, only the tasks given to SetsWearingPartAnimationTaskList play; OpenFile turns it off.
        /// </summary>
        public void SetSWearingPartAni(bool isSWearingPartAni)
        {
            _isSWearingPartAni = isSWearingPartAni;
        }

        public void SetsWearingPartAnimationTaskList(List<SAnimationTask> tasks)
        {
            _sWearingPartTasks = tasks;
        }

        /// <summary>
        /// The steps that play: a wearing part's, or every step.
        /// </summary>
        private List<SAnimationStep> GetPlayTasks()
        {
            return (_isSWearingPartAni ? _sWearingPartTasks : GetAnimationTasks()).OfType<SAnimationStep>().ToList();
        }

        private static int IndexOf(List<SAnimationStep> tasks, SAnimationStep step)
        {
            return step == null ? -1 : tasks.FindIndex(t => SameStep(t, step));
        }

        private static bool SameStep(SAnimationStep a, SAnimationStep b)
        {
            return a.GetProcessId() == b.GetProcessId() && a.GetId() == b.GetId();
        }

        private AnimationManager GetAnimationManager()
        {
            return _sviewControl.GetAnimationManager();
        }

        /// <summary>
        /// Stops the animation and releases the control file, and forgets the document's play (its
        /// steps go with the closed model); a later play needs OpenFile again.
        /// </summary>
        public void CloseFile()
        {
            _isSWearingPartAni = false;
            _playIndex = -1;
            if (_animationControl != null)
            {
                _animationControl.Reset();
                _animationControl.Dispose();
                _animationControl = null;
            }
        }
    }
}
