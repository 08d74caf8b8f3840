/*
 * Wraps the control's simulation animation manager and viewer so the designer can play, load and
 * save animations. Playback calls and per-channel flags go to the manager captured at
 * construction, with null-guarded defaults, while loading and saving work on the control's current
 * manager. Loading extracts images and child animations from the model package, reads the
 * animation data, attaches the manager to the viewer and the animation API, applies the designer's
 * play settings and hands path data to the viewer's path manager. Saving copies those paths back,
 * writes a .animation file, packs it with its resource folders into the .svlx and removes the
 * loose files on success.
 */
namespace ElviLio.Base {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using AnimationDesignerCLI;
    using ElviLio.Base.AnimationPath;
    using M3DCLI;
    using SyriNex;

    /// <summary>
    /// Holds the viewer, the control and the manager taken from the control at construction. Many
    /// methods return quietly, or return false, 0, -1 or null, when the object they forward to is
    /// missing, instead of throwing.
    /// </summary>
    public class AnimationManager
    {
        /// <summary>
        /// Viewer taken from the control in SetView. GetCurrentObjectsInfo, UpdateStepTargetList
        /// and AddModelInitAniList forward to it and do nothing when it is null.
        /// </summary>
        private Viewer viewer;
        private SViewControl sviewcontrol;
        /// <summary>
        /// Manager captured once in SetView. Play controls and the Is/Set flag methods use this
        /// captured reference, while the loading and saving methods read sviewcontrol.SAManager at
        /// call time, so the two differ if the control's manager is replaced later.
        /// </summary>
        private CCLISimulationAnimationManager simulationAnimationManager;
        /// <summary>
        /// Created on the first InitAnimation call. Once it is non-null the callback is not
        /// registered again, and the field keeps a reference to the delegate that was registered.
        /// </summary>
        private CLIUpdateViewCB _updateViewCB;
        private DispatcherTimer animationTimer;
        private DispatcherTimer nativeAnimationTimer;

        /// <summary>
        /// Raised with true after the native load callback has initialised the data and marked the
        /// viewer as loaded.
        /// </summary>
        public event AnimationLoadedHandler AnimaitonLoadedEvent;
        /// <summary>
        /// Raised by InitData after the control's manager has reset its data.
        /// </summary>
        public event InitAnimationDataHandler initAnimationDataEvent;
        private object lockObject = new object();
        /// <summary>
        /// Taken by PlayAllAnimation, StopAnimation, Continue, PauseAnimation and ClearData, so
        /// those five never run at the same time on one instance. Outside callers can lock it to
        /// join the same exclusion. PlayAnimation does not take it.
        /// </summary>
        public object lockAni = new object();

        /// <summary>
        /// SetView must run first because the subscription reads the control it stores. Each
        /// instance adds its own handler to the viewer's callback manager, so two managers built
        /// for one control would both react to a single load.
        /// </summary>
        public AnimationManager(SViewControl sviewControl)
        {
            this.SetView(sviewControl);
            this.AddAniamtionLoadedEvent();
        }

        /// <summary>
        /// 添加动画完成加载事件
        /// </summary>
        public void AddAniamtionLoadedEvent()
        {
            // With no control nothing is subscribed, and load notifications from the viewer never
            // reach this instance.
            if (this.sviewcontrol != null)
            {
                // The subscription is not guarded, so calling this method a second time makes the
                // load handler run twice for each notification.
                this.sviewcontrol.GetNViewer().GetCallbackManager().AnimationLoadedEvent += new CLICallbackManager.AnimaitonLoadedEventHandler(AnimationManager_AnimationLoadedEvent);
            }
        }

        /// <summary>
        /// 动画加载完毕后回调函数
        /// </summary>
        /// <param name="callbackManager"></param>
        /// <param name="animationData"></param>
        private void AnimationManager_AnimationLoadedEvent(CLICallbackManager callbackManager, string animationData)
        {
            // The viewer hands over the loaded animation as an XML string. It is initialised with
            // the viewer's file cache folder as the temp path, whereas ReadAnimation passes the
            // designer temp path.
            InitAnimationData(animationData, this.sviewcontrol.GetNViewer().GetFileCacheTempManager().GetFileCacheDir());
            // The loaded flag is set after InitAnimationData returns, including when it returned
            // early because the control had no manager.
            this.sviewcontrol.GetNViewer().SetIsAnimationLoad(true);
            if (AnimaitonLoadedEvent != null)
            {
                AnimaitonLoadedEvent(true);
            }
        }

        /// <summary>
        /// Copies the designer's playback settings onto the captured manager and the AnimationAPI.
        /// It runs after the manager has been attached to the viewer and the API, and each setter
        /// does nothing when its target is missing.
        /// </summary>
        private void InitPlayProperty(SViewControl sviewControl)
        {
            SViewDesignerParameters designerParameters = sviewControl.GetDesignerParameters();
            // This call goes straight to the control's current manager, unlike the setters below,
            // which go through this class.
            sviewControl.SAManager.SetLoadChildrenAnimationWhenOpen(designerParameters.IsAutoLoadChildAnimation);
            // PlaySpeed arrives as a double and SetPlaySpeed narrows it to float.
            this.SetPlaySpeed(designerParameters.PlaySpeed);
            this.SetCollisionDelay((int)designerParameters.CollisionDelay);
            this.SetStopPlayAfterCollision(designerParameters.IsStopPlayAfterCollision);
            this.SetCameraPlay(designerParameters.IsPlayScene);
            this.SetVisiblePlay(designerParameters.IsPlayShowHide);
            this.SetColorPlay(designerParameters.IsPlayColor);
            this.SetSoundPlay(designerParameters.IsPlaySound);
            this.SetPlayImage(designerParameters.IsPlayPic);
            this.SetClipPlay(designerParameters.IsPlayClipPlane);
            this.SetCollisionPlay(designerParameters.IsPlayCollision);
            this.SetPositionPlay(designerParameters.IsPlayPosRot);
            this.SetShowTrochoid(designerParameters.IsShowTrochoid);
            this.SetAutoSave(designerParameters.IsAutoSave);
            this.SetAutoKeyFrameNum(designerParameters.AutoKeyFrameLength);
        }

        /// <summary>
        /// GetNViewer is called before the null test on the control, so a control must be passed
        /// in. The manager field becomes null when the control has no SAManager.
        /// </summary>
        private void SetView(SViewControl sviewControl)
        {
            this.viewer = sviewControl.GetNViewer();
            this.simulationAnimationManager = ((sviewControl != null) ? sviewControl.SAManager : null);
            this.sviewcontrol = sviewControl;
        }

        /// <summary>
        /// 播放全部动画
        /// </summary>
        public void PlayAllAnimation()
        {
            lock (lockAni)
            {
                if (this.simulationAnimationManager == null)
                {
                    return;
                }
                // Plays everything in time mode, forward, with the process-change flag set.
                this.simulationAnimationManager.PlayAnimation(CLIAnimationPlayMode.CLI_APM_TIME, false, true);
            }
        }

        /// <summary>
        /// 播放动画
        /// </summary>
        /// <param name="iPlayMode"></param>
        /// <param name="bReverse"></param>
        public void PlayAnimation(CLIAnimationPlayMode playMode, bool bReverse, bool bChangeProcess)
        {
            // Unlike the other play controls, this one does not take lockAni.
            if (this.simulationAnimationManager == null)
            {
                return;
            }
            this.simulationAnimationManager.PlayAnimation(playMode, bReverse, bChangeProcess);
        }

        /// <summary>
        /// 停止动画
        /// </summary>
        public void StopAnimation()
        {
            lock (lockAni)
            {
                if (this.simulationAnimationManager == null)
                {
                    return;
                }
                this.simulationAnimationManager.StopAnimation();
            }
        }

        public void Continue()
        {
            lock (lockAni)
            {
                if (this.simulationAnimationManager == null)
                {
                    return;
                }
                // Resumes through the step manager, not through the manager's own pause and stop
                // calls.
                this.simulationAnimationManager.GetAnimationStepManager().Continue();
            }
        }

        /// <summary>
        /// 暂停动画
        /// </summary>
        public void PauseAnimation()
        {
            lock (lockAni)
            {
                if (this.simulationAnimationManager == null)
                {
                    return;
                }
                this.simulationAnimationManager.PauseAnimation();
            }
        }

        /// <summary>
        /// 清空动画数据
        /// </summary>
        public void ClearData()
        {
            lock (lockAni)
            {
                if (this.simulationAnimationManager == null)
                {
                    return;
                }
                // The manager's data is cleared and the API detached before any files are removed.
                // The captured manager field is kept, so later play calls still reach the cleared
                // manager.
                this.simulationAnimationManager.ClearData();
                this.sviewcontrol.AnimationAPI.SetSAManager(null);
                // All file paths are derived from ReadFilePath. With no file path, only the
                // in-memory data is cleared.
                if (this.sviewcontrol.ReadFilePath != null && this.sviewcontrol.ReadFilePath != "")
                {
                    // Example: ReadFilePath models\car.svlx gives models\car_sares for resources,
                    // models\car.animation for the loose animation and models\car_image for
                    // image-animation files. ReadFilePath must contain a '.' for these
                    // derivations.
                    string directoryFullName = this.sviewcontrol.ReadFilePath.Substring(0, this.sviewcontrol.ReadFilePath.LastIndexOf('.')) + "_sares";
                    DeleteDirectory(directoryFullName);

                    string animationFullName = this.sviewcontrol.ReadFilePath;
                    // Remove cuts from the last '.' to the end, so only the final extension is
                    // replaced: a.b.svlx becomes a.b.animation.
                    animationFullName = animationFullName.Remove(animationFullName.LastIndexOf(".")) + ".animation";
                    if (File.Exists(animationFullName))
                    {
                        File.Delete(animationFullName);
                    }

                    //图片动画初始化图片没有删除的问题
                    string imageDirName = this.sviewcontrol.ReadFilePath.Substring(0, this.sviewcontrol.ReadFilePath.LastIndexOf('.')) + "_image";
                    // The image folder is deleted recursively if it exists. DeleteDirectory passes
                    // any IO exception on to the caller of ClearData.
                    DeleteDirectory(imageDirName);
                }
            }
        }

