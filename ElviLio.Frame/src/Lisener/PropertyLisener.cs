/*
 * OnAddShape acts only on SModel shapes. Ordinary models rebuild the context menu. Images,
 * measures and annotations take the hot-spot path, which looks up the last selected image among
 * the hot-spot manager's hot spots, fills the property panel and starts playback by process and
 * step id. ActiveAnimation decides between whole-process playback and single-step playback, and
 * the recursive GetStep searches nested process managers for the step. GetTopModelName walks up
 * the parent chain and keeps its last result in superName between calls, so each add and remove
 * reports a root name.
 */
using System;
using System.Linq;
using System.Windows;
using ElviLio.Base;
using System.Text;
using System.Collections.Generic;
using ElviLio.SViewExtension.HotSpot;
using AnimationDesignerCLI;

namespace ElviLio.Frame.Lisener
{
    /// <summary>
    /// Selection listener for the main frame. A selected hotspot image shows its text in the
    /// property panel and plays its linked animation and model view. Other selected models rebuild
    /// the context menu. Each model selected or deselected is passed on to the ActiveX host with
    /// its root name (OcxHelper.OnModelSelectedEndEvent).
    /// </summary>
    class PropertyLisener : Selector.Listener
    {
        public PropertyInfo propertyInfo = null;
        /// <summary>
        /// Holds the last name set by GetTopModelName; it is shared across calls and is not reset
        /// between them.
        /// </summary>
        private string superName = "";

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="mainwin"></param>
        public PropertyLisener(SViewFrame mainwin)
        {
            this.mainwin = mainwin;
            if (this.mainwin == null)
            {
                return;
            }
        }

        /// <summary>
        /// 框架指针
        /// </summary>
        public SViewFrame mainwin { get; set; }
        /// <summary>
        /// A shape that is not an SModel is ignored completely, so it triggers neither panel
        /// updates nor the host notification.
        /// </summary>
        public override void OnAddShape(Selector selector, M3DCLI.SShape shape)
        {
            if (shape is M3DCLI.SModel)
            {
                //非图片，显示属性框,有新增，检测
                if (shape != null && !(shape is M3DCLI.SImage) && !(shape is M3DCLI.SMeasure) && !(shape is M3DCLI.SAnnotation))
                {
                    // Ordinary models, meaning anything other than an image, measure or
                    // annotation, only rebuild the context menu for the current selection.
                    this.mainwin.ContextMenuManager.CreateSelelctedShapesContextMenu();
                }
                else//如果选中的是图片，显示热点说明
                {
                    // The hot spot is looked up from the last shape in the selector, not from the
                    // shape passed in; if that last shape is not an SImage, hotspot is null.
                    List<M3DCLI.SShape> shapes = selector.GetShapes();
                    // Nothing hot-spot related happens unless the selector has a non-null
                    // Coordiante.
                    if (shape != null && selector.Coordiante != null)//self.Coordiante 不为空显示热点框
                    {
                        SHotSpot hotspot = shapes.Last() is M3DCLI.SImage ? GetHotspot((M3DCLI.SImage)shapes.Last()) : null;
                        if (hotspot != null)
                        {
                            string nums = hotspot.ID.ToString();
                            string describe = hotspot.describe;

                            // The panel text is the name, then ";;", then the description; for
                            // example, name "Valve" with a null description gives "Valve;;".
                            StringBuilder str = new System.Text.StringBuilder();
                            str.Append(hotspot.name + ";;");
                            str.Append((describe == null ? "" : describe));

                            string strNew = str.ToString();

                            //处理逻辑转移到mainWin实现通用代码
                            this.mainwin.isPlayHotSpot = true;

                            PropertyInfo pInfo = this.mainwin.PropertyInfoControl;
                            // If the panel was showing properties, it is hidden, switched out of
                            // property mode and then made visible again, so it always ends up
                            // visible in hot-spot mode.
                            if (pInfo.IsShowProperty)
                            {
                                pInfo.Visibility = System.Windows.Visibility.Hidden;
                            }
                            pInfo.IsShowProperty = false;

                            if (pInfo.Visibility.Equals(Visibility.Hidden))
                            {
                                pInfo.Visibility = Visibility.Visible;
                            }

                            pInfo.SetHotSpotString(strNew);


                            // ReadAnimation runs on every hot-spot selection before playback
                            // starts, and is skipped when there is no animation manager.
                            if (this.mainwin.viewControl.GetAnimationManager() != null) this.mainwin.viewControl.GetAnimationManager().ReadAnimation();
                            //播放动画
                            ActiveAnimation(hotspot.AnimationProcessID, hotspot.AnimationStepID);
                            //打开模型视图
                            if (hotspot.modelViewID != -1)
                            {
                                if (this.mainwin.viewControl != null)
                                    this.mainwin.viewControl.ShowModelView(hotspot.modelViewID, true);//单视图
                            }
                        }
                        else//没有选中图片
                        {
                            // No hot spot matched the last selected image, so the shared property
                            // flag is cleared.
                            ToolAssemblyViewControl.IsShowPorperty = false;//按控件设置
                        }
                    }
                }

                // The volume and weight panel is recomputed only while it is visible.
                if (this.mainwin.volumeWeightInfo != null)
                {
                    if (this.mainwin.volumeWeightInfo.Visibility.Equals(Visibility.Visible))
                    {
                        this.mainwin.volumeWeightInfo.getVolumeWeightdata();
                    }
                }
                // Reports a selection (true); OnRemoveShape sends the same call with false.
                // GetTopModelName also updates superName here.
                OcxHelper.OnModelSelectedEndEvent(GetTopModelName((M3DCLI.SModel)shape), shape.GetSVLPath(), true);
            }
        }

