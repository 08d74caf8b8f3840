/*
 * Toolbar panel that drives a 3D view owned by the frame passed to its constructor. Its button and
 * combo handlers switch draw modes, camera views and projection, selection and rotation options,
 * and open or close the property panel. Each handler first changes the frame's view control and
 * the toggle's checked state or image. Then, only when the frame's meeting user manager reports
 * that recording is on, it records a matching macro with a localized description. Every handler
 * reaches the frame through one shared field, and the property panel reference is filled in only
 * when the panel is opened.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using ElviLio.Base.Utils;
using ElviLio.Base;
using M3DCLI;
using AnimationDesignerCLI;
using System.Windows;
using TeamWorkCLI;
using System.IO.Compression;
using ElviLio.Frame;

namespace ElviLio.Frame
{
    /// <summary>
    /// ToolAssemblyViewControl.xaml 的交互逻辑
    /// </summary>
    public partial class ToolAssemblyViewControl : UserControl
    {
        /// <summary>
        /// Frame whose viewControl, meeting user manager and property panel every handler reaches
        /// through; set once in the constructor.
        /// </summary>
        private SViewFrame mainwin = null;
        /// <summary>
        /// Static, so the flag is shared by all instances and can be read without a reference to
        /// this control; set true when the property panel opens and false when it closes.
        /// </summary>
        public static bool IsShowPorperty = false;
        #region
        /// <summary>
        /// Assigned from the frame's PropertyInfoControl in OpenPropertyList and null until then,
        /// so both SetModelProerty overloads depend on the panel having been opened first.
        /// </summary>
        public PropertyInfo propertyInfo = null;
        #endregion
        #region
        private MeasureControl measure = null;
        //当前模式
        private int iCurMode = 0;
        #endregion
        /// <summary>
        /// With a null frame the constructor returns before InitializeComponent, so the XAML
        /// children are not created and the toolbar state below is not set.
        /// </summary>
        public ToolAssemblyViewControl(SViewFrame sViewFrame)
        {
            mainwin = sViewFrame;
            if (mainwin == null)
            {
                return;
            }
            InitializeComponent();
            //设置选中状态
            this.buttonBoundaryLine.IsChecked = true;
            // The watch combo starts at the frame's stored observation pattern; this first
            // selection replaces no item, so comboBoxWatch_SelectionChanged does not write the
            // value back.
            this.comboBoxWatch.SelectedIndex = sViewFrame.viewControl.GetParameters().ObservationPattern;
        }
        #region 工具栏返回事件
        /// <summary>
        /// Applies the mode through the shared action first, so the view changes whether or not
        /// recording is on, then records a LINESTATUS render-mode macro only while recording.
        /// </summary>
        private void buttonBoundaryLine_Click(object sender, RoutedEventArgs e)
        {
            btnBoundaryLineClickAction();
            if (mainwin.GetMeetingUserManager().IsRecord())
            {
                //记录宏
                CLICMacrosManager macro = mainwin.GetMeetingUserManager().GetMacroManager();
                CLISetRenderModeMacro setMode = CLISetRenderModeMacro.CreateSetMode((int)SETETMODE.LINESTATUS);
                string description = ControlResource.FindString("setRenderModeMacroCreateSetMode");
                setMode.SetDescription(description);
                macro.Record(setMode);
            }
        }
        /// <summary>
        /// Keeps the boundary, solid and wire toggles acting as one exclusive group by checking
        /// this one and clearing the other two by hand. It records nothing, so calling it directly
        /// changes the view without adding a macro, and setting IsChecked from code does not raise
        /// Click, so the click handlers are not re-entered.
        /// </summary>
        public void btnBoundaryLineClickAction()
        {
            this.buttonBoundaryLine.IsChecked = true;
            this.buttonSolid.IsChecked = false;
            this.buttonWire.IsChecked = false;

            mainwin.viewControl.SetDrawMode((int)SETETMODE.LINESTATUS);
            iCurMode = (int)SETETMODE.LINESTATUS;
        }
        /// <summary>
        /// Same pattern as the boundary handler, with NOMRALMODE as both the draw mode and the
        /// recorded macro value.
        /// </summary>
        private void buttonSolid_Click(object sender, RoutedEventArgs e)
        {
            btnSolidClickAction();
            if (mainwin.GetMeetingUserManager().IsRecord())
            {
                //记录宏
                CLICMacrosManager macro = mainwin.GetMeetingUserManager().GetMacroManager();
                CLISetRenderModeMacro setMode = CLISetRenderModeMacro.CreateSetMode((int)SETETMODE.NOMRALMODE);
                string description = ControlResource.FindString("setRenderModeMacroCreateSetMode");
                setMode.SetDescription(description);
                macro.Record(setMode);
            }
        }
        /// <summary>
        /// Checks only the solid toggle in the exclusive group and sends NOMRALMODE to the view.
        /// </summary>
        public void btnSolidClickAction()
        {
            this.buttonBoundaryLine.IsChecked = false;
            this.buttonSolid.IsChecked = true;
            this.buttonWire.IsChecked = false;

            mainwin.viewControl.SetDrawMode((int)SETETMODE.NOMRALMODE);
            iCurMode = (int)SETETMODE.NOMRALMODE;
        }
        /// <summary>
        /// Same pattern again, with WIREMODE as the draw mode and the macro value.
        /// </summary>
        private void buttonWire_Click(object sender, RoutedEventArgs e)
        {
            btnWireClickAction();
            if (mainwin.GetMeetingUserManager().IsRecord())
            {
                //记录宏
                CLICMacrosManager macro = mainwin.GetMeetingUserManager().GetMacroManager();
                CLISetRenderModeMacro setMode = CLISetRenderModeMacro.CreateSetMode((int)SETETMODE.WIREMODE);
                string description = ControlResource.FindString("setRenderModeMacroCreateSetMode");
                setMode.SetDescription(description);
                macro.Record(setMode);
            }
        }
        /// <summary>
        /// Checks only the wire toggle in the exclusive group and sends WIREMODE to the view.
        /// </summary>
        public void btnWireClickAction()
        {
            this.buttonBoundaryLine.IsChecked = false;
            this.buttonSolid.IsChecked = false;
            this.buttonWire.IsChecked = true;
            mainwin.viewControl.SetDrawMode((int)SETETMODE.WIREMODE);
            iCurMode = (int)SETETMODE.WIREMODE;
        }
        /// <summary>
        /// Clears the transparency toggle only; because setting IsChecked does not raise Click, the
        /// draw mode stays as it was and no macro is recorded.
        /// </summary>
        public void ToolAssemblyButtonReset()
        {
            this.buttonTransparent.IsChecked = false;
        }
        /// <summary>
        /// The toggle's new state picks the mode: checked sends TRANSMODE, unchecked sends
        /// RIGIDMODE, and the same value goes into the recorded macro, so a replay follows the
        /// direction of the click.
        /// </summary>
        private void buttonTransparent_Click(object sender, RoutedEventArgs e)
        {
            if (this.buttonTransparent.IsChecked == true)
            {
                mainwin.viewControl.SetDrawMode((int)SETETMODE.TRANSMODE);
                this.iCurMode = (int)SETETMODE.TRANSMODE;
                if (mainwin.GetMeetingUserManager().IsRecord())
                {
                    //记录宏
                    CLICMacrosManager macro = mainwin.GetMeetingUserManager().GetMacroManager();
                    CLISetRenderModeMacro setMode = CLISetRenderModeMacro.CreateSetMode((int)SETETMODE.TRANSMODE);
                    string description = ControlResource.FindString("setRenderModeMacroCreateSetMode");
                    setMode.SetDescription(description);
                    macro.Record(setMode);
                }
            }
            else
            {
                mainwin.viewControl.SetDrawMode((int)SETETMODE.RIGIDMODE);
                this.iCurMode = (int)SETETMODE.RIGIDMODE;
                if (mainwin.GetMeetingUserManager().IsRecord())
                {
                    //记录宏
                    CLICMacrosManager macro = mainwin.GetMeetingUserManager().GetMacroManager();
                    CLISetRenderModeMacro setMode = CLISetRenderModeMacro.CreateSetMode((int)SETETMODE.RIGIDMODE);
                    string description = ControlResource.FindString("setRenderModeMacroCreateSetMode");
                    setMode.SetDescription(description);
                    macro.Record(setMode);
                }
            }
        }
        #endregion


        #region 设置摄像机位置
        /// <summary>
        /// Each of the seven view buttons sets one PerspectiveType on the view control and, while
        /// recording, records a view macro with the same value; all of them share the
        /// viewMacroChangeView description.
        /// </summary>
        private void buttonViewTop_Click(object sender, RoutedEventArgs e)
        {
            mainwin.viewControl.SetPerspective((int)PerspectiveType.TOP);
            if (mainwin.GetMeetingUserManager().IsRecord())
            {
                //记录宏
                TeamWorkCLI.CLICMacrosManager macro = mainwin.GetMeetingUserManager().GetMacroManager();
                CLICViewMacro setView = CLICViewMacro.CreateSetView((int)PerspectiveType.TOP);
                string description = ControlResource.FindString("viewMacroChangeView");
                setView.SetDescription(description);
                macro.Record(setView);
            }
        }
        private void buttonViewAxis_Click(object sender, RoutedEventArgs e)
        {
            mainwin.viewControl.SetPerspective((int)PerspectiveType.AXONOMETRIC);
            if (mainwin.GetMeetingUserManager().IsRecord())
            {
                //记录宏
                TeamWorkCLI.CLICMacrosManager macro = mainwin.GetMeetingUserManager().GetMacroManager();
                CLICViewMacro setView = CLICViewMacro.CreateSetView((int)PerspectiveType.AXONOMETRIC);
                string description = ControlResource.FindString("viewMacroChangeView");
                setView.SetDescription(description);
                macro.Record(setView);
            }
        }
        private void buttonViewLift_Click(object sender, RoutedEventArgs e)
        {
            mainwin.viewControl.SetPerspective((int)PerspectiveType.LEFT);
            if (mainwin.GetMeetingUserManager().IsRecord())
            {
                //记录宏
                TeamWorkCLI.CLICMacrosManager macro = mainwin.GetMeetingUserManager().GetMacroManager();
                CLICViewMacro setView = CLICViewMacro.CreateSetView((int)PerspectiveType.LEFT);
                string description = ControlResource.FindString("viewMacroChangeView");
                setView.SetDescription(description);
                macro.Record(setView);
            }
        }
        private void buttonViewFront_Click(object sender, RoutedEventArgs e)
        {
            mainwin.viewControl.SetPerspective((int)PerspectiveType.FRONT);
            if (mainwin.GetMeetingUserManager().IsRecord())
            {
                //记录宏
                TeamWorkCLI.CLICMacrosManager macro = mainwin.GetMeetingUserManager().GetMacroManager();
                CLICViewMacro setView = CLICViewMacro.CreateSetView((int)PerspectiveType.FRONT);
                string description = ControlResource.FindString("viewMacroChangeView");
                setView.SetDescription(description);
                macro.Record(setView);
            }
        }
        private void buttonViewRight_Click(object sender, RoutedEventArgs e)
        {
            mainwin.viewControl.SetPerspective((int)PerspectiveType.RIGHT);
            if (mainwin.GetMeetingUserManager().IsRecord())
            {
                //记录宏
                TeamWorkCLI.CLICMacrosManager macro = mainwin.GetMeetingUserManager().GetMacroManager();
                CLICViewMacro setView = CLICViewMacro.CreateSetView((int)PerspectiveType.RIGHT);
                string description = ControlResource.FindString("viewMacroChangeView");
                setView.SetDescription(description);
                macro.Record(setView);
            }
        }
        private void buttonViewBehind_Click(object sender, RoutedEventArgs e)
        {
            mainwin.viewControl.SetPerspective((int)PerspectiveType.BACK);
            if (mainwin.GetMeetingUserManager().IsRecord())
            {
                //记录宏
                TeamWorkCLI.CLICMacrosManager macro = mainwin.GetMeetingUserManager().GetMacroManager();
                CLICViewMacro setView = CLICViewMacro.CreateSetView((int)PerspectiveType.BACK);
                string description = ControlResource.FindString("viewMacroChangeView");
                setView.SetDescription(description);
                macro.Record(setView);
            }
        }
        private void buttonViewBottom_Click(object sender, RoutedEventArgs e)
        {
            mainwin.viewControl.SetPerspective((int)PerspectiveType.BOTTOM);
            if (mainwin.GetMeetingUserManager().IsRecord())
            {
                //记录宏
                TeamWorkCLI.CLICMacrosManager macro = mainwin.GetMeetingUserManager().GetMacroManager();
                CLICViewMacro setView = CLICViewMacro.CreateSetView((int)PerspectiveType.BOTTOM);
                string description = ControlResource.FindString("viewMacroChangeView");
                setView.SetDescription(description);
                macro.Record(setView);
            }
        }
        private void buttonViewCameraType_Click(object sender, RoutedEventArgs e)
        { 
            // Flips the projection: orthographic becomes perspective and any other value becomes
            // orthographic.
            mainwin.viewControl.SetCameraProjectionType(mainwin.viewControl.GetCameraProjectionType() == (int)ProjectionType.ORTHOGRAPHIC ? (int)ProjectionType.PERSPECTIVE : (int)ProjectionType.ORTHOGRAPHIC);
            //设置切换摄像机按钮
            if (mainwin.viewControl.GetCameraProjectionType() == (int)ProjectionType.ORTHOGRAPHIC)
            {
                // The type is read back after setting it, so the toggle mirrors the view control:
                // after switching from orthographic to perspective, for example, the button ends
                // up checked.
                buttonViewCameraType.IsChecked = false;
            }
            else
            {
                buttonViewCameraType.IsChecked = true;
            }
        }

        #endregion


        #region 属性面板辅助槽函数
        /// <summary>
        /// The toggle has already changed state when Click fires, so IsChecked true means the user
        /// has just turned it on.
        /// </summary>
        public void buttonPorperty_Click(object sender, RoutedEventArgs e)
        {
            if (buttonPorperty.IsChecked == true)
            {
                OpenShowPorperty();
            }
            else
            {
                CloseShowPorperty();
            }
        }
        /// <summary>
        /// Opens the panel from the button or from other callers. It hides wearing-manual hotspots
        /// when that object exists, closes the problem info and forces the toggle on so it matches
        /// when called from code. It then sets the static flag and swaps the image before filling
        /// the list.
        /// </summary>
        public void OpenShowPorperty()
        {
            if (mainwin.WearingManual != null)
            {
                mainwin.WearingManual.HideHotSpot();
            }

            mainwin.CloseProblemInfo();
            if (buttonPorperty.IsChecked == false)
            {
                buttonPorperty.IsChecked = true;
            }
            //用于更多窗口控制
            IsShowPorperty = true;
            // Swaps the toggle to its checked picture from the SViewFrame assembly resources;
            // CloseShowPorperty restores the unchecked picture.
            imagePorperty.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_togglebtn_checked.9.png", UriKind.Absolute));
            OpenPropertyList();
        }
        /// <summary>
        /// Takes the frame's panel into propertyInfo, shows it if it was Hidden and fills it for
        /// one model. Exactly one selected model gives that model's ID; with none or several
        /// selected, the top model's ID is used instead.
        /// </summary>
        public void OpenPropertyList()
        {
            //打开信息面板
            propertyInfo = mainwin.PropertyInfoControl;
            propertyInfo.AddSViewSelector();
            if (propertyInfo.Visibility.Equals(System.Windows.Visibility.Hidden))
            {
                propertyInfo.Visibility = System.Windows.Visibility.Visible;
            }
            propertyInfo.CloseButton.Visibility = Visibility.Visible;
            // For example, two selected parts give Count 2, so the panel shows the top model
            // rather than either part.
            if (mainwin.viewControl.Selector.GetModels().Count == 1)
            {
                SModel model = mainwin.viewControl.Selector.GetModels()[0];
                SetModelProerty(model.GetID());
            }
            else
            {
                SetModelProerty(mainwin.viewControl.GetTopModel().GetID());
            }
        }
        /// <summary>
        /// Hides the panel through the frame directly, so it works even when propertyInfo was never
        /// assigned, and clears the static flag.
        /// </summary>
        public void ClosePropertyList()
        {
            mainwin.PropertyInfoControl.Visibility = System.Windows.Visibility.Hidden;
            IsShowPorperty = false;
        }
        /// <summary>
        /// Reverse of OpenShowPorperty: clears the toggle, restores the unchecked image and hides
        /// the panel; hotspots and problem info are not brought back here.
        /// </summary>
        public void CloseShowPorperty()
        {
            buttonPorperty.IsChecked = false;
            imagePorperty.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_togglebtn_unchecked.9.png", UriKind.Absolute));
            ClosePropertyList();
        }
        /// <summary>
        /// An ID of 0 is replaced by the top model's ID before the lookup, and the ID is passed to
        /// the panel together with the view control's viewer.
        /// </summary>
        public void SetModelProerty(ulong shapeID)
        {
            if (shapeID == 0)
            {
                shapeID = mainwin.viewControl.GetTopModel().GetID();
            }
            propertyInfo.SetModelProerty(mainwin.viewControl.GetNViewer(), shapeID);
        }
        /// <summary>
        /// Hands a ready-made property string straight to the panel, skipping the model lookup.
        /// </summary>
        public void SetModelProerty(string peroperties)
        {
            propertyInfo.SetProertyString(peroperties);
        }


        #endregion

        /// <summary>
        /// Applies the triangle-line toggle, then, while recording, records a show-triangle-line
        /// macro whose flag and description both follow the toggle's new state.
        /// </summary>
        private void buttonTriline_Click(object sender, RoutedEventArgs e)
        {
            btnTrilineClick();

            if (mainwin.GetMeetingUserManager().IsRecord())
            {
                CLICMacrosManager macro = mainwin.GetMeetingUserManager().GetMacroManager();
                bool isShow = false;
                if (this.buttonTriline.IsChecked == true)
                {
                    isShow = true;
                }
                else
                {
                    isShow = false;
                }
                CLISetRenderModeMacro setMode = CLISetRenderModeMacro.CreateShowTriangleLine(5, isShow);
                string description = "";
                if (isShow)
                {
                    description = ControlResource.FindString("setRenderModeMacroShowTriangleLine");
                }
                else
                {
                    description = ControlResource.FindString("setRenderModeMacroCloseTriangleLine");
                }
                setMode.SetDescription(description);
                macro.Record(setMode);
            }
        }
        /// <summary>
        /// 三角形按钮动作
        /// </summary>
        public void btnTrilineClick()
        {
            if (this.buttonTriline.IsChecked == true)
            {
                mainwin.viewControl.SetDrawMode((int)SETETMODE.TRANSPERENNTWITHLINE);
                imageTriline.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_togglebtn_checked.9.png", UriKind.Absolute));
            }
            else
            {
                mainwin.viewControl.SetDrawMode((int)SETETMODE.TRANSPERENNTWITHLINE);
                imageTriline.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_togglebtn_unchecked.9.png", UriKind.Absolute));
            }
            iCurMode = (int)SETETMODE.TRANSPERENNTWITHLINE;
        }

        #region 多选模式
        /// <summary>
        /// Copies the toggle state into the view control's multi-select flag. With it on,
        /// OpenPropertyList may see several selected models and fall back to the top model.
        /// </summary>
        private void buttonMultiselect_Click(object sender, RoutedEventArgs e)
        {
            if (this.buttonMultiselect.IsChecked == true)
            {
                mainwin.viewControl.IsMultiSelect = true;
                imageMultiselect.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_togglebtn_checked.9.png", UriKind.Absolute));
            }
            else
            {
                mainwin.viewControl.IsMultiSelect = false;
                imageMultiselect.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_togglebtn_unchecked.9.png", UriKind.Absolute));
            }

        }

        #endregion

        /// <summary>
        /// Mirrors the triangle-line handler for the bounding box, with the show or close
        /// description picked by the toggle state.
        /// </summary>
        private void buttonBox_Click(object sender, RoutedEventArgs e)
        {
            btnBoxClickAction();
            if (mainwin.GetMeetingUserManager().IsRecord())
            {
                CLICMacrosManager macro = mainwin.GetMeetingUserManager().GetMacroManager();
                bool isShow = false;
                if (this.buttonBox.IsChecked == true)
                {
                    isShow = true;
                }
                else
                {
                    isShow = false;
                }
                CLISetRenderModeMacro setMode = CLISetRenderModeMacro.CreateShowBoxLine(7, isShow);
                string description = "";
                if (isShow)
                {
                    description = ControlResource.FindString("setRenderModeMacroShowBoxLine");
                }
                else
                {
                    description = ControlResource.FindString("setRenderModeMacroCloseBoxLine");
                }
                setMode.SetDescription(description);
                macro.Record(setMode);
            }
        }
        /// <summary>
        /// 包围盒按钮动作
        /// </summary>
        public void btnBoxClickAction()
        {
            //边框与框线模式
            if (this.buttonBox.IsChecked == true)
            {
                mainwin.viewControl.SetDrawMode((int)SETETMODE.TRANSPERENNTWITHBOX);
                imageBox.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_togglebtn_checked.9.png", UriKind.Absolute));
            }
            else
            {
                mainwin.viewControl.SetDrawMode((int)SETETMODE.TRANSPERENNTWITHBOX);
                imageBox.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_togglebtn_unchecked.9.png", UriKind.Absolute));
            }
        }
        #region 指定中心点旋转
        /// <summary>
        /// Turning designated-center rotation off also restores the default rotate center. Refresh
        /// runs in both branches so the view redraws with the new setting.
        /// </summary>
        private void buttonDesignated_Click(object sender, RoutedEventArgs e)
        {
            if (this.buttonDesignated.IsChecked == true)
            {
                mainwin.viewControl.IsDesignatedRotation = true;
                imageDesignated.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_togglebtn_checked.9.png", UriKind.Absolute));
            }
            else
            {
                mainwin.viewControl.IsDesignatedRotation = false;
                mainwin.viewControl.RestoreDefaultRotateCenter();
                imageDesignated.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_togglebtn_unchecked.9.png", UriKind.Absolute));
            }

            mainwin.viewControl.Refresh();
        }
        #endregion

        /// <summary>
        /// Only a change that replaces exactly one earlier item is written to the default orbit
        /// mode. This skips the first selection made in the constructor, where RemovedItems is
        /// empty.
        /// </summary>
        private void comboBoxWatch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.RemovedItems.Count == 1)
            {
                mainwin.viewControl.GetParameters().SetDefaultOrbitMode(this.comboBoxWatch.SelectedIndex);
            }
        }

        /// <summary>
        /// Operation types count from 1 while combo indexes count from 0: the first item (index 0)
        /// sends 1 and the third sends 3; with no selection (-1) it sends 0.
        /// </summary>
        private void comboBoxOperaType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int iIndex = this.comboBoxOperaType.SelectedIndex + 1;
            mainwin.viewControl.SetOperaType(iIndex);
        }
    }
}
