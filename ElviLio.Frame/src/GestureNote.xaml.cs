/*
 * Provides a drawing overlay canvas where the user sketches freehand lines or a circle, rectangle
 * or triangle and turns them into 3D gesture notes in the host SViewFrame's viewer. The mouse
 * handlers work as a small state machine: a press with no movement leaves nothing behind, a move
 * of at least one pixel sets isDrawing and draws, and in shape modes a later press enters
 * isDraging edit mode. In edit mode the shape or one of its 10x10 handle buttons is moved, and
 * moving a handle rebuilds the shape from the handle centres. Mode 100 converts each freehand
 * stroke when the mouse is released, while mode 0 keeps strokes in curStroke until ConfirmShape,
 * which also converts shapes from their handle positions. SetSViewFrame must be called before any
 * conversion, since mainwin is used without a null check.
 */
using ElviLio.Base.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using M3DCLI;
using TeamWorkCLI;

namespace ElviLio.Frame
{
    /// <summary>
    /// GestureNote.xaml 的交互逻辑
    /// </summary>
    public partial class GestureNote : UserControl
    {
        /// <summary>
        /// Cursor position relative to targetElement at the last edit press, i.e. where inside it
        /// was grabbed; moving keeps this offset so the element does not jump under the cursor.
        /// </summary>
        private Point targetPoint; // 目标坐标
        /// <summary>
        /// Bound for the handle grab test in edit mode; GetCircleFeaturePoints also uses it as its
        /// 10-degree sampling step.
        /// </summary>
        private const int PointDiameter = 10;
        /// <summary>
        /// Current shape for modes 2, 1 and 3; each is created on the first drag and set to null on
        /// confirm, undo or clear, so the next drag creates a fresh one.
        /// </summary>
        private Rectangle rect = null;
        private Ellipse circleRect = null;
        private Polygon triangleRect = null;
        /// <summary>
        /// Whatever Mouse.DirectlyOver reported at the last edit press; the move handler
        /// repositions it directly by its Canvas offsets.
        /// </summary>
        private UIElement targetElement;
        /// <summary>
        /// For shapes this is the press point (first corner, circle centre or first triangle
        /// vertex); in line modes it is the end of the last segment, advanced by DrawLine.
        /// </summary>
        private Point location;
        private List<SGestureStroke> strokeList = new List<SGestureStroke>();

        /// <summary>
        /// Set by a press that lands while a shape already exists (isDrawing true in modes 1 to 3),
        /// and routes move events to edit behaviour; releasing the mouse does not clear it.
        /// </summary>
        private bool isDraging = false;
        //手势笔记画图状态
        private bool isDrawing = false;

        /// <summary>
        /// Drag handles: button1 marks the start point (circle centre, rectangle corner, first
        /// triangle vertex), button2 the end point and button3 the triangle's third vertex; feature
        /// points are read from their centres.
        /// </summary>
        Button button1 = null;
        Button button2 = null;
        Button button3 = null;

        /// <summary>
        /// Cursor offset inside each handle at the last edit press, zero after a reset; an offset
        /// smaller than PointDiameter in magnitude on both axes identifies the handle that was
        /// grabbed.
        /// </summary>
        private Point targetButtonPoint1;
        private Point targetButtonPoint2;
        private Point targetButtonPoint3;

        /// <summary>
        /// Stroke thickness for new lines and shapes; it is truncated to int when stored for
        /// conversion, so 6.7 becomes 6.
        /// </summary>
        public double width = 6;
        /// <summary>
        /// 0 is freehand kept until ConfirmShape, 1 circle, 2 rectangle, 3 triangle, 100 freehand
        /// converted on each release; other values draw nothing.
        /// </summary>
        public int mStrokeMode = 0;

        public SolidColorBrush color = Brushes.Orange;

        /// <summary>
        /// Points of the stroke in progress as flat x,y pairs: the press point, then one pair per
        /// segment end, so n segments give 2(n+1) floats.
        /// </summary>
        private List<float> linepoints = new List<float>();

