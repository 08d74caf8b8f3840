/*
 * Keeps the ribbon toolbar in step with the 3D viewer as commands run: each command event passes
 * through SCommandEventHandler into UpdateToolBar, which checks the command's exact type and event
 * phase and picks one branch. Draw-mode, base-view and watch-mode commands update a menu button's
 * icon when they are invoked. Open commands, once they have happened, read the viewer's rotation,
 * animation and recording state and push it into toggle buttons on the UI thread. They also
 * re-enable the ribbon and refresh the seal gallery and recent documents. A close command disables
 * the ribbon through the recursive SetEnabled walk and resets the window title.
 */
using ElviLio.Base;
using ElviLio.Base.Utils;
using ElviLio.ControlDataLibrary;
using ElviLio.Frame.Command;
using ElviLio.PluginBase;
using System.Windows.Controls.Ribbon;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Application = System.Windows.Application;
using Ribbon = ElviLio.PluginBase.Ribbon;
using RenderMode = ElviLio.Base.SViewDesignerParameters.DrawMode;


namespace ElviLio.Plugin
{
    /// <summary>
    /// Ribbon toolbar plugin; every control it touches is looked up by its XAML name through
    /// MainRibbonMenu.FindName, so a renamed control is silently skipped wherever the result is
    /// null-checked.
    /// </summary>
    class ToolBar : PluginToolBar
    {
        List<float> speed = new List<float>() { 0.5f, 1, 2, 4 };

        #region 重写父类方法
        
        /// <summary>
        /// 重写对应SCommand点击事件
        /// </summary>
        /// <param name="sCommand">当前SCommand</param>
        /// <param name="commandEventArgs">当前SCommand状态 1：执行SCommand时发生上述事件 2：SCommand实际执行后发生上述事件
        /// </param>
        public override void SCommandEventHandler(SCommand sCommand, SCommandEventArgs commandEventArgs)
        {
            // The base handler runs first, and only then is the ribbon refreshed for the same
            // command and phase.
            base.SCommandEventHandler(sCommand, commandEventArgs);
            // Only the CommandEvent value (Invoke or Happened) is passed on; every branch in
            // UpdateToolBar depends on that phase.
            UpdateToolBar(sCommand, commandEventArgs.CommandEvent);
        }
        #endregion

