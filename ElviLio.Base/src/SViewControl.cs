/*
 * Wraps a native 3D viewer in a WPF control. The Loaded handler creates the viewer. The WPF and
 * WinForms input handlers turn mouse, wheel and touch input into the viewer's one- and two-point
 * OperaDown/OperaMove/OperaUp gestures, and picks keep a Selector in step. OpenFile, CloseFile and
 * SnapShot drive reading, teardown and capture. Most viewer calls run under LockThis, which the
 * draw handler only tries to take. Refresh never draws; it refills a frame budget that a 10 ms
 * dispatcher timer spends through RenderFrame, unless the active-stereo child renders instead.
 * Load, read and restore notices reach the host later, on the UI thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using AnimationDesignerCLI;
using ElviLio.Base;
using ElviLio.Base.AnimationPath;
using ElviLio.Base.GeometryModel;
using ElviLio.Base.Group;
using ElviLio.Base.HotSpot;
using ElviLio.Base.Layer;
using ElviLio.Base.Loader;
using ElviLio.Base.MeasureCommand;
using ElviLio.Base.ModelView;
using ElviLio.Base.Native;
using ElviLio.Base.NoteCommand;
using ElviLio.Base.Utils;
using ElviLio.Base.RenderContextProviders;
using ElviLio.SViewExtension.HotSpot;
using ElviLio.SViewExtension.UserDefinedAttribute;
using M3DCLI;
using SyriNex;
using System.Threading;
using System.Windows.Interop;
using ElviLio.Base.Extern;
using System.Runtime.InteropServices;
using netoaster;
using System.Windows.Threading;
using System.Windows.Forms.Integration;
using ElviLio.SViewExtension;
using UnDoCLI;
using Log4N;
using Rect = System.Windows.Rect;

namespace ElviLio.Base
{
    /// <summary>
    /// Product level held by the VersionType property; the backing field starts at SVIEWLITE.
    /// </summary>
    public enum VersionType
    {
        SVIEWLITE,
        SVIEWENGINEER,
        SVIEWDESIGNER,
        SVIEWADMIN,
        // The level of a menu item that names no PermissionClass: shown at every level.
        SEED_VERSION_FULL = SVIEWLITE
    }

    /// <summary>
    /// Values start at 1, so the zero an uninitialized PermissionType field holds matches none of
    /// the named members.
    /// </summary>
    public enum PermissionType
    {
        SHOW_BOX = 1,
        SING_MODEL,
        STAND_ANALYSIS,
        PRINT
    }

    /// <summary>
    /// Host-facing event signatures; the mouse ones carry control-relative coordinates already
    /// turned into text with float.ToString().
    /// </summary>
    public delegate void SViewBase_Loaded(object sender, RoutedEventArgs routedEventArgs);

    public delegate void SViewBase_FileLoadBegin(object sender, EventArgs eventArgs);

    public delegate void SViewBase_FileLoading(object sender, EventArgs eventArgs);

    public delegate void SViewBase_FileLoadEnd(object sender, string loadEndEventInfo);

    /// <summary>
    /// Raised through FileLoadFinished about 100 ms after the call, on the UI thread, with the
    /// arguments captured at call time.
    /// </summary>
    public delegate void SViewBase_FileLoadFinished(object sender, int viewID, string fileUri, string modelID);

    /// <summary>
    /// Despite the name, LeftMouseDownEvent is raised when the left button is released, after any
    /// click selection.
    /// </summary>
    public delegate void SViewBase_LeftMouseDown(object sender, string mouseX, string mouseY);

    /// <summary>
    /// RightMouseDownEvent is likewise raised on release of the right button, and only when no left
    /// or middle gesture was started.
    /// </summary>
    public delegate void SViewBase_RightMouseDown(object sender, string mouseX, string mouseY);

    public delegate void SViewBase_RestoreView(object sender, EventArgs eventArgs);

    public delegate void SViewBase_FullScreen(bool isFullScreen);

    public delegate void SViewBase_LeftMouseDoubleClick(object sender, string mouseX, string mouseY);

    public delegate void SViewBase_RightMouseDoubleClick(object sender, string mouseX, string mouseY);

    public delegate void SViewBase_MiddleMouseDoubleClick(object sender, string mouseX, string mouseY);

    public delegate void SViewBase_ReadEndEventHandler(object sender, string fileName);

    public delegate void SViewBase_CreateCompNameBeginHandler(object sender);

    public delegate void SViewBase_CreateSerilNumberBeginHandler(object sender);

    public delegate void SViewBase_CreateMeasureEndHandler(object sender, string strGUID);

    public delegate void SViewBase_PlayBeginHandler(object sender, int iProcessID, int iStepID);

    public partial class SViewControl : UserControl, IDisposable
    {
        private PermissionType _permissionType;
        private bool _isDesigner;
        /// <summary>
        /// True only while a wheel step is being applied inside one of the wheel handlers.
        /// </summary>
        private bool m_isMouseWheeling;
        private ElviLio.SViewExtension.Clipboard clipboard;
        private CCLISimulationAnimationManager m_pCLISAManager;
        private CCLIAnimationAPI m_pCLIAnimationAPI;
        /// <summary>
        /// Position of the last successful click selection, in control pixels.
        /// </summary>
        private float mouseDownLoactionX;
        private float mouseDownLoactionY;
        private SImage simage;
        /// <summary>
        /// Kept in a field so the delegate handed to native code stays reachable for as long as the
        /// control lives.
        /// </summary>
        private CLIModelSelectedCB modelSelectedCB;
        private AsynReader _asynReader;
        private bool _isWheelPressing;
        /// <summary>
        /// Distance below which a pointer move counts as no move; at 1e-5 pixels it amounts to a
        /// same-position test.
        /// </summary>
        private const float TOLERANCE = 1e-05f;
        private Viewer _nViewer;
        private MouseHover _mouseHover;
        private bool _isMouseWheelStop;
        /// <summary>
        /// Red marker shown at the pressed 3D point while a left drag moves the view; every mouse
        /// up hides it.
        /// </summary>
        private SPoint _rotationPoint;
        /// <summary>
        /// Second red marker, placed at the 3D point under the cursor by the wheel handlers outside
        /// designer mode.
        /// </summary>
        private SPoint _rotationPoint1;
        /// <summary>
        /// Held for the same reason as modelSelectedCB: native code keeps a pointer to it.
        /// </summary>
        private CLIRefreshCB refreshCB;
        /// <summary>
        /// Rubber-band rectangle on the canvas during a Ctrl frame selection; null when none is
        /// shown.
        /// </summary>
        private Rectangle rect;
        /// <summary>
        /// Start corner and current corner of the frame selection, in control pixels.
        /// </summary>
        private Point _firstLocation;
        private Point _endLocation;
        /// <summary>
        /// Record which buttons were down at the last press, so mouse up can tell that one button
        /// of a chord was released.
        /// </summary>
        private bool _bLeftBtnDown;
        private bool _bRightBtnDown;
        /// <summary>
        /// Set on a mouse up in mouse style 2 when the middle button is still held and the left or
        /// right button was released. In designer mode with style 2 the wheel only zooms while this
        /// is true, and every mouse up clears it first.
        /// </summary>
        private bool _bZoom;
        private float rotationX;
        private float rotationY;
        /// <summary>
        /// 3D point under the cursor at left press; the rotation marker is drawn there during the
        /// drag.
        /// </summary>
        private Vector3 rotationPointPosition;
        private bool multipleFrameSelect;
        private string readFilePath;
        private string strHTXDFilePath;
        private string _openFilePath;
        private bool _disposed;
        private AnimationPlayer _animationPlayer;
        private AnimationManager _animationManager;
        private bool _singleClickFlag;
        private bool _touchDown;
        private const int TOUCH_NORMAL = 0;
        private const int TOUCH_ROTATE = 1;
        private const int TOUCH_TRANSLATION = 2;
        private const int TOUCH_ZOOM = 3;
        private const int TOUCH_SELECT = 5;
        private Selector selector;
        private SCommandManager _commandManage;
        private MeasureCommandManager _measureCommandManager;
        private NoteCommandManager _noteCommandManager;
        private HotSpotCommandManager _hotSpotCommandManager;
        private NativeShapeManager _nativeShapeManager;
        private ElviLio.Base.GeometryModel.GeometryModelManager _geoModelManager;
        private ElviLio.Base.AnimationPath.PathManager _pathManager;
        private ElviLio.Base.Native.MeasureManager _measureManager;
        private ElviLio.Base.NoteCommand.NoteManager _noteManager;
        private WalkThroughManager walkThroughManager;
        private ElviLio.Base.Utils.MemoryDetector _memoryDetector;
        private ElviLio.Base.Loader.CommucatorManager _commucatorManager;
        private ElviLio.Base.Layer.SLayerManager _layerManager;
        private SModelViewManager _modelViewManager;
        private SceneLoader _sceneLoader;
        private MacroRecorder macroRecorder;
        private bool isFilterTouchEvent;
        private bool isLoaded;
        private bool renderEnabled;
        private System.Threading.Thread renderThread;
        private SPoint IndicatorPoint;
        private bool bIsActiveStereoMod;
        private VersionType _versionType = VersionType.SVIEWLITE;
        /// <summary>
        /// Active touches keyed by touch device ID; the count chooses one- or two-finger handling.
        /// </summary>
        private readonly Dictionary<int, TouchPoint> _touchPoints = new Dictionary<int, TouchPoint>();
        private bool _isPreSelect = true;
        /// <summary>
        /// Slot 0 marks a left gesture, slot 1 a middle two-point gesture, slot 2 a right press. A
        /// slot is 1 from the press that started it until mouse up resets all three.
        /// </summary>
        private readonly int[] _mouseState = new int[3];
        private bool _hasControlAuthority = true;
        private Brush[] brushes = new Brush[] { Brushes.PeachPuff, Brushes.LightBlue, Brushes.SeaGreen, Brushes.Sienna };
        private System.Timers.Timer mouseHoverTimer = new System.Timers.Timer();
        /// <summary>
        /// Text carried from FireLoadEndEvent to its delayed raise, cleared once it has been
        /// delivered.
        /// </summary>
        private string loadEndEventInfo = "";
        /// <summary>
        /// Shared coordinate buffer for the viewer's gesture calls, laid out as x0,y0,x1,y1; only
        /// the first four slots are written here.
        /// </summary>
        private readonly float[] _touchPnts = new float[10];
        /// <summary>
        /// Mode sent with one-point and middle-drag moves. It starts at 1, the same value as
        /// TOUCH_ROTATE, and SetOperaType changes it.
        /// </summary>
        private int _operaType = 1;

        /// <summary>
        /// Builds the active-stereo WinForms child up front and switches rendering to FBO,
        /// overriding the DIBSection default of the dependency property. The native viewer itself
        /// is created later, in the Loaded handler.
        /// </summary>
        public SViewControl()
        {
            InitializeComponent();
            windowsFormsHost.Child = new ActiveStereoControl();
            windowsFormsHost.SizeChanged += WindowsFormsHost_SizeChanged;
            RenderContextType = RenderContextType.FBO;
            Unloaded += OpenGLControl_Unloaded;
            Loaded += OpenGLControl_Loaded;
            // Both parameter sets get a back-reference to this control.
            _parameters = new SViewParameters(this);
            _designerParameters = new SViewDesignerParameters(this);
        }

        private void WindowsFormsHost_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        /// <summary>
        /// Stops the wheel timer, then releases the file and viewer through the same path as the
        /// first step of Destory.
        /// </summary>
        ~SViewControl()
        {
            _mouseWheelTimer.Stop();
            _mouseWheelTimer = null;
            Dispose(false);
        }

        /// <summary>
        /// Number of frames Refresh grants; IsNeedRedraw and IsNeedDelaydraw spend it.
        /// </summary>
        private static long FRAME_BUFFER_COUNT = 5;

        public VersionType VersionType
        {
            get => _versionType;
            set => _versionType = value;
        }

        public PermissionType PermissionType
        {
            get => _permissionType;
            set => _permissionType = value;
        }

        public bool IsDesigner
        {
            get => _isDesigner;
            set => _isDesigner = value;
        }

        public bool IsMouseWheeling
        {
            get => m_isMouseWheeling;
            set => m_isMouseWheeling = value;
        }

        public ElviLio.SViewExtension.Clipboard Clipboard
        {
            get
            {
                if (clipboard == null)
                {
                    clipboard = new ElviLio.SViewExtension.Clipboard();
                }

                return clipboard;
            }
        }

        public CCLISimulationAnimationManager SAManager
        {
            get
            {
                if (m_pCLISAManager == null)
                {
                    m_pCLISAManager = new CCLISimulationAnimationManager();
                }
                return m_pCLISAManager;
            }
        }

        /// <summary>
        /// Rebinds the animation API to the simulation manager on every access, not only when it is
        /// first created.
        /// </summary>
        public CCLIAnimationAPI AnimationAPI
        {
            get
            {
                if (m_pCLIAnimationAPI == null)
                {
                    m_pCLIAnimationAPI = new CCLIAnimationAPI();
                }
                m_pCLIAnimationAPI.SetSAManager(SAManager);
                return m_pCLIAnimationAPI;
            }
        }

        /// <summary>
        /// Stores the type in the user parameters and pushes it to the viewer; always returns true.
        /// </summary>
        public bool SetDefaultViewPerpectiveType(int defaultViewType)
        {
            var result = true;
            GetParameters().DefaultViewType = defaultViewType;
            SWalkthroughHandler.SetDefaultViewType(_nViewer, defaultViewType);
            Refresh();
            return result;
        }

        /// <summary>
        /// Writes the direction into both parameter sets, under different property names, before
        /// telling the viewer; always returns true.
        /// </summary>
        public bool SetDefaultModelDirection(int modelDirection)
        {
            var result = true;
            var designerParameters = GetDesignerParameters();
            if (designerParameters != null)
            {
                designerParameters.DefaultModelDirection = modelDirection;
            }
            var systemParameters = GetParameters();
            if (systemParameters != null)
            {
                systemParameters.SetUpdirection = modelDirection;
            }
            SWalkthroughHandler.SetUpDirection(_nViewer, modelDirection);
            Refresh();
            return result;
        }

        /// <summary>
        /// Runs once per viewer: a second call finds _nViewer set and returns. The viewer is
        /// created first and the WPF input, draw and size handlers are attached afterwards, only
        /// here.
        /// </summary>
        private void InitViewer()
        {
            LogHelper.WriteLog("InitViewer");
            lock (LockThis)
            {
                if (_nViewer != null)
                {
                    return;
                }

                SViewParameters.InitSystemInfo();

                //初始化M3DViewer
                Create();

                //for empty snapshot
                simage = ModelManager.CreateImage();

                // Each handler attached below calls into _nViewer, so they are hooked up only
                // after Create has made it.
                OpenGLInitialized += InitializeNativeView;
                OpenGLDraw += SViewBaseControlOpenGlDraw;
                MouseDown += SViewBaseControlMouseDown;
                MouseMove += SViewBaseControlMouseMove;
                MouseUp += SViewBaseControlMouseUp;
                MouseWheel += SViewBaseControlMouseWheel;
                MouseDoubleClick += SViewBaseControlMouseDouble;
                TouchDown += SViewBaseControlTouchDown;
                TouchMove += SViewBaseControlTouchMove;
                TouchUp += SViewBaseControlTouchUp;
                KeyDown += SViewBaseControlKeyDown;
                SizeChanged += SViewBaseControlResize;

                // Sizes the renderer to the current layout size; this also assigns Width and
                // Height.
                Resize(ActualWidth, ActualHeight);

                //默认是3D，不改变状态情况下就不用设置
                PickShapeType = 4;

                //默认是B-Rep
                PickGeoType = 0;

                // Wheel-stop timer: SendMoving restarts it, and the tick 500 ms later clears the
                // stop mark.
                _mouseWheelTimer.Interval = TimeSpan.FromMilliseconds(500);
                _mouseWheelTimer.Tick += MouseWheel_Tick;

                _mouseState[0] = 0;
                _mouseState[1] = 0;
                _mouseState[2] = 0;

                //调用本地的读取参数函数
                GetParameters().Load();
                GetDesignerParameters().Load();
                _animationPlayer = new AnimationPlayer(this);
                _animationManager = new AnimationManager(this);

                // The callback is stored in a field before it is passed to native code, so it is
                // not collected while native code can still call it.
                modelSelectedCB = SelectShapeCB;
                GetNViewer().SetModelSelectedCB(modelSelectedCB);
                GC.KeepAlive(modelSelectedCB);

                // ControlLoadedEvent is raised with null arguments once the viewer and its helpers
                // exist.
                FireBaseLoaded(this, null);
                // The viewer reports file-open completion through OpenFileFinishCB and the
                // engine's load start through FireLoadingEvent.
                GetNViewer().OpenFileFinishEvent += OpenFileFinishCB;
                GetNViewer().GetCallbackManager().BeginLoadEvent += FireLoadingEvent;
            }
        }
        /// <summary>
        /// Native selection callback. The ID is looked up in the shape cache; a known shape is
        /// added to the Selector and an unknown one clears it.
        /// </summary>
        private void SelectShapeCB(int modelId, bool selected)
        {
            var shape = NativeShapeManager.GetShape((ulong)modelId);
            if (shape != null)
            {
                Selector.AddShape(shape);
            }
            else
            {
                Selector.Clear();
            }
        }

        /// <summary>
        /// Collects the MAC address of every IP-enabled network adapter through WMI and passes the
        /// list to the license manager. With no such adapter, the license manager is not called.
        /// </summary>
        private void InitLicManager()
        {
            ArrayList macArray = new ArrayList(1);
            System.Management.ManagementObjectSearcher mos = new System.Management.ManagementObjectSearcher("select * from Win32_NetworkAdapterConfiguration");
            foreach (System.Management.ManagementObject cMo in mos.Get())
            {
                //if we are using the TCP/IP network
                if ((System.Convert.ToBoolean(cMo["ipEnabled"]) == true))
                {
                    string mac = cMo["MACAddress"].ToString(); //string returned
                    macArray.Add(mac);
                }
            }
            if (macArray.Count > 0)
            {
                SLicenseManager.SetMacs((string[])macArray.ToArray(typeof(string)));
            }
        }

        /// <summary>
        ///  SView2.0接口,变更相机中心显示整个场景
        /// </summary>
        public void FocusScene()
        {
            lock (LockThis)
            {
                if (_nViewer != null)
                {
                    _nViewer.FocusScene();
                    Refresh();
                }
            }
        }


        /// <summary>
        /// Created on demand; CloseFile drops it, so the next read gets a fresh reader.
        /// </summary>
        public AsynReader AsynReader
        {
            get
            {
                if (_asynReader == null)
                    _asynReader = new AsynReader(this);

                return _asynReader;
            }
            set => _asynReader = value;
        }

        public void AsynLoadFile(string filePath)
        {
            AsynReader.LoadFile(filePath);
        }

        public void SViewBaseControlKeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Copies the first two touches, in dictionary enumeration order, into x0,y0,x1,y1 of
        /// _touchPnts. A third or later touch is ignored.
        /// </summary>
        private void GetTouchPoints()
        {
            var isFirst = true;
            foreach (var touchPoint in _touchPoints.Keys)
            {
                if (isFirst)
                {
                    _touchPnts[0] = (float)_touchPoints[touchPoint].Position.X;
                    _touchPnts[1] = (float)_touchPoints[touchPoint].Position.Y;
                    isFirst = false;
                }
                else
                {
                    _touchPnts[2] = (float)_touchPoints[touchPoint].Position.X;
                    _touchPnts[3] = (float)_touchPoints[touchPoint].Position.Y;
                    break;
                }
            }
        }

        /// <summary>
        /// Registers the touch and starts a viewer gesture: two or more fingers start a two-point
        /// gesture, and a single finger starts a one-point gesture.
        /// </summary>
        private void SViewBaseControlTouchDown(object sender, TouchEventArgs e)
        {
            lock (LockThis)
            {
                var touchPoint = e.GetTouchPoint(this);
                _touchPoints[e.TouchDevice.Id] = touchPoint;

                // Remembered so that TouchMove can drop events that did not move.
                _lastMousePosition = new Point(GetTouchControlX(e), GetTouchControlY(e));

                if (_touchPoints.Count >= 2)
                {
                    //双指操作
                    GetTouchPoints();

                    _nViewer.OperaDown(_touchPnts, 2);
                    _touchDown = true;
                    _singleClickFlag = false;
                }
                else if (_touchPoints.Count == 1)
                {
                    //单指操作
                    _touchPnts[0] = GetTouchControlX(e);
                    _touchPnts[1] = GetTouchControlY(e);

                    _nViewer.OperaDown(_touchPnts, 1);

                    _touchDown = true;
                    _singleClickFlag = true;
                }

                //需要调用使用设置的沿固定旋转中心点
                if (IsDesignatedRotation)
                {
                    // With designated rotation, the rotation center follows each touch-down point.
                    // Holding Alt or using look-around mode passes 1 as the fixed-head flag.
                    _nViewer.SetRotationCenter(GetTouchControlX(e), GetTouchControlY(e), IsFixHeadRotate());
                }
            }
        }

        /// <summary>
        /// Updates the touch and forwards a move. Two fingers move as mode 0; one finger uses the
        /// current _operaType. A repeat of the last position is dropped before reaching the viewer.
        /// </summary>
        private void SViewBaseControlTouchMove(object sender, TouchEventArgs e)
        {
            lock (LockThis)
            {
                var touchPoint = e.GetTouchPoint(this);
                _touchPoints[e.TouchDevice.Id] = touchPoint;

                if (_touchDown)
                {
                    // The comparison uses the position of the touch that raised this event, so a
                    // still finger's repeated reports are skipped.
                    if (Math.Abs(_lastMousePosition.X - GetTouchControlX(e)) < TOLERANCE &&
                        Math.Abs(_lastMousePosition.Y - GetTouchControlY(e)) < TOLERANCE)
                    {
                        return;
                    }

                    if (_touchPoints.Count >= 2)
                    {
                        //双指操作
                        GetTouchPoints();

                        _nViewer.OperaMove(_touchPnts, 2, 0);
                    }
                    else if (_touchPoints.Count == 1)
                    {
                        //单指操作
                        _touchPnts[0] = GetTouchControlX(e);
                        _touchPnts[1] = GetTouchControlY(e);

                        _nViewer.OperaMove(_touchPnts, 1, _operaType);
                    }

                    _lastMousePosition = new Point(GetTouchControlX(e), GetTouchControlY(e));
                }

                // A redraw is requested even for dropped moves.
                Refresh();
            }
        }

        /// <summary>
        /// Each lifted finger ends the gesture as a one-point up at its own position and then picks
        /// at that point, so every lift can change or clear the selection.
        /// </summary>
        private void SViewBaseControlTouchUp(object sender, TouchEventArgs e)
        {
            lock (LockThis)
            {
                var touchPoint = e.GetTouchPoint(this);
                // The entry is overwritten and then removed, so the dictionary no longer holds
                // this device afterwards.
                _touchPoints[e.TouchDevice.Id] = touchPoint;
                _touchPoints.Remove(e.TouchDevice.Id);

                _touchPnts[0] = GetTouchControlX(e);
                _touchPnts[1] = GetTouchControlY(e);

                _nViewer.OperaUp(_touchPnts, 1);
                _touchDown = false;

                SelectShape(GetTouchControlX(e), GetTouchControlY(e), PickShapeType, PickGeoType);

                Refresh();
            }
        }

        /// <summary>
        /// Time of the last middle press; two presses less than 500 ms apart raise
        /// MiddleMouseDoubleClickEvent.
        /// </summary>
        private System.DateTime _previousMiddleButtonDownTime = DateTime.Now;
        public const string ControlVersion = "1.1.2";

        public bool IsSelectByColor
        {
            get => isSelectByColor;
            set => isSelectByColor = value;
        }

        public bool IsSelectByName
        {
            get => isSelectByName;
            set => isSelectByName = value;
        }

        /// <summary>
        /// Frame selection is driven by the Ctrl key: the getter is true only while either Ctrl key
        /// is held and no measure command is active.
        /// </summary>
        public bool IsFrameSelect
        {
            get
            {
                if (GetMeasureCommandManager().GetCurrentCommand() != null)
                {
                    return false;
                }
                return Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
            }
            set => _IsFrameSelect = value;
        }

        /// <summary>
        /// When true, WPF presses, touches and wheel steps move the viewer's rotation center to the
        /// pointer.
        /// </summary>
        public bool IsDesignatedRotation = true;

        /// <summary>
        /// Fixed-head flag passed with SetRotationCenter: 1 while either Alt key is held or
        /// look-around mode is on, otherwise 0.
        /// </summary>
        private int IsFixHeadRotate()
        {
            int d2 = 0;
            if (Keyboard.IsKeyDown(Key.LeftAlt) == true ||
                Keyboard.IsKeyDown(Key.RightAlt) == true || lookaround)
            {
                d2 = 1;
            }
            return d2;
        }

        //设计属性
        private M3DCLI.SShape _priShape;
        private int selectTime = 0;
        /// <summary>
        /// When true, a click adds to the current selection instead of replacing it.
        /// </summary>
        public bool IsMultiSelect = false;
        protected bool _IsFrameSelect = false;
        private bool isSelectByColor;
        private bool isSelectByName;

        /// <summary>
        /// Hover highlighting needs both this control's flag and the PreSelect user parameter.
        /// </summary>
        public bool IsPreSelect
        {
            get => _isPreSelect && GetParameters().PreSelect;
            set => _isPreSelect = value;
        }

        /// <summary>
        /// Picks under the point, sets the result as the hover highlight and records it to an
        /// attached macro; returns null when no viewer exists.
        /// </summary>
        public SShape PreSelectShape(float x, float y, int pickShapeType, int pickGeoType)
        {
            lock (LockThis)
            {
                if (_nViewer != null)
                {
                    var shapId = _nViewer.SelectShape(x, y, pickShapeType, pickGeoType);
                    var shape = NativeShapeManager.GetShape(shapId);
                    Selector.AddPreSelect(shape);

                    MacroRecorder?.RecordPreSelectShape(this, shape);

                    return shape;
                }

                return null;
            }
        }

        /// <summary>
        /// Returns the SVL path of the shape under the point, or an empty string when nothing is
        /// hit; the selection is left alone.
        /// </summary>
        public string PickShape(float x, float y, int pickType)
        {
            lock (LockThis)
            {
                string selectedModelSvlPath = "";
                var shapId = _nViewer.SelectShape(x, y, pickType, 0);
                var selectedModel = NativeShapeManager.GetShape(shapId);
                if (selectedModel != null)
                {
                    selectedModelSvlPath = selectedModel.GetSVLPath();
                }
                return selectedModelSvlPath;
            }
        }

        /// <summary>
        /// Click selection. A hit replaces the selection, or adds to it when IsMultiSelect is on,
        /// and is widened to all models of the same color or name when those modes are on. A miss
        /// clears the selection. Both outcomes go to an attached macro recorder.
        /// </summary>
        public void SelectShape(float x, float y, int pickShapeType, int pickGeoType)
        {
            lock (LockThis)
            {
                if (_nViewer != null)
                {
                    var shapId = _nViewer.SelectShape(x, y, pickShapeType, pickGeoType);

                    var shape = NativeShapeManager.GetShape(shapId);

                    if (shape != null)
                    {
                        if (!IsMultiSelect)
                        {
                            Selector.Clear();
                        }

                        mouseDownLoactionX = x;
                        mouseDownLoactionY = y;

                        // The Selector receives the pick position as a motion event with no mouse
                        // arguments.
                        Selector.Coordiante = new SMotionEvent((MouseEventArgs)null, x, y);
                        // Color matching wins when both the color and the name mode are on.
                        if (!isSelectByColor && !isSelectByName)
                        {
                            Selector.AddShape(shape);
                        }
                        else if (isSelectByColor)
                        {
                            SelectShapeByColor(shape);
                        }
                        else if (isSelectByName)
                        {
                            SelectShapeByName(shape);
                        }
                        
                        MacroRecorder?.RecordSelectShape(this, shape);
                    }
                    else
                    {
                        Selector.Clear();
                        MacroRecorder?.RecordClearSelect(this);
                    }
                }
            }
        }

        /// <summary>
        /// Frame-selection variant of color matching: starts from the framed shapes and adds every
        /// model in the tree whose own color matches a framed model.
        /// </summary>
        private void SelectShapesByColor(SShape[] shapes)
        {
            if (shapes == null || shapes.Length == 0)
            {
                return;
            }

            SModel parentModel = GetTopModel();
            if (parentModel == null)
            {
                return;
            }

            //选择的对象
            List<SShape> selectingShapes = new List<SShape>();
            // The framed shapes themselves stay in the result even when nothing else matches.
            selectingShapes.AddRange(shapes);

            //待处理的对象
            List<SShape> oldShapes = new List<SShape>(shapes);

            GetAllSelectingShapesByColor(parentModel, ref oldShapes, ref selectingShapes);

            Selector.AddShapes(selectingShapes.ToArray());
        }

        /// <summary>
        /// Same as SelectShapesByColor, but models are matched on name.
        /// </summary>
        private void SelectShapesByName(SShape[] shapes)
        {
            if (shapes == null || shapes.Length == 0)
            {
                return;
            }

            SModel parentModel = GetTopModel();
            if (parentModel == null)
            {
                return;
            }

            //选择的对象
            List<SShape> selectingShapes = new List<SShape>();
            selectingShapes.AddRange(shapes);

            //待处理的对象
            List<SShape> oldShapes = new List<SShape>(shapes);

            GetAllSelectingShapesByName(parentModel, ref oldShapes, ref selectingShapes);

            Selector.AddShapes(selectingShapes.ToArray());
        }

        /// <summary>
        /// Depth-first walk from parentModel. A node that is not already among the source shapes is
        /// added once when any source shape of exact type SModel has the same self color; for
        /// example, framing one red bolt also selects every other red model. Source shapes of a
        /// subclass never match because the test compares the full type name.
        /// </summary>
        private void GetAllSelectingShapesByColor(SModel parentModel,
                                                  ref List<SShape> sourceShapes, ref List<SShape> selectingShapes)
        {
            if (parentModel == null || sourceShapes == null || sourceShapes.Count <= 0 || selectingShapes == null)
            {
                return;
            }

            // Framed nodes are not added a second time, but their children are still visited.
            if (sourceShapes.IndexOf(parentModel) == -1)
            {
                var sourceShapeArray = sourceShapes.ToArray();
                foreach (var shape in sourceShapeArray)
                {
                    if (shape == null || shape.GetType().ToString() != "M3DCLI.SModel")
                    {
                        continue;
                    }
                    if (((SModel)shape).GetSelfColor() != null && ((SModel)shape).GetSelfColor().Equals(parentModel.GetSelfColor()))
                    {
                        selectingShapes.Add(parentModel);
                        break;
                    }
                }
            }

            var children = parentModel.GetChildren();
            if (children == null)
            {
                return;
            }

            for (int i = 0; i < children.Count; i++)
            {
                // Children are cast to SModel for the recursion.
                SModel model = (SModel)children[i];
                GetAllSelectingShapesByColor(model, ref sourceShapes, ref selectingShapes);
            }

        }

        /// <summary>
        /// Same walk as GetAllSelectingShapesByColor, matching on GetName() equality instead of
        /// color.
        /// </summary>
        private void GetAllSelectingShapesByName(SModel parentModel,
                                                  ref List<SShape> sourceShapes, ref List<SShape> selectingShapes)
        {
            if (parentModel == null || sourceShapes == null || sourceShapes.Count <= 0 || selectingShapes == null)
            {
                return;
            }

            if (sourceShapes.IndexOf(parentModel) == -1)
            {
                var sourceShapeArray = sourceShapes.ToArray();
                foreach (var shape in sourceShapeArray)
                {
                    if (shape == null || shape.GetType().ToString() != "M3DCLI.SModel")
                    {
                        continue;
                    }

                    if (((SModel)shape).GetName() != null && ((SModel)shape).GetName().Equals(parentModel.GetName()))
                    {
                        selectingShapes.Add(parentModel);
                        break;
                    }
                }
            }

            var children = parentModel.GetChildren();
            if (children == null)
            {
                return;
            }

            for (int i = 0; i < children.Count; i++)
            {
                SModel model = (SModel)children[i];
                GetAllSelectingShapesByName(model, ref sourceShapes, ref selectingShapes);
            }

        }

        /// <summary>
        /// Click variant of color selection. A shape that is not exactly an SModel is selected on
        /// its own; a model starts a search of the whole tree for models with its self color.
        /// </summary>
        private void SelectShapeByColor(SShape shape)
        {
            if (shape == null)
            {
                return;
            }

            if (shape.GetType().ToString() != "M3DCLI.SModel")
            {
                Selector.AddShape(shape);
                return;
            }

            //当前拾取到的模型
            SModel parentModel = GetTopModel();
            if (parentModel == null)
            {
                return;
            }

            List<SShape> selectingShapes = new List<SShape>();
            // The walk starts at the top model, so the clicked model itself is included when the
            // walk reaches it.
            SelectChildShapeByColor(parentModel, (SModel)shape, ref selectingShapes);
            Selector.AddShapes(selectingShapes.ToArray());
        }

        public bool HasGeometryAttr()
        {
            if (_nViewer == null)
            {
                return false;
            }

            return _nViewer.HasGeometryAttr();
        }

        /// <summary>
        /// Same flow as SelectShapeByColor, matching on model name.
        /// </summary>
        private void SelectShapeByName(SShape shape)
        {
            if (shape == null)
            {
                return;
            }

            if (shape.GetType().ToString() != "M3DCLI.SModel")
            {
                Selector.AddShape(shape);
                return;
            }

            //当前拾取到的模型
            SModel parentModel = GetTopModel();
            if (parentModel == null)
            {
                return;
            }

            List<SShape> selectingShapes = new List<SShape>();
            SelectChildShapesByName(parentModel, (SModel)shape, ref selectingShapes);
            Selector.AddShapes(selectingShapes.ToArray());
        }

        /// <summary>
        /// Adds parentModel and each descendant whose self color equals the color of curModel. A
        /// node without a self color, or a curModel without one, adds nothing, but the node's
        /// children are still visited.
        /// </summary>
        public void SelectChildShapeByColor(SModel parentModel, SModel curModel,
                                            ref List<SShape> selectingShapes)
        {
            if (parentModel == null || curModel == null)
            {
                return;
            }

            if (parentModel.GetSelfColor() != null && curModel.GetSelfColor() != null)
            {
                if (parentModel.GetSelfColor().Equals(curModel.GetSelfColor()))
                {
                    selectingShapes.Add(parentModel);
                }
            }

            var children = parentModel.GetChildren();
            if (children == null)
            {
                return;
            }

            for (int i = 0; i < children.Count; i++)
            {
                SModel model = (SModel)children[i];
                SelectChildShapeByColor(model, curModel, ref selectingShapes);
            }
        }

        /// <summary>
        /// Adds parentModel and each descendant whose name equals the name of curModel; a node with
        /// a null name is not added.
        /// </summary>
        public void SelectChildShapesByName(SModel parentModel, SModel curModel,
                                             ref List<SShape> selectingShapes)
        {
            if (parentModel == null || curModel == null)
            {
                return;
            }

            if (parentModel.GetName() != null && parentModel.GetName().Equals(curModel.GetName()))
            {
                selectingShapes.Add(parentModel);
            }

            var children = parentModel.GetChildren();
            if (children == null)
            {
                return;
            }

            for (int i = 0; i < children.Count; i++)
            {
                SModel model = (SModel)children[i];
                SelectChildShapesByName(model, curModel, ref selectingShapes);
            }
        }

        /// <summary>
        /// Like SelectShape, but acts only on a section plane that is not already selected. Any
        /// other hit, or a miss, leaves the selection unchanged.
        /// </summary>
        public void SelectSection(float x, float y, int pickShapeType, int pickGeoType)
        {
            lock (LockThis)
            {
                if (_nViewer != null)
                {
                    var shapId = _nViewer.SelectShape(x, y, pickShapeType, pickGeoType);

                    var shape = NativeShapeManager.GetShape(shapId);
                    if (shape != null && shape is SSectionPlane && shape.IsSelected() == false)
                    {
                        if (!IsMultiSelect)
                        {
                            Selector.Clear();
                        }

                        mouseDownLoactionX = x;
                        mouseDownLoactionY = y;

                        Selector.Coordiante = new SMotionEvent((MouseEventArgs)null, x, y);
                        Selector.AddShape(shape);

                        var model = shape as SModel;
                        model?.GetProperties();

                        MacroRecorder?.RecordSelectShape(this, shape);

                    }
                }
            }
        }

        #region 2.0接口


        /// <summary>
        /// Lock taken around most viewer calls. The draw handler and GetWalkThrough only try to
        /// take it and go on without it when another thread holds it.
        /// </summary>
        private readonly object _lockThis = new object();
        public object LockThis => _lockThis;
        #endregion

        #region membervariables SViewParameters GetParameters()

        private SViewParameters _parameters;
        private SViewDesignerParameters _designerParameters;

        /// <summary>
        /// In designer mode each call first copies the designer's background-image settings into
        /// the user parameters, so callers see the designer background. Every call also resets the
        /// back-reference to this control.
        /// </summary>
        public SViewParameters GetParameters()
        {
            //设计器界面上只显示设计器参数，平台模式下显示用户参数，读取模型的时候将设计器参数重新赋值应用
            if (IsDesigner && _designerParameters != null)
            {
                _parameters.UseBackImage = _designerParameters.UseBackImage;
                _parameters.BackgroundImage = _designerParameters.BackgroundImage;
            }
            _parameters.SViewControl = this;
            return _parameters;
        }

        public SViewDesignerParameters GetDesignerParameters()
        {
            _designerParameters.SViewControl = this;
            return _designerParameters;
        }
        #endregion membervariables

        #region mouseHover

        private Point _lastMousePosition;

        public MouseHover GetMouseHover()
        {
            if (_mouseHover == null)
            {
                _mouseHover = new MouseHover(this);
            }
            return _mouseHover;
        }

        #endregion

        #region GetMessage

        /// <summary>
        /// Replaces the user parameter object; the next GetParameters call points it back at this
        /// control.
        /// </summary>
        public void SetParameters(SViewParameters parameters)
        {
            _parameters = parameters;
        }

        /// <summary>
        /// Positions are relative to this control's top-left corner, in WPF device-independent
        /// pixels.
        /// </summary>
        private float GetControlX(MouseEventArgs e)
        {
            return (float)e.GetPosition(this).X;
        }

        private float GetControlY(MouseEventArgs e)
        {
            return (float)e.GetPosition(this).Y;
        }

        private float GetTouchControlX(TouchEventArgs e)
        {
            return (float)e.GetTouchPoint(this).Position.X;
        }

        private float GetTouchControlY(TouchEventArgs e)
        {
            return (float)e.GetTouchPoint(this).Position.Y;
        }
        #endregion

        #region WheelDirection

        private int wheelDirection = 1;

        public int GetWheelDirection()
        {
            return wheelDirection;
        }

        /// <summary>
        /// Keeps only the sign: any value from 0 up stores 1 and negatives store -1. The wheel
        /// handlers multiply the zoom step by it.
        /// </summary>
        public void SetWheelDirection(int wheelDirection)
        {
            if (wheelDirection >= 0)
            {
                this.wheelDirection = 1;
            }
            else
            {
                this.wheelDirection = -1;
            }

            Refresh();
        }

        #endregion

        #region Admin Authority

        public bool HasControlAuthority
        {
            get => _hasControlAuthority;
            set => _hasControlAuthority = value;
        }

        #endregion

        #region Mouse Button Event

        private string strText = "";

        /// <summary>
        /// Emulates a pinch. A two-point gesture is started around the cursor and moved inward or
        /// outward by a factor k taken from the wheel delta; the result then goes to any active
        /// command and to the rotation-center logic.
        /// </summary>
        private void SViewBaseControlMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // In designer mode with mouse style 2, the wheel only acts after a chorded release has
            // set _bZoom.
            if (IsDesigner && _designerParameters.strMouseStyle == 2 && _bZoom == false)
            {
                return;
            }

            lock (LockThis)
            {
                var ScreenW = (float)Width;
                var ScreenH = (float)Height;

                // No wheel zoom while a middle-button drag is in progress.
                if (_isWheelPressing)
                {
                    return;
                }

                IsMouseWheeling = true;

                // Example: Delta 120 with direction 1 gives k = 0.88, and Delta -120 gives k =
                // 1.12; direction -1 swaps the two.
                float k = 1.0f - e.Delta * 0.001f * wheelDirection;

                // Spread of the virtual fingers. For an 800-pixel-wide control d = 80, so the
                // fingers start at cursor ±(80,80) and move to ±(70.4,70.4) when k is 0.88.
                float d = ScreenW * 0.1f;
                _touchPnts[0] = GetControlX(e) + d;
                _touchPnts[1] = GetControlY(e) + d;
                _touchPnts[2] = GetControlX(e) - d;
                _touchPnts[3] = GetControlY(e) - d;
                _nViewer.OperaDown(_touchPnts, 2);

                _touchPnts[0] = GetControlX(e) + d * k;
                _touchPnts[1] = GetControlY(e) + d * k;
                _touchPnts[2] = GetControlX(e) - d * k;
                _touchPnts[3] = GetControlY(e) - d * k;

                strText += e.Delta.ToString() + "  ";
                _nViewer.OperaMove(_touchPnts, 2, 0);

                _nViewer.OperaMove(_touchPnts, 2, 0);
                SMotionEvent mouseEvent = new SMotionEvent(e, GetControlX(e), GetControlY(e));
                mouseEvent.EventType = SMotionEvent.TOUCH_MASK.TOUCH_MOVE;
                mouseEvent.TouchCount = 2;
                // An active command that consumes the wheel event ends the step before
                // rotation-center and macro handling.
                if (OnCommandTouchHandle(this, mouseEvent))
                {
                    IsMouseWheeling = false;
                    return;
                }

                //需要调用使用设置的沿固定旋转中心点
                if (IsDesignatedRotation)
                {
                    _nViewer.SetRotationCenter(GetControlX(e), GetControlY(e), IsFixHeadRotate());
                }
                //使用沿局域限定的旋转中心点
                if (!IsDesigner)
                {
                    // Outside designer mode the rotation center always follows the wheel point.
                    // The window rotation marker is moved to the 3D point under the cursor when a
                    // point was picked and the marker exists.
                    _nViewer.SetRotationCenter(GetControlX(e), GetControlY(e), IsFixHeadRotate());
                    Vector3 m = GetNViewer().GetPickPosition(new Vector2(GetControlX(e), GetControlY(e)), true);
                    if (m != null && _rotationPoint1 != null)
                    {
                        _rotationPoint1?.SetVisible(true);
                        _rotationPoint1?.SetPoint(m);
                    }
                }
                Refresh();
                IsMouseWheeling = false;

                Refresh();

                // The resulting camera and any transform of the selection are recorded when a
                // macro recorder is attached.
                this.MacroRecorder?.RecordCameraState(this);
                this.MacroRecorder?.RecordSelectShapeTransform(this, Selector);

                // Marks the event handled so it does not bubble further up the visual tree.
                e.Handled = true;
            }
        }

        #region 辅助功能
        /// <summary>
        /// 使相机聚焦到目标模型上，位置和距离变换
        /// </summary>
        /// <param name="model"></param>
        public void FocusModel(SModel model)
        {
            lock (LockThis)
            {
                if (_nViewer != null)
                {
                    // A null model still gets a viewer refresh.
                    if (model != null)
                    {
                        _nViewer.FocusModel(model);
                    }
                    _nViewer.Refresh();
                }
            }
        }

        /// <summary>
        /// 使相机聚焦到多物体上，位置和距离变换
        /// </summary>
        /// <param name="shapeList"></param>
        public void FocusModels(List<SShape> shapeList)
        {
            lock (LockThis)
            {
                if (_nViewer != null)
                {
                    if (shapeList != null)
                    {
                        // Entries that are not SModel become null in the array passed to the
                        // viewer.
                        SModel[] viewModelsTemp = new SModel[shapeList.Count];
                        for (int i = 0; i < shapeList.Count; i++)
                        {
                            viewModelsTemp[i] = shapeList[i] as SModel;
                        }
                        _nViewer.FocusModels(viewModelsTemp);
                    }
                    _nViewer.Refresh();
                }
            }
        }
        #endregion
        /// <summary>
        /// Target of the native refresh callback; the requested time is not used, and the call only
        /// grants a new frame budget.
        /// </summary>
        private void Rrfresh(int refreshTime)
        {
            Refresh();
        }

        /// <summary>
        /// Does not draw. It resets the frame counter to FRAME_BUFFER_COUNT so the render timer
        /// draws the next frames; calling it several times before a tick costs nothing extra.
        /// </summary>
        public void Refresh()
        {
            m_BufferCounter = FRAME_BUFFER_COUNT;
        }

        /// <summary>
        /// Decides which gesture a press starts from the buttons, the designer mouse style and
        /// Shift or Ctrl, then starts it on the viewer. optionType 1 is a one-point drag, 0 a
        /// two-point middle drag, and a bare right press only marks _mouseState[2].
        /// </summary>
        private void SViewBaseControlMouseDown(object sender, MouseEventArgs e)
        {
            if (IsFilterTouchEvent)
            {
                return;
            }
            int optionType = -1;
            int styleType = _designerParameters.strMouseStyle;
            var isShiftPress = false;
            var isCtrlPress = false;
            // Modifiers are compared for equality, so Shift or Ctrl counts only when it is the
            // only modifier held.
            if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Shift)
            {
                isShiftPress = true;
            }
            if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
            {
                isCtrlPress = true;
            }

            // Both flags are reset on every press, so mouse up sees only this press's buttons.
            _bLeftBtnDown = false;
            _bRightBtnDown = false;
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                optionType = 1;
                _bLeftBtnDown = true;
                ((UIElement)e.OriginalSource).CaptureMouse();
            }
            if (e.RightButton == MouseButtonState.Pressed)
            {
                _bRightBtnDown = true;
            }
            // Middle button per mouse style: styles 0 and 2 start a two-point drag, and style 0
            // also captures the mouse. Style 1 starts a two-point drag with Shift and otherwise
            // acts like the left button. Style 3 does the same with Ctrl.
            if (styleType == 0)
            {
                if (e.MiddleButton == MouseButtonState.Pressed)
                {
                    optionType = 0;
                    ((UIElement)e.OriginalSource).CaptureMouse();
                }
            }
            else if (styleType == 1)
            {
                if (e.MiddleButton == MouseButtonState.Pressed)
                {
                    if (isShiftPress)
                    {
                        optionType = 0;
                    }
                    else
                    {
                        optionType = 1;
                    }
                }
            }
            else if (styleType == 2)
            {
                if (e.MiddleButton == MouseButtonState.Pressed)
                {
                    optionType = 0;
                }
            }
            else if (styleType == 3)
            {
                if (e.MiddleButton == MouseButtonState.Pressed)
                {
                    if (isCtrlPress)
                    {
                        optionType = 0;
                    }
                    else
                    {
                        optionType = 1;
                    }
                }
            }

            // Any hover highlight is dropped and keyboard focus taken before the gesture starts.
            Selector.RemovePreSelect();
            Focus();

            lock (LockThis)
            {
                _singleClickFlag = false;

                if (optionType == 1)
                {
                    #region 按住左键操作
                    //-----------判断是否需要使用其他的工具操作
                    if (IsFrameSelect)
                    {
                        // Frame selection records the start corner and forgets any old rectangle;
                        // the drag below still starts on the viewer.
                        _firstLocation = new Point(GetControlX(e), GetControlY(e));
                        rect = null;
                    }

                    SMotionEvent mouseEvent = new SMotionEvent(e, GetControlX(e), GetControlY(e));
                    mouseEvent.EventType = SMotionEvent.TOUCH_MASK.TOUCH_DOWN;
                    mouseEvent.TouchCount = 1;
                    // A command that consumes the press keeps the viewer from seeing it.
                    if (OnCommandTouchHandle(this, mouseEvent))
                    {
                        return;
                    }

                    _lastMousePosition = new Point(GetControlX(e), GetControlY(e));

                    _touchPnts[0] = GetControlX(e);
                    _touchPnts[1] = GetControlY(e);

                    _nViewer.OperaDown(_touchPnts, 1);

                    _singleClickFlag = true;
                    // Marks a left gesture in progress for MouseMove and MouseUp.
                    _mouseState[0] = 1;

                    // The 3D point under the press is saved so the rotation marker can be shown
                    // there while dragging.
                    rotationPointPosition = GetNViewer().GetPickPosition(new Vector2(GetControlX(e), GetControlY(e)), true);

                    if (IsDesignatedRotation)
                    {
                        _nViewer.SetRotationCenter(GetControlX(e), GetControlY(e), IsFixHeadRotate());
                        rotationX = GetControlX(e);
                        rotationY = GetControlY(e);
                    }
                    #endregion 按住左键操作
                }
                else if (optionType == 0)
                {
                    _isWheelPressing = true;
                    _lastMousePosition = new Point(GetControlX(e), GetControlY(e));

                    var ScreenW = (float)Width;
                    var ScreenH = (float)Height;

                    // Two virtual fingers 2d apart move together as a two-point drag. For an
                    // 800-pixel width d is 0.8, so the points sit 1.6 pixels apart on each axis
                    // and their spacing never changes.
                    float d = ScreenW * 0.001f;
                    _touchPnts[0] = GetControlX(e) + d;
                    _touchPnts[1] = GetControlY(e) + d;
                    _touchPnts[2] = GetControlX(e) - d;
                    _touchPnts[3] = GetControlY(e) - d;

                    _mouseState[1] = 1;

                    _nViewer.OperaDown(_touchPnts, 2);
                }
                else if (e.RightButton == MouseButtonState.Pressed)
                {
                    // A right press without a left or middle gesture is only remembered; its
                    // action happens on release.
                    _mouseState[2] = 1;
                }

                if (e.MiddleButton == MouseButtonState.Pressed)
                {
                    // Middle double click is detected from press spacing. Two middle presses less
                    // than 500 ms apart raise the event, and each press resets the reference time,
                    // so three quick presses raise it twice.
                    TimeSpan ts = DateTime.Now.Subtract(_previousMiddleButtonDownTime);
                    if (ts.TotalMilliseconds < 500)
                    {
                        MiddleMouseDoubleClickEvent?.Invoke(this, GetControlX(e).ToString(), GetControlY(e).ToString());
                    }

                    _previousMiddleButtonDownTime = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Hover picking happens only with all buttons up and preselection enabled; otherwise
        /// returns null.
        /// </summary>
        private SShape PreSelectShape(MouseEventArgs e)
        {
            if (IsPreSelect &&
                e.LeftButton == MouseButtonState.Released &&
                e.MiddleButton == MouseButtonState.Released &&
                e.RightButton == MouseButtonState.Released)
            {
                return PreSelectShape(GetControlX(e), GetControlY(e), PickShapeType, PickGeoType);
            }

            return null;
        }

        /// <summary>
        /// With no button held, a move goes to the active command or drives hover highlighting.
        /// With a button held, it continues the gesture MouseDown started, using the same
        /// mouse-style rules to decide which gesture that is.
        /// </summary>
        private void SViewBaseControlMouseMove(object sender, MouseEventArgs e)
        {
            if (IsFilterTouchEvent)
            {
                return;
            }
            lock (LockThis)
            {
                if (e.LeftButton == MouseButtonState.Released
                    && e.MiddleButton == MouseButtonState.Released
                    && e.RightButton == MouseButtonState.Released)
                {
                    SMotionEvent mouseEvent = new SMotionEvent(e, GetControlX(e), GetControlY(e));
                    mouseEvent.EventType = SMotionEvent.TOUCH_MASK.TOUCH_MOVE;
                    mouseEvent.TouchCount = 1;
                    // A consuming command suppresses hover picking for this move.
                    if (OnCommandTouchHandle(this, mouseEvent))
                    {
                        return;
                    }

                    PreSelectShape(e);
                }

                // Any move cancels a pending click, so a left press followed by motion ends as a
                // drag rather than a selection.
                _singleClickFlag = false;

                int optionType = -1;
                int styleType = _designerParameters.strMouseStyle;
                var isShiftPress = false;
                var isCtrlPress = false;
                if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Shift)
                {
                    isShiftPress = true;
                }
                if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
                {
                    isCtrlPress = true;
                }

                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    optionType = 1;
                }

                if (styleType == 0)
                {
                    if (e.MiddleButton == MouseButtonState.Pressed)
                    {
                        optionType = 0;
                    }
                    else if (e.LeftButton == MouseButtonState.Pressed)
                    {
                        optionType = 1;
                    }
                }
                else if (styleType == 1)
                {
                    if (e.MiddleButton == MouseButtonState.Pressed)
                    {
                        if (isShiftPress)
                        {
                            optionType = 0;
                        }
                        else
                        {
                            optionType = 1;
                        }
                    }
                }
                else if (styleType == 2)
                {
                    // In style 2, middle with left or right held becomes the one-point drag, and
                    // middle alone is the two-point drag.
                    if (e.MiddleButton == MouseButtonState.Pressed)
                    {
                        if (e.LeftButton == MouseButtonState.Pressed || e.RightButton == MouseButtonState.Pressed)
                        {
                            optionType = 1;
                        }
                        else
                        {
                            optionType = 0;
                        }
                    }
                }
                else if (styleType == 3)
                {
                    if (e.MiddleButton == MouseButtonState.Pressed)
                    {
                        if (isCtrlPress)
                        {
                            optionType = 0;
                        }
                        else
                        {
                            optionType = 1;
                        }
                    }
                }

                // Only continues a gesture whose press set the matching _mouseState slot, so a
                // drag that started outside the control does nothing.
                if (optionType == 1 && _mouseState[0] == 1)
                {
                    #region 按住左键操作
                    // _bLeftBtnDown is set only by a real left press, so this path also needs the
                    // left button to have started the gesture.
                    if (_bLeftBtnDown == false)
                    {
                        return;
                    }
                    //-----------判断是否需要使用其他的工具操作
                    if (IsFrameSelect)
                    {
                        // While frame selecting, the drag only resizes the rubber band; the viewer
                        // gets no move.
                        _endLocation = new Point(GetControlX(e), GetControlY(e));
                        DrawSelectRectangle();
                        return;
                    }

                    SMotionEvent mouseEvent = new SMotionEvent(e, GetControlX(e), GetControlY(e));
                    mouseEvent.EventType = SMotionEvent.TOUCH_MASK.TOUCH_MOVE;
                    mouseEvent.TouchCount = 1;
                    if (OnCommandTouchHandle(this, mouseEvent))
                    {
                        return;
                    }

                    // Moves below TOLERANCE from the last handled position are skipped.
                    if (Math.Abs(_lastMousePosition.X - GetControlX(e)) < TOLERANCE &&
                        Math.Abs(_lastMousePosition.Y - GetControlY(e)) < TOLERANCE)
                    {
                        return;
                    }

                    _touchPnts[0] = GetControlX(e);
                    _touchPnts[1] = GetControlY(e);
                    _nViewer.OperaMove(_touchPnts, 1, _operaType);

                    _lastMousePosition = new Point(GetControlX(e), GetControlY(e));

                    // The rotation marker appears at the press point once a drag actually moves.
                    if (rotationPointPosition != null && _rotationPoint != null)
                    {
                        _rotationPoint.SetPoint(rotationPointPosition);
                        _rotationPoint.SetVisible(true);
                    }
                    Refresh();
                    #endregion 按住左键操作
                }
                else if (optionType == 0 && _mouseState[1] == 1)
                {
                    _isWheelPressing = true;

                    if (Math.Abs(_lastMousePosition.X - GetControlX(e)) < TOLERANCE &&
                        Math.Abs(_lastMousePosition.Y - GetControlY(e)) < TOLERANCE)
                    {
                        return;
                    }

                    _lastMousePosition = new Point(GetControlX(e), GetControlY(e));

                    var ScreenW = (float)Width;
                    var ScreenH = (float)Height;

                    float d = ScreenW * 0.001f;
                    _touchPnts[0] = GetControlX(e) + d;
                    _touchPnts[1] = GetControlY(e) + d;
                    _touchPnts[2] = GetControlX(e) - d;
                    _touchPnts[3] = GetControlY(e) - d;

                    // The two-point drag passes _operaType, unlike the wheel, which always passes
                    // 0.
                    _nViewer.OperaMove(_touchPnts, 2, _operaType);

                    _lastMousePosition = new Point(GetControlX(e), GetControlY(e));
                    Refresh();
                }
            }
            // After any left or middle drag, an attached macro records either the moved selection
            // (walk-through mode 3 with something selected) or the camera.
            if (e.LeftButton == MouseButtonState.Pressed || e.MiddleButton == MouseButtonState.Pressed)
            {
                if (Selector.GetShapes().Count > 0 && GetWalkThrough() == 3)
                {
                    this.MacroRecorder?.RecordSelectShapeTransform(this, Selector);
                }
                else
                {
                    this.MacroRecorder?.RecordCameraState(this);
                }

                Refresh();
            }
            else
            {
                // Button-free moves that actually moved are passed to the hover helper.
                if (e.LeftButton == MouseButtonState.Released && e.MiddleButton == MouseButtonState.Released)
                {
                    if (Math.Abs(_lastMousePosition.X - GetControlX(e)) < TOLERANCE &&
                        Math.Abs(_lastMousePosition.Y - GetControlY(e)) < TOLERANCE)
                    {
                        return;
                    }
                    _lastMousePosition = new Point(GetControlX(e), GetControlY(e));
                    GetMouseHover().SendMousePosition(new Point(GetControlX(e), GetControlY(e)));
                }
            }
        }

        /// <summary>
        /// Finishes what MouseDown started: completes or drops a frame selection, ends the viewer
        /// gesture, selects on a clean click, raises host events, then resets every button state
        /// and releases mouse capture.
        /// </summary>
        private void SViewBaseControlMouseUp(object sender, MouseEventArgs e)
        {
            _bZoom = false;
            int styleType = _designerParameters.strMouseStyle;

            // Zoom arming in mouse style 2: releasing left or right while still holding the middle
            // button lets the next wheel steps zoom in designer mode.
            if (e.MiddleButton == MouseButtonState.Pressed && styleType == 2)
            {
                if (_bLeftBtnDown && e.LeftButton == MouseButtonState.Released
                    || _bRightBtnDown && e.RightButton == MouseButtonState.Released)
                {
                    _bZoom = true;
                }
            }

            lock (LockThis)
            {
                Selector.RemovePreSelect();
                _isWheelPressing = false;
                //---------------判断是否需要使用其他的工具操作
                if (rect != null)
                {
                    // Frame selection completes only if the left press started it and Ctrl is
                    // still held at release.
                    if (_bLeftBtnDown && ((System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Control) == System.Windows.Forms.Keys.Control) && IsFrameSelect)
                    {
                        // A rubber band whose diagonal is under about 21 pixels (squared length
                        // below 450) counts as a click; for example, 15 by 14 gives 421 and falls
                        // back to click selection.
                        if (rect.Width * rect.Width + rect.Height * rect.Height < 450)
                        {
                            _singleClickFlag = true;
                        }
                        else
                        {
                            Rect r = new Rect(_firstLocation, _endLocation);
                            // Dragging right and down uses selection type 1, any other direction
                            // type 2. For example, (10,10) to (200,150) is type 1 and (200,150) to
                            // (10,10) is type 2.
                            if (_firstLocation.X < _endLocation.X && _firstLocation.Y < _endLocation.Y)
                            {
                                FrameSelection(r, 1);
                            }
                            else
                            {
                                FrameSelection(r, 2);
                            }
                        }
                    }
                }

                //清楚选择框
                if (rect != null)
                {
                    // The rubber band is always removed from the canvas, whether or not it
                    // selected anything.
                    canvas.Children.Remove(rect);
                    rect = null;
                }

                if (_bLeftBtnDown = true)
                {
                    _bLeftBtnDown = false;
                }

                if (_mouseState[0] == 1)
                {
                    SMotionEvent mouseEvent = new SMotionEvent(e, GetControlX(e), GetControlY(e));
                    mouseEvent.EventType = SMotionEvent.TOUCH_MASK.TOUCH_UP;
                    mouseEvent.TouchCount = 1;
                    // If a command consumes the release, the handler returns before the viewer,
                    // selection and state resets that follow.
                    if (OnCommandTouchHandle(this, mouseEvent))
                    {
                        ((UIElement)e.OriginalSource).ReleaseMouseCapture();
                        return;
                    }
                    _mouseState[0] = 0;

                    _touchPnts[0] = GetControlX(e);
                    _touchPnts[1] = GetControlY(e);
                    _nViewer.OperaUp(_touchPnts, 1);
                    _touchDown = false;

                    // Click selection only when no move cleared the flag since the press, or when
                    // the frame was too small to count.
                    if (_singleClickFlag)
                    {
                        SelectShape(GetControlX(e), GetControlY(e), PickShapeType, PickGeoType);
                    }

                    // LeftMouseDownEvent is raised on release, after the possible selection.
                    if (LeftMouseDownEvent != null)
                    {
                        LeftMouseDownEvent(this, GetControlX(e).ToString(), GetControlY(e).ToString());
                    }
                }
                else if (_mouseState[1] == 1)
                {
                    _mouseState[1] = 0;

                    _lastMousePosition = new Point(GetControlX(e), GetControlY(e));

                    var ScreenW = (float)Width;
                    var ScreenH = (float)Height;

                    float d = ScreenW * 0.001f;
                    _touchPnts[0] = GetControlX(e) + d;
                    _touchPnts[1] = GetControlY(e) + d;
                    _touchPnts[2] = GetControlX(e) - d;
                    _touchPnts[3] = GetControlY(e) - d;

                    // Ends the middle drag with the same 2d spread used when it started.
                    _nViewer.OperaUp(_touchPnts, 2);

                    SMotionEvent mouseEvent = new SMotionEvent(e, GetControlX(e), GetControlY(e));
                    mouseEvent.EventType = SMotionEvent.TOUCH_MASK.TOUCH_UP;
                    mouseEvent.TouchCount = 2;
                    if (OnCommandTouchHandle(this, mouseEvent))
                    {
                        return;
                    }

                    _touchDown = false;

                }
                else if (_mouseState[2] == 1)
                {
                    _mouseState[2] = 0;
                    //右键弹起调用三视图菜单
                    if (RightMouseDownEvent != null)
                    {
                        RightMouseDownEvent(this, GetControlX(e).ToString(), GetControlY(e).ToString());
                    }
                }
                Refresh();
            }

            // All three gesture slots are cleared here, whichever branch ran.
            _mouseState[0] = 0;
            _mouseState[1] = 0;
            _mouseState[2] = 0;
            _singleClickFlag = false;
            // Hides the rotation marker that a drag may have shown.
            if (_rotationPoint != null)
            {
                _rotationPoint.SetVisible(false);
            }

            ((UIElement)e.OriginalSource).ReleaseMouseCapture();
        }

        /// <summary>
        /// Raises the host double-click events, then focuses the camera on the selection after a
        /// left double click.
        /// </summary>
        private void SViewBaseControlMouseDouble(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && LeftMouseDoubleClickEvent != null)
            {
                LeftMouseDoubleClickEvent(this, GetControlX(e).ToString(), GetControlY(e).ToString());
            }
            else if (e.RightButton == MouseButtonState.Pressed && RightMouseDoubleClickEvent != null)
            {
                RightMouseDoubleClickEvent(this, GetControlX(e).ToString(), GetControlY(e).ToString());
            }
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                SetSelectedModelFocus();
            }
        }

        /// <summary>
        /// A single selected model that is not an image is focused alone; two or more shapes are
        /// focused together; with nothing selected nothing happens.
        /// </summary>
        private void SetSelectedModelFocus()
        {
            List<SShape> shapeList = Selector.GetShapes();
            if (shapeList.Count == 1)
            {
                SModel viewModel = shapeList[0] as SModel;
                if (viewModel != null)
                {
                    if (viewModel is SImage)
                    {
                        return;
                    }
                    FocusModel(viewModel);
                }
            }
            else if (shapeList.Count > 1)
            {
                FocusModels(shapeList);
            }
        }

        public void RestoreDefaultRotateCenter()
        {
            _nViewer.RestoreDefaultRotateCenter();
        }

        /// <summary>
        /// Creates the dashed red rubber band on the first real movement, then fits it to the two
        /// corners. For example, start (100,50) and end (40,80) give left 40, top 50, width 60,
        /// height 30.
        /// </summary>
        private void DrawSelectRectangle()
        {
            if (_endLocation != _firstLocation)
            {
                if (rect == null)
                {
                    rect = new Rectangle();
                    rect.Width = Width;
                    rect.Height = Height;
                    rect.Stroke = Brushes.Red;
                    rect.StrokeThickness = 2;
                    rect.StrokeDashArray = new DoubleCollection() { 2, 3 };
                    rect.StrokeDashCap = PenLineCap.Triangle;
                    rect.StrokeEndLineCap = PenLineCap.Square;
                    rect.StrokeStartLineCap = PenLineCap.Round;
                    canvas.Children.Add(rect);
                }
            }

            if (rect != null)
            {
                rect.Width = Math.Abs(_endLocation.X - _firstLocation.X);
                rect.Height = Math.Abs(_endLocation.Y - _firstLocation.Y);
                Canvas.SetLeft(rect, Math.Min(_endLocation.X, _firstLocation.X));
                Canvas.SetTop(rect, Math.Min(_endLocation.Y, _firstLocation.Y));
            }
        }

        #endregion Mouse Button Event
        private DispatcherTimer _mouseWheelTimer = new DispatcherTimer();

        /// <summary>
        /// Marks the wheel as stopping and restarts the 500 ms timer; MouseWheel_Tick clears the
        /// mark once a full interval passes without another call.
        /// </summary>
        private void SendMoving()
        {
            _isMouseWheelStop = true;
            if (_mouseWheelTimer != null)
            {
                _mouseWheelTimer.Stop();
                _mouseWheelTimer.Start();
            }
        }

        public bool GetMulFrameSelect() => multipleFrameSelect;

        public void SetMulFrameSelect(bool multipleFrameSelect)
        {
            this.multipleFrameSelect = multipleFrameSelect;
        }

        /// <summary>
        /// Asks the viewer for the shape IDs inside the rectangle, maps each through the shape
        /// cache and adds them to the selection, widened by color or name when those modes are on.
        /// The current selection is not cleared first.
        /// </summary>
        public void FrameSelection(Rect section, int selectType)
        {
            if (_nViewer != null)
            {
                Point firstLocaltion = section.TopLeft;
                Point sndLocaltion = section.BottomRight;
                ArrayList shapes = _nViewer.FrameSelectShape((float)firstLocaltion.X, (float)firstLocaltion.Y,
                    (float)sndLocaltion.X, (float)sndLocaltion.Y,
                                            0, 0, selectType);

                //批量添加到选择集
                SShape[] selectedShapes = new SShape[shapes.Count];
                var di = 0;
                // Each slot holds what GetShape returns for that ID, in the order the viewer
                // listed them.
                foreach (ulong shapId in shapes)
                {
                    var shape = NativeShapeManager.GetShape(shapId);
                    selectedShapes[di] = shape;
                    di++;
                }
                if (!isSelectByColor && !isSelectByName)
                {
                    Selector.AddShapes(selectedShapes);
                }
                else
                {
                    if (isSelectByColor)
                    {
                        SelectShapesByColor(selectedShapes);
                    }
                    else if (isSelectByName)
                    {
                        SelectShapesByName(selectedShapes);
                    }
                }
            }
        }

        private void InitializeNativeView(object sender, OpenGLEventArgs args)
        {
        }

        #region implement SViewBaseControlOpenGlDraw()

        /// <summary>
        /// Draw handler for both render paths. It only tries the lock, so while input or loading
        /// holds it on another thread this frame is skipped instead of waiting.
        /// </summary>
        private void SViewBaseControlOpenGlDraw(object sender, OpenGLEventArgs e)
        {
            if (Monitor.TryEnter(LockThis))
            {
                // The scene is rebuilt only while frames granted by Refresh remain; otherwise the
                // existing state is rendered again.
                if (IsNeedRedraw())
                {
                    _nViewer.Refresh();
                }

                //render
                _nViewer.Render((int)e.OpenGL.StereoType);
                // Render gets the context's stereo type. The FPS label is updated after rendering
                // when DrawFPS is on.
                if (DrawFPS)
                {
                    FPS.Content = "FPS:" + _nViewer.GetFPS().ToString();
                }

                Monitor.Exit(LockThis);
            }
        }
        #endregion implement SViewBaseControlOpenGlDraw()


        /// <summary>
        /// Makes the viewer, pushes both parameter sets' native values, initializes and sizes the
        /// renderer, and registers the native callbacks; InitViewer calls it under the same lock.
        /// </summary>
        private void Create()
        {
            lock (LockThis)
            {
                _nViewer = new Viewer();
                //加载系统参数窗口参数
                GetParameters().LoadNativeparameters();
                GetDesignerParameters().LoadNativeparameters();

                _nViewer.RendererInit();
                _nViewer.RendererResize((int)Width, (int)Height);

                //调用cs端代码
                InitNativeCB();
            }
        }

        /// <summary>
        /// 释放本机资源
        /// </summary>
        public void Destory()
        {
            // Closes any file and disposes the viewer, then stops rendering and releases the GL
            // context provider.
            lock (LockThis)
            {
                Dispose(false);

                Dispose();
            }
        }

        /// <summary>
        /// Applies a new size to both the control and the renderer and requests a redraw.
        /// </summary>
        private void Resize(double width, double height)
        {
            lock (LockThis)
            {
                Width = width;
                Height = height;
                _nViewer.RendererResize((int)Width, (int)Height);
                Refresh();
            }
        }

        /// <summary>
        /// Sends the current Width and Height to the renderer again; the sized snapshot uses it to
        /// switch sizes and back.
        /// </summary>
        public void ForceUpdateViewSize()
        {
            lock (LockThis)
            {
                if (_nViewer != null)
                {
                    _nViewer.RendererResize((int)Width, (int)Height);
                    Refresh();
                }
            }
        }


        /// <summary>
        /// Follows layout size changes by resizing the renderer.
        /// </summary>
        private void SViewBaseControlResize(object sender, SizeChangedEventArgs e)
        {
            lock (LockThis)
            {
                Width = e.NewSize.Width;
                Height = e.NewSize.Height;

                Resize(Width, Height);
            }
        }

        /// <summary>
        /// Path of the file read last. Setting it also updates the hotspot manager's file name once
        /// that manager exists.
        /// </summary>
        public string ReadFilePath
        {
            get => readFilePath;

            set
            {
                readFilePath = value;

                if (this.hotspotManater != null)
                    this.hotspotManater.SVLXFileName = value;
            }
        }

        public string HTXDFilePath
        {
            get => strHTXDFilePath;
            set => strHTXDFilePath = value;
        }

        /// <summary>
        /// Always true, so every read proceeds.
        /// </summary>
        private bool checkLicense()
        {
            return true;
        }

        /// <summary>
        /// Defers the load-begin notice. A one-shot 100 ms thread-pool timer, created only when a
        /// handler is attached at call time, later raises FileLoadBeginEvent on the UI thread.
        /// </summary>
        public void FireLoadBeginEvent()
        {
            if (FileLoadBeginEvent != null)
            {
                #region Amend For Special Read Purpoes.

                System.Timers.Timer t = new System.Timers.Timer();

                // Hook up the Elapsed event for the timer. 
                t.Elapsed += new System.Timers.ElapsedEventHandler(FireLoadBeginEventTimerOut);

                t.Interval = 100;
                t.Enabled = true;

                #endregion
            }
        }

        /// <summary>
        /// Runs on a timer thread, so the timer stops itself and the raise is queued on the
        /// dispatcher; the handler is checked again because it may have been removed in the
        /// meantime.
        /// </summary>
        private void FireLoadBeginEventTimerOut(object sender, System.Timers.ElapsedEventArgs e)
        {
            (sender as System.Timers.Timer).Stop();

            this.Dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
                {
                    if (FileLoadBeginEvent != null)
                        FileLoadBeginEvent(this, null);
                }));
        }

        /// <summary>
        /// The engine has begun loading the file the view reads. Like the load begin, the host gets
        /// FileLoadingEvent about 100 ms later on the UI thread; scheduled after the load begin's, it
        /// follows it. Nothing is scheduled while no handler is attached.
        /// </summary>
        private void FireLoadingEvent(CLICallbackManager callbackManager, string loadType)
        {
            if (FileLoadingEvent != null)
            {
                System.Timers.Timer t = new System.Timers.Timer(100);
                // The lambda stops its own timer, so the notice is raised once.
                t.Elapsed += (sender, e) =>
                {
                    t.Stop();
                    this.Dispatcher.BeginInvoke(
                        System.Windows.Threading.DispatcherPriority.Normal, (Action)(() => FileLoadingEvent?.Invoke(this, null)));
                };
                t.Enabled = true;
            }
        }

        /// <summary>
        /// Same 100 ms deferral as load begin. The text travels in a field, so a second call within
        /// that window overwrites it before the first notice is raised.
        /// </summary>
        public void FireLoadEndEvent(string loadEndEventInfo)
        {
            if (FileLoadEndEvent != null)
            {
                #region Amend For Special Read Purpoes.

                this.loadEndEventInfo = loadEndEventInfo;

                System.Timers.Timer t = new System.Timers.Timer();

                // Hook up the Elapsed event for the timer. 
                t.Elapsed += new System.Timers.ElapsedEventHandler(FireLoadEndEventTimerOut);

                t.Interval = 100;
                t.Enabled = true;

                #endregion
            }
        }

        /// <summary>
        /// Deferred like the other load notices, but the arguments are captured by the lambda, so
        /// overlapping calls keep their own values.
        /// </summary>
        public void FileLoadFinished(int viewID, string fileUri, string modelID)
        {
            if (FileLoadFinishedEvent != null)
            {
                #region Amend For Special Read Purpoes.

                System.Timers.Timer t = new System.Timers.Timer();

                // Hook up the Elapsed event for the timer. 
                t.Elapsed += new System.Timers.ElapsedEventHandler((object sender, System.Timers.ElapsedEventArgs e) =>
                    FileLoadFinishedEventTimerOut(sender, e, viewID, fileUri, modelID));

                t.Interval = 100;
                t.Enabled = true;

                #endregion
            }
        }

        private void FileLoadFinishedEventTimerOut(object sender, System.Timers.ElapsedEventArgs e, int viewID, string fileUri, string modelID)
        {
            (sender as System.Timers.Timer).Stop();

            this.Dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
                {
                    if (FileLoadFinishedEvent != null)
                        FileLoadFinishedEvent(this, viewID, fileUri, modelID);
                }));
        }

        /// <summary>
        /// The stored text is cleared after the raise; it stays in place when no handler is
        /// attached by then.
        /// </summary>
        private void FireLoadEndEventTimerOut(object sender, System.Timers.ElapsedEventArgs e)
        {
            (sender as System.Timers.Timer).Stop();

            this.Dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
                {
                    if (FileLoadEndEvent != null)
                    {
                        FileLoadEndEvent(this, loadEndEventInfo);
                        loadEndEventInfo = "";
                    }
                }));
        }

        public string OpenFilePath { get => _openFilePath; set => _openFilePath = value; }

        /// <summary>
        /// Chooses between asynchronous and direct reads. A type 3 read of an .svlx file or an
        /// http/https path, and every type 1 read, go through AsynReader. Other reads open directly
        /// on the viewer after the load-begin notice; type 2 finishes here and a direct type 3 read
        /// finishes in OpenFileFinishCB.
        /// </summary>
        public unsafe void OpenFile(ReadParameter readParameter)
        {
            // Cleared first so that the branches below and the views file name see only this
            // read's path.
            ReadFilePath = "";

            if (checkLicense())
            {
                var readType = readParameter.GetReadType();
                var isAsynLoad = false;
                if (readType == 3)
                {
                    ReadFilePath = readParameter.GetfilePath();
                    // The extension check ignores case; a URL scheme is recognized anywhere in the
                    // path.
                    if (ReadFilePath.ToLower().EndsWith(".svlx") ||
                        ReadFilePath.Contains("http://") ||
                        ReadFilePath.Contains("https://"))
                    {
                        AsynReader.LoadFile(ReadFilePath);
                        // The load-end notice for this read is raised when the reader reports its
                        // model loaded.
                        AsynReader.ModelLaodedEvent += AsynReader_ModelLaodedEvent;
                        isAsynLoad = true;
                    }
                }
                else if (readType == 1)
                {
                    AsynReader.LoadFile(readParameter);
                    isAsynLoad = true;
                }

                if (!isAsynLoad)
                {
                    FireLoadBeginEvent();

                    // The shape cache is emptied before the native open, so lookups made during
                    // the open find no shapes from the previous file.
                    NativeShapeManager.Clear();
                    var sReadType = readParameter.GetReadType();
                    switch (sReadType)
                    {
                        case 1:
                            var filebuf = readParameter.GetByteBuffer();
                            fixed (byte* p = &filebuf[0])
                            {
                                // The buffer is pinned so that the native reader gets a stable
                                // pointer together with the byte count.
                                _nViewer.OpenFile((sbyte*)p, filebuf.Length);
                            }

                            break;
                        case 2:
                            _nViewer.OpenFiles(readParameter.GetfilePaths());
                            break;
                        case 3:
                            _nViewer.OpenFile(readParameter.GetfilePath());
                            ReadFilePath = readParameter.GetfilePath();
                            break;
                        default:
                            break;
                    }

                    // After a direct open: buffer and multi-file reads fill the shape cache from
                    // the new top model and raise load end at once; in designer mode, default
                    // lights are added when the file brought none.
                    switch (sReadType)
                    {
                        case 1:
                        case 2:
                            if (IsDesigner && LightManager != null && LightManager.Lights.Count == 0)
                            {
                                LightManager.CreateDefaultLights();
                            }
                            //缓存NativeShapeManager
                            NativeShapeManager.Cache(_nViewer.GetTopModel(), true);
                            FireLoadEndEvent("");

                            break;
                        case 3:
                            //使用AysnReader异步读取
                            break;
                        default:
                            break;
                    }

                    Refresh();
                }
            }
            // The default views file sits next to the model, so C:\m\part.svl gives
            // C:\m\part.svl.views; after a read without a path the name is just .views.
            if (ReadFilePath != null)
                ModelViewManager.DefaultViewFilePath = ReadFilePath + ".views";

        }

        /// <summary>
        /// Completion callback from the viewer. A failed read state is shown as a warning toast,
        /// and processing continues. For .svlx or URL reads the remaining work happens only for
        /// local files or when either parameter set allows downloading; it caches shapes, switches
        /// a URL to the viewer's current file, and runs the reader's fill and read-end steps. Other
        /// reads cache shapes, add default designer lights and raise load end.
        /// </summary>
        public void OpenFileFinishCB(int state)
        {
            try
            {
                GetNViewer().CheckReadState(state);
            }
            catch (System.Exception e)
            {
                UIHelper.ShowWarning(this, ControlResource.FindString("Warning"), e.Message, (ToasterPosition)4, (ToasterAnimation)1, 10);
            }

            if (ReadFilePath.ToLower().EndsWith(".svlx") || ReadFilePath.Contains("http://") || ReadFilePath.Contains("https://"))
            {
                if (GetParameters().IsDownloadSVLXFile || GetDesignerParameters().IsDownloadSVLXFile || (!ReadFilePath.StartsWith("http://") && !ReadFilePath.StartsWith("https://")))
                {
                    NativeShapeManager.Cache(_nViewer.GetTopModel(), true);
                    if (ReadFilePath.StartsWith("https://") || ReadFilePath.StartsWith("http://"))
                    {
                        // For a URL, the stored path becomes the viewer's current file; a local
                        // result gets Windows separators, so C:/t/a.svlx becomes C:\t\a.svlx.
                        ReadFilePath = this.GetNViewer().GetCurFilePath();
                        if (!ReadFilePath.StartsWith("https://") && !ReadFilePath.StartsWith("http://"))
                        {
                            ReadFilePath = ReadFilePath.Replace("/", "\\");
                        }
                    }
                    // Read-end order: assembly read end, then the fill of the top model, then the
                    // deferred ReadEndEvent.
                    AsynReader.FireAsseblyReadEndEvent();
                    SModel topModel = GetTopModel();
                    AsynReader.AsynFillTopModel(topModel);
                    FireReadEndEvent();
                }
            }
            else
            {
                if (IsDesigner && LightManager != null && LightManager.Lights.Count == 0)
                {
                    LightManager.CreateDefaultLights();
                }
                //缓存NativeShapeManager
                NativeShapeManager.Cache(_nViewer.GetTopModel(), true);
                FireLoadEndEvent("");
                Refresh();
            }
        }

        /// <summary>
        /// Raises load end with empty info text once the asynchronous reader has loaded its model.
        /// </summary>
        private void AsynReader_ModelLaodedEvent(object sender, EventArgs arg)
        {
            FireLoadEndEvent("");
        }

        public float GetReadPercent()
        {
            return GetNViewer().GetReadPercent();
        }

        public SModel GetTopModel()
        {
            return _nViewer.GetTopModel();
        }

        public void SetTopModel(SModel topModel)
        {
            _nViewer.SetTopModel(topModel);
        }

        /// <summary>
        /// Copies the top model's PMI list into a typed list; returns null, not an empty list, when
        /// there is none.
        /// </summary>
        public List<SPMIData> GetPMIsData()
        {
            var pmiArray = GetTopModel().GetPMIList();

            if (pmiArray != null && pmiArray.Count > 0)
            {
                List<SPMIData> pmiList = new List<SPMIData>((SPMIData[])pmiArray.ToArray(typeof(SPMIData)));
                if (pmiList != null && pmiList.Count > 0)
                {
                    return pmiList;
                }
            }
            return null;
        }

        /// <summary>
        /// Tears down everything tied to the open file under LockThis. The indicator point and the
        /// async reader go first; then, if a viewer exists: undo history, animations, each
        /// manager's data, the viewer's file and remote links, designer-only tools, groups and
        /// attributes, and finally a full garbage collection. The explosive-control reset and the
        /// animation record notice are queued to the dispatcher and run after this returns.
        /// </summary>
        public void CloseFile()
        {
            lock (LockThis)
            {
                if (IndicatorPoint != null)
                {
                    GetGeometryModelManager().RemoveGeoData(IndicatorPoint);
                }
                if (_asynReader != null)
                {
                    _asynReader.Close();
                    _asynReader = null;
                }

                if (_nViewer != null)
                {
                    UnDoManager.Clear();

                    GetAnimationPlayerManager().CloseFile();
                    if (ResetExplosiveControlEvent != null)
                    {
                        this.Dispatcher.BeginInvoke(
                            System.Windows.Threading.DispatcherPriority.Normal,
                            ResetExplosiveControlEvent);
                    }
                    ResourceManager.Clear();
                    GetMeasureManager().Clear();
                    LayerManager.Clear();
                    // Uses the current file path, so it has to run before ReadFilePath is set to
                    // null below.
                    SHotSpotManager.ClearData(readFilePath);
                    PMIManager.RemoveAllPMIs();
                    AnnotationManager.Clear();
                    NativeShapeManager.Clear();
                    SectionManager.Clear();

                    if (_animationManager != null)
                    {
                        _animationManager.StopAnimation();
                        _animationManager.ClearData();
                    }


                    SAManager.ClearData();
                    this.Dispatcher.BeginInvoke(
                            System.Windows.Threading.DispatcherPriority.Normal,
                            new Action(() => { AnimationAPI.FireRecordEvent(); }));
                    ScreenUILayerManager.RemoveAllHuds();

                    LightManager.RemoveAllLights();

                    // Model views are cleared before the viewer closes its file.
                    ModelViewManager.Clear();
                    _nViewer.CloseFile();

                    //清除远程文件引用
                    CommucatorManager.CloseAllCommucator();

                    if (IsDesigner)
                    {
                        //清除移工具点
                        RemoveRotationCenter();

                        GetGeometryModelManager().Close();
                        GetPathManager().Clear();
                        //清除命令链中命令
                        GetCommandManager().ClearHistories();
                    }
                    // The viewer fills groups and the attribute store too, so both are cleared in
                    // every mode.
                    GroupManager.ClearGroupArray();

                    SUserDefinedAttributeManager attr_manager = SUserDefinedAttributeManager.GetUserDefinedAttributeManager();
                    if (attr_manager != null)
                    {
                        attr_manager.Clear();
                    }

                    // Forces a full collection after every manager has dropped its data.
                    GC.Collect();

                    // Goes through the property setter, so the hotspot manager's file name is
                    // cleared as well.
                    ReadFilePath = null;

                    Refresh();
                }
            }
        }

        /// <summary>
        /// Saves incrementally from the file read last into path; returns false when no file has
        /// been read.
        /// </summary>
        public bool SaveFile(string path)
        {
            lock (LockThis)
            {
                var result = false;

                if (!string.IsNullOrEmpty(ReadFilePath))
                {
                    SVLXWriter sVLXWriter = new SVLXWriter(this);
                    result = sVLXWriter.SaveToByIncrease(ReadFilePath, path);
                }

                return result;
            }
        }

        /// <summary>
        /// Closes the file and disposes the viewer at most once; later calls find _disposed set and
        /// do nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            lock (LockThis)
            {
                if (!_disposed)
                {
                    if (_nViewer != null)
                    {
                        CloseFile();
                        _nViewer.Dispose();
                        _nViewer = null;
                    }
                }
                _disposed = true;
            }
        }

        public void RestoreView()
        {
            RestoreView(true);
        }

        /// <summary>
        /// Clears the selection, reapplies the default view type and model direction from the user
        /// parameters, then lets the viewer restore its camera, animated if requested.
        /// RestoreViewEvent follows about one second later.
        /// </summary>
        public void RestoreView(bool useAni)
        {
            if (_nViewer != null)
            {
                Selector.Clear();
                SetDefaultViewPerpectiveType(GetParameters().DefaultViewType);
                SetDefaultModelDirection(GetParameters().DefaultModelDirection);
                Refresh();
                _nViewer.RestoreView(useAni);
                FireRestoreViewEvent();
            }
        }

        public void RequestRestoreViewIfNeed()
        {
            if (_nViewer != null)
            {
                _nViewer.RequestRestoreViewIfNeed();
            }
        }

        /// <summary>
        /// Unlike the load notices, this timer is started even when no handler is attached, and it
        /// waits 1000 ms.
        /// </summary>
        private void FireRestoreViewEvent()
        {
            #region Amend For Special Read Purpoes.

            System.Timers.Timer t = new System.Timers.Timer();

            // Hook up the Elapsed event for the timer. 
            t.Elapsed += new System.Timers.ElapsedEventHandler(FireRestoreViewEventTimerOut);

            t.Interval = 1000;
            t.Enabled = true;
            #endregion
        }

        private void FireRestoreViewEventTimerOut(object sender, System.Timers.ElapsedEventArgs e)
        {
            (sender as System.Timers.Timer).Stop();

            this.Dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
                {
                    if (RestoreViewEvent != null)
                        RestoreViewEvent(this, null);
                }));
        }

        /// <summary>
        /// Returns 0 when no viewer exists.
        /// </summary>
        public int GetDrawMode()
        {
            var renderMode = 0;
            if (_nViewer != null)
            {
                renderMode = _nViewer.GetDrawMode();
            }
            return renderMode;
        }

        public void SetDrawMode(int renderMode)
        {
            if (_nViewer != null)
            {
                _nViewer.SetDrawMode(renderMode);
            }

            Refresh();
        }



        public void HighShowMode(bool isHighShow)
        {
            Refresh();
        }

        public void SetPerspective(int viewType)
        {
            lock (LockThis)
            {
                _nViewer.SetPerspective(viewType);
                Refresh();
            }
        }

        public void SetCameraProjectionType(int projectionType)
        {
            if (_nViewer != null)
            {
                _nViewer.SetCameraProjectionType(projectionType);
                Refresh();
            }
        }

        public int GetCameraProjectionType()
        {
            int projectionType = 0;
            if (_nViewer != null)
            {
                projectionType = _nViewer.GetCameraProjectionType();
            }

            return projectionType;
        }

        /// <summary>
        /// Stops the timer only when SendMoving marked a stop; the tick then clears the mark.
        /// </summary>
        private void MouseWheel_Tick(object sender, EventArgs e)
        {
            if (_isMouseWheelStop)
            {
                _mouseWheelTimer.Stop();

                _isMouseWheelStop = false;
            }
        }

        public void SetRemoveMode(int removeMode)
        {
            lock (LockThis)
            {
                SParameters.SetRemoveMode(removeMode);
            }
        }

        /// <summary>
        /// Also sets the never-seen screen-pixel parameter to 10 on every call.
        /// </summary>
        public void SetRemoveSize(int removeSize)
        {
            lock (LockThis)
            {
                SParameters.SetRemoveSize(removeSize);
                SParameters.SetNeverSeeScreenPixel(10);
            }

            Refresh();
        }

        public void SetDrawDataBufferType(int type)
        {
            SParameters.SetDrawDataBufferType(type);
        }

        /// <summary>
        /// Keeps the user parameter ShowSection in step with the cut-plane display flag.
        /// </summary>
        public void SetClipPlane(int direction, float position, bool isShowClipPlane, bool isShowCutPlane, bool isReverseClip)
        {
            lock (LockThis)
            {
                _nViewer.SetClipPlane(direction, position, isShowClipPlane, isShowCutPlane, isReverseClip);
                _parameters.ShowSection = isShowCutPlane;
            }
            Refresh();
        }

        public void SetMultiClipPlane(int directionX, int directionY, int directionZ, float positionX, float positionY, float positionZ, bool isShowClipPlane, bool isShowCutPlane, bool isShowRestPlane)
        {
            lock (LockThis)
            {
                _nViewer.SetMultiClipPlane(directionX, directionY, directionZ, positionX, positionY, positionZ, isShowClipPlane, isShowCutPlane, isShowRestPlane);
                _parameters.ShowSection = isShowCutPlane;
            }
            Refresh();
        }

        public void ClearClipPlane()
        {
            lock (LockThis)
            {
                _nViewer.ClearClipPlane();
            }
            Refresh();
        }

        //还原后可重做原始爆炸图
        public bool SetExplosiveViewOriVersion(int stype, int pos, bool useAnimation)
        {
            lock (LockThis)
            {
                return _nViewer.SetExplosiveViewOriVersion(stype, pos, useAnimation);
            }
        }

        public bool SetExplosiveView(int stype, int pos, bool useAnimation)
        {
            lock (LockThis)
            {
                return _nViewer.SetExplosiveView(stype, pos, useAnimation);
            }
        }

        /// <summary>
        /// Explodes only the models currently held by the Selector.
        /// </summary>
        public bool SetExplosiveViewFromSelector(int stype, int pos, bool useAnimation)
        {
            lock (LockThis)
            {
                var viewModels = Selector.GetModels();
                SModel[] viewModelsTemp = viewModels.ToArray();
                return _nViewer.SetExplosiveView(stype, pos, useAnimation, viewModelsTemp);
            }
        }

        /// <summary>
        /// Same selection-limited explosion, along a given direction.
        /// </summary>
        public bool SetExplosiveViewWithDirection(int stype, int pos, Vector3 direction)
        {
            lock (LockThis)
            {
                var viewModels = Selector.GetModels();
                SModel[] viewModelsTemp = viewModels.ToArray();
                return _nViewer.SetExplosiveViewWithDirection(stype, pos, direction, viewModelsTemp);
            }
        }

        public bool CloseExplisiveView()
        {
            lock (LockThis)
            {
                return _nViewer.CloseExplisiveView();
            }
        }

        public void SetWalkThrough(int stype)
        {
            lock (LockThis)
            {
                _nViewer.SetWalkThrough(stype);
            }
            Refresh();
        }

        /// <summary>
        /// Returns 0 without asking the viewer when another thread holds LockThis. Monitor is
        /// reentrant, so the UI thread gets the real mode even while it holds the lock.
        /// </summary>
        public int GetWalkThrough()
        {
            int walkthrough = 0;
            if (Monitor.TryEnter(LockThis))
            {
                walkthrough = _nViewer.GetWalkThrough();
                Monitor.Exit(LockThis);
            }

            return walkthrough;
        }

        public int GetWalkThroughDirection()
        {
            lock (LockThis)
            {
                return _nViewer.GetModelUpDirection();
            }
        }

        /// <summary>
        /// Null before the Loaded handler has created the viewer and again after disposal.
        /// </summary>
        public Viewer GetNViewer()
        {
            return _nViewer;
        }

        public bool GetConstraintMode()
        {
            bool mode = false;
            lock (LockThis)
            {
                mode = _nViewer.GetConstraintMode();
            }
            return mode;
        }

        /// <summary>
        /// Null until InitViewer has run.
        /// </summary>
        public AnimationPlayer GetAnimationPlayerManager()
        {
            return _animationPlayer;
        }

        public AnimationManager GetAnimationManager()
        {
            return _animationManager;
        }

        /// <summary>
        /// Mode passed with one-point and middle-drag moves; a redraw is requested after the
        /// change.
        /// </summary>
        public void SetOperaType(int operaType)
        {
            _operaType = operaType;
            Refresh();
        }

        /// <summary>
        /// Used for every pick; InitViewer sets 4 and 0.
        /// </summary>
        public int PickShapeType { get; set; }

        public int PickGeoType { get; set; }

        /// <summary>
        /// Backed by static SParameters calls rather than by a field of this control.
        /// </summary>
        public bool ReadEdge
        {
            get => SParameters.GetReadEdgeFlag();

            set => SParameters.SetReadEdgeFlag(value);
        }

        public void SetFirstPersionSpeed(float speed)
        {
            SWalkthroughHandler.SetFirstPersionSpeed(_nViewer, speed);
            Refresh();
        }

        public void SetCameraFov(float fov)
        {
            SWalkthroughHandler.SetCameraFov(_nViewer, fov);
            Refresh();
        }

        public float GetCameraFov()
        {
            return SWalkthroughHandler.GetCameraFov(_nViewer);
        }

        public void MoveStraight(float speed)
        {
            SWalkthroughHandler.MoveStraight(_nViewer, speed);
            Refresh();
        }

        public void MoveSideways(float speed)
        {
            SWalkthroughHandler.MoveSideways(_nViewer, speed);
            Refresh();
        }

        public void MoveUpAndDown(float speed)
        {
            SWalkthroughHandler.MoveUpAndDown(_nViewer, speed);
            Refresh();
        }

        public void SetDraggerMode(int mode)
        {
            SDraggerHandler.SetMode(_nViewer, mode);
            Refresh();
        }

        public void SetDraggerTransAxis(int axis)
        {
            SDraggerHandler.SetAxis(_nViewer, axis);
            Refresh();
        }

        public void AddSelectorModel(SShape model)
        {
            _nViewer.AddSelectorModel(model);
            Refresh();
        }

        public void RemoveSelectorModel(SShape model)
        {
            _nViewer.RemoveSelectorModel(model);
            Refresh();
        }

        public void ClearSelectorModel()
        {
            _nViewer.ClearSelectorModel();
            Refresh();
        }
        /// <summary>
        /// Created on first access and kept for the life of the control.
        /// </summary>
        public Selector Selector
        {
            get
            {
                if (selector == null)
                {
                    return selector = new Selector(this);
                }
                return selector;
            }

            private set => selector = value;
        }

        public SCommandManager GetCommandManager()
        {
            return _commandManage ?? (_commandManage = new SCommandManager(this));
        }

        public MeasureCommandManager GetMeasureCommandManager()
        {
            return _measureCommandManager ?? (_measureCommandManager = new MeasureCommandManager(this));
        }

        public NoteCommandManager GetNoteCommandManager()
        {
            return _noteCommandManager ?? (_noteCommandManager = new NoteCommandManager(this));
        }

        public HotSpotCommandManager GetHotSpotCommandManager()
        {
            return _hotSpotCommandManager ?? (_hotSpotCommandManager = new HotSpotCommandManager(this));
        }

        /// <summary>
        /// True when the active command took the event; with no current command it returns false
        /// and normal handling continues.
        /// </summary>
        private bool OnCommandTouchHandle(object sender, SMotionEvent mouseEvent)
        {
            SCommandManager manager = GetCommandManager();
            SCommand cmd = null;
            if (manager != null)
            {
                cmd = manager.GetCurCommand();
            }
            return cmd != null && cmd.OnTouchHandle(sender, mouseEvent);
        }

        /// <summary>
        /// Cache mapping native shape IDs to wrapper objects. Every pick resolves through it, and
        /// both OpenFile and CloseFile clear it.
        /// </summary>
        public NativeShapeManager NativeShapeManager
        {
            get
            {
                if (_nativeShapeManager == null)
                {
                    _nativeShapeManager = new NativeShapeManager(this);
                }
                return _nativeShapeManager;
            }

            set => _nativeShapeManager = value;
        }

        public ElviLio.Base.GeometryModel.GeometryModelManager GetGeometryModelManager()
        {
            return _geoModelManager ?? (_geoModelManager = new ElviLio.Base.GeometryModel.GeometryModelManager(this));
        }

        public ElviLio.Base.AnimationPath.PathManager GetPathManager()
        {
            if (_pathManager == null)
            {
                _pathManager = new PathManager(this);
            }
            return _pathManager;
        }

        public MeasureManager GetMeasureManager()
        {
            return _measureManager ?? (_measureManager = new MeasureManager(this));
        }

        public NoteManager GetNoteManager()
        {
            return _noteManager ?? (_noteManager = new NoteManager(this));
        }


        public bool LoadAllUserViews(string xmlPath)
        {
            return _nViewer.LoadAllUserViews(xmlPath);
        }

        public bool SaveAllUserViews(string xmlPath)
        {
            return _nViewer.SaveAllUserViews(xmlPath);
        }

        public void SetCurrentModelView(SModelView curModelView)
        {
            _nViewer.SetCurrentModelView(curModelView);
            Refresh();
        }

        public SModelView GetCurrentModelView()
        {
            return _nViewer.GetCurrentModelView();
        }

        public SModelView GetDefaultModelView()
        {
            return _nViewer.GetDefaultModelView();
        }

        public bool UpdateViewByCurrentScene(SModelView modelView)
        {
            return _nViewer.UpdateViewByCurrentScene(modelView);
        }

        public bool UpdateSpecialViewByCurrentScene(SModelView modelView)
        {
            return _nViewer.UpdateSpecialViewByCurrentScene(modelView);
        }

        public void ShowModelView(int viewId, bool bAni = true)
        {
            _nViewer.ShowModelView(viewId, bAni);
            Refresh();
        }

        public string GetNoteTextValue(int shapId)
        {
            return _nViewer.GetNoteTextValue(shapId);
        }

        //type : search=sourceType或者 remove = null
        public string SetNoteOperator(string type, string key, string value, int noteId)
        {
            return (_nViewer.SetNoteOperator(type, key, value, noteId));
        }

        public void SetPupillaryDistanceFactor(float factor)
        {
            _nViewer.SetPupillaryDistanceFactor(factor);
            Refresh();
        }

        //viewFileUUID.type = 元素 注解 视点
        //type : search=获取value或者 remove = 获取所有
        public string GetViewPropertyOperator(string type, int noteType, int id)
        {
            return (_nViewer.GetViewPropertyOperator(type, noteType, id));
        }
        #region 背景管理
        //背景图片配置
        public void SetBackgroundColor(SyriNex.Color topColor, SyriNex.Color bottomColor)
        {
            // The background setters do nothing without a viewer but still request a redraw; the
            // matching getters call the viewer directly.
            _nViewer?.SetBackgroundColor(topColor, bottomColor);
            Refresh();
        }

        public void SetBackgroundImage(string path, int mappingStyle)
        {
            _nViewer?.SetBackgroundImage(path, mappingStyle);
            Refresh();
        }

        public string GetBackgroundImage()
        {
            return _nViewer?.GetBackgroundImage();
        }

        public void SetBackgroundWaterMark(string path, int mappingStyle)
        {
            _nViewer?.SetBackgroundWaterMark(path, mappingStyle);

            Refresh();
        }

        public SyriNex.Color GetTopBackgroundColor()
        {
            return _nViewer.GetTopBackgroundColor();
        }

        public SyriNex.Color GetBottomBackgroundColor()
        {
            return _nViewer.GetBottomBackgroundColor();
        }

        public void SetBackgroundUseImage(bool useImage)
        {
            _nViewer?.SetBackgroundUseImage(useImage);
            Refresh();
        }

        public void SetBackgroundUseColor(bool useColor)
        {
            _nViewer?.SetBackgroundUseColor(useColor);
            Refresh();
        }

        public void SetBackgroundUseSkybox(bool useSkybox)
        {
            _nViewer?.SetBackgroundUseSkybox(useSkybox);
            Refresh();
        }

        public void SetSkybox(string path)
        {
            _nViewer?.SetSkybox(path);
            Refresh();
        }

        public bool GetBackgroundUseSkybox()
        {
            return _nViewer.GetBackgroundUseSkybox();
        }

        public bool GetBackgroundUseImage()
        {
            return _nViewer.GetBackgroundUseImage();
        }

        public bool GetBackgroundUseColor()
        {
            return _nViewer.GetBackgroundUseColor();
        }

        public void SetBackgroundUseWaterMark(bool useWaterMark)
        {
            _nViewer?.SetBackgroundUseWaterMark(useWaterMark);
            Refresh();
        }

        public bool GetBackgroundUseWaterMark()
        {
            return _nViewer.GetBackgroundUseWaterMark();
        }
        #endregion

        /// <summary>
        /// Renders one frame into a temporary offscreen buffer the size of the control and captures
        /// it. RebindUIRenderFBO is called after binding so the viewer draws into the new buffer,
        /// and again after the buffer is destroyed so drawing goes back to the normal target.
        /// Returns null when there is no viewer.
        /// </summary>
        public System.Drawing.Bitmap SnapShot()
        {
            Refresh();
            System.Drawing.Bitmap image = null;
            if (_nViewer != null)
            {
                OffScreenRenderer SnapshotFbo = new OffScreenRenderer(OpenGL, (int)ActualWidth, (int)ActualHeight, 4);
                SnapshotFbo.Bind();

                _nViewer.RebindUIRenderFBO();
                _nViewer.Refresh();
                _nViewer.Render(0);
                image = SnapshotFbo.Capture();

                SnapshotFbo.UnBind();
                SnapshotFbo.Destroy();
                _nViewer.RebindUIRenderFBO();
            }

            return image;
        }

        /// <summary>
        /// Same capture at a requested size and DPI. The control and renderer are resized first and
        /// set back to the old size right after the capture, before the buffer is released. The
        /// parameters shadow the control's ActualWidth and ActualHeight, hence the explicit this
        /// when saving the old size.
        /// </summary>
        public System.Drawing.Bitmap SnapShot(float ActualWidth, float ActualHeight, float CurrentDpiX, float CurrentDpiY)
        {
            Refresh();
            System.Drawing.Bitmap image = null;
            if (_nViewer != null)
            {
                //保存三视图参数
                int oldActualWidth = (int)this.ActualWidth;
                int oldActualHeight = (int)this.ActualHeight;
                this.Width = ActualWidth;
                this.Height = ActualHeight;
                this.ForceUpdateViewSize();
                OffScreenRenderer SnapshotFbo = new OffScreenRenderer(OpenGL, (int)this.Width, (int)this.Height, 4);
                SnapshotFbo.Bind();
                _nViewer.RebindUIRenderFBO();
                _nViewer.Refresh();
                _nViewer.Render(0);

                image = SnapshotFbo.Capture(CurrentDpiX, CurrentDpiY);
                //恢复三视图参数
                this.Width = oldActualWidth;
                this.Height = oldActualHeight;
                this.ForceUpdateViewSize();

                SnapshotFbo.UnBind();
                SnapshotFbo.Destroy();
                _nViewer.RebindUIRenderFBO();
            }

            return image;
        }


        /// <summary>
        /// Null until a viewer exists; once created, the same manager is reused.
        /// </summary>
        public WalkThroughManager GetWalkThroughManager()
        {
            if (_nViewer != null)
            {
                if (walkThroughManager == null)
                {
                    walkThroughManager = new WalkThroughManager(_nViewer);
                }
            }
            return walkThroughManager;
        }
        #region 异步读取接口

        /// <summary>
        /// Returns false without a viewer.
        /// </summary>
        public bool AsynReadCloseFile()
        {
            if (_nViewer != null)
            {
                return _nViewer.AsynReadCloseFile();
            }
            else
            {
                Refresh();
            }

            return false;
        }

        /// <summary>
        /// Fills one model from the asynchronous read and, on success, adds it to the shape cache;
        /// a redraw is requested either way.
        /// </summary>
        public bool AsynFillModel(SModel singleModel)
        {
            bool result = false;
            if (_nViewer != null)
            {
                result = _nViewer.AsynFillModel(singleModel);
                if (result)
                {
                    NativeShapeManager.Cache(singleModel, false);
                }
            }

            Refresh();
            return result;
        }
        #endregion
        #region 2.0 三通道接口
        /// <summary>
        /// Registers the code together with a single MAC address, then reports whether
        /// authorization was obtained.
        /// </summary>
        public bool SetLicenseCode(string licenseCode)
        {
            SLicenseManager.SetLicense(licenseCode);
            SLicenseManager.SetMacs((new List<string> { GetMacAddress() }).ToArray());
            return SLicenseManager.GetObtainAuthorization();
        }
        /// <summary>
        /// Walks all IP-enabled adapters and keeps the MAC of the last one found; returns an empty
        /// string when there is none.
        /// </summary>
        private string GetMacAddress()
        {
            string macAddresses = string.Empty;

            System.Management.ManagementClass mc = new System.Management.ManagementClass("Win32_NetworkAdapterConfiguration");
            foreach (System.Management.ManagementObject result in mc.GetInstances())
            {
                if ((bool)result["IPEnabled"] == true)
                {
                    macAddresses = result["MacAddress"].ToString();
                }
            }
            return macAddresses;
        }

        #region 节点操作
        /// <summary>
        /// Both name lookups here use the same fuzzy search.
        /// </summary>
        public List<SShape> GetShapeByName(string name)
        {
            lock (LockThis)
            {
                //SHACK: 临时英文模糊搜索
                return NativeShapeManager.GetShapeByNameFuzzy(name);
            }
        }

        public List<SShape> GetShapeByNameFuzzys(string name)
        {
            //SHACK: 临时英文模糊搜索
            lock (LockThis)
            {
                return NativeShapeManager.GetShapeByNameFuzzy(name);
            }
        }

        //根据模型路径寻找到模型
        public SShape GetShapByPath(string svlPath)
        {
            // With UseSimplePath the argument is the shape ID in decimal, so "42" resolves ID 42,
            // and text that is not a number makes Convert.ToUInt64 throw. Otherwise the viewer
            // maps the path to an ID.
            lock (LockThis)
            {
                var shapid = 0UL;
                //根据选项选择传入不同的ID
                if (!GetParameters().UseSimplePath)
                {
                    shapid = _nViewer.GetShapIdByPath(svlPath);
                }
                else
                {
                    shapid = Convert.ToUInt64(svlPath);
                }
                return NativeShapeManager.GetShape(shapid);
            }
        }

        /// <summary>
        /// Null when the path resolves to no shape or to a shape that is not an SModel.
        /// </summary>
        public SModel GetModelByPath(string svlpath)
        {
            lock (LockThis)
            {
                return GetShapByPath(svlpath) as SModel;
            }
        }
        public SModel GetModelBySVLPath(string svlpath)
        {
            lock (LockThis)
            {
                return GetShapBySVLPath(svlpath) as SModel;
            }
        }

        //根据SVL路径寻找到模型
        public SShape GetShapBySVLPath(string svlPath)
        {
            lock (LockThis)
            {
                var shapid = 0UL;
                //根据选项选择传入不同的ID
                if (!GetParameters().UseSimplePath)
                {
                    // Same ID rule as GetShapByPath, but a full path goes through the viewer's
                    // SVL-path lookup.
                    shapid = _nViewer.GetShapIdBySVLPath(svlPath);
                }
                else
                {
                    shapid = Convert.ToUInt64(svlPath);
                }
                return NativeShapeManager.GetShape(shapid);
            }
        }

        /// <summary>
        /// Hands the caller's objects to the viewer's camera-state call; nothing happens without a
        /// viewer.
        /// </summary>
        public void GetCameraStates(Vector3 position, Quaternion rotation, Vector3 zoom)
        {
            if (_nViewer != null)
            {
                _nViewer.GetCameraState(position, rotation, zoom);
            }
        }

        public void SetCameraState(Vector3 position, Quaternion rotation, Vector3 zoom, bool bPlayAnimation)
        {
            if (_nViewer != null)
            {
                _nViewer.SetCameraState(position, rotation, zoom, bPlayAnimation);
            }
            Refresh();
        }

        public void SetCameraRotation(Quaternion rotation)
        {
            if (_nViewer != null)
            {
                _nViewer.SetCameraRotation(rotation);
            }
            Refresh();
        }

        public void SetModelUpDirection(int direction)
        {
            if (_nViewer != null)
            {
                _nViewer.SetModelUpDirection(direction);
            }
            Refresh();
        }

        public void SetAllPMISVisible(bool isVisible)
        {
            if (_nViewer != null)
            {
                _nViewer.SetAllPMISVisible(isVisible);
            }
            Refresh();
        }

        public int GetMemoryStateLazzy()
        {
            if (_nViewer != null)
            {
                return _nViewer.GetMemoryStateLazzy();
            }
            return -1;
        }

        /// <summary>
        /// Memory states 2 and 3 count as tight; any other value, including -1 when there is no
        /// viewer, counts as rich.
        /// </summary>
        public bool IsMemoryRich()
        {
            if (GetMemoryRealTimeState() == 2 || GetMemoryRealTimeState() == 3)
                return false;

            return true;
        }

        public static void LogMemoryState()
        {
            M3DCLI.Viewer.LogMemoryState();
        }
        /// <summary>
        /// 拿到实时内存信息
        /// </summary>
        /// <returns></returns>
        public int GetMemoryRealTimeState()
        {
            if (_nViewer != null)
            {
                return _nViewer.GetMemoryRealTimeState();
            }
            return -1;
        }

        //作为升级优化内存检查
        public bool IsMemoryRichForOptimize()
        {
            // Returns true when no viewer exists.
            if (_nViewer != null)
            {
                return _nViewer.IsMemoryRichForOptimize();
            }
            else
            {
                return true;
            }
        }
        #endregion
        #endregion
        #region 管理器
        /// <summary>
        /// The manager properties below create their object on first access and keep it; most of
        /// them get this control.
        /// </summary>
        public ElviLio.Base.Utils.MemoryDetector MemoryDetector
        {
            get
            {
                if (_memoryDetector == null)
                {
                    _memoryDetector = new ElviLio.Base.Utils.MemoryDetector(this);
                }
                return _memoryDetector;
            }
        }

        //远程通信管理
        public ElviLio.Base.Loader.CommucatorManager CommucatorManager
        {
            get
            {
                if (_commucatorManager == null)
                {
                    _commucatorManager = new ElviLio.Base.Loader.CommucatorManager(this);
                }
                return _commucatorManager;
            }
        }

        //图层管理器
        public ElviLio.Base.Layer.SLayerManager LayerManager
        {
            get
            {
                if (_layerManager == null)
                {
                    _layerManager = new ElviLio.Base.Layer.SLayerManager(this);
                }
                return _layerManager;
            }
        }

        public SModelViewManager ModelViewManager
        {
            get
            {
                if (_modelViewManager == null)
                {
                    _modelViewManager = new SModelViewManager(this);
                }
                return _modelViewManager;
            }
        }

        public SceneLoader SceneLoader
        {
            get
            {
                if (_sceneLoader == null)
                {
                    _sceneLoader = new SceneLoader(this);
                }
                return _sceneLoader;
            }
            set => _sceneLoader = value;
        }

        /// <summary>
        /// Optional. Every recording call in this control uses ?., so a null recorder turns
        /// recording off.
        /// </summary>
        public MacroRecorder MacroRecorder { get => macroRecorder; set => macroRecorder = value; }

        #region 2.0 新增远程读接口


        /// <summary>
        /// 动态加入远程模型。
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool AddRemoteModel(SModel model)
        {
            return false;
        }

        /// <summary>
        /// 动态光滑远程模型
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool RemoveRemoteModel(SModel model)
        {
            return false;
        }

        /// <summary>
        /// 动态清空远程模型
        /// </summary>
        /// <returns></returns>
        public bool ClearRemoteModel()
        {
            return false;
        }
        #endregion
        #region 2.0 第一人称漫游控制接口
        /// <summary>
        /// 关闭第一人称漫游系统。
        /// </summary>
        /// <returns></returns>
        public bool CloseWalkthrough()
        {
            return false;
        }
        #endregion
        #region 2.0 聚焦目标后距离倍数调节接口
        /// <summary>
        /// 设置聚焦后摄像机到模型的倍数，可影响focusModel的缩放距离
        /// </summary>
        /// <param name="defaultFactor"></param>
        /// <returns></returns>
        public bool SetFoucusModelScaleFactor(float defaultFactor)
        {

            // Stored in the user parameters only; the viewer is not called here, and the method
            // always returns true.
            GetParameters().SetFoucusModelScaleFactor(defaultFactor);
            Refresh();
            Refresh();
            return true;
        }
        #endregion
        #region 异步读

        /// <summary>
        /// 创建控制器
        /// </summary>
        public bool CreateNewReader()
        {
            // Returns false without a viewer.
            lock (LockThis)
            {
                if (_nViewer != null)
                {
                    return _nViewer.CreateNewReader();
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// 关闭控制器
        /// </summary>
        public void CloseReader()
        {
            lock (LockThis)
            {
                if (_nViewer != null)
                {
                    _nViewer.CloseReader();
                }
            }
        }
        /// <summary>
        /// 返回byte文件压缩包内的文件
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public byte[] GetSVLXFileItem(string fileName)
        {
            lock (LockThis)
            {
                if (_nViewer != null)
                {
                    return _nViewer.GetSVLXFileItem(fileName);
                }
                else
                {
                    return null;
                }
            }
        }

        public byte[] GetSVLXFileItem(string fileName, bool bByExt = true)
        {
            lock (LockThis)
            {
                if (_nViewer != null)
                {
                    return _nViewer.GetSVLXFileItem(fileName, bByExt);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns -1 without a viewer; unlike the overloads above, it takes no lock.
        /// </summary>
        public int GetSVLXFileItemToFile(string fileName, string dstFileName)
        {
            if (_nViewer != null)
            {
                return _nViewer.GetSVLXFileItemToFile(fileName, dstFileName);
            }
            else
            {
                return -1;
            }
        }
        /// <summary>
        /// 获取所有shape
        /// </summary>
        /// <returns></returns>
        public Dictionary<ulong, M3DCLI.SShape> AllShapes()
        {
            lock (LockThis)
            {
                return NativeShapeManager.NativeShapeCache;
            }
        }
        #endregion
        #endregion
        #region 验收相机恢复
        public void RestoreSelectedModle()
        {
            lock (LockThis)
            {
                if (_nViewer != null)
                {
                    _nViewer.RestoreSelectedModle();
                    Refresh();
                }
            }
        }
        #endregion

        #region new 2014-06-28

        public void InitBaseControl()
        {
        }

        #region 移动工具

        /// <summary>
        /// 初始化旋转中心
        /// </summary>
        public void InitRotationCenter()
        {
            // Creates the hidden, unselectable red marker used during a left drag and registers it
            // with the geometry manager.
            _rotationPoint = new SPoint();
            SyriNex.Color regionColor = new SyriNex.Color(1, 0, 0, 1);
            _rotationPoint.SetColor(regionColor);

            _rotationPoint.SetVisible(false);
            _rotationPoint.SetStyle(0);
            _rotationPoint.SetName("RotationPoint");
            _rotationPoint.SetSetSelectable(false);

            GetGeometryModelManager().AddGeoData(_rotationPoint);
        }

        public void InitWindowsRotationCenter()
        {
            // Same kind of marker, moved by the WPF wheel handler outside designer mode; both
            // markers carry the name RotationPoint.
            _rotationPoint1 = new SPoint();
            SyriNex.Color regionColor = new SyriNex.Color(1, 0, 0, 1);
            _rotationPoint1.SetColor(regionColor);

            _rotationPoint1.SetVisible(false);
            _rotationPoint1.SetStyle(0);
            _rotationPoint1.SetName("RotationPoint");
            _rotationPoint1.SetSetSelectable(false);

            GetGeometryModelManager().AddGeoData(_rotationPoint1);
        }

        /// <summary>
        /// 移除旋转中心
        /// </summary>
        public void RemoveRotationCenter()
        {
            // Both markers are unregistered and dropped, so drags and wheel steps stop showing
            // them until they are created again.
            GetGeometryModelManager().RemoveGeoData(_rotationPoint1);
            GetGeometryModelManager().RemoveGeoData(_rotationPoint);
            _rotationPoint = null;
            _rotationPoint1 = null;
        }
        #endregion

        /// <summary>
        /// 构造视图所需数据，包括图层管理器和名表
        /// </summary>
        public void FillModelExternInfo()
        {
            // Layers are built only when the UseLayer user parameter is on.
            lock (LockThis)
            {
                if (GetParameters().UseLayer)
                    LayerManager.ConstructLayers();
            }
        }

        /// <summary>
        /// Returns -1 without a viewer, otherwise the viewer's result.
        /// </summary>
        public int SaveSVLToSVLX(string srcPath, string srcDesPath)
        {
            lock (LockThis)
            {
                if (_nViewer != null)
                {
                    return _nViewer.SaveSVLToSVLX(srcPath, srcDesPath);
                }
                else
                {
                    return -1;
                }
            }
        }
        #endregion

        #region 飞行模式
        private bool _flyMode;

        public bool FlyMode
        {
            get => _flyMode;
            set => _flyMode = value;
        }

        private bool lookaround;

        /// <summary>
        /// Setting it also makes IsFixHeadRotate report 1.
        /// </summary>
        public bool Lookaround
        {
            get => lookaround;

            set
            {
                this.lookaround = value;
                ViewNatives.SetLookRoundMode(this._nViewer, this.lookaround);
            }
        }

        /// <summary>
        /// Sets a custom cursor from the application's data/pic folder with its hot spot at 0,0;
        /// CloseFlyMode puts the arrow back.
        /// </summary>
        public void OpenFlyMode()
        {
            FlyMode = true;

            //设置遂行模式中的鼠标样式
            this.Cursor = ElviLio.Base.Utils.CursorHelper.CreateCursor(
                                    SViewParameters.GetAppDefaultWorkPath() + "/data/pic/flymode.png", 0, 0);
        }

        public void CloseFlyMode()
        {
            FlyMode = false;

            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        #endregion

        public CLIUnDoRecorder GetUnDoRecorder()
        {
            return UnDoManager.GetCLIUnDoRecorder();
        }

        #region 模型管理

        private SModelManager modelManager;
        public SModelManager ModelManager
        {
            get
            {
                if (modelManager == null)
                {
                    modelManager = new SModelManager(this);
                }
                return modelManager;
            }
        }
        #endregion

        #region 界面UI图层管理
        private ScreenUILayerManager screenUILayerManager;
        public ScreenUILayerManager ScreenUILayerManager
        {
            get
            {
                if (screenUILayerManager == null)
                {
                    screenUILayerManager = new ScreenUILayerManager(this);
                }
                return screenUILayerManager;
            }
        }
        #endregion

        #region 变换控制器管理

        private DraggerManager draggerManager;

        public DraggerManager DraggerManager
        {
            get
            {
                if (draggerManager == null)
                {
                    draggerManager = new DraggerManager(this);
                }
                return draggerManager;
            }
        }
        #endregion

        #region 切割平面管理
        private SectionManager sectionManager;

        public SectionManager SectionManager
        {
            get
            {
                if (sectionManager == null)
                {
                    sectionManager = new SectionManager(this);
                }
                return sectionManager;
            }
        }
        #endregion

        #region 热点操作器
        private SHotSpotManager hotspotManater;
        public SHotSpotManager SHotSpotManager
        {
            get
            {
                if (hotspotManater == null)
                {
                    // Created with the file path known at that moment and bound to the viewer that
                    // exists then.
                    hotspotManater = new SHotSpotManager(readFilePath);
                    hotspotManater.SetViewer(this.GetNViewer());
                    hotspotManater.AddHotSpotLoadedEvent();
                }
                return hotspotManater;
            }
        }
        #endregion

        #region 群组管理
        private SGroupManager groupManager;
        public SGroupManager GroupManager
        {
            get
            {
                if (groupManager == null)
                {
                    // Bound to the viewer present on first access and subscribed to its
                    // group-loaded notice.
                    groupManager = new SGroupManager();
                    groupManager.ViewControl = this;
                    groupManager.SetViewer(this.GetNViewer());
                    groupManager.AddGroupLoadedEvent();
                }
                return groupManager;
            }
        }

        #endregion

        #region CLIUnDo
        private CLIUnDoManager unDoManager;

        public CLIUnDoManager UnDoManager
        {
            get
            {
                if (unDoManager == null)
                {
                    unDoManager = new CLIUnDoManager();
                }
                return unDoManager;
            }
        }
        #endregion

        #region 灯光操作器
        private SLightManager lightManager;
        public SLightManager LightManager
        {
            get
            {
                if (lightManager == null)
                {
                    lightManager = new SLightManager(this);
                }
                return lightManager;
            }
            set => lightManager = value;
        }
        #endregion

        #region 相机管理器
        private SCameraManager cameraManager;
        public SCameraManager CameraManager
        {
            get
            {
                if (cameraManager == null)
                {
                    cameraManager = new SCameraManager(this);
                }
                return cameraManager;
            }
            set => cameraManager = value;
        }
        #endregion

        #region PMI操作器
        private SPMIManager pmiManager;
        public SPMIManager PMIManager
        {
            get
            {
                if (pmiManager == null)
                {
                    pmiManager = new SPMIManager(this);
                }
                return pmiManager;
            }
            set => pmiManager = value;
        }
        #endregion

        #region 资源管理器
        private SResourceManager resourceManager;
        public SResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                {
                    resourceManager = new SResourceManager(this);
                }
                return resourceManager;
            }
            set => resourceManager = value;
        }
        #endregion

        #region 注解管理器
        private SAnnotationManager sannotationManager;
        public SAnnotationManager AnnotationManager
        {
            get
            {
                if (sannotationManager == null)
                {
                    sannotationManager = new SAnnotationManager(this);
                }
                return sannotationManager;
            }
            set => sannotationManager = value;
        }
        #endregion

        #region 导入笔记管理器
        private SNoteManager snoteManager;
        public SNoteManager NoteManager
        {
            get
            {
                if (snoteManager == null)
                {
                    snoteManager = new SNoteManager(this);
                }
                return snoteManager;
            }
            set => snoteManager = value;
        }
        #endregion

        #region 全局效果
        /// <summary>
        /// Kept even when no viewer exists, but passed to the viewer only when set.
        /// </summary>
        private string _globalEffect = "";
        public string GlobalEffect
        {
            get => _globalEffect;
            set
            {
                _globalEffect = value;
                if (_nViewer != null)
                {
                    _nViewer.SetGlobalEffect(_globalEffect);
                }
            }
        }
        #endregion

        #region 界面回调

        public delegate void GUICBDelegate(string msg);

        public event GUICBDelegate GUIEvent;
        private CLIGUICB guiCB = null;
        /// <summary>
        /// Native GUI message callback. When anyone listens, the message is read as an ANSI string
        /// up to its first null byte and passed to GUIEvent.
        /// </summary>
        private void GUICBFunction(System.IntPtr pMSG, int msgSize)
        {
            if (GUIEvent != null)
            {
                string str = Marshal.PtrToStringAnsi(pMSG);
                GUIEvent(str);
            }
        }

        /// <summary>
        /// Always returns true, whether or not a viewer ran the command.
        /// </summary>
        public bool ExecuteGUICmd(string cmd)
        {
            if (_nViewer != null)
            {
                _nViewer.ExecuteGUICmd(cmd);
            }
            return true;
        }
        #endregion

        #region 初始化c#和交互接口
        /// <summary>
        /// Registers the GUI and refresh callbacks once each. The delegates live in fields so they
        /// remain reachable while native code holds their pointers.
        /// </summary>
        private void InitNativeCB()
        {
            if (guiCB == null)
            {
                guiCB = GUICBFunction;
                GC.KeepAlive(guiCB);
                /////界面回调cs代码
                GetNViewer().SetGuiCB(guiCB);
            }

            if (refreshCB == null)
            {
                refreshCB = new CLIRefreshCB(Rrfresh);
                _nViewer.SetRefreshCB(_nViewer, refreshCB);
                GC.KeepAlive(refreshCB);
            }
        }
        #endregion

        #region 材质

        public object MaterialWindow
        {
            get => materialWindow;
            set => materialWindow = value;
        }

        public object MateriaLibrarylControl
        {
            get => materiaLibrarylControl;
            set => materiaLibrarylControl = value;
        }
        private object materialWindow;
        private object materiaLibrarylControl;

        public bool IsFilterTouchEvent { get => isFilterTouchEvent; set => isFilterTouchEvent = value; }

        public void updateScreenBox()
        {
            this._nViewer.updateScreenBox();
        }

        #endregion
        #region 相机操作

        /// <summary>
        /// Builds a per-process temp folder under the user's Documents folder, ending in the
        /// model's file name without extension. For example, C:\m\part.svlx ends the path with
        /// part, and a name without a dot is kept whole. Returns an empty string when no file has
        /// been read; the folder is not created here.
        /// </summary>
        public string GetSViewDesignerTempPath()
        {
            string tepPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            tepPath = tepPath + "\\TalraTo\\SView Designer Temp\\" + System.Diagnostics.Process.GetCurrentProcess().Id.ToString();

            if (ReadFilePath == null || readFilePath == "")
                return "";
            int i1 = ReadFilePath.LastIndexOf("\\");
            int i2 = ReadFilePath.LastIndexOf(".");

            string modelName = "";

            if (i2 < 0)
                modelName = ReadFilePath.Substring(i1 + 1, ReadFilePath.Length - i1 - 1);
            else
                modelName = ReadFilePath.Substring(i1 + 1, i2 - i1 - 1);

            if (modelName != null && modelName != "")
                tepPath = tepPath + "\\" + modelName;

            return tepPath;
        }

        public ulong GetUUID()
        {
            return (ulong)_nViewer.GetUUID();
        }

        /// <summary>
        /// Same scheme as the designer temp path, under a different subfolder.
        /// </summary>
        public string GetSViewTempPath()
        {
            string tepPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            tepPath = tepPath + "\\TalraTo\\SView\\Temp\\" + System.Diagnostics.Process.GetCurrentProcess().Id.ToString();

            if (string.IsNullOrEmpty(ReadFilePath))
                return "";
            int i1 = ReadFilePath.LastIndexOf("\\");
            int i2 = ReadFilePath.LastIndexOf(".");

            string modelName = "";

            if (i2 < 0)
                modelName = ReadFilePath.Substring(i1 + 1, ReadFilePath.Length - i1 - 1);
            else
                modelName = ReadFilePath.Substring(i1 + 1, i2 - i1 - 1);

            if (modelName != null && modelName != "")
                tepPath = tepPath + "\\" + modelName;

            return tepPath;
        }

        /// <summary>
        /// Only order-type annotations get their tag type updated.
        /// </summary>
        public void UpdateAnnotationTagType()
        {
            List<SAnnotation> annotationList = null;
            if (AnnotationManager != null)
            {
                annotationList = AnnotationManager.Annotations;
            }

            if (annotationList != null)
            {
                foreach (var item in annotationList)
                {
                    if (item != null && item.GetAnnotationType() == SAnnotation.ANNOTATION_TYPE_ORDER)
                    {
                        item.UpdateTagType();
                    }
                }
            }
        }

        /// <summary>
        /// Returns false without a viewer.
        /// </summary>
        public bool isJewel()
        {
            var result = false;

            if (_nViewer != null)
            {
                result = _nViewer.IsJewel();
            }

            return result;
        }

        #endregion

        #region 工厂模式管控接口

        public void InitCamera()
        {
            if (this._nViewer != null)
            {
                this._nViewer.InitCamera();
            }
        }

        /// <summary>
        /// Any positive mode first sets a 60-degree field of view, and with hardware active stereo
        /// it is forced to mode 2; zero or negative modes pass through unchanged.
        /// </summary>
        public void SetStereo(int iMode)
        {
            if (iMode > 0)
            {
                SetCameraFov(60);
            }
            if (iMode > 0 && bIsActiveStereoMod)
            {
                iMode = 2;
            }
            _nViewer.IsUseStereoMode(iMode);
            Refresh();
        }

        /// <summary>
        /// Re-raises the WinForms double click as a WPF MouseDoubleClick routed event on this
        /// control, so handlers attached to MouseDoubleClick also serve the stereo surface.
        /// </summary>
        private void FrmActStereo_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.RaiseEvent(CreateMouseButtonEventArgs(MouseDoubleClickEvent, e.Button));
        }


        /// <summary>
        /// Stereo-surface twin of the WPF wheel handler using WinForms coordinates; it skips the
        /// active-command check.
        /// </summary>
        private void FrmActStereo_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (IsDesigner && _designerParameters.strMouseStyle == 2 && _bZoom == false)
            {
                return;
            }

            lock (LockThis)
            {
                var ScreenW = (float)Width;
                var ScreenH = (float)Height;
                float eX = e.Location.X;
                float eY = e.Location.Y;
                if (_isWheelPressing)
                {
                    return;
                }

                IsMouseWheeling = true;

                float k = 1.0f - e.Delta * 0.001f * wheelDirection;

                float d = ScreenW * 0.1f;
                _touchPnts[0] = eX + d;
                _touchPnts[1] = eY + d;
                _touchPnts[2] = eX - d;
                _touchPnts[3] = eY - d;
                _nViewer.OperaDown(_touchPnts, 2);

                _touchPnts[0] = eX + d * k;
                _touchPnts[1] = eY + d * k;
                _touchPnts[2] = eX - d * k;
                _touchPnts[3] = eY - d * k;

                strText += e.Delta.ToString() + "  ";
                _nViewer.OperaMove(_touchPnts, 2, 0);

                _nViewer.OperaMove(_touchPnts, 2, 0);

                //需要调用使用设置的沿固定旋转中心点
                if (IsDesignatedRotation)
                {
                    _nViewer.SetRotationCenter(eX, eY, IsFixHeadRotate());
                }
                //使用沿局域限定的旋转中心点
                if (!IsDesigner)
                {
                    _nViewer.SetRotationCenter(eX, eY, IsFixHeadRotate());
                    Vector3 m = GetNViewer().GetPickPosition(new Vector2(eX, eY), true);
                    if (m != null && _rotationPoint1 != null)
                    {
                        _rotationPoint1?.SetVisible(true);
                        _rotationPoint1?.SetPoint(m);
                    }
                }
                Refresh();
                IsMouseWheeling = false;

                Refresh();

                this.MacroRecorder?.RecordCameraState(this);
                this.MacroRecorder?.RecordSelectShapeTransform(this, Selector);
            }
        }

        /// <summary>
        /// WinForms twin of SViewBaseControlMouseUp; it neither computes _bZoom nor releases mouse
        /// capture.
        /// </summary>
        private void FrmActStereo_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            float eX = e.Location.X;
            float eY = e.Location.Y;

            var styleType = _designerParameters.strMouseStyle;
            lock (LockThis)
            {
                Selector.RemovePreSelect();
                _isWheelPressing = false;
                //---------------判断是否需要使用其他的工具操作
                if (rect != null)
                {
                    if (_bLeftBtnDown && ((System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Control) == System.Windows.Forms.Keys.Control) && IsFrameSelect)
                    {
                        if (rect.Width * rect.Width + rect.Height * rect.Height < 450)
                        {
                            _singleClickFlag = true;
                        }
                        else
                        {
                            Rect r = new Rect(_firstLocation, _endLocation);
                            if (_firstLocation.X < _endLocation.X && _firstLocation.Y < _endLocation.Y)
                            {
                                FrameSelection(r, 1);
                            }
                            else
                            {
                                FrameSelection(r, 2);
                            }
                        }
                    }
                }

                //清楚选择框
                if (rect != null)
                {
                    canvas.Children.Remove(rect);
                    rect = null;
                }

                if (_mouseState[0] == 1)
                {
                    SMotionEvent mouseEvent = new SMotionEvent(e, eX, eY);
                    mouseEvent.EventType = SMotionEvent.TOUCH_MASK.TOUCH_UP;
                    mouseEvent.TouchCount = 1;
                    if (OnCommandTouchHandle(this, mouseEvent))
                    {
                        return;
                    }
                    _mouseState[0] = 0;

                    _touchPnts[0] = eX;
                    _touchPnts[1] = eY;
                    _nViewer.OperaUp(_touchPnts, 1);
                    _touchDown = false;

                    if (_singleClickFlag)
                    {
                        SelectShape(eX, eY, PickShapeType, PickGeoType);
                    }

                    if (LeftMouseDownEvent != null)
                    {
                        LeftMouseDownEvent(this, eX.ToString(), eY.ToString());
                    }
                }
                else if (_mouseState[1] == 1)
                {
                    _mouseState[1] = 0;

                    _lastMousePosition = new Point(eX, eY);

                    var ScreenW = (float)Width;
                    var ScreenH = (float)Height;

                    float d = ScreenW * 0.001f;
                    _touchPnts[0] = eX + d;
                    _touchPnts[1] = eY + d;
                    _touchPnts[2] = eX - d;
                    _touchPnts[3] = eY - d;

                    _nViewer.OperaUp(_touchPnts, 2);

                    SMotionEvent mouseEvent = new SMotionEvent(e, eX, eY);
                    mouseEvent.EventType = SMotionEvent.TOUCH_MASK.TOUCH_UP;
                    mouseEvent.TouchCount = 2;
                    if (OnCommandTouchHandle(this, mouseEvent))
                    {
                        return;
                    }

                    _touchDown = false;

                }
                else if (_mouseState[2] == 1)
                {
                    _mouseState[2] = 0;
                    //右键弹起调用三视图菜单
                    if (RightMouseDownEvent != null)
                    {
                        RightMouseDownEvent(this, eX.ToString(), eY.ToString());
                    }
                }
                Refresh();
            }

            _mouseState[0] = 0;
            _mouseState[1] = 0;
            _mouseState[2] = 0;
            _singleClickFlag = false;
            if (_rotationPoint != null)
            {
                _rotationPoint.SetVisible(false);
            }
        }

        /// <summary>
        /// WinForms twin of the drag part of MouseMove. e.Button is compared for equality, so a
        /// chord such as left plus middle continues nothing, and mouse styles, hover and the rubber
        /// band are not handled here.
        /// </summary>
        private void FrmActStereo_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            lock (LockThis)
            {
                _singleClickFlag = false;

                int optionType = -1;
                var styleType = _designerParameters.strMouseStyle;
                
                float eX = e.Location.X;
                float eY = e.Location.Y;

                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    optionType = 1;
                }

                if (e.Button == System.Windows.Forms.MouseButtons.Middle)
                {
                    optionType = 0;
                }

                if (optionType == 1 && _mouseState[0] == 1)
                {
                    #region 按住左键操作
                    if (Math.Abs(_lastMousePosition.X - eX) < TOLERANCE &&
                        Math.Abs(_lastMousePosition.Y - eY) < TOLERANCE)
                    {
                        return;
                    }

                    _touchPnts[0] = e.Location.X;
                    _touchPnts[1] = e.Location.Y;
                    _nViewer.OperaMove(_touchPnts, 1, _operaType);

                    if (rotationPointPosition != null && _rotationPoint != null)
                    {
                        _rotationPoint.SetPoint(rotationPointPosition);
                        _rotationPoint.SetVisible(true);
                    }

                    Refresh();
                    #endregion 按住左键操作
                }
                else if (optionType == 0 && _mouseState[1] == 1)
                {
                    _isWheelPressing = true;

                    if (Math.Abs(_lastMousePosition.X - eX) < TOLERANCE &&
                        Math.Abs(_lastMousePosition.Y - eY) < TOLERANCE)
                    {
                        return;
                    }

                    var ScreenW = (float)Width;
                    var ScreenH = (float)Height;

                    float d = ScreenW * 0.001f;
                    _touchPnts[0] = eX + d;
                    _touchPnts[1] = eY + d;
                    _touchPnts[2] = eX - d;
                    _touchPnts[3] = eY - d;

                    _nViewer.OperaMove(_touchPnts, 2, _operaType);
                    Refresh();
                }

                // The last position is updated after every move that was not skipped.
                _lastMousePosition = new Point(eX, eY);
            }
        }

        /// <summary>
        /// WinForms twin of MouseDown without mouse styles: left starts a one-point drag, and
        /// middle starts a two-point drag with capture on the child. The rotation center moves only
        /// in designer mode.
        /// </summary>
        private void FrmActStereo_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            int optionType = -1;
            var styleType = _designerParameters.strMouseStyle;
            bool isShiftPress = false;
            bool isCtrlPress = false;
            if(System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Shift)
            {
                isShiftPress = true;
            }
            if(System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
            {
                isCtrlPress = true;
            }

            _bLeftBtnDown = false;
            _bRightBtnDown = false;
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                optionType = 1;
                _bLeftBtnDown = true;
            }
            if (e.Button == System.Windows.Forms.MouseButtons.Middle)
            {
                optionType = 0;
                windowsFormsHost.Child.Capture = true;
            }

            lock (LockThis)
            {
                _singleClickFlag = false;

                // Set before the command check, unlike the WPF handler.
                _lastMousePosition = new Point(e.Location.X, e.Location.Y);

                if (optionType == 0)
                {
                    _isWheelPressing = true;
                    
                    var ScreenW = (float)Width;
                    var ScreenH = (float)Height;

                    float d = ScreenW * 0.001f;
                    _touchPnts[0] = (float)_lastMousePosition.X + d;
                    _touchPnts[1] = (float)_lastMousePosition.Y + d;
                    _touchPnts[2] = (float)_lastMousePosition.X - d;
                    _touchPnts[3] = (float)_lastMousePosition.Y - d;

                    _mouseState[1] = 1;

                    _nViewer.OperaDown(_touchPnts, 2);
                }
                else if (optionType == 1)
                {
                    #region 按住左键操作
                    //-----------判断是否需要使用其他的工具操作
                    if (IsFrameSelect)
                    {
                        _firstLocation = new Point(e.Location.X, e.Location.Y);
                        rect = null;
                    }

                    SMotionEvent mouseEvent = new SMotionEvent(e, e.Location.X, e.Location.Y);
                    mouseEvent.EventType = SMotionEvent.TOUCH_MASK.TOUCH_DOWN;
                    mouseEvent.TouchCount = 1;
                    if (OnCommandTouchHandle(this, mouseEvent))
                    {
                        return;
                    }

                    _touchPnts[0] = e.Location.X;
                    _touchPnts[1] = e.Location.Y;

                    _nViewer.OperaDown(_touchPnts, 1);

                    _singleClickFlag = true;
                    _mouseState[0] = 1;

                    rotationPointPosition =
                        GetNViewer().GetPickPosition(new Vector2(e.Location.X, e.Location.Y), true);

                    //需要调用使用设置的沿固定旋转中心点
                    if (IsDesignatedRotation)
                    {
                        if (IsDesigner)
                        {
                            _nViewer.SetRotationCenter(e.Location.X, e.Location.Y, IsFixHeadRotate());
                            rotationX = e.Location.X;
                            rotationY = e.Location.Y;
                        }
                    }

                    #endregion 按住左键操作
                }
            }
        }

        /// <summary>
        /// Maps a single WinForms button; None or a combination of buttons throws
        /// InvalidOperationException.
        /// </summary>
        private static MouseButton ToMouseButton(System.Windows.Forms.MouseButtons button)
        {
            switch (button)
            {
                case System.Windows.Forms.MouseButtons.Left:
                    return MouseButton.Left;
                case System.Windows.Forms.MouseButtons.Right:
                    return MouseButton.Right;
                case System.Windows.Forms.MouseButtons.Middle:
                    return MouseButton.Middle;
                case System.Windows.Forms.MouseButtons.XButton1:
                    return MouseButton.XButton1;
                case System.Windows.Forms.MouseButtons.XButton2:
                    return MouseButton.XButton2;
                default:
                    throw new System.InvalidOperationException();
            }
        }

        /// <summary>
        /// Builds a WPF button event on the primary mouse device with timestamp 0.
        /// </summary>
        private static System.Windows.Input.MouseButtonEventArgs CreateMouseButtonEventArgs(
            System.Windows.RoutedEvent handler, System.Windows.Forms.MouseButtons button)
        {
            return new System.Windows.Input.MouseButtonEventArgs(System.Windows.Input.InputManager.Current.PrimaryMouseDevice, 0,
                    ToMouseButton(button)) { RoutedEvent = handler };
        }

        #endregion

        #region 控件事件
        public event SViewBase_Loaded ControlLoadedEvent;
        public event SViewBase_FileLoadBegin FileLoadBeginEvent;
        public event SViewBase_FileLoading FileLoadingEvent;
        public event SViewBase_FileLoadEnd FileLoadEndEvent;
        public event SViewBase_FileLoadFinished FileLoadFinishedEvent;
        public event SViewBase_RightMouseDown RightMouseDownEvent;
        public event SViewBase_RestoreView RestoreViewEvent;
        public event SViewBase_LeftMouseDown LeftMouseDownEvent;
        public event SViewBase_FullScreen FullScreenEvent;
        public event SViewBase_LeftMouseDoubleClick LeftMouseDoubleClickEvent;
        public event SViewBase_RightMouseDoubleClick RightMouseDoubleClickEvent;
        public event SViewBase_MiddleMouseDoubleClick MiddleMouseDoubleClickEvent;
        public event SViewBase_ReadEndEventHandler ReadEndEvent;
        public event SViewBase_CreateCompNameBeginHandler CreateCompNameBeginEvent;
        public event SViewBase_CreateSerilNumberBeginHandler CreateSerialNumberBeginEvent;
        public event SViewBase_CreateMeasureEndHandler CreateMeasureEndEvent;
        public event SViewBase_PlayBeginHandler PlayBeginEvent;

        private void FireBaseLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            if (ControlLoadedEvent != null)
            {
                ControlLoadedEvent(sender, routedEventArgs);
            }
        }

        public void FireCreateCompNameBeginEvent()
        {
            CreateCompNameBeginEvent?.Invoke(this);
        }

        public void FireCreateSerialNumberBeginEvent()
        {
            CreateSerialNumberBeginEvent?.Invoke(this);
        }

        public void FireCreateMeasureEndEvent(string strGUID)
        {
            CreateMeasureEndEvent?.Invoke(this, strGUID);
        }

        public void FirePlayBeginEvent(int iProcessID, int iStepID)
        {
            PlayBeginEvent?.Invoke(this, iProcessID, iStepID);
        }

        /// <summary>
        /// Deferred by 100 ms like the load notices; the handler gets ReadFilePath as it is when
        /// the notice runs, not when it was scheduled.
        /// </summary>
        public void FireReadEndEvent()
        {
            if (ReadEndEvent != null)
            {
                System.Timers.Timer t = new System.Timers.Timer();
                t.Elapsed += new System.Timers.ElapsedEventHandler(ReadEndEventTimerOut);
                t.Interval = 100;
                t.Enabled = true;
            }
        }

        private void ReadEndEventTimerOut(object sender, System.Timers.ElapsedEventArgs e)
        {
            (sender as System.Timers.Timer).Stop();

            this.Dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
                {
                    if (ReadEndEvent != null)
                        ReadEndEvent(this, ReadFilePath);
                }));
        }

        public void FullScreen(bool isFullScreen)
        {
            if (FullScreenEvent != null)
            {
                FullScreenEvent(isFullScreen);
            }
        }

        public void MeasureTipType(int tipType)
        {
            MeasureChangedTipMessageType?.Invoke(tipType);
        }

        public void MeasurePropertyStr(string properString)
        {
            MeasurePropertyString?.Invoke(properString);
        }

        /// <summary>
        /// Asks the host for a text note string. Returns null when nobody is subscribed; with
        /// several subscribers, the last one's result is returned.
        /// </summary>
        public string MeasureTextNoteStr()
        {
            if (MeasureTextNoteString != null)
            {
                return MeasureTextNoteString();
            }
            return null;
        }

        public string MeasureVoiceNoteStr(string voiceType, string guId)
        {
            if (MeasureVoiceNoteString != null)
            {
                return MeasureVoiceNoteString(voiceType, guId);
            }
            return null;
        }

        public void GetNoteXmlValue(string xmlValue)
        {
            GetTextNoteValueString?.Invoke(xmlValue);
        }

        public void GetSequenceNoteXmlValue(string xmlSequenceValue)
        {
            GetSequenceNoteValueString?.Invoke(xmlSequenceValue);
        }

        public void GetMeasureDistanceXmlValue(string xmlValue)
        {
            GetMeasureDistanceValueString?.Invoke(xmlValue);
        }

        public void GetMeasureAngleXmlValue(string xmlValue)
        {
            GetMeasureAngleValueString?.Invoke(xmlValue);
        }

        public void ShowHotSpotShowData(int shapeID, float x, float y)
        {
            ShotSpotShowDelegate?.Invoke(shapeID, x, y);
        }

        public void HideShowHotSpot()
        {
            ShotSpotHideDelegate?.Invoke();
        }

        /// <summary>
        /// Returns null when no handler is subscribed.
        /// </summary>
        public string GetMeetingName()
        {
            return GetMeetingNickNameDelegate?.Invoke();
        }

        public void KeyBoardBinding()
        {
            KeyBoardBindingEvent?.Invoke();
        }
        #endregion

        /// <summary>
        /// Dependency Property
        /// </summary>
        private static readonly DependencyProperty FrameRateProperty =
                DependencyProperty.Register("FrameRate", typeof(double), typeof(SViewControl),
                        new PropertyMetadata((double)100, OnFrameRateChanged));

        /// <summary>
        /// The OpenGL Software type.
        /// </summary>
        private static readonly DependencyProperty RenderContextTypeProperty =
                DependencyProperty.Register("RenderContextType", typeof(RenderContextType), typeof(SViewControl),
                        new PropertyMetadata(RenderContextType.DIBSection, OnRenderContextTypeChanged));

        /// <summary>
        /// The OpenGL Component.
        /// </summary>
        private OpenGL gl = new OpenGL();

        /// <summary>
        /// The OpenGL Software type.
        /// </summary>
        private static readonly DependencyProperty OpenGLVersionProperty =
                DependencyProperty.Register("OpenGLVersion", typeof(OpenGLVersion), typeof(SViewControl),
                        new PropertyMetadata(OpenGLVersion.OpenGL2_1));

        /// <summary>
        /// draw FPS dependency property
        /// </summary>
        private static readonly DependencyProperty DrawFPSProperty =
                DependencyProperty.Register("DrawFPS", typeof(bool), typeof(SViewControl),
                        new PropertyMetadata(false));

        /// <summary>
        /// Gets or sets the frame rate.
        /// </summary>
        /// <value>The frame rate.</value>
        public double FrameRate
        {
            // Only stored; its change callback is empty, and the render timer runs at a fixed
            // interval.
            get => (double)GetValue(FrameRateProperty);
            set => SetValue(FrameRateProperty, value);
        }

        /// <summary>
        /// Gets or sets the render context type.
        /// </summary>
        /// <value>The render context type.</value>
        public RenderContextType RenderContextType
        {
            // The constructor sets FBO, which RenderFrame and FillImageSource rely on for the
            // pixel copy and the vertical flip.
            get => (RenderContextType)GetValue(RenderContextTypeProperty);
            set => SetValue(RenderContextTypeProperty, value);
        }

        /// <summary>
        /// Called when [render context type changed].
        /// </summary>
        /// <param name="o">The o.</param>
        /// <param name="args">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnRenderContextTypeChanged(DependencyObject o, DependencyPropertyChangedEventArgs args)
        {
        }

        /// <summary>
        /// Disposes this control.
        /// </summary>
        public void Dispose()
        {
            // Stops the render timer and disposes the current GL context provider; the native
            // viewer is not touched here.
            StopRender();
            gl.RenderContextProvider.Dispose();
        }

        /// <summary>
        /// Gets or sets the open gl version for this control.
        /// </summary>
        public OpenGLVersion OpenGLVersion
        {
            get => (OpenGLVersion)GetValue(OpenGLVersionProperty);
            set => SetValue(OpenGLVersionProperty, value);
        }

        /// <summary>
        /// Gets the OpenGL instance.
        /// </summary>
        public OpenGL OpenGL => gl;

        /// <summary>
        /// Gets or sets if draw fps.
        /// </summary>
        public bool DrawFPS
        {
            // The setter also shows or hides the FPS label that the draw handler fills.
            get => _drawFPS;

            set
            {
                _drawFPS = value;
                if (_drawFPS)
                {
                    FPS.Visibility = Visibility.Visible;
                }
                else
                {
                    FPS.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// 显示指定of位置的的点。
        /// </summary>
        /// <param name="pos"></param>
        public void ShowIndicator(Vector3 pos)
        {
            // Creates the red indicator point on first use and registers it with the geometry
            // manager, then shows it at pos; later calls only move it.
            if (IndicatorPoint == null)
            {
                IndicatorPoint = new SPoint();
                IndicatorPoint.SetSize(2);

                SyriNex.Color color = new SyriNex.Color(1, 0, 0, 1);
                IndicatorPoint.SetColor(color);
                IndicatorPoint.SetStyle(0);
                IndicatorPoint.SetName("IndicatorPoint");
                IndicatorPoint.SetSetSelectable(false);

                GetGeometryModelManager().AddGeoData(IndicatorPoint);
            }

            IndicatorPoint.SetVisible(true);
            IndicatorPoint.SetPoint(pos);
        }

        public void HideIndicator()
        {
            if (IndicatorPoint != null)
            {
                IndicatorPoint.SetVisible(false);
            }
        }
        /// <summary>
        /// Unregisters the indicator and forgets it, so the next ShowIndicator creates a new one.
        /// </summary>
        public void DeleteIndicator()
        {
            if (IndicatorPoint != null)
            {
                GetGeometryModelManager().RemoveGeoDataTreeRoot(IndicatorPoint);
                IndicatorPoint = null;
            }
        }
        /// <summary>
        /// Counts frames skipped in VR mode.
        /// </summary>
        private long tickCnt = 0;
        private long m_BufferCounter = FRAME_BUFFER_COUNT;
        private OpenGLEventArgs eventArgsFast = null;
        /// <summary>
        /// DPI defaults. OnApplyTemplate sets m_dpiX to 0 on the FBO path, so the first
        /// FillImageSource reads the real DPI and pixel format from the bitmap.
        /// </summary>
        private double m_dpiX = 96d;
        private double m_dpiY = 96d;
        private System.Windows.Media.PixelFormat m_format =
                System.Windows.Media.PixelFormats.Bgra32;

        /// <summary>
        /// 3d动画时间戳
        /// </summary>
        protected double frameTime;

        /// <summary>
        /// 渲染txt方式显示FPS
        /// </summary>
        private bool _drawFPS = false;

        /// <summary>
        /// Stopwatch
        /// </summary>
        protected System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        #region message

        public event MeasureChangedEventHandler MeasureChangedTipMessageType;
        public event MeasurePropertyStringEventHandler MeasurePropertyString;
        public event MeasureTextNoteStringEventHandler MeasureTextNoteString;
        public event MeasureVoiceNoteStringEventHandler MeasureVoiceNoteString;

        public delegate void MeasureChangedEventHandler(int tipType);
        public delegate void MeasurePropertyStringEventHandler(string properString);
        public delegate string MeasureTextNoteStringEventHandler();
        public delegate string MeasureVoiceNoteStringEventHandler(string voiceType, string guId);

        #endregion

        #region 消息事件
        public event ResetExplosiveControlHandler ResetExplosiveControlEvent;
        public event GetTextNoteXmlValueStringHandler GetTextNoteValueString;
        public event GetTextNoteXmlValueStringHandler GetSequenceNoteValueString;
        public event GetMeasureDistanceXmlValueStringHandler GetMeasureDistanceValueString;
        public event GetMeasureAngleXmlValueStringHandler GetMeasureAngleValueString;

        public event ShotSpotShowHandler ShotSpotShowDelegate;
        public event ShotSpotHideHandler ShotSpotHideDelegate;

        public event GetMeetingNickNameHandler GetMeetingNickNameDelegate;

        public event KeyBoardBindingHandler KeyBoardBindingEvent;

        public delegate void ResetExplosiveControlHandler();
        public delegate void GetTextNoteXmlValueStringHandler(string xmlValue);
        public delegate void GetSequenceNoteXmlValueStringHandler(string xmlSequenceValue);
        public delegate void GetMeasureDistanceXmlValueStringHandler(string xmlValue);
        public delegate void GetMeasureAngleXmlValueStringHandler(string xmlValue);

        public delegate void ShotSpotShowHandler(int shapeID, float x, float y);
        public delegate void ShotSpotHideHandler();

        public delegate string GetMeetingNickNameHandler();

        public delegate void KeyBoardBindingHandler();

        #endregion

        public bool IsActiveStereoMod => bIsActiveStereoMod;

        /// <summary>
        /// Starts everything on load: viewer creation, designer language settings, size tracking,
        /// and the render timer.
        /// </summary>
        private void OpenGLControl_Loaded(object sender, RoutedEventArgs routedEventArgs)
        {
            //load readparameters
            InitViewer();
            if (IsDesigner)
            {
                SViewDesignerParameters.LoadLauguageParameter();
            }
            this.SizeChanged += OpenGLControl_SizeChanged;

            UpdateOpenGLControl((int)RenderSize.Width, (int)RenderSize.Height);

            // 100000 ticks of 100 ns give a 10 ms interval.
            timer.Interval = new TimeSpan(100000);
            timer.Tick += dispatcherTimer_Tick;
            timer.Start();

            renderEnabled = true;
        }
        /// <summary>
        /// Send priority keeps render ticks ahead of normal dispatcher work.
        /// </summary>
        private DispatcherTimer timer = new DispatcherTimer(DispatcherPriority.Send);

        /// <summary>
        /// Walk-through step in milliseconds.
        /// </summary>
        private int fixUpdateInterval = 20;

        /// <summary>
        /// Each tick first advances keyboard walk-through once at least 20 ms have built up since
        /// the last step, then renders through the path OnApplyTemplate chose.
        /// </summary>
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            if (lastTicks == 0)
            {
                lastTicks = DateTime.Now.Ticks;
            }
            else
            {
                long timeElapsed = DateTime.Now.Ticks - lastTicks;

                // Ticks are 100 ns, so 10000 * 20 is 20 ms, and the elapsed time is passed on in
                // milliseconds; for example, 230000 ticks become 23. Ticks below the threshold
                // keep accumulating because lastTicks is not reset.
                if (timeElapsed > 10000 * fixUpdateInterval)
                {
                    lastTicks = DateTime.Now.Ticks;
                    FixUpdate(timeElapsed / 10000);
                }
            }

            if (bIsActiveStereoMod)
                RenderActiveStereo();
            else
                RenderFrame();
        }

        private void FixUpdate(long timeElapsed)
        {
            // Walk-through keys act only while the walk-through mode is 0.
            if (GetWalkThrough() == 0)
                HandleWalkThrough(timeElapsed);
        }

        private void HandleWalkThrough(long timeElapsed)
        {
            if (Application.Current != null)
            {
                // Keys typed into a text or password box do not move the camera.
                if (Keyboard.FocusedElement is TextBox || Keyboard.FocusedElement is PasswordBox)
                    return;
            }
            walkThroughManager = GetWalkThroughManager();
            // Speed scales with real time: 40 ms elapsed moves twice as far as one 20 ms step.
            var speed = walkThroughManager.GetWalkThroughSpeed() * timeElapsed / fixUpdateInterval;

            // W/S move forward and back, A/D sideways, Q/E up and down; when opposite keys are
            // held together, both moves are applied.
            if (Keyboard.IsKeyDown(Key.W))
            {
                this.MoveStraight(speed);
            }
            if (Keyboard.IsKeyDown(Key.S))
            {
                this.MoveStraight(-speed);
            }
            if (Keyboard.IsKeyDown(Key.A))
            {
                this.MoveSideways(speed);
            }
            if (Keyboard.IsKeyDown(Key.D))
            {
                this.MoveSideways(-speed);
            }
            if(Keyboard.IsKeyDown(Key.Q))
            {
                this.MoveUpAndDown(speed);
            }
            if (Keyboard.IsKeyDown(Key.E))
            {
                this.MoveUpAndDown(-speed);
            }
        }

        private void OpenGLControl_Unloaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Stops size tracking and rendering; the viewer is not disposed here.
            SizeChanged -= OpenGLControl_SizeChanged;

            StopRender();
        }

        /// <summary>
        /// Stops the rendering.
        /// </summary>
        public void StopRender()
        {
            // Clearing renderEnabled makes RenderFrame return at once, and the timer stops issuing
            // ticks.
            renderEnabled = false;
            if (renderThread != null)
            {
                renderThread = null;
            }
            timer.Stop();
        }

        /// <summary>
        /// Handles the SizeChanged event of the OpenGLControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.SizeChangedEventArgs"/> instance containing the event data.</param>
        private void OpenGLControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateOpenGLControl((int)e.NewSize.Width, (int)e.NewSize.Height);
        }

        /// <summary>
        /// Updates the open gl control.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        private void UpdateOpenGLControl(int width, int height)
        {
            // Resizes the stereo host and the GL drawing surface, raises Resized, and drops the
            // CPU image buffer so FillImageSource reallocates it at the new size.
            windowsFormsHost.Width = width;
            windowsFormsHost.Height = height;

            lock (gl)
            {
                /* Set the colour buffer to be cleared. */
                gl.Clear(OpenGL.GL_COLOR_BUFFER_BIT);

                /* Set the viewport to be the dimensions given. */
                gl.SetDimensions(width, height);

                OpenGLEventHandler e = Resized;
                if (e != null)
                    e(this, eventArgsFast);

                m_imageBuffer = null;
            }
        }

        /// <summary>
        /// Chooses the render path once the template exists. If the WinForms child reports
        /// GLContextStat 0, drawing and input go through the child in active-stereo mode. Otherwise
        /// the child is removed, the control creates its own off-screen context, and frames are
        /// shown through the WPF image on the canvas.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            ActiveStereoControl form = windowsFormsHost.Child as ActiveStereoControl;
            ((System.ComponentModel.ISupportInitialize)form).BeginInit();
            ((System.ComponentModel.ISupportInitialize)form).EndInit();
            // BeginInit/EndInit above let the child set up its context before its state is read.
            bIsActiveStereoMod = (form.GLContextStat == 0);
            if (bIsActiveStereoMod)
            {
                eventArgsFast = new OpenGLEventArgs(form.OpenGL);
                gl = form.OpenGL;

                form.M3dDrawEvent += SViewBaseControlOpenGlDraw;

                form.MouseDown += FrmActStereo_MouseDown;
                form.MouseMove += FrmActStereo_MouseMove;
                form.MouseUp += FrmActStereo_MouseUp;
                form.MouseWheel += FrmActStereo_MouseWheel;
                form.MouseDoubleClick += FrmActStereo_MouseDoubleClick;
                windowsFormsHost.Visibility = Visibility.Visible;
                canvas.Visibility = Visibility.Hidden;
            }
            else
            {
                windowsFormsHost.Visibility = Visibility.Hidden;
                canvas.Visibility = Visibility.Visible;

                // The child's context provider is disposed before the child is detached from the
                // host.
                form.OpenGL.RenderContextProvider.Dispose();
                windowsFormsHost.Child = null;

                lock (gl)
                {
                    // Created at 1x1 pixels; UpdateOpenGLControl later sets the real size.
                    glContextState = gl.Create(OpenGLVersion, RenderContextType, 1, 1, 32, null, OpenGL.StereoTypeEM.ST_NONE);

                    m_dpiX = 0;

                    // On failure the message box is queued at background priority and
                    // glContextState stays false, so RenderFrame draws nothing.
                    if (glContextState == false)
                    {
                        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                            new Action(() =>
                            {
                                System.Windows.MessageBox.Show("系统硬件如下:\n" + GLVersionHelper.GetGLInfo(gl) + "\n请您及时更新显卡驱动程序。", "退出SView");
                            }));
                    }
                }

                eventArgsFast = new OpenGLEventArgs(gl);

                // Default GL state: smooth shading, transparent black clear color, and depth
                // testing with less-or-equal.
                gl.ShadeModel(OpenGL.GL_SMOOTH);
                gl.ClearColor(0.0f, 0.0f, 0.0f, 0.0f);
                gl.ClearDepth(1.0f);
                gl.Enable(OpenGL.GL_DEPTH_TEST);
                gl.DepthFunc(OpenGL.GL_LEQUAL);
                gl.Hint(OpenGL.GL_PERSPECTIVE_CORRECTION_HINT, OpenGL.GL_NICEST);
            }
            // OpenGLInitialized is raised on both paths.
            OpenGLEventHandler h = OpenGLInitialized;
            if (h != null)
                h(this, eventArgsFast);
        }

        /// <summary>
        /// Bytes per pixel of the copied image; FillImageSource recomputes it from the context's
        /// bit depth.
        /// </summary>
        int m_bytesPerPixel = 4;//max to 32-3D
        WriteableBitmap m_writeableBitmap;
        Int32Rect m_imageRect;
        Int32 m_imageStride;
        byte[] m_imageBuffer;

        /// <summary>
        /// Copies the finished frame from native memory into a WriteableBitmap shown by the image
        /// element. The first call after a context change reads DPI and format from the HBITMAP,
        /// and the buffers are rebuilt after each resize. Example: 800x600 at 32 bits is 4 bytes
        /// per pixel, a 1,920,000-byte buffer and a 3200-byte stride.
        /// </summary>
        public void FillImageSource(System.IntPtr bits, System.IntPtr hBitmap)
        {
            if (m_dpiX == 0)
            {
                BitmapSource bitmapSource = BitmapConversion.HBitmapToBitmapSource(hBitmap);

                m_dpiX = bitmapSource.DpiX;
                m_dpiY = bitmapSource.DpiY;
                m_format = bitmapSource.Format;
                // Example: a bit depth of 32 shifted right by 3 gives 4.
                m_bytesPerPixel = gl.RenderContextProvider.BitDepth >> 3;
                if (this.RenderContextType == RenderContextType.FBO)
                {
                    // FBO rows arrive bottom-up, so the image is mirrored vertically around its
                    // middle.
                    image.RenderTransform = new ScaleTransform(1, -1);
                    image.RenderTransformOrigin = new Point(0, 0.5);
                }
                else
                {
                    image.RenderTransform = System.Windows.Media.Transform.Identity;
                    image.RenderTransformOrigin = new Point(0, 0);
                }
            }

            if (m_imageBuffer == null)
            {
                int width = gl.RenderContextProvider.Width;
                int height = gl.RenderContextProvider.Height;
                var bufferSize = width * height * m_bytesPerPixel;
                m_imageBuffer = new byte[bufferSize];
                m_writeableBitmap = new WriteableBitmap(width, height, m_dpiX, m_dpiY, m_format, null);
                m_imageRect = new Int32Rect(0, 0, width, height);
                m_imageStride = width * m_bytesPerPixel;
            }

            // Copies exactly the buffer size, which matches the context's width and height as of
            // the last resize.
            Marshal.Copy(bits, m_imageBuffer, 0, m_imageBuffer.Length);

            m_writeableBitmap.WritePixels(m_imageRect, m_imageBuffer, m_imageStride, 0);

            image.Source = m_writeableBitmap;
        }

        /// <summary>
        /// True while frames granted by Refresh remain (counter 1 or more); the draw handler then
        /// rebuilds the scene.
        /// </summary>
        private bool IsNeedRedraw()
        {
            if (m_BufferCounter < 1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Spends one frame per call and refuses once the counter is below -25. Trace after
        /// Refresh: the counter goes 5, 4, … down to -26, so 31 frames are drawn; after the first
        /// four calls the counter reads 4, 3, 2, 1, so those four also rebuild the scene. Drawing
        /// then stops until the next Refresh.
        /// </summary>
        private bool IsNeedDelaydraw()
        {
            if (m_BufferCounter < -FRAME_BUFFER_COUNT * 5)
            {
                return false;
            }

            m_BufferCounter--;

            return true;
        }

        private bool _IsVRMode = false;
        public bool IsVRMode { get => _IsVRMode; set => _IsVRMode = value; }

        /// <summary>
        /// Loop that queues RenderFrame on the UI thread roughly every millisecond while rendering
        /// is enabled.
        /// </summary>
        private void RenderThreadFunc()
        {
            while (renderEnabled)
            {
                this.Dispatcher.Invoke((Action)(() => { RenderFrame(); }));
                System.Threading.Thread.Sleep(1);
            }
        }


        /// <summary>
        /// Draws one frame on the FBO path: checks the budget, makes the context current, binds the
        /// frame buffer, raises OpenGLDraw (the viewer's draw) or just clears, then blits and
        /// copies the pixels into the WPF image and unbinds.
        /// </summary>
        private void RenderFrame()
        {
            if (!renderEnabled)
                return;

            if (!IsNeedDelaydraw())
            {
                return;
            }

            lock (gl)
            {
                // Without a context nothing is drawn, although the frame budget has already been
                // spent.
                if (!glContextState)
                {
                    return;
                }

                gl.MakeCurrent();
                var frameBufferProvider = gl.RenderContextProvider as FBORenderContextProvider;
                if (frameBufferProvider != null)
                {
                    //set for fbo
                    frameBufferProvider.BindFrameBuffer();
                    frameBufferProvider.BeginFrame();
                }

                OpenGLEventHandler f = OpenGLDraw;
                if (f != null)
                {
                    f(this, eventArgsFast);
                }
                else
                {
                    gl.Clear(OpenGL.GL_COLOR_BUFFER_BIT);
                }

                (gl.RenderContextProvider as FBORenderContextProvider)?.EndFrame();

                //当渲染VR模式的时候更新慢一些.
                if (_IsVRMode == true)
                {
                    // In VR mode only every 20th frame reaches the blit and image copy: tickCnt
                    // counts 1 to 19 and returns, and the 20th resets it and continues.
                    tickCnt = tickCnt + 1;
                    if (tickCnt < 20)//20帧渲染一次正常的内容。
                    {
                        return;
                    }
                    else
                    {
                        tickCnt = 0;
                    }
                }

                gl.Blit(System.IntPtr.Zero);

                var fboProvider = gl.RenderContextProvider as FBORenderContextProvider;
                if (fboProvider != null)
                {
                    var hBitmap = fboProvider.InternalDIBSection.HBitmap;
                    if (hBitmap != System.IntPtr.Zero)
                    {
                        FillImageSource(fboProvider.ImageDataPtr, hBitmap);
                    }
                }

                (gl.RenderContextProvider as FBORenderContextProvider)?.UnBindFrameBuffer();
            }
        }

        /// <summary>
        /// The stereo child renders itself, and its draw event calls SViewBaseControlOpenGlDraw;
        /// this path does not spend the frame budget.
        /// </summary>
        private void RenderActiveStereo()
        {
            ActiveStereoControl form = (windowsFormsHost.Child as ActiveStereoControl);
            form.DoRender();
        }

        #region gl
        private bool glContextState = false;
        #endregion
        #region
        /// <summary>
        /// Zero until the first timer tick.
        /// </summary>
        long lastTicks = 0;
        #endregion


        public System.Windows.Controls.Canvas GetCanvas()
        {
            return canvas;
        }

        /// <summary>
        /// Converts an HBITMAP into a 24-bit RGB bitmap source.
        /// </summary>
        private static FormatConvertedBitmap GetFormatedBitmapSource(System.IntPtr hBitmap)
        {
            FormatConvertedBitmap formatConvertBitmap = new FormatConvertedBitmap();
            formatConvertBitmap.BeginInit();
            formatConvertBitmap.Source = BitmapConversion.HBitmapToBitmapSource(hBitmap);
            formatConvertBitmap.DestinationFormat = System.Windows.Media.PixelFormats.Rgb24;
            formatConvertBitmap.EndInit();

            return formatConvertBitmap;
        }

        /// <summary>
        /// Called when [frame rate changed].
        /// </summary>
        /// <param name="o">The o.</param>
        /// <param name="args">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnFrameRateChanged(DependencyObject o, DependencyPropertyChangedEventArgs args)
        {

        }

        /// <summary>
        /// Will allow WPF to draw and process any queued events.
        /// </summary>
        public void DoEvents()
        {
            // Runs a nested dispatcher loop until an item queued at Background priority executes,
            // so work already waiting at higher priority, such as input and rendering, is
            // processed first.
            DispatcherFrame frame = new DispatcherFrame();

            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
                    (DispatcherOperationCallback)delegate (object f)
                    {
                        ((DispatcherFrame)f).Continue = false;
                        return null;
                    }, frame);

            Dispatcher.PushFrame(frame);
        }

        /// <summary>
        /// Called when OpenGL has been initialized
        /// </summary>
        [System.ComponentModel.Description("Called when OpenGL has been initialized.")]
        [System.ComponentModel.Category("SharpGL")]
        public event OpenGLEventHandler OpenGLInitialized;

        /// <summary>
        /// Called when OpenGL drawing should occur.
        /// </summary>
        [System.ComponentModel.Description("Called whenever OpenGL drawing can should occur.")]
        [System.ComponentModel.Category("SharpGL")]
        public event OpenGLEventHandler OpenGLDraw;


        /// <summary>
        /// Called when the drawing surface is resized
        /// </summary>
        [System.ComponentModel.Description("Called when the control is resized - you can use this to do custom viewport projections.")]
        [System.ComponentModel.Category("SharpGL")]
        public event OpenGLEventHandler Resized;
    }
}