        /// <summary>
        /// When several shapes are added at once, only the context menu is rebuilt; no hot-spot
        /// display and no host notification happen.
        /// </summary>
        public override void OnAddShapes(Selector selector, M3DCLI.SShape[] shapes)
        {
            this.mainwin.ContextMenuManager.CreateSelelctedShapesContextMenu();
            return;
        }
        /// <summary>
        /// Returns the first task whose name equals animationName exactly (case-sensitive), or null
        /// if OpenFile fails or no task matches.
        /// </summary>
        private M3DCLI.SAnimationTask GetStep(string animationName)
        {
            if (!this.mainwin.viewControl.GetAnimationPlayerManager().OpenFile())
            {
                return null;
            }

            List<M3DCLI.SAnimationTask> tasks = this.mainwin.viewControl.GetAnimationPlayerManager().GetAnimationTasks();
            foreach (M3DCLI.SAnimationTask task in tasks)
            {
                if (task.GetName().Equals(animationName))
                {
                    return task;
                }
            }
            return null;
        }
        /// <summary>
        /// A negative processID or a failed OpenFile gives null. A stepID of 0 or more gives at
        /// most one step that matches both the step id and the process id. A stepID of -1 gives
        /// every task of that process. Any other negative stepID gives an empty list.
        /// </summary>
        private List<M3DCLI.SAnimationTask> GetSteps(int processID, int stepID)
        {
            if (!this.mainwin.viewControl.GetAnimationPlayerManager().OpenFile())
            {
                return null;
            }

            if (processID >= 0)
            {
                List<M3DCLI.SAnimationTask> outTaskList = new List<M3DCLI.SAnimationTask>();
                if (stepID >= 0)
                {
                    List<M3DCLI.SAnimationTask> tasks = this.mainwin.viewControl.GetAnimationPlayerManager().GetAnimationTasks();
                    foreach (M3DCLI.SAnimationTask task in tasks)
                    {
                        if (task is M3DCLI.SAnimationStep)
                        {
                            M3DCLI.SAnimationStep animationStep = (M3DCLI.SAnimationStep)task;
                            if (task.GetId().Equals(stepID) && animationStep.GetProcessId().Equals(processID))
                            {
                                outTaskList.Add(task);
                                // Stops at the first match, so duplicate step ids give only the
                                // first one.
                                break;
                            }
                        }
                    }
                }
                else if (stepID == -1)
                {
                    // Resolves the process by id, then filters tasks by the id of the resolved
                    // process.
                    M3DCLI.SAnimationProcess proc = this.mainwin.viewControl.GetAnimationPlayerManager().GetProcess(processID);
                    List<M3DCLI.SAnimationTask> tasks = this.mainwin.viewControl.GetAnimationPlayerManager().FilterTasks(proc.GetId());
                    foreach (M3DCLI.SAnimationTask task in tasks)
                    {
                        outTaskList.Add(task);
                    }
                }

                return outTaskList;
            }
            return null;
        }
        /// <summary>
        /// A negative processID plays nothing. A stepID of -1 plays the whole process in
        /// AP_SIMU_TIME mode; any other value looks up that single step and plays it in AP_STEP
        /// mode.
        /// </summary>
        private void ActiveAnimation(int processID, int stepID)
        {
            if (processID >= 0)
            {
                if (stepID == -1)
                {
                    AnimationDesignerCLI.CCLISimulationAnimationManager saManager = this.mainwin.viewControl.SAManager;
                    AnimationDesignerCLI.CCLIAnimationStepManager stepManager = saManager.GetAnimationStepManager();

                    AnimationDesignerCLI.CCLIProcessManager processManager = stepManager.GetCLIProcessManagerByID(processID);
                    // Selects process 0 inside the manager and rewinds before PlayAnimation, so
                    // whole-process playback always starts from the same point.
                    processManager.SetCurProcessByID(0);
                    stepManager.Rewind(AnimationDesignerCLI.CLIAnimationPlayMode.AP_SIMU_TIME, false);
                    // Records this process manager as the active process in the animation manager
                    // before playback starts.
                    this.mainwin.viewControl.GetAnimationManager().SetCurrentActiveProcess(processManager.GetID());
                    stepManager.PlayAnimation(AnimationDesignerCLI.CLIAnimationPlayMode.AP_SIMU_TIME, false, true);
                }
                else
                {
                    // If no process with this step id exists in the manager or any of its
                    // children, nothing is played.
                    AnimationDesignerCLI.CCLIProcess curProcess = GetStep(processID, stepID);
                    if (curProcess != null)
                    {
                        string name = curProcess.GetName();
                        AnimationDesignerCLI.CCLISimulationAnimationManager saManager = this.mainwin.viewControl.SAManager;
                        AnimationDesignerCLI.CCLIAnimationStepManager stepMger = saManager.GetAnimationStepManager();
                        // The manager comes from the found process's own manager id, which may be
                        // a child of processID when the recursive search found the step deeper in
                        // the tree.
                        AnimationDesignerCLI.CCLIProcessManager processManager =
                            stepMger.GetCLIProcessManagerByID(curProcess.GetProcessManagerID());
                        processManager.SetCurProcessByID(curProcess.GetID(), true, true, false);
                        stepMger.PlayAnimation(AnimationDesignerCLI.CLIAnimationPlayMode.AP_STEP, false, true);
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first search: it checks the manager for processID and then recurses into each
        /// child manager by its id, returning the first hit. For example, with processID 2, a child
        /// manager 5 and step 7 held only in 5, the lookup in 2 fails, GetStep(5, 7) finds the
        /// step, and that result is returned.
        /// </summary>
        private AnimationDesignerCLI.CCLIProcess GetStep(int processID, int stepID)
        {
            AnimationDesignerCLI.CCLIProcess outCCLIProcess = null;
            AnimationDesignerCLI.CCLISimulationAnimationManager saManager = this.mainwin.viewControl.SAManager;

            AnimationDesignerCLI.CCLIProcessManager processManager =
                saManager.GetAnimationStepManager().GetCLIProcessManagerByID(processID);
            // A hot spot made through CreateHostSpot names process 0, which may be no process.
            if (processManager != null)
            {
                string name = processManager.GetName();
                outCCLIProcess = processManager.GetProcessByID(stepID);
            }

            if (outCCLIProcess != null)
            {
                return outCCLIProcess;
            }

            // The null test in the loop condition means an unknown processID returns null without
            // touching any children.
            for (int i = 0; processManager != null && i < processManager.GetChildProcessManagerCount(); i++)
            {
                AnimationDesignerCLI.CCLIProcessManager childProcessManager =
                    processManager.GetChildProcessManagerByIndex(i);
                outCCLIProcess = GetStep(childProcessManager.GetID(), stepID);
                if (outCCLIProcess != null)
                {
                    return outCCLIProcess;
                }
            }
            return outCCLIProcess;
        }

        /// <summary>
        /// Walks up the parents, storing each name in superName, until it reaches a model named
        /// "Root" or a null parent. For a chain Root &gt; Asm &gt; Part, starting at Part sets
        /// Part, then Asm, then hits Root and returns "Asm". A model that is itself named "Root"
        /// returns whatever the previous call left in superName.
        /// </summary>
        private string GetTopModelName(M3DCLI.SModel model)
        {
            if (model != null)
            {
                M3DCLI.SModel parentModel = model.GetParent();
                string name = model.GetName();
                if (name == "Root")
                {
                    return superName;
                }
                superName = name;
                return GetTopModelName(parentModel);
            }
            return superName;
        }

        public override void OnClear(Selector selector)
        {
        }

        /// <summary>
        /// The image test and the model test are separate, so a removed shape that is both closes
        /// the property list and also sends the deselect notification.
        /// </summary>
        public override void OnRemoveShape(Selector selector, M3DCLI.SShape shape)
        {
            if (shape != null)
            {
                //移除的是图片，关闭属性框
                if (shape is M3DCLI.SImage)
                {
                    //如果按住ctrl键，按esc取消选中效果，应该隐藏属性框
                    mainwin.GetAssemblyViewControl().ClosePropertyList();
                    ToolAssemblyViewControl.IsShowPorperty = false;
                }
                if (shape is M3DCLI.SModel)
                    OcxHelper.OnModelSelectedEndEvent(GetTopModelName((M3DCLI.SModel)shape), shape.GetSVLPath(), false);
            }
        }

        /// <summary>
        /// 获取热点信息
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        SHotSpot GetHotspot(M3DCLI.SImage image)
        {
            // Returns the first hot spot whose hotspotImage equals the given image, or null if
            // none matches.
            SHotSpot outHotSpot = null;
            List<SHotSpot> hotspots = this.mainwin.viewControl.SHotSpotManager.GetAllHotSpotList();
            foreach (SHotSpot hotspot in hotspots)
            {
                if (hotspot.hotspotImage.Equals(image))
                    return hotspot;
            }

            return outHotSpot;
        }

        static String imagePath = AppDomain.CurrentDomain.BaseDirectory + "data\\pic\\hotspot.png";
    }
}