        #region 更新工具栏
        /// <summary>
        /// 更新工具栏
        /// </summary>
        /// <param name="sCommand">当前SCommand</param>
        /// <param name="commandEvent">当前SCommand状态
        /// Invoke 执行SCommand时发生上述事件
        /// Happened SCommand实际执行后发生上述事件</param>
        private void UpdateToolBar(SCommand sCommand, SCommandEvent commandEvent)
        {
            // A null command has no type to match, so nothing in the ribbon changes.
            if (sCommand == null)
                return;

            #region
            // The exact GetType comparison means a subclass of SDrawModeCommand does not enter
            // this branch; only the Invoke phase is handled here.
            if ((sCommand.GetType() == typeof(SDrawModeCommand)) &&
                        commandEvent == SCommandEvent.Invoke)
            {
                // The exact type check above guarantees this cast yields a non-null command.
                SDrawModeCommand drawModedCommand = sCommand as SDrawModeCommand;
                RibbonMenuItem drawModeItem = null;
                // Mode is an int, so each case casts the RenderMode enum value to int; an unlisted
                // mode leaves drawModeItem null and the branch changes nothing.
                switch (drawModedCommand.Mode)
                {
                    case (int)RenderMode.Solid:
                        drawModeItem = MainRibbonMenu.FindName("SolidDrawMode") as RibbonMenuItem;
                        break;

                    case (int)RenderMode.Transparent:
                        drawModeItem = MainRibbonMenu.FindName("TransparentDrawMode") as RibbonMenuItem;
                        break;

                    case (int)RenderMode.Wire:
                        drawModeItem = MainRibbonMenu.FindName("WireDrawMode") as RibbonMenuItem;
                        break;

                    case (int)RenderMode.BoundaryLine:
                        drawModeItem = MainRibbonMenu.FindName("BoundaryLineDrawMode") as RibbonMenuItem;
                        break;

                    case (int)RenderMode.Triline:
                        drawModeItem = MainRibbonMenu.FindName("TrilineDrawMode") as RibbonMenuItem;
                        break;

                    default:
                        break;
                }
                // drawModeItem is also null when FindName finds no control of that name or finds
                // one that is not a RibbonMenuItem.
                if (drawModeItem != null)
                {
                    // The selected menu item's MenuItemData supplies the image that
                    // CommandPatternChange puts on the "Pattern" button; the button's label is
                    // left unchanged.
                    CommandPatternChange(drawModeItem.DataContext as ControlDataLibrary.MenuItemData);
                }
            }
            #endregion

            #region
            else if ((sCommand.GetType() == typeof(SBaseViewCommand)) &&
                        commandEvent == SCommandEvent.Invoke)
            {
                // Reached only for an exact SBaseViewCommand in the Invoke phase; the perspective
                // picks one of seven named view items.
                SBaseViewCommand baseViewCommand = sCommand as SBaseViewCommand;
                RibbonMenuItem baseVieweItem = null;
                // For example, PerspectiveType.BACK resolves to the item named "BehindView", and
                // AXONOMETRIC resolves to "AxisView".
                switch (baseViewCommand.PerspectiveType)
                {
                    case PerspectiveType.FRONT:
                        var itemTest = MainRibbonMenu.FindName("FrontView");
                        baseVieweItem = MainRibbonMenu.FindName("FrontView") as RibbonMenuItem;
                        break;

                    case PerspectiveType.BACK:
                        baseVieweItem = MainRibbonMenu.FindName("BehindView") as RibbonMenuItem;
                        break;

                    case PerspectiveType.RIGHT:
                        baseVieweItem = MainRibbonMenu.FindName("RightView") as RibbonMenuItem;
                        break;

                    case PerspectiveType.LEFT:
                        baseVieweItem = MainRibbonMenu.FindName("LeftView") as RibbonMenuItem;
                        break;

                    case PerspectiveType.BOTTOM:
                        baseVieweItem = MainRibbonMenu.FindName("BottomView") as RibbonMenuItem;
                        break;

                    case PerspectiveType.TOP:
                        baseVieweItem = MainRibbonMenu.FindName("TopView") as RibbonMenuItem;
                        break;

                    case PerspectiveType.AXONOMETRIC:
                        baseVieweItem = MainRibbonMenu.FindName("AxisView") as RibbonMenuItem;
                        break;

                    default:
                        break;
                }
                // A perspective with no case, or a missing control, leaves the "View" button icon
                // as it was.
                if (baseVieweItem != null)
                {
                    // CommandIconChange copies only the images onto the menu button named "View",
                    // not its label.
                    CommandIconChange("View", baseVieweItem.DataContext as ControlDataLibrary.MenuItemData);
                }
            }
            #endregion

            #region
            else if ((sCommand.GetType() == typeof(SWatchModelCommand)) &&
                        commandEvent == SCommandEvent.Invoke)
            {
                // The variable names are reused from the view branch, but here the command is an
                // SWatchModelCommand that selects an observation item.
                SWatchModelCommand baseViewCommand = sCommand as SWatchModelCommand;
                RibbonMenuItem baseVieweItem = null;
                // WatchType 0, 1 and 2 map to free, dynamic and constraint observation; with no
                // default, any other value leaves the item null.
                switch (baseViewCommand.WatchType)
                {
                    case 0:
                        baseVieweItem = MainRibbonMenu.FindName("FreeObservation") as RibbonMenuItem;
                        break;

                    case 1:
                        baseVieweItem = MainRibbonMenu.FindName("DynamicObservation") as RibbonMenuItem;
                        break;

                    case 2:
                        baseVieweItem = MainRibbonMenu.FindName("ConstraintObservation") as RibbonMenuItem;
                        break;
                }
                if (baseVieweItem != null)
                {
                    // The "ObserveType" button gets the chosen item's images through
                    // CommandIconChange, while its label stays unchanged.
                    CommandIconChange("ObserveType", baseVieweItem.DataContext as ControlDataLibrary.MenuItemData);
                }
            }
            #endregion

            #region 打开模型和打开案例
            else if (
                (sCommand.GetType() == typeof(OptionCommand)
                || sCommand.GetType() == typeof(OpenFileCommand)
                || sCommand.GetType() == typeof(OpenFileAssemblyCommand)
                || sCommand.GetType() == typeof(OpenSampleFileCommand)
                ) &&
                        commandEvent == SCommandEvent.Happened
               )
            {
                //发生打开模型的动作后
                //1. 置灰或者激活在打开模型后某些工具条的状态
                OpenFileCommand openFileCommand = null;
                // openFileCommand stays null for the other three command types, so the
                // recent-document step below uses it only for OpenFileCommand.
                if (sCommand.GetType() == typeof(OpenFileCommand))
                {
                    // The exact type check above ensures this cast succeeds.
                    openFileCommand = sCommand as OpenFileCommand;
                    // An open command with no path has nothing to reflect, so it returns before
                    // any toolbar or recent-document update.
                    if (openFileCommand.FilePath == null)
                    {
                        return;
                    }
                }

                // The viewer is fetched once and shared by the captured flags, the dispatcher
                // lambda and the recent-document step.
                SViewControl sviewControl = sCommand.GetManager().GetSView();

                // Continuous rotation reads as false when no viewer is available.
                bool isConRotate = sviewControl != null ? sviewControl.GetParameters().IsConRotate : false;

                // These flags default to "not playing" and are overwritten only when an animation
                // manager exists.
                bool bPlayScene = false;
                bool bPlayPosition = false;
                bool bPlayVisible = false;
                bool bPlayColor = false;
                bool bPlaySectioning = false;
                bool bPlaySound = false;
                bool bPlayCollision = false;
                bool bPlayTrochoid = false;
                bool bPlayImage = false;
                bool bRec = false;
                // The multistage-evaluation flag defaults to true, so "MultistageAnimation" shows
                // as checked when no animation API is present.
                bool bEvaluateFlag = true;
                // Each play state is read once here, before the UI update, so the lambda below
                // only copies ready-made booleans into controls.
                var animationMgr = sviewControl.GetAnimationManager();
                if (animationMgr != null)
                {
                    bPlayScene = animationMgr.IsCameraPlay();
                    bPlayPosition = animationMgr.IsPositionPlay();
                    bPlayVisible = animationMgr.IsVisiblePlay();
                    bPlayColor = animationMgr.IsColorPlay();
                    bPlaySectioning = animationMgr.IsClipPlay();
                    bPlaySound = animationMgr.IsSoundPlay();
                    bPlayCollision = animationMgr.IsCollisionPlay();
                    bPlayTrochoid = animationMgr.IsShowTrochoid();
                    bPlayImage = animationMgr.IsPlayImage();
                }

                // Recording status and the evaluation flag come from the animation API rather than
                // from the animation manager.
                var animationApi = sviewControl.AnimationAPI;
                if (animationApi != null)
                {
                    bRec = animationApi.GetRecStatus();
                    bEvaluateFlag = animationApi.GetEvaluateFlag();
                }

                // Dispatcher.Invoke runs the lambda synchronously on the ribbon's UI thread, so
                // every control change below happens before the code after this call continues.
                MainRibbonMenu.Dispatcher.Invoke(new Action(() =>
                {
                    // OptionCommand is left out here, so an options change refreshes toggle states
                    // without re-enabling the whole ribbon.
                    if (sCommand is OpenFileCommand
                        || sCommand is OpenSampleFileCommand
                        || sCommand is OpenFileAssemblyCommand)
                    {
                        // The ribbon is enabled only when the viewer reports a non-empty read
                        // path; a null or empty path leaves its enabled state as it was.
                        if (sviewControl.ReadFilePath != null && sviewControl.ReadFilePath != "")
                        {
                            SetEnabled(MainRibbonMenu, true);
                        }
                    }

                    // Each toggle below is null-checked, so a control missing from the ribbon just
                    // skips that one state.
                    RibbonToggleButton button = MainRibbonMenu.FindName("OwnRotate") as RibbonToggleButton;
                    if (button != null)
                    {
                        button.IsChecked = isConRotate;
                    }

                    RibbonToggleButton scenePlay = MainRibbonMenu.FindName("PlayScene") as RibbonToggleButton;
                    if (scenePlay != null)
                    {
                        scenePlay.IsChecked = bPlayScene;
                    }

                    RibbonToggleButton positionPlay = MainRibbonMenu.FindName("PlayPosition") as RibbonToggleButton;
                    if (positionPlay != null)
                        positionPlay.IsChecked = bPlayPosition;

                    RibbonToggleButton visiblePlay = MainRibbonMenu.FindName("PlayVisible") as RibbonToggleButton;
                    if (visiblePlay != null) visiblePlay.IsChecked = bPlayVisible;

                    RibbonToggleButton colorPlay = MainRibbonMenu.FindName("PlayColor") as RibbonToggleButton;
                    if (colorPlay != null) colorPlay.IsChecked = bPlayColor;

                    RibbonToggleButton clipPLay = MainRibbonMenu.FindName("PlaySectioning") as RibbonToggleButton;
                    if (clipPLay != null) clipPLay.IsChecked = bPlaySectioning;

                    RibbonToggleButton soundPlay = MainRibbonMenu.FindName("PlayVoice") as RibbonToggleButton;
                    if (soundPlay != null) soundPlay.IsChecked = bPlaySound;

                    RibbonToggleButton collisionPlay = MainRibbonMenu.FindName("PlayInterference") as RibbonToggleButton;
                    if (collisionPlay != null) collisionPlay.IsChecked = bPlayCollision;

                    RibbonToggleButton LinePlay = MainRibbonMenu.FindName("PlayPathLine") as RibbonToggleButton;
                    if (LinePlay != null) LinePlay.IsChecked = bPlayTrochoid;

                    RibbonToggleButton imagePlay = MainRibbonMenu.FindName("PlayPicture") as RibbonToggleButton;
                    if (imagePlay != null) imagePlay.IsChecked = bPlayImage;

                    // Without the "PlaySpeed" button this return leaves only the lambda, which
                    // skips every later step inside it, from recording through draw mode; the
                    // ribbon check boxes and recent documents after Invoke are still updated.
                    RibbonMenuButton speedSpeed = MainRibbonMenu.FindName("PlaySpeed") as RibbonMenuButton;
                    if (speedSpeed == null)
                        return;
                    // The localized "Speed" text becomes the prefix of the speed label.
                    string str = ControlResource.FindString("Speed");
                    // Speeds are matched within 0.001 of the four presets; for example, 2.0004
                    // gives "2x", while 3.0 matches none and falls back to "1x".
                    double rate = sviewControl.GetAnimationManager().GetPlaySpeed();
                    if (Math.Abs(rate - 0.5) < 0.001)
                        speedSpeed.Label = "0.5x";
                    else if (Math.Abs(rate - 1) < 0.001)
                        speedSpeed.Label = "1x";
                    else if (Math.Abs(rate - 2) < 0.001)
                        speedSpeed.Label = "2x";
                    else if (Math.Abs(rate - 4) < 0.001)
                        speedSpeed.Label = "4x";
                    else
                        speedSpeed.Label = "1x";

                    // For example, with a rate of 0.5 the final label is the localized text
                    // followed by "0.5x".
                    speedSpeed.Label = str + speedSpeed.Label;

                    //录制回放
                    RibbonToggleButton recOpt = MainRibbonMenu.FindName("RecordOperation") as RibbonToggleButton;
                    // The recording toggle mirrors the status captured before the dispatcher call.
                    if (recOpt != null) recOpt.IsChecked = bRec;

                    //曲线开关
                    bool bCurveModle = sviewControl.AnimationAPI.GetLinear();
                    // The curve toggle takes the value of AnimationAPI.GetLinear(), which is read
                    // inside the lambda rather than captured earlier.
                    RibbonToggleButton curveModle = MainRibbonMenu.FindName("CurveModle") as RibbonToggleButton;
                    if (curveModle != null) curveModle.IsChecked = bCurveModle;

                    //多阶段动画开关
                    RibbonToggleButton surestationAnimation = MainRibbonMenu.FindName("MultistageAnimation") as RibbonToggleButton;
                    // With no animation API, bEvaluateFlag keeps its default of true, so this
                    // toggle ends up checked.
                    if (surestationAnimation != null) surestationAnimation.IsChecked = bEvaluateFlag;

                    //flag
                    RibbonToggleButton flagModel = MainRibbonMenu.FindName("PMIShow") as RibbonToggleButton;
                    // After any open or option event the PMI toggle is set to checked, whatever
                    // its previous state.
                    if (flagModel != null) flagModel.IsChecked = true;

                    // Shows the viewer's current render mode on the "Coloring" button as a label
                    // and icon.
                    SetDefaultDrawMode(sviewControl);

                    // The observation button is reset to the free-observation item after each open
                    // or option event.
                    RibbonMenuItem obsItem = null;
                    obsItem = MainRibbonMenu.FindName("FreeObservation") as RibbonMenuItem;
                    if (obsItem != null)
                    {
                        // Unlike CommandIconChange, this also copies the item's label onto the
                        // "ObserveType" button.
                        CommandObserveTypeChange(obsItem.DataContext as ControlDataLibrary.MenuItemData);
                    }

                    // This branch runs only in the Happened phase, so in practice the check
                    // narrows to an exact OpenFileCommand; the sample and assembly opens do not
                    // refresh the seal gallery here.
                    if (sCommand.GetType() == typeof(OpenFileCommand) && commandEvent == SCommandEvent.Happened)
                    {
                        // The seal gallery is rebuilt from the viewer's seal manager.
                        RefreshSignet(sCommand);
                    }

                    // The recording UI is hidden, and its controls synced, only when a top model
                    // exists and GetChildren() returns null.
                    M3DCLI.SModel model = sviewControl.GetTopModel();
                    if (model != null && model.GetChildren() == null)
                    {
                        //录制动画隐藏启动
                        bool bChecked = false;
                        // The recording UI is switched off only when it is currently shown.
                        bChecked = sviewControl.AnimationAPI.GetShowRecUI();
                        if (bChecked)
                            sviewControl.AnimationAPI.SetShowRecUI(false);

                        var recordApi = sviewControl.AnimationAPI;
                        RibbonToggleButton transcribeButton = MainRibbonMenu.FindName("Transcribe") as RibbonToggleButton;
                        if (transcribeButton != null)
                        {
                            // The "Transcribe" toggle mirrors whatever GetShowRecUI reports after
                            // the step above.
                            if (recordApi.GetShowRecUI() == true)
                            {
                                transcribeButton.IsChecked = true;
                            }
                            else
                            {
                                transcribeButton.IsChecked = false;
                            }
                            // In this case the "Transcribe" toggle is disabled whether it ends up
                            // checked or not.
                            transcribeButton.IsEnabled = false;
                        }
                        // The record tab is shown and selected when the recording UI is on, and
                        // collapsed otherwise.
                        RibbonTab recordTab = MainRibbonMenu.FindName("RecordTab") as RibbonTab;
                        if (recordTab != null)
                        {
                            if (recordApi.GetShowRecUI() == true)
                            {
                                recordTab.Visibility = Visibility.Visible;
                                recordTab.IsSelected = true;
                            }
                            else
                                recordTab.Visibility = Visibility.Collapsed;
                        }
                    }

                    // The "Pattern" button icon is synced to the render mode, and obsItem is
                    // reused for the lookup.
                    var draw = sCommand.GetManager().GetSView()?.GetDesignerParameters();
                    var mode = draw.RenderMode;
                    // When RenderMode matches no case, obsItem still holds the FreeObservation
                    // item found above, and that item's data is what reaches CommandPatternChange.
                    switch (mode)
                    {
                        case (int)RenderMode.Solid:
                            obsItem = MainRibbonMenu.FindName("SolidDrawMode") as RibbonMenuItem;
                            break;

                        case (int)RenderMode.Transparent:
                            obsItem = MainRibbonMenu.FindName("TransparentDrawMode") as RibbonMenuItem;
                            break;

                        case (int)RenderMode.Wire:
                            obsItem = MainRibbonMenu.FindName("WireDrawMode") as RibbonMenuItem;
                            break;

                        case (int)RenderMode.BoundaryLine:
                            obsItem = MainRibbonMenu.FindName("BoundaryLineDrawMode") as RibbonMenuItem;
                            break;

                        case (int)RenderMode.Triline:
                            obsItem = MainRibbonMenu.FindName("TrilineDrawMode") as RibbonMenuItem;
                            break;

                        default:
                            break;
                    }
                    if (obsItem != null)
                    {
                        CommandPatternChange(obsItem.DataContext as ControlDataLibrary.MenuItemData);
                    }
                }));

                (MainRibbonMenu.FindName("menuAssemblytree") as RibbonCheckBox).IsEnabled = true;
                (MainRibbonMenu.FindName("menuModelView") as RibbonCheckBox).IsEnabled = true;
                (MainRibbonMenu.FindName("menuGrouptree") as RibbonCheckBox).IsEnabled = true;
                (MainRibbonMenu.FindName("menuMenuPMI") as RibbonCheckBox).IsEnabled = true;
                (MainRibbonMenu.FindName("menuMenuMeasure") as RibbonCheckBox).IsEnabled = true;
                (MainRibbonMenu.FindName("menuMenAnotation") as RibbonCheckBox).IsEnabled = true;

                // Only an OpenFileCommand with a path is added to the recent documents, using the
                // path it carries.
                if (openFileCommand != null && openFileCommand.FilePath != null)
                {
                    this.SetRecentDocument(openFileCommand.FilePath);
                }
                // For a sample file the viewer's read path is recorded as the recent document
                // instead of a command path.
                if (sCommand != null && sCommand.GetType() == typeof(OpenSampleFileCommand))
                {
                    if (sviewControl != null && sviewControl.ReadFilePath != null) this.SetRecentDocument(sviewControl.ReadFilePath);
                }
            }
            #endregion

            #region 关闭图档
            else if (sCommand.GetType() == typeof(CloseFileCommand) &&
                        commandEvent == SCommandEvent.Happened)
            {
                // Closing disables the ribbon recursively, including Undo and Redo and the five
                // file-related application-menu entries.
                SetEnabled(MainRibbonMenu, false);

                SViewControl sviewControl = sCommand.GetManager().GetSView();
                // With isOpen false the title goes back to plain "SView" even though a read path
                // may still be set.
                SetWindowTitleName(sviewControl, false);

                // The PMI toggle is unchecked on close, the reverse of the open branch that checks
                // it.
                RibbonToggleButton button = MainRibbonMenu.FindName("PMIShow") as RibbonToggleButton;
                if (button != null)
                    button.IsChecked = false;

                // The seal gallery is rebuilt from the viewer's seal manager after the file is
                // closed.
                RefreshSignet(sCommand);

                // These two controls are re-enabled after the blanket disable above, so they stay
                // usable with no document open; FindName must find both, because neither result is
                // null-checked.
                RibbonButton OpenUserHybirdWeb = MainRibbonMenu.FindName("OpenUserHybirdWeb") as RibbonButton;
                OpenUserHybirdWeb.IsEnabled = true;

                RibbonToggleButton Conference = MainRibbonMenu.FindName("Conference") as RibbonToggleButton;
                Conference.IsEnabled = true;
            }
            #endregion
        }
        #endregion