        /// <summary>
        /// Returns null when no manager is captured. InitAnimation fetches the same callback object
        /// to register the view-refresh delegate.
        /// </summary>
        public CCLIAnimationCallBack GetCLIAnimationCallBack()
        {
            if (this.simulationAnimationManager == null)
            {
                return null;
            }
            return this.simulationAnimationManager.GetCLIAnimationCB();
        }

        /// <summary>
        /// The ref arguments are written only when a current process exists, so the values the
        /// caller passes in come back unchanged when nothing is active. The captured manager is
        /// expected to be set.
        /// </summary>
        public void GetCurrentActiveStep(ref int iProcess, ref int iStep)
        {
            CCLIAnimationStepManager animationStepManager = this.simulationAnimationManager.GetAnimationStepManager();
            if (animationStepManager != null)
            {
                CCLIProcess curActiveProcess = animationStepManager.GetCurrentCLIProcess();
                if (curActiveProcess != null)
                {
                    // The process manager's ID is reported as the process and the process's own ID
                    // as the step. SetCurrentActiveStep takes the same pair back.
                    iProcess = curActiveProcess.GetProcessManagerID();
                    iStep = curActiveProcess.GetID();
                }
            }
        }

        public void SetCurrentActiveStep(int iProcess, int iStep)
        {
            CCLIAnimationStepManager animationStepManager = this.simulationAnimationManager.GetAnimationStepManager();
            if (animationStepManager != null)
            {
                // The pair is resolved in two steps: first the process manager by ID, then the
                // step inside it. An unknown process ID leaves the selection as it was.
                CCLIProcessManager processManager = animationStepManager.GetCLIProcessManagerByID(iProcess);
                if (processManager != null)
                {
                    processManager.SetCurProcessByID(iStep, true, true, true);
                }
            }
        }

        public void SetCurrentActiveProcess(int iProcess)
        {
            if (this.simulationAnimationManager == null)
            {
                return;
            }
            CCLIAnimationStepManager animationStepManager = this.simulationAnimationManager.GetAnimationStepManager();
            if (animationStepManager != null)
            {
                // Selects the process manager by ID directly on the step manager, with the same
                // three true flags as SetCurrentActiveStep.
                animationStepManager.SetCurProcessManagerByID(iProcess, true, true, true);
            }
        }

        /// <summary>
        /// 获取当前播放的方向
        /// </summary>
        /// <returns></returns>
        public bool GetReversePlay()
        {
            if (this.simulationAnimationManager == null)
            {
                return false;
            }
            // Returns false both when playback is forward and when no manager is captured.
            return this.simulationAnimationManager.GetReversePlay();
        }

        /// <summary>
        /// 判断当前是否播放状态
        /// </summary>
        /// <returns></returns>
        public bool IsPlaying()
        {
            if (this.simulationAnimationManager == null)
            {
                return false;
            }
            // Returns false without a manager, so it cannot tell "not playing" from "no
            // animation".
            return this.simulationAnimationManager.IsPlaying();
        }

        /// <summary>
        /// 判断当前是否暂停状态
        /// </summary>
        /// <returns></returns>
        public bool IsPauseState()
        {
            if (this.simulationAnimationManager == null)
            {
                return false;
            }
            return this.simulationAnimationManager.IsPauseState();
        }

        /// <summary>
        /// 获取当前是否连续播放
        /// </summary>
        /// <returns></returns>
        public bool GetContinuousPlay()
        {
            if (this.simulationAnimationManager == null)
            {
                return false;
            }
            return this.simulationAnimationManager.GetContinuousPlay();
        }

        /// <summary>
        /// 设置是否连续播放
        /// </summary>
        /// <param name="bContinuous"></param>
        public void SetContinuousPlay(bool bContinuous)
        {
            if (this.simulationAnimationManager == null)
            {
                return;
            }
            this.simulationAnimationManager.SetContinuousPlay(bContinuous);
        }

        public void Rewind(CLIAnimationPlayMode playMode)
        {
            if (this.simulationAnimationManager == null)
            {
                return;
            }
            CCLIAnimationStepManager animationStepManager = this.simulationAnimationManager.GetAnimationStepManager();
            if (animationStepManager == null)
            {
                return;
            }
            // Passes the manager's current reverse setting along with the mode, so the rewind uses
            // the direction last set through SetReversePlay.
            animationStepManager.Rewind(playMode, this.simulationAnimationManager.GetReversePlay());
        }

        public void GetCurrentObjectsInfo()
        {
            if (this.viewer == null)
            {
                return;
            }
            this.viewer.GetCurrentObjectsInfo();
        }

        /// <summary>
        /// 获取和设置碰撞检测时间间隔
        /// 设置碰撞检测的时间间隔，以毫秒为单位；范围[1ms-1000ms]
        /// </summary>
        public int GetCollisionDelay()
        {
            // -1 marks a missing manager. It lies outside the 1–1000 ms range stated above, so
            // callers can tell it from a real delay.
            if (this.simulationAnimationManager == null)
            {
                return -1;
            }
            return this.simulationAnimationManager.GetCollisionDelay();
        }

        public void SetCollisionDelay(int collisionDelay)
        {
            if (this.simulationAnimationManager == null)
            {
                return;
            }
            // The value is passed through unchecked; this class does not enforce the stated range.
            this.simulationAnimationManager.SetCollisionDelay(collisionDelay);
        }

        /// <summary>
        /// 获取和设置当碰撞产生后是否暂停碰撞检测
        /// 设置当碰撞产生后是否暂停碰撞检测，如果是true，请注意是否需要调用SetContinueCollision继续碰撞检测
        /// </summary>
        /// <returns></returns>
        public  bool IsStopPlayAfterCollision()
        {
            if (this.simulationAnimationManager == null)
            {
                return false;
            }
            return this.simulationAnimationManager.IsStopPlayAfterCollision();
        }

        public void SetStopPlayAfterCollision(bool bStopPlayAfterCollision)
        {
            if (this.simulationAnimationManager == null)
            {
                return;
            }
            // When set to true, collision checking stops after a hit, as the summary above
            // describes.
            this.simulationAnimationManager.SetStopPlayAfterCollision(bStopPlayAfterCollision);
        }

        /// <summary>
        /// 获取和设置是否播放图片。
        /// 设置是否播放图片。
        /// </summary>
        /// <returns></returns>
        public bool IsPlayImage()
        {
            if (this.simulationAnimationManager == null)
            {
                return false;
            }
            return this.simulationAnimationManager.IsPlayImage();
        }

        public void SetPlayImage(bool bPlayImage)
        {
            if (this.simulationAnimationManager == null)
            {
                return;
            }
            this.simulationAnimationManager.SetPlayImage(bPlayImage);
        }

        public int GetAutoKeyFrameNum()
        {
            // -1 when the control or its AnimationAPI is missing. Auto key frame and auto save
            // settings live on the AnimationAPI, not on the simulation manager.
            if (this.sviewcontrol == null || this.sviewcontrol.AnimationAPI == null)
            {
                return -1;
            }
            return this.sviewcontrol.AnimationAPI.GetAutoKeyFrameNum();
        }

        public void SetAutoKeyFrameNum(int iAutoKeyFrameNum)
        {
            if (this.sviewcontrol == null || this.sviewcontrol.AnimationAPI == null)
            {
                return;
            }
            this.sviewcontrol.AnimationAPI.SetAutoKeyFrameNum(iAutoKeyFrameNum);
        }

        public void SetAutoSave(bool bAutoSave)
        {
            if (this.sviewcontrol == null || this.sviewcontrol.AnimationAPI == null)
            {
                return;
            }
            this.sviewcontrol.AnimationAPI.SetAutoSave(bAutoSave);
        }

        public bool GetAutoSave()
        {
            if (this.sviewcontrol == null || this.sviewcontrol.AnimationAPI == null)
            {
                // Returns false when the control or its AnimationAPI is missing.
                return false;
            }
            return this.sviewcontrol.AnimationAPI.GetAutoSave();
        }

        public void SetClearClipPlaneStatus(bool bClearClipPlane)
        {
            if (this.simulationAnimationManager == null)
            {
                return;
            }
            // Forwarded unchanged to the captured manager; does nothing without one.
            this.simulationAnimationManager.SetClearClipPlaneStatus(bClearClipPlane);
        }

        public bool IsClearClipPlane()
        {
            if (this.simulationAnimationManager == null)
            {
                return false;
            }
            return this.simulationAnimationManager.IsClearClipPlane();
        }

        /// <summary>
        /// This and the Is/Set pairs below each switch one playback channel on the captured
        /// manager. Getters report false and setters do nothing when no manager is captured.
        /// </summary>
        public bool IsCameraPlay()
        {
            if (this.simulationAnimationManager == null)
            {
                return false;
            }
            return this.simulationAnimationManager.IsCameraPlay();
        }