        /// <summary>
        /// Pending mode-0 strokes: the Line segments of the current stroke plus parallel per-stroke
        /// lists of points, colours, widths and segment counts; CreateNewCurStroke replaces it
        /// wholesale.
        /// </summary>
        private SGestureStroke curStroke = new SGestureStroke();
        SViewFrame mainwin;
        /// <summary>
        /// JSON of the last created note from GetThreeDGestureNoteJsonString; macro recording reads
        /// it and then empties it.
        /// </summary>
        public string xmlValue = "";
        public GestureNote()
        {
            this.InitializeComponent();
        }

        public void SetSViewFrame(SViewFrame sViewFrame)
        {
            mainwin = sViewFrame;
        }

        /// <summary>
        /// Pointer position from the last processed move; moves of less than one pixel on both axes
        /// from it are ignored.
        /// </summary>
        double preX;
        double preY;
        private void UserControl_Initialized(object sender, EventArgs e)
        {
        }
        private void myCanvas_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            location = e.GetPosition(myCanvas);
            // Shape modes with an existing shape prepare an edit here by capturing grab offsets
            // for the element under the cursor and for every existing handle, so the move handler
            // can translate them without a jump.
            if (isDrawing && mStrokeMode != 0 && mStrokeMode != 100)
            {
                isDraging = true;
                preX = location.X;
                preY = location.Y;
                targetElement = Mouse.DirectlyOver as UIElement;
                if (targetElement != null)
                {
                    targetPoint = e.GetPosition(targetElement);
                }
                if (null != button1)
                {
                    this.targetButtonPoint1 = e.GetPosition(button1);
                }
                if (null != button2)
                {
                    this.targetButtonPoint2 = e.GetPosition(button2);
                }
                if (null != button3)
                {
                    this.targetButtonPoint3 = e.GetPosition(button3);
                }
            }
            else
            {
                preX = location.X;
                preY = location.Y;

                // Line modes start the polyline with the press point; if the mouse is released
                // without moving, the up handler discards this point.
                if (mStrokeMode == 0 || mStrokeMode == 100)
                {
                    linepoints.Add((float)location.X);
                    linepoints.Add((float)location.Y);
                }
            }
        }

        private void myCanvas_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                double x = e.GetPosition(myCanvas).X;
                double y = e.GetPosition(myCanvas).Y;

