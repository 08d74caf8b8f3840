/*
 * A WPF panel that lets the user move, rotate or scale the selected models through the viewer's
 * dragger, and shows or types the drag amount. The constructor registers a selection listener and
 * a drag-value callback on the viewer of the given frame, then sets operation type 1. The combo
 * box picks the dragger mode and its icons, and the four axis buttons set m_axis, which Refresh
 * pushes to the view control. Pressing Enter in the value box sends a typed amount, records one
 * macro per selected shape while a meeting is recorded, and clears the selection; the close button
 * restores the frame's modes.
 */
using ElviLio.Base;
using M3DCLI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using ElviLio.Base.Utils;
using TeamWorkCLI;

namespace ElviLio.Frame
{
    /// <summary>
    /// MoveControl.xaml 的交互逻辑
    /// </summary>
    public partial class MoveControl : UserControl
    {
        /// <summary>
        /// With a null frame it returns before InitializeComponent, so no child controls exist and
        /// neither the listener nor the callback is registered.
        /// </summary>
        public MoveControl(SViewFrame sViewFrame)
        {
            mainwin = sViewFrame;

            if (null == mainwin)
                return;

            this.InitializeComponent();

            selectionListener = new MoveControlSelectionListener(mainwin);

            if (null != mainwin && null != selectionListener)
            {
                mainwin.viewControl.Selector.AddListener(selectionListener);
            }

            // The delegate is kept in a field so that the control holds a reference to the same
            // callback it hands to SDraggerHandler.
            if (null == DelegateDragModel)
            {
                DelegateDragModel = ShowDragValue;
            }

            SDraggerHandler.SetDragModelCB(mainwin.viewControl.GetNViewer(), DelegateDragModel);

            // Operation type 1 is set while the panel is open; buttonClose_Click later replaces it
            // with the value from the assembly view's combo box.
            mainwin.viewControl.SetOperaType(1);
        }

        /// <summary>
        /// Undoes the constructor's two registrations: it removes the listener and clears the drag
        /// callback by passing null.
        /// </summary>
        ~MoveControl()
        {
            if (null != mainwin && null != selectionListener)
            {
                mainwin.viewControl.Selector.RemoveListener(selectionListener);
            }

            if (null != mainwin)
                SDraggerHandler.SetDragModelCB(mainwin.viewControl.GetNViewer(), null);
        }

        private void UserControl_Initialized(object sender, EventArgs e)
        {
            InitControl();
        }

        /// <summary>
        /// Runs from both the Initialized and the Loaded handlers, so each reload resets the panel.
        /// It resets to mode 0, face translation and a shown value of "0.0". Setting SelectedIndex
        /// may raise the combo box's SelectionChanged handler.
        /// </summary>
        private void InitControl()
        {
            comboBoxAssemblyMove.SelectedIndex = 0;
            buttonPlanetranslation.IsChecked = true;
            m_axis = TRANSAXIS.AXIS_FACE;

            tb_Value.Text = "0.0";

            Refresh();
        }

        /// <summary>
        /// Cast to int for SetDraggerTransAxis, so the order fixes the values sent: AXIS_X 0,
        /// AXIS_Y 1, AXIS_Z 2, AXIS_FACE 3.
        /// </summary>
        enum TRANSAXIS
        {
            AXIS_X,
            AXIS_Y,
            AXIS_Z,
            AXIS_FACE
        };

        /// <summary>
        /// The dragger mode is the combo index itself: 0, 1 or 2. The index also picks the icon set
        /// loaded into the four images.
        /// </summary>
        private void comboBoxAssemblyMove_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            mainwin.viewControl.SetDraggerMode(comboBoxAssemblyMove.SelectedIndex);

            // Shown first so that leaving mode 2, which hides the value box and unit, makes them
            // visible again.
            tb_Value.Visibility = Visibility.Visible;
            lb_Unit.Visibility = Visibility.Visible;