        public void SetCameraPlay(bool bCameraPlay)
        {
            if (this.simulationAnimationManager == null)
            {
                return;
            }
            this.simulationAnimationManager.SetCameraPlay(bCameraPlay);
        }

        public bool IsPositionPlay()
        {
            if (this.simulationAnimationManager == null)
            {
                return false;
            }
            return this.simulationAnimationManager.IsPositionPlay();
        }

        public void SetPositionPlay(bool bPositionPlay)
        {
            if (this.simulationAnimationManager == null)
            {
                return;
            }
            this.simulationAnimationManager.SetPositionPlay(bPositionPlay);
        }

        public bool IsVisiblePlay()
        {
            if (this.simulationAnimationManager == null)
            {
                return false;
            }
            return this.simulationAnimationManager.IsVisiblePlay();
        }

        public void SetVisiblePlay(bool bVisiblePlay)
        {
            if (this.simulationAnimationManager == null)
            {
                return;
            }
            this.simulationAnimationManager.SetVisiblePlay(bVisiblePlay);
        }

        public bool IsColorPlay()
        {
            if (this.simulationAnimationManager == null)
            {
                return false;
            }
            return this.simulationAnimationManager.IsColorPlay();
        }

        public void SetColorPlay(bool bPlayColor)
        {
            if (this.simulationAnimationManager == null)
            {
                return;
            }
            this.simulationAnimationManager.SetColorPlay(bPlayColor);
        }

        public void SetReversePlay(bool bReverse)
        {
            if (this.simulationAnimationManager == null)
            {
                return;
            }
            // Sets the direction reported by GetReversePlay and used by Rewind. PlayAnimation
            // still takes its own reverse argument.
            this.simulationAnimationManager.SetReversePlay(bReverse);
        }

        public bool IsClipPlay()
        {
            if (this.simulationAnimationManager == null)
            {
                return false;
            }
            return this.simulationAnimationManager.IsClipPlay();
        }

        public void SetClipPlay(bool bPlayClip)
        {
            if (this.simulationAnimationManager == null)
            {
                return;
            }
            this.simulationAnimationManager.SetClipPlay(bPlayClip);
        }

        public bool IsSoundPlay()
        {
            if (this.simulationAnimationManager == null)
            {
                return false;
            }
            return this.simulationAnimationManager.IsSoundPlay();
        }

        public void SetSoundPlay(bool bPlaySound)
        {
            if (this.simulationAnimationManager == null)
            {
                return;
            }
            this.simulationAnimationManager.SetSoundPlay(bPlaySound);
        }

        public bool IsCollisionPlay()
        {
            if (this.simulationAnimationManager == null)
            {
                return false;
            }
            return this.simulationAnimationManager.IsCollisionPlay();
        }

        /// <summary>
        /// 是否显示轨迹
        /// </summary>
        /// <returns></returns>
        public bool IsShowTrochoid()
        {
            if (this.simulationAnimationManager == null)
            {
                return false;
            }
            // Reports the trajectory display flag that InitPlayProperty sets from IsShowTrochoid.
            return this.simulationAnimationManager.IsShowTrochoid();
        }

        /// <summary>
        /// 显示轨迹
        /// </summary>
        public void SetShowTrochoid(bool bShowTrochoid)
        {
            if (this.simulationAnimationManager == null)
            {
                return;
            }
            this.simulationAnimationManager.SetShowTrochoid(bShowTrochoid);
        }

        public void SetCollisionPlay(bool bPlayCollision)
        {
            if (this.simulationAnimationManager == null)
            {
                return;
            }
            this.simulationAnimationManager.SetCollisionPlay(bPlayCollision);
        }

        /// <summary>
        /// 读取模型中的动画
        /// </summary>
        public void ReadAnimation()
        {
            // Load path for an opened model: resources are extracted from the package first, then
            // the viewer's animation XML is read and initialised with the designer temp path.
            // Nothing happens when the control has no manager.
            if (this.sviewcontrol == null)
            {
                return;
            }
            if (this.sviewcontrol?.SAManager != null)
            {
                // Extraction runs before InitAnimationData, so the images and child animation
                // files are already in the temp folder by the time that folder is given to the
                // manager.
                ExtractAnimation();
                string strAnimationXMLData = this.sviewcontrol.GetNViewer().GetAnimationXMLData();
                // A trailing backslash is appended, and this form is what SetTempFilePath
                // receives.
                string tempDir = this.sviewcontrol.GetSViewDesignerTempPath() + "\\";
                InitAnimationData(strAnimationXMLData,tempDir);
            }
        }

        /// <summary>
        /// Shared by ReadAnimation and the native load callback. The steps run in this order:
        /// child-load flag, read or reset the data, attach to viewer and API, set the .animation
        /// path, reset again if empty, set the temp folder, apply play properties, then hand path
        /// data to the viewer.
        /// </summary>
        private void InitAnimationData(string strAnimationXMLData,string tempDir)
        {
            if (this.sviewcontrol == null)
            {
                return;
            }
            CCLISimulationAnimationManager manager = this.sviewcontrol?.SAManager;
            if (manager != null)
            {
                //默认载入文件里面的子动画
                manager.SetLoadChildrenAnimationWhenOpen(this.sviewcontrol.GetDesignerParameters().IsAutoLoadChildAnimation);

                // An empty string means no animation data came with the model, so fresh data is
                // initialised instead of being parsed.
                if (strAnimationXMLData != "")
                {
                    manager.ReadFromData(strAnimationXMLData);
                }
                else
                {
                    manager.InitData();
                }

                // The viewer and the AnimationAPI are both given the same manager, so playback and
                // editing act on the data just read.
                this.viewer.SetSAManager(manager);
                if (this.sviewcontrol.AnimationAPI != null)
                {
                    this.sviewcontrol.AnimationAPI.SetSAManager(manager);
                }

                //记录路径动画的文件路径，用于保存时候自动保存子动画和对象动画
                //记录动画文件路径
                string filePath = this.sviewcontrol.ReadFilePath;
                // Example: models\car.svlx becomes models\car.animation. ReadFilePath must contain
                // a '.'.
                filePath = filePath.Remove(filePath.LastIndexOf(".")) + ".animation";
                manager.SetSAFilePath(filePath);

                //设置新动画名称为svlx动画文件的名称
                if (!manager.HasAnimations())
                {
                    // When the data read holds no animations, the name is cleared and the data
                    // initialised again, which leaves an empty animation.
                    manager.SetName("");
                    manager.InitData();
                }

                if (manager != null)
                {
                    // This is the folder extracted resources were placed in; the native load path
                    // passes the file cache folder instead.
                    manager.SetTempFilePath(tempDir);
                }

                //添加动画播放属性
                InitPlayProperty(this.sviewcontrol);

                //判断此动画是不是路径动画
                if (PathToScene2() == 1)
                {
                    // PathToScene2 returns 1 only when the manager lists at least one path, after
                    // copying the paths into the viewer's path manager. The executive path
                    // animation is then built and the manager's own path list is cleared, so the
                    // viewer holds the paths until AddAnimationPath copies them back on save.
                    AddPathExecutiveAnimation();
                    ClearAnimationPath2();
                }
                else
                {
                    // Results 0, -1 and -2 (a path manager missing, a null path list, an empty
                    // list) all end here and remove path animations from the manager.
                    DeletePathAnimation();
                }
            }
        }

        /// <summary>
        /// 导出动画文件）
        /// </summary>
        /// <param name="strAniPath">动画文件</param>
        public void ExportAnimation(string strAniPath)
        {
            // The viewer's current paths are copied into the manager first, so the written file
            // includes them. Unlike WriteAnimation, the result stays a loose .animation file, it
            // is not packed into an .svlx, and the manager's path list is not cleared afterwards.
            AddAnimationPath();
            int iIndex = strAniPath.LastIndexOf('.');
            // Example: out\car.svlx gives out\car.animation. strAniPath must contain a '.'.
            string anifile = strAniPath.Substring(0, iIndex) + ".animation";

            this.sviewcontrol.SAManager.WriteToFile(anifile);
        }

        /// <summary>
        /// 导入动画文件
        /// </summary>
        /// <param name="strAnimationFilePath"></param>
        public void ImportAnimation(string strAnimationFilePath)
        {
            // Reads the .animation file into the control's current manager. Unlike
            // InitAnimationData, this does not reattach the manager to the viewer or reapply play
            // properties.
            this.sviewcontrol.SAManager.ReadFromFile(strAnimationFilePath);

            //复制动画图片文件夹
            string tempPath = this.sviewcontrol.GetSViewDesignerTempPath() + "\\";
            string modelName = this.sviewcontrol.ReadFilePath.Substring(this.sviewcontrol.ReadFilePath.LastIndexOf('\\') + 1);
            modelName = modelName.Substring(0, modelName.LastIndexOf('.'));
            // Example: with model models\car.svlx and file in\pack.animation, in\pack_sares is
            // copied into <temp>\car_sares, the same folder ExtractAnimation fills. CopyDirectory
            // skips a missing source folder.
            string destPicPath = tempPath + ""+modelName+"" + "_sares";
            int iIndex = strAnimationFilePath.LastIndexOf('.');
            string srcPicPath = strAnimationFilePath.Substring(0, iIndex);
            srcPicPath += "_sares";
            CopyDirectory(srcPicPath, destPicPath);

            //将兼容之前的版本 增加路径动画
            if (PathToScene2() == 1)
            {
                // The same path hand-off as in InitAnimationData, so an imported file that carries
                // paths gets an executive path animation.
                AddPathExecutiveAnimation();
                ClearAnimationPath2();
            }
            else
            {
                DeletePathAnimation();
            }
        }