        #region 11267
        /// <summary>
        /// Walks the ribbon tree recursively and sets IsEnabled on each supported leaf control,
        /// matching the runtime type exactly; containers recurse into their Items, and any other
        /// type, subclasses included, is ignored.
        /// </summary>
        private void SetEnabled(object control, bool value)
        {
            // Ribbon here is the ElviLio.PluginBase.Ribbon alias, not the WPF Ribbon class, so
            // only that exact type starts the walk from the root.
            if (control.GetType() == typeof(Ribbon))
            {
                Ribbon ribbon = control as Ribbon;
                if (ribbon != null)
                {
                    foreach (var item in ribbon.Items)
                    {
                        SetEnabled(item, value);
                    }
                    // The application menu and the quick-access toolbar are not in Items, so they
                    // are walked separately.
                    SetEnabled(ribbon.ApplicationMenu, value);
                    SetEnabled(ribbon.QuickAccessToolBar, value);
                }
            }
            else if (control.GetType() == typeof(RibbonTab))
            {
                RibbonTab tab = control as RibbonTab;
                if (tab != null)
                {
                    foreach (var item in tab.Items)
                    {
                        SetEnabled(item, value);
                    }
                }
            }
            else if (control.GetType() == typeof(RibbonGroup))
            {
                RibbonGroup group = control as RibbonGroup;
                if (group != null)
                {
                    foreach (var item in group.Items)
                    {
                        SetEnabled(item, value);
                    }
                }
            }
            else if (control.GetType() == typeof(RibbonButton))
            {
                RibbonButton button = control as RibbonButton;
                // IsEnabled is written only when it differs from the target value, so controls
                // already in that state are left untouched.
                if (button != null && button.IsEnabled != value)
                {
                    button.IsEnabled = value;
                }
            }
            else if (control.GetType() == typeof(RibbonToggleButton))
            {
                RibbonToggleButton button = control as RibbonToggleButton;
                if (button != null && button.IsEnabled != value)
                {
                    button.IsEnabled = value;
                }
            }
            else if (control.GetType() == typeof(RibbonMenuButton))
            {
                RibbonMenuButton button = control as RibbonMenuButton;
                if (button != null && button.IsEnabled != value)
                {
                    button.IsEnabled = value;
                }
            }
            else if (control.GetType() == typeof(RibbonComboBox))
            {
                RibbonComboBox comboBox = control as RibbonComboBox;
                if (comboBox != null && comboBox.IsEnabled != value)
                {
                    comboBox.IsEnabled = value;
                }
            }
            else if (control.GetType() == typeof(RibbonSplitButton))
            {
                RibbonSplitButton button = control as RibbonSplitButton;
                if (button != null && button.IsEnabled != value)
                {
                    // Buttons named Undo and Redo are only ever disabled by this walk; enabling
                    // them is left to other code, so opening a file does not turn them back on.
                    if (!button.Name.Equals("Undo") && !button.Name.Equals("Redo"))
                    {
                        button.IsEnabled = value;
                    }
                    else
                    {
                        if (!value)
                        {
                            button.IsEnabled = value;
                        }
                    }
                }
            }
            else if (control.GetType() == typeof(System.Windows.Controls.Slider))
            {
                System.Windows.Controls.Slider slider = control as System.Windows.Controls.Slider;
                if (slider != null && slider.IsEnabled != value)
                {
                    slider.IsEnabled = value;
                }
            }
            else if (control.GetType() == typeof(RibbonApplicationMenu))
            {
                RibbonApplicationMenu menu = control as RibbonApplicationMenu;
                if (menu != null)
                {
                    foreach (var item in menu.Items)
                    {
                        SetEnabled(item, value);
                    }
                }
            }
            else if (control.GetType() == typeof(RibbonApplicationMenuItem))
            {
                RibbonApplicationMenuItem menuItem = control as RibbonApplicationMenuItem;
                if (menuItem != null)
                {
                    // Of the application-menu items, only these five named entries follow the
                    // value; every other item keeps its current enabled state.
                    if ((menuItem.Name == "menu_Save") ||
                        (menuItem.Name == "menu_SaveAs") ||
                        (menuItem.Name == "menu_ScreenShot") ||
                        (menuItem.Name == "menu_Close") ||
                        (menuItem.Name == "menu_Doc_Option")
                       )
                    {
                        menuItem.IsEnabled = value;
                    }
                }
            }
            else if (control.GetType() == typeof(RibbonQuickAccessToolBar))
            {
                RibbonQuickAccessToolBar toolBar = control as RibbonQuickAccessToolBar;
                if (toolBar != null)
                {
                    foreach (var item in toolBar.Items)
                    {
                        SetEnabled(item, value);
                    }
                }
            }
            else if (control.GetType() == typeof(RibbonCheckBox))
            {
                RibbonCheckBox checkBox = control as RibbonCheckBox;
                if (checkBox != null && checkBox.IsEnabled != value)
                {
                    checkBox.IsEnabled = value;
                }
            }
        }
        #endregion

