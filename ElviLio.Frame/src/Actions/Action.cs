/*
 * Turns a named command with JSON parameters into calls on a viewer frame's view control. A caller
 * sets name and paras, directly or through SetName and SetParas, and then calls Do. Do upper-cases
 * the name, adds the ACTION_ prefix, parses it into an ActionType, runs the one matching private
 * handler and then raises ActionCloseEvent. Most handlers copy optional keys from paras into
 * public properties and then push those properties to the view control or its parameter object, so
 * a key left out of one command reuses what an earlier command on the same instance stored. Most
 * handlers catch and log their own exceptions; those without a try block let failures leave Do
 * before the close event. A play command runs after the close event and raises it again when
 * playback ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviLio.Base;
using ElviLio.Frame.Utils;
using Newtonsoft.Json.Linq;
using M3DCLI;
using SyriNex;
using AnimationDesignerCLI;
using Log4N;
using System.Windows;
using System.Text.RegularExpressions;
using ElviLio.Frame.Utils;
using ElviLio.Base.Extern;
using ElviLio.SViewExtension.HotSpot;
using ElviLio.Base.Loader;
using ElviLio.Base.Native;
using ElviLio.Frame;
using System.Windows.Controls;

namespace ElviLio.Frame.Actions
{
    /// <summary>
    /// One command object: it holds the command name, its JSON arguments and the values read from
    /// them. The properties keep their values between Do calls, so reusing one instance carries
    /// settings from one command into the next.
    /// </summary>
    public class Action
    {
        /// <summary>
        /// Frame that every handler acts on, usually through sviewFrame.viewControl. The
        /// constructor is the only place in this class that sets it. If it is null, handlers with a
        /// try block log an error and handlers without one throw out of Do.
        /// </summary>
        public SViewFrame sviewFrame = null;

        /// <summary>
        /// Parameterless callback that CloseAction invokes. It fires once from Do after the
        /// dispatch switch, and once more from AnimationControl_AnimationPlayEndEvent when a play
        /// command's playback finishes.
        /// </summary>
        public delegate void OnOnceActionCloseHandler();
        public event OnOnceActionCloseHandler ActionCloseEvent;

        /// <summary>
        /// Command name without the ACTION_ prefix. Do upper-cases it before parsing, so the match
        /// ignores case: "setLod" and "SETLOD" both resolve to ACTION_SETLOD.
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// Arguments of the current command. Handlers index it by key, and a key the object lacks
        /// reads as C# null, which is what the many "!= null" tests check. A key present with JSON
        /// null is a non-null JValue, so it passes those tests and fails in the conversion that
        /// follows.
        /// </summary>
        public JObject paras { get; set; }
        public object result { get; set; }
        public ActionName.ActionType actionType { get; set; }

        /// <summary>
        /// Model id mapped to the random colour picked for it during one RandomColor pass. A model
        /// that the recursion reaches twice therefore gets the same colour both times. RandomColor
        /// clears the map after the pass, so the next pass draws new colours.
        /// </summary>
        private Dictionary<ulong, Color> colorMap = new Dictionary<ulong, Color>();
        /// <summary>
        /// A single generator for the instance, so successive GetRandomColor calls draw from one
        /// sequence rather than from a fresh generator each time.
        /// </summary>
        private Random random = new Random();

        /// <summary>
        /// Stores only the frame. name and paras still have to be set before Do is called, because
        /// Do dereferences name right away.
        /// </summary>
        public Action (SViewFrame sviewFrame)
        {
            this.sviewFrame = sviewFrame;
        }

        /// <summary>
        /// 执行动作
        /// </summary>
        public virtual bool ExecuteAction()
        {
            if (sviewFrame == null)
                return false;
            return true;
        }

        /// <summary>
        // 具体执行操作命令
        /// </summary>
        public void Do()
        {
            switch ((ActionName.ActionType)Enum.Parse(typeof(ActionName.ActionType), "ACTION_" + name.ToUpper()))
            {
                case ActionName.ActionType.ACTION_MULTICLIP:
                    MultiClip();
                    break;
                case ActionName.ActionType.ACTION_CLIP:
                    Clip();
                    break;
                case ActionName.ActionType.ACTION_CANCELCLIP:
                    CancelClip();
                    break;
                case ActionName.ActionType.ACTION_EXPLODE:
                    Explode();
                    break;
                case ActionName.ActionType.ACTION_CANCELEXPLOSION:
                    CancelExplode();
                    break;
                case ActionName.ActionType.ACTION_SETWALKTHROUGH:
                    SetWalkThrough();
                    break;
                case ActionName.ActionType.ACTION_SETWALKTHROUGHSPEED:
                    SetWalkThroughSpeed(); 
                    break;
                case ActionName.ActionType.ACTION_SETSURROUNDSPEED:
                    SetWalkThroughSurroundSpeed();
                    break;
                case ActionName.ActionType.ACTION_SETFIXEDPOINTSPEED:
                    SetWalkThroughFixedPointSpeed();
                    break;
                case ActionName.ActionType.ACTION_SETUPDIRECTION:
                    SetUpDirection();
                    break;
                case ActionName.ActionType.ACTION_SETCAMERAFOV:
                    SetCameraFov();
                    break;
                case ActionName.ActionType.ACTION_SETVIEWPOINT:
                    break;
                case ActionName.ActionType.ACTION_CANCELWALKTHROUGH:
                    CancelWalkThrough();
                    break;
                case ActionName.ActionType.ACTION_CREATEANNOTATION:
                    CreateAnnotation();
                    break;
                case ActionName.ActionType.ACTION_REMOVEANNOTATION:
                    RemoveAnnotation();
                    break;
                case ActionName.ActionType.ACTION_EDITANNOTATIONTEXT:
                    EditAnnotationText();
                    break;
                case ActionName.ActionType.ACTION_EDITANNOTATIONFRAMECOLOR:
                    EditAnnotationFrameColor();
                    break;
                case ActionName.ActionType.ACTION_EDITANNOTATIONFILLCOLOR:
                    EditAnnotationFillColor();
                    break;
                case ActionName.ActionType.ACTION_CREATEMEASURE:
                    CreateMeasure();
                    break;
                case ActionName.ActionType.ACTION_PAUSEANIMATION:
                    PauseAnimation();
                    break;
                case ActionName.ActionType.ACTION_STOPANIMATION:
                    StopAnimation();
                    break;
                case ActionName.ActionType.ACTION_CONTINUEANIMATION:
                    ContinueAnimation();
                    break;
                case ActionName.ActionType.ACTION_ACTIVEANIMATION:
                    ActiveAnimation();
                    break;
                case ActionName.ActionType.ACTION_SETANIMATIONSPEED:
                    SetAnimationSpeed();
                    break;
                case ActionName.ActionType.ACTION_SETANIMATIONUSECAMERA:
                    SetAnimationUseCamera();
                    break;
                case ActionName.ActionType.ACTION_SETANIMATIONSINGLEPLAY:
                    SetAnimationSinglePlay();
                    break;
                case ActionName.ActionType.ACTION_SETANIMATIONLOOP:
                    SetAnimationLoop();
                    break;
                case ActionName.ActionType.ACTION_SETANIMATIONTICK:
                    SetAnimationTick();
                    break;
                case ActionName.ActionType.ACTION_SAVE:
                    Save();
                    break;
                case ActionName.ActionType.ACTION_SETPERSPECTIVEVIEWTYPE:
                    SetPerspectiveViewType();
                    break;
                case ActionName.ActionType.ACTION_SETORBITMODE:
                    SetOrbitMode();
                    break;
                case ActionName.ActionType.ACTION_RESTOREVIEW:
                    RestoreView();
                    break;
                case ActionName.ActionType.ACTION_REFRESHWINDOW:
                    RefreshWindow();
                    break;
                case ActionName.ActionType.ACTION_FOCUSMODEL:
                    FocusModel();
                    break;
                case ActionName.ActionType.ACTION_AUTOROTATE:
                    AutoState();
                    break;
                case ActionName.ActionType.ACTION_SETDRAWMODE:
                    SetDrawMode();
                    break;
                case ActionName.ActionType.ACTION_SETPICKSHAPETYPE:
                    SetPickShapeType();
                    break;
                case ActionName.ActionType.ACTION_SETMULTISELECT:
                    SetMultiSelect();
                    break;
                case ActionName.ActionType.ACTION_SETAUTOSELECTCENTER:
                    SetAutoSelectCenter();
                    break;
                case ActionName.ActionType.ACTION_SETKEEPROTATESTATE:
                    SetKeepRotateState();
                    break;
                case ActionName.ActionType.ACTION_SETSHOWFPSSTATE:
                    SetShowFPSState();
                    break;
                case ActionName.ActionType.ACTION_SETMERGEFACESTATE:
                    SetMergeFaceState();
                    break;
                case ActionName.ActionType.ACTION_SETHIGHPERFORMANCEMODE:
                    HighPerformance();
                    break;
                case ActionName.ActionType.ACTION_SETLOD:
                    SetLOD();
                    break;
                case ActionName.ActionType.ACTION_SETCULLERSTYLE:
                    SetCullerStyle();
                    break;
                case ActionName.ActionType.ACTION_SETCULLERSIZE:
                    SetCullerSize();
                    break;
                case ActionName.ActionType.ACTION_SETMEASUREUNIT:
                    SetMeasureUnit();
                    break;
                case ActionName.ActionType.ACTION_SETSHOWPMISTATE:
                    SetShowPMIState();
                    break;
                case ActionName.ActionType.ACTION_SETGLESVERSION:
                    SetGLESVersion();
                    break;
                case ActionName.ActionType.ACTION_SETSHOWAXISSTATE:
                    SetShowAxisState();
                    break;
                case ActionName.ActionType.ACTION_SETSHOWAXISSYMBOLSTATE:
                    SetShowAxisSymbolState();
                    break;
                case ActionName.ActionType.ACTION_SETSHOWHOTSPOTSTATE:
                    SetShowHotSpotState();
                    break;
                case ActionName.ActionType.ACTION_SETUPWARD:
                    SetUpward();
                    break;
                case ActionName.ActionType.ACTION_SETDEFAULTORBITMODE:
                    SetDefaultOrbitMode();
                    break;
                case ActionName.ActionType.ACTION_SETSELECTIONSTYLE:
                    SetSelectionStyle();
                    break;
                case ActionName.ActionType.ACTION_SETSELECTIONCOLOR:
                    SetSelectionColor();
                    break;
                case ActionName.ActionType.ACTION_PICKSHAPE:
                    PickShape();
                    break;
                case ActionName.ActionType.ACTION_SELECTSHAPE:
                    SelectShape();
                    break;
                case ActionName.ActionType.ACTION_SELECTSHAPES:
                    SelectShapes();
                    break;
                case ActionName.ActionType.ACTION_GETMODEL:
                    GetModel();
                    break;
                case ActionName.ActionType.ACTION_SETMODELNAME:
                    SetModelName();
                    break;
                case ActionName.ActionType.ACTION_SETMODELWORLDPOSITION:
                    SetModelWorldPosition();
                    break;
                case ActionName.ActionType.ACTION_SETMODELVISIBLE:
                    SetModelVisible();
                    break;
                case ActionName.ActionType.ACTION_SETMODELCOLOR:
                    SetModelColor();
                    break;
                case ActionName.ActionType.ACTION_RESETMODELCOLOR:
                    ResetModelColor();
                    break;
                case ActionName.ActionType.ACTION_SETMODELSELECTED:
                    SetModelSelected();
                    break;
                case ActionName.ActionType.ACTION_SETMODELALPHA:
                    SetModelAlpha();
                    break;
                case ActionName.ActionType.ACTION_RESETMODELALPHA:
                    ResetModelAlpha();
                    break;
                case ActionName.ActionType.ACTION_RANDOMCOLOR:
                    RandomColor();
                    break;
                case ActionName.ActionType.ACTION_CREATEMODELVIEW:
                    CreateModelView();
                    break;
                case ActionName.ActionType.ACTION_REMOVEMODELVIEW:
                    RemoveModelView();
                    break;
                case ActionName.ActionType.ACTION_SHOWMODELVIEW:
                    ShowModelView();
                    break;
                case ActionName.ActionType.ACTION_SETBACKGROUNDTYPE:
                    SetBackgroundType();
                    break;
                case ActionName.ActionType.ACTION_GETBACKGROUNDTYPE:
                    GetBackgroundType();
                    break;
                case ActionName.ActionType.ACTION_SETBACKGROUNDCOLOR:
                    SetBackgroundColor();
                    break;
                case ActionName.ActionType.ACTION_SETBACKGROUNDIMAGE:
                    SetBackgroundImage();
                    break;
                case ActionName.ActionType.ACTION_SETBACKGROUNDSKYBOX:
                    SetBackgroundSkyBox();
                    break;
                case ActionName.ActionType.ACTION_SETBACKGROUNDWATERMARKIMAGE:
                    break;
                case ActionName.ActionType.ACTION_SETBACKGROUNDWATERMARKTEXT:
                    break;
                case ActionName.ActionType.ACTION_SCREENTOWORLDPOINT:
                    break;
                default:
                    break;
            }
            // Raised for every command whose handler returned normally, including the play
            // command, which has no case in the switch and falls into default.
            CloseAction();
            // The name is parsed a second time to single out play. PlayAnimation therefore runs
            // only here, after the first close event, and its end-of-playback hook raises the
            // close event again.
            if ((ActionName.ActionType)Enum.Parse(typeof(ActionName.ActionType), "ACTION_" + name.ToUpper()) == ActionName.ActionType.ACTION_PLAYANIMATION)
            {
                PlayAnimation();
            }
        }
        
        public void SetName(string name) 
        {
            this.name = name;
        }

        public string GetName()
        {
            return name;
        }

        /// <summary>
        /// Replacing paras does not reset the properties that earlier commands filled. Keys missing
        /// from the new object keep their previous values on this instance.
        /// </summary>
        public void SetParas(JObject paras) 
        {
            this.paras = paras;
        }

        public JObject GetParas() 
        { 
            return paras;
        }

        #region Clip
        /// <summary>
        /// Settings for single-plane clipping. They persist between commands: a clip command that
        /// only sends "position" reuses the direction and flags of the previous clip on this
        /// instance, and starts from 0, 0 and false on a fresh one.
        /// </summary>
        public int Direction { get; set; }
        public float Position { get; set; }
        public bool ShowClipPlane { get; set; }
        public bool ShowCutPlane { get; set; }

        /// <summary>
        /// 剖切
        /// </summary>
        private void Clip()
        {
            // A null paras skips the whole command, including the call to the view control, not
            // just the parsing.
            if (paras != null)
            {
                // The parsing sits outside the try block below. A value that cannot convert, such
                // as the text "abc" for direction, throws out of Do, and the close event is not
                // raised.
                if (paras["direction"] != null)
                {
                    Direction = Convert.ToInt32(paras["direction"]);
                }
                if (paras["position"] != null)
                {
                    Position = Convert.ToSingle(paras["position"]);
                }
                if (paras["showClipPlane"] != null)
                {
                    // The explicit bool cast accepts JSON booleans and convertible scalars. A key
                    // present with JSON null throws here, because the cast targets a non-nullable
                    // bool.
                    ShowClipPlane = (bool)paras["showClipPlane"];
                }
                if (paras["showCutPlane"] != null)
                {
                    ShowCutPlane = (bool)paras["showCutPlane"];
                }
                // Only the view-control call is guarded. If it fails, the error is logged and
                // swallowed, and Do goes on to raise the close event.
                try
                {
                    sviewFrame.viewControl.SetClipPlane(Direction, Position, ShowClipPlane, ShowCutPlane, true);
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.Clip...Error");
                }
            }
        }
        #endregion

        #region MultiClip
        /// <summary>
        /// Per-axis direction and offset for three-plane clipping. MultiClip also reads and writes
        /// ShowClipPlane and ShowCutPlane from the Clip region, so a clip command's flags carry
        /// into a later multi-clip that omits them, and the other way round.
        /// </summary>
        public int DirectionX { get; set; }
        public int DirectionY { get; set; }
        public int DirectionZ { get; set; }
        public float PositionX { get; set; }
        public float PositionY { get; set; }
        public float PositionZ { get; set; }
        public bool ReverseClip { get; set; }

        /// <summary>
        /// 三向剖切
        /// </summary>
        private void MultiClip()
        {
            if (paras != null)
            {
                // Unlike Clip, the parsing here is inside the try block. A bad value is logged,
                // SetMultiClipPlane is not called, and the properties parsed before the bad key
                // keep their new values.
                try
                {
                    if (paras["directionX"] != null)
                    {
                        DirectionX = Convert.ToInt32(paras["directionX"]);
                    }
                    if (paras["directionY"] != null)
                    {
                        DirectionY = Convert.ToInt32(paras["directionY"]);
                    }
                    if (paras["directionZ"] != null)
                    {
                        DirectionZ = Convert.ToInt32(paras["directionZ"]);
                    }
                    if (paras["positionX"] != null)
                    {
                        PositionX = Convert.ToSingle(paras["positionX"]);
                    }
                    if (paras["positionY"] != null)
                    {
                        PositionY = Convert.ToSingle(paras["positionY"]);
                    }
                    if (paras["positionZ"] != null)
                    {
                        PositionZ = Convert.ToSingle(paras["positionZ"]);
                    }
                    if (paras["showClipPlane"] != null)
                    {
                        ShowClipPlane = (bool)paras["showClipPlane"];
                    }
                    if (paras["showCutPlane"] != null)
                    {
                        ShowCutPlane = (bool)paras["showCutPlane"];
                    }
                    if (paras["reverseClip"] != null)
                    {
                        ReverseClip = (bool)paras["reverseClip"];
                    }
                    sviewFrame.viewControl.SetMultiClipPlane(DirectionX, DirectionY, DirectionZ, PositionX, PositionY, PositionZ, ShowClipPlane, ShowCutPlane, ReverseClip);
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.MultiClip...Error");
                }
            }
        }
        #endregion

        #region CancelClip

        /// <summary>
        /// 取消平剖
        /// </summary>
        private void CancelClip()
        {
            // Needs no arguments, so it runs even when paras is null.
            try
            {
                sviewFrame.viewControl.ClearClipPlane();
            }
            catch (Exception)
            {
                LogHelper.WriteErrorLog("SView.Action.CancelClip...Error");
            }
        }
        #endregion

        #region Explode
        /// <summary>
        /// Explosion settings that persist between commands. ExplodePosition is an int, so a
        /// fractional JSON value is converted to a whole number by Convert.ToInt32 rather than
        /// kept.
        /// </summary>
        public int ExplodeType { get; set; }
        public int ExplodePosition { get; set; }
        public bool IsUseAnimation { get; set; }

        /// <summary>
        /// 爆炸视图
        /// </summary>
        private void Explode()
        {
            ExplosiveControl explosiveControl = null;
            if (paras != null)
            {
                try
                {
                    if (paras["type"] != null)
                    {
                        ExplodeType = Convert.ToInt32(paras["type"]);
                    }
                    if (paras["position"] != null)
                    {
                        ExplodePosition = Convert.ToInt32(paras["position"]);
                    }
                    if (paras["isUseAnimation"] != null)
                    {
                        IsUseAnimation = (bool)paras["isUseAnimation"];
                    }
                    if (explosiveControl == null)
                    {
                        explosiveControl = new ExplosiveControl(sviewFrame);
                    }
                    // The grid panel is emptied and then given the new explosion control, so any
                    // control that was in gridControl before is removed from it.
                    explosiveControl.CloseExplisiveView();
                    sviewFrame.EnterCommand();
                    sviewFrame.gridControl.Children.Clear();
                    sviewFrame.gridControl.Children.Add(explosiveControl);
                    int _explosiveType = explosiveControl.comboBoxExplosive.SelectedIndex;
                    int _explosiveLayerDist = (int)(explosiveControl.sliderExplosive.Value * 10);

                    // The view is driven by the values parsed from paras, and Refresh follows in
                    // the same try block. If SetExplosiveView throws, the refresh is skipped.
                    sviewFrame.viewControl.SetExplosiveView(ExplodeType, ExplodePosition, IsUseAnimation);
                    sviewFrame.viewControl.Refresh();
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.Explode...Error");
                }
            }
        }
        #endregion

        #region CancelExplode
        /// <summary>
        /// 取消爆炸
        /// </summary>
        private void CancelExplode()
        {
            // Needs no arguments, so it runs even when paras is null.
            try
            {
                sviewFrame.viewControl.CloseExplisiveView();
            }
            catch (Exception)
            {
                LogHelper.WriteErrorLog("SView.Action.CancelExplode...Error");
            }
        }
        #endregion

        #region WalkThroughSurroundType
        /// <summary>
        /// 设置漫游模式[0:环视模式, 1:关闭漫游模式，2:飞行模式，3:行走模式]
        /// </summary>
        private void SetWalkThrough()
        {
            if (paras != null)
            {
                try
                {
                    // Nothing happens unless a "type" key is present. Its integer goes straight to
                    // SetWalkThrough, and each walkthrough handler calls
                    // SViewUtility.SetEnTypewriting before touching the view.
                    if (paras["type"] != null)
                    {
                        SViewUtility.SetEnTypewriting();
                        WalkThroughManager walkThroughManager = sviewFrame.viewControl.GetWalkThroughManager();
                        sviewFrame.viewControl.SetWalkThrough(Convert.ToInt32(paras["type"]));
                    }
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SetWalkThrough...Error");
                }
            }
        }
        #endregion

        #region WalkThroughSpeed
        /// <summary>
        /// 设置漫游速度[-127到127之间]
        /// </summary>
        private void SetWalkThroughSpeed()
        {
            if (paras != null)
            {
                try
                {
                    // The speed is read as a float and passed to the walkthrough manager without
                    // clamping. Values outside the range in the summary reach the manager
                    // unchanged.
                    if (paras["value"] != null)
                    {
                        float speedValue = Convert.ToSingle(paras["value"]);
                        SViewUtility.SetEnTypewriting();
                        WalkThroughManager walkThroughManager = sviewFrame.viewControl.GetWalkThroughManager();
                        walkThroughManager.SetWalkThroughSpeed(speedValue);
                    }
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SetWalkThroughSpeed...Error");
                }
            }
        }
        #endregion

        #region WalkThroughSurroundSpeed
        /// <summary>
        /// 设置漫游环视速度[-127到127之间]
        /// </summary>
        private void SetWalkThroughSurroundSpeed()
        {
            if (paras != null)
            {
                try
                {
                    // Same pattern as the walkthrough speed: nothing is sent without a "value"
                    // key, and the float goes to SetBrideyeSpeed unclamped.
                    if (paras["value"] != null)
                    {
                        float speedValue = Convert.ToSingle(paras["value"]);
                        SViewUtility.SetEnTypewriting();
                        WalkThroughManager walkThroughManager = sviewFrame.viewControl.GetWalkThroughManager();
                        walkThroughManager.SetBrideyeSpeed(speedValue);
                    }
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SetWalkThroughSurroundSpeed...Error");
                }
            }
        }
        #endregion

        #region WalkThroughFixedPointSpeed
        /// <summary>
        /// 设置漫游定速度[-127到127之间]
        /// </summary>
        private void SetWalkThroughFixedPointSpeed()
        {
            if (paras != null)
            {
                try
                {
                    // Reads "value" as a float and, like the surround-speed handler, passes it to
                    // the manager's SetBrideyeSpeed.
                    if (paras["value"] != null)
                    {
                        float speedValue = Convert.ToSingle(paras["value"]);
                        SViewUtility.SetEnTypewriting();
                        WalkThroughManager walkThroughManager = sviewFrame.viewControl.GetWalkThroughManager();
                        walkThroughManager.SetBrideyeSpeed(speedValue);
                    }
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SetWalkThroughFixedPointSpeed...Error");
                }
            }
        }
        #endregion

        #region UpDirection
        /// <summary>
        /// 设置行走模式的"上"方向[true为上正向, false为上反向]
        /// </summary>
        private void SetUpDirection()
        {
            if (paras != null)
            {
                try
                {
                    if (paras["value"] != null)
                    {
                        // The value is converted to int. A JSON true becomes 1 and false becomes 0
                        // through the JValue conversion, and numbers pass through unchanged.
                        int valueInt = Convert.ToInt32(paras["value"]);
                        SViewUtility.SetEnTypewriting();
                        WalkThroughManager walkThroughManager = sviewFrame.viewControl.GetWalkThroughManager();
                        walkThroughManager.SetUpDirection(valueInt);
                    }
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SetUpDirection...Error");
                }
            }
        }
        #endregion

        #region CameraFov
        /// <summary>
        /// 设置相机视角[1到180之间]
        /// </summary>
        private void SetCameraFov()
        {
            if (paras != null)
            {
                try
                {
                    if (paras["value"] != null)
                    {
                        // The angle is read as a float and passed to the walkthrough manager
                        // without checking it against the 1 to 180 range in the summary.
                        float fovValue = Convert.ToSingle(paras["value"]);
                        SViewUtility.SetEnTypewriting();
                        WalkThroughManager walkThroughManager = sviewFrame.viewControl.GetWalkThroughManager();
                        walkThroughManager.SetCameraFov(fovValue);
                    }
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SetCameraFov...Error");
                }
            }
        }
        #endregion

        #region CancelWalkThrough
        /// <summary>
        /// 取消漫游需要将设置的模型上方向默认，行走模型转为关闭漫游，切换为透视相机
        /// </summary>
        private void CancelWalkThrough() 
        {
            // Three steps run in order inside one try block. If a later step throws, the earlier
            // ones stay applied; for example, a failing SetCameraProjectionType leaves the
            // direction reset to -1 and walkthrough mode 1 already set. It needs no arguments and
            // runs even when paras is null.
            try
            {
                int DefaultRotate = -1;
                SViewControl mView = sviewFrame.GetViewControl();
                mView.GetParameters().DefaultModelDirection = DefaultRotate;
                mView.SetWalkThrough(1);
                mView.SetCameraProjectionType(0);
            }
            catch (Exception)
            {
                LogHelper.WriteErrorLog("SView.Action.CancelWalkThrough...Error");
            }
        }
        #endregion

        #region CreateAnnotation
        /// <summary>
        /// Annotation settings read by CreateAnnotation. Like the other stored properties, they
        /// persist between commands on the same instance.
        /// </summary>
        public int AnnotationType { get; set; }
        public string AnnotationText { get; set; }
        public bool AnnotationLeaderLine { get; set; }
        public bool AnnotationEnvelope { get; set; }
        public bool AnnotationStub { get; set; }
        public bool AnnotationFixed { get; set; }
        public Color AnnotationFrameColor { get; set; }
        public Color AnnotationFillColor { get; set; }
        public Vector3 AnnotationAnnotationPos { get; set; }
        public Vector3 AnnotationCenterPos { get; set; }
        public Vector2 AnnotationBroadPos { get; set; }

        private void CreateAnnotation()
        {
            if (paras != null)
            {
                try
                {
                    if (paras["type"] != null)
                    {
                        AnnotationType = Convert.ToInt32(paras["type"]);
                    }
                    if (paras["text"] != null)
                    {
                        AnnotationText = Convert.ToString(paras["text"]);
                    }
                    if (paras["leaderLine"] != null)
                    {
                        AnnotationLeaderLine = (bool)paras["leaderLine"];
                    }
                    if (paras["envelope"] != null)
                    {
                        AnnotationEnvelope = (bool)paras["envelope"];
                    }
                    if (paras["stub"] != null)
                    {
                        AnnotationStub = (bool)paras["stub"];
                    }
                    if (paras["fixed"] != null)
                    {
                        AnnotationFixed = (bool)paras["fixed"];
                    }
                    // Each colour array is read by index 0 to 3 as r, g, b, a. A shorter array
                    // throws an index exception inside the try block, so the rest of the command
                    // is logged and dropped.
                    if (paras["frameColor"] != null)
                    {
                        Color frameColor = new Color();
                        frameColor.m_r = (float)paras["frameColor"][0];
                        frameColor.m_g = (float)paras["frameColor"][1];
                        frameColor.m_b = (float)paras["frameColor"][2];
                        frameColor.m_a = (float)paras["frameColor"][3];
                        AnnotationFrameColor = frameColor;
                    }
                    if (paras["fillColor"] != null)
                    {
                        Color fillColor = new Color();
                        fillColor.m_r = (float)paras["fillColor"][0];
                        fillColor.m_g = (float)paras["fillColor"][1];
                        fillColor.m_b = (float)paras["fillColor"][2];
                        fillColor.m_a = (float)paras["fillColor"][3];
                        AnnotationFillColor = fillColor;
                    }
                    // Positions are read as three elements x, y, z. broadPos below takes two
                    // elements, x and y, and a shorter array fails the same way as a short colour
                    // array.
                    if (paras["annotationPos"] != null)
                    {
                        Vector3 annotationPos = new Vector3();
                        annotationPos.m_x = (float)paras["annotationPos"][0];
                        annotationPos.m_y = (float)paras["annotationPos"][1];
                        annotationPos.m_z = (float)paras["annotationPos"][2];
                        AnnotationAnnotationPos = annotationPos;
                    }
                    if (paras["centerPos"] != null)
                    {
                        Vector3 centerPos = new Vector3();
                        centerPos.m_x = (float)paras["centerPos"][0];
                        centerPos.m_y = (float)paras["centerPos"][1];
                        centerPos.m_z = (float)paras["centerPos"][2];
                        AnnotationCenterPos = centerPos;
                    }
                    if (paras["broadPos"] != null)
                    {
                        Vector2 broadPos = new Vector2();
                        broadPos.m_x = (float)paras["broadPos"][0];
                        broadPos.m_y = (float)paras["broadPos"][1];
                        AnnotationBroadPos = broadPos;
                    }
                    Dictionary<string, Object> _param = new Dictionary<string, Object>();
                    _param.Add("type", AnnotationType);
                    _param.Add("text", AnnotationText);
                    _param.Add("leaderLine", AnnotationLeaderLine);
                    _param.Add("envelope", AnnotationEnvelope);
                    _param.Add("stub", AnnotationStub);
                    _param.Add("fixed", AnnotationFixed);
                    _param.Add("frameColor", AnnotationFrameColor);
                    _param.Add("fillColor", AnnotationFillColor);
                    _param.Add("annotationPos", AnnotationAnnotationPos);
                    _param.Add("centerPos", AnnotationCenterPos);
                    _param.Add("broadPos", AnnotationBroadPos);
                    SNoteReader _sNoteReader = new SNoteReader(sviewFrame.viewControl);
                    JObject _jObject = JObject.Parse(Newtonsoft.Json.JsonConvert.SerializeObject(_param));
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.CreateAnnotation...Error");
                }
            }
        }
        #endregion

        #region RemoveAnnotation
        private void RemoveAnnotation()
        {
            if (paras != null)
            {
                try
                {
                    if (paras["id"] != null)
                    {
                        // The id is converted to int and then parsed again as UInt64. Worked
                        // cases: 12 becomes "12" and then 12UL; -5 becomes "-5", and UInt64.Parse
                        // throws OverflowException; 3000000000 already overflows in
                        // Convert.ToInt32. Each failure is logged by the catch block.
                        int id = Convert.ToInt32(paras["id"]);
                        string _id = id.ToString();
                        if (_id != null)
                        {
                            sviewFrame.viewControl.AnnotationManager.DeleteAnnotation(UInt64.Parse(_id));
                        }
                    }
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.RemoveAnnotation...Error");
                }
            }
        }
        #endregion

        #region EditAnnotationText
        private void EditAnnotationText()
        {
            if (paras != null)
            {
                try
                {
                    if (paras["id"] != null)
                    {
                        int id = Convert.ToInt32(paras["id"]);
                        string _id = id.ToString();
                        if (_id != null)
                        {
                            // The annotation is looked up by the unsigned id. Its text changes
                            // only when a "text" key is present, and after the change the
                            // annotation is handed to the undo recorder.
                            SAnnotation annotation = sviewFrame.viewControl.GetNoteManager().GetNoteById(UInt64.Parse(_id));
                            if (paras["text"] != null)
                            {
                                annotation.SetText(Convert.ToString(paras["text"]));
                                sviewFrame.viewControl?.GetUnDoRecorder().EditAnnotation(annotation);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.EditAnnotationText...Error");
                }
            }
        }
        #endregion

        #region EditAnnotationFrameColor
        private void EditAnnotationFrameColor()
        {
            if (paras != null)
            {
                try
                {
                    if (paras["id"] != null)
                    {
                        int id = Convert.ToInt32(paras["id"]);
                        if (paras["frameColor"] != null)
                        {
                            // The colour is parsed before the annotation is looked up, so a
                            // malformed colour array fails before any annotation is touched or
                            // recorded.
                            Color frameColor = new Color();
                            frameColor.m_r = (float)paras["frameColor"][0];
                            frameColor.m_g = (float)paras["frameColor"][1];
                            frameColor.m_b = (float)paras["frameColor"][2];
                            frameColor.m_a = (float)paras["frameColor"][3];
                            string _id = id.ToString();
                            if (_id != null)
                            {
                                SAnnotation annotation = sviewFrame.viewControl.GetNoteManager().GetNoteById(UInt64.Parse(_id));
                                annotation.SetFrameColor(frameColor);
                                sviewFrame.viewControl?.GetUnDoRecorder().EditAnnotation(annotation);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.EditAnnotationFrameColor...Error");
                }
            }
        }
        #endregion

        #region EditAnnotationFillColor
        /// <summary>
        /// Unlike the frame-colour command, this method has no try/catch. A bad id or a short colour
        /// array throws out of Do, and the close event is not raised; an unknown annotation is
        /// left alone.
        /// </summary>
        private void EditAnnotationFillColor()
        {
            if (paras != null)
            {
                if (paras["id"] != null)
                {
                    int id = Convert.ToInt32(paras["id"]);
                    if (paras["fillColor"] != null)
                    {
                        // Same index layout as the other colour arrays: 0 to 3 as r, g, b, a, each
                        // cast to float.
                        Color fillColor = new Color();
                        fillColor.m_r = (float)paras["fillColor"][0];
                        fillColor.m_g = (float)paras["fillColor"][1];
                        fillColor.m_b = (float)paras["fillColor"][2];
                        fillColor.m_a = (float)paras["fillColor"][3];
                        string _id = id.ToString();
                        if (_id != null)
                        {
                            SAnnotation annotation = sviewFrame.viewControl.GetNoteManager().GetNoteById(UInt64.Parse(_id));
                            if (annotation == null)
                                return;
                            annotation.SetFillColor(fillColor);
                            sviewFrame.viewControl?.GetUnDoRecorder().EditAnnotation(annotation);
                        }
                    }
                }
            }
        }
        #endregion

        #region CreateMeasure
        /// <summary>
        /// The measure points are kept as raw JSON arrays. The (JArray) casts throw
        /// InvalidCastException for a non-array value, and this method has no try block, so such a
        /// failure leaves Do.
        /// </summary>
        public int MeasureType { get; set; }
        public JArray MeasureStartPoint { get; set; }
        public JArray MeasureEndPoint { get; set; }
        public JArray MeasureScreenPos { get; set; }

        private void CreateMeasure()
        {
            if (paras != null)
            {
                if (paras["type"] != null)
                {
                    MeasureType = Convert.ToInt32(paras["type"]);
                }
                if (paras["startPoint"] != null)
                {
                    MeasureStartPoint = (JArray)paras["startPoint"];
                }
                if (paras["endPoint"] != null)
                {
                    MeasureEndPoint = (JArray)paras["endPoint"];
                }
                if (paras["screenPos"] != null)
                {
                    MeasureScreenPos = (JArray)paras["screenPos"];
                }

                SMeasureDistance sMeasureDistance = new SMeasureDistance();

                switch (MeasureType)
                {
                    case 1:
                        break;
                    case 2:
                        break;
                    case 3:
                        break;
                    case 4:
                        break;
                    case 5:
                        break;
                    case 6:
                        break;
                }
            }
        }

        #endregion

        #region PlayAnimation
        /// <summary>
        /// The play mode persists between commands. A play command without "type" reuses the last
        /// mode, which is 0 on a fresh instance.
        /// </summary>
        public int PlayType { get; set; }

        private void PlayAnimation()
        {
            if (paras != null)
            {
                try
                {
                    if (paras["type"] != null)
                    {
                        PlayType = Convert.ToInt32(paras["type"]);
                    }
                    // The mode is written only when it differs from the animation manager's
                    // current one, which avoids resetting a mode that is already active.
                    if (PlayType != sviewFrame.viewControl.GetAnimationManager().GetPlayMode())
                        sviewFrame.viewControl.GetAnimationManager().SetPlayMode(PlayType);
                    // A new AnimationControl is created for each play command, and its end event
                    // is wired to this instance. When playback ends, CloseAction runs through
                    // AnimationControl_AnimationPlayEndEvent.
                    AnimationControl animationControl = new AnimationControl(sviewFrame);
                    animationControl.AnimationPlayEndEvent += AnimationControl_AnimationPlayEndEvent;
                    animationControl.Play();
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.PlayAnimation...Error");
                }

                
            }
        }

        /// <summary>
        /// Runs when playback ends. An exception thrown by a close listener is logged here, because
        /// on this path there is no Do call to carry it back to the caller.
        /// </summary>
        private void AnimationControl_AnimationPlayEndEvent()
        {
            try
            {
                CloseAction();
            }
            catch (Exception)
            {
                LogHelper.WriteErrorLog("SView.Action.AnimationControl_AnimationPlayEndEvent...Error");
            }

            
        }
        #endregion

        #region SetAnimationSpeed
        /// <summary>
        /// The speed persists between commands. A command without "value" re-sends the stored
        /// speed, which is 0 on a fresh instance.
        /// </summary>
        public double PlaySpeedValue { get; set; }
        /// <summary>
        /// 设置动画播放速度
        /// </summary>
        private void SetAnimationSpeed()
        {
            if (paras != null)
            {
                try
                {
                    if (paras["value"] != null)
                    {
                        // double.Parse reads the token's text, so both 1.5 and the string "1.5"
                        // are accepted. An unparsable value throws before SetPlaySpeed, so the
                        // manager keeps its current speed and the error is logged.
                        PlaySpeedValue = double.Parse(paras["value"].ToString());
                    }
                    sviewFrame.viewControl.GetAnimationManager().SetPlaySpeed(PlaySpeedValue);
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SetAnimationSpeed...Error");
                }
            }
        }
        #endregion

        #region SetAnimationUseCamera
        public bool BCameraPlay { get; set; }
        /// <summary>
        /// 设置动画使用场景镜头
        /// </summary>
        private void SetAnimationUseCamera()
        {
            if (paras != null)
            {
                try
                {
                    if (paras["value"] != null)
                    {
                        // Without a "value" key the stored flag is still sent, which is false on a
                        // fresh instance.
                        BCameraPlay = (bool)paras["value"];
                    }
                    sviewFrame.viewControl.GetAnimationManager().SetCameraPlay(BCameraPlay);
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SetAnimationUseCamera...Error");
                }
            }
        }
        #endregion

        #region SetAnimationSinglePlay
        public bool BSinglePlay { get; set; }
        /// <summary>
        /// 单次播放
        /// </summary>
        private void SetAnimationSinglePlay()
        {
            if (paras != null)
            {
                try
                {
                    if (paras["value"] != null)
                    {
                        BSinglePlay = (bool)paras["value"];
                    }
                    // When true, playback starts on a new AnimationControl without the end-event
                    // hook that PlayAnimation adds, so no second close event follows. When false,
                    // only a log line is written.
                    if(BSinglePlay)
                    {
                        AnimationControl animationControl = new AnimationControl(sviewFrame);
                        animationControl.Play();
                        LogHelper.WriteErrorLog("SView.Action.SetAnimationSinglePlay...Success");
                    }
                    else
                    {
                        LogHelper.WriteErrorLog("SView.Action.SetAnimationSinglePlay...False");
                    }
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SetAnimationSinglePlay...Error");
                }
            }
        }
        #endregion

        #region SetAnimationLoop
        public bool BLoopPlay { get; set; }
        /// <summary>
        /// 设置连续播放
        /// </summary>
        private void SetAnimationLoop()
        {
            if (paras != null)
            {
                try
                {
                    if (paras["value"] != null)
                    {
                        // The flag goes to SetContinuousPlay even when "value" is missing, and is
                        // false on a fresh instance.
                        BLoopPlay = (bool)paras["value"];
                    }
                    LogHelper.WriteErrorLog("SView.Action.SetAnimationLoop...Begin");
                    sviewFrame.viewControl.GetAnimationManager().SetContinuousPlay(BLoopPlay);
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SetAnimationLoop...Error");
                }
            }
        }
        #endregion

        #region SetAnimationTick
        public int AnimationProcess { get; set; }

        private void SetAnimationTick()
        {
            if(paras!=null)
            {
                try
                {
                    if (paras["value"] != null)
                    {
                        // int.Parse reads the token's text. For example, 12 and "12" are accepted,
                        // while 12.5 fails with FormatException, is logged, and leaves the active
                        // process unchanged.
                        AnimationProcess = int.Parse(paras["value"].ToString());
                    }
                    sviewFrame.viewControl.GetAnimationManager().SetCurrentActiveProcess(AnimationProcess);
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SetAnimationTick...Error");
                }
            }
        }
        #endregion

        #region PauseAnimation
        /// <summary>
        /// Pause, StopAnimation and ContinueAnimation act on the player manager, not on the
        /// animation manager that the setting commands use. None of them reads paras.
        /// </summary>
        private void PauseAnimation()
        {
            try
            {
                sviewFrame.viewControl.GetAnimationPlayerManager().Pause();
            }
            catch (Exception)
            {
                LogHelper.WriteErrorLog("SView.Action.PauseAnimation...Error");
            }
        }
        #endregion

        #region StopAnimation
        private void StopAnimation()
        {
            try
            {
                sviewFrame.viewControl.GetAnimationPlayerManager().StopPlayer();
            }
            catch (Exception)
            {
                LogHelper.WriteErrorLog("SView.Action.StopAnimation...Error");
            }
        }
        #endregion

        #region ContinueAnimation
        private void ContinueAnimation()
        {
            try
            {
                sviewFrame.viewControl.GetAnimationPlayerManager().Play();
            }
            catch (Exception)
            {
                LogHelper.WriteErrorLog("SView.Action.ContinueAnimation...Error");
            }
        }
        #endregion

        #region ActiveAnimation
        private void ActiveAnimation()
        {
        }
        #endregion

        #region Save
        /// <summary>
        /// Save settings that persist between commands. A save without "type" reuses the last type,
        /// which is 0 (the whole scene) on a fresh instance. Save has no try block, so an exception
        /// from a writer leaves Do and skips the close event.
        /// </summary>
        public int SaveType { get; set; }
        public string SaveFilePath { get; set; }
        public string SavePlcPath { get; set; }
        private void Save()
        {
            if (paras != null)
            {
                if (paras["type"] != null)
                {
                    SaveType = Convert.ToInt32(paras["type"]);
                }
                if (paras["filePath"] != null)
                {
                    SaveFilePath = paras["filePath"].ToString();
                }
                if (paras["plcPath"] != null)
                {
                    SavePlcPath = paras["plcPath"].ToString();
                }
                switch (SaveType)
                {
                    case 0: //场景
                        // The writer's success flag is only written to the log. The command stores
                        // no result for the caller.
                        SVLXWriter svlxWriter = new SVLXWriter(sviewFrame.viewControl);
                        bool isSuccess = svlxWriter.SaveAs(SaveFilePath);
                        LogHelper.WriteErrorLog("SView.Action.SaveAll..." + isSuccess.ToString());
                        break;
                    case 1:
                        LogHelper.WriteErrorLog("SView.Action.ModelView ...NULL");
                        break;
                    case 2:
                        // Hotspots are written only when the view has a hotspot manager. The
                        // writer receives both the target path and the view's ReadFilePath.
                        if (sviewFrame.viewControl.SHotSpotManager != null)
                        {
                           SHotspotWriter sHotspotWriter = new SHotspotWriter( sviewFrame.viewControl.SHotSpotManager, SaveFilePath, sviewFrame.viewControl.ReadFilePath);
                            sHotspotWriter.WriteHotspotFile();
                        }
                        LogHelper.WriteErrorLog("SView.Action.SHotSpotManager...NULL");
                        break;
                    case 3:
                        // Annotations, measures (case 4) and lights (case 5) follow the same
                        // pattern: a writer is built around the view's manager and SaveFilePath,
                        // and only when that manager is not null.
                        if (sviewFrame.viewControl.AnnotationManager != null)
                        {
                            SAnnotationWriter sAnnotationWriter = new SAnnotationWriter(sviewFrame.viewControl.AnnotationManager, SaveFilePath);
                            sAnnotationWriter.WriteAnnotationFile();
                        }
                        LogHelper.WriteErrorLog("SView.Action.AnnotationManager...NULL");
                        break;
                    case 4:
                        if (sviewFrame.viewControl.GetMeasureManager() != null)
                        {
                            MeasureWriter measureWriter = new MeasureWriter(sviewFrame.viewControl.GetMeasureManager(), SaveFilePath);
                            measureWriter.WriteMeasureFile();
                        }
                        LogHelper.WriteErrorLog("SView.Action.GetMeasureManager...NULL");
                        break;
                    case 5:
                        if (sviewFrame.viewControl.LightManager != null)
                        {
                            SLightWriter sLightWriter = new SLightWriter(sviewFrame.viewControl.LightManager, SaveFilePath);
                            sLightWriter.WriteLightFile();
                        }
                        LogHelper.WriteErrorLog("SView.Action.LightManager...NULL");
                        break;
                    case 6:
                        LogHelper.WriteErrorLog("SView.Action.Singleton...NULL");
                        break;
                    case 7:
                        LogHelper.WriteErrorLog("SView.Action.MultipleComponents ...NULL");
                        break;
                }
            }
        }
        #endregion

        #region SetPerspectiveViewType
        public int ModelViewType { get; set; }
        private void SetPerspectiveViewType()
        {
            if (paras != null)
            {
                try
                {
                    if (paras["value"] != null)
                    {
                        // A command without "value" re-sends the stored view type, which is 0 on a
                        // fresh instance. GetViewControl() is used here instead of the viewControl
                        // field.
                        ModelViewType = Convert.ToInt32(paras["value"]);
                    }
                    sviewFrame.GetViewControl().SetPerspective(ModelViewType);
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SetPerspectiveViewType...Error");
                }
            }
        }
        #endregion

        #region SetOrbitMode
        public int OrbitModeType { get; set; }
        private void SetOrbitMode()
        {
            if (paras != null)
            {
                try
                {
                    if (paras["value"] != null)
                    {
                        OrbitModeType = Convert.ToInt32(paras["value"]);
                    }
                    // Writes the same parameter as SetDefaultOrbitMode, through GetViewControl().
                    // It keeps its own stored value in OrbitModeType, so the two commands do not
                    // share a fallback when "value" is missing.
                    sviewFrame.GetViewControl().GetParameters().SetDefaultOrbitMode(OrbitModeType);
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SetOrbitMode...Error");
                }
            }
        }
        #endregion

        #region RestoreView
        private void RestoreView() 
        {
            try
            {
                // RestoreView and Refresh share one try block. If the restore throws, the refresh
                // is skipped.
                sviewFrame.viewControl.RestoreView();
                sviewFrame.viewControl.Refresh();
            }
            catch (Exception)
            {
                LogHelper.WriteErrorLog("SView.Action.RestoreView...Error");
            }
        }
        #endregion

        #region RefreshWindow
        private void RefreshWindow()
        {
            try
            {
                // Needs no arguments, so it runs even when paras is null.
                sviewFrame.viewControl.Refresh();
            }
            catch (Exception)
            {
                LogHelper.WriteErrorLog("SView.Action.Refresh...Error");

            }
        }
        #endregion

        #region FocusModel
        public string FocusModelPlcPath { get; set; }
        private void FocusModel() 
        {
            if (paras != null)
            {
                try
                {
                    if (paras["plcPath"] != null)
                    {
                        FocusModelPlcPath = paras["plcPath"].ToString();
                    }
                    // The focus call passes 0 and the stored path. Without a "plcPath" key it uses
                    // the path from the previous focus command, which is null on a fresh instance.
                    sviewFrame.FoucsModelBySvlPath(0,FocusModelPlcPath);
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.FocusModel...Error");
                }

            }
        }
        #endregion

        #region AutoState
        private void AutoState() 
        {
            if (paras != null)
            {
                LogHelper.WriteErrorLog("SView.Action.AutoState...Error");
            }
        }
        #endregion

        #region SetDrawMode
        public int DrawModeValue { get; set; }
        private void SetDrawMode()
        {
            if (paras != null)
            {
                try
                {
                    if (paras["value"] != null)
                    {
                        DrawModeValue = Convert.ToInt32(paras["value"]);
                    }
                    // This is the same SetDrawMode call that SetTransparent makes with the value
                    // 1. A command without "value" re-sends the stored mode, 0 at first.
                    sviewFrame.viewControl.SetDrawMode(DrawModeValue);
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SetDrawMode...Error");
                }
            }
        }
        #endregion

        #region SetPickShapeType
        public int PickShapeType { get; set; }
        private void SetPickShapeType()
        {
            if (paras != null)
            {
                try
                {
                    if (paras["value"] != null)
                    {
                        // A command without "value" writes the stored type, 0 on a fresh instance,
                        // to the view control's PickShapeType.
                        PickShapeType = Convert.ToInt32(paras["value"]);
                    }       
                    sviewFrame.viewControl.PickShapeType = Convert.ToInt32(PickShapeType);
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SetPickShapeType...Error");
                }
            }
        }
        #endregion

        #region SetMultiSelect

        public bool ISMultiSelect { get; set; }

        /// <summary>
        /// 设置是否支持多选(多选为ctrl+左键)
        /// </summary>
        private void SetMultiSelect()
        {
            if(paras!=null)
            {
                try
                {
                    if (paras["value"] != null)
                    {
                        // Convert.ToBoolean on the token accepts JSON booleans, numbers (non-zero
                        // is true) and the strings "true" and "false". Other strings throw
                        // FormatException and are logged, leaving IsMultiSelect unchanged.
                        ISMultiSelect = Convert.ToBoolean(paras["value"]);
                    }
                    sviewFrame.viewControl.IsMultiSelect = ISMultiSelect;
                    LogHelper.WriteErrorLog("SView.Action.SetMultiSelect" + ISMultiSelect.ToString());
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SetMultiSelect...Error");
                }
            }
            
        }

       
        #endregion

        #region SetAutoSelectCenter
        private void SetAutoSelectCenter()
        {
            if (paras != null)
            {
                LogHelper.WriteErrorLog("SView.Action.SetAutoSelectCenter...Error");
            }
        }
        #endregion

        #region SetKeepRotateState
        public bool KeepRotate { get; set; }
        /// <summary>
        /// 控制自动旋转开关
        /// </summary>
        private void SetKeepRotateState()
        {
            if (paras != null)
            {
                try
                {
                    if (paras["value"] != null)
                    {
                        KeepRotate = Convert.ToBoolean(paras["value"]);
                    }

                    // The flag is written to the view parameters even when "value" is absent,
                    // which re-applies the stored flag (false on a fresh instance).
                    sviewFrame.viewControl.GetParameters().IsConRotate = KeepRotate;
                    LogHelper.WriteErrorLog("SView.Action.SetKeepRotateState" + KeepRotate.ToString());
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SetKeepRotateState...Error");
                }
            }

        }
        #endregion

        #region SetShowFPSState
        public bool ShowPFS { get; set; }
        /// <summary>
        /// 显示FPS
        /// </summary>
        private void SetShowFPSState()
        {
            if (paras != null)
            {
                try
                {
                    if (paras["value"] != null)
                    {
                        ShowPFS = Convert.ToBoolean(paras["value"]);
                    }

                    // Same flow as the rotate flag: convert if present, then assign IsShowFps and
                    // log the new state.
                    sviewFrame.viewControl.GetParameters().IsShowFps = ShowPFS;
                    LogHelper.WriteErrorLog("SView.Action.SetShowFPSState" + ShowPFS.ToString());
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SetShowFPSState...Error");
                }
            }
        }
        #endregion

        #region SetMergeFaceState
        public bool MergeFace { get; set; }
        /// <summary>
        /// 控制是否合并三角面片
        /// </summary>
        private void SetMergeFaceState()
        {
            if (paras != null)
            {
                try
                {
                    if (paras["value"] != null)
                    {
                        MergeFace = Convert.ToBoolean(paras["value"]);
                    }
                    // The merge flag goes through the SetMergeFace method on the parameters,
                    // unlike the neighbouring flags, which are plain property assignments.
                    sviewFrame.viewControl.GetParameters().SetMergeFace(MergeFace);
                    LogHelper.WriteErrorLog("SView.Action.SetMergeFaceState" + MergeFace.ToString());
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SetMergeFaceState...Error");
                }
            }
        }
        #endregion

        #region HighPerformance
        public bool IsHighPerformance { get; set; }
        private void HighPerformance()
        {
            if (paras != null)
            {
                try
                {
                    if (paras["value"] != null)
                    {
                        IsHighPerformance = Convert.ToBoolean(paras["value"]);
                    }
                    // IsHighPerformanceView is written from the stored flag, so a bare command
                    // re-applies the last value.
                    sviewFrame.viewControl.GetParameters().IsHighPerformanceView = IsHighPerformance;
                    LogHelper.WriteErrorLog("SView.Action.HighPerformance" + IsHighPerformance.ToString());
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.HighPerformance...Error");
                }
            }
        }
        #endregion

        #region SetLOD
        public bool IsLOD { get; set; }
        private void SetLOD()
        {
            if (paras != null)
            {
                try
                {
                    if (paras["value"] != null)
                    {
                        IsLOD = Convert.ToBoolean(paras["value"]);
                    }
                    // The LOD flag is stored in IsUseLod and is false on a fresh instance.
                    sviewFrame.viewControl.GetParameters().IsUseLod = IsLOD;
                    LogHelper.WriteErrorLog("SView.Action.SetLOD" + IsLOD.ToString());
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SetLOD...Error");
                }
            }
        }
        #endregion

        #region SetCullerStyle
        public int CullerStyle { get; set; }
        private void SetCullerStyle()
        {
            if (paras != null)
            {
                try
                {
                    if (paras["value"] != null)
                    {
                        CullerStyle = Convert.ToInt32(paras["value"]);
                    }
                    // Style and size are separate commands that write RemoveMode and RemoveSize.
                    // Each command leaves the other setting alone.
                    sviewFrame.viewControl.GetParameters().RemoveMode = CullerStyle;
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SetCullerStyle...Error");
                }
            }
        }
        #endregion

        #region SetCullerSize
        public int CullerSize { get; set; }
        private void SetCullerSize()
        {
            if (paras != null)
            {
                try
                {
                    if (paras["value"] != null)
                    {
                        CullerSize = Convert.ToInt32(paras["value"]);
                    }
                    // A command without "value" writes the stored size, 0 on a fresh instance, to
                    // RemoveSize.
                    sviewFrame.viewControl.GetParameters().RemoveSize = CullerSize;
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SetCullerSize...Error");
                }
            }
        }
        #endregion

        #region SetMeasureUnit
        public int unit { get; set; }
        private void SetMeasureUnit()
        {
            if (paras != null)
            {
                try
                {
                    if (paras["value"] != null)
                    {
                        unit = Convert.ToInt32(paras["value"]);
                    }
                    // The unit integer is written to MeasureUnit as is, without any mapping or
                    // range check here.
                    sviewFrame.viewControl.GetParameters().MeasureUnit = unit;
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SetMeasureUnit...Error");
                }
            }
        }
        #endregion

        #region SetShowPMIState
        public bool isShowPMI { get; set; }
        private void SetShowPMIState()
        {
            if (paras != null)
            {
                try
                {
                    if (paras["value"] != null)
                    {
                        isShowPMI = Convert.ToBoolean(paras["value"]);
                    }
                    // The PMI flag goes to IsShowPmi and is logged with its new state.
                    sviewFrame.viewControl.GetParameters().IsShowPmi = isShowPMI;
                    LogHelper.WriteErrorLog("SView.Action.SetShowPMIState" + isShowPMI.ToString());
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SetShowPMIState...Error");
                }
            }
        }
        #endregion

        #region SetGLESVersion
        public int glesVersion { get; set; }
        private void SetGLESVersion()
        {
            if (paras != null)
            {
                try
                {
                    if (paras["value"] != null)
                    {
                        glesVersion = Convert.ToInt32(paras["value"]);
                    }

                    // This writes a static on SViewParameters, not a field on the current view's
                    // parameters, so it applies to everything that reads that static, not only to
                    // this frame.
                    SViewParameters.OpenGlesVersion = glesVersion;
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SetGLESVersion...Error");
                }
            }
        }
        #endregion

        #region SetShowAxisState
        public bool showAxisState { get; set; }
        private void SetShowAxisState()
        {
            if (paras != null)
            {
                try
                {
                    if (paras["value"] != null)
                    {
                        showAxisState = Convert.ToBoolean(paras["value"]);
                    }
                    // The axis and axis-symbol commands set separate flags, IsShowAxis and
                    // IsShowAxisText, so the symbols can be switched on their own.
                    sviewFrame.viewControl.GetParameters().IsShowAxis = showAxisState;
                    LogHelper.WriteErrorLog("SView.Action.SetShowAxisState" + showAxisState.ToString());
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SetShowAxisState...Error");
                }
            }
        }

        #endregion

        #region SetShowAxisSymbolState
        public bool showAxisSymbolState { get; set; }
        private void SetShowAxisSymbolState()
        {
            if (paras != null)
            {
                try
                {
                    if (paras["value"] != null)
                    {
                        showAxisSymbolState = Convert.ToBoolean(paras["value"]);
                    }
                    sviewFrame.viewControl.GetParameters().IsShowAxisText = showAxisSymbolState;
                    LogHelper.WriteErrorLog("SView.Action.SetShowAxisSymbolState" + showAxisSymbolState.ToString());
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SetShowAxisSymbolState...Error");
                }
            }
        }
        #endregion

        #region SetShowHotSpotState
        public bool showHotSpot { get; set; }
        private void SetShowHotSpotState()
        {
            if (paras != null)
            {
                try
                {
                    if (paras["value"] != null)
                    {
                        showHotSpot = Convert.ToBoolean(paras["value"]);
                    }
                    // The hotspot flag goes to ShowHotSpot; a bare command re-applies the stored
                    // flag.
                    sviewFrame.viewControl.GetParameters().ShowHotSpot = showHotSpot;
                    LogHelper.WriteErrorLog("SView.Action.SetShowHotSpotState" + showHotSpot.ToString());
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SetShowHotSpotState...Error");
                }
            }
        }
        #endregion

        #region SetUpward
        public int upward { get; set; }
        private void SetUpward()
        {
            if (paras != null)
            {
                try
                {
                    if (paras["value"] != null)
                    {
                        upward = Convert.ToInt32(paras["value"]);
                    }
                    // The integer is assigned to the parameters' SetUpdirection property, with no
                    // range check here.
                    sviewFrame.viewControl.GetParameters().SetUpdirection = upward;
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SetUpward...Error");
                }
            }
        }
        #endregion

        #region SetDefaultOrbitMode
        public int orbitMode { get; set; }
        private void SetDefaultOrbitMode()
        {
            if (paras != null)
            {
                try
                {
                    if (paras["value"] != null)
                    {
                        orbitMode = Convert.ToInt32(paras["value"]);
                    }
                    // Same parameter write as SetOrbitMode, but reached through the viewControl
                    // field and backed by orbitMode as its fallback.
                    sviewFrame.viewControl.GetParameters().SetDefaultOrbitMode(orbitMode);
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SetDefaultOrbitMode...Error");
                }
            }
        }
        #endregion

        #region SetSelectionStyle
        public int SelectionStyle { get; set; }
        private void SetSelectionStyle()
        {
            if (paras != null)
            {
                try
                {
                    if (paras["value"] != null)
                    {
                        SelectionStyle = Convert.ToInt32(paras["value"]);
                    }
                    // The integer is written to SelectionEffect as is.
                    sviewFrame.viewControl.GetParameters().SelectionEffect = SelectionStyle;
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SetSelectionStyle...Error");
                }
            }
        }
        #endregion

        #region SetSelectionColor
        private void SetSelectionColor()
        {
            if (paras != null)
            {
                try
                {
                    // Unlike the neighbouring setters, nothing is written when "value" is missing,
                    // and no colour is stored on the instance.
                    if (paras["value"] != null)
                    {
                        Color color = new Color();
                        // Each component is converted from its token text, so 0.5 and "0.5" both
                        // work. Element 3 (alpha) is required, so a three-element array throws and
                        // the selection colour stays as it was.
                        color.m_r = Convert.ToSingle(paras["value"][0].ToString());
                        color.m_g = Convert.ToSingle(paras["value"][1].ToString());
                        color.m_b = Convert.ToSingle(paras["value"][2].ToString());
                        color.m_a = Convert.ToSingle(paras["value"][3].ToString());
                        sviewFrame.viewControl.GetParameters().SelectedColor = color;
                    }
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SetSelectionColor...Error");
                }
            }
        }
        #endregion
        
        #region SelectionPick
        public int ShapeType { get; set; }
        public JArray ShapePosition { get; set; }

        /// <summary>
        /// 根据x，y像素点进行拾取获取模型
        /// </summary>
        private void PickShape()
        {
            if (paras != null)
            {
                try
                {
                    if (paras["type"] != null)
                    {
                        ShapeType = Convert.ToInt32(paras["type"]);
                    }
                    if (paras["position"] != null)
                    {
                        // Indices 0 and 1 are read as x and y. If no position has ever been given,
                        // ShapePosition is null, indexing it throws, and the error is logged.
                        ShapePosition = (JArray)paras["position"];
                    }
                    sviewFrame.GetViewControl().PickShape(Convert.ToSingle(ShapePosition[0].ToString()), Convert.ToSingle(ShapePosition[1].ToString()), ShapeType);
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.PickShape...Error");
                }
            }
        }
        #endregion
        
        #region SelectShape

        private void SelectShape()
        {
            if (paras != null)
            {
                try
                {
                    // Nothing is stored here. A missing "type" becomes 0, because
                    // Convert.ToInt32(null) returns 0, while a missing "position" throws on
                    // indexing and is logged. The last argument passed to SelectShape is 0.
                    int type = Convert.ToInt32(paras["type"]);
                    sviewFrame.GetViewControl().SelectShape(Convert.ToSingle(paras["position"][0].ToString()), Convert.ToSingle(paras["position"][1].ToString()), type, 0);
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SelectShape...Error");
                }
            }
        }
        #endregion

        #region ActionSelectionModel
        private void SelectShapes()
        {
            if (paras != null)
            {
                // String.Join enumerates the child tokens of the ids array, so [3, 7] becomes
                // "3;7", the form the Select helpers split on ";". This method has no try block,
                // so a missing ids key or a bad id leaves Do.
                int type = Convert.ToInt32(paras["type"]);
                String ids = String.Join(";", paras["ids"]);

                // Each branch passes false for bDeselectAll, so the listed items are added to the
                // current selection rather than replacing it.
                switch (Convert.ToInt32(type))
                {
                    case 1:
                        SelectUserNotes(ids, false, sviewFrame);
                        break;
                    case 2:
                        SelectMeasure(ids, false, sviewFrame);
                        break;
                    case 3:
                        SelectPMI(ids, false, sviewFrame);
                        break;
                    case 4:
                        SelectHotspot(ids, false, sviewFrame);
                        break;
                    case 5:
                        break;
                    default: break;
                }
            }
        }

        /// <summary>
        /// Adds each annotation named in ids to the selector. Empty entries, such as those from
        /// ";;" or a trailing ";", are skipped, and so are annotations already selected. An id that
        /// fails UInt64.Parse throws partway through the loop, leaving the earlier ids selected.
        /// </summary>
        public void SelectUserNotes(String ids, bool bDeselectAll, SViewFrame sViewFrame)
        {
            if (sViewFrame != null)
            {
                if (bDeselectAll)
                {
                    sViewFrame.viewControl.Selector.Clear();
                }

                string[] strArray = Regex.Split(ids, ";", RegexOptions.IgnoreCase);
                foreach (String id in strArray)
                {
                    if (String.IsNullOrEmpty(id)) { continue; }
                    SAnnotation sMeasure = sViewFrame.viewControl.AnnotationManager.GetAnnotation(UInt64.Parse(id));
                    if (sMeasure != null && !sViewFrame.viewControl.Selector.ShapeContain(sMeasure))
                        sViewFrame.viewControl.Selector.AddShape(sMeasure);
                }
            }
        }

        /// <summary>
        /// Same loop as SelectUserNotes, with the measure manager as the source. It returns early
        /// when the view control is null, whereas SelectUserNotes checks the frame instead.
        /// </summary>
        public void SelectMeasure(String ids, bool bDeselectAll, SViewFrame sViewFrame)
        {
            if (sViewFrame.viewControl == null) return;
            if (bDeselectAll)
                sViewFrame.viewControl.Selector.Clear();

            string[] strArray = Regex.Split(ids, ";", RegexOptions.IgnoreCase);
            foreach (String id in strArray)
            {
                if (String.IsNullOrEmpty(id)) { continue; }
                SMeasure sMeasure = sViewFrame.viewControl.GetMeasureManager().GetMeasureById(UInt64.Parse(id));
                if (sMeasure != null && !sViewFrame.viewControl.Selector.ShapeContain(sMeasure))
                    sViewFrame.viewControl.Selector.AddShape(sMeasure);
            }
        }

        public void SelectPMI(String ids, bool bDeselectAll, SViewFrame sViewFrame)
        {
            if (sViewFrame.viewControl == null) return;
            if (bDeselectAll)
                sViewFrame.viewControl.Selector.Clear();

            string[] strArray = Regex.Split(ids, ";", RegexOptions.IgnoreCase);
            foreach (String id in strArray)
            {
                if (String.IsNullOrEmpty(id)) { continue; }
                // The PMI list is fetched again for each id and scanned in order, comparing
                // GetID().ToString() with the id text. The match is textual: "07" does not match
                // id 7. A null list returns from the whole method, so the remaining ids are not
                // processed.
                List<SPMIData> pmiDatas = sViewFrame.viewControl.GetPMIsData();
                if (pmiDatas == null)
                    return;
                foreach (SPMIData pmiData in pmiDatas)
                {
                    if (pmiData.GetID().ToString() == id)
                    {
                        sViewFrame.viewControl.Selector.AddShape(pmiData);
                        break;
                    }
                }
            }
        }

        public void SelectHotspot(String hotspotIDs, bool bDeselectAll, SViewFrame sViewFrame)
        {
            if (sViewFrame.viewControl == null)
                return;

            if (bDeselectAll)
                sViewFrame.viewControl.Selector.Clear();

            string[] strArray = Regex.Split(hotspotIDs, ";", RegexOptions.IgnoreCase);
            foreach (String id in strArray)
            {
                if (String.IsNullOrEmpty(id)) { continue; }
                // An empty or null hotspot list returns from the whole method. Matching is by the
                // text of the hotspot image's id, and the image, not the SHotSpot object, is what
                // goes into the selector.
                List<SHotSpot> hotSpots = sViewFrame.viewControl.SHotSpotManager.GetAllHotSpotList();
                if (hotSpots == null || hotSpots.Count == 0)
                    return;
                foreach (SHotSpot hotSpot in hotSpots)
                {
                    if (hotSpot.hotspotImage.GetID().ToString() == id && !sViewFrame.viewControl.Selector.ShapeContain(hotSpot.hotspotImage))
                    {
                        sViewFrame.viewControl.Selector.AddShape(hotSpot.hotspotImage);
                        break;
                    }
                }
            }

        }
        #endregion

        #region GetModel
        private void GetModel() 
        {
            if (paras != null)
            {
                try
                {
                    int id = Convert.ToInt32(paras["id"]);
                    string plcPath = paras["plcPath"].ToString();
                    SShape sShape = sviewFrame.viewControl.GetShapBySVLPath(plcPath);
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.GetModel...Error");
                }
            }

        }
        #endregion

        #region SetModelName
        private void SetModelName()
        {
            if (paras != null)
            {
                try
                {
                    // The local name shadows the command's name property, which stays unchanged.
                    string plcPath = paras["plcPath"].ToString();
                    string name = paras["name"].ToString();
                    SShape sShape = sviewFrame.GetViewControl().GetShapBySVLPath(plcPath);
                    // The cast to SModel throws InvalidCastException for a shape of another type.
                    // If the lookup returns null, the cast yields null and SetName throws
                    // NullReferenceException. Both cases are logged by the catch block.
                    SModel sModel = (SModel)sShape;
                    sModel.SetName(name);
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SetModelName...Error");
                }
            }

        } 
        #endregion

        #region SetModelWorldPosition

        private void SetModelWorldPosition()
        {
            if (paras != null)
            {
                try
                {
                    string plcPath = paras["plcPath"].ToString();
                    SShape sShape = sviewFrame.GetViewControl().GetShapBySVLPath(plcPath);
                    SModel sModel = (SModel)sShape;

                    // "position" must have three elements, read as x, y and z. A shorter array
                    // throws before SetWorldPosition, so the model does not move.
                    Vector3 vector3 = new Vector3();
                    vector3.m_x= Convert.ToSingle(paras["position"][0].ToString());
                    vector3.m_y = Convert.ToSingle(paras["position"][1].ToString());
                    vector3.m_z = Convert.ToSingle(paras["position"][2].ToString());
                    sModel.SetWorldPosition(vector3);
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SetModelWorldPosition...Error");
                }
            }

        }
        #endregion

        #region SetModelVisible
        private void SetModelVisible()
        {
            if (paras != null)
            {
                try
                {
                    string plcPath = paras["plcPath"].ToString();
                    bool visible = Convert.ToBoolean(paras["visible"]);
                    if (plcPath != null)
                    {
                        SShape sShape = sviewFrame.GetViewControl().GetShapBySVLPath(plcPath);
                        SModel sModel = (SModel)sShape;
                        // A null lookup result is skipped silently here. The colour and selection
                        // handlers would instead throw at the method call and log.
                        if (sModel != null)
                        {
                            sModel.SetVisible(visible);
                            LogHelper.WriteErrorLog("SView.Action.SetModelVisible" + visible.ToString());
                        }
                    }
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SetModelVisible...Error");
                }
            }
        } 
        #endregion

        #region SetModelColor
        private void SetModelColor()
        {
            if (paras != null)
            {
                try
                {
                    string plcPath = paras["plcPath"].ToString();
                    SShape sShape = sviewFrame.GetViewControl().GetShapBySVLPath(plcPath);
                    SModel sModel = (SModel)sShape;

                    // Colour components 0 to 3 are read as r, g, b, a from their token text, so
                    // alpha is required.
                    Color color = new Color();
                    color.m_r = Convert.ToSingle(paras["color"][0].ToString());
                    color.m_g = Convert.ToSingle(paras["color"][1].ToString());
                    color.m_b = Convert.ToSingle(paras["color"][2].ToString());
                    color.m_a = Convert.ToSingle(paras["color"][3].ToString());
                    sModel.SetColor(color);
                    LogHelper.WriteErrorLog("SView.Action.SetModelColor" + color);
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SetModelColor...Error");
                }
            }
        } 
        #endregion

        #region ResetModelColor
        private void ResetModelColor()
        {
            if (paras != null)
            {
                try
                {
                    string plcPath = paras["plcPath"].ToString();
                    if (plcPath != null)
                    {
                        SShape sShape = sviewFrame.GetViewControl().GetShapBySVLPath(plcPath);
                        SModel sModel = (SModel)sShape;
                        sModel.RestoreColor();
                    }
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.RestoreColor...Error");
                }
            }
        }
        #endregion

        #region SetModelSelected
        private void SetModelSelected()
        {
            if (paras != null)
            {
                try
                {
                    string plcPath = paras["plcPath"].ToString();

                    // Convert.ToBoolean(null) returns false, so a missing "selected" key deselects
                    // the model instead of failing.
                    bool selected = Convert.ToBoolean(paras["selected"]);
                    SShape sShape = sviewFrame.GetViewControl().GetShapBySVLPath(plcPath);
                    SModel sModel = (SModel)sShape;
                    sModel.SetSelected(selected);
                    LogHelper.WriteErrorLog("SView.Action.SetModelSelected" + selected.ToString());
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SetModelSelected...Error");
                }
            }
        } 
        #endregion

        #region SetModelAlpha
        private void SetModelAlpha()
        {
            if (paras != null)
            {
                try
                {
                    string plcPath = paras["plcPath"].ToString();
                    // Alpha is parsed before the lookup. A missing "alpha" key throws at ToString,
                    // and the model is not touched.
                    float alpha = Convert.ToSingle(paras["alpha"].ToString());
                    if (plcPath != null)
                    {
                        SShape sShape = sviewFrame.GetViewControl().GetShapBySVLPath(plcPath);
                        SModel sModel = (SModel)sShape;
                        sModel.SetAlpha(alpha);
                        LogHelper.WriteErrorLog("SView.Action.SetModelAlpha" + alpha.ToString());
                    }
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SetModelAlpha...Error");
                }
            }
        }
        #endregion

        #region ResetModelAlpha
        private void ResetModelAlpha()
        {
            if (paras != null)
            {
                try
                {
                    string plcPath = paras["plcPath"].ToString();
                    if (plcPath != null)
                    {
                        SShape sShape = sviewFrame.GetViewControl().GetShapBySVLPath(plcPath);
                        SModel sModel = (SModel)sShape;
                        sModel.RestoreAlpha();
                    }
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.ResetModelAlpha...Error");
                }
            }
        }
        #endregion

        #region RandomColor
        /// <summary>
        /// Colours the whole model tree from the top model, then clears colorMap so the next pass
        /// draws fresh colours, then sets draw mode 1 if the transparency button is checked. It
        /// needs no arguments.
        /// </summary>
        private void RandomColor()
        {
            try
            {
                SModel top = sviewFrame.viewControl.GetTopModel();
                SetModelColor(top);
                colorMap.Clear();
                SetTransparent();
            }
            catch (Exception)
            {
                LogHelper.WriteErrorLog("SView.Action.RandomColor...Error");
            }
        }

        /// <summary>
        /// Does nothing when the frame has no assembly tool view.
        /// </summary>
        private void SetTransparent()
        {
            if (sviewFrame.toolAssemblyView != null)
            {
                // IsChecked is a nullable bool, so comparing it with true treats unchecked and
                // indeterminate the same way.
                if (sviewFrame.toolAssemblyView.buttonTransparent.IsChecked == true)
                {
                    sviewFrame.viewControl.SetDrawMode(1);
                }
            }
        }

        /// <summary>
        /// Recursive colouring. A leaf gets a colour directly. For a parent, each child gets a
        /// colour and is then recursed into, so a leaf child receives SetInitColor twice: once in
        /// its parent's loop and once in its own leaf branch. colorMap makes both calls use the
        /// same colour. A top model that has children receives no colour of its own.
        /// </summary>
        private void SetModelColor(SModel models)
        {
            if (models.GetChildren() == null || models.GetChildren().Count == 0)
            {
                models.SetInitColor(GetModelRandomColor(models));
            }
            else
            {
                foreach (SModel sModel in models.GetChildren())
                {
                    sModel.SetInitColor(GetModelRandomColor(sModel));
                    SetModelColor(sModel);
                }
            }
        }

        /// <summary>
        /// Memoizes by GetID(). The first request for an id draws and stores a colour, and later
        /// requests in the same pass return that colour.
        /// </summary>
        private Color GetModelRandomColor(SModel model)
        {
            Color color = null;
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
        /// Next(256) yields 0 to 255, and each value is divided by 255 into the 0 to 1 range, with
        /// alpha fixed at 1. For example, 51 gives 0.2 and 255 gives 1.0.
        /// </summary>
        public Color GetRandomColor()
        {
            Color color;
            int r = Math.Abs(random.Next(256));
            int g = Math.Abs(random.Next(256));
            int b = Math.Abs(random.Next(256));
            int[] rgb = new int[3] { r, g, b };
            color = new Color(rgb[0] / 255f, rgb[1] / 255f, rgb[2] / 255f, 1f);
            return color;
        }

        #endregion

        #region CreateModelView
        private void CreateModelView()
        {
            if (paras != null)
            {
                // This method has no try block. A missing "name" key throws at ToString and leaves
                // Do, and a missing "state" converts to 0.
                string name = paras["name"].ToString();
                int state = Convert.ToInt32(paras["state"]);

                // The state chooses the factory method: 0 uses CreateCameraView, 1 uses Create and
                // 2 uses CreateModeState, all with the perspective type. Any other state creates
                // nothing. Each created view is added to the manager.
                if (state == 0)
                {
                    SModelView sPerspectiveView = sviewFrame.viewControl.ModelViewManager.CreateCameraView(SModelViewType.ModelViewTypePerspective, name);
                    sviewFrame.viewControl.ModelViewManager.Add(sPerspectiveView);
                }
                else if (state == 1)
                {
                    SModelView sPerspectiveView = sviewFrame.viewControl.ModelViewManager.Create(SModelViewType.ModelViewTypePerspective, name);
                    sviewFrame.viewControl.ModelViewManager.Add(sPerspectiveView);
                }
                else if (state == 2)
                {
                    SModelView sPerspectiveView = sviewFrame.viewControl.ModelViewManager.CreateModeState(SModelViewType.ModelViewTypePerspective, name);
                    sviewFrame.viewControl.ModelViewManager.Add(sPerspectiveView);
                }
            }

        }
        #endregion

        #region RemoveModelView
        private void RemoveModelView()
        {
            if (paras != null)
            {
                try
                {
                    string id = paras["id"].ToString();
                    if (id != null)
                    {
                        // The id text is parsed with int.Parse, so 4 and "4" both work. A missing
                        // "id" key throws at ToString and is logged.
                        SModelView sModelView = sviewFrame.viewControl.ModelViewManager.GetView(int.Parse(id));
                        sviewFrame.viewControl.ModelViewManager.Delete(sModelView);
                    }
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.RemoveModelView...Error");
                }
            }
        }
        #endregion

        #region ShowModelView
        private void ShowModelView()
        {
            if (paras != null)
            {
                try
                {
                    string id = paras["id"].ToString();
                    if (id != null)
                    {
                        // Shown through the frame rather than directly on the view control, with
                        // true as the second argument.
                        sviewFrame.ShowModelView(int.Parse(id), true);
                    }
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.ShowModelView...Error");
                }
            }
        }
        #endregion

         #region SetBackgroundType
        private void SetBackgroundType() 
        {
            if (paras != null)
            {
                // A missing "value" key converts to 0. Case 0 sets CubeMapSrc to -1 and turns the
                // image off, case 1 sets -1 and turns the image on, and case 2 turns the image off
                // and sets CubeMapSrc to 1. Any other value gets the same settings as case 0. This
                // method has no try block.
                int value = Convert.ToInt32(paras["value"]);
                switch (value)
                {
                    case 0:
                        sviewFrame.viewControl.GetParameters().CubeMapSrc = -1;
                        sviewFrame.viewControl.GetParameters().UseBackImage = false;
                        break;
                    case 1:
                        sviewFrame.viewControl.GetParameters().CubeMapSrc = -1;
                        sviewFrame.viewControl.GetParameters().UseBackImage = true;
                        break;
                    case 2:
                        sviewFrame.viewControl.GetParameters().UseBackImage = false;
                        sviewFrame.viewControl.GetParameters().CubeMapSrc = 1;
                        break;
                    default:
                        sviewFrame.viewControl.GetParameters().UseBackImage = false;
                        sviewFrame.viewControl.GetParameters().CubeMapSrc = -1;
                        break;
                }
                
            }
        }
        #endregion

        #region GetBackgroundType
        private void GetBackgroundType() 
        {
            try
            {
                short result = 0;
                if (sviewFrame.viewControl.GetBackgroundUseColor())
                { result += 1; }
                if (sviewFrame.viewControl.GetBackgroundUseImage())
                { result += 2; }
                if (sviewFrame.viewControl.GetBackgroundUseSkybox())
                { result += 4; }
                if (sviewFrame.viewControl.GetBackgroundUseWaterMark())
                { result += 16; }
            }
            catch (Exception)
            {
                LogHelper.WriteErrorLog("SView.Action.GetBackgroundType...Error");
            }
        }
        #endregion
        
        #region SetBackgroundColor
        private void SetBackgroundColor() 
        {
            if (paras != null)
            {
                try
                {
                    // The use-colour flag is set before the colours are parsed. A malformed
                    // "start" or "end" array leaves that flag on while the gradient stays as it
                    // was.
                    sviewFrame.viewControl.SetBackgroundUseColor(true);
                    Color startColor = new Color();
                    startColor.m_r = Convert.ToSingle(paras["start"][0].ToString());
                    startColor.m_g = Convert.ToSingle(paras["start"][1].ToString());
                    startColor.m_b = Convert.ToSingle(paras["start"][2].ToString());
                    startColor.m_a = Convert.ToSingle(paras["start"][3].ToString());
                    Color endColor = new Color();
                    endColor.m_r = Convert.ToSingle(paras["end"][0].ToString());
                    endColor.m_g = Convert.ToSingle(paras["end"][1].ToString());
                    endColor.m_b = Convert.ToSingle(paras["end"][2].ToString());
                    endColor.m_a = Convert.ToSingle(paras["end"][3].ToString());
                    // Both ends need four elements, read as r, g, b, a, before the gradient is
                    // applied.
                    sviewFrame.viewControl.SetBackgroundColor(startColor, endColor);
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SetBackgroundColor...Error");
                }
            }
        }
        #endregion

        #region SetBackgroundImage
        private void SetBackgroundImage() 
        {
            if (paras != null)
            {
                try
                {
                    // The path is read first, so a missing "path" key fails before the use-image
                    // flag is set and nothing changes.
                    string filePath = paras["path"].ToString();
                    sviewFrame.viewControl.SetBackgroundUseImage(true);
                    sviewFrame.viewControl.SetBackgroundImage(filePath, 0);
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SetBackgroundImage...Error");
                }
            }
        }
        #endregion

        #region SetBackgroundSkyBox
        private void SetBackgroundSkyBox() 
        {
            if (paras != null)
            {
                try
                {
                    // Same order as the image handler: read the path, then turn on the skybox
                    // flag, then load the skybox file.
                    string filePath = paras["path"].ToString();
                    sviewFrame.viewControl.SetBackgroundUseSkybox(true);
                    sviewFrame.viewControl.SetSkybox(filePath);
                }
                catch (Exception)
                {
                    LogHelper.WriteErrorLog("SView.Action.SetBackgroundSkyBox...Error");
                }
            }
        }
        #endregion

        #region SetBackgroundWaterMarkText
        private void SetBackgroundWaterMarkText() 
        {
            if (paras != null)
            {

            }
        }
        #endregion

        #region CloseAction
        /// <summary>
        /// The null check keeps a call with no subscribers from throwing. Listeners run
        /// synchronously, so an exception from one of them reaches the caller of Do, or is caught
        /// in the animation end handler.
        /// </summary>
        private void CloseAction() 
        {
            if (ActionCloseEvent != null)
            {
                ActionCloseEvent();
            }
        }
        #endregion

    }
}