        /// <summary>
        /// 添加路径动画
        /// </summary>
        private int AddPathExecutiveAnimation()
        {
            // -1 without a viewer, otherwise the viewer's own result. The callers in this class
            // ignore the value.
            Viewer viewer = this.sviewcontrol?.GetNViewer();
            if (viewer == null)
            {
                return -1;
            }
            return viewer.AddPathExecutiveAnimation();
        }

        /// <summary>
        /// 为场景中已有的路径动画添加路径动画,适用于读取ani文件
        /// </summary>
        private void CreatePathExecutiveAnimation()
        {
            // Builds the viewer-side animation for each path animation the manager returns.
            CCLISimulationAnimationManager manager = this.sviewcontrol?.SAManager;
            if (manager == null || manager.GetPathManager() == null)
            {
                return;
            }

            //判断指定的路径是否存在
            if (manager.GetPathManager() == null)
            {
                return;
            }

            //取得场景中所有路径动画
            foreach (CCLIPathAnimation pathAnimation in manager.GetPathAnimation(-1))
            {
                // An exception from one path animation is swallowed, so the remaining ones are
                // still processed.
                try
                {
                    if (pathAnimation == null)
                    {
                        continue;
                    }

                    CreatePathAnimation(pathAnimation);
                }
                catch (Exception)
                {
                }
            }
        }

        //给动画类增加函数根据不同实现不同的动画
        public void CreatePathAnimation(CCLIPathAnimation animation)
        {
            // Dispatch depends on the animation's target path. Only an exact, case-sensitive match
            // with the camera position path goes to the camera loader. Any other non-null path
            // goes to the model loader, and a null path creates nothing.
            string objPath = animation.GetPath();
            if (objPath != null)
            {
                if (objPath == "CAMERA:PERSPECTIVE/POSITION")
                {
                    CreateCameraPathAnimation(animation);
                }
                else
                {
                    CreateModelPathAnimation(animation);
                }
            }
        }

        public int CreateCameraPathAnimation(CCLIPathAnimation animation, UInt64 pathID, int time, bool bReverse)
        {
            // -1 when the control or its viewer is missing, otherwise the result of the viewer's
            // camera path loader.
            Viewer viewer = this.sviewcontrol?.GetNViewer();
            if (viewer == null)
            {
                return -1;
            }
            return viewer.LoadCameralPathAnimation(animation, pathID, time, bReverse);
        }

        private void CreateCameraPathAnimation(CCLIPathAnimation pathAnimation)
        {
            if (pathAnimation == null)
            {
                return;
            }
            int iPathID = (int)pathAnimation.GetPathID();
            // Only a reverse value of exactly 1 means backwards. The path ID, span and direction
            // are all read from the animation itself.
            bool bReverse = pathAnimation.GetReverse() == 1 ? true : false;
            int iTime = pathAnimation.GetSpan();
            this.CreateCameraPathAnimation(pathAnimation, (UInt64)iPathID, iTime, bReverse);
        }

        /// <summary>
        /// Works out a view window from the current scene and projection, then builds the key
        /// frames through the overload that takes a zoom value and a window.
        /// </summary>
        private void CreateCameraPathAnimation2(CCLIPathAnimation animation)
        {
            if (animation == null)
            {
                return;
            }

            CCLISimulationAnimationManager manager = this.sviewcontrol?.SAManager;
            if (manager == null || manager.GetPathManager() == null)
            {
                return;
            }

            float[] iIntWind = new float[2];
            Vector3 viewCenter = new Vector3(0, 0, 0);
            Vector3 viewFocus = new Vector3(0, 0, 0);
            Vector3 viewEye = new Vector3(1.0f, 100, 100);
            Quaternion viewDir = new Quaternion(1.0f, 0, 0, 0);
            this.sviewcontrol.GetNViewer()?.GetCameraState(viewCenter, viewDir, viewEye);
            // Distance used for the window: 80% of the scene box diagonal, or 0 without a viewer.
            // Example: a diagonal of 125 gives 100.
            float iDis = this.sviewcontrol.GetNViewer()?.GetSceneBox().Size().Length() * 0.8f ?? 0;
            Vector2 position = this.sviewcontrol.GetNViewer()?.GetCameraOrthoSize();
            // Starts at 1 and is passed as the fZoom argument of the key-frame overload.
            int iProjectType = 1;

            //EV:33665 从Motion Executive切换场景，设计者畸变，回放RSP动画失真
            //增加判断透视投影还是平行投影
            if (this.sviewcontrol.GetNViewer()?.GetCameraProjectionType() == 0)
            {
                //平行投影
                iIntWind[0] = position.m_x;
                // Projection type 0 takes the window directly from the orthographic size, width in
                // slot 0 and height in slot 1.
                iIntWind[1] = position.m_y;
                iProjectType = (int)viewEye.m_x;
            }
            else
            {
                //透视投影
                double fY = CoreFPConst.DEG2RAD * CoreFPConst.GRAPHIC_SYSTEM_FOVY;
                // Perspective: height = 2·d·tan(fovy/2) for the distance d above, and width
                // follows the aspect ratio of the ortho size. Example: d = 100 with a 90° vertical
                // angle gives tan 45° = 1, so height 200; an ortho size of 4×3 then gives width
                // 266.7.
                iIntWind[1] = (float)(iDis * 2 * Math.Tan(fY / 2));
                iIntWind[0] = iIntWind[1] * (position.m_x / position.m_y);
                iProjectType = 1;
            }

            //可以根据当前模型的视域范围计算一个比较合适的值
            this.CreateCameraPathAnimation(animation, iProjectType, iIntWind);
        }