        #region 设置标题栏附加Title名称

        /// <summary>
        /// 设置标题栏附加Title名称
        /// </summary>
        /// <param name="sviewControl">SViewControl控件</param>
        /// <param name="isOpen">是否打开图档</param>
        private void SetWindowTitleName(SViewControl sviewControl, bool isOpen)
        {
            // Without a running WPF application there is no dispatcher to use, so the title stays
            // unchanged.
            if (Application.Current == null)
                return;
            // The title is built and assigned on the application's UI thread and the call waits
            // for it to finish.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                string titleName = "SView";
                string fileName = "";
                string filePath = sviewControl.ReadFilePath;
                // Paths beginning with "http", and empty paths, keep the plain "SView" title.
                if (filePath != null && !filePath.StartsWith("http") && filePath != "")
                {
                    // FileInfo.Name gives the last path segment; for example, "C:\models\gear.stl"
                    // opened with isOpen true gives the title "SView[gear.stl]".
                    FileInfo info = new FileInfo(filePath);
                    if (isOpen)
                    {
                        fileName = info?.Name;
                        titleName = titleName + "[" + fileName + "]";
                    }
                }
                // CenterTitle is set in every case that gets this far, so a close resets any
                // earlier bracketed file name.
                MainRibbonMenu.CenterTitle = titleName;
            }));
        }
        #endregion

        #region 设置默认的UI状态
        //设置默认的操作状态
        private void SetDefaultDrawMode(SViewControl sviewControl)
        {
            // The "SolidDrawMode" item is the starting choice, so the Solid mode and any unlisted
            // mode both end up showing the solid item.
            SViewDesignerParameters drawParameter = sviewControl.GetDesignerParameters();
            //设置组件的默认显示状态
            RibbonMenuItem childCmd = MainRibbonMenu.FindName("SolidDrawMode") as RibbonMenuItem;
            switch (drawParameter.RenderMode)
            {
                case (int)RenderMode.Solid:
                    break;

                case (int)RenderMode.BoundaryLine:
                    childCmd = MainRibbonMenu.FindName("BoundaryLineDrawMode") as RibbonMenuItem;
                    break;

                case (int)RenderMode.Wire:
                    childCmd = MainRibbonMenu.FindName("WireDrawMode") as RibbonMenuItem;
                    break;

                case (int)RenderMode.Triline:
                    childCmd = MainRibbonMenu.FindName("TrilineDrawMode") as RibbonMenuItem;
                    break;

                case (int)RenderMode.Transparent:
                    childCmd = MainRibbonMenu.FindName("TransparentDrawMode") as RibbonMenuItem;
                    // For Transparent, the same value is also written back into the designer
                    // parameters.
                    drawParameter.RenderMode = (int)RenderMode.Transparent;
                    break;
                default:
                    break;
            }
            // FindName must return a RibbonMenuItem for the chosen name, because childCmd is
            // dereferenced without a null check.
            this.CommandDrawModeChange(childCmd.DataContext as ControlDataLibrary.MenuItemData);
        }

        //设置画法的样式
        private void CommandDrawModeChange(ControlDataLibrary.ControlData data)
        {
            // A null data object or an empty label leaves the "Coloring" button unchanged.
            string labelName = "";
            Uri imageSource = null;
            Uri small = null;
            if (data != null)
            {
                labelName = data.Label;
                // Both the large and the small image are built from the data's SmallImage URI.
                imageSource = data.SmallImage;
                small = data.SmallImage;
            }
            if (!labelName.Equals(""))
            {
                var itembox = MainRibbonMenu.FindName("Coloring") as RibbonMenuButton;
                if (itembox != null)
                {
                    // Unlike the pattern and icon helpers, this one also copies the label onto the
                    // "Coloring" button.
                    itembox.Label = labelName;

                    itembox.LargeImageSource = new System.Windows.Media.Imaging.BitmapImage(imageSource);
                    itembox.SmallImageSource = new System.Windows.Media.Imaging.BitmapImage(small);
                }
            }
        }
        #endregion

        #region 平台的设计模式进行改变当前操作方式下按钮的变化
        /// <summary>
        /// Copies the small image from the data onto both image slots of the "Pattern" button; the
        /// label is used only to decide whether to act, and the button's label is not changed.
        /// </summary>
        private void CommandPatternChange(ControlDataLibrary.ControlData data)
        {
            string labelName = "";
            Uri imageSource = null;
            Uri small = null;
            if (data != null)
            {
                labelName = data.Label;
                imageSource = data.SmallImage;
                small = data.SmallImage;
            }
            // An empty label, including the null-data case, means no image change.
            if (!labelName.Equals(""))
            {
                var itembox = MainRibbonMenu.FindName("Pattern") as RibbonMenuButton;
                if (itembox != null)
                {
                    itembox.LargeImageSource = new System.Windows.Media.Imaging.BitmapImage(imageSource);
                    itembox.SmallImageSource = new System.Windows.Media.Imaging.BitmapImage(small);
                }
            }
        }
        #endregion

        #region 加载观察模式的图标变化
        /// <summary>
        /// Works like CommandPatternChange but targets the menu button whose name is passed in,
        /// such as "View" or "ObserveType".
        /// </summary>
        private void CommandIconChange(string name, ControlDataLibrary.ControlData data)
        {
            string labelName = "";
            Uri imageSource = null;
            Uri small = null;
            if (data != null)
            {
                labelName = data.Label;
                imageSource = data.SmallImage;
                small = data.SmallImage;
            }
            if (!labelName.Equals(""))
            {
                var content = MainRibbonMenu.FindName(name) as RibbonMenuButton;
                if (content != null)
                {
                    content.LargeImageSource = new System.Windows.Media.Imaging.BitmapImage(imageSource);
                    content.SmallImageSource = new System.Windows.Media.Imaging.BitmapImage(small);
                }
            }
        }
        #endregion

        #region 加载控制观察点方式的图标变化
        /// <summary>
        /// Sets the "ObserveType" button's label and both images from the item's data, using the
        /// small image for both; a null item or an empty label changes nothing.
        /// </summary>
        private void CommandObserveTypeChange(ControlDataLibrary.MenuItemData data)
        {
            string labelName = "";
            Uri imageSource = null;
            Uri small = null;
            if (data != null)
            {
                labelName = data.Label;
                imageSource = data.SmallImage;
                small = data.SmallImage;
            }
            if (!labelName.Equals(""))
            {
                var itembox = MainRibbonMenu.FindName("ObserveType") as RibbonMenuButton;
                if (itembox != null)
                {
                    itembox.Label = labelName;
                    itembox.LargeImageSource = new System.Windows.Media.Imaging.BitmapImage(imageSource);
                    itembox.SmallImageSource = new System.Windows.Media.Imaging.BitmapImage(small);
                }
            }
        }
        #endregion
        #region 印章
        //同样的 印章的过程循环
        private void RefreshSignet(SCommand sCommand)
        {
            // The seals listed under SealManager.FirstGeneration are the source of the gallery's
            // contents.
            SViewControl sviewControl = sCommand.GetManager().GetSView();
            var SealManagerInfo = sviewControl.GetDesignerParameters().SealManager.FirstGeneration;
            object Signet = MainRibbonMenu.FindName("Signet");
            if (Signet != null)
            {
                RibbonSplitButton SignetItem = Signet as RibbonSplitButton;
                // This expects the split button's first item to be a RibbonGallery whose
                // DataContext is a GalleryData<object>; the direct casts throw if either
                // expectation fails.
                RibbonGallery gelleryitem = (RibbonGallery)SignetItem.Items.GetItemAt(0);
                GalleryData<object> gellery = (GalleryData<object>)(gelleryitem.DataContext);
                // Only the first category is cleared and refilled, so the gallery holds exactly
                // the current seal icons, with null seals skipped.
                gellery.CategoryDataCollection.First().GalleryItemDataCollection.Clear();
                foreach (Base.Extern.SealModel item in SealManagerInfo)
                {
                    if (item != null)
                        gellery.CategoryDataCollection.First().GalleryItemDataCollection.Add(item.SealIcon);
                }
            }
        }
        #endregion
    }
}