            switch (comboBoxAssemblyMove.SelectedIndex)
            {
                // Modes 0 and 1 reset the drag info before swapping icons. Mode 2 leaves the drag
                // info as it was.
                case 0:
                    SDraggerHandler.ResetDragInfo(mainwin.viewControl.GetNViewer());
                    imagePlane.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_movecontrol_translation_plane.png", UriKind.Absolute));
                    imageX.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_movecontrol_translation_x.png", UriKind.Absolute));
                    imageY.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_movecontrol_translation_y.png", UriKind.Absolute));
                    imageZ.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_movecontrol_translation_z.png", UriKind.Absolute));
                    break;
                case 1:
                    SDraggerHandler.ResetDragInfo(mainwin.viewControl.GetNViewer());
                    imagePlane.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_movecontrol_rotation_plane.png", UriKind.Absolute));
                    imageX.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_movecontrol_rotation_x.png", UriKind.Absolute));
                    imageY.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_movecontrol_rotation_y.png", UriKind.Absolute));
                    imageZ.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_movecontrol_rotation_z.png", UriKind.Absolute));
                    break;
                case 2:
                    tb_Value.Visibility = Visibility.Hidden;
                    lb_Unit.Visibility = Visibility.Hidden;
                    imagePlane.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_movecontrol_scaling_plane.png", UriKind.Absolute));
                    imageX.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_movecontrol_scaling_x.png", UriKind.Absolute));
                    imageY.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_movecontrol_scaling_y.png", UriKind.Absolute));
                    imageZ.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_movecontrol_scaling_z.png", UriKind.Absolute));
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Each axis button checks itself, sets m_axis and lets Refresh uncheck the other three.
        /// The XY button maps to AXIS_X, the YZ button to AXIS_Y and the ZX button to AXIS_Z.
        /// </summary>
        private void buttonPlanetranslation_Click(object sender, RoutedEventArgs e)
        {
            buttonPlanetranslation.IsChecked = true;
            m_axis = TRANSAXIS.AXIS_FACE;

            Refresh();
        }

        private void buttonXYsection_Click(object sender, RoutedEventArgs e)
        {
            buttonXYsection.IsChecked = true;
            m_axis = TRANSAXIS.AXIS_X;

            Refresh();
        }

        private void buttonYZsection_Click(object sender, RoutedEventArgs e)
        {
            buttonYZsection.IsChecked = true;
            m_axis = TRANSAXIS.AXIS_Y;

            Refresh();
        }

        private void buttonZXsection_Click(object sender, RoutedEventArgs e)
        {
            buttonZXsection.IsChecked = true;
            m_axis = TRANSAXIS.AXIS_Z;

            Refresh();
        }

        /// <summary>
        /// Keeps exactly one of the four toggle buttons checked for the current m_axis. Example:
        /// m_axis AXIS_Y unchecks the plane, XY and ZX buttons, then sends 1 to the view control.
        /// </summary>
        private void Refresh()
        {
            switch (m_axis)
            {
                case TRANSAXIS.AXIS_X:
                    buttonPlanetranslation.IsChecked = false;
                    buttonYZsection.IsChecked = false;
                    buttonZXsection.IsChecked = false;
                    break;
                case TRANSAXIS.AXIS_Y:
                    buttonPlanetranslation.IsChecked = false;
                    buttonXYsection.IsChecked = false;
                    buttonZXsection.IsChecked = false;
                    break;
                case TRANSAXIS.AXIS_Z:
                    buttonPlanetranslation.IsChecked = false;
                    buttonXYsection.IsChecked = false;
                    buttonYZsection.IsChecked = false;
                    break;
                case TRANSAXIS.AXIS_FACE:
                    buttonXYsection.IsChecked = false;
                    buttonYZsection.IsChecked = false;
                    buttonZXsection.IsChecked = false;
                    break;
                default:
                    break;
            }
            mainwin.viewControl.SetDraggerTransAxis((int)m_axis);
        }
                
        /// <summary>
        /// Ends the command, sets the default orbit mode to observe and calls SetWalkThrough(1). It
        /// empties the frame's grid, which removes this panel, and restores the operation type.
        /// </summary>
        public void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            mainwin.QuitCommand();
            int iCurType = mainwin.viewControl.GetWalkThrough();
            mainwin.viewControl.GetParameters().SetDefaultOrbitMode((int)EOrbitMode.OM_Observe);

            //结束漫游模式
            mainwin.viewControl.SetWalkThrough(1);

            //关闭回放时会向道具列表中添加控件
            mainwin.gridControl.Children.Clear();

            // The operation type is the combo index plus one, so index 0 gives type 1.
            mainwin.viewControl.SetOperaType(mainwin.GetAssemblyViewControl().comboBoxOperaType.SelectedIndex + 1); 


            // The close action is recorded as a macro only while the meeting is being recorded.
            // The main toolbar is shown again only on that path.
            if (mainwin.GetMeetingUserManager().IsRecord())
            {
                CLICMacrosManager clicmm = mainwin.GetMeetingUserManager().GetMacroManager();
                CLICShapeMacro clicsm = CLICShapeMacro.CreateCloseShape();
                string closeCustomFun = ControlResource.FindString("shapeMacroCloseToolbar");
                clicsm.SetDescription(closeCustomFun);
                clicmm.Record(clicsm);

                mainwin.toolbarMain.Visibility = Visibility.Visible;

            }
        }
       
        private MoveControlSelectionListener selectionListener;

