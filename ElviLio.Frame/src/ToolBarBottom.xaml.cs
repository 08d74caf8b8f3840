/*
 * Code-behind for a bottom toolbar. It opens and closes the note, clip-plane, explosion, measure
 * and animation panels in the host frame's right-hand grid, and it toggles the assembly tree and
 * model view. It also resets model colours, copies screenshots to the clipboard, and clears
 * sections, annotations or measurements. SetSViewFrame must run before any handler, because nearly
 * every method reads the frame it stores. Panels are kept in public fields and mostly created on
 * first use; InsertControl swaps the single child of the grid. Macros from an online meeting
 * arrive through ReceiveMacroCB, which replays animation, section and note actions, and several
 * handlers record macros while a meeting is recording.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ElviLio.PluginBase;
using ElviLio.Frame.Meetings;
using TeamWorkCLI;
using M3DCLI;
using SyriNex;
using AnimationDesignerCLI;
using ElviLio.Frame.Utils;
using ElviLio.Base;
using ElviLio.Base.Utils;
using System.Threading;
using System.Windows.Threading;
using Newtonsoft.Json.Linq;
using RisCaptureLib;
using System.Windows.Media.Imaging;

namespace ElviLio.Frame
{
    /// <summary>
    /// ToolBarBottom.xaml 的交互逻辑
    /// </summary>
    public partial class ToolBarBottom : UserControl
    {
        /// <summary>
        /// Host frame given to SetSViewFrame; it stays null until then, and most handlers
        /// dereference it without a check.
        /// </summary>
        private SViewFrame mainwin;
        /// <summary>
        /// Each panel field stays null until a button, Show/Open method or Get accessor creates it,
        /// and the instance is then reused, so its state persists between openings.
        /// </summary>
        public AnimationControl animationControl = null;
        public ClipPlaneControl clipPlane = null;
        public NoteControl noteControl = null;
        public ExplosiveControl explosiveControl = null;
        public MeasureControl measureControl = null;

        CLIReceiveMacroCB receiveMacroCB = null;

        /// <summary>
        /// One capture helper for the control's lifetime; its result and cancel events are wired in
        /// SetSViewFrame.
        /// </summary>
        private readonly ScreenCaputre screenCaputre = new ScreenCaputre();

        /// <summary>
        /// When true, the note, explosion and measure buttons switch to OpenNoteControl,
        /// BtnExplosiveAction and OpenMeasureMenu, which close the other panels first.
        /// </summary>
        public bool isOCXOpen = false;

        public ToolBarBottom()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each call adds the capture and macro handlers again, so a second call makes every
        /// capture and incoming macro reach this control twice.
        /// </summary>
        public void SetSViewFrame(SViewFrame sViewFrame)
        {
            mainwin = sViewFrame;

            if (mainwin != null)
            {
                // 截图
                screenCaputre.ScreenCaputred += OnScreenCaputred;
                screenCaputre.ScreenCaputreCancelled += OnScreenCaputreCancelled;
            }

            // This subscription dereferences sViewFrame outside the null check above, so callers
            // must pass a non-null frame.
            sViewFrame.GetMeetingUserManager().ReceiveMacroCBDelegate +=
                new MeetingUserManager.ReceiveMacroCBHandler(ReceiveMacroCB);
        }

        ~ToolBarBottom()
        {
        }

        /// <summary>
        /// In OCX mode the note panel opens through OpenNoteControl, which hides its voice-note
        /// button. Otherwise the ribbon Clear button is disabled first and the full panel is shown.
        /// </summary>
        public void buttonNote_Click(object sender, RoutedEventArgs e)
        {
            if (isOCXOpen)
            {
                OpenNoteControl();
                return;
            }
            CloseClearButton();
            if (noteControl == null)
                noteControl = new NoteControl(mainwin);

            InsertControl(noteControl, mainwin);
            noteControl.Visibility = Visibility.Visible;
        }

        public void ShowNoteControl()
        {
            if (noteControl == null)
            {
                noteControl = new NoteControl(mainwin);
            }
            InsertControl(noteControl, mainwin);
            noteControl.Visibility = Visibility.Visible;
        }

        public void OpenNoteControl()
        {
            if (noteControl == null)
                noteControl = new NoteControl(mainwin);
            // Nothing in this class makes the voice-note button visible again, so it stays
            // collapsed on the cached panel for later openings.
            noteControl.buttonVoicenote.Visibility = Visibility.Collapsed;
            InsertControl(noteControl, mainwin);
            noteControl.Visibility = Visibility.Visible;
        }

        public void CloseNoteControl()
        {
            // Closes through the panel's own close handler with null arguments, and does nothing
            // if no note panel was ever created.
            noteControl?.buttonClose_Click(null, null);
        }

        /// <summary>
        /// Unlike OpenClipPlaneControl, this handler builds a new ClipPlaneControl on every click
        /// and replaces the cached one, so earlier panel state is not carried over.
        /// </summary>
        private void buttomClipPlane_Click(object sender, RoutedEventArgs e)
        {
            ClearMeasureData();
            clipPlane = new ClipPlaneControl(mainwin);
            InsertControl(clipPlane, mainwin);
            clipPlane.ShowDefaultClip();
        }

        public void ShowcCipPlane()
        {
            clipPlane = new ClipPlaneControl(mainwin);
            InsertControl(clipPlane, mainwin);
            clipPlane.ShowDefaultClip();
        }

        public void ExitCipPlane()
        {
            // The active command is quit before the planes are cleared, the same order used when a
            // hide-section macro arrives in ReceiveMacroCB.
            mainwin.QuitCommand();
            mainwin.viewControl.ClearClipPlane();
          
        }

        public void OpenClipPlaneControl()
        {
            if (clipPlane == null)
            {
                clipPlane = new ClipPlaneControl(mainwin);
            }
            InsertControl(clipPlane, mainwin);
            clipPlane.ShowDefaultClip();
        }

        /// <summary>
        /// 关闭控件
        /// </summary>
        private void CloseControl()
        {
            // Only panels created so far are closed; the animation panel is not touched here. The
            // toolbar itself is then collapsed.
            if (noteControl != null)
            {
                noteControl.CloseNoteCommand();
            }

            if (measureControl!=null)
            {
                measureControl.CloseMeasureCommand();
            }

            if (explosiveControl != null)
            {
                explosiveControl.btnCloseAction();
            }
            if (clipPlane != null)
            {
                clipPlane.CloseClipPlane();
            }

            if (this.Visibility.Equals(Visibility.Visible))
            {
                this.Visibility = Visibility.Collapsed;
            }

        }

        //pc端关闭剖切
        public void CloseClipPlaneControl()
        {
            clipPlane?.CloseClipPlane();
        }

        /// <summary>
        /// 爆炸效果
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonExplosive_Click(object sender, RoutedEventArgs e)
        {
            // Any visible measure tip is hidden first. The non-OCX path resets the explosion to
            // value 0 for the currently selected group.
            ClearMeasureData();
            if (isOCXOpen)
            {
                BtnExplosiveAction();
            }
            else
            {
                if (explosiveControl == null)
                {
                    explosiveControl = new ExplosiveControl(mainwin);
                }
                // The previous explosion view is closed before the panel is inserted. The slider
                // is then set to 0 so that it matches the unexploded view just applied.
                explosiveControl.CloseExplisiveView();
                InsertControl(explosiveControl, mainwin);
                int indexGroup = explosiveControl.comboBoxExplosive.SelectedIndex;
                int indexValue = 0;
                mainwin.viewControl.SetExplosiveView(indexGroup, indexValue, false);
                explosiveControl.sliderExplosive.Value = 0;
            }
        }

        /// <summary>
        /// 配置树显示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonAssembly_Click(object sender, RoutedEventArgs e)
        {
            // Bit value 1 of ShowMode tracks the assembly tree, and the click inverts it. For
            // example, ShowMode 3 gives 3 & 1 = 1, so the tree is hidden; ShowMode 2 gives 0, so
            // it is shown.
            if ((mainwin.SviewFrameParameter.ShowMode & 1) == 0)
            {
                mainwin.SetAssemblyTree(true);
            }
            else
            {
                mainwin.SetAssemblyTree(false);
            }
        }

        /// <summary>
        /// 模型树显示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonModelView_Click(object sender, RoutedEventArgs e)
        {
            // Bit value 2 of ShowMode tracks the model view. For example, ShowMode 1 gives 1 & 2 =
            // 0, so the view is shown; ShowMode 3 gives 2, so it is hidden.
            if ((mainwin.SviewFrameParameter.ShowMode & 2) == 0)
            {
                mainwin.SetModelView(true);
            }
            else
            {
                mainwin.SetModelView(false);
            }
        }

        /// <summary>
        /// 爆炸效果(移动端)
        /// </summary>
        public void ShowExplosive()
        {
            // Same steps as the non-OCX explosion button: close the old view, show the panel, and
            // apply group and value 0 with the slider reset.
            if (explosiveControl == null)
            {
                explosiveControl = new ExplosiveControl(mainwin);
            }
            explosiveControl.CloseExplisiveView();
            InsertControl(explosiveControl, mainwin);
            int indexGroup = explosiveControl.comboBoxExplosive.SelectedIndex;
            int indexValue = 0;
            mainwin.viewControl.SetExplosiveView(indexGroup, indexValue, false);
            explosiveControl.sliderExplosive.Value = 0;
        }

        /// <summary>
        /// 退出爆炸效果(移动端)
        /// </summary>
        public void ExitExplosive()
        {

            // The command is quit and the explosion view closed before the refresh, so the redraw
            // shows the model unexploded.
            mainwin.QuitCommand();
            mainwin.viewControl.CloseExplisiveView();
            mainwin.viewControl.Refresh();

            #region 在线会议宏录制

            // While the meeting records, a close-explosion macro is recorded with a localized
            // description, so the step is part of the recorded session.
            if (mainwin.GetMeetingUserManager().IsRecord())
            {
                CLICMacrosManager macroManager = mainwin.GetMeetingUserManager().GetMacroManager();
                CLICExplosionMacro explosionMacro = CLICExplosionMacro.CreateClose();
                string description = ControlResource.FindString("explosionMacroClose");
                explosionMacro.SetDescription(description);
                macroManager.Record(explosionMacro);
            }

            #endregion
        }

        /// <summary>
        /// 爆炸图(PC端)
        /// </summary>
        public void BtnExplosiveAction()
        {
            // The other panels are closed first, but the explosion keeps the slider's current
            // position. The slider value is scaled by 10 and truncated: 0.5 gives 5, and 0.57 also
            // gives 5.
            if (measureControl != null)
            {
                measureControl.CloseMeasureCommand();
            }

            if (clipPlane != null)
            {
                clipPlane.CloseClipPlane();
            }

            if (noteControl != null)
            {
                noteControl.CloseNoteCommand();
            }

            if (explosiveControl == null)
            {
                explosiveControl = new ExplosiveControl(mainwin);
            }
            explosiveControl.CloseExplisiveView();
            InsertControl(explosiveControl, mainwin);
            int indexGroup = explosiveControl.comboBoxExplosive.SelectedIndex;
            int indexValue = (int)(explosiveControl.sliderExplosive.Value * 10);
            mainwin.viewControl.SetExplosiveView(indexGroup, indexValue, false);
        }

        /// <summary>
        /// 关闭爆炸效果
        /// </summary>
        public void BtnCloseExplosiveAction()
        {
            // Requires the explosion panel to exist already; this method does not create it.
            explosiveControl.btnCloseAction();
        }

        public void buttonMeasure_Click(object sender, RoutedEventArgs e)
        {
            // The current selection and measure tip are cleared before the measure tool opens, so
            // a stale pick does not feed the new measurement.
            mainwin.viewControl.Selector.Clear();
            ClearMeasureData();

            if (isOCXOpen)
            {
                OpenMeasureMenu();
            }
            else
            {
                if (measureControl == null)
                    measureControl = new MeasureControl(mainwin);
                measureControl.SetInitSection();
                InsertControl(measureControl, mainwin);
                measureControl.comboBoxMeasure.IsEnabled = true;
                measureControl.Visibility = Visibility.Visible;
                // Selection effect 3 is applied whenever the measure panel opens this way;
                // OpenMeasureToolBar sets the same value.
                mainwin.viewControl.GetParameters().SelectionEffect = Int32.Parse("3");
            }
            // Measuring needs model attributes. With load-on-demand, the geometry and model
            // attributes are loaded by the frame's load thread; otherwise LoadSVLXInfo loads them
            // once.
            if (mainwin.viewControl.GetParameters().IsUseLoadOnDemand)
            {
                List<string> properties = new List<string>();
                properties.Add("GeometryAttribute");
                properties.Add("ModelAttribute");
                mainwin.OpenLoadThread(properties);
            }
            else
            {
                LoadSVLXInfo();
            }
        }

        /// <summary>
        /// Opens the measure panel with the measure type preset by index and the combo box
        /// disabled, so the user cannot switch types. Attributes are loaded before the panel
        /// appears.
        /// </summary>
        public void OpenMeasureToolBar(int index)
        {
            if (measureControl == null)
            {
                measureControl = new MeasureControl(mainwin);
            }
            LoadSVLXInfo();

            CloseClearButton();
            measureControl.SetInitSection();
            measureControl.comboBoxMeasure.SelectedIndex = index;
            measureControl.comboBoxMeasure.IsEnabled = false;
            InsertControl(measureControl, mainwin);
            measureControl.Visibility = Visibility.Visible;
            mainwin.viewControl.GetParameters().SelectionEffect = Int32.Parse("3");
        }

        /// <summary>
        /// Disables the ribbon split button named Clear when it exists; if the name is missing or
        /// has another type, nothing happens.
        /// </summary>
        private void CloseClearButton()
        {
            if (PluginToolBar.MainRibbonMenu.FindName("Clear") is System.Windows.Controls.Ribbon.RibbonSplitButton clearButton)
            {
                clearButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// Attributes are loaded only when the model manager reports none, so repeated measure
        /// openings do not reload them.
        /// </summary>
        public void LoadSVLXInfo()
        {
            if (!HaveSVLXInfo())
            {
                mainwin.GetViewControl().ModelManager.LoadAttribute();
            }
        }

        private bool HaveSVLXInfo()
        {
            return mainwin.GetViewControl().ModelManager.GetHasAttribute();
        }

        /// <summary>
        /// The other panels are closed before the measure edit command starts. A checked property
        /// panel is also unchecked and closed, the problem info is closed, and hot spots are hidden
        /// when a wearing manual is present.
        /// </summary>
        public void OpenMeasureMenu()
        {
            if (measureControl == null) measureControl = new MeasureControl(mainwin);

            if (noteControl != null)
            {
                noteControl.CloseNoteCommand();
            }

            if (clipPlane != null)
            {
                clipPlane.CloseClipPlane();
            }

            if (explosiveControl != null)
            {
                explosiveControl.btnCloseAction();
            }


            InsertControl(measureControl, mainwin);
            measureControl.Visibility = Visibility.Visible;
            var manager = mainwin.viewControl.GetMeasureCommandManager();
            manager.ExecuteEditCommand();
            if (mainwin.GetAssemblyViewControl().buttonPorperty.IsChecked == true)
            {
                mainwin.GetAssemblyViewControl().buttonPorperty.IsChecked = false;
                mainwin.GetAssemblyViewControl().CloseShowPorperty();
            }
            mainwin.CloseProblemInfo();
            mainwin.WearingManual?.HideHotSpot();
        }

        /// <summary>
        /// Requires the measure panel to exist; it is not created here.
        /// </summary>
        public void CloseMeasureMenu()
        {
            measureControl.CloseMeasureCommand();
        }

        public void buttonAnimation_Click(object sender, RoutedEventArgs e)
        {
            ClearMeasureData();
            // The hot-spot play flag is cleared before the animation starts from this button.
            mainwin.isPlayHotSpot = false;
            AnimaitonPlay();
        }

        /// <summary>
        /// Without animations the method shows a warning toast and returns before any panel is
        /// inserted. If the view has no simulation animation manager, the check is skipped and the
        /// panel still plays.
        /// </summary>
        public void AnimaitonPlay()
        {
            var simulationAnimationManager = mainwin.viewControl?.SAManager;
            if (simulationAnimationManager != null)
            {
                if (!simulationAnimationManager.HasAnimations())
                {
                    string msg = (string)System.Windows.Application.Current.FindResource("NoAnimationFile");

                    UIHelper.ShowWarning(mainwin, (string)System.Windows.Application.Current.FindResource("MsgInfo"),
                        msg, netoaster.ToasterPosition.BottomRight, netoaster.ToasterAnimation.FadeInOut, 10);
                    return;
                }
            }

            InsertControl(GetAnimationControl(), mainwin);
            GetAnimationControl().Play();
            GetAnimationControl().Show();
        }

        /// <summary>
        /// Opens the animation bar after closing every other panel. Unlike AnimaitonPlay, it only
        /// shows the panel when the player manager opens a file, and it does not start playback; a
        /// failed open gives an info toast.
        /// </summary>
        public void OpenAimateBar()
        {
            if (animationControl == null)
            {
                animationControl = new AnimationControl(mainwin);
            }

            if (noteControl != null)
            {
                noteControl.CloseNoteCommand();
            }

            if (clipPlane != null)
            {
                clipPlane.CloseClipPlane();
            }

            if (explosiveControl != null)
            {
                explosiveControl.btnCloseAction();
            }
            if (measureControl != null)
            {
                measureControl.CloseMeasureCommand();
            }

            ClearMeasureData();
            if (!mainwin.viewControl.GetAnimationPlayerManager().OpenFile())
            {
                string msg = (string)System.Windows.Application.Current.FindResource("NoAnimationFile");

                UIHelper.ShowInfo(mainwin, (string)System.Windows.Application.Current.FindResource("MsgInfo"),
                    msg, netoaster.ToasterPosition.BottomRight, netoaster.ToasterAnimation.FadeInOut, 10);
            }
            else
            {
                InsertControl(GetAnimationControl(), mainwin);
                GetAnimationControl().Show();
            }
        }

        /// <summary>
        /// Requires the animation panel to exist; it is not created here.
        /// </summary>
        public void CloseAimateBar()
        {
            animationControl.CloseAnimation();
        }
        /// <summary>
        /// 清除测量的数据
        /// </summary>
        private void ClearMeasureData()
        {
            // Hides the frame's measure tip if it is showing; the tip is collapsed, not removed.
            if (mainwin.measureTip.Visibility.Equals(Visibility.Visible))
            {
                mainwin.measureTip.Visibility = Visibility.Collapsed;
            }

            if (!mainwin.GetMeetingUserManager().IsRecord())
            {
            }
        }

        /// <summary>
        /// 控件插入，右侧的工具栏
        /// </summary>
        /// <param name="control"></param>
        /// <param name="sViewFrame"></param>
        public static void InsertControl(UserControl control, SViewFrame sViewFrame)
        {
            // Returns without change when there is no frame. EnterCommand runs before the swap,
            // and the children are cleared, so the grid holds exactly one panel; the removed panel
            // keeps its instance and state in its field.
            var me = sViewFrame as SViewFrame;
            if (me == null)
            {
                return;
            }

            me.EnterCommand();
            me.gridControl.Children.Clear();
            me.gridControl.Children.Add(control);
        }

        /// <summary>
        /// Empties the panel grid and hides or cleans up only the animation, note and measure
        /// panels. For the note panel, its tip and brush are closed along with any open insert
        /// windows; explosion and clip commands are left as they are.
        /// </summary>
        public void DeleteControl()
        {
            mainwin.gridControl.Children.Clear();
            if (animationControl != null) animationControl.Hide();
            if (noteControl != null)
            {
                noteControl.Visibility = Visibility.Collapsed;
                noteControl.HideMeasureTip();
                noteControl.ClosePaintBrush();
                if (noteControl.GetInsertWinow() != null)
                    noteControl.GetInsertWinow().Close();
                if (noteControl.GetInsertNumberWinow() != null)
                    noteControl.GetInsertNumberWinow().Close();
            }
            if (measureControl != null)
            {
                measureControl.Visibility = Visibility.Collapsed;
                measureControl.AttributesButtonReset();
            }
        }

        /// <summary>
        /// Converts the native macro pointer into a managed macro and dispatches on its exact
        /// runtime type, so subclasses of these macro types match no branch.
        /// </summary>
        private void ReceiveMacroCB(int nOperation, IntPtr pMacro, IntPtr userData)
        {
            CLICMacro macro = CLICMacroFactory.CreateByCMacro(pMacro);
            if (macro != null && macro.GetType() == typeof(CLIAnimationMacro))
            {
                // Animation macros are handled here only when the panel is missing or hidden;
                // GetAnimationControl creates it if needed. IsTeamWork is true only while this
                // handling runs and is reset afterwards.
                if (animationControl == null ||
                    animationControl.IsVisible == false)
                {
                    GetAnimationControl().IsTeamWork = true;
                    // A received Play opens the panel as the sender's button did; every operation
                    // is then applied by AnimationControl.ReceiveMacroCB.
                    if (((CLIAnimationMacro)macro).GetOperation() == "Play")
                    {
                        AnimaitonPlay();
                    }
                    GetAnimationControl().IsTeamWork = false;
                }
            }

            else if (macro != null && macro.GetType() == typeof(CLICSectionMacro))
            {
                SViewParameters para = mainwin.viewControl.GetParameters();
                if (macro != null && macro.GetType() == typeof(CLICSectionMacro))
                {
                    CLICSectionMacro sectionmacro = (CLICSectionMacro)macro;
                    Boolean show = sectionmacro.GetShow();
                    // A shown section sets RemoveSize to 0 and parses directions as integers and
                    // percentages as floats; a non-numeric string throws here. Use-selected clip
                    // flags are applied before the planes, so the planes affect the intended
                    // models.
                    if (show)
                    {
                        mainwin.viewControl.GetParameters().RemoveSize = 0;
                        int xdir = Int32.Parse(sectionmacro.GetDirection("X"));
                        int ydir = Int32.Parse(sectionmacro.GetDirection("Y"));
                        int zdir = Int32.Parse(sectionmacro.GetDirection("Z"));
                        float xpercent = float.Parse(sectionmacro.GetPercentage("X"));
                        float ypercent = float.Parse(sectionmacro.GetPercentage("Y"));
                        float zpercent = float.Parse(sectionmacro.GetPercentage("Z"));
                        Boolean showcappingplane = sectionmacro.GetShowCappingPlane();
                        Boolean showcutplane = sectionmacro.GetShowCutPlane();
                        Boolean showrestplane = sectionmacro.GetShowRestPlane();
                        Boolean useselected = sectionmacro.GetUseSelected();

                        UseSelected(useselected);

                        para.ShowSection = showcappingplane;
                        mainwin.viewControl.SetMultiClipPlane(xdir, ydir, zdir, xpercent, ypercent, zpercent, showcappingplane, showcutplane, showrestplane);
                        mainwin.viewControl.Refresh();
                    }
                    else
                    {
                        // A hidden section quits the command, clears the planes and makes the main
                        // toolbar visible again.
                        mainwin.QuitCommand();
                        mainwin.viewControl.ClearClipPlane();
                        mainwin.toolbarMain.Visibility = Visibility.Visible;
                    }
                }
            }
            else if (macro != null && macro.GetType() == typeof(CLICGestureNoteMacro))
            {
                // Gesture-note macros are forwarded unchanged to the note panel; they are dropped
                // if no note panel has been created yet.
                if (noteControl != null)
                    noteControl.ReceiveMacroCB(nOperation, pMacro, userData);
            }
        }

        /// <summary>
        /// Selected models to clip. Entries accumulate over successive use-selected macros and are
        /// cleared only when one arrives with use-selected false.
        /// </summary>
        ArrayList selectedModelList = new ArrayList();

        /// <summary>
        /// With a non-empty list, every leaf under the top model is first unflagged, then each
        /// listed model is flagged. For example, selecting A and later B, both with use-selected
        /// true, clips A and B. An empty list flags every leaf.
        /// </summary>
        private void UseSelected(Boolean value)
        {
            SModel selectedModels = mainwin.viewControl.GetTopModel();
            if (!value)
            {
                selectedModelList.Clear();
            }
            else
            {
                List<SShape> selectedList = mainwin.viewControl.Selector.GetShapes();
                if (selectedList != null && selectedList.Count > 0)
                {
                    foreach (SShape selectedModel in selectedList)
                    {
                        if (selectedModel is SModel)
                        {
                            if (!selectedModelList.Contains(selectedModel))
                            {
                                selectedModelList.Add(selectedModel);
                            }
                        }
                    }
                }
            }

            if (selectedModelList.Count > 0)
            {
                SetNeedClip(selectedModels, false);
                for (int i = 0; i < selectedModelList.Count; i++)
                {
                    ((SModel)selectedModelList[i]).SetNeedClip(true);
                }
            }
            else
            {
                SetNeedClip(selectedModels, true);
            }
            mainwin.viewControl.Refresh();
        }

        /// <summary>
        /// Recurses through children and sets the flag only on models without children, so
        /// assemblies pass the value to their leaves. A null model is ignored.
        /// </summary>
        private void SetNeedClip(SModel model, Boolean value)
        {
            if (model != null)
            {
                ArrayList assemblyChildren = model.GetChildren();
                if (assemblyChildren != null && assemblyChildren.Count > 0)
                {
                    foreach (SModel assemblyChild in assemblyChildren)
                    {
                        SetNeedClip(assemblyChild, value);
                    }
                }
                else
                {
                    model.SetNeedClip(value);
                }
            }
        }

        /// <summary>
        /// Maps a model ID to its random colour, so a model visited twice in one pass gets the same
        /// colour. It is cleared after each pass, so the next reset picks new colours.
        /// </summary>
        private Dictionary<UInt64, SyriNex.Color> colorMap = new Dictionary<UInt64, SyriNex.Color>();
        Random random = new Random();

        private void buttonAllModelColor_Click(object sender, RoutedEventArgs e)
        {
            string nameMsg = ElviLio.Base.Utils.ControlResource.FindString("ResetColor");
            // Colours are reset only when the user confirms the localized ResetColor prompt.
            if (SViewUtility.MyMessageBoxOK(nameMsg))
            {
                SetAllModelColor();
            }
        }

        private void SetAllModelColor()
        {
            SModel models = mainwin.viewControl.GetTopModel();
            SetModelColor(models);
            colorMap.Clear();

            // After recolouring, draw mode 1 is applied again if the transparent toggle in the
            // assembly view is checked.
            SetTransparent();

            mainwin.viewControl.Refresh();
        }

        private void SetTransparent()
        {
            if (mainwin.toolAssemblyView != null)
            {
                if (mainwin.toolAssemblyView.buttonTransparent.IsChecked == true)
                {
                    mainwin.viewControl.SetDrawMode(1);
                }
            }
            
        }

        /// <summary>
        /// A leaf gets its colour directly. For a parent, each child is coloured and then recursed
        /// into, so a leaf child is set twice with the same mapped colour, and a top model that has
        /// children is not coloured itself.
        /// </summary>
        private void SetModelColor(SModel models)
        {
            if (models.GetChildren() == null || models.GetChildren().Count == 0)
            {
                models.SetInitColor(GetModelRandomColor(models));
                return;
            }
            
            foreach (SModel modelIt in models.GetChildren())
            {
                modelIt.SetInitColor(GetModelRandomColor(modelIt));
                SetModelColor(modelIt);
            }
        }

        private SyriNex.Color GetModelRandomColor(SModel model)
        {
            SyriNex.Color color = null;
            if (!colorMap.ContainsKey(model.GetID()))
            {
                color = GetRandomColor();
                colorMap.Add(model.GetID(), color);
            }
            else
            {
                color = colorMap[model.GetID()];
            }

            return color;
        }

        /// <summary>
        /// Each channel from 0 to 255 is scaled to 0–1 with alpha 1. For example, 255, 128, 0 gives
        /// 1.0, about 0.502, and 0.0.
        /// </summary>
        public SyriNex.Color GetRandomColor()
        {
            SyriNex.Color color;
            int red = Math.Abs(random.Next(256));
            int green = Math.Abs(random.Next(256));
            int blue = Math.Abs(random.Next(256));
            int[] myarr = new int[] { red, green, blue };
            color = new SyriNex.Color((float)myarr[0] / 255, (float)myarr[1] / 255, (float)myarr[2] / 255, 1.0f);
            return color;
        }

        private void buttonScreenshot_Click(object sender, RoutedEventArgs e)
        {
            // Blocks the UI thread for 300 ms before the capture starts. The last captured size is
            // passed on, and it is null before the first capture.
            Thread.Sleep(300);
            screenCaputre.StartCaputre(30, lastSize);
        }

        private void OnScreenCaputreCancelled(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Size of the most recent capture, handed to the next StartCaputre call.
        /// </summary>
        private Size? lastSize;

        private void OnScreenCaputred(object sender, ScreenCaputredEventArgs e)
        {
            // The captured size is stored for the next capture before the bitmap is copied to the
            // clipboard.
            lastSize = new Size(e.Bmp.Width, e.Bmp.Height);
            BitmapSource image = e.Bmp;

            // 复制到剪贴板
            System.Windows.Clipboard.SetImage(e.Bmp);

       
        }

        /// <summary>
        /// Each accessor creates its panel on first call and then returns the cached instance, so
        /// callers always get a non-null panel.
        /// </summary>
        public NoteControl GetNoteControl()
        {
            if (noteControl == null)
            {
                noteControl = new NoteControl(mainwin);
            }
            return noteControl;
        }

        public ClipPlaneControl GetClipPlaneControl()
        {
            if (clipPlane == null)
            {
                clipPlane = new ClipPlaneControl(mainwin);
            }
            return clipPlane;
        }
        public ExplosiveControl GetExplosiveControl()
        {
            if (explosiveControl == null)
            {
                explosiveControl = new ExplosiveControl(mainwin);
            }
            return explosiveControl;
        }

        public MeasureControl GetMeasureControl()
        {
            if (measureControl == null)
            {
                measureControl = new MeasureControl(mainwin);
            }
            return measureControl;
        }

        public AnimationControl GetAnimationControl()
        {
            if (animationControl == null)
            {
                animationControl = new AnimationControl(mainwin);
            }
            return animationControl;
        }

        private void buttonClear_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the option grid that holds the section, note and measure clear buttons.
            if (gridOption.Visibility == System.Windows.Visibility.Visible)
            {
                gridOption.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                gridOption.Visibility = System.Windows.Visibility.Visible;
            }

        }

        /// <summary>
        /// Shared handler for the section, note and measure clear buttons; the sender must be a
        /// ToggleButton or the cast throws. It is unchecked at once, so it acts as a one-shot
        /// button, and the option grid is closed.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            // operatorType 1 means section, 2 means annotation and 3 means measurement. Any other
            // button name leaves it at -1, clears nothing and records nothing.
            int operatorType = -1;
            gridOption.Visibility = System.Windows.Visibility.Collapsed;
            var button = (System.Windows.Controls.Primitives.ToggleButton)sender;
            button.IsChecked = false;

            if (button.Name == "btnSection")
            {
                operatorType = 1;
                mainwin.viewControl.ClearClipPlane();
            }
            else if (button.Name == "btnNote")
            {
                mainwin.viewControl.AnnotationManager.ClearAnnotation();
                operatorType = 2;
            }
            else if (button.Name == "btnMeasure")
            {
                mainwin.viewControl.GetMeasureManager().ClearMeasure();
                operatorType = 3;
            }
            #region 在线会议宏录制
            // While recording, the section clear becomes a hidden-section macro, the form
            // ReceiveMacroCB handles through its hide branch. Annotation and measurement clears
            // are both measure-distance macros whose JSON holds Operator "Clear" and Type
            // "Annotation" or "Measure".
            if (mainwin.GetMeetingUserManager().GetMacroManager().IsRecord())
            {
                if (operatorType == 1)
                {
                    CLICSectionMacro sectionmacro = new CLICSectionMacro();
                    sectionmacro.SetShow(false);
                    sectionmacro.SetSectionPara();
                    sectionmacro.SetDescription(ControlResource.FindString("CloseSection"));
                    mainwin.GetMeetingUserManager().GetMacroManager().Record(sectionmacro);
                }
                else if (operatorType == 2)
                {
                    CLIMeasureDistanceMacro mearsuremacro = new CLIMeasureDistanceMacro();
                    JObject macroParameter = new JObject();
                    macroParameter.Add("Operator", "Clear");
                    macroParameter.Add("Type", "Annotation");
                    mearsuremacro.SetDescription(ControlResource.FindString("ClearAnotation"));
                    mearsuremacro.SetParameters(macroParameter.ToString());
                    mainwin.GetMeetingUserManager().GetMacroManager().Record(mearsuremacro);
                }
                else if (operatorType == 3)
                {
                    CLIMeasureDistanceMacro mearsuremacro = new CLIMeasureDistanceMacro();
                    JObject macroParameter = new JObject();
                    macroParameter.Add("Operator", "Clear");
                    macroParameter.Add("Type", "Measure");
                    mearsuremacro.SetDescription(ControlResource.FindString("ClearMeasure"));
                    mearsuremacro.SetParameters(macroParameter.ToString());
                    mainwin.GetMeetingUserManager().GetMacroManager().Record(mearsuremacro);
                }
            }
            #endregion
        }

        /// <summary>
        /// Passes the toggle's checked state to the frame; it does nothing until a frame is set.
        /// </summary>
        private void buttonWalkthrough_Click(object sender, RoutedEventArgs e)
        {
            if (mainwin == null) return;
            bool isOpen = buttonWalkthrough.IsChecked.Value;
            mainwin.ShowWalkthrough(isOpen);
        }

        /// <summary>
        /// These buttons only forward to the frame and are ignored while no frame is set.
        /// </summary>
        private void buttonHome_Click(object sender, RoutedEventArgs e)
        {
            if (mainwin != null) mainwin.ButtonHomeClick();
        }

        private void buttonSaveView_Click(object sender, RoutedEventArgs e)
        {
            if (mainwin != null) mainwin.modelViewList.SaveModelView(mainwin);
        }

        private void buttonSavePic_Click(object sender, RoutedEventArgs e)
        {
            if (mainwin != null) mainwin.SaveFastPic(sender, e);
        }

        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