        /// <summary>
        /// 创建照相机路径动画
        /// </summary>
        /// <param name="pathAnimation">照相机动画</param>
        private void CreateCameraPathAnimation(CCLIPathAnimation pathAnimation, float fZoom, float[] fIntWind)
        {
            // Turns a scene path into camera key frames. Each path point becomes a camera
            // position, and each direction the code can form becomes a rotation that looks along
            // the travel with a fixed up axis. The scene box center is the look-at point, and the
            // frames are added through AnimationAPI under the animation's executive parent.
            if (pathAnimation == null)
            {
                return;
            }

            //获得相机动画的路径
            int iPathID = pathAnimation.GetPathID();
            // The path is looked up in the control's path manager, which PathToScene2 fills from
            // the manager's paths. A path missing there produces no key frames.
            SPath path = this.sviewcontrol.GetPathManager().GetPathByID(iPathID);
            if (path == null)
            {
                return;
            }

            // The scene box center is what goes to the API as the camera's reference point.
            Vector3 vecCenter = this.sviewcontrol.GetNViewer()?.GetSceneBox().Center();
            CLIAniPoint vPnt = new CLIAniPoint();
            vPnt.X = vecCenter.m_x;
            vPnt.Y = vecCenter.m_y;
            vPnt.Z = vecCenter.m_z;

            int iSpan = pathAnimation.GetSpan();
            int iOffset = pathAnimation.GetOffset();
            bool bReverse = pathAnimation.GetReverse() == 1 ? true : false;
            CLIAniPoint vUpDirection = pathAnimation.GetUpDirection();
            // An up vector whose components are all near zero defaults to +Y.
            if (!(Math.Abs(vUpDirection.X) > CoreFPConst.NEAR_ZERO || Math.Abs(vUpDirection.Y) > CoreFPConst.NEAR_ZERO || (Math.Abs(vUpDirection.Z) > CoreFPConst.NEAR_ZERO || Math.Abs(vUpDirection.Z) > CoreFPConst.NEAR_ZERO)))
                vUpDirection.Y = 1;
            CLIAniPoint vViewPoint = new CLIAniPoint();
            CLIAniQuat qPathRotation = new CLIAniQuat();
            CLIAniPoint vPathPoints = new CLIAniPoint();
            ArrayList pathPnts = new ArrayList();
            ArrayList socketPnts = new ArrayList();

            //获取动画关联的路径
            ArrayList points = null;
            // Path points are read as Vector3. A null list produces no animation.
            points = path.GetPointList();
            if (points == null)
            {
                return;
            }

            //判断路径动画是正相播放还是反向播放
            if (bReverse == true)
            {
                //反向播放相机路径，添加路径动画
                for (int i = points.Count - 1; i >= 0; i--)
                {
                    // Reverse walks from the last point to the first. At each point the direction
                    // is the segment the camera arrives along (points[i] - points[i+1]), and the
                    // last point, which comes first in this walk, uses the segment leaving it.
                    // Example: (0,0,0),(10,0,0),(10,0,10) give (0,0,-1), (0,0,-1), (-1,0,0) for i
                    // = 2, 1, 0. At least two points are needed.
                    CLIAniPoint tpoint = new CLIAniPoint();

                    Vector3 t1, t2;
                    if (i == points.Count - 1)
                    {
                        t1 = points[points.Count - 2] as Vector3;
                        t2 = points[points.Count - 1] as Vector3;
                    }
                    else
                    {
                        t1 = points[i] as Vector3;
                        t2 = points[i + 1] as Vector3;
                    }
                    Vector3 vDir = t1.Sub(t2);
                    vDir.Normalize();

                    //将路径关键点添加到动画中去
                    Vector3 tp = points[i] as Vector3;
                    tpoint.X = tp.m_x;
                    tpoint.Y = tp.m_y;
                    tpoint.Z = tp.m_z;
                    socketPnts.Add(tpoint);

                    //将路径关键点对应的方向形成四元数添加到动画中去
                    CLIAniQuat tRotation = new CLIAniQuat();
                    Vector3 vUp = null, vRight = null;
                    Vector3 vProDir = vDir;
                    // Only up vectors equal to a signed axis are handled: ±Y is tested first, then
                    // ±Z, then ±X. The direction's component along that axis is zeroed, so the
                    // view stays level about it.
                    if (!(Math.Abs(vUpDirection.X) > CoreFPConst.NEAR_ZERO || Math.Abs(vUpDirection.Y - 1) > CoreFPConst.NEAR_ZERO && Math.Abs(vUpDirection.Y + 1) > CoreFPConst.NEAR_ZERO || Math.Abs(vUpDirection.Z) > CoreFPConst.NEAR_ZERO))
                    {
                        if (Math.Abs(vUpDirection.Y - 1) <= CoreFPConst.NEAR_ZERO)
                        {
                            vUp = new Vector3(0, 1, 0);
                        }
                        else
                        {
                            vUp = new Vector3(0, -1, 0);
                        }
                        vProDir.m_y = 0;
                    }
                    else if (!(Math.Abs(vUpDirection.X) > CoreFPConst.NEAR_ZERO || Math.Abs(vUpDirection.Y) > CoreFPConst.NEAR_ZERO || Math.Abs(vUpDirection.Z - 1) > CoreFPConst.NEAR_ZERO && Math.Abs(vUpDirection.Z + 1) > CoreFPConst.NEAR_ZERO))
                    {
                        if (Math.Abs(vUpDirection.Z - 1) <= CoreFPConst.NEAR_ZERO)
                        {
                            vUp = new Vector3(0, 0, 1);
                        }
                        else
                        {
                            vUp = new Vector3(0, 0, -1);
                        }
                        vProDir.m_z = 0;
                    }
                    else if ((Math.Abs(vUpDirection.X - 1) <= CoreFPConst.NEAR_ZERO || Math.Abs(vUpDirection.X + 1) <= CoreFPConst.NEAR_ZERO) && (Math.Abs(vUpDirection.Y) <= CoreFPConst.NEAR_ZERO && Math.Abs(vUpDirection.Z) <= CoreFPConst.NEAR_ZERO))
                    {
                        if (Math.Abs(vUpDirection.X - 1) <= CoreFPConst.NEAR_ZERO)
                        {
                            vUp = new Vector3(1, 0, 0);
                        }
                        else
                        {
                            vUp = new Vector3(-1, 0, 0);
                        }
                        vProDir.m_x = 0;
                    }

                    // A rotation is appended only when the projected direction does not equal the
                    // zero vector. A point where it does still gets its position entry but no
                    // rotation entry.
                    if (!vProDir.Equals(new Vector3(0, 0, 0)))
                    {
                        // right = direction × up, and the matrix columns are right, up and the
                        // negated direction. Example: direction (1,0,0) with up (0,1,0) gives
                        // right (0,0,1) and columns (0,0,1), (0,1,0), (-1,0,0).
                        vRight = vProDir.CrossProduct(vUp);
                        Matrix3 mOrient = new Matrix3(vRight.m_x, vUp.m_x, -vProDir.m_x, vRight.m_y, vUp.m_y, -vProDir.m_y, vRight.m_z, vUp.m_z, -vProDir.m_z);
                        Quaternion q = new Quaternion();
                        q.FromRotationMatrix(mOrient);
                        tRotation.X = q.m_x;
                        tRotation.Y = q.m_y;
                        tRotation.Z = q.m_z;
                        tRotation.W = q.m_w;
                        pathPnts.Add(tRotation);
                    }
                }
            }
            else
            {
                // Forward walks from first to last. At each point the direction is points[i] -
                // points[i-1], and point 0 uses points[1] - points[0]. Example:
                // (0,0,0),(10,0,0),(10,0,10) give (1,0,0), (1,0,0), (0,0,1). At least two points
                // are needed.
                for (int i = 0; i < points.Count; i++)
                {
                    CLIAniPoint tpoint = new CLIAniPoint();
                    Vector3 t1, t2;
                    if (i == 0)
                    {
                        t1 = points[1] as Vector3;
                        t2 = points[0] as Vector3;
                    }
                    else
                    {
                        t1 = points[i] as Vector3;
                        t2 = points[i - 1] as Vector3;
                    }
                    Vector3 vDir = t1.Sub(t2);
                    vDir.Normalize();

                    //将路径关键点添加到动画中去
                    Vector3 tp = points[i] as Vector3;
                    tpoint.X = tp.m_x;
                    tpoint.Y = tp.m_y;
                    tpoint.Z = tp.m_z;
                    socketPnts.Add(tpoint);

                    //将路径关键点对应的方向形成四元数添加到动画中去
                    CLIAniQuat tRotation = new CLIAniQuat();
                    Vector3 vUp = null, vRight = null;
                    Vector3 vProDir = vDir;
                    // Here ±Z is tested first, then ±Y, then ±X, and right is computed inside each
                    // branch. Unlike the reverse walk, a rotation is appended for every point
                    // without a zero-direction check.
                    if (Math.Abs(vUpDirection.X) <= CoreFPConst.NEAR_ZERO && Math.Abs(vUpDirection.Y) <= CoreFPConst.NEAR_ZERO && (Math.Abs(vUpDirection.Z - 1) <= CoreFPConst.NEAR_ZERO || Math.Abs(vUpDirection.Z + 1) <= CoreFPConst.NEAR_ZERO))
                    {
                        if (Math.Abs(vUpDirection.Z - 1) <= CoreFPConst.NEAR_ZERO)
                        {
                            vUp = new Vector3(0, 0, 1);
                        }
                        else
                        {
                            vUp = new Vector3(0, 0, -1);
                        }
                        vProDir.m_z = 0;
                        vRight = vProDir.CrossProduct(vUp);
                    }
                    else if (Math.Abs(vUpDirection.X) <= CoreFPConst.NEAR_ZERO && (Math.Abs(vUpDirection.Y - 1) <= CoreFPConst.NEAR_ZERO || Math.Abs(vUpDirection.Y + 1) <= CoreFPConst.NEAR_ZERO) && Math.Abs(vUpDirection.Z) <= CoreFPConst.NEAR_ZERO)
                    {
                        if (Math.Abs(vUpDirection.Y - 1) <= CoreFPConst.NEAR_ZERO)
                        {
                            vUp = new Vector3(0, 1, 0);
                        }
                        else
                        {
                            vUp = new Vector3(0, -1, 0);
                        }
                        vProDir.m_y = 0;
                        vRight = vProDir.CrossProduct(vUp);
                    }
                    else if ((Math.Abs(vUpDirection.X - 1) <= CoreFPConst.NEAR_ZERO || Math.Abs(vUpDirection.X + 1) <= CoreFPConst.NEAR_ZERO) && (Math.Abs(vUpDirection.Y) <= CoreFPConst.NEAR_ZERO && Math.Abs(vUpDirection.Z) <= CoreFPConst.NEAR_ZERO))
                    {
                        if (Math.Abs(vUpDirection.X - 1) <= CoreFPConst.NEAR_ZERO)
                        {
                            vUp = new Vector3(1, 0, 0);
                        }
                        else
                        {
                            vUp = new Vector3(-1, 0, 0);
                        }
                        vProDir.m_x = 0;
                        vRight = vProDir.CrossProduct(vUp);
                    }
                    Matrix3 mOrient = new Matrix3(vRight.m_x, vUp.m_x, -vProDir.m_x, vRight.m_y, vUp.m_y, -vProDir.m_y, vRight.m_z, vUp.m_z, -vProDir.m_z);
                    Quaternion q = new Quaternion();
                    q.FromRotationMatrix(mOrient);
                    tRotation.X = q.m_x;
                    tRotation.Y = q.m_y;
                    tRotation.Z = q.m_z;
                    tRotation.W = q.m_w;
                    pathPnts.Add(tRotation);
                }
            }

            // The behavior action is set to the animation's first tick before the key frames are
            // added.
            pathAnimation.GetBehaviorAction().SetCurrentTick((float)pathAnimation.GetFirstTick());
            CLISAnimation parentExecution = pathAnimation.GetExecuteAnimation();
            //创建动画（结构目前还存在6个参数，因为SAnimatbleObject相关的功能还没有实现，为无用参数）
            this.sviewcontrol.AnimationAPI.AddCameraPosRotFollowPathKeyFrame(vPnt, socketPnts, pathPnts, fZoom, fIntWind, true, iPathID, parentExecution, false);
        }

        /// <summary>
        /// 创建模型路径动画
        /// </summary>
        /// <param name="path"></param>
        private void CreateModelPathAnimation(CCLIPathAnimation pathAnimation)
        {
            if (pathAnimation == null)
            {
                return;
            }

            // Same reverse rule as for the camera: only a value of exactly 1 plays backwards.
            int iPathID = (int)pathAnimation.GetPathID();
            bool bReverse = pathAnimation.GetReverse() == 1 ? true : false;
            int iTime = pathAnimation.GetSpan();
            this.CreateModelPathAnimation(pathAnimation, (UInt64)iPathID, iTime, bReverse);
        }

