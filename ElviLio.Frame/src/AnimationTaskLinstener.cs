/*
 * Receives callbacks from the animation player and turns them into updates of the playback
 * controls and the main window. The tick and stop callbacks queue their work with
 * Dispatcher.BeginInvoke, so it runs later on the thread that owns the target control. Each tick
 * from an AnimationPlayer moves the slider and selects the active task in the list. When the
 * active task is a step with text, a description panel is created in the left grid on first need
 * and reused until HideAnimationStepDesc removes it.
 */
using ElviLio.Base;
using static ElviLio.Base.AnimationManager;
using ElviLio.Frame;
using M3DCLI;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ElviLio.Frame
{
    /// <summary>
    /// 动画任务事件监听
    /// </summary>
    public class AnimationTaskLinstener : IAnimatinTaskListener
    {
        /// <summary>
        /// 播放控制区
        /// </summary>
        private AnimationControl control = null;
        /// <summary>
        /// 主窗体
        /// </summary>
        private SViewFrame mainwin = null;
        /// <summary>
        /// 动画播放时显示动画步骤描述
        /// </summary>
        private AnimationStepDesc _aniStepDesc = null;
        /// <summary>
        /// 滑块逻辑委托
        /// </summary>

        private delegate void UpdateValue();
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="control"></param>
        public AnimationTaskLinstener(AnimationControl control)
        {
            this.control = control;
            // The main window is read once here, and every later update goes through this
            // reference.
            this.mainwin = control.GetMainWin();
        }

        public void OnActive(object sender, object task)
        {
        }

        public void OnExecute(object sender, object task)
        {
        }

        public void OnStopTask(object sender, object task)
        {
            // Only queued here; whether playing stops is decided later in UpdateStopPlaying.
            this.control.sliderClipPlanee.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateValue(this.UpdateStopPlaying));
        }

        public void OnTick(object sender, object task)
        {
            // Ticks from any sender that is not an AnimationPlayer cause no UI work.
            if (!(sender is AnimationPlayer))
            {
                return;
            }
            this.control.sliderClipPlanee.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateValue(this.UpdatePercent));
            this.mainwin.listViewAnimationTasks.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateValue(this.UpdateWorkTask));
        }
        /// <summary>
        /// 更新滑块
        /// </summary>
        private void UpdatePercent()
        {
            // When this flag is off, the player's percent is not read and the slider keeps its
            // value.
            if (!this.control.allowUpdateScroll)
            {
                return;
            }
            float percent = this.control.GetAnimationPlayer().GetPercent();
            this.control.sliderClipPlanee.Value = (double)percent;
        }

        private void UpdateWorkTask()
        {
            int activeTaskWithProcessIndex = this.control.GetAnimationPlayer().GetActiveTaskWithProcessIndex();
            // The list selection is set before the null check, so it follows the player even when
            // there is no active task.
            this.mainwin.listViewAnimationTasks.SelectedIndex = activeTaskWithProcessIndex;
            SAnimationTask activeTask = this.control.GetAnimationPlayer().GetActiveTask();
            if (activeTask == null)
            {
                return;
            }
            // Any task type shows its name, but only an SAnimationStep with non-empty step info
            // reaches the description panel.
            this.control.animationInfo.labelTaskInfo.Content = activeTask.GetName();
            if (!(activeTask is SAnimationStep))
            {
                return;
            }
            SAnimationStep sAnimationStep = activeTask as SAnimationStep;
            string stepInfo = sAnimationStep.GetStepInfo();
            if (string.IsNullOrEmpty(stepInfo))
            {
                return;
            }
            // The panel is made once and reused across ticks while the field is set.
            if (this._aniStepDesc == null)
            {
                this.CreateAnimationStepDescControl();
            }
            List<string> list = new List<string>();
            list.Add(stepInfo);
            // Each tick replaces the shown description with a one-item list holding only the
            // current step's text.
            this._aniStepDesc.SetDescription(list);
        }

        private void CreateAnimationStepDescControl()
        {
            this._aniStepDesc = new AnimationStepDesc();
            this.mainwin.gridLeftTree.Children.Add(this._aniStepDesc);
            this._aniStepDesc.VerticalAlignment = VerticalAlignment.Bottom;
            // Anchored to the bottom of grid column 3, 95 units above the bottom edge.
            this._aniStepDesc.Margin = new Thickness(0.0, 0.0, 0.0, 95.0);
            this._aniStepDesc.SetValue(Grid.ColumnProperty, 3);
        }

        public void HideAnimationStepDesc()
        {
            if (this._aniStepDesc != null)
            {
                this.DestroyAnimationStepDescControl();
            }
        }

        private void DestroyAnimationStepDescControl()
        {
            // If the panel is not a child of the grid, the field stays set, and UpdateWorkTask
            // keeps using that instance instead of creating a new one.
            if (!this.mainwin.gridLeftTree.Children.Contains(this._aniStepDesc))
            {
                return;
            }
            this.mainwin.gridLeftTree.Children.Remove(this._aniStepDesc);
            // Clearing the field lets the next step that has text create a new panel.
            this._aniStepDesc = null;
        }

        private void UpdateStopPlaying()
        {
            // While the player manager is looping, a stop leaves the playing state unchanged.
            if (!this.mainwin.viewControl.GetAnimationPlayerManager().IsLoop())
            {
                this.control.SetIsPlaying(false);
            }
        }
    }
}