        /// <summary>
        /// Callback for the drag code, which reports each drag amount. The value is printed with
        /// two decimals. Type 1 always gets the degree label. Other types take the label from
        /// iUnit: 1 mm, 2 cm, 3 m, 4 inch, 5 foot. Example: iType 0, fValue 3.14159 and iUnit 4
        /// show "3.14" with the inch string. It always returns true.
        /// </summary>
        public bool ShowDragValue(int iType, float fValue, int iUnit)
        {
            tb_Value.Text = fValue.ToString("F2");
            if (iType == 1)
            {
                string strUnit = ControlResource.FindString("Degree");
                lb_Unit.Content = strUnit;
            }
            else
            {
                switch (iUnit)
                {
                    // Unit 0 leaves the label as it was.
                    case 0: break;
                    case 1:
                        {
                            string strUnit = ControlResource.FindString("OptionsWindowMM");
                            lb_Unit.Content = strUnit;
                        }
                        break;
                    case 2:
                        {
                            string strUnit = ControlResource.FindString("OptionsWindowCM");
                            lb_Unit.Content = strUnit;
                        }
                        break;
                    case 3:
                        {
                            string strUnit = ControlResource.FindString("OptionsWindowM");
                            lb_Unit.Content = strUnit;
                        }
                        break;
                    case 4:
                        {
                            string strUnit = ControlResource.FindString("OptionsWindowInch");
                            lb_Unit.Content = strUnit;
                        }
                        break;
                    case 5:
                        {
                            string strUnit = ControlResource.FindString("OptionsWindowFoot");
                            lb_Unit.Content = strUnit;
                        }
                        break;
                    // Any unknown unit code falls back to the centimetre label.
                    default:
                        {
                            string strUnit = ControlResource.FindString("OptionsWindowCM");
                            lb_Unit.Content = strUnit;
                        }
                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// Assigned once in the constructor and handed to SDraggerHandler there.
        /// </summary>
        private EventDelegateDragModel DelegateDragModel = null;

        private SViewFrame mainwin = null;

        private TRANSAXIS m_axis;

        /// <summary>
        /// Only the Return key acts. Text that does not parse as a double shows a warning box, and
        /// nothing is sent.
        /// </summary>
        private void tb_Value_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double dTemp = 0;
                if (!double.TryParse(tb_Value.Text, out dTemp))
                {
                    e.Handled = false;

                    string strWarningMsg = ControlResource.FindString("InputNum");
                    string strWarningTitle = ControlResource.FindString("InsertMessageBoxTips");
                    MessageBox.Show(strWarningMsg, strWarningTitle, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                // The amount goes to the dragger before the selection is checked, so it is sent
                // even when nothing is selected. With an empty selection the method returns here,
                // without recording or clearing.
                SDraggerHandler.SetMoveValue(mainwin.viewControl.GetNViewer(), dTemp);
                if (mainwin.viewControl.Selector.IsEmpty())
                {
                    return;
                }
                if (mainwin.GetMeetingUserManager().IsRecord())
                {
                    // While recording, one set-transform macro is recorded for each selected
                    // shape, keyed by that shape's SVL path.
                    foreach (var shapeCtrl in mainwin.viewControl.Selector.GetShapes())
                    {
                        string svlPath = shapeCtrl.GetSVLPath();
                        CLICMacrosManager clicmm = mainwin.GetMeetingUserManager().GetMacroManager();
                        CLICShapeMacro clicsm = CLICShapeMacro.CreateSetShapeTransform(svlPath);
                        string drag = ControlResource.FindString("shapeMacroSelectMove");
                        clicsm.SetDescription(drag);
                        clicmm.Record(clicsm);
                    }
                }

                // Clearing the selection makes the listener's OnClear reset the drag info. The
                // next drag therefore starts afresh.
                mainwin.viewControl.Selector.Clear();
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            InitControl();
        }
    }

    /// <summary>
    /// Resets the viewer's drag info whenever the selection changes, so that a new drag does not
    /// start from the previous state. A single added shape triggers the reset only when it is an
    /// SModel. Adding several shapes, removing a shape or clearing the selection always resets.
    /// Messages passed to OnHandle are ignored.
    /// </summary>
    public class MoveControlSelectionListener : Selector.Listener
    {
        public MoveControlSelectionListener(SViewFrame sViewFrame)
        {
            // The null check has nothing after it, so a null frame is stored as it is; each later
            // callback reads mainwin.viewControl.
            mainwin = sViewFrame;

            if(null == mainwin)
                return;
        }

        /// <summary>
        /// Shapes that are not SModel instances are added without resetting the drag info.
        /// </summary>
        public override void OnAddShape(Selector selector, SShape shape)
        {
                if (shape is SModel)
                {
                    SDraggerHandler.ResetDragInfo(mainwin.viewControl.GetNViewer());
                }
        }

        public override void OnAddShapes(Selector selector, SShape[] shapes)
        {
            SDraggerHandler.ResetDragInfo(mainwin.viewControl.GetNViewer());
        }

        public override void OnClear(Selector selector)
        {
            SDraggerHandler.ResetDragInfo(mainwin.viewControl.GetNViewer());
        }

        public override void OnHandle(object sender, int msg)
        {
        }

        public override void OnRemoveShape(Selector selector, SShape shape)
        {
            SDraggerHandler.ResetDragInfo(mainwin.viewControl.GetNViewer());
        }

        private SViewFrame mainwin = null;
    }
}
