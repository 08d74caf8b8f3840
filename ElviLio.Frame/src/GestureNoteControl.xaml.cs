/*
 * A toolbar for freehand notes drawn on the owning frame's gestureNote layer, which is the state
 * that all the handlers share. The combo box picks the stroke mode. Two toggle buttons open the
 * colour and width panels, and opening either one first closes the other. Colour and width choices
 * go both to gestureNote and to the frame's BrushColor and BrushWidth. Confirm and Close both
 * commit or discard the drawn shape, close the current measure command and clear the canvas. They
 * then make sure the bottom toolbar has a NoteControl and run the edit command. Close also hides
 * the layer, resets the width and puts the NoteControl back in the toolbar.
 */
using ElviLio.Frame.Utils;
using ElviLio.Base;
using ElviLio.Base.MeasureCommand;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Ink;
using ElviLio.Base.Utils;
using Microsoft.Win32;

namespace ElviLio.Frame
{
    /// <summary>
    /// GestureNoteControl.xaml 的互動邏輯
    /// </summary>
    public partial class GestureNoteControl : UserControl
    {
        /// <summary>
        /// The frame whose gestureNote, viewControl, toolbarBottom, BrushColor and BrushWidth every
        /// handler reads or writes; it is assigned only in the constructor.
        /// </summary>
        private SViewFrame mainwin;


        public GestureNoteControl(SViewFrame sViewFrame)
        {
            this.mainwin = sViewFrame;
            // With a null frame the constructor returns before InitializeComponent, so the XAML
            // elements are never created and the control stays empty.
            if (mainwin == null)
            { return; }
            InitializeComponent();
        }