        /// <summary>
        /// 加载模型路径动画
        /// </summary>
        /// <returns></returns>
        public int CreateModelPathAnimation(CCLIPathAnimation pathAnimation, UInt64 iPathID, int time, bool bReverse)
        {
            // -1 when the control or its viewer is missing, otherwise the result of the viewer's
            // model path loader.
            Viewer viewer = this.sviewcontrol?.GetNViewer();
            if (viewer == null)
            {
                return -1;
            }
            return viewer.LoadModelPathAnimation(pathAnimation, iPathID, time, bReverse);
        }

        /// <summary>
        /// 获取路径信息到场景中，便于step动画获取
        /// </summary>
        /// <returns></returns>
        int PathToScene()//为了路径动画加载
        {
            // Asks the viewer to turn its paths into scene nodes; -1 without a viewer.
            Viewer viewer = this.sviewcontrol?.GetNViewer();
            if (viewer == null)
            {
                return -1;
            }
            return viewer.PathToSceneNode();
        }

        /// <summary>
        /// Clears the control's path manager and then copies the manager's animation paths into it
        /// as SPath objects. Returns 0 when either path manager is missing, -1 for a null path
        /// list, -2 for an empty one and 1 otherwise. Callers treat only 1 as having paths.
        /// </summary>
        int PathToScene2()//为了路径动画加载
        {
            CCLISimulationAnimationManager manager = this.sviewcontrol?.SAManager;
            if (manager == null || manager.GetPathManager() == null)
            {
                return 0;
            }

            PathManager pathMgr = this.sviewcontrol?.GetPathManager();
            if (pathMgr == null)
            {
                return 0;
            }
            // The clear happens before the list checks, so after a -1 or -2 result the viewer
            // holds no paths.
            pathMgr.Clear();

            //获取路径信息
            ArrayList alPaths = manager.GetPathManager().GetPaths();
            if (alPaths == null)
            {
                return -1;
            }

            int iPathCount = alPaths.Count;
            if (iPathCount == 0)
            {
                return -2;
            }

            for (int i = 0; i < iPathCount; i++)
            {
                CCLIAnimationPath animationPath = (CCLIAnimationPath)alPaths[i];
                if (animationPath != null)
                {
                    SPath path = new SPath();
                    // The animation path's ID becomes the SPath create ID, and AddAnimationPath
                    // writes it back with SetID, so a path keeps its ID across load and save.
                    path.SetCreateID((UInt64)animationPath.GetID());
                    path.SetName(animationPath.GetName());
                    CCLIPathPassingPoint testPoint = animationPath.GetPassingPoint();
                    // A path with no passing-point object is not added to the viewer; one with
                    // zero points is added empty.
                    if (testPoint != null)
                    {
                        int iPointCount = testPoint.GetPointCount();
                        for (int j = 0; j < iPointCount; j++)
                        {
                            CLIAniPoint tempPnt = testPoint.GetPointByIdx(j);
                            if (tempPnt != null)
                            {
                                Vector3 pnt = new Vector3();
                                Vector3 point = new Vector3();

                                pnt.m_x = tempPnt.X;
                                pnt.m_y = tempPnt.Y;
                                pnt.m_z = tempPnt.Z;
                                // Each point is added together with a second, newly constructed
                                // Vector3.
                                path.AddPoint(pnt, point);
                            }
                        }
                        pathMgr.AddPath(path);
                    }
                    animationPath.GetKnotPoint();
                }
            }
            return 1;
        }

        /// <summary>
        /// 删除路径动画
        /// </summary>
        private void DeletePathAnimation()
        {
            // Removes path animations from the control's current manager. Used when PathToScene2
            // reports no paths.
            CCLISimulationAnimationManager manager = this.sviewcontrol?.SAManager;
            if (manager == null)
            {
                return;
            }
            manager.DeletePathAnimation();
        }

        /// <summary>
        /// 动画数据发生改变回调
        /// </summary>
        /// <param name="pBehaviorAction"></param>
        /// <param name="pInstance"></param>
        public void CLIUpdateViewCallBack(IntPtr pBehaviorAction, IntPtr pInstance)
        {
            // Registered by InitAnimation. Both pointer arguments are ignored, and the whole
            // control is refreshed on every notification.
            if (this.sviewcontrol == null)
            {
                return;
            }
            this.sviewcontrol.Refresh();
        }

        /// <summary>
        /// 初始化动画
        /// </summary>
        public void InitAnimation()
        {
            // Sets up fresh, empty data on the control's manager: initialise, attach to viewer and
            // API, set the .animation path, apply play properties, then register the refresh
            // callback once. Unlike InitAnimationData, it reads nothing and leaves paths alone.
            if (this.sviewcontrol == null)
            {
                return;
            }
            CCLISimulationAnimationManager manager = this.sviewcontrol?.SAManager;
            if (manager != null)
            {
                Viewer viewer = this.sviewcontrol.GetNViewer();
                manager.InitData();
                //动画录制完成后，需要设置一次，以便让动画数据和视图保持一致
                viewer.SetSAManager(manager);
                if (this.sviewcontrol.AnimationAPI != null)
                {
                    this.sviewcontrol.AnimationAPI.SetSAManager(manager);
                }

                //记录动画文件路径
                string filePath = this.sviewcontrol.ReadFilePath;
                // Same derivation as in InitAnimationData: models\car.svlx gives
                // models\car.animation.
                filePath = filePath.Remove(filePath.LastIndexOf(".")) + ".animation";
                manager.SetSAFilePath(filePath);

                //添加动画播放属性
                InitPlayProperty(this.sviewcontrol);

                // The callback object comes from the control's current manager. Registration
                // happens only on the first call per instance, because _updateViewCB stays set
                // after that.
                CCLIAnimationCallBack cb = this.sviewcontrol.SAManager.GetCLIAnimationCB();
                if (_updateViewCB == null)
                {
                    _updateViewCB = new CLIUpdateViewCB(CLIUpdateViewCallBack);
                    cb.AddUpdateViewCB(_updateViewCB);
                }
            }
        }

