/*
 * Hosts the 3D viewer control in a WPF user control and loads the model's extended data on demand:
 * notes, measures, sections, hot spots, geometry, PMI, model views, groups, attributes, instance
 * names and animations. Each Request/Load method first asks the viewer whether that data is
 * already loaded. If not, it subscribes a one-shot handler to the matching manager's loaded event
 * and then starts the request; the handler unsubscribes itself and hides the shared waiting
 * indicator, which the begin-load handler shows. LoadThread dispatches a list of these requests on
 * a background thread, so handlers that touch controls post their work through the Dispatcher. The
 * constructor installs process-wide exception handlers, loads parameters, wires child controls and
 * viewer events, and finally schedules the product-specific login step. Further helpers convert
 * measures and gesture notes to and from JSON, set shininess on Phong materials and delete the
 * file cache directory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Threading;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using M3DCLI;
using ElviLio.SViewExtension.UserDefinedAttribute;
using ElviLio.SViewExtension.HotSpot;

using ElviLio.Base.ModelView;
using ElviLio.Base.NoteCommand;
using ElviLio.PluginBase;
using ElviLio.Frame.HotSpot;
using System.Drawing;
using System.Windows.Interop;
using ElviLio.Frame.Command;
using ElviLio.Base.Utils;
using ElviLio.Base.Extern;
using ElviLio.Base.Group;
using ElviLio.SViewUser;
using System.IO;
using ElviLio.Frame.OCX;
using ElviLio.Base.GeometryModel;
using ElviLio.Frame.Meetings;
using ElviLio.Frame.UI;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using ElviLio.Frame.Manager;
using ElviLio.Base.Native;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using ElviLio.Base.Utils;
using ElviLio.Frame.Net;
using ElviLio.Frame.Diagnosties;
using System.Web;
using Gma.QrCodeNet.Encoding.Windows.Render;
using Gma.QrCodeNet.Encoding;
using System.IO.Compression;
using Ionic.Zip;
using ElviLio.SViewExtension;
using System.Xml.XPath;
using System.Threading.Tasks;
using System.Runtime.Serialization.Json;
using System.Web.Script.Serialization;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls.Ribbon;
using Point = System.Windows.Point;
using TextBox = System.Windows.Controls.TextBox;
using Image = System.Windows.Controls.Image;
using Orientation = System.Windows.Controls.Orientation;
using Binding = System.Windows.Data.Binding;
using Color = System.Windows.Media.Color;
using ColorConverter = System.Windows.Media.ColorConverter;
using FontFamily = System.Windows.Media.FontFamily;
using System.Windows.Threading;
using System.Threading.Tasks;
using ElviLio.Frame.Lisener;
using System.Security.Policy;
using System.Windows.Resources;
using System.IO.Compression;
using Log4N;

namespace ElviLio.Frame
{
    public partial class SViewFrame : UserControl
    {
        #region 属性

        /// <summary>
        /// OCX窗体
        /// </summary>
        private OcxForm ocxFrom = null;

        /// <summary>
        /// 是否ocx打开
        /// </summary>
        private bool isOCXOpen = false;

        /// <summary>
        /// 扩展加载数据线程
        /// </summary>
        private Thread loadDataThread = null;
        /// <summary>
        /// 扩展数据加载列表
        /// </summary>
        private List<string> loadList = new List<string>() { "Note", "Measure", "Section", "HotSpot", "Geometry", "PMI" };

        /// <summary>
        /// 模型属性列表面板
        /// </summary>
        public PropertyInfo _propertyInfoControl = null;

        /// <summary>
        /// 模型管理对象
        /// </summary>
        private FModelManager _fModelManager = null;

        /// <summary>
        /// 存储装配树视图窗体类实例
        /// </summary>
        public ToolAssemblyViewControl toolAssemblyView = null;

        /// <summary>
        /// 存储选择树视图窗体类实例
        /// </summary>
        public ToolDisplayControl toolDisplay = null;

        /// <summary>
        /// 漫游toolbar
        /// </summary>
        public ToolWalkthroughControl toolWalkthrough = null;

        /// <summary>
        /// VRtoolbar
        /// </summary>
        public ToolVRControl toolVR = null;

        /// <summary>
        /// 量测toolbar
        /// </summary>
        public MeasureControl measureCntrol = null;

        /// <summary>
        /// 存储会议控制视图窗体类实例
        /// </summary>
        public ToolConferenceControl toolConference = null;

        /// <summary>
        /// 是否短命令模式
        /// </summary>
        public bool IsCommand = false;

        /// <summary>
        /// 会议用户管理类
        /// </summary>
        public MeetingUserManager meetingUserManager = null;

        private MeetingMarcoProcessor _meetingMarcoProcessor = null;

        /// <summary>
        /// 设置
        /// </summary>
        public OptionsWindow optionsForm = null;

        /// <summary>
        /// 布局管理类
        /// </summary>
        private LayoutManager layoutManager = null;

        /// <summary>
        /// 保存OCX传入的人员信息和打开文件对象
        /// </summary>
        public string strFileObject = "";

        /// <summary>
        /// 存储OCX传入JoinMeeting参数
        /// </summary>
        public string[] joinMeetingReadPaths = null;

        /// <summary>
        ///存储沉浸式headview句柄
        /// </summary>
        private SWearingManual _wearingManual = null;

        /// <summary>
        /// 判断是否已经读取沉浸式参数
        /// </summary>
        private bool IsReadSwearingData = false;
        
        /// <summary>
        /// Backing field for VrWindow; the property reads and writes it with no other side effect.
        /// </summary>
        private VRWindow _vrWindow = null;
       
        /// <summary>
        /// VR
        /// </summary>
        public VRWindow VrWindow
        {
            get { return _vrWindow; }
            set { _vrWindow = value; }
        }
        public bool isPlayHotSpot = false;

        private bool isFullScreen = false;

        private string[] newReadPaths = null;

        private bool isUseLoadOnDemand = false;

        private List<string> ReadPathList = new List<string>();

        /// <summary>
        /// 会议配置
        /// </summary>
        private ConfSetting curConfSet = null;
        /// <summary>
        /// 会议多语言字符
        /// </summary>
        private MeetingFunctionInit meetingFunctionInit = null;

        private ContextMenuManager _contextMenuManager = null;
        public bool bolRecord = false;
        /// <summary>
        /// 工具栏菜单配置文件路径
        /// </summary>
        private string MenuConfigPath = Thread.GetDomain().BaseDirectory + @"Config\Menu.xml";

        /// <summary>
        /// 命令配置文件路径
        /// </summary>
        private string CommandConfigPath = Thread.GetDomain().BaseDirectory + @"Config\Command.xml";


        /// <summary>
        /// 图片路径
        /// </summary>
        private string ImagePath = @"/SViewFrame;component/Image/";

        /// <summary>
        /// 插件管理
        /// </summary>
        private PluginManager pluginManager = PluginManager.GetInstance();

        private InitToolControl initProcess = null;
        private SViewCommandManager _sviewCommander = null;

        /// <summary>
        /// The pen colour defaults to orange and the width to 2; BrushColor and BrushWidth read and
        /// replace these fields directly, with no range check on the width.
        /// </summary>
        private SolidColorBrush _brushColor = new SolidColorBrush(System.Windows.Media.Colors.Orange);
        private int _brushWidth = 2;

        public SolidColorBrush BrushColor
        {
            get { return _brushColor; }
            set { _brushColor = value; }
        }

        public int BrushWidth
        {
            get { return _brushWidth; }
            set { _brushWidth = value; }
        }

        public string file_path = "";

        private List<AssemblyModelInfo> assemblyModels = new List<AssemblyModelInfo>();

        public AssemblyWindow assemblyWindow = null;

        public string taskid = "";

        public string _userFileid = "";

        /// <summary>
        /// A field reference keeps whatever callback delegate is stored here reachable by the
        /// garbage collector while this control is alive.
        /// </summary>
        private AnimationDesignerCLI.CLIUpdateViewCB _updateViewCB = null;

        private AnimationDesignerCLI.CLIPlayEndCB _playEndCB = null;

        private Thread openFileThread = null;

        private ElviLio.Base.Selector.Listener _assemblyListener = null;

        private bool conferenceInitialized = false;

        public MeetingInfoWindow window = null;

        private bool IsContrlDown = false;

        private bool isPressed = false;

        private RibbonButton helpButton = null;

        private DownLoadManager downLoadManager = null;

        private ElviLio.Frame.Command.MeasureCommand measureCommand = null;

        private ElviLio.Frame.Command.AnimationCommand animationCommand = null;

        private ElviLio.Frame.Command.ModelViewCommand modelViewCommand = null;

        private MoveControl moveControl = null;

        private OCXScriptExecutor ocxScriptExecutor = null;

        private ElviLio.Frame.Command.OpenFileCommand openfileCommand = null;

        public VolumeWeightInfo volumeWeightInfo = null;
        #endregion

        #region
        /// <summary>
        /// 创建SingleThreeDGestureNote
        /// </summary>
        /// <param name="jsonString"></param>
        /// <returns></returns>
        public string CreateSingleThreeDGestureNoteFromJson(string jsonString)
        {
            // The note just parsed is taken to be the last entry in the measure list:
            // LastOrDefault picks it, and the type check below returns null if that last measure
            // is some other kind.
            ThreeDGesturesNoteReader reader = new ThreeDGesturesNoteReader(viewControl);
            reader.CreateSingleThreeDGesturenoteFromJSONString(jsonString);
            SMeasure measure = viewControl.GetMeasureManager().GetMeasures().LastOrDefault();
            viewControl.Refresh();
            // Returns the GUID only when the last measure is an SThreeDGestureNote; an empty
            // measure list or another measure type both yield null.
            if (measure != null)
            {
                if (measure is SThreeDGestureNote)
                {
                    return measure.GetGUID().ToString();
                }
            }
            return null;
        }

        /// <summary>
        /// 3dGesture转Json
        /// </summary>
        /// <param name="ids">ids</param>
        /// <returns>json</returns>
        public string MeasureToJson(string ids)
        {
            // Any exception, including a malformed id rejected by Convert.ToUInt64 or a null ids
            // argument, is returned as its message in place of JSON, so the caller gets a string
            // either way.
            try
            {
                string json = "";
                MeasureWriter writer = new MeasureWriter(viewControl.GetMeasureManager(), viewControl.ReadFilePath);
                List<SMeasure> measures = new List<SMeasure>();
                // The literal "All" (case-sensitive Equals) exports every measure. Anything else
                // is read as a comma-separated id list, e.g. "12,,40" yields ids 12 and 40, with
                // the empty piece skipped.
                if (ids.Equals("All"))
                {
                    measures = viewControl.GetMeasureManager().GetMeasures();
                }
                else
                {
                    // A plain comma pattern makes this split the same as splitting on ',';
                    // IgnoreCase has no effect on it.
                    string[] measureIds = Regex.Split(ids, ",", RegexOptions.IgnoreCase);
                    foreach (string id in measureIds)
                    {
                        if (string.IsNullOrEmpty(id))
                            continue;
                        // Whatever GetMeasureById returns is added as is and handed to
                        // GetMeasureText with the rest.
                        SMeasure tempMeasure = viewControl.GetMeasureManager().GetMeasureById(Convert.ToUInt64(id));
                        measures.Add(tempMeasure);
                    }
                }
                // The writer was built from the measure manager and the open file path, and
                // serialises only the measures collected above.
                json = writer.GetMeasureText(measures);
                return json;
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }

        /// <summary>
        /// 由json获得
        /// </summary>
        /// <param name="json">threeDgesture json数据</param>
        public string MeasureFromJson(string json)
        {
            // Returns the creation ids of the new measures joined by commas, e.g. three measures
            // with ids 5, 6 and 9 give "5,6,9"; on failure the exception message is returned
            // instead.
            try
            {
                MeasureReader reader = new MeasureReader(viewControl);
                // The ids reported below come from the reader's TempAddMeasureList, so only
                // measures the reader records there appear in the result.
                reader.CreateMasuresFromJson(json, false);
                viewControl.Refresh();
                string ids = "";
                for (int i = 0; i < reader.TempAddMeasureList.Count; i++)
                {
                    SMeasure measure = reader.TempAddMeasureList[i];
                    string tempid = measure.GetCreateID().ToString();
                    // A comma goes before every id except the first; with no new measures the
                    // result is an empty string.
                    if (i == 0)
                        ids += tempid;
                    else
                        ids += "," + tempid;
                }
                return ids;
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }

        /// <summary>
        /// 设置全局shiness
        /// </summary>
        /// <param name="shiness"></param>
        public void SetMaterialShinness(int shiness)
        {
            Dictionary<string, SMaterial> materialList = new Dictionary<string, SMaterial>();
            materialList = viewControl.ResourceManager.GetAllMaterial();
            // Only the dictionary's values are visited, and null entries are skipped.
            foreach (SMaterial material in materialList.Values)
            {
                if (material != null)
                {
                    // Type code 1 is handled as Phong, per the inline comment; materials of every
                    // other type are left unchanged.
                    switch (material.GetMaterialType())
                    {
                        //Material.MTT_PHONG
                        case 1:
                            SPhongMaterial phong = material as SPhongMaterial;
                            // The shininess value is passed through as given; no range is enforced
                            // here.
                            phong.SetShininess(shiness);
                            break;
                    }
                }
            }
            // One refresh after all materials are updated, not one per material.
            viewControl.Refresh();
        }

        #endregion
        #region 模型视点部分

        /// <summary>
        /// 请求加载Modview
        /// </summary>
        public void RequestModelView()
        {
            // The viewer's loaded flag blocks a repeat request; when the views are already loaded
            // nothing is subscribed and the waiting indicator is left as it is.
            if (!viewControl.GetNViewer().GetIsViewLoad())
            {
                #region 请求加载模型视图
                // The handler is attached before RequestView runs, so a completion raised during
                // that call still reaches it.
                viewControl.ModelViewManager.ViewLoadedEvent += new ElviLio.Base.ModelView.SModelViewManager.ViewLoadedHandler(ModelViewManager_ViewLoadedEvent);
                viewControl.ModelViewManager.RequestView(viewControl.ReadFilePath);
                #endregion
            }
        }

        /// <summary>
        /// 视图加载完成
        /// </summary>
        /// <param name="isLoaded"></param>
        private void ModelViewManager_ViewLoadedEvent(bool isLoaded)
        {
            // Removing a freshly constructed delegate works because delegate equality compares
            // target and method, which makes the handler fire once per request.
            viewControl.ModelViewManager.ViewLoadedEvent -= new ElviLio.Base.ModelView.SModelViewManager.ViewLoadedHandler(ModelViewManager_ViewLoadedEvent);

            // Posting to the Dispatcher lets this handler be raised on any thread and still
            // refresh modelViewList on the UI thread.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                modelViewList.RefreshListView();
            }));
            // ShowWating posts its own work to the Dispatcher, so it can be called here directly.
            ShowWating(false);
        }

        #endregion
        #region 批注部分

        /// <summary>
        /// 请求批注
        /// </summary>
        public void RequestNote()
        {
            // Same guard, subscribe, request pattern as RequestModelView, keyed on the note-loaded
            // flag and using the open file path.
            if (!viewControl.GetNViewer().GetIsNoteLoad())
            {
                #region 请求加载批注
                viewControl.AnnotationManager.NoteLoadedEvent += new ElviLio.Base.Extern.SAnnotationManager.MotetLoadedHandler(AnnotationManager_NoteLoadedEvent);
                viewControl.AnnotationManager.RequestNote(viewControl.ReadFilePath);
                #endregion
            }
        }

        /// <summary>
        /// 批注加载结束
        /// </summary>
        /// <param name="isLoaded"></param>
        private void AnnotationManager_NoteLoadedEvent(bool isLoaded)
        {
            // Only unsubscribes and hides the waiting indicator; the isLoaded result is not
            // inspected.
            viewControl.AnnotationManager.NoteLoadedEvent -= new ElviLio.Base.Extern.SAnnotationManager.MotetLoadedHandler(AnnotationManager_NoteLoadedEvent);
            ShowWating(false);
        }

        #endregion
        #region 测量部分

        /// <summary>
        /// 请求测量
        /// </summary>
        public void RequestMeasure()
        {
            // Measures are requested once for viewControl.ReadFilePath, guarded by the
            // measure-loaded flag.
            if (!viewControl.GetNViewer().GetIsMeasureLoad())
            {
                #region 请求加载测量
                viewControl.GetMeasureManager().MeasureLoadedEvent += new ElviLio.Base.Native.MeasureManager.MeasureLoadedHandler(SViewFrame_MeasureLoadedEvent);
                viewControl.GetMeasureManager().RequestMeasure(viewControl.ReadFilePath);
                #endregion
            }
        }

        /// <summary>
        /// 测量加载结束
        /// </summary>
        /// <param name="isLoaded"></param>
        private void SViewFrame_MeasureLoadedEvent(bool isLoaded)
        {
            // The one-shot handler detaches before hiding the indicator, so a later RequestMeasure
            // can attach it again.
            viewControl.GetMeasureManager().MeasureLoadedEvent -= new ElviLio.Base.Native.MeasureManager.MeasureLoadedHandler(SViewFrame_MeasureLoadedEvent);
            ShowWating(false);
        }

        /// <summary>
        /// 请求PMI
        /// </summary>
        public void LoadPMI()
        {
            // PMI loading takes no path argument, unlike notes and measures.
            if (!viewControl.GetNViewer().GetIsPMILoad())
            {
                #region 请求加载PMI
                viewControl.PMIManager.PMILoadedEvent += new ElviLio.Base.Extern.SPMIManager.PMILoadedHandler(PMIManager_PMILoadedEvent);
                viewControl.PMIManager.LoadPMI();
                #endregion
            }
        }

        /// <summary>
        /// PMI加载结束
        /// </summary>
        /// <param name="isLoaded"></param>
        private void PMIManager_PMILoadedEvent(bool isLoaded)
        {
            viewControl.PMIManager.PMILoadedEvent -= new ElviLio.Base.Extern.SPMIManager.PMILoadedHandler(PMIManager_PMILoadedEvent);
            ShowWating(false);
        }
        #endregion
        #region 剖切部分

        /// <summary>
        /// 请求剖切
        /// </summary>
        public void RequestSection()
        {
            // Sections are requested with an empty string argument; the handler does not read the
            // section data it receives.
            if (!viewControl.GetNViewer().GetIsSectionLoad())
            {
                viewControl.SectionManager.SectionLoadedEvent += new ElviLio.Base.Extern.SectionManager.SectionLoadedHandler(SectionManager_SectionLoadedEvent);
                viewControl.SectionManager.RequestSection("");
            }
        }

        /// <summary>
        /// 剖切加载结束
        /// </summary>
        /// <param name="isLoaded"></param>
        private void SectionManager_SectionLoadedEvent(string sectionData, bool isLoaded)
        {
            viewControl.SectionManager.SectionLoadedEvent -= new ElviLio.Base.Extern.SectionManager.SectionLoadedHandler(SectionManager_SectionLoadedEvent);
            ShowWating(false);
        }
        #endregion
        #region 热点部分

        /// <summary>
        /// 请求热点
        /// </summary>
        public void RequestHotSpot()
        {
            // Hot spots are requested with an empty argument; the data comes back to the handler
            // as a JSON string.
            if (!viewControl.GetNViewer().GetIsHotSpotLoad())
            {
                #region 请求加载热点
                viewControl.SHotSpotManager.HotspotLoadedEvent += new ElviLio.SViewExtension.HotSpot.SHotSpotManager.HotspotLoadedHandler(ViewControl_HotspotLoadedEvent);
                viewControl.SHotSpotManager.RequestHotSpot("");
                #endregion
            }
        }

        /// <summary>
        /// 热点加载结束
        /// </summary>
        /// <param name="isLoaded"></param>
        private void ViewControl_HotspotLoadedEvent(string hotSpotData, bool isLoaded) 
        {
            // The handler detaches first, then posts the JSON parse to the UI thread. Because the
            // parse is only posted, the flag and indicator updates below normally happen before
            // LoadHotSpotFromJson runs.
            viewControl.SHotSpotManager.HotspotLoadedEvent -= new ElviLio.SViewExtension.HotSpot.SHotSpotManager.HotspotLoadedHandler(ViewControl_HotspotLoadedEvent);
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                LoadHotSpotFromJson(hotSpotData);
            }));
            // This handler sets the loaded flag itself, so the guard in RequestHotSpot turns away
            // later requests even before the posted parse has run.
            viewControl.GetNViewer().SetIsHotSpotLoad(true);
            ShowWating(false);
        }
        #endregion
        #region 构件几何数据部分

        /// <summary>
        /// 请求几何部分
        /// </summary>
        public void RequestGeometry() 
        {
           
            // Guarded by the geometry-loaded flag; the request argument is empty.
            if (!viewControl.GetNViewer().GetIsGeometryLoad())
            {
                #region 请求加载几何部分
                viewControl.GetGeometryModelManager().GeometryLoadedEvent += new GeometryModelManager.GeometryLoadedHandler(SViewFrame_GeometryLoadedEvent);
                viewControl.GetGeometryModelManager().RequestGeometry("");
                #endregion
            }
        }

        /// <summary>
        /// 几何部分加载结束
        /// </summary>
        /// <param name="isLoaded"></param>
        private void SViewFrame_GeometryLoadedEvent(string geometryData, bool isLoaded)
        {
            // Only hides the waiting indicator; geometryData and isLoaded are not read.
            ShowWating(false);
        }
        #endregion
        #region 模型树部分

        /// <summary>
        /// 请求群组
        /// </summary>
        public void RequestGroup()
        {
            // Groups follow the same pattern with an empty request argument.
            if (!viewControl.GetNViewer().GetIsGroupLoad())
            {
                #region 请求加载群组
                viewControl.GroupManager.GroupLoadedEvent += new SGroupManager.GroupLoadedHandler(GroupManager_GroupLoadedEvent);
                viewControl.GroupManager.RequestGroup("");
                #endregion
            }
        }

        /// <summary>
        /// 群组加载结束
        /// </summary>
        private void GroupManager_GroupLoadedEvent(string groupData, bool isLoaded)
        {
            viewControl.GroupManager.GroupLoadedEvent -= new SGroupManager.GroupLoadedHandler(GroupManager_GroupLoadedEvent);
            ShowWating(false);
        }
        #endregion
        #region 模型属性部分

        /// <summary>
        /// 请求模型属性
        /// </summary>
        public void LoadModelAttribute()
        {
            // Model attributes are requested through the viewer's callback manager with no
            // arguments, not through a separate manager object.
            if (!viewControl.GetNViewer().GetIsModelAttributeLoaded())
            {
                #region 请求加载模型属性
                viewControl.GetNViewer().GetCallbackManager().ModelAttributeLoadedEvent += new CLICallbackManager.ModelAttributeLoadedEventHandler(SViewFrame_ModelAttributeLoadedEvent);
                viewControl.GetNViewer().LoadModelAttribute();
                #endregion
            }
        }

        /// <summary>
        /// 模型属性加载完成
        /// </summary>
        private void SViewFrame_ModelAttributeLoadedEvent(CLICallbackManager callbackManager, string geometryData, int iState)
        {
            viewControl.GetNViewer().GetCallbackManager().ModelAttributeLoadedEvent -= new CLICallbackManager.ModelAttributeLoadedEventHandler(SViewFrame_ModelAttributeLoadedEvent);
            ShowWating(false);
        }
        #endregion
        #region 用户属性部分
        /// <summary>
        /// 请求用户属性
        /// </summary>
        public void RequestUserDefineAttribute()
        {
            // User-defined attributes are requested with an empty argument; the JSON arrives in
            // the handler's userDefineAttributeData.
            if (!viewControl.GetNViewer().GetIsUserDefinedAttributeLoaded())
            {
                #region 请求加载用户属性
                viewControl.GetNViewer().GetCallbackManager().UserDefinedAttributeLoadedEvent += new CLICallbackManager.UserDefinedAttributeLoadedEventHandler(SViewFrame_UserDefinedAttributeLoadedEvent);
                viewControl.GetNViewer().RequestUserDefinedAttribute("");
                #endregion
            }
        }

        /// <summary>
        /// 用户属性加载完成
        /// </summary>
        private void SViewFrame_UserDefinedAttributeLoadedEvent(CLICallbackManager callbackManager, string userDefineAttributeData, int iState)
        {
            viewControl.GetNViewer().GetCallbackManager().UserDefinedAttributeLoadedEvent -= new CLICallbackManager.UserDefinedAttributeLoadedEventHandler(SViewFrame_UserDefinedAttributeLoadedEvent);
            // An empty path is passed since the attributes are taken from the JSON string below,
            // not read from a file as LoadUserDefinedAttribute does.
            SUserDefinedAttributeReader reader = new SUserDefinedAttributeReader("", false);
            reader.InitAttributeByJson(userDefineAttributeData);

            // Marking the attributes loaded here makes later RequestUserDefineAttribute calls
            // return without subscribing.
            viewControl.GetNViewer().SetIsUserDefinedAttributeLoaded(true);
            ShowWating(false);
        }

        #endregion
        #region 动画部分

        /// <summary>
        /// 请求动画
        /// </summary>
        public void RequestAnimation()
        {
            // Animations are requested for the open file path.
            if (!viewControl.GetNViewer().GetIsAnimationLoad())
            {
                #region 请求加载动画
                viewControl.GetAnimationManager().AnimaitonLoadedEvent += new ElviLio.Base.AnimationManager.AnimationLoadedHandler(ToolBarBottom_AnimaitonLoadedEvent);
                viewControl.GetAnimationManager().RequestAnimation(viewControl.ReadFilePath);
                #endregion
            }
        }

        /// <summary>
        /// 动画加载结束
        /// </summary>
        private void ToolBarBottom_AnimaitonLoadedEvent(bool isLoaded)
        {
            viewControl.GetAnimationManager().AnimaitonLoadedEvent -= new ElviLio.Base.AnimationManager.AnimationLoadedHandler(ToolBarBottom_AnimaitonLoadedEvent);
            ShowWating(false);
            // Once animations arrive, playback on the bottom toolbar starts, posted to the UI
            // thread after the indicator is hidden.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                GetToolbarBottom().AnimaitonPlay();
            }));
        }
        #endregion
        #region 构件属性数据部分

        /// <summary>
        /// 请求构件属性
        /// </summary>
        public void LoadGeometryAttribute()
        {
            // Geometry attributes are loaded through ModelManager, guarded by their own loaded
            // flag.
            if (!viewControl.GetNViewer().GetIsGeometryAttributeLoaded())
            {
                viewControl.ModelManager.GeometryAttributeLoadedEvent += new SModelManager.GeometryAttributeLoadedHandler(ModelManager_GeometryAttributeLoadedEvent);
                viewControl.ModelManager.LoadGeometryAttribute();
            }
        }

        /// <summary>
        /// LoadExtendedData reads this list. Replacing it changes what later background loads
        /// request, but a load already running keeps the list object it was handed.
        /// </summary>
        public List<string> LoadList
        {
            get { return loadList; }
            set { loadList = value;}
        }

        public OcxForm OcxFrom
        {
            get { return ocxFrom; }
            set { ocxFrom = value; }
        }

        public bool IsOCXOpen
        {
            get { return isOCXOpen; }
            set { isOCXOpen = value; }
        }

        /// <summary>
        /// 单独线程加载扩展数据
        /// </summary>
        private void LoadExtendedData()
        {
            // With the default list this requests Note, Measure, Section, HotSpot, Geometry and
            // PMI, in that order.
            OpenLoadThread(LoadList);
        }

        /// <summary>
        /// Each call starts a new thread and overwrites loadDataThread, so the field refers to the
        /// most recent thread only.
        /// </summary>
        public void OpenLoadThread(List<string> loadList)
        {
            loadDataThread = new Thread(LoadThread);
            loadDataThread.Start(loadList);
        }

        /// <summary>
        /// Runs on the background thread and walks the names in order, calling the matching
        /// Request/Load method. Names are case-sensitive; names with no case here, such as "Group"
        /// or "UserDefinedAttribute", are skipped.
        /// </summary>
        protected void LoadThread(object obj)
        {
            // The argument is expected to be a List<string>; the loop reads Count on whatever the
            // cast produces.
            List<string> loadList = obj as List<string>;
            for (int i = 0; i < loadList.Count; i++)
            {
                string name = loadList[i];
                // The loop does not wait for any loaded event itself; it only calls each method in
                // turn.
                switch (name)
                {
                    case "GeometryAttribute":
                        LoadGeometryAttribute();
                        break;
                    case "ModelAttribute":
                        LoadModelAttribute();
                        break;
                    case "Geometry":
                        RequestGeometry();
                        break;
                    case "ModelView":
                        RequestModelView();
                        break;
                    case "InstanceName":
                        LoadInstanceName();
                        break;
                    case "Note":
                        RequestNote();
                        break;
                    case "Measure":
                        RequestMeasure();
                        break;
                    case "Section":
                        RequestSection();
                        break;
                    case "HotSpot":
                        RequestHotSpot();
                        break;
                    case "Animation":
                        RequestAnimation();
                        break;
                    case "PMI":
                        LoadPMI();
                        break;
                }
            }
            // Clears the field once every name has been dispatched.
            loadDataThread = null;
        }

        /// <summary>
        /// 构件属性部分加载完成
        /// </summary>
        private void ModelManager_GeometryAttributeLoadedEvent(string geometryAttributeData, bool isLoaded)
        {
            viewControl.ModelManager.GeometryAttributeLoadedEvent -= new SModelManager.GeometryAttributeLoadedHandler(ModelManager_GeometryAttributeLoadedEvent);
            ShowWating(false);
        }
        #endregion
        #region 实例命名部分

        /// <summary>
        /// 请求实例命名
        /// </summary>
        public void LoadInstanceName()
        {
            // Instance names are loaded via the callback manager, guarded by their own flag.
            if (!viewControl.GetNViewer().GetIsInstanceNameLoaded())
            {
                #region 请求加载实例命名
                viewControl.GetNViewer().GetCallbackManager().InstanceNameLoadedEvent += new CLICallbackManager.InstanceNameLoadedEventHandler(SViewFrame_InstanceNameLoadedEvent);
                viewControl.GetNViewer().LoadInstanceName();
                #endregion
            }
        }

        /// <summary>
        /// 实例命名加载完成
        /// </summary>
        private void SViewFrame_InstanceNameLoadedEvent(CLICallbackManager callbackManager, string instanceNameLoadedData, int iState)
        {
            viewControl.GetNViewer().GetCallbackManager().InstanceNameLoadedEvent -= new CLICallbackManager.InstanceNameLoadedEventHandler(SViewFrame_InstanceNameLoadedEvent);
            // ReloadAssembly is called before the waiting indicator is hidden.
            ReloadAssembly();
            ShowWating(false);
        }
        #endregion

        #region 开始加载数据事件
        /// <summary>
        /// Subscribes the handler that shows the waiting indicator whenever the viewer reports a
        /// load starting; each call to this method adds another subscription.
        /// </summary>
        public void BeaginLoad()
        {
            viewControl.GetNViewer().GetCallbackManager().BeginLoadEvent += new CLICallbackManager.BeginLoadEventHandler(SViewFrame_BegainLoadEvent);
        }

        private void SViewFrame_BegainLoadEvent(CLICallbackManager callbackManager, string loadType)
        {
            ShowWating(true);
        }

        /// <summary>
        /// 等待指示框
        /// </summary>
        public void ShowWating(bool isShow)
        {
            // Can be called from any thread; requests posted at the same priority apply in the
            // order they were posted, so the last call decides visibility.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                // Collapsed, not Hidden, so the hidden indicator takes no layout space.
                loadingWait.Visibility = isShow ? Visibility.Visible : Visibility.Collapsed;
            }));
        }
        #endregion

        /// <summary>
        /// 清楚模型所有其它表现缓存数据
        /// </summary>
        public void ClearCacheFiles()
        {
            // An empty cache path, or a directory that does not exist, returns without doing
            // anything.
            string path = viewControl.GetParameters().FileCachePath;
            if (string.IsNullOrEmpty(path))
                return;
            if (!Directory.Exists(path))
                return;
            DeleteDirectory(path);
        }

        private void DeleteDirectory(string path)
        {
            try
            {
                // Subdirectories are deleted recursively first, then the root with its remaining
                // files. Any IO or permission failure is swallowed, leaving whatever was not yet
                // deleted in place.
                DirectoryInfo sourcedir = new DirectoryInfo(path);
                if (sourcedir.Exists)
                {
                    DirectoryInfo[] childDir = sourcedir.GetDirectories();
                    foreach (DirectoryInfo subdir in childDir)
                    {
                        subdir.Delete(true);
                    }
                    sourcedir.Delete(true);
                }
            }
            catch (Exception e)
            {
            }
        }

        #region 模型属性
        /// <summary>
        /// 模型信息显示面板
        /// </summary>
        public PropertyInfo PropertyInfoControl
        {
            get
            {
                // Created on first access and added to gridLeftTree in column 5 with a 10,15,0,0
                // margin; later reads return the same instance.
                if (_propertyInfoControl == null)
                {
                    #region 创建模型信息显示面板
                    _propertyInfoControl = new PropertyInfo(this);
                    gridLeftTree.Children.Add(_propertyInfoControl);
                    _propertyInfoControl.Margin = new Thickness(10, 15, 0, 0);
                    _propertyInfoControl.SetValue(Grid.ColumnProperty, 5);
                    #endregion
                }
                return _propertyInfoControl;
            }
        }

        /// <summary>
        /// 加载Defined Attribute数据文件
        /// </summary>
        private void LoadUserDefinedAttribute()
        {
            try
            {
                // A null viewControl returns early; the attribute file for the open model path is
                // then read, and any exception is swallowed.
                if (viewControl == null) return;
                string filePath = viewControl.ReadFilePath;
                SUserDefinedAttributeReader reader = new SUserDefinedAttributeReader(filePath, false);
                reader.ReadFile();
            }
            catch
            {
            }
        }

        #endregion

        #region 模型管理接口

        /// <summary>
        /// 获取模型管理对象实例
        /// </summary>
        public FModelManager FModelManager
        {
            get
            {
                // Created on first access with this frame as owner, then reused.
                if (_fModelManager == null)
                {
                    _fModelManager = new FModelManager(this);
                }
                return _fModelManager;
            }
        }
        #endregion

        #region 配置修改回调函数

        /// <summary>
        /// 配置参数修改事件
        /// </summary>
        public event OptionsChangeEvent OptionsChange;

        #endregion

        #region 应用程序异常处理
        /// <summary>
        /// Hooks dispatcher, AppDomain and unobserved-task exceptions. When no WPF Application
        /// exists yet, one is created afterwards.
        /// </summary>
        private void ProcessAppException()
        {
            if (System.Windows.Application.Current != null)
            {
                System.Windows.Application.Current.DispatcherUnhandledException += Current_DispatcherUnhandledException;
            }
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            System.Threading.Tasks.TaskScheduler.UnobservedTaskException += new EventHandler<System.Threading.Tasks.UnobservedTaskExceptionEventArgs>(
            TaskScheduler_UnobservedTaskException);
            if (System.Windows.Application.Current == null)
            {
                new System.Windows.Application();
                // OnExplicitShutdown keeps the created Application alive until Shutdown is called
                // explicitly, rather than ending when its last window closes.
                System.Windows.Application.Current.ShutdownMode = System.Windows.ShutdownMode.OnExplicitShutdown;
            }
        }

        private void Current_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            try
            {
                // Marking the exception handled keeps the dispatcher running, and the error is
                // only logged. The catch path, reached only if this block throws, shows a message
                // box and exits with -1.
                e.Handled = true;
                LogHelper.WriteErrorLog("ElviLio.Frame.SViewFrame.SViewFrame.Current_DispatcherUnhandledException...Error." + ElviLio.Base.Utils.ControlResource.FindString("SViewCatchException") + e.Exception.Message);
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("ElviLio.Frame.SViewFrame.SViewFrame.Current_DispatcherUnhandledException...Error." + ElviLio.Base.Utils.ControlResource.FindString("SViewCatchExceptionExit") + e.Exception.Message);
                System.Windows.MessageBox.Show(ElviLio.Base.Utils.ControlResource.FindString("SViewCatchExceptionExit") + e.Exception.Message);
                Environment.Exit(-1);
            }
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            // A terminating exception is logged and shown in a message box, then the process exits
            // with -1; ExceptionObject is cast to Exception on this path.
            if (e.IsTerminating)
            {
                sb.Append(ElviLio.Base.Utils.ControlResource.FindString("SViewCatchExceptionExit"));
                sb.Append(((Exception)e.ExceptionObject).Message);
                LogHelper.WriteErrorLog("ElviLio.Frame.SViewFrame.SViewFrame.CurrentDomain_UnhandledException...Error." + sb.ToString());
                System.Windows.MessageBox.Show(sb.ToString());
                Environment.Exit(-1);
            }
            // Non-terminating case: the exception message, or the object's string form when it is
            // not an Exception, is appended and logged.
            sb.Append(ElviLio.Base.Utils.ControlResource.FindString("SViewCatchException"));
            if (e.ExceptionObject is Exception)
            {
                sb.Append(((Exception)e.ExceptionObject).Message);
            }
            else
            {
                sb.Append(e.ExceptionObject);
            }
            LogHelper.WriteErrorLog("ElviLio.Frame.SViewFrame.CurrentDomain_UnhandledException...Error." + sb.ToString());
        }

        private void TaskScheduler_UnobservedTaskException(object sender, System.Threading.Tasks.UnobservedTaskExceptionEventArgs e)
        {
            string info = ElviLio.Base.Utils.ControlResource.FindString("SViewCatchException") + e.Exception.Message;
            LogHelper.WriteErrorLog("ElviLio.Frame.SViewFrame.TaskScheduler_UnobservedTaskException...Error." + info);

            // SetObserved marks the task exception as handled, so the runtime does not escalate it
            // after it has been logged.
            e.SetObserved();
        }
        #endregion

        #region 初始化
        public SViewFrame()
        {
            // Exception hooks go in first so failures during the rest of construction reach them.
            ProcessAppException();
            DumpGenerator dumpGenerator = new DumpGenerator();
            dumpGenerator.RunDumpProcess();
            ElviLio.Base.SViewParameters.LoadStaticParameters(SviewFrameParameter.ConfigPath);
            SViewUserParameter.Load();
            // InitializeComponent must run before any named XAML element, such as gestureNote or
            // viewControl, is used below.
            InitializeComponent();
            SviewFrameParameter.Load();
            ElviLio.Base.SViewParameters.LoadStaticParameters(SviewFrameParameter.ConfigPath);
            // Each child control is given a reference to this frame.
            gestureNote.SetSViewFrame(this);
            modelViewList.SetSViewFrame(this);
            toolbarBottom.SetSViewFrame(this);
            groupViewList.SetSViewFrame(this);
            if (_pageListener == null)
            {
                _pageListener = new PropertyLisener(this);
            }
            // The property listener is attached to the viewer's selector and created only if the
            // field is still null.
            viewControl.Selector.AddListener(_pageListener);
            // On each size change the viewer is sized to SViewLayout's actual size;
            // Dispatcher.Invoke runs this synchronously.
            this.SizeChanged += (sender, args) =>
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                {
                    double width = SViewLayout.ActualWidth;
                    double height = SViewLayout.ActualHeight;
                    viewControl.Width = width;
                    viewControl.Height = height;
                }));
            };
            WearingManual.Init();
            layoutManager = new LayoutManager(this);
            layoutManager.ShowAllMenu(false);
            // DoEvents runs twice when the view is not in active-stereo mode and once otherwise.
            if (!viewControl.IsActiveStereoMod)
            {
                ElviLio.Base.Utils.UIHelper.DoEvents();
            }
            ElviLio.Base.Utils.UIHelper.DoEvents();
            SviewFrameParameter.OCXSetConfigByJSon(SViewFrameParameter.Config);
            // Viewer events wired here are load end, load finished forwarded to the OCX host, and
            // right mouse down.
            viewControl.FileLoadEndEvent += new ElviLio.Base.SViewBase_FileLoadEnd(ViewControl_FileLoadEndEvent);
            // A remote model has opened: the ActiveX host hears of it as OnOpenFinished.
            viewControl.FileLoadFinishedEvent += (sender, viewID, fileUri, modelID) => OcxHelper.OnOpenFinishedEndEvent(viewID, fileUri, modelID);
            viewControl.RightMouseDownEvent += new ElviLio.Base.SViewBase_RightMouseDown(ViewControl_RightMouseDownEvent);
            // The conference button is hidden in 64-bit processes.
            if (Environment.Is64BitProcess)
            {
                buttonConference.Visibility = Visibility.Collapsed;
            }
            // The StereoGroup ribbon group, looked up by name, is shown only in active-stereo
            // mode; a missing group is ignored.
            if (viewControl.IsActiveStereoMod)
            {
                RibbonGroup stereoGroup = Ribbon.FindName("StereoGroup") as RibbonGroup;
                if (stereoGroup != null)
                {
                    stereoGroup.Visibility = Visibility.Visible;
                }
            }
            GetMeetingConfig();
            treeViewAssemblytree.SetSViewFrame(this);
            applyControl1.SetSViewFrame(this);
            applyControl2.SetSViewFrame(this);
            applyControl3.SetSViewFrame(this);
            // Both objects take this frame; ChangeLanguage is called on InitToolControl right
            // after it is created.
            _sviewCommander = new SViewCommandManager(this);
            initProcess = new InitToolControl(this);
            initProcess.ChangeLanguage();
            viewControl.MouseWheel += ViewControl_MouseWheel;
            // This handler and the one on SViewLayout both call ChangeViewControlSize; the earlier
            // SizeChanged handler on this control still runs as well.
            this.SizeChanged += (sender, args) =>
            {
                ChangeViewControlSize();
            };
            SViewLayout.SizeChanged += (sender, args) =>
            {
                ChangeViewControlSize();
            };
            // Login is scheduled last and runs at Loaded priority after the constructor returns.
            LoginWindowShow();
        }

        /// <summary>
        /// 会议录制时无权限则屏蔽滚轮
        /// </summary>
        private void ViewControl_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // While a meeting is being recorded, a user without authority has the wheel event
            // consumed and sees a message; otherwise the event continues normally.
            if (GetMeetingUserManager().IsRecord() && !GetMeetingUserManager().HasAuthority)
            {
                e.Handled = true;
                ShowDescMessage(ElviLio.Base.Utils.ControlResource.FindString("HasNoAuthority"));
            }
            else
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Empty handler; setup happens in the constructor and in the deferred login call.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 根据产品类型显示登录
        /// </summary>
        public void LoginWindowShow()
        {
            // Deferred to Loaded priority. ProductType "2" opens the login window through the
            // plugin command, "3" starts UserComputerInit on a new thread, and any other value
            // does nothing.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, new Action(() =>
            {
                string productType = viewControl.GetParameters().ProductType;
                if (productType.Equals("2"))
                {
                    ElviLio.SViewUser.Utils.UrlHelper.Init(ElviLio.SViewUser.Utils.ProductType.HybirdWebEmbedApp);
                    pluginManager = PluginManager.GetInstance();
                    Dictionary<string, object> parameters = new Dictionary<string, object>();
                    parameters.Add("IsShowLoginWindow", true);
                    pluginManager.ExecuteCmd("UserLoginWindowCommand", parameters);
                }
                else if (productType.Equals("3"))
                {
                    ElviLio.SViewUser.Utils.UrlHelper.Init(ElviLio.SViewUser.Utils.ProductType.HybirdWebEmbedEnterprise);
                    // The init command runs off the UI thread, so the dispatcher is not blocked
                    // while UserComputerInit executes.
                    Thread initThread = new Thread(new ThreadStart(UserComputerInit));
                    initThread.Start();
                }
            }));
        }

        /// <summary>
        /// Runs on the thread started in LoginWindowShow for product type "3".
        /// </summary>
        private void UserComputerInit()
        {
            pluginManager.ExecuteCmd("UserComputerInit");
        }

        private void ViewControl_RightMouseDownEvent(object sender, string x, string y)
        {
            // The empty-selection context menu is built only when no shape is selected; with a
            // selection nothing happens here.
            if (viewControl.Selector.GetShapes().Count == 0)
            {
                this.ContextMenuManager.CreateUnSelelctedShapesContextMenu();
            }
        }

        /// <summary>
        /// 切换语言
        /// </summary>
        public void ChangeLanguage()
        {
            // Rebuilds the ribbon from scratch: clears all items, re-adds application, control,
            // window and quick-access menus from the plugin lists, then calls CloseAll on the
            // command manager.
            pluginManager.ChangeLanguage();
            Ribbon.Items.Clear();
            initProcess.InitApplicationMenu(pluginManager.applicationList);
            initProcess.InitControlMenu(pluginManager.controlList);
            initProcess.InitWinodwsMenu();
            initProcess.InitQuickToolBarControlMenu(pluginManager.qucikAccessControlList);
            pluginManager.sCommandManager.CloseAll();
        }

        public void ReadToolControlData(ElviLio.Base.VersionType iPermission)
        {
            // The ribbon is registered with PluginToolBar before the resources are initialised and
            // the tool data is read for the given permission.
            PluginToolBar.MainRibbonMenu = Ribbon;
            ElviLio.Base.Utils.ControlResource.initSystem();
            initProcess.ChangeLanguage();
            initProcess.readToolControlData(iPermission);
            pluginManager.ChangeLanguage();
        }

        private void GetMeetingConfig()
        {
            // Meeting configuration is read during construction and cached in curConfSet.
            curConfSet = GetMeetingUserManager().GetConfJson();
        }

        public ImageSource GetImageSoure(string sourceName)
        {
            ImageSource source = null;
            // TryFindResource returns null when the key is not found; a resource that is not an
            // ImageSource also gives null through the as cast.
            source = viewControl.TryFindResource(sourceName) as ImageSource;
            return source;
        }
        #endregion
    }
}