        private void comboBoxGestureNote_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The buttons can still be null if SelectionChanged fires before the named elements
            // are connected, for example while InitializeComponent runs; these checks keep the
            // close helpers from failing then.
            if (this.buttonColor != null)
            {
                CloseColorButton();
            }
            if (this.buttonWidth != null)
            {
                CloseaWidthButton();
            }
            if (mainwin == null)
            { return; }
            //選中時狀態變化
            //0-->閲读
            //1-->畫線
            //2-->畫圓
            //3-->畫矩形
            if (this.mainwin.gestureNote.isDrawShape())
            {
                string mString = ControlResource.FindString("GestureNoteControlSaveNote");
                if (SViewUtility.MyMessageBoxOK(mString))
                {
                    this.mainwin.gestureNote.ConfirmShape();
                }
                this.mainwin.gestureNote.ClearMyCanvas();
            }
            // Indexes 0 to 3 map one to one onto mStrokeMode. Any other index, such as -1 when
            // nothing is selected, leaves the current mode unchanged.
            switch (this.comboBoxGestureNote.SelectedIndex)
            {
                case 0:
                    this.mainwin.gestureNote.mStrokeMode = 0;
                    break;
                case 1:
                    this.mainwin.gestureNote.mStrokeMode = 1;
                    break;
                case 2:
                    this.mainwin.gestureNote.mStrokeMode = 2;
                    break;
                case 3:
                    this.mainwin.gestureNote.mStrokeMode = 3;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Opening the colour panel closes the width panel first. The grid then follows the
        /// toggle's new checked state, so a second click hides it again.
        /// </summary>
        private void buttonColor_Click(object sender, RoutedEventArgs e)
        {
            CloseaWidthButton();
            if (this.buttonColor.IsChecked.Value == true)
            {
                this.gridColor.Visibility = Visibility.Visible;
            }
            else
            {
                this.gridColor.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// This mirrors buttonColor_Click: the colour panel is closed and the width grid follows
        /// the toggle.
        /// </summary>
        private void buttonWidth_Click(object sender, RoutedEventArgs e)
        {
            CloseColorButton();
            if (this.buttonWidth.IsChecked.Value == true)
            {
                this.gridWidth.Visibility = Visibility.Visible;
            }
            else
            {
                this.gridWidth.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Here the fill button only closes both panels.
        /// </summary>
        private void buttonFill_Click(object sender, RoutedEventArgs e)
        {
            CloseColorButton();
            CloseaWidthButton();
        }

        /// <summary>
        /// Both panels are closed, then the undo is left to gestureNote.BackUpShape.
        /// </summary>
        private void buttonUndo_Click(object sender, RoutedEventArgs e)
        {
            CloseColorButton();
            CloseaWidthButton();
            this.mainwin.gestureNote.BackUpShape();
        }

        private void buttonConfirm_Click(object sender, RoutedEventArgs e)
        {
            BtnConfirmAction();
        }

        /// <summary>
        /// This is public so that it can be called from outside the control as well as by the
        /// button. Order: commit the shape, close the current measure command, clear the canvas,
        /// make sure a NoteControl exists, then run the edit command. Unlike BtnCloseAction, it
        /// does not prompt the user, hide the layer or insert the NoteControl into the toolbar.
        /// </summary>
        public void BtnConfirmAction()
        {
            this.mainwin.gestureNote.ConfirmShape();

            MeasureCommandManager commandManager = this.mainwin.viewControl.GetMeasureCommandManager();
            commandManager.CloseCurrentCommand();
            this.mainwin.gestureNote.ClearMyCanvas();

            // The NoteControl is created lazily once and stored on toolbarBottom, so later calls
            // reuse the same instance.
            if (this.mainwin.toolbarBottom.noteControl == null)
            {
                this.mainwin.toolbarBottom.noteControl = new NoteControl(this.mainwin);

            }
            commandManager.ExecuteEditCommand();
        }

        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            BtnCloseAction();
        }

        /// <summary>
        /// This is the full exit from gesture-note mode. The user may save an unconfirmed shape,
        /// after which the canvas is cleared and the drawing layer hidden. Both panels are closed,
        /// the width resets, and control returns to the note toolbar with the edit command running.
        /// </summary>
        public void BtnCloseAction()
        {
            //判斷是否儲存手繪圖形
            if (this.mainwin.gestureNote.isDrawShape())
            {
                string mString = ControlResource.FindString("GestureNoteControlSaveNote");
                if (SViewUtility.MyMessageBoxOK(mString))
                {
                    this.mainwin.gestureNote.ConfirmShape();
                }
            }
            this.mainwin.gestureNote.ClearMyCanvas();
            this.mainwin.gestureNote.Visibility = Visibility.Collapsed;
            CloseColorButton();
            CloseaWidthButton();
            // The width toggles return to Fine and gestureNote.width to 2.0, the same value
            // buttonFine_Click sets, so the next session starts with the fine pen.
            this.buttonFine.IsChecked = true;
            this.buttonMiddle.IsChecked = false;
            this.buttonCrude.IsChecked = false;
            this.mainwin.gestureNote.width = 2.0;

            MeasureCommandManager commandManager = this.mainwin.viewControl.GetMeasureCommandManager();
            commandManager.CloseCurrentCommand();

            if (this.mainwin.toolbarBottom.noteControl == null)
            {
                this.mainwin.toolbarBottom.noteControl = new NoteControl(this.mainwin);
            }
            // The NoteControl is inserted into the bottom toolbar and made visible before
            // ExecuteEditCommand runs.
            ToolBarBottom.InsertControl(this.mainwin.toolbarBottom.noteControl, this.mainwin);
            this.mainwin.toolbarBottom.noteControl.Visibility = Visibility.Visible;
            commandManager.ExecuteEditCommand();
        }

        /// <summary>
        /// Every colour handler follows the same steps: set the swatch, close the colour panel,
        /// recolour the shape with its own new brush, then copy the swatch brush into BrushColor.
        /// For example, Red makes the swatch, the current shape and BrushColor all red.
        /// </summary>
        private void buttonBlack_Click(object sender, RoutedEventArgs e)
        {
            this.rectangleColor.Fill = new SolidColorBrush(Colors.Black);
            CloseColorButton();
            this.mainwin.gestureNote.ChangeShapeColor(new SolidColorBrush(Colors.Black));
            //筆刷顏色修改
            this.mainwin.BrushColor = (SolidColorBrush)this.rectangleColor.Fill;
        }

        private void buttonRed_Click(object sender, RoutedEventArgs e)
        {
            this.rectangleColor.Fill = new SolidColorBrush(Colors.Red);
            CloseColorButton();
            this.mainwin.gestureNote.ChangeShapeColor(new SolidColorBrush(Colors.Red));
            //筆刷顏色修改
            this.mainwin.BrushColor = (SolidColorBrush)this.rectangleColor.Fill;
        }

        private void buttonBlue_Click(object sender, RoutedEventArgs e)
        {
            this.rectangleColor.Fill = new SolidColorBrush(Colors.Blue);
            CloseColorButton();
            this.mainwin.gestureNote.ChangeShapeColor(new SolidColorBrush(Colors.Blue));
            //筆刷顏色修改
            this.mainwin.BrushColor = (SolidColorBrush)this.rectangleColor.Fill;
        }

        private void buttonGreen_Click(object sender, RoutedEventArgs e)
        {
            this.rectangleColor.Fill = new SolidColorBrush(Colors.Green);
            CloseColorButton();
            this.mainwin.gestureNote.ChangeShapeColor(new SolidColorBrush(Colors.Green));
            //筆刷顏色修改
            this.mainwin.BrushColor = (SolidColorBrush)this.rectangleColor.Fill;
        }

        private void buttonYellow_Click(object sender, RoutedEventArgs e)
        {
            this.rectangleColor.Fill = new SolidColorBrush(Colors.Yellow);
            CloseColorButton();
            this.mainwin.gestureNote.ChangeShapeColor(new SolidColorBrush(Colors.Yellow));
            //筆刷顏色修改
            this.mainwin.BrushColor = (SolidColorBrush)this.rectangleColor.Fill;
        }

        private void buttonOrange_Click(object sender, RoutedEventArgs e)
        {
            this.rectangleColor.Fill = new SolidColorBrush(Colors.Orange);
            CloseColorButton();
            this.mainwin.gestureNote.ChangeShapeColor(new SolidColorBrush(Colors.Orange));
            //筆刷顏色修改
            this.mainwin.BrushColor = (SolidColorBrush)this.rectangleColor.Fill;
        }

        private void buttonGray_Click(object sender, RoutedEventArgs e)
        {
            this.rectangleColor.Fill = new SolidColorBrush(Colors.Gray);
            CloseColorButton();
            this.mainwin.gestureNote.ChangeShapeColor(new SolidColorBrush(Colors.Gray));
            //筆刷顏色修改
            this.mainwin.BrushColor = (SolidColorBrush)this.rectangleColor.Fill;
        }

        private void buttonPurple_Click(object sender, RoutedEventArgs e)
        {
            this.rectangleColor.Fill = new SolidColorBrush(Colors.Purple);
            CloseColorButton();
            this.mainwin.gestureNote.ChangeShapeColor(new SolidColorBrush(Colors.Purple));
            //筆刷顏色修改
            this.mainwin.BrushColor = (SolidColorBrush)this.rectangleColor.Fill;
        }

        private void buttonBrown_Click(object sender, RoutedEventArgs e)
        {
            this.rectangleColor.Fill = new SolidColorBrush(Colors.Brown);
            CloseColorButton();
            this.mainwin.gestureNote.ChangeShapeColor(new SolidColorBrush(Colors.Brown));
            //筆刷顏色修改
            this.mainwin.BrushColor = (SolidColorBrush)this.rectangleColor.Fill;
        }

        private void buttonMagenta_Click(object sender, RoutedEventArgs e)
        {
            this.rectangleColor.Fill = new SolidColorBrush(Colors.Magenta);
            CloseColorButton();
            this.mainwin.gestureNote.ChangeShapeColor(new SolidColorBrush(Colors.Magenta));
            //筆刷顏色修改
            this.mainwin.BrushColor = (SolidColorBrush)this.rectangleColor.Fill;
        }

        private void buttonWhite_Click(object sender, RoutedEventArgs e)
        {
            this.rectangleColor.Fill = new SolidColorBrush(Colors.White);
            CloseColorButton();
            this.mainwin.gestureNote.ChangeShapeColor(new SolidColorBrush(Colors.White));
            //筆刷顏色修改
            this.mainwin.BrushColor = (SolidColorBrush)this.rectangleColor.Fill;
        }

        /// <summary>
        /// Each time the control loads, the drawing layer is shown and the stroke mode is set to 0,
        /// the first combo entry.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.mainwin.gestureNote.Visibility = Visibility.Visible;
            this.mainwin.gestureNote.mStrokeMode = 0;
        }

        /// <summary>
        /// The width presets are Fine 2, Middle 4 and Crude 6. Each handler unchecks the other two
        /// so that they behave like a radio group, closes the width panel, and sets both
        /// gestureNote.width and the frame's BrushWidth.
        /// </summary>
        private void buttonFine_Click(object sender, RoutedEventArgs e)
        {
            CloseaWidthButton();
            this.buttonMiddle.IsChecked = false;
            this.buttonCrude.IsChecked = false;
            this.mainwin.gestureNote.width = 2.0;
            //筆刷粗細修改
            this.mainwin.BrushWidth = 2;
        }

        private void buttonMiddle_Click(object sender, RoutedEventArgs e)
        {
            this.buttonFine.IsChecked = false;
            this.buttonCrude.IsChecked = false;
            CloseaWidthButton();
            this.mainwin.gestureNote.width = 4.0;
            //筆刷粗細修改
            this.mainwin.BrushWidth = 4;
        }

        private void buttonCrude_Click(object sender, RoutedEventArgs e)
        {
            this.buttonFine.IsChecked = false;
            this.buttonMiddle.IsChecked = false;
            CloseaWidthButton();
            this.mainwin.gestureNote.width = 6.0;
            //筆刷粗細修改
            this.mainwin.BrushWidth = 6;
        }

        /// <summary>
        /// This keeps the colour toggle and its grid in step: the toggle is unchecked and the grid
        /// collapsed together.
        /// </summary>
        private void CloseColorButton()
        {
            buttonColor.IsChecked = false;
            gridColor.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// This is the width-panel counterpart of CloseColorButton.
        /// </summary>
        private void CloseaWidthButton()
        {
            buttonWidth.IsChecked = false;
            gridWidth.Visibility = Visibility.Collapsed;
        }
    }
}