        /// <summary>
        /// 解压动画文件
        /// </summary>
        public void ExtractAnimation()
        {
            // Unpacks resources from the model package at ReadFilePath. Image entries under sares/
            // go to <temp>\<model>_sares, and child animation entries under ChildrenAnimation/ go
            // under the temp folder itself. Errors while opening or reading the package are
            // swallowed, and the flattening step at the end still runs.
            if (this.sviewcontrol == null)
            {
                return;
            }

            string tempPath = this.sviewcontrol.GetSViewDesignerTempPath() + "\\";
            string modelName = this.sviewcontrol.ReadFilePath.Substring(this.sviewcontrol.ReadFilePath.LastIndexOf('\\') + 1);
            // Example: ReadFilePath models\car.svlx gives modelName car and destPicPath
            // <temp>\car_sares.
            modelName = modelName.Substring(0, modelName.LastIndexOf('.'));
            string destPicPath = tempPath + ""+modelName+"" +"_sares";
            string picPathInZip = "sares/";
            //动画儿子动画存放文件夹
            string animationTempPath = tempPath;
            string chilAnimationPathInZip = "ChildrenAnimation/";

            // 将SVLX文件中的图片解压到临时文件夹中
            try
            {
                using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile(this.sviewcontrol.ReadFilePath, Encoding.UTF8))
                {
                    foreach (Ionic.Zip.ZipEntry e in zip.Entries)
                    {
                        // The length test skips the bare folder entry sares/ (exactly 6
                        // characters) and keeps Substring in range. The prefix comparison is
                        // case-sensitive.
                        if (e.FileName.Length > 6 && e.FileName.Substring(0, 6) == picPathInZip)
                        {
                            // An entry whose resolved target would fall outside destPicPath, for
                            // example because its name contains ../ segments, is skipped.
                            if (IsEntryInsideDirectory(destPicPath, e.FileName))
                            {
                                // Extract keeps the entry's folder part, so images land in
                                // destPicPath\sares\…. Existing files are overwritten without
                                // prompting.
                                e.Extract(destPicPath, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
                            }
                        }
                        //将子动画解压到临时文件夹中
                        else if (e.FileName.Length > 18 && e.FileName.Substring(0, 18) == chilAnimationPathInZip)
                        {
                            // The same checks apply to ChildrenAnimation/ entries (18 characters),
                            // which land in <temp>\ChildrenAnimation\….
                            if (IsEntryInsideDirectory(animationTempPath, e.FileName))
                            {
                                e.Extract(animationTempPath, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ;
            }

            //动画图片解压后需要将解压后的sares目录下的图片按照指定的目录结构来放置
            CopyDirectory(destPicPath + "//sares", destPicPath);
            // Together with the copy just before it, this moves the extracted images up from the
            // nested sares folder into destPicPath itself, then removes the nested folder.
            DeleteDirectory(destPicPath + "//sares");
        }

        /// <summary>
        /// 判断压缩包条目解压后的位置是否位于指定目录内
        /// </summary>
        private static bool IsEntryInsideDirectory(string baseDir, string entryName)
        {
            try
            {
                // Both paths are resolved to absolute form, and the base gets exactly one trailing
                // separator, so a sibling such as car_sares2 cannot match car_sares. Example: base
                // T\car_sares with entry sares/../../x.png resolves to T\x.png and returns false.
                string fullBase = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string fullTarget = Path.GetFullPath(Path.Combine(fullBase, entryName));
                // The comparison ignores case. Any exception while resolving, such as from invalid
                // characters, counts as outside.
                return fullTarget.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 添加进程
        /// </summary>
        /// <param name="iProcessID"></param>
        /// <param name="strProcessName"></param>
        /// <param name="parentProcessManager"></param>
        public CCLIProcessManager AddProcess(int iProcessID, string strProcessName, CCLIProcessManager parentProcessManager)
        {
            // Added through the step manager. Returns null when the captured manager or its step
            // manager is missing, otherwise whatever the step manager returns.
            if (this.simulationAnimationManager == null)
            {
                return null;
            }
            CCLIProcessManager processManager = null;
            CCLIAnimationStepManager animationStepManager = this.simulationAnimationManager.GetAnimationStepManager();
            if (animationStepManager != null)
            {
                processManager = animationStepManager.AddProcess(iProcessID, strProcessName, parentProcessManager);
            }
            return processManager;
        }

        public CCLIProcessManager GetCurrentActiveProcess()
        {
            // Stays null when either the captured manager or its step manager is missing.
            CCLIProcessManager activeProcess = (CCLIProcessManager)null;
            if (this.simulationAnimationManager == null)
            {
                return activeProcess;
            }
            CCLIAnimationStepManager animationStepManager = this.simulationAnimationManager.GetAnimationStepManager();
            if (animationStepManager == null)
            {
                return activeProcess;
            }
            activeProcess = animationStepManager.GetCurrentCLIProcessManager();
            return activeProcess;
        }

        /// <summary>
        /// 添加动画进程
        /// </summary>
        /// <param name="step"></param>
        public void UpdateStepTargetList(CCLIProcess step)
        {
            if (this.viewer == null)
            {
                return;
            }
            // Forwarded to the viewer; nothing happens without one.
            this.viewer.UpdateStepTargetList(step);
        }

        //更新步骤目标列表
        public void UpdateStepTargetList(CCLIProcess step, bool bRecCamState, bool bRecInsState, bool bRecOnlySelInsState)
        {
            if (this.viewer == null)
            {
                return;
            }
            // The three flags are passed to the viewer unchanged.
            this.viewer.UpdateStepTargetList(step, bRecCamState, bRecInsState, bRecOnlySelInsState);
        }

        public CCLIProcess Clone(CCLIProcess step, CCLIProcessManager parentProcess)
        {
            CCLIProcess newStep = null;
            // Returns null when no manager is captured or the step is null. The parent is not
            // checked here.
            if (this.simulationAnimationManager == null || step == null)
            {
                return newStep;
            }
            newStep = step.Clone(parentProcess);
            return newStep;
        }

        public CCLIProcessManager Clone(CCLIProcessManager process, CCLIProcessManager parentProcess)
        {
            CCLIProcessManager processManager = null;
            // Unlike the step overload, a null parent also yields null.
            if (this.simulationAnimationManager == null || process == null || parentProcess == null)
            {
                return processManager;
            }
            processManager = process.Clone(parentProcess);
            return processManager;
        }

        public float GetPlaySpeed()
        {
            if (this.simulationAnimationManager == null)
            {
                // 0 when no manager is captured.
                return 0;
            }
            return this.simulationAnimationManager.GetAnimationPlaySpeed();
        }

        public void SetPlaySpeed(double playSpeed)
        {
            if (this.simulationAnimationManager == null)
            {
                return;
            }
            // The speed is narrowed from double to float.
            this.simulationAnimationManager.SetAnimationPlaySpeed((float)playSpeed);
        }

        public int GetPlayMode()
        {
            // The step manager's mode enum is returned as an int, or 0 when either manager is
            // missing. SetPlayMode casts the int straight back to the enum.
            if (this.simulationAnimationManager == null || this.simulationAnimationManager.GetAnimationStepManager() == null)
            {
                return 0;
            }
            return (int)this.simulationAnimationManager.GetAnimationStepManager().GetPlayMode();
        }

        public void SetPlayMode(int iPlayMode)
        {
            if (this.simulationAnimationManager == null || this.simulationAnimationManager.GetAnimationStepManager() == null)
            {
                return;
            }
            this.simulationAnimationManager.GetAnimationStepManager().SetPlayMode((CLIAnimationPlayMode)iPlayMode);
        }

        /// <summary>
        /// 写项目动画
        /// </summary>
        /// <param name="strAnimationPath"></param>
        /// <returns></returns>
        public bool WriteAnimation(string strAnimationPath)
        {
            // Saves the control's current manager into the model package. Viewer paths are copied
            // in, the .animation file is written and packed into the .svlx next to it, resource
            // folders are removed when packing succeeded, and the manager's path list is cleared.
            // Returns true whenever a manager exists, whether or not packing succeeded.
            bool flag = false;
            if (this.sviewcontrol == null)
            {
                return flag;
            }
            CCLISimulationAnimationManager manager = this.sviewcontrol?.SAManager;
            if (manager != null)
            {
                // Between load and save the paths live in the viewer (see PathToScene2), so they
                // are copied back before writing and cleared again at the end.
                AddAnimationPath();

                // The extension is replaced with ".animation" and the path must contain a '.'.
                int i = strAnimationPath.LastIndexOf('.');
                strAnimationPath = strAnimationPath.Substring(0, i) + ".animation";

                //write 动画为文件
                manager.WriteToFile(strAnimationPath);
                // Packs into the .svlx with the same base name; 0 means success, -1 failure.
                // Example: out\car.svlx becomes out\car.animation, which is packed into
                // out\car.svlx together with out\car_sares and out\car_ChildrenAnimation.
                int iAddResult = AddAnimationToSVLX(strAnimationPath);

                string strAniPath = strAnimationPath.Substring(0, i);
                strAniPath += "_sares";
                // The resource folders are removed after successful packing so that the next
                // collection produces fresh, non-duplicated resources.
                if (iAddResult == 0) DeleteDirectory(strAniPath);
                //将儿子动画的目录删除
                string strAnimationPath2 = strAniPath.Replace("_sares", "_ChildrenAnimation");
                if (iAddResult == 0) DeleteDirectory(strAnimationPath2);
                // Runs whatever the packing result was.
                ClearAnimationPath2();
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// 搜集路径动画数据
        /// </summary>
        public void AddAnimationPath()
        {
            // Copies each non-null SPath from the control's path manager into the manager's path
            // manager as a new animation path with the same ID, name and points. Paths the manager
            // already holds are not removed here; WriteAnimation calls ClearAnimationPath2 after
            // writing.
            CCLISimulationAnimationManager manager = this.sviewcontrol?.SAManager;
            if (manager == null || manager.GetPathManager() == null)
            {
                return;
            }
            PathManager viewerPathManger = this.sviewcontrol?.GetPathManager();
            if (viewerPathManger == null)
            {
                return;
            }
            CCLIAnimationPathManager animationPathManger = manager.GetPathManager();
            int iPathCount = viewerPathManger.GetPathCount();
            //获取路径信息
            for (int i = 0; i < iPathCount; i++)
            {
                SPath path = viewerPathManger.GetPath(i);

                if (path == null)
                {
                    continue;
                }
                int iPointCount = path.GetPointCount();
                if (iPathCount > 0)
                {
                    CCLIAnimationPath pathAnimation = new CCLIAnimationPath();
                    animationPathManger.AddPath(pathAnimation);
                    pathAnimation.SetID((int)path.GetCreateID());
                    pathAnimation.SetName(path.GetName());
                    for (int j = 0; j < iPointCount; j++)
                    {
                        // Points are converted from Vector3 to CLIAniPoint one component at a
                        // time; PathToScene2 converts the other way.
                        Vector3 tempPnt = path.GetPointAt(j);
                        CLIAniPoint pnt = new CLIAniPoint();
                        pnt.X = tempPnt.m_x;
                        pnt.Y = tempPnt.m_y;
                        pnt.Z = tempPnt.m_z;
                        pathAnimation.AddPoint(pnt);
                    }
                }
            }
        }

        /// <summary>
        /// 清除路径
        /// </summary>
        /// <returns></returns>
        private int ClearAnimationPath()
        {
            Viewer viewer = this.sviewcontrol?.GetNViewer();
            if (viewer == null)
            {
                return -1;
            }
            // -1 without a viewer, otherwise the viewer's result.
            return viewer.ClearAnimationPath();
        }

        /// <summary>
        /// 清除路径
        /// </summary>
        /// <returns></returns>
        private void ClearAnimationPath2()
        {
            CCLISimulationAnimationManager manager = this.sviewcontrol?.SAManager;
            if (manager == null || manager.GetPathManager() == null)
            {
                return;
            }
            // Clears the manager's paths; skipped when there is no manager or path manager. Called
            // after the paths have been handed to the viewer and after writing.
            manager.ClearPath();
        }

        /// <summary>
        /// 写动画到指定目录（单个零件需要保存动画到库文件时调用）
        /// </summary>
        /// <param name="strInsPlcPath"></param>
        /// <param name="strAnimationPath"></param>
        /// <returns></returns>
        public bool WriteChildAnimation(string strInsPlcPath, string strAnimationPath)
        {
            bool flag = false;
            if (this.sviewcontrol == null)
            {
                return flag;
            }
            CCLISimulationAnimationManager manager = this.sviewcontrol?.SAManager;
            if (manager != null)
            {
                // Saves only the child animation attached to one instance. The instance placement
                // path is converted to the manager's form, the child animation is looked up and
                // saved as .animation, then packed into the matching .svlx with the same cleanup
                // as WriteAnimation. Viewer paths are neither copied in nor cleared here.
                string strSAPlcPath = this.sviewcontrol.AnimationAPI.ConvertPlcPathToSAPlcPath(strInsPlcPath, 16, CLITargetObjectType.CLI_TOT_INSTANCE);
                if (strSAPlcPath.Length > 6 && strSAPlcPath.Contains("PLCID:"))
                {
                    // When the string contains PLCID: anywhere, its first six characters are
                    // dropped. Example: PLCID:abc becomes abc.
                    strSAPlcPath = strSAPlcPath.Substring(6);
                }
                CCLIProcessManager animation = manager.GetAnimationStepManager().GetChildAnimationByPlcPath(strSAPlcPath);
                // If no child animation exists for that path, nothing is written.
                if (animation != null)
                {

                    int i = strAnimationPath.LastIndexOf('.');
                    strAnimationPath = strAnimationPath.Substring(0, i) + ".animation";
                    animation.SaveAs(strAnimationPath);
                    int iAddResult = AddAnimationToSVLX(strAnimationPath);

                    //删除动画资源文件夹，保证再次搜集动画信息时生成新不重复（svlx与当前显示的不能同步）
                    string strAniPath = strAnimationPath.Substring(0, i);
                    strAniPath += "_sares";
                    if (iAddResult == 0) DeleteDirectory(strAniPath);
                    //将儿子动画的目录删除
                    string strAnimationPath2 = strAniPath.Replace("_sares", "_ChildrenAnimation");
                    if (iAddResult == 0) DeleteDirectory(strAnimationPath2);
                }
            }
            return flag;
        }

        /// <summary>
        /// 删除文件夹
        /// </summary>
        /// <param name="srcPath">文件夹全路径</param>
        private void DeleteDirectory(string srcPath)
        {
            // Deletes the folder recursively if it exists. Any failure is rethrown, so callers
            // such as ClearData, ExtractAnimation and the write methods see the IO error.
            if (!Directory.Exists(srcPath))
            {
                return;
            }
            try
            {
                Directory.Delete(srcPath, true);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 拷贝文件夹
        /// </summary>
        /// <param name="srcdir">源文件夹名称</param>
        /// <param name="desdir">目的文件夹名称</param>
        private void CopyDirectory(string srcdir, string desdir)
        {
            // Recursively copies srcdir into desdir, creating folders as needed and overwriting
            // files with the same name; a missing source does nothing. Each entry's name is taken
            // after its last backslash.
            if (!Directory.Exists(srcdir))
            {
                return;
            }
            try
            {
                if (!Directory.Exists(desdir))
                {
                    Directory.CreateDirectory(desdir);
                }
                string folderName, srcfilepath;
                string[] currentDir = Directory.GetFileSystemEntries(srcdir);
                foreach (string s in currentDir)
                {
                    if (Directory.Exists(s))
                    {
                        // A subfolder is created under the destination and its contents are
                        // copied into it. Copy errors are swallowed.
                        folderName = s.Substring(s.LastIndexOf("\\") + 1);
                        string desfolderdir = desdir + "\\" + folderName;
                        if (!Directory.Exists(desfolderdir))
                        {
                            Directory.CreateDirectory(desfolderdir);
                        }
                        CopyDirectory(s, desfolderdir);
                    }
                    else
                    {
                        string srcfileName = s.Substring(s.LastIndexOf("\\") + 1);
                        srcfilepath = desdir + "\\" + srcfileName;
                        if (!Directory.Exists(desdir))
                        {
                            Directory.CreateDirectory(desdir);
                        }
                        System.IO.File.Copy(s, srcfilepath, true);
                    }
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Packs an .animation file and its resource folders into the .svlx with the same base
        /// name, and deletes the loose file afterwards. Returns 0 on success or when the .animation
        /// file does not exist. Returns -1 if opening, updating or saving the package throws, and
        /// in that case the loose file is kept.
        /// </summary>
        private int AddAnimationToSVLX(string strAniPath)
        {
            int iResult = 0;

            int iIndex = strAniPath.LastIndexOf('.');
            string sSVLXName = strAniPath.Substring(0, iIndex) + ".svlx";

            try
            {
                using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile(sSVLXName, Encoding.UTF8))
                {
                    // Existing entries with the animation extension are removed first, so after
                    // saving the package holds only the new file at its root.
                    if (File.Exists(strAniPath))
                    {
                        //删除压缩包原有的动画文件
                        RemoveFile(zip, "animation");
                        //添加路径动画信息
                        zip.AddFile(strAniPath, @"./");

                        //添加资源包
                        iIndex = strAniPath.LastIndexOf('.');
                        // Resource folders sit next to the .animation file: car.animation uses
                        // car_sares, stored as sares/ in the package, and car_ChildrenAnimation,
                        // stored as ChildrenAnimation/. These are the prefixes ExtractAnimation
                        // reads back.
                        string ss = strAniPath.Substring(0, iIndex);
                        ss += "_sares";
                        if (Directory.Exists(ss))
                        {
                            zip.UpdateDirectory(ss, @"./sares");
                        }
                        //将儿子动画加入最终解析出来的文件
                        string strAnimationPath2 = ss.Replace("_sares", "_ChildrenAnimation");
                        if (Directory.Exists(strAnimationPath2))
                        {
                            zip.UpdateDirectory(strAnimationPath2, @"./ChildrenAnimation");
                        }
                        // Save writes all the removals and additions back into the package.
                        zip.Save();
                    }
                }
            }
            catch (Exception e)
            {
                iResult = -1;
                return iResult;
            }

            //删除本地的文件
            File.Delete(strAniPath);

            return iResult;
        }

        private string UnicodeToUTF8(string strUnicode)
        {
            Encoding utf8 = Encoding.UTF8;
            Encoding unicode = Encoding.Unicode;
            Byte[] unicodeBytes = unicode.GetBytes(strUnicode);
            Byte[] asciiBytes = Encoding.Convert(unicode, utf8, unicodeBytes);
            return Encoding.Default.GetString(asciiBytes);
        }

        /// <summary>
        /// 压缩文件夹
        /// </summary>
        /// <param name="srcZipFileDir"></param>
        /// <param name="DestZipFileAssress"></param>
        public void ZipFile(string srcZipFileDir, string DestZipFileAssress)
        {
            try
            {
                using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile())
                {
                    zip.Save(DestZipFileAssress);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// 从zip文件名里移除指定后缀的文件
        /// </summary>
        /// <param name="zipFile">zip打包文件名</param>
        /// <param name="fileExt">要移除的文件后缀名</param>
        private void RemoveFile(Ionic.Zip.ZipFile zipFile, string fileExt)
        {
            var zipEntryCollection = zipFile.Entries;

            var fileEntries = new List<Ionic.Zip.ZipEntry>();
            foreach (var item in zipEntryCollection)
            {
                // Matches the text after the last '.', case-sensitively. A name with no '.' is
                // compared as a whole, so an entry named exactly animation also matches. Folders
                // are not considered, so ChildrenAnimation/x.animation matches too.
                if (item.FileName.Substring(item.FileName.LastIndexOf('.') + 1, item.FileName.Length - item.FileName.LastIndexOf('.') - 1) == fileExt)
                {
                    fileEntries.Add(item);
                }
            }

            // Entries are collected first and removed in a second loop, so the collection is not
            // changed while it is being enumerated.
            foreach (var item in fileEntries)
            {
                zipFile.RemoveEntry(item);
            }
        }

        //将模型添加到初始化动画队列
        public void AddModelInitAniList(SModel model)
        {
            if (this.viewer == null)
            {
                return;
            }
            // Forwarded to the viewer; nothing happens without one.
            this.viewer.AddModelInitAniList(model);
        }

        //根据动画ID获取过程名
        public string GetStepNameByBehaviorActionID(int iBehaviorActionID)
        {
            string proName = this.FindProcessByBehaviorActionID(iBehaviorActionID).GetName();
            return proName;
        }

        public CCLIProcess FindProcessByBehaviorActionID(int iBehaviorActionID)
        {
            CCLIProcess proc = null;
            CCLISimulationAnimationManager manager = this.sviewcontrol?.SAManager;
            if (manager == null || manager.GetAnimationStepManager() == null)
            {
                return proc;
            }
            // Returns null when the control's manager or its step manager is missing, otherwise
            // the step manager's result.
            proc = manager.GetAnimationStepManager().FindProcessByAnimationID(iBehaviorActionID);
            return proc;
        }

        /// <summary>
        /// 请求加载文件中的动画
        /// </summary>
        /// <param name="filePath">文件路径</param>
        public void RequestAnimation(string filePath)
        {
            // Only forwards the request to the viewer; this method reads and initialises no
            // animation data itself.
            this.sviewcontrol.GetNViewer().RequestAniamiton(filePath);
        }

        /// <summary>
        /// 初始化动画模块
        /// </summary>
        public void InitData()
        {
            CCLISimulationAnimationManager manager = this.sviewcontrol?.SAManager;
            if (manager == null)
            {
                return;
            }
            // The manager is reinitialised before initAnimationDataEvent is raised, so listeners
            // run after the reset.
            manager.InitData();
            if (this.initAnimationDataEvent != null)
            {
                this.initAnimationDataEvent();
            }
        }

        /// <summary>
        /// Signature of AnimaitonLoadedEvent; this class raises it only with true.
        /// </summary>
        public delegate void AnimationLoadedHandler(bool isLoaded);

        /// <summary>
        /// Declares four notifications, each receiving a sender and an untyped task object.
        /// </summary>
        public interface IAnimatinTaskListener
        {
            void OnExecute(object sender, object task);

            void OnStopTask(object sender, object task);

            void OnTick(object sender, object task);

            void OnActive(object sender, object task);
        }
    }
}