                double dx = Math.Abs(x - preX);
                double dy = Math.Abs(y - preY);
                // Edit mode: the grabbed element follows the cursor and keeps its grab offset;
                // grabbed at 4,3 with the cursor at 120,80, its top-left moves to 116,77.
                if (isDraging && mStrokeMode != 0 && mStrokeMode != 100)
                {
                    Point pageCenter = e.GetPosition(myCanvas);
                    Canvas.SetLeft(targetElement, pageCenter.X - targetPoint.X);
                    Canvas.SetTop(targetElement, pageCenter.Y - targetPoint.Y);

                    // Grabbing the shape body moves every handle by its own offset as well, so
                    // shape and handles translate together and the feature points stay consistent.
                    if (targetElement is Ellipse ||
                        targetElement is Rectangle || targetElement is Polygon)
                    {
                        if (null != button1)
                        {
                            Canvas.SetLeft(button1, pageCenter.X - targetButtonPoint1.X);
                            Canvas.SetTop(button1, pageCenter.Y - targetButtonPoint1.Y);
                        }
                        if (null != button2)
                        {
                            Canvas.SetLeft(button2, pageCenter.X - targetButtonPoint2.X);
                            Canvas.SetTop(button2, pageCenter.Y - targetButtonPoint2.Y);
                        }
                        if (null != button3)
                        {
                            Canvas.SetLeft(button3, pageCenter.X - targetButtonPoint3.X);
                            Canvas.SetTop(button3, pageCenter.Y - targetButtonPoint3.Y);
                        }
                    }
                    else
                    {
                        // Otherwise only the handle whose offset shows the press was on it is
                        // moved; the checks run in order, so the first matching handle wins.
                        if (null != button1 && Math.Abs(this.targetButtonPoint1.X) < PointDiameter && Math.Abs(this.targetButtonPoint1.Y) < PointDiameter)
                        {
                            Canvas.SetLeft(button1, pageCenter.X - targetButtonPoint1.X);
                            Canvas.SetTop(button1, pageCenter.Y - targetButtonPoint1.Y);
                        }
                        else if (null != button2 && Math.Abs(this.targetButtonPoint2.X) < PointDiameter && Math.Abs(this.targetButtonPoint2.Y) < PointDiameter)
                        {
                            Canvas.SetLeft(button2, pageCenter.X - targetButtonPoint2.X);
                            Canvas.SetTop(button2, pageCenter.Y - targetButtonPoint2.Y);
                        }
                        else if (null != button3 && Math.Abs(this.targetButtonPoint3.X) < PointDiameter && Math.Abs(this.targetButtonPoint3.Y) < PointDiameter)
                        {
                            Canvas.SetLeft(button3, pageCenter.X - targetButtonPoint3.X);
                            Canvas.SetTop(button3, pageCenter.Y - targetButtonPoint3.Y);
                        }

                        // After a handle moves, the shape is rebuilt from the handle centres,
                        // which reshapes it instead of translating it.
                        if (dx >= 1 || dy >= 1)
                        {
                            Point p1 = GetPoint(button1);
                            Point p2 = GetPoint(button2);
                            Point p3 = GetPoint(button3);

                            switch (this.mStrokeMode)
                            {
                                case 0:
                                    DrawLine(e);
                                    break;
                                case 1:
                                    DrawCircle(p1, p2);
                                    break;
                                case 2:
                                    DrawRectangle(p1, p2);
                                    break;
                                case 3:
                                    DrawTriangle(p1, p2, p3);
                                    break;
                                case 100:
                                    DrawLine(e);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    preX = x;
                    preY = y;
                }
                else if (dx >= 1 || dy >= 1)
                {
                    preX = x;
                    preY = y;
                    isDrawing = true;
                    Point p2 = e.GetPosition(myCanvas);
                    Point p3 = new Point();
                    switch (this.mStrokeMode)
                    {
                        case 0:
                            DrawLine(e);
                            break;
                        case 1:
                            DrawCircle(location, p2);
                            break;
                        case 2:
                            DrawRectangle(location, p2);
                            break;
                        case 3:
                            p3.X = (location.X + p2.X) / 2;
                            p3.Y = (location.Y + p2.Y) / 2;
                            DrawTriangle(location, p2, p3);
                            break;
                        case 100:
                            DrawLine(e);
                            break;
                        default:
                            break;
                    }
                    // The draw methods create handles only once, so the end handle is moved here
                    // to follow the cursor; targetButtonPoint2 is normally zero at this stage, so
                    // the -5 centres the 10x10 handle on the cursor.
                    if (null != button2)
                    {
                        Point pageCenter = e.GetPosition(myCanvas);
                        Canvas.SetLeft(button2, pageCenter.X - targetButtonPoint2.X - 5);
                        Canvas.SetTop(button2, pageCenter.Y - targetButtonPoint2.Y - 5);
                    }
                    // The third handle follows the midpoint vertex computed above.
                    if (null != button3)
                    {
                        Point pageCenter = e.GetPosition(myCanvas);
                        Canvas.SetLeft(button3, p3.X - 5);
                        Canvas.SetTop(button3, p3.Y - 5);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a handle's centre, i.e. its Canvas position plus half its 10-pixel size, or 0,0
        /// when the handle does not exist.
        /// </summary>
        Point GetPoint(Button btn)
        {
            Point p = new Point();
            if (null == btn)
            {
                return p;
            }
            else
            {
                p.X = Canvas.GetLeft(btn) + 5;
                p.Y = Canvas.GetTop(btn) + 5;
                return p;
            }
        }
        /// <summary>
        /// Appends one segment from the last point to the cursor and advances location, so
        /// consecutive moves form a connected polyline; each segment is also kept in
        /// curStroke.linesList so undo can count it.
        /// </summary>
        private void DrawLine(MouseEventArgs e)
        {
            Line line = new Line();
            line.Stroke = color;
            line.StrokeThickness = width;
            line.X1 = location.X;
            line.Y1 = location.Y;
            line.X2 = e.GetPosition(myCanvas).X;
            line.Y2 = e.GetPosition(myCanvas).Y;
            location = e.GetPosition(myCanvas);
            linepoints.Add((float)e.GetPosition(myCanvas).X);
            linepoints.Add((float)e.GetPosition(myCanvas).Y);
            curStroke.linesList.Add(line);
            myCanvas.Children.Add(line);
        }
        /// <summary>
        /// Creates the rectangle on first use, then sizes it as the bounding box of two opposite
        /// corners given in any order; 50,60 and 10,20 give left 10, top 20, size 40x40. Handles
        /// are created only when missing, so existing ones are not moved here.
        /// </summary>
        private void DrawRectangle(Point pTop, Point pBottom)
        {
            if (pBottom != pTop && rect == null)
            {
                rect = new Rectangle();
                rect.Stroke = color;
                rect.StrokeThickness = width;
                rect.Fill = Brushes.Transparent;
                myCanvas.Children.Add(rect);
            }

            rect.Width = Math.Abs(pBottom.X - pTop.X);
            rect.Height = Math.Abs(pBottom.Y - pTop.Y);
            Canvas.SetLeft(rect, Math.Min(pBottom.X, pTop.X));
            Canvas.SetTop(rect, Math.Min(pBottom.Y, pTop.Y));

            button1 = GetButton(button1, pTop);
            button2 = GetButton(button2, pBottom);
        }
        /// <summary>
        /// Treats p as a point on the rim: the radius is its distance from center and the ellipse
        /// is placed by its bounding box; center 100,100 and p 103,104 give radius 5 and a 10x10
        /// ellipse at 95,95.
        /// </summary>
        private void DrawCircle(Point center, Point p)
        {
            if (p != center && circleRect == null)
            {
                circleRect = new Ellipse();
                circleRect.Stroke = color;
                circleRect.StrokeThickness = width;
                circleRect.Fill = Brushes.Transparent;
                myCanvas.Children.Add(circleRect);
            }

            double pC = (p.X - center.X) * (p.X - center.X);
            double pD = (p.Y - center.Y) * (p.Y - center.Y);
            circleRect.Width = Math.Sqrt(pC + pD) * 2;
            circleRect.Height = Math.Sqrt(pC + pD) * 2;
            Canvas.SetLeft(circleRect, (center.X - (circleRect.Width / 2)));
            Canvas.SetTop(circleRect, (center.Y - (circleRect.Width / 2)));

            button1 = GetButton(button1, center);
            button2 = GetButton(button2, p);
        }
        /// <summary>
        /// Polygon vertices are absolute canvas coordinates, so the Canvas offset is reset to 0 to
        /// undo any whole-shape drag, whose translation the handles, and so the given points,
        /// already carry.
        /// </summary>
        private void DrawTriangle(Point point1, Point point2, Point point3)
        {
            if (point1 != point2 && triangleRect == null)
            {
                triangleRect = new Polygon();
                triangleRect.Stroke = color;
                triangleRect.StrokeThickness = width;
                triangleRect.Fill = Brushes.Transparent;
                myCanvas.Children.Add(triangleRect);
            }
            Canvas.SetLeft(triangleRect, 0);
            Canvas.SetTop(triangleRect, 0);
            triangleRect.Points.Clear();
            triangleRect.Points.Add(point1);
            triangleRect.Points.Add(point2);
            triangleRect.Points.Add(point3);

            button1 = GetButton(button1, point1);
            button2 = GetButton(button2, point2);
            button3 = GetButton(button3, point3);
        }

        /// <summary>
        /// Creates a 10x10 red-bordered handle centred on p and adds it to the canvas when none
        /// exists; an existing handle is returned unchanged and is not repositioned.
        /// </summary>
        Button GetButton(Button button, Point p)
        {
            if (null != button)
            {
                return button;
            }
            else
            {
                button = new Button();
                button.Width = 10;
                button.Height = 10;
                button.BorderBrush = new SolidColorBrush(Colors.Red);
                myCanvas.Children.Add(button);
                button.SetValue(Canvas.LeftProperty, p.X - 5);
                button.SetValue(Canvas.TopProperty, p.Y - 5);
                return button;
            }
        }

        private void myCanvas_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // A click without a qualifying move leaves only the press point in linepoints, which
            // is dropped here.
            if (!isDrawing)
            {
                linepoints.Clear();
            }
            // Edit releases need no action; the edited shape stays on screen until ConfirmShape.
            if (isDraging)
            {
            }
            else
            {
                // Mode 100 turns the finished stroke into a 3D note at once, passing one point
                // array, one colour and one width.
                if (mStrokeMode == 100 && curStroke.linesList.Count > 0)
                {
                    if (isDrawing)
                    {
                        curStroke.SetColorRGB(color.Color.R, color.Color.G, color.Color.B, color.Color.A);
                        ArrayList pointlist = new ArrayList();
                        ArrayList colorlist = new ArrayList();
                        List<int> widthList = new List<int>();
                        pointlist.Add(linepoints.ToArray());
                        colorlist.Add(curStroke.colorArray);
                        widthList.Add((int)width);

                        SThreeDGestureNote gestureNote = new SThreeDGestureNote();

                        mainwin.viewControl.GetParameters().SetIsShowSpacePoint(false);

                       bool isSuccess = gestureNote.Create3DGestureNote(pointlist, colorlist, widthList.ToArray(), mainwin.viewControl.GetNViewer());
                        // Only a successful creation is registered with the shape and measure
                        // managers and produces JSON; either way the canvas and stroke state are
                        // reset afterwards.
                        if (isSuccess)
                        {
                            ElviLio.Base.Native.MeasureManager measureManager = mainwin.viewControl.GetMeasureManager();
                            mainwin.viewControl.NativeShapeManager.AddShape(gestureNote.GetID(), gestureNote);
                            measureManager.Add(gestureNote);
                            xmlValue = mainwin.GetThreeDGestureNoteJsonString(gestureNote.GetGUID());
                        }
                        linepoints.Clear();
                        CreateNewCurStroke();
                        mainwin.viewControl.Refresh();
                        myCanvas.Children.Clear();
                        isDraging = false;
                        isDrawing = false;
                        // 是否正在记录。记录的时候需要做相应的操作录制到宏文件中
                        if (mainwin.GetMeetingUserManager().IsRecord())
                        {
                            CLICMacrosManager macroManager = mainwin.GetMeetingUserManager().GetMacroManager();
                            // The JSON is read from mainwin.gestureNote and emptied after
                            // recording, so one note is recorded at most once.
                            string value = mainwin.gestureNote.xmlValue;
                            if (!string.IsNullOrEmpty(value))
                            {
                                CLICGestureNoteMacro macro = CLICGestureNoteMacro.CreateAddGestureNote(value, false);
                                string tipValue = ControlResource.FindString("gestureNoteMacroAdd");
                                macro.SetDescription(tipValue);
                                macroManager.Record(macro);
                            }
                            mainwin.gestureNote.xmlValue = "";
                        }
                    }
                }
                else if (mStrokeMode == 0 && curStroke.linesList.Count > 0)
                {
                    if (isDrawing)
                    {
                        // A fresh colour array for each stroke, so the entry stored for this
                        // stroke is not the same array object as earlier entries.
                        curStroke.colorArray = new float[4];
                        curStroke.SetColorRGB(color.Color.R, color.Color.G, color.Color.B, color.Color.A);
                        curStroke.linePointsArrayList.Add(linepoints.ToArray());
                        curStroke.lineColorsArrayList.Add(curStroke.colorArray);
                        curStroke.lineWidthList.Add((int)width);
                        curStroke.lineCountList.Add(curStroke.linesList.Count);

                        // A new segment list for the next stroke; the Lines already drawn stay on
                        // the canvas.
                        curStroke.linesList = new List<Line>();
                        linepoints.Clear();
                        isDraging = false;
                        isDrawing = false;
                    }
                }
            }
        }

        /// <summary>
        /// Converts what is on the canvas into one 3D note: all pending mode-0 strokes, or the
        /// current shape rebuilt from handle centres with the shape's own stroke colour and
        /// thickness. With nothing to convert it returns without resetting anything; otherwise it
        /// resets all drawing state whether or not creation succeeded.
        /// </summary>
        public void ConfirmShape()
        {
            ArrayList pointlist = new ArrayList();
            ArrayList colorlist = new ArrayList();
            List<int> widthList = new List<int>();
            switch (this.mStrokeMode)
            {
                case 0:
                    // Mode 0 passes curStroke's own lists by reference, not copies.
                    pointlist = curStroke.linePointsArrayList;
                    colorlist = curStroke.lineColorsArrayList;
                    widthList = curStroke.lineWidthList;
                    linepoints.Clear();
                    curStroke.lineCountList.Clear();
                    break;
                case 1:
                    if (circleRect != null)
                    {
                        SolidColorBrush sb = (SolidColorBrush)circleRect.Stroke;
                        curStroke.SetColorRGB(sb.Color.R, sb.Color.G, sb.Color.B, sb.Color.A);

                        curStroke.width = (int)circleRect.StrokeThickness;
                        pointlist = GetCircleFeaturePoints();
                        colorlist.Add(curStroke.colorArray);
                        widthList.Add(curStroke.width);
                    }
                    break;
                case 2:
                    if (rect != null)
                    {
                        SolidColorBrush sb = (SolidColorBrush)rect.Stroke;
                        curStroke.SetColorRGB(sb.Color.R, sb.Color.G, sb.Color.B, sb.Color.A);

                        curStroke.width = (int)rect.StrokeThickness;
                        pointlist = GetRectFeaturePoints();
                        colorlist.Add(curStroke.colorArray);
                        widthList.Add(curStroke.width);
                    }
                    break;
                case 3:
                    if (triangleRect != null)
                    {
                        SolidColorBrush sb = (SolidColorBrush)triangleRect.Stroke;
                        curStroke.SetColorRGB(sb.Color.R, sb.Color.G, sb.Color.B, sb.Color.A);

                        curStroke.width = (int)triangleRect.StrokeThickness;
                        pointlist = GetTriangleFeaturePoints();
                        colorlist.Add(curStroke.colorArray);
                        widthList.Add(curStroke.width);
                    }
                    break;
                default:
                    break;
            }
            if (pointlist == null || pointlist.Count == 0 || widthList.Count == 0)
            {
                return;
            }
            SThreeDGestureNote gestureNote = new SThreeDGestureNote();

            mainwin.viewControl.GetParameters().SetIsShowSpacePoint(true);

            bool isSuccess = gestureNote.Create3DGestureNote(pointlist, colorlist, widthList.ToArray(), mainwin.viewControl.GetNViewer());
            if (isSuccess)
            {
                    ElviLio.Base.Native.MeasureManager measureManager = mainwin.viewControl.GetMeasureManager();
                mainwin.viewControl.NativeShapeManager.AddShape(gestureNote.GetID(), gestureNote);
                measureManager.Add(gestureNote);
                xmlValue = mainwin.GetThreeDGestureNoteJsonString(gestureNote.GetGUID());
                
                OcxHelper.OperationChangedEndEvent(gestureNote.GetGUID().ToString(), "Gesture", "Add", true);
            }

            rect = null;
            circleRect = null;
            triangleRect = null;
            button1 = null;
            button2 = null;
            button3 = null;
            targetButtonPoint1 = new Point();
            targetButtonPoint2 = new Point();
            targetButtonPoint3 = new Point();
            CreateNewCurStroke();
            mainwin.viewControl.Refresh();
            myCanvas.Children.Clear();
            isDraging = false;
            isDrawing = false;

            // Recording starts on a new thread, but RecordMessage moves its work back onto the
            // window's dispatcher thread.
            Thread thread = new Thread(RecordMessage);
            thread.Start();
        }

        /// <summary>
        /// Dispatcher.Invoke blocks this thread until the action runs; it records an add macro with
        /// the flag true, where mode 100 passes false, then empties xmlValue.
        /// </summary>
        public void RecordMessage()
        {
            mainwin.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                if (mainwin.GetMeetingUserManager().IsRecord())
                {
                    CLICMacrosManager macroManager = mainwin.GetMeetingUserManager().GetMacroManager();
                    string value = mainwin.gestureNote.xmlValue;
                    if (!string.IsNullOrEmpty(value))
                    {
                        CLICGestureNoteMacro macro = CLICGestureNoteMacro.CreateAddGestureNote(value, true);
                        string tipValue = ControlResource.FindString("gestureNoteMacroAdd");
                        macro.SetDescription(tipValue);
                        macroManager.Record(macro);
                    }
                    mainwin.gestureNote.xmlValue = "";
                }
            }));
        }

        /// <summary>
        /// Brushes are DependencyObjects, whose equality is by reference, so a different brush of
        /// the same colour still counts as a change. Only the live shape is recoloured; freehand
        /// Lines already drawn keep their brush, though a mode-0 stroke stores whatever color holds
        /// when it is released.
        /// </summary>
        public void ChangeShapeColor(SolidColorBrush shapeColor)
        {
            if (!this.color.Equals(shapeColor))
            {
                this.color = shapeColor;
                if (isDrawing)
                {
                    switch (this.mStrokeMode)
                    {
                        case 1:
                            if (circleRect != null)
                            {
                                circleRect.Stroke = color;
                            }
                            break;
                        case 2:
                            if (rect != null)
                            {
                                rect.Stroke = color;
                            }
                            break;
                        case 3:
                            if (triangleRect != null)
                            {
                                triangleRect.Stroke = color;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// 撤销上一个手势笔记
        /// </summary>
        public void BackUpShape()
        {
            button1 = null;
            button2 = null;
            button3 = null;
            this.targetButtonPoint1 = new Point();
            this.targetButtonPoint2 = new Point();
            this.targetButtonPoint3 = new Point();

            this.isDraging = false;
            this.isDrawing = false;

            switch (this.mStrokeMode)
            {
                case 0:
                    // With no committed stroke there is nothing to undo.
                    if (curStroke.lineCountList.Count == 0 || curStroke.linePointsArrayList.Count == 0 || curStroke.lineColorsArrayList.Count == 0)
                    {
                        return;
                    }
                    // Relies on the canvas holding committed segment Lines in order, so the last
                    // stroke occupies the children just before the running total; counts 3 and 5
                    // remove 5 children starting at index 3.
                    int pCount = 0;
                    for (int i = 0; i < curStroke.lineCountList.Count; i++)
                    {
                        pCount += curStroke.lineCountList[i];
                    }
                    myCanvas.Children.RemoveRange(pCount - curStroke.lineCountList.LastOrDefault(), curStroke.lineCountList.LastOrDefault());

                    // All four per-stroke lists are trimmed together to keep them parallel.
                    curStroke.lineCountList.RemoveAt(curStroke.lineCountList.Count - 1);
                    curStroke.linePointsArrayList.RemoveAt(curStroke.linePointsArrayList.Count - 1);
                    curStroke.lineColorsArrayList.RemoveAt(curStroke.lineColorsArrayList.Count - 1);
                    curStroke.lineWidthList.RemoveAt(curStroke.lineWidthList.Count - 1);
                    break;
                case 1:
                    // Clearing the canvas also removes the handles, matching the handle fields
                    // nulled above.
                    circleRect = null;
                    myCanvas.Children.Clear();
                    break;
                case 2:
                    rect = null;
                    myCanvas.Children.Clear();
                    break;
                case 3:
                    triangleRect = null;
                    myCanvas.Children.Clear();
                    break;
                default:
                    break;
            }
        }

        private void CreateNewCurStroke()
        {
            curStroke = new SGestureStroke();
        }

        /// <summary>
        /// 获取圆特征点
        /// </summary>
        /// <returns></returns>
        private ArrayList GetCircleFeaturePoints()
        {
            if (circleRect != null)
            {
                ArrayList arPoints = new ArrayList();
                List<float> points = new List<float>();

                Point pO = GetPoint(button1);
                Point pR = GetPoint(button2);
                double r = Math.Sqrt(Math.Abs((pO.X - pR.X) * (pO.X - pR.X)) + (pO.Y - pR.Y) * (pO.Y - pR.Y));
                for (int i = 0; i <= 360; i = i + PointDiameter)
                {
                    double x = pO.X + r * Math.Cos(i * Math.PI / 180.0);
                    double y = pO.Y + r * Math.Sin(i * Math.PI / 180.0);
                    points.Add((float)x);
                    points.Add((float)y);
                }
                // Each array in the list is one polyline, the same format that mode 0 builds per
                // stroke.
                arPoints.Add(points.ToArray());
                return arPoints;
            }
            return null;
        }
        /// <summary>
        /// 获取矩形特征点
        /// </summary>
        /// <returns></returns>
        private ArrayList GetRectFeaturePoints()
        {
            if (rect != null)
            {
                ArrayList arPoints = new ArrayList();
                List<float> points = new List<float>();

                Point pL = GetPoint(button1);
                Point pR = GetPoint(button2);
                Point pLR = new Point(pR.X, pL.Y);
                Point pRL = new Point(pL.X, pR.Y);

                points.Add((float)pL.X);
                points.Add((float)pL.Y);
                points.Add((float)pLR.X);
                points.Add((float)pLR.Y);
                points.Add((float)pR.X);
                points.Add((float)pR.Y);
                points.Add((float)pRL.X);
                points.Add((float)pRL.Y);
                points.Add((float)pL.X);
                points.Add((float)pL.Y);
                arPoints.Add(points.ToArray());
                return arPoints;
            }
            return null;
        }
        /// <summary>
        /// 获取三角形特征点
        /// </summary>
        /// <returns></returns>
        private ArrayList GetTriangleFeaturePoints()
        {
            if (triangleRect != null)
            {
                ArrayList arPoints = new ArrayList();
                List<float> points = new List<float>();

                Point pT = GetPoint(button1);
                Point pL = GetPoint(button2);
                Point pR = GetPoint(button3);

                points.Add((float)pT.X);
                points.Add((float)pT.Y);
                points.Add((float)pL.X);
                points.Add((float)pL.Y);
                points.Add((float)pR.X);
                points.Add((float)pR.Y);
                points.Add((float)pT.X);
                points.Add((float)pT.Y);
                arPoints.Add(points.ToArray());
                return arPoints;
            }
            return null;
        }

        /// <summary>
        /// 清空画布手势绘制的笔记
        /// </summary>
        public void ClearMyCanvas()
        {
            button1 = null;
            button2 = null;
            button3 = null;
            targetButtonPoint1 = new Point();
            targetButtonPoint2 = new Point();
            targetButtonPoint3 = new Point();

            isDraging = false;
            isDrawing = false;

            rect = null;
            circleRect = null;
            triangleRect = null;
            linepoints.Clear();
            CreateNewCurStroke();
            myCanvas.Children.Clear();

        }

        /// <summary>
        /// 是否正在画手势
        /// </summary>
        /// <returns></returns>
        public bool isDrawShape()
        {
            if (rect != null || circleRect != null || triangleRect != null || curStroke.linePointsArrayList.Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
