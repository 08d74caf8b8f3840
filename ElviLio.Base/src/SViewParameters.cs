/*
 * Holds the viewer settings for one SViewControl, mirrors most of them into M3DCLI.SParameters,
 * and reads and writes them in the appSettings section of a mapped configuration file. Startup has
 * two stages. First, LoadStaticParameters records the file path and applies process-wide values
 * through ApplyStaticParameters. Then an instance's Load reopens that file, and
 * LoadBaseControlParameters assigns per-view values through property setters. Most setters store a
 * field and at once send a key/value string to the native store, so the order of assignments
 * matters. The constructor seeds every value through setDefault, and SaveBaseControlParameters
 * writes the same key names back into a section that the caller saves.
 */
using System.Linq;
using System.Windows;
using Log4N;

namespace ElviLio.Base
{
    using System;
    using System.Configuration;
    using System.IO;

    using ElviLio.Base.Loader;
    using ElviLio.Base.Utils;

    using Color = SyriNex.Color;

    /// <summary>
    /// Static members are shared by every instance in the process: the config path, GLES version,
    /// MSAA count, draw buffer type, merge level, language, body-object flag and work path.
    /// Instance members describe a single view, and most of them are sent to the native store again
    /// on every assignment, including assignments that repeat the same value.
    /// </summary>
    public class SViewParameters
    {
        #region //声明控制框体参数

        /// <summary>
        /// Set by Load to the appSettings section of the opened file. LoadBaseControlParameters
        /// reads every key through it and dereferences it without a null check, so Load must have
        /// succeeded before that method runs with a control attached.
        /// </summary>
        private AppSettingsSection _sviewFrameSetting;

        /// <summary>
        /// The mapped configuration opened by Load. Its AppSettings section becomes
        /// _sviewFrameSetting, and it is replaced on every successful Load.
        /// </summary>
        private Configuration _sviewFrameConfiguration;

        /// <summary>
        /// Static, so one path serves every instance. LoadStaticParameters or ConfigPath sets it,
        /// and each Load reopens the file from it. A null or empty path makes both loaders return
        /// without reading anything.
        /// </summary>
        private static string _configPath = null;

        /// <summary>
        /// Backs the static strLanguage. InternationalLanguage's setter also writes it, so it holds
        /// the language from whichever instance last assigned one.
        /// </summary>
        private static int _strLanguage = 0;

        #endregion

        /// <summary>
        /// Last mode passed to SetDefaultOrbitMode while a viewer existed. GetOrbitMode returns it,
        /// and it keeps its earlier value when SetDefaultOrbitMode found no viewer.
        /// </summary>
        protected int orbitMode;

        /// <summary>
        /// Public, static and writable, so any caller can change the reported version for the whole
        /// process. Nothing in this class reads it.
        /// </summary>
        public static string SViewVersion = "4.2.42";

        /// <summary>
        /// Static flag exposed through IsDesignerVersion. No code in this class reads it.
        /// </summary>
        private static bool _isDesignerVersion = false;

        /// <summary>
        /// Starts at 2, the same value that setDefault assigns through SelectionEffect. That setter
        /// also forwards the value under the native key "SelectionEffect".
        /// </summary>
        private int _selectionEffect = 2;

        // 是否加载加速文件
        private bool _isUseLoadOnDemand = true;
        /// <summary>
        /// These loading flags start true, but LoadBaseControlParameters replaces them through
        /// their setters with GetBool results, which are false whenever a key is missing.
        /// </summary>
        private bool _isUseFileCache = true;
        private bool _isAutoClearFileCache = true;
        private bool _isDownloadSVLXFile = true;

        /// <summary>
        /// Both start at 0, and a missing key also gives 0 from GetInt, so a file without the LOD
        /// keys leaves them at 0 and still sends 0 to the native setters.
        /// </summary>
        private int _lodMatchType = 0;
        private int _lodLevel = 0;

        // lod的rate_vector传到视点中
        private string _vecRota;

        /// <summary>
        /// setDefault fills this with a folder under the user's Documents folder. The loader
        /// replaces it only when the file value is non-empty, and the save step writes it only when
        /// it is not "".
        /// </summary>
        private string _fileCachePath;
        private string _websitePath;

        /// <summary>
        /// setDefault seeds both addresses. The loader and the save step each skip an empty string,
        /// so an address can only be changed to a non-empty value through the file.
        /// </summary>
        private string _cloudServiceAddress;
        private string _defaultCloudServiceAddress;

        /// <summary>
        /// Loaded and saved without an empty check, unlike the addresses, so a missing key sets it
        /// to "" and "" is written back.
        /// </summary>
        private string _productType;

        // 背景底 
        private Color _backgroundBottomColor = new Color(0.88f, 0.96f, 1f, 1f);

        // 背景顶 
        private Color _backgroundTopColor = new Color(0.25f, 0.63f, 1f, 1.0f);

        // 默认缩放比例
        private float _defaultZoomFactor = 1.5f;

        #region 全局参数

        /// <summary>
        /// The two values ProjectMode is given. setDefault starts every instance at OrthoMode.
        /// </summary>
        public const int OrthoMode = 1;

        public const int PerspectiveMode = 2;

        /// <summary>
        /// Static GLES version, initially 2. A missing GLES key makes it 0 through GetInt, and
        /// setDefault turns every value other than 1 back into 2 when an instance is constructed.
        /// </summary>
        private static int _openGlesVersion = 2;

        // 使用显示列表：典型应用为CAD软件的大量连续平行线段显示
        private static int drawBufferType = 0;

        private Color _defaultEdgeColor;

        private Color _defaultNoteColor;

        private Color _defaultPointColor;

        /// <summary>
        /// Stored and read back only in C#. No native key is sent for it.
        /// </summary>
        private bool _isNoteFixSize;

        private bool _allowHover = false;

        /// <summary>
        /// Static, so IsNoteFrontDisplay is one value for all views, and constructing any new
        /// instance resets it to true for every view.
        /// </summary>
        private static bool _isNoteFrontDisplay;

        private float _snapShotScale;

        private bool _allowSelect = false;

        /// <summary>
        /// Public field behind DefalutAlphaValue. The property adds no behaviour, so writing either
        /// one has the same effect; setDefault starts it at 0.5.
        /// </summary>
        public float _defalutAlphaValue;

        private Color _boudingBoxColor;

        private Color _clipPlaneColor;

        private Color _defaultFaceColor;

        private Color _defaultPmiColor;

        private bool _isConRotate;

        private bool _isDebug = false;

        /// <summary>
        /// Starts true and is not assigned in setDefault, so it first reaches the native store
        /// through the "highPerformanceView" key in setNativeParameters.
        /// </summary>
        private bool _isHighPerformanceView = true;

        private bool _isMulSelect = false;

        /// <summary>
        /// Backs IsDesignatedRotation, which is saved and loaded under the key "isRotation".
        /// </summary>
        private bool _isRotation = false;

        private bool _isModelView = false;

        private bool _isOnlyShowTrilateralEdge = false;

        private bool _isPmiFixSize;

        private bool _isPmiFrontDisplay;

        private bool _isShowAxis;

        private bool _isShowAxisText;

        private bool _isShowBox = false;

        private bool _isShowClipEdge = false;

        private bool _isShowClipPlane = false;

        private bool _isShowFps = false;

        private bool _isShowGrid = false;

        private bool _isShowModelEdge = false;

        private bool _isShowNotes;

        private bool _isShowPmi;

        private bool _isShowShadow = false;

        private bool _isShowTrilateralEdge = false;

        private bool _isShowTransparent = false;

        private bool _isUseLod = false;

        private bool _isUseVbo;

        /// <summary>
        /// Backs CubeMapSrc. Only the value 1 makes the setter load a skybox.
        /// </summary>
        private int _cubeMapSrc;

        private int _projectMode;

        private int _removeMode;

        /// <summary>
        /// Filled on first use from AppDomain.CurrentDomain.BaseDirectory by GetAppDefaultWorkPath,
        /// unless SetAppDefaultWorkPath supplied a value first.
        /// </summary>
        private static string appDefaultWorkPath;

        private int _removeSize = 0;

        private Color _selectedColor;

        private Color _trilateralEdgColor;

        private bool _useBackImage = false;

        private bool _useBoxMoving;

        private bool _useCameraWhenPlayAnimate = true;

        private bool _bigModelRenderAdjust;

        /// <summary>
        /// Backs ObservationPattern. setDefault writes 0 here directly, so construction stores the
        /// value without calling SetDefaultOrbitMode.
        /// </summary>
        private int _ObservationPattern = 1;

        /// <summary>
        /// The three screen fields change only through ScreenWidth, ScreenHeight and ScreenDpi.
        /// setDefault sends its measured values straight to the native keys, so these fields stay 0
        /// until a caller assigns them.
        /// </summary>
        private int _screenWidth;

        private int _screenHeight;

        private float _screenDpi;

        private int _enterExamPractice;

        private bool _isShowRotateCenter;

        private bool _openFirstPersionCamera;

        /// <summary>
        /// Backs LightingMode. The setter sends it as "lightingMode", and both bulk sends include
        /// it.
        /// </summary>
        private int _lightingMode = 0;

        private int _clipPlaneMode;

        private int _textNoteStyle;

        private int _measureUnit;

        /// <summary>
        /// Starts at 1 and backs WheelDirection, whose setter also hands the value to
        /// SViewControl.SetWheelDirection.
        /// </summary>
        private int wheelDirection = 1;

        private int _internationalLanguage;

        private int _SetUpdirection;

        /// <summary>
        /// Initial 4, which setDefault replaces with 2 through AxisPos. That setter also sends the
        /// value as "axisPosition".
        /// </summary>
        private int _axisPos = 4;

        private bool _showSection;

        private string _m3DVersion;

        /// <summary>
        /// Static MSAA count, read from the "MsaaNum" key and sent twice by ApplyStaticParameters.
        /// It is 0 when the key is missing.
        /// </summary>
        private static int _msaaNum;

        /// <summary>
        /// Static level read from "MergeFaceLevel" and passed to SetMergeFaceLevel by
        /// ApplyStaticParameters.
        /// </summary>
        private static int _mergeFaceLevel;

        /// <summary>
        /// Static flag read from "UseSpacePointData" and passed to SetUseSpacePoint by
        /// ApplyStaticParameters.
        /// </summary>
        private static bool _useSpacePointData;

        /// <summary>
        /// Each of these loading properties keeps a C# copy for reads and saving, and passes every
        /// new value to its dedicated M3DCLI.SParameters setter.
        /// </summary>
        public bool IsUseLoadOnDemand
        {
            get
            {
                return _isUseLoadOnDemand;
            }

            set
            {
                _isUseLoadOnDemand = value;
                // The native setter is called even when the value has not changed.
                // LoadBaseControlParameters and setDefault rely on that to push the current state.
                M3DCLI.SParameters.SetIsUseLoadOnDemand(_isUseLoadOnDemand);
            }
        }

        public bool IsUseFileCache
        {
            get
            {
                return _isUseFileCache;
            }

            set
            {
                _isUseFileCache = value;
                M3DCLI.SParameters.SetIsUseFileCache(_isUseFileCache);
            }
        }

        public bool IsAutoClearFileCache
        {
            get
            {
                return _isAutoClearFileCache;
            }

            set
            {
                _isAutoClearFileCache = value;
                M3DCLI.SParameters.SetIsAutoClearFileCache(_isAutoClearFileCache);
            }
        }

        /// <summary>
        /// Passed to SetLodMatchType on every assignment. The loader gives it 0 when the key is
        /// missing.
        /// </summary>
        public int LodMatchType
        {
            get
            {
                return this._lodMatchType;
            }
            set
            {
                this._lodMatchType = value;
                M3DCLI.SParameters.SetLodMatchType(_lodMatchType);
            }
        }

        public int LodLevel
        {
            get
            {
                return _lodLevel;
            }
            set
            {
                _lodLevel = value;
                M3DCLI.SParameters.SetLodLevel(_lodLevel);

            }
        }

        /// <summary>
        /// Holds the raw string from the LODRota key and sends it unparsed under the native key
        /// "vecLodRate". A missing key sends "". The save step writes null as "".
        /// </summary>
        public string LODRota
        {
            get
            {
                return this._vecRota;
            }
            set
            {
                _vecRota = value;
                setNativeParameter("vecLodRate", this._vecRota);
            }
        }

        /// <summary>
        /// Forwards every assignment to SetFileCachePath, including the Documents-based default
        /// from setDefault. The loader skips an empty file value, so that default survives.
        /// </summary>
        public string FileCachePath
        {
            get
            {
                return _fileCachePath;
            }
            set
            {
                _fileCachePath = value;
                M3DCLI.SParameters.SetFileCachePath(_fileCachePath);
            }
        }

        /// <summary>
        /// Kept only in C#: no native key is set. setDefault starts it at "", and the save step
        /// skips writing it while it is "".
        /// </summary>
        public string WebSitePath
        {
            get
            {
                return _websitePath;
            }
            set
            {
                _websitePath = value;
            }
        }

        /// <summary>
        /// Kept only in C#. The loader and the save step both skip the empty string, so clearing it
        /// through the file is not possible.
        /// </summary>
        public string CloudServiceAddress
        {
            get
            {
                return _cloudServiceAddress;
            }
            set
            {
                _cloudServiceAddress = value;
            }
        }

        public string DefaultCloudServiceAddress
        {
            get
            {
                return _defaultCloudServiceAddress;
            }
            set
            {
                _defaultCloudServiceAddress = value;
            }
        }

        public string ProductType
        {
            get
            {
                return _productType;
            }
            set
            {
                _productType = value;
            }
        }

        /// <summary>
        /// Forwards to SetIsDownloadSVLXFile on every assignment. The loader sets it from the
        /// "IsDownloadSVLXFile" key, so a missing key turns it off.
        /// </summary>
        public bool IsDownloadSVLXFile
        {
            get
            {
                return _isDownloadSVLXFile;
            }
            set
            {
                _isDownloadSVLXFile = value;
                M3DCLI.SParameters.SetIsDownloadSVLXFile(_isDownloadSVLXFile);
            }
        }

        #endregion

        #region 框架参数

        /// <summary>
        /// Stores configPath before any check, so even a missing file leaves the path in place for
        /// later Load calls, which then find nothing either. The static settings are applied only
        /// when the path is non-empty, the file exists and the file has an appSettings section.
        /// Otherwise ApplyStaticParameters is not reached from here, and the static fields keep
        /// their earlier values.
        /// </summary>
        public static void LoadStaticParameters(string configPath)
        {
            // Logs entry through LogHelper on every call, before the path is validated.
            LogHelper.WriteLog("SViewBaseControl::LoadStaticParameters");
            _configPath = configPath;
            if (!string.IsNullOrEmpty(configPath))
            {
                // 框体参数
                // 配置文件是否存在
                FileInfo configFileInfo = new FileInfo(_configPath);
                if (configFileInfo.Exists)
                {
                    // An ExeConfigurationFileMap opened with ConfigurationUserLevel.None treats
                    // the given file as the application config. Any .config-shaped XML file can
                    // therefore be read, whatever the executable's name.
                    ExeConfigurationFileMap configFileMap = new ExeConfigurationFileMap();
                    configFileMap.ExeConfigFilename = _configPath;
                    if (configFileInfo.Exists)
                    {
                        Configuration configuration = ConfigurationManager.OpenMappedExeConfiguration(configFileMap, ConfigurationUserLevel.None);
                        // A file without an appSettings section skips all static loading without
                        // an error.
                        if (configuration.Sections["appSettings"] != null)
                        {
                            LoadBaseControlStaticParameter(configuration.AppSettings);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Instance counterpart of LoadStaticParameters. It reopens the file at the static path,
        /// keeps the configuration and its section in fields, and applies the per-view settings.
        /// With no path, or no file at that path, it does nothing and leaves _sviewFrameSetting as
        /// it was.
        /// </summary>
        public void Load()
        {
            // 配置文件是否存在
            if (!string.IsNullOrEmpty(_configPath))
            {
                FileInfo info = new FileInfo(_configPath);
                if (info.Exists)
                {
                    ExeConfigurationFileMap configFileMap = new ExeConfigurationFileMap();
                    configFileMap.ExeConfigFilename = _configPath;
                    if (info.Exists)
                    {
                        // Reopened on each call, so edits made to the file since the previous Load
                        // are read.
                        _sviewFrameConfiguration = ConfigurationManager.OpenMappedExeConfiguration(configFileMap, ConfigurationUserLevel.None);
                        if (_sviewFrameConfiguration.Sections["appSettings"] != null)
                        {
                            _sviewFrameSetting = _sviewFrameConfiguration.AppSettings;
                            // Runs only after _sviewFrameSetting has been set on the line above,
                            // which LoadBaseControlParameters needs.
                            LoadBaseControlParameters();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The static fields are filled first, and only then does ApplyStaticParameters send them,
        /// so the native store receives the values just read. Missing keys give 0 or false. For
        /// example, a file without a GLES key makes OpenGlesVersion 0 when ApplyStaticParameters
        /// sends it.
        /// </summary>
        public static void LoadBaseControlStaticParameter(AppSettingsSection sviewFrameSetting)
        {
            SetDrawDataBufferType(GetInt(sviewFrameSetting, "DrawDataBufferType"));
            OpenGlesVersion=GetInt(sviewFrameSetting, "GLES");
            MsaaNum=GetInt(sviewFrameSetting, "MsaaNum");
            UseSpacePointData=GetBool(sviewFrameSetting, "UseSpacePointData");
            MergeFaceLevel=GetInt(sviewFrameSetting, "MergeFaceLevel");
            ApplyStaticParameters();
        }

        /// <summary>
        /// Requires Load to have set _sviewFrameSetting, and does nothing when no SViewControl is
        /// attached. The first block assigns to the object returned by view.GetParameters(). The
        /// later LOD, cache, selection and cloud block assigns to this instance's own properties.
        /// Bool and int values go through GetBool and GetInt, so a missing key resets the setting
        /// to false or 0. Colors and the four empty-checked strings keep their current values
        /// instead.
        /// </summary>
        public void LoadBaseControlParameters()
        {

            var view = this.SViewControl;
            if (view != null)
            {
                SViewParameters parameter = view.GetParameters();

                //是否合并面
                parameter.IsConRotate = GetBool(_sviewFrameSetting, "IsConRotate");
                // Merge face and the edge flag have no C# copy and live only in the native store.
                // These calls override the values that setNativeParameters forced during
                // construction.
                parameter.SetMergeFace(GetBool(_sviewFrameSetting, "IsMergeFace"));
                parameter.ReadEdge = GetBool(_sviewFrameSetting, "IsReadEdgeFlag");

                //是否重新计算法线
                parameter.IsRecalculateNormal = GetBool(_sviewFrameSetting, "IsRecalculateNormal");

                // RemoveMode and RemoveSize replace setDefault's 1 and 0; a missing key makes both
                // 0.
                parameter.RemoveMode = GetInt(_sviewFrameSetting, "RemoveMode");
                parameter.RemoveSize = GetInt(_sviewFrameSetting, "RemoveSize");

                parameter.IsShowPmi= GetBool(_sviewFrameSetting, "IsShowPMI");

                parameter.MeasureUnit = GetInt(_sviewFrameSetting, "MeasureUnit");
                // Also updates the static strLanguage through the setter. No native key is sent
                // until a bulk send runs.
                parameter.InternationalLanguage= GetInt(_sviewFrameSetting, "internationalLanguage");
                parameter.ObservationPattern = GetInt(_sviewFrameSetting, "ObservationPattern");
                parameter.ShowHotSpot = GetBool(_sviewFrameSetting, "IsShowHotSpot");
                parameter.ShowHotSpotName = GetBool(_sviewFrameSetting, "IsShowHotSpotName");
                parameter.ShowModelLayer = GetBool(_sviewFrameSetting, "IsShowModelLayer");

                // UseBodyObject is static, so this one file value applies to every view and is
                // passed to SetUseBodyObject immediately.
                SViewParameters.UseBodyObject = GetBool(_sviewFrameSetting, "IsUseBodyObject");
                parameter.UseSimplePath = GetBool(_sviewFrameSetting, "IsUseSimplePath");
                parameter.CheckErrorPoint = GetBool(_sviewFrameSetting, "IsCheckErrorPoint");
                parameter.UseLayer = GetBool(_sviewFrameSetting, "IsUseLayer");
                parameter.UseGeoData = GetBool(_sviewFrameSetting, "IsUseGeoData");
                parameter.UsePmiData = GetBool(_sviewFrameSetting, "IsUsePMIData");
                parameter.UseModelViewData = GetBool(_sviewFrameSetting, "IsUseModelViewData");
                // The setter also copies the value to the control's IsPreSelect.
                parameter.PreSelect = GetBool(_sviewFrameSetting, "IsPreSelected");
                parameter.DefaultViewType = GetInt(_sviewFrameSetting, "DefaultViewType");
                parameter.DefaultModelDirection = GetInt(_sviewFrameSetting, "DefaultModelDirection");
                parameter.UpperName = GetBool(_sviewFrameSetting, "UpperName");
                parameter.DebugMode = GetBool(_sviewFrameSetting, "DebugMode");
                // Assigned before UseBackImage. Its setter tries to apply the image, and the
                // UseBackImage setter a few lines later tries again, so the image is applied once
                // both the name and the flag are set.
                parameter.BackgroundImage = GetString(_sviewFrameSetting, "BackgroundImagePath");
                parameter.UseBackImage = GetBool(_sviewFrameSetting, "UseBackImage");
                parameter.LoadExternInfo = GetBool(_sviewFrameSetting, "LoadExternInfo");
                parameter.OptimzeLimitFreeMemory = GetInt(_sviewFrameSetting, "OptimzeLimitFreeMemory");
                parameter.LimitFreeMemorySize = GetInt(_sviewFrameSetting, "LimitFreeMemorySize");
                parameter.AsynLoadMesh = GetBool(_sviewFrameSetting, "AsynLoadMesh");
                parameter.IsShowCutLine = GetBool(_sviewFrameSetting, "IsShowCutLine");
                parameter.IsShowAxisText=GetBool(_sviewFrameSetting, "IsShowAxisText");
                parameter.BackTransparent = GetBool(_sviewFrameSetting, "IsBackTransparent");
                parameter.IsShowSceneBoxNote = GetBool(_sviewFrameSetting, "IsShowSceneBoxNote");
                parameter.UseInstanceProperty = GetBool(_sviewFrameSetting, "useInstanceProperty");
                parameter.UsePrototypeProperty = GetBool(_sviewFrameSetting, "usePrototypeProperty");

                //是否显示模型PMI
                parameter.IsShowModelPMI = GetBool(_sviewFrameSetting, "IsShowModelPMI");

                // 框体背景上顶渐变色
                string[] topColors = GetString(_sviewFrameSetting, "BackgroundTopColor").Split(' ');
                // The value must be exactly four space-separated numbers. For example, "0.25 0.63
                // 1 1" gives Color(0.25, 0.63, 1, 1). A missing key yields one empty piece and a
                // doubled space yields an extra empty piece, and in both cases the current color
                // is kept. float.Parse uses the current culture, the same one the save step
                // formats with, and throws on a non-numeric piece.
                if (topColors.Count() == 4)
                {
                    // The setter repaints at once through SViewControl.SetBackgroundColor, pairing
                    // the new top color with the bottom color stored at that moment.
                    parameter.BackgroundTopColor = new Color(
                      float.Parse(topColors.First())
                    , float.Parse(topColors[1])
                    , float.Parse(topColors[2])
                    , float.Parse(topColors.Last()));
                }

                // 框体背景上底渐变色
                string[] bottomColors = GetString(_sviewFrameSetting, "BackgroundBottomColor").Split(' ');
                // Same four-part rule as the top color. Because the bottom color is assigned
                // second, the final repaint pairs both file colors.
                if (bottomColors.Count() == 4)
                {
                    parameter.BackgroundBottomColor = new Color(
                      float.Parse(bottomColors.First())
                    , float.Parse(bottomColors[1])
                    , float.Parse(bottomColors[2])
                    , float.Parse(bottomColors.Last()));
                }

                // Sent again as the native "SelectionEffect" key. A missing key sets it to 0.
                parameter.SelectionEffect = GetInt(_sviewFrameSetting, "SelectionEffect");
                parameter.UseCullFace = GetInt(_sviewFrameSetting, "UseCullFace");
               
                
                parameter.ObservationPattern = GetInt(_sviewFrameSetting, "ObservationPattern");
                // The setter calls SViewControl.SetWheelDirection, which is safe here because view
                // was checked non-null above.
                parameter.WheelDirection= GetInt(_sviewFrameSetting, "WheelDirection");
 
                // From here on, the assignments go to this instance rather than to
                // view.GetParameters(), and each setter forwards its value to M3DCLI.SParameters.
                IsUseLod = GetBool(_sviewFrameSetting, "IsUseLOD"); //是否使用LOD文件
                LodMatchType = GetInt(_sviewFrameSetting, "LodMatchType"); //匹配类型
                LodLevel = GetInt(_sviewFrameSetting, "LodLevel"); //不使用 模型层级
                LODRota = GetString(_sviewFrameSetting, "LODRota"); //矩阵参数

                IsUseLoadOnDemand= GetBool(_sviewFrameSetting, "IsUseLoadOnDemand"); //是否支持大模型
                IsUseFileCache = GetBool(_sviewFrameSetting, "IsUseFileCache");//是否缓存
                IsAutoClearFileCache = GetBool(_sviewFrameSetting, "IsAutoClearFileCache");//是否自动清理
                string tempFilePath = GetString(_sviewFrameSetting, "FileCachePath");//缓存路径
                // An empty FileCachePath value keeps the Documents-based default from setDefault
                // instead of clearing it.
                if (tempFilePath != "")
                {
                    FileCachePath = tempFilePath;
                }
			
                String webSitPath = GetString(_sviewFrameSetting, "WebSitePath");//远程缓存路径
                if (webSitPath != "")
                {
                    this.WebSitePath = webSitPath;
                }

                // IsShowBox, IsMulSelect and IsDesignatedRotation send the native keys
                // "showModelBox", "mulSelect" and "isRotation" through their setters.
                IsDownloadSVLXFile = GetBool(_sviewFrameSetting, "IsDownloadSVLXFile"); //是否下载的是svlx格式
                IsShowBox = GetBool(_sviewFrameSetting, "IsShowBox"); //是否有包围盒
                IsMulSelect = GetBool(_sviewFrameSetting, "IsMulSelect"); //使用组合点选
                IsDesignatedRotation = GetBool(_sviewFrameSetting, "isRotation"); //是否使用指定位置旋转

                string cloudServiceAddress = GetString(_sviewFrameSetting, "CloudServiceAddress");
                if (cloudServiceAddress != "")
                {
                    CloudServiceAddress = cloudServiceAddress;
                }
                // Not guarded, so a missing key sets ProductType to "".
                ProductType = GetString(_sviewFrameSetting, "ProductType");

                string defaultCloudServiceAddress = GetString(_sviewFrameSetting, "DefaultCloudServiceAddress");
                if (defaultCloudServiceAddress != "")
                {
                    DefaultCloudServiceAddress = defaultCloudServiceAddress;
                }
            }
        }

        /// <summary>
        /// Writes into the supplied section only. Nothing here saves the file, so the caller must
        /// save the Configuration that owns the section. Static values are written first, then
        /// those of view.GetParameters(), then this instance's LOD, cache and cloud values. When no
        /// SViewControl is attached, nothing is written. The key names match the ones the two
        /// loaders read.
        /// </summary>
        public void SaveBaseControlParameters(AppSettingsSection sviewbaseSetting)
        {
            var view = this.SViewControl;
            if (view != null)
            {
                // bool.ToString gives "True" or "False", which GetBool's bool.Parse reads back.
                // Integers round-trip through int.Parse.
                WriteOptions(sviewbaseSetting, "DrawDataBufferType", GetDrawDrawDataBufferType().ToString());
                WriteOptions(sviewbaseSetting, "GLES", OpenGlesVersion.ToString());
                WriteOptions(sviewbaseSetting, "MsaaNum", MsaaNum.ToString());
                WriteOptions(sviewbaseSetting, "UseSpacePointData", UseSpacePointData.ToString());
                WriteOptions(sviewbaseSetting, "MergeFaceLevel", MergeFaceLevel.ToString());

                // The values from here on come from the object the control returns, mirroring the
                // first block of LoadBaseControlParameters.
                SViewParameters parameter = view.GetParameters();
                WriteOptions(sviewbaseSetting, "IsConRotate", parameter.IsConRotate.ToString());
                // Read back from the native store through GetMergeFace, so the saved value
                // reflects the native state rather than a C# field.
                WriteOptions(sviewbaseSetting, "IsMergeFace", parameter.GetMergeFace().ToString());
                WriteOptions(sviewbaseSetting, "IsReadEdgeFlag", parameter.ReadEdge.ToString());
                WriteOptions(sviewbaseSetting, "IsRecalculateNormal", parameter.IsRecalculateNormal.ToString());
                WriteOptions(sviewbaseSetting, "IsUseLOD", parameter.IsUseLod.ToString());
                WriteOptions(sviewbaseSetting, "RemoveMode", parameter.RemoveMode.ToString());
                WriteOptions(sviewbaseSetting, "RemoveSize", parameter.RemoveSize.ToString());
                WriteOptions(sviewbaseSetting, "MeasureUnit", parameter.MeasureUnit.ToString());
                WriteOptions(sviewbaseSetting, "IsShowPMI", parameter.IsShowPmi.ToString());
                // A null image name is written as "", so the key exists afterwards. Loading ""
                // back leaves the background image unapplied.
                WriteOptions(sviewbaseSetting, "BackgroundImagePath", parameter.BackgroundImage ?? "");
                WriteOptions(sviewbaseSetting, "IsShowHotSpot", parameter.ShowHotSpot.ToString());
                WriteOptions(sviewbaseSetting, "IsShowHotSpotName", parameter.ShowHotSpotName.ToString());
                WriteOptions(sviewbaseSetting, "IsShowModelLayer", parameter.ShowModelLayer.ToString());
                WriteOptions(sviewbaseSetting, "IsUseBodyObject", UseBodyObject.ToString());
                WriteOptions(sviewbaseSetting, "IsUseSimplePath", parameter.UseSimplePath.ToString());
                WriteOptions(sviewbaseSetting, "IsCheckErrorPoint", parameter.CheckErrorPoint.ToString());
                WriteOptions(sviewbaseSetting, "IsUseLayer", parameter.UseLayer.ToString());
                WriteOptions(sviewbaseSetting, "IsUseGeoData", parameter.UseGeoData.ToString());
                WriteOptions(sviewbaseSetting, "IsUsePMIData", parameter.UsePmiData.ToString());
                WriteOptions(sviewbaseSetting, "IsUseModelViewData", parameter.UseModelViewData.ToString());
                WriteOptions(sviewbaseSetting, "IsPreSelected", parameter.PreSelect.ToString());
                WriteOptions(sviewbaseSetting, "DefaultViewType", parameter.DefaultViewType.ToString());
                WriteOptions(sviewbaseSetting, "DefaultModelDirection", parameter.DefaultModelDirection.ToString());
                WriteOptions(sviewbaseSetting, "UpperName", parameter.UpperName.ToString());
                WriteOptions(sviewbaseSetting, "DebugMode", parameter.DebugMode.ToString());
                WriteOptions(sviewbaseSetting, "LoadExternInfo", parameter.LoadExternInfo.ToString());
                WriteOptions(sviewbaseSetting, "OptimzeLimitFreeMemory", parameter.OptimzeLimitFreeMemory.ToString());
                WriteOptions(sviewbaseSetting, "LimitFreeMemorySize", parameter.LimitFreeMemorySize.ToString());
                WriteOptions(sviewbaseSetting, "AsynLoadMesh", parameter.AsynLoadMesh.ToString());
                WriteOptions(sviewbaseSetting, "IsShowAxisText", parameter.IsShowAxisText.ToString());

                // 框体背景上顶渐变色
                Color topColor = parameter._backgroundTopColor;
                // Written as four space-separated floats in the current culture's format, the
                // exact shape the loader needs. For example, the default top color saves as "0.25
                // 0.63 1 1" when the culture uses "." as its decimal separator.
                string topColorText = topColor.m_r + " " + topColor.m_g + " " + topColor.m_b + " " + topColor.m_a;
                WriteOptions(sviewbaseSetting, "BackgroundTopColor", topColorText);

                // 框体背景上底渐变色
                Color bottomColor = parameter._backgroundBottomColor;
                string bottomColorText = bottomColor.m_r + " " + bottomColor.m_g + " " + bottomColor.m_b + " " + bottomColor.m_a;
                WriteOptions(sviewbaseSetting, "BackgroundBottomColor", bottomColorText);

                WriteOptions(sviewbaseSetting, "UseBackImage", parameter.UseBackImage.ToString());
                WriteOptions(sviewbaseSetting, "IsShowCutLine", parameter.IsShowCutLine.ToString());
                WriteOptions(sviewbaseSetting, "IsBackTransparent", parameter.BackTransparent.ToString());
                WriteOptions(sviewbaseSetting, "SelectionEffect", SelectionEffect.ToString());
                WriteOptions(sviewbaseSetting, "IsShowSceneBoxNote", IsShowSceneBoxNote.ToString());
                WriteOptions(sviewbaseSetting, "UseCullFace", UseCullFace.ToString());
                WriteOptions(sviewbaseSetting, "ObservationPattern", ObservationPattern.ToString());
                WriteOptions(sviewbaseSetting, "WheelDirection", WheelDirection.ToString());

                // Later writes to a key replace earlier ones in the same call through
                // WriteOptions, so the last value written for a key is the one saved.
                WriteOptions(sviewbaseSetting, "IsUseLOD", IsUseLod.ToString());
                WriteOptions(sviewbaseSetting, "LodMatchType", LodMatchType.ToString());
                WriteOptions(sviewbaseSetting, "LodLevel", LodLevel.ToString());
                WriteOptions(sviewbaseSetting, "LODRota", LODRota ?? "");

                WriteOptions(sviewbaseSetting, "IsUseLoadOnDemand", IsUseLoadOnDemand.ToString());
                WriteOptions(sviewbaseSetting, "IsUseFileCache", IsUseFileCache.ToString());
                // An empty path skips the write, so an existing key keeps its old value instead of
                // being blanked.
                if (FileCachePath != "")
                {
                    WriteOptions(sviewbaseSetting, "FileCachePath", FileCachePath);
                }

                if (WebSitePath != "")
                {
                    WriteOptions(sviewbaseSetting, "WebSitePath", WebSitePath);
                }

                WriteOptions(sviewbaseSetting, "IsAutoClearFileCache", IsAutoClearFileCache.ToString());
                WriteOptions(sviewbaseSetting, "usePrototypeProperty", UsePrototypeProperty.ToString());
                WriteOptions(sviewbaseSetting, "useInstanceProperty", UseInstanceProperty.ToString());
                WriteOptions(sviewbaseSetting, "IsDownloadSVLXFile", IsDownloadSVLXFile.ToString());
                WriteOptions(sviewbaseSetting, "IsShowBox", IsShowBox.ToString());
                WriteOptions(sviewbaseSetting, "IsMulSelect", IsMulSelect.ToString());
                WriteOptions(sviewbaseSetting, "isRotation", IsDesignatedRotation.ToString());
                WriteOptions(sviewbaseSetting, "IsShowModelPMI", IsShowModelPMI.ToString());

                if (CloudServiceAddress != "")
                {
                    WriteOptions(sviewbaseSetting, "CloudServiceAddress", CloudServiceAddress);
                }
                // Written even when empty, matching the loader, which also reads it without a
                // guard.
                WriteOptions(sviewbaseSetting, "ProductType", ProductType);

                if (DefaultCloudServiceAddress != "")
                {
                    WriteOptions(sviewbaseSetting, "DefaultCloudServiceAddress", DefaultCloudServiceAddress);
                }
            }
        }

        /// <summary>
        /// Adds the key when it is absent and overwrites its value otherwise, so saving repeatedly
        /// updates entries instead of adding new ones.
        /// </summary>
        private void WriteOptions(AppSettingsSection sviewFrameSetting, string keyName, string newValue)
        {
            if (sviewFrameSetting.Settings[keyName] == null)
            {
                sviewFrameSetting.Settings.Add(keyName, newValue);
                return;
            }

            sviewFrameSetting.Settings[keyName].Value = newValue;
        }

        /// <summary>
        /// A missing key gives false. Otherwise bool.Parse accepts "True" or "false" in any letter
        /// case, with surrounding whitespace, and throws FormatException for anything else,
        /// including an empty value. The ?? only covers a null Value.
        /// </summary>
        public static bool GetBool(AppSettingsSection sviewFrameSetting, string key)
        {
            if (sviewFrameSetting.Settings[key] == null)
            {
                return false;
            }

            return bool.Parse(sviewFrameSetting.Settings[key].Value ?? "false");
        }

        /// <summary>
        /// A missing key gives 0. An empty or non-integer value makes int.Parse throw
        /// FormatException, and a number outside the int range throws OverflowException.
        /// </summary>
        private static int GetInt(AppSettingsSection sviewFrameSetting, string key)
        {
            if (sviewFrameSetting.Settings[key] == null)
            {
                return 0;
            }

            return int.Parse(sviewFrameSetting.Settings[key].Value ?? "0");
        }

        /// <summary>
        /// A missing key and a null value both give "", which is why callers compare with "" to
        /// tell when a string was not set.
        /// </summary>
        private static string GetString(AppSettingsSection sviewFrameSetting, string key)
        {
            if (sviewFrameSetting.Settings[key] == null)
            {
                return "";
            }

            return sviewFrameSetting.Settings[key].Value ?? "";
        }

        /// <summary>
        /// Forwards every assignment as the native int key "SelectionEffect". The save step writes
        /// it from this instance.
        /// </summary>
        public int SelectionEffect
        {
            get
            {
                return _selectionEffect;
            }

            set
            {
                _selectionEffect = value;
                setNativeParameter("SelectionEffect", value);
            }
        }

        /// <summary>
        /// Static view of _strLanguage. Assigning InternationalLanguage on any instance changes it
        /// too.
        /// </summary>
        public static int strLanguage
        {
            get
            {
                return _strLanguage;
            }

            set
            {
                _strLanguage = value;
            }
        }

        #endregion

        /// <summary>
        /// 设置默认初始参数          
        /// </summary>
        public SViewParameters(SViewControl sView)
        {
            // The control is stored before setDefault because several setters reach it. The
            // background colors repaint through it, and WheelDirection calls
            // SViewControl.SetWheelDirection without a null check, so a null sView makes
            // construction throw.
            this.SViewControl = sView;
            this.setDefault();
        }

        #region parameter

        /// <summary>
        /// Reads a value by key straight from M3DCLI.SParameters, so it reflects whatever a setter
        /// or bulk send last wrote there, not the C# fields.
        /// </summary>
        public String GetNativeParameter(String key)
        {
            return M3DCLI.SParameters.GetParameter(key);
        }

        /// <summary>
        /// 默认初始化
        /// </summary>
        public void setDefault()
        {
            // Each default goes through its property setter, so constructing an instance already
            // sends most defaults to M3DCLI.SParameters and applies colors and wheel direction to
            // the control.
            IsDebug = false;
            ProjectMode = OrthoMode;
            // The top color is set before the bottom one, so its repaint uses the
            // field-initialiser bottom color, which has the same value.
            BackgroundTopColor = new Color(0.25f, 0.63f, 1f, 1f); //背景上顶色
            BackgroundBottomColor = new Color(0.88f, 0.96f, 1f, 1f); //背景底色
            IsShowShadow = true; // 显示阴影调试阶段设为true
            IsShowTrilateralEdge = false; // 显示三角形边界
            IsShowTransparent = false; // 显示半透明
            IsOnlyShowTrilateralEdge = false; // 只显示三角形边界
            TrilateralEdgColor = new Color(1f, 1f, 0f, 1f); // 三角形边界线色
            IsShowBox = false; // 显示模型包围盒
            BoudingBoxColor = new Color(0f, 0f, 1f, 1f); //包围盒的线颜色
            IsShowAxis = true;
            IsShowGrid = false;
            DefaultFaceColor = new Color(0.8f, 0.8f, 0.8f, 1f); // 默认颜色
            DefaultEdgeColor = new Color(1f, 1f, 1f, 1f);
            DefaultPmiColor = new Color(0.88f, 0.96f, 1f, 1f);
            DefaultNoteColor = new Color(0f, 0f, 1f, 1f);
            DefaultPointColor = new Color(0f, 0f, 1f, 1f);
            SelectedColor = new Color(1f, 0f, 0f, 1f); // 选中颜色
            DefalutAlphaValue = 0.5f;
            IsShowPmi = true; // 显示PMI的开关
            IsPmiFixSize = false; // PMI固定屏幕大小
            IsPmiFrontDisplay = false; // PMI面向摄像机
            IsShowNotes = true;
            IsNoteFixSize = true;
            AllowHover = false;
            IsNoteFrontDisplay = true;
            AllowSelect = true;
            IsMulSelect = false;
            IsConRotate = true;
            IsShowClipEdge = true;
            IsShowClipPlane = false;
            ClipPlaneColor = new Color(0f, 1f, 0f, 0.4f); // 裁剪面的渲染颜色
            IsShowAxisText = true;
            SnapShotScale = 1.0f;
            IsUseVbo = true;
            UseBoxMoving = false;
            UseCullFace = 0;
            // Assigned to the field rather than to ObservationPattern, so construction does not
            // switch the viewer's orbit mode. Only a later ObservationPattern assignment calls
            // SetDefaultOrbitMode.
            _ObservationPattern = 0;   //自由观察方式
            //使用大模型渲染调整机制
            BigModelRenderAdjust = false;

            IsShowFps = false;
            //用于渲染的移除模式
            RemoveMode = 1;
            //默认模型移除大小
            RemoveSize = 0;
            IsConRotate = false;
            // Keeps a static version of 1 and changes every other value to 2. For example, a GLES
            // key of 0 or 3 becomes 2 here, for all instances.
            if (OpenGlesVersion != 1)
            {
                OpenGlesVersion = 2;
            }

            DefaultZoomFactor = 1.5f;

            // Goes through the setter, so the native "SelectionEffect" key is sent during
            // construction.
            SelectionEffect = 2;

            UseCameraWhenPlayAnimate = true;
            // Calls SViewControl.SetWheelDirection, the step that requires a non-null control
            // during construction.
            WheelDirection = 1;
            ShowSection = false;
            //天空盒
            CubeMapSrc = -1;
            // The setter sends "axisPosition" with 2, and the bulk send a few lines later sends it
            // again.
            AxisPos = 2;
            // A Graphics object created for the null window handle reports the desktop DPI, and
            // the using block disposes the GDI+ object afterwards.
            using (var g = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
            {
                var dpix = g.DpiX;
                var dpiy = g.DpiY;
                var screenW = (float)SystemParameters.WorkArea.Width;
                var screenH = (float)SystemParameters.WorkArea.Height;
                // The PPI is the diagonal of the two DPI values; for example, 96 and 96 give
                // sqrt(96² + 96²) ≈ 135.76. Width and height come from SystemParameters.WorkArea,
                // the desktop area minus the taskbar, in WPF device-independent units. They are
                // sent straight to native keys, bypassing ScreenWidth and ScreenHeight, so those
                // fields stay 0.
                var ppi = (float)Math.Sqrt(dpix * dpix + dpiy * dpiy);
                this.setNativeParameter("screenPPI", ppi);
                this.setNativeParameter("screenWidth", screenW);
                this.setNativeParameter("screenHeight", screenH);
            }
            // DefaultSpecular and the two light intensities are only stored in C#; no native key
            // is sent for them.
            DefaultSpecular = 0;

            this.DirectionalLight_Intensity = 0.8f;
            this.HeimisphereLight_Intensity = 0.7f;
            //原生参数
            this.setNativeParameters();
            // The Personal folder is the user's Documents folder on Windows. The appended
            // subfolder ends in a separator, so file names can be concatenated onto it.
            FileCachePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "\\TalraTo\\SView Temp\\";
            WebSitePath= "";

            UserName = "";
            CloudServiceAddress = "http://cloud.example";
            DefaultCloudServiceAddress = "http://cloud.example";
            ProductType = "0";
        }

        /// <summary>
        /// bool.ToString gives "True" or "False", and the lowercase conversion makes this overload
        /// send only "true" or "false".
        /// </summary>
        private void setNativeParameter(string property, bool value)
        {
            M3DCLI.SParameters.SetParameter(property, value.ToString().ToLower());
        }

        /// <summary>
        /// float.ToString uses the current culture, so in a locale with a comma decimal separator a
        /// zoom factor of 1.5 is sent as "1,5".
        /// </summary>
        private void setNativeParameter(string property, float value)
        {
            M3DCLI.SParameters.SetParameter(property, value.ToString());
        }

        private void setNativeParameter(string property, int value)
        {
            M3DCLI.SParameters.SetParameter(property, value.ToString());
        }

        /// <summary>
        /// Passes the string unchanged. LODRota uses this overload with the raw config text.
        /// </summary>
        private void setNativeParameter(string property, String value)
        {
            M3DCLI.SParameters.SetParameter(property, value);
        }

        /// <summary>
        /// Sends the current C# values to the native store again, like setNativeParameters, but
        /// without the work path, the forced merge-face, edge and index settings, and the
        /// DefaultModelDirection reset. It can therefore run after loading without undoing those
        /// values.
        /// </summary>
        public void LoadNativeparameters()
        {
            this.setNativeParameter("openGLESVersion", OpenGlesVersion);
            this.setNativeParameter("showAxis", IsShowAxis);
            this.setNativeParameter("showFPS", IsShowFps);
            this.setNativeParameter("useVBO", IsUseVbo);
            this.setNativeParameter("showPMI", IsShowPmi);
            this.setNativeParameter("fixTextSize", IsPmiFixSize);
            this.setNativeParameter("fixTextFront", IsPmiFrontDisplay);
            this.setNativeParameter("useBoxMoving", UseBoxMoving);
            this.setNativeParameter("bigModelRenderAdjust", UseBoxMoving);
            this.setNativeParameter("isConRotate", IsConRotate);
            this.setNativeParameter("removeSize", RemoveSize);
            this.setNativeParameter("removeMode", RemoveMode);
            this.setNativeParameter("highPerformanceView", IsHighPerformanceView);
            this.setNativeParameter("showTransparent", IsShowTransparent);
            this.setNativeParameter("defaultZoomFactor", DefaultZoomFactor);
            this.setNativeParameter("lightingMode", LightingMode);
            this.setNativeParameter("clipPlaneMode", ClipPlaneMode);
            this.setNativeParameter("textNoteStyle", TextNoteStyle);
            this.setNativeParameter("measureUnitStyle", MeasureUnit);
            this.setNativeParameter("internationalLanguage", InternationalLanguage);
            this.setNativeParameter("isModelView", IsModelView);
            this.setNativeParameter("showSection", ShowSection);
            this.setNativeParameter("openFirstPersionCamera", OpenFirstPersionCamera);
            this.setNativeParameter("cubeMapMode", CubeMapSrc);
            this.setNativeParameter("axisPosition", AxisPos);
            this.setNativeParameter("usePrototypeProperty", UsePrototypeProperty);
            this.setNativeParameter("useInstanceProperty", UseInstanceProperty);
            this.setNativeParameter("backTransparent", BackTransparent);
            this.setNativeParameter("IsShowSceneBoxNote", IsShowSceneBoxNote);
            this.setNativeParameter("UseCullFace", UseCullFace);
            this.setNativeParameter("_ObservationPattern", ObservationPattern);
            this.setNativeParameter("WheelDirection", WheelDirection);
            this.setNativeParameter("showModelPMI", IsShowModelPMI);
        }

        /// <summary>
        /// Called from setDefault during construction. It also sends app_default_work_path, which
        /// fills the cached work path on first use.
        /// </summary>
        public void setNativeParameters()
        {
            this.setNativeParameter("openGLESVersion", OpenGlesVersion);
            this.setNativeParameter("showAxis", IsShowAxis);
            this.setNativeParameter("showFPS", IsShowFps);
            this.setNativeParameter("useVBO", IsUseVbo);
            this.setNativeParameter("showPMI", IsShowPmi);
            this.setNativeParameter("fixTextSize", IsPmiFixSize);
            this.setNativeParameter("fixTextFront", IsPmiFrontDisplay);
            this.setNativeParameter("useBoxMoving", UseBoxMoving);
            this.setNativeParameter("bigModelRenderAdjust", UseBoxMoving);
            this.setNativeParameter("isConRotate", IsConRotate);
            this.setNativeParameter("removeSize", RemoveSize);
            this.setNativeParameter("removeMode", RemoveMode);
            this.setNativeParameter("highPerformanceView", IsHighPerformanceView);
            this.setNativeParameter("showTransparent", IsShowTransparent);
            this.setNativeParameter("app_default_work_path", GetAppDefaultWorkPath());
            this.setNativeParameter("defaultZoomFactor", DefaultZoomFactor);
            this.setNativeParameter("lightingMode", LightingMode);
            this.setNativeParameter("clipPlaneMode", ClipPlaneMode);
            this.setNativeParameter("textNoteStyle", TextNoteStyle);
            this.setNativeParameter("measureUnitStyle", MeasureUnit);
            this.setNativeParameter("internationalLanguage", InternationalLanguage);
            this.setNativeParameter("isModelView", IsModelView);
            this.setNativeParameter("showSection", ShowSection);
            this.setNativeParameter("openFirstPersionCamera", OpenFirstPersionCamera);
            this.setNativeParameter("cubeMapMode", CubeMapSrc);
            this.setNativeParameter("axisPosition", AxisPos);
            this.setNativeParameter("usePrototypeProperty", UsePrototypeProperty);
            this.setNativeParameter("useInstanceProperty", UseInstanceProperty);
            this.setNativeParameter("backTransparent", BackTransparent);
            this.setNativeParameter("IsShowSceneBoxNote", IsShowSceneBoxNote);
            this.setNativeParameter("UseCullFace", UseCullFace);
            this.setNativeParameter("ObservationPattern", ObservationPattern);
            this.setNativeParameter("WheelDirection", WheelDirection);
            this.setNativeParameter("showModelPMI", IsShowModelPMI);
            // These calls are unconditional, so running this after LoadBaseControlParameters
            // replaces the merge-face and edge values read from the file.
            M3DCLI.SParameters.SetUseIndex(true);
            M3DCLI.SParameters.SetMergeFace(false);
            M3DCLI.SParameters.SetReadEdgeFlag(true);
            // Goes through the DefaultModelDirection setter, so SetUpDirection(2) is also called.
            this.DefaultModelDirection = 2;
        }

        public static void InitSystemInfo()
        {
        }

        #endregion

        #region 框体C#参数

        /// <summary>
        /// Setting the type does not reach the native store by itself; ApplyStaticParameters sends
        /// it with SetDrawDataBufferType.
        /// </summary>
        public static void SetDrawDataBufferType(int drawDataBufferType)
        {
            drawBufferType = drawDataBufferType;
        }

        public static int GetDrawDrawDataBufferType()
        {
            return drawBufferType;
        }

        /// <summary>
        /// Merge face has no C# copy. GetMergeFace reads it back from the native store, which is
        /// what the save step records.
        /// </summary>
        public void SetMergeFace(bool isMergeFace)
        {
            M3DCLI.SParameters.SetMergeFace(isMergeFace);
        }

        public bool GetMergeFace()
        {
            return M3DCLI.SParameters.GetMergeFace();
        }

        /// <summary>
        /// Stored only in the native store: both accessors call M3DCLI.SParameters, and
        /// setNativeParameters forces it to true.
        /// </summary>
        public bool ReadEdge
        {
            get
            {
                return M3DCLI.SParameters.GetReadEdgeFlag();
            }

            set
            {
                M3DCLI.SParameters.SetReadEdgeFlag(value);
            }
        }

        /// <summary>
        /// Caches on first call. If SetAppDefaultWorkPath has not supplied a path, the AppDomain
        /// base directory is stored and returned from then on. Passing null to
        /// SetAppDefaultWorkPath makes the next call fall back to the base directory again.
        /// </summary>
        public static string GetAppDefaultWorkPath()
        {
            return (appDefaultWorkPath = appDefaultWorkPath ?? AppDomain.CurrentDomain.BaseDirectory);
        }

        /// <summary>
        /// This and the paths below are rebuilt by string concatenation on every call, so they
        /// follow any later SetAppDefaultWorkPath.
        /// </summary>
        public static string GetAppDefaultTempFileWorkPath()
        {
            return GetAppDefaultWorkPath() + "/Data/Temp/";
        }

        public static string GetAppDefaultVoiceWorkPath()
        {
            return GetAppDefaultWorkPath() + "/Data/Temp/VoiceNote/";
        }

        public static string GetAppDefaultMeasuresWorkPath()
        {
            return GetAppDefaultWorkPath() + "/Data/Temp/Measure/";
        }

        public static string GetAppDefaultFontsWorkPath()
        {
            return GetAppDefaultWorkPath() + "/HT_Bold.ttf";
        }

        /// <summary>
        /// Replaces the cached path. setNativeParameters and ApplyStaticParameters send it as
        /// app_default_work_path only when they run, so a later change does not reach the native
        /// store by itself.
        /// </summary>
        public static void SetAppDefaultWorkPath(string appDefaultWorkPath)
        {
            SViewParameters.appDefaultWorkPath = appDefaultWorkPath;
        }

        /// <summary>
        /// Needs a viewer from the control. Without one, nothing changes, orbitMode included. 0
        /// selects free view, 1 orbit, 2 constraint and 3 look-round. Any other value, such as 7,
        /// is stored in orbitMode but switches to free view.
        /// </summary>
        public void SetDefaultOrbitMode(int orbit)
        {
            var viewer = this.SViewControl?.GetNViewer();
            if (viewer != null)
            {
                orbitMode = orbit;
                switch (orbitMode)
                {
                    case 0:
                        M3DCLI.ViewNatives.SetFreeViewMode(viewer, true);
                        break;
                    case 1:
                        M3DCLI.ViewNatives.SetOribitMode(viewer, true);
                        break;
                    case 2:
                        M3DCLI.ViewNatives.SetConstraintMode(viewer, true);
                        break;
                    case 3:
                        M3DCLI.ViewNatives.SetLookRoundMode(viewer, true);
                        break;
                    default:
                        M3DCLI.ViewNatives.SetFreeViewMode(viewer, true);
                        break;
                }
            }
        }

        public int GetOrbitMode()
        {
            return orbitMode;
        }

        /// <summary>
        /// The load-to-memory flag is only stored in C#: it is not sent to the native store and not
        /// saved to the file.
        /// </summary>
        public void SetLoadToMemory(bool saveDataType)
        {
            _loadToMemory = saveDataType;
        }

        public bool LoadToMemory()
        {
            return _loadToMemory;
        }

        /// <summary>
        /// Passes the factor straight to the native store without keeping a C# copy.
        /// </summary>
        internal void SetFoucusModelScaleFactor(float defaultFactor)
        {
            M3DCLI.SParameters.SetFoucusModelScaleFactor(defaultFactor);
        }


        /// <summary>
        /// Sends the native key first, then stores the value. Assigning IsShowSpacePoint directly
        /// updates only the C# field.
        /// </summary>
        public void SetIsShowSpacePoint(bool isShowSpacePoint)
        {
            this.setNativeParameter("isShowSpacePoint", isShowSpacePoint);
            this.IsShowSpacePoint = isShowSpacePoint;
        }

        #endregion

        #region 框体C#字段
        private bool _isShowSpacePoint = false;
        // 背景图片的路径
        private String _backgroundImage;

        /// <summary>
        /// Backs SViewControl. The null checks in PreSelect, the color setters and the skybox code
        /// read this reference.
        /// </summary>
        private SViewControl _sViewControl;

        private bool _isRecalculateNormal;

        private bool _isSaveModelName;

        private bool _loadToMemory;

        private bool isShowHotSpot;

        private bool isShowHotSpotName;

        private bool isShowModelLayer;

        private bool useSSAO;

        private bool useGroundGrid;

        private float g_LumInfluence;

        private float g_SSAOContrast;

        private float g_SSAO_Bias;

        private float g_Displace;

        private float g_Aear;

        private float g_aoClamp;

        private float g_radius;

        private string g_globalEffect;

        private bool shadowMapEnable;

        private bool usePrototypeProperty;

        private bool useInstanceProperty;

        private bool isUseModelView;

        public static string appFontPath;

        /// <summary>
        /// Static and true by default. UseBodyObject sends every change to SetUseBodyObject.
        /// </summary>
        private static bool _useBodyObject = true;

        private bool _useSimplePath;

        private bool _checkErrorPoint;

        private int _vrViewMode;

        private bool _isShowBinocularPicture;

        private bool _upperName;

        private bool _debugMode;

        private bool isShowModelPMI;

        private bool backTransparent;

        private bool isShowSceneBoxNote;

        private int _useCullFace;
        #endregion

        #region 框体C#字段属性设置

        /// <summary>
        /// Holds a file name or path that SetBackgroudImage resolves. Setting it applies the image
        /// at once only if UseBackImage is already true.
        /// </summary>
        public String BackgroundImage
        {
            get
            {
                return _backgroundImage;
            }

            set
            {
                _backgroundImage = value;
                SetBackgroudImage();
            }
        }

        // 预选中
        public bool PreSelect
        {
            get
            {
                return _preSelect;
            }

            // Copies the flag to the control's IsPreSelect when a control is attached. With none,
            // the value is only stored, and attaching a control later does not copy it.
            set
            {
                _preSelect = value;
                if (_sViewControl != null)
                {
                    _sViewControl.IsPreSelect = _preSelect;
                }
            }
        }

        /// <summary>
        /// The setter only swaps the reference; settings already applied are not sent to the new
        /// control.
        /// </summary>
        public SViewControl SViewControl
        {
            get
            {
                return _sViewControl;
            }

            set
            {
                _sViewControl = value;
            }
        }

        // 背景底色
        public Color BackgroundBottomColor
        {
            get
            {
                return _backgroundBottomColor;
            }

            // Both gradient setters pass the full pair, so changing one color repaints with the
            // stored value of the other.
            set
            {
                _backgroundBottomColor = value;
                if (this.SViewControl != null)
                {
                    this.SViewControl.SetBackgroundColor(this.BackgroundTopColor, this.BackgroundBottomColor);
                }
            }
        }

        // 背景顶渐变色
        public Color BackgroundTopColor
        {
            get
            {
                return _backgroundTopColor;
            }

            set
            {
                _backgroundTopColor = value;
                if (this.SViewControl != null)
                {
                    this.SViewControl.SetBackgroundColor(this.BackgroundTopColor, this.BackgroundBottomColor);
                }
            }
        }

        // 边线颜色
        public Color DefaultEdgeColor
        {
            get
            {
                return _defaultEdgeColor;
            }

            set
            {
                _defaultEdgeColor = value;
            }
        }

        // 标记颜色
        public Color DefaultNoteColor
        {
            get
            {
                return _defaultNoteColor;
            }

            set
            {
                _defaultNoteColor = value;
            }
        }

        // 刺点颜色
        public Color DefaultPointColor
        {
            get
            {
                return _defaultPointColor;
            }

            set
            {
                _defaultPointColor = value;
            }
        }

        // 标记固定大小
        public bool IsNoteFixSize
        {
            get
            {
                return _isNoteFixSize;
            }

            set
            {
                _isNoteFixSize = value;
            }
        }

        // 允许预选中
        public bool AllowHover
        {
            get
            {
                return _allowHover;
            }

            set
            {
                _allowHover = value;
            }
        }

        // 渲染移除模式
        public int RemoveMode
        {
            get
            {
                return _removeMode;
            }

            // Passed to SetRemoveMode on every assignment, and also sent as the string key
            // "removeMode" by the bulk sends.
            set
            {
                _removeMode = value;
                M3DCLI.SParameters.SetRemoveMode(_removeMode);
            }
        }

        /// <summary>
        /// 获取或设置OpenGL/ES的版本
        /// </summary>
        public static int OpenGlesVersion
        {
            get
            {
                return _openGlesVersion;
            }

            // The static setter does not reach the native store. ApplyStaticParameters passes it
            // to SetOpenGLVersion, and the bulk sends send it as "openGLESVersion".
            set
            {
                _openGlesVersion = value;
            }
        }

        public float DefaultZoomFactor
        {
            get
            {
                return _defaultZoomFactor;
            }

            // Only stored here; the bulk sends pass it on as "defaultZoomFactor".
            set
            {
                _defaultZoomFactor = value;
            }
        }

        // 标记面向摄像机
        public static bool IsNoteFrontDisplay
        {
            get
            {
                return _isNoteFrontDisplay;
            }

            set
            {
                _isNoteFrontDisplay = value;
            }
        }

        // 快照比例
        public float SnapShotScale
        {
            get
            {
                return _snapShotScale;
            }

            set
            {
                _snapShotScale = value;
            }
        }

        // 允许选中
        public bool AllowSelect
        {
            get
            {
                return _allowSelect;
            }

            set
            {
                _allowSelect = value;
            }
        }

        // 半透明透明度
        public float DefalutAlphaValue
        {
            get
            {
                return _defalutAlphaValue;
            }

            set
            {
                _defalutAlphaValue = value;
            }
        }

        /// <summary>
        /// Only stored in C#; setDefault sets 0.
        /// </summary>
        public int DefaultSpecular { get; set; }

        public Color BoudingBoxColor
        {
            get
            {
                return _boudingBoxColor;
            }

            set
            {
                _boudingBoxColor = value;
            }
        }

        public Color ClipPlaneColor
        {
            get
            {
                return _clipPlaneColor;
            }

            set
            {
                _clipPlaneColor = value;
            }
        }

        // 默认颜色
        public Color DefaultFaceColor
        {
            get
            {
                return _defaultFaceColor;
            }

            set
            {
                _defaultFaceColor = value;
            }
        }

        // PMI颜色
        public Color DefaultPmiColor
        {
            get
            {
                return _defaultPmiColor;
            }

            set
            {
                _defaultPmiColor = value;
            }
        }

        // 连续旋转开关
        public bool IsConRotate
        {
            get
            {
                return _isConRotate;
            }

            // Sends "isConRotate" immediately, and the bulk sends include it again.
            set
            {
                _isConRotate = value;
                setNativeParameter("isConRotate", IsConRotate);
            }
        }

        // 是否用于调试,逻辑地，用于显示FPS
        public bool IsDebug
        {
            get
            {
                return _isDebug;
            }

            set
            {
                _isDebug = value;
            }
        }

        public bool IsHighPerformanceView
        {
            get
            {
                return _isHighPerformanceView;
            }

            // Sends "highPerformanceView" on every assignment.
            set
            {
                _isHighPerformanceView = value;
                setNativeParameter("highPerformanceView", _isHighPerformanceView);
            }
        }

        /// <summary>
        /// 是否使用组合点选
        /// </summary>
        public bool IsMulSelect
        {
            get
            {
                return _isMulSelect;
            }

            // Sends "mulSelect" only on assignment; the bulk sends do not include this key.
            // setDefault assigns it, so it is sent at least once.
            set
            {
                _isMulSelect = value;
                setNativeParameter("mulSelect", IsMulSelect);
            }
        }

        /// <summary>
        /// 是否用指定位置旋转
        /// </summary>
        public bool IsDesignatedRotation
        {
            get
            {
                return _isRotation;
            }

            // Backed by _isRotation and sent as "isRotation", the same name the config file uses.
            set
            {
                _isRotation = value;
                setNativeParameter("isRotation", IsDesignatedRotation);
            }
        }

        /// <summary>
        /// Sends "isModelView" on each assignment; both bulk sends also include it.
        /// </summary>
        public bool IsModelView
        {
            get
            {
                return this._isModelView;
            }
            set
            {
                this._isModelView = value;
                setNativeParameter("isModelView", IsModelView);
            }
        }

        // 只显示线框
        public bool IsOnlyShowTrilateralEdge
        {
            get
            {
                return _isOnlyShowTrilateralEdge;
            }

            set
            {
                _isOnlyShowTrilateralEdge = value;
            }
        }

        // 渲染序号固定在屏幕
        public bool IsPmiFixSize
        {
            get
            {
                return _isPmiFixSize;
            }

            set
            {
                _isPmiFixSize = value;
                setNativeParameter("fixTextSize", IsPmiFixSize);
            }
        }

        // 渲染序号永远面向摄像机
        public bool IsPmiFrontDisplay
        {
            get
            {
                return _isPmiFrontDisplay;
            }

            set
            {
                _isPmiFrontDisplay = value;
                setNativeParameter("fixTextFront", IsPmiFrontDisplay);
            }
        }

        // 是否显示坐标轴
        public bool IsShowAxis
        {
            get
            {
                return _isShowAxis;
            }

            set
            {
                _isShowAxis = value;
                setNativeParameter("showAxis", IsShowAxis);
            }
        }

        public bool IsShowAxisText
        {
            get
            {
                return _isShowAxisText;
            }

            // Sent under "axisImage", a key not named after the property, while the file key is
            // "IsShowAxisText".
            set
            {
                _isShowAxisText = value;
                setNativeParameter("axisImage", IsShowAxisText);
            }
        }

        // 是否显示包围盒
        public bool IsShowBox
        {
            get
            {
                return _isShowBox;
            }

            set
            {
                // Sent as "showModelBox". setDefault starts it at false, and the loader reads
                // "IsShowBox".
                _isShowBox = value;
                setNativeParameter("showModelBox", _isShowBox);
            }
        }

        // 显示剖切边
        public bool IsShowClipEdge
        {
            // The clip-edge and clip-plane flags are only stored in C#; no native key is sent.
            get
            {
                return _isShowClipEdge;
            }

            set
            {
                _isShowClipEdge = value;
            }
        }

        // 显示剖切平面
        public bool IsShowClipPlane
        {
            get
            {
                return _isShowClipPlane;
            }

            set
            {
                _isShowClipPlane = value;
            }
        }

        // 显示FPS
        public bool IsShowFps
        {
            get
            {
                return _isShowFps;
            }

            set
            {
                _isShowFps = value;
                setNativeParameter("showFPS", IsShowFps);
            }
        }

        // 显示地面网格
        public bool IsShowGrid
        {
            // Sends "useGroundGrid", the same key UseGroundGrid sends. Whichever property is
            // assigned last sets the native grid state, while the two C# fields can disagree.
            get
            {
                return _isShowGrid;
            }

            set
            {
                _isShowGrid = value;
                setNativeParameter("useGroundGrid", IsShowGrid);
            }
        }

        // 显示模型边界
        public bool IsShowModelEdge
        {
            get
            {
                return _isShowModelEdge;
            }

            set
            {
                _isShowModelEdge = value;
                setNativeParameter("showModelEdge", _isShowModelEdge);
            }
        }

        // 是否显示标记
        public bool IsShowNotes
        {
            get
            {
                return _isShowNotes;
            }

            set
            {
                _isShowNotes = value;
            }
        }

        // 是否显示PMI
        public bool IsShowPmi
        {
            get
            {
                return _isShowPmi;
            }

            set
            {
                _isShowPmi = value;
                setNativeParameter("showPMI", IsShowPmi);
            }
        }

        // 显示阴影
        public bool IsShowShadow
        {
            get
            {
                return _isShowShadow;
            }

            set
            {
                _isShowShadow = value;
            }
        }

        // 显示三角形网格
        public bool IsShowTrilateralEdge
        {
            // Sent as "showTriEdge". IsOnlyShowTrilateralEdge has no native key.
            get
            {
                return this._isShowTrilateralEdge;
            }

            set
            {
                this._isShowTrilateralEdge = value;
                setNativeParameter("showTriEdge", _isShowTrilateralEdge);
            }
        }

        // 显示半透明
        public bool IsShowTransparent
        {
            get
            {
                return _isShowTransparent;
            }

            set
            {
                _isShowTransparent = value;
                setNativeParameter("showTransparent", _isShowTransparent);
            }
        }

        // 使用网格简化
        public bool IsUseLod
        {
            get
            {
                return _isUseLod;
            }

            // Passed to SetIsUseLod. The save step writes it once from the returned parameters and
            // once from this instance under the same key.
            set
            {
                _isUseLod = value;
                M3DCLI.SParameters.SetIsUseLod(_isUseLod);
            }
        }

        // 使用VBO
        public bool IsUseVbo
        {
            get
            {
                return _isUseVbo;
            }

            set
            {
                _isUseVbo = value;
                setNativeParameter("useVBO", IsUseVbo);
            }
        }

        // 0-11 天空的模式
        public int CubeMapSrc
        {
            get
            {
                return _cubeMapSrc;
            }

            // Stores the value before checking, so the stored and sent "cubeMapMode" match even
            // when nothing is loaded.
            set
            {
                _cubeMapSrc = value;
                // Only 1 triggers a load, and only with a control attached. Other values,
                // including the -1 from setDefault, are just stored.
                if (this.SViewControl != null && _cubeMapSrc == 1)
                {
                    this.SViewControl.SceneLoader.Load(SceneLoader.SkyBox1);
                }
            }
        }

        // 0-模型 1-正交 2-透视
        public int ProjectMode
        {
            get
            {
                return _projectMode;
            }

            // Only stored in C#: no native key is sent and the value is not saved.
            set
            {
                _projectMode = value;
            }
        }

        public int AxisPos
        {
            get
            {
                return _axisPos;
            }

            // Sends "axisPosition" on each assignment.
            set
            {
                _axisPos = value;
                setNativeParameter("axisPosition", _axisPos);
            }
        }

        //-1--不简化-0--模型级简化 -1--顶点级简化 -2--孔洞级简化
        public int RemoveSize
        {
            get
            {
                return _removeSize;
            }

            // Sends "removeSize" as an int string.
            set
            {
                _removeSize = value;
                setNativeParameter("removeSize", RemoveSize);
            }
        }

        public Color SelectedColor
        {
            get
            {
                return _selectedColor;
            }

            set
            {
                _selectedColor = value;
            }
        }

        public Color TrilateralEdgColor
        {
            get
            {
                return _trilateralEdgColor;
            }

            set
            {
                _trilateralEdgColor = value;
            }
        }

        public bool UseBackImage
        {
            get
            {
                return _useBackImage;
            }

            // Tells the control through a null-conditional call, then tries to apply the stored
            // image, so turning the flag on with a name already set shows the image.
            set
            {
                _useBackImage = value;
                this.SViewControl?.SetBackgroundUseImage(value);
                SetBackgroudImage();
            }
        }

        /// <summary>
        /// Resolves _backgroundImage under the user's Documents folder, in a fixed application
        /// subfolder, then "64" or "32" by process bitness, then "BackgroundImg". Path.Combine
        /// returns the second argument unchanged when it is rooted, so an absolute path in the
        /// setting is used as it stands. A false flag, an empty name or a missing file does
        /// nothing, and this method never clears an image already shown.
        /// </summary>
        private void SetBackgroudImage()
        {
            if (UseBackImage && !String.IsNullOrEmpty(_backgroundImage))
            {
                string imgroot = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                // The folder is chosen by the bitness of the running process, not of the operating
                // system.
                string appInfo = System.Environment.Is64BitProcess ? "64" : "32";
                string backgroundImgPath = System.IO.Path.Combine(System.IO.Path.Combine(imgroot, "TalraTo\\SView Designer", appInfo, "BackgroundImg"), _backgroundImage);
                FileInfo file = new FileInfo(backgroundImgPath);
                if (file.Exists)
                {
                    this.SViewControl?.SetBackgroundImage(backgroundImgPath, 0);// 背景初始为单元网格层
                }
            }
        }

        public bool UseBoxMoving
        {
            get
            {
                return _useBoxMoving;
            }

            // Sends "useBoxMoving" on each assignment.
            set
            {
                _useBoxMoving = value;
                setNativeParameter("useBoxMoving", UseBoxMoving);
                //用于指定对于大模型的绘制优化
            }
        }

        public bool BigModelRenderAdjust
        {
            get { return _bigModelRenderAdjust; }
            // Sends "bigModelRenderAdjust" on each assignment; setDefault assigns false.
            set
            {
                _bigModelRenderAdjust = value;
                setNativeParameter("bigModelRenderAdjust", BigModelRenderAdjust);
            }
        }

        /// <summary>
        /// 按照帧率播放动画时是否使用相机。相机和模型看上去保持不变。
        /// </summary>
        public bool UseCameraWhenPlayAnimate
        {
            get
            {
                return _useCameraWhenPlayAnimate;
            }

            // Only stored in C#; no native key is sent.
            set
            {
                _useCameraWhenPlayAnimate = value;
            }
        }

        public int ScreenWidth
        {
            get
            {
                return _screenWidth;
            }

            // Sends "screenWidth", the same key setDefault fills with the float work-area width,
            // so whichever is written last wins.
            set
            {
                _screenWidth = value;
                this.setNativeParameter("screenWidth", ScreenWidth);
            }
        }

        public int ScreenHeight
        {
            get
            {
                return _screenHeight;
            }

            set
            {
                _screenHeight = value;
                this.setNativeParameter("screenHeight", ScreenHeight);
            }
        }

        public float ScreenDpi
        {
            get
            {
                return _screenDpi;
            }

            // Sent as "screenPPI", the key setDefault fills with its computed diagonal DPI.
            set
            {
                _screenDpi = value;
                this.setNativeParameter("screenPPI", ScreenDpi);
            }
        }

        /// <summary>
        /// 我的考场、我的练习、学习、作业
        /// </summary>
        public int EnterExamPractice
        {
            get
            {
                return _enterExamPractice;
            }

            set
            {
                _enterExamPractice = value;
            }
        }

        /// <summary>
        /// 是否显示旋转中心
        /// </summary>
        public bool IsShowRotateCenter
        {
            get
            {
                return _isShowRotateCenter;
            }

            // Sends "isShowRotateCenter" only on assignment; it is not in the bulk sends.
            set
            {
                _isShowRotateCenter = value;
                this.setNativeParameter("isShowRotateCenter", IsShowRotateCenter);
            }
        }

        /// <summary>
        /// 是否开启第一人称Camera;      
        /// </summary>
        public bool OpenFirstPersionCamera
        {
            get
            {
                return _openFirstPersionCamera;
            }

            // Sent immediately as "openFirstPersionCamera" and again by the bulk sends.
            set
            {
                _openFirstPersionCamera = value;
                setNativeParameter("openFirstPersionCamera", OpenFirstPersionCamera);
            }
        }

        /// <summary>
        /// 灯光,0-> 绘制被相机照射的地方 
        /// </summary>
        public int LightingMode
        {
            get
            {
                return _lightingMode;
            }

            set
            {
                _lightingMode = value;
                this.setNativeParameter("lightingMode", _lightingMode);
            }
        }

        /// <summary>
        /// 显示模型方式  0--只显示模型  1--只显示剖切  2--显示模型和剖切
        /// </summary>
        public int ClipPlaneMode
        {
            get
            {
                return _clipPlaneMode;
            }

            // Sends "clipPlaneMode"; the summary above lists 0 to 2.
            set
            {
                _clipPlaneMode = value;
                this.setNativeParameter("clipPlaneMode", ClipPlaneMode);
            }
        }

        /// <summary>
        /// PMI批注样式  0--不开启样式   1--椭圆注解线条，指向顶部   2--椭圆注解线条，指向中心
        /// </summary>
        public int TextNoteStyle
        {
            get
            {
                return _textNoteStyle;
            }

            // Sends "textNoteStyle" on each assignment.
            set
            {
                _textNoteStyle = value;
                this.setNativeParameter("textNoteStyle", TextNoteStyle);
            }
        }

        /// <summary>
        /// 度量单位  0--默认单位  1--米  2--厘米  3--毫米  4--英尺  5--英寸
        /// </summary>
        public int MeasureUnit
        {
            get
            {
                return _measureUnit;
            }

            // The native key is "measureUnitStyle", while the config key is "MeasureUnit".
            set
            {
                _measureUnit = value;
                this.setNativeParameter("measureUnitStyle", MeasureUnit);
            }
        }

        public static bool IsDesignerVersion
        {
            get
            {
                return _isDesignerVersion;
            }

            set
            {
                _isDesignerVersion = value;
            }
        }

        /// <summary>
        /// 国际化语言
        /// </summary>
        public int InternationalLanguage
        {
            get
            {
                return _internationalLanguage;
            }

            // Also updates the static strLanguage. No native key is sent here; the bulk sends pass
            // it as "internationalLanguage".
            set
            {
                _strLanguage = value;
                _internationalLanguage = value;
            }
        }

        /// <summary>
        /// 模型上升方向
        /// </summary>
        public int SetUpdirection
        {
            get
            {
                return this._SetUpdirection;
            }
            // Sends the string key "SetUpdirection". DefaultModelDirection uses the dedicated
            // SetUpDirection call instead, and the two keep separate fields.
            set
            {
                this._SetUpdirection = value;
                this.setNativeParameter("SetUpdirection", SetUpdirection);
            }
        }

        public int ObservationPattern
        {
            get
            {
                return _ObservationPattern;
            }

            // Calls SetDefaultOrbitMode, which ignores the value when no viewer is available,
            // though this field still keeps it.
            set
            {
                _ObservationPattern = value;
                this.SetDefaultOrbitMode(_ObservationPattern);
            }
        }

        /// <summary>
        /// 开启剖切锁定      
        /// </summary>
        public bool ShowSection
        {
            get
            {
                return _showSection;
            }

            // Sends "showSection" on each assignment.
            set
            {
                _showSection = value;
                this.setNativeParameter("showSection", this.ShowSection);
            }
        }

        public string M3DVersion
        {
            get
            {
                return _m3DVersion;
            }

            // Only stored in C#.
            set
            {
                _m3DVersion = value;
            }
        }

        public static int MsaaNum
        {
            get
            {
                return _msaaNum;
            }

            set
            {
                _msaaNum = value;
            }
        }

        /// <summary>
        /// Calls ControlResource.initSystem before sending anything. It then pushes the GLES
        /// version, buffer type, MSAA count, work path, merge level and space-point flag from the
        /// static fields. The work-path lookup fills the cached path if it is still unset.
        /// </summary>
        public static void ApplyStaticParameters()
        {
            ElviLio.Base.Utils.ControlResource.initSystem();
            M3DCLI.SParameters.SetOpenGLVersion(OpenGlesVersion);
            M3DCLI.SParameters.SetDrawDataBufferType(GetDrawDrawDataBufferType());
            M3DCLI.SParameters.SetMsaaNum(_msaaNum);
            M3DCLI.SParameters.SetParameter("app_default_work_path", GetAppDefaultWorkPath());
            M3DCLI.SParameters.SetMsaaNum(_msaaNum);
            M3DCLI.SParameters.SetParameter("app_default_work_path", GetAppDefaultWorkPath());
            M3DCLI.SParameters.SetMergeFaceLevel(MergeFaceLevel);
            M3DCLI.SParameters.SetUseSpacePoint(UseSpacePointData);
        }

        #endregion

        #region 框体C#字段属性设置

        //保存名称
        public bool IsSaveModelName
        {
            get
            {
                return this._isSaveModelName;
            }
            set
            {
                this._isSaveModelName = value;
            }
        }

        /// <summary>
        /// 是否重新计算法线
        /// </summary>
        public bool IsRecalculateNormal
        {
            get
            {
                return this._isRecalculateNormal;
            }

            // Sends "isRecalculateNormal" on each assignment.
            set
            {
                _isRecalculateNormal = value;
                this.setNativeParameter("isRecalculateNormal", IsRecalculateNormal);
            }
        }

        /// <summary>
        ///  配置文件路径
        /// </summary>
        public static string ConfigPath
        {
            get
            {
                return _configPath;
            }

            // Setting this before an instance's Load lets Load read the file without
            // LoadStaticParameters, but then the static values are not applied.
            set
            {
                _configPath = value;
            }
        }

        // 每次点击节点显示热点
        public bool ShowHotSpot
        {
            get
            {
                return isShowHotSpot;
            }

            // Hot-spot and hot-spot-name flags are only stored in C#.
            set
            {
                isShowHotSpot = value;
            }
        }

        // 每次单击热点显示热点名称
        public bool ShowHotSpotName
        {
            get
            {
                return isShowHotSpotName;
            }

            set
            {
                isShowHotSpotName = value;
            }
        }

        // 是否显示模型层次结构
        public bool ShowModelLayer
        {
            get
            {
                return isShowModelLayer;
            }

            // Raises the static event on every assignment, so subscribers hear changes from any
            // instance. With no subscriber, the null check skips the call.
            set
            {
                isShowModelLayer = value;
                if(OnSyncModelLayerEvent != null) OnSyncModelLayerEvent(isShowModelLayer);
            }
        }

        /// <summary>
        /// 使用实体对象=》会重新计算法线
        /// ⚠受loadExternInfo影响，为true时生效
        /// </summary>
        public static bool UseBodyObject
        {
            get
            {
                return _useBodyObject;
            }

            // Static: the new value is sent to SetUseBodyObject at once and applies to every view.
            set
            {
                _useBodyObject = value;
                M3DCLI.SParameters.SetUseBodyObject(_useBodyObject);
            }
        }

        /// <summary>
        /// 只保留顶点坐标数据
        /// ⚠申请网格点，需跟mesh.HaveTexcoord、mesh.HaveNormal(注1)使用
        /// </summary>
        public bool UseSimplePath
        {
            get
            {
                return _useSimplePath;
            }

            // Passed to SetUseSimplePath on each assignment.
            set
            {
                _useSimplePath = value;
                M3DCLI.SParameters.SetUseSimplePath(_useSimplePath);
            }
        }

        /// <summary>
        /// 检查坏点
        /// </summary>
        public bool CheckErrorPoint
        {
            get
            {
                return _checkErrorPoint;
            }

            // Passed to SetCheckErrorPoint on each assignment.
            set
            {
                _checkErrorPoint = value;
                M3DCLI.SParameters.SetCheckErrorPoint(_checkErrorPoint);
            }
        }

        // 是否加载层信息
        public bool UseLayer
        {
            get
            {
                return _useLayer;
            }

            // Only stored in C#, unlike the geometry, PMI and model-view flags below, which each
            // call a native setter.
            set
            {
                _useLayer = value;
            }
        }

        // 是否使用模型的树结构信息
        public bool UseGeoData
        {
            get
            {
                return _useGeoData;
            }

            // Passed to SetUseGeoData; the field default is true.
            set
            {
                _useGeoData = value;
                M3DCLI.SParameters.SetUseGeoData(_useGeoData);
            }
        }

        // 是否使用PMI树结构信息
        public bool UsePmiData
        {
            get
            {
                return _usePMIData;
            }

            // Passed to SetUsePmiData; the field default is true.
            set
            {
                _usePMIData = value;
                M3DCLI.SParameters.SetUsePmiData(_usePMIData);
            }
        }

        // 是否使用ModelView的树结构信息
        public bool UseModelViewData
        {
            get
            {
                return _useModelViewData;
            }

            // Passed to SetUseModelViewData; the field default is true.
            set
            {
                _useModelViewData = value;
                M3DCLI.SParameters.SetUseModelViewData(_useModelViewData);
            }
        }

        public static int MergeFaceLevel
        {
            get
            {
                return _mergeFaceLevel;
            }

            // Static; changing it has no native effect until ApplyStaticParameters runs.
            set
            {
                _mergeFaceLevel = value;
            }
        }

        public static bool UseSpacePointData
        {
            get
            {
                return _useSpacePointData;
            }

            // Static; it reaches SetUseSpacePoint only through ApplyStaticParameters.
            set
            {
                _useSpacePointData = value;
            }
        }

        /// <summary>
        /// 模型初始即上升方向视角
        /// </summary>
        public int DefaultViewType
        {
            get
            {
                return this._defaultViewType;
            }
            // The field starts at 6 and is not assigned in setDefault, so it is first passed to
            // SetDefaultViewType when the loader assigns it, with 0 for a missing key.
            set
            {
                this._defaultViewType = value;
                M3DCLI.SParameters.SetDefaultViewType(_defaultViewType);
            }
        }
        /// <summary>
        /// 模型初始化上升方向
        /// </summary>
        public int DefaultModelDirection
        {
            get
            {
                return this._modelDefaultDirection;
            }
            // The field starts at 2, and setNativeParameters assigns 2 again during construction,
            // which calls SetUpDirection(2).
            set
            {
                this._modelDefaultDirection = value;
                M3DCLI.SParameters.SetUpDirection(_modelDefaultDirection);
            }
        }

        /// <summary>
        /// 节点名称是否使用WEB上的节点值；
        /// </summary>
        public bool UpperName
        {
            get
            {
                return this._upperName;
            }
            // Copies the value to a static property on M3DCLI.SParameters rather than to a keyed
            // parameter.
            set
            {
                this._upperName = value;
                M3DCLI.SParameters.UpperName = this._upperName;
            }
        }

        /// <summary>
        /// vr模式  0--SVRMOME_Normal, 正常显示   1--SVRMODE_LeftRightScreen, 左右分屏   2--SVRMODE_TopBottomScreen, 上下分屏
        /// </summary>
        public int VrViewMode
        {
            get
            {
                return _vrViewMode;
            }

            // Sends "vrViewMode" as an int string.
            set
            {
                _vrViewMode = value;
                this.setNativeParameter("vrViewMode", _vrViewMode);
            }
        }

        /// <summary>
        /// 是否显示双目图
        /// </summary>
        public bool IsShowBinocularPicture
        {
            get
            {
                return _isShowBinocularPicture;
            }

            // Sends "isShowBinocularPicture" on each assignment.
            set
            {
                _isShowBinocularPicture = value;
                this.setNativeParameter("isShowBinocularPicture", _isShowBinocularPicture);
            }
        }

        /// <summary>
        /// 是否开发
        /// </summary>
        public bool DebugMode
        {
            get
            {
                return this._debugMode;
            }

            // Only stored in C#, and separate from IsDebug.
            set
            {
                _debugMode = value;
            }
        }

        /// <summary>
        /// 是否加载THW中的其余信息
        /// </summary>
        public bool LoadExternInfo
        {
            get
            {
                return this._loadExternInfo;
            }
            // The field default is true, and each assignment calls SetLoadExternInfo.
            set
            {
                this._loadExternInfo = value;
                M3DCLI.SParameters.SetLoadExternInfo(_loadExternInfo);
            }
        }

        /// <summary>
        /// 优化可用内存
        /// </summary>
        public int OptimzeLimitFreeMemory
        {
            get
            {
                return this._optimzeLimitFreeMemory;
            }
            // The field default is 400, but the loader uses GetInt, so a missing key sends 0 to
            // SetOptimzeLimitFreeMemory.
            set
            {
                this._optimzeLimitFreeMemory = value;
                M3DCLI.SParameters.SetOptimzeLimitFreeMemory(_optimzeLimitFreeMemory);
            }
        }

        public int LimitFreeMemorySize
        {
            get
            {
                return this._limitFreeMemorySize;
            }
            // The field default is 300, and a missing key sends 0 to SetLimitFreeMemory.
            set
            {
                this._limitFreeMemorySize = value;
                M3DCLI.SParameters.SetLimitFreeMemory(_limitFreeMemorySize);
            }
        }

        /// <summary>
        /// 判断模型是否真正在VR设备上被显示
        /// </summary>
        public bool ShowVRInMainView
        {
            // Has no C# copy: both accessors go straight to the native store.
            get
            {
                return M3DCLI.SParameters.GetShowVRInMainView();
            }
            set
            {
                M3DCLI.SParameters.SetShowVRInMainView(value);
            }
        }

        /// <summary>
        /// 异步加载
        /// </summary>
        public bool AsynLoadMesh
        {
            get
            {
                return _AsynLoadMesh;
            }
            // Only stored in C#, with false as the field default.
            set
            {
                this._AsynLoadMesh = value;
            }
        }

        public bool IsShowCutLine
        {
            get
            {
                return _IsShowCutLine;
            }
            // Sends "IsShowCutLine" on each assignment.
            set
            {
                _IsShowCutLine = value;
                this.setNativeParameter("IsShowCutLine", _IsShowCutLine);
            }
        }

        // Gamma值
        private float gamma = 2.2f;

        // 色调映射参数
        private float toneMapppingExposure = 1.0f;

        // 预选中
        private bool _preSelect = true;

        // 是否解析模型树结构信息
        private bool _useLayer = true;

        // 是否读取模型几何树结构
        private bool _useGeoData = true;

        // 是否读取模型PMI结构
        private bool _usePMIData = true;

        // 是否读取模型模型集结构
        private bool _useModelViewData = true;

        private int _defaultViewType = 6;

        private int _modelDefaultDirection = 2;

        private bool _loadExternInfo = true;

        private int _optimzeLimitFreeMemory = 400;

        private int _limitFreeMemorySize = 300;

        /// <summary>
        /// 加载模型时是否异步加载,true为异步加载
        /// </summary>
        private bool _AsynLoadMesh = false;

        private bool _IsShowCutLine;

        // 使用Skybox
        private bool _useSkybox;

        // Skybox的名称
        private string _skyboxName;

        private string _userName;

        /// <summary>
        /// The field starts at 2.2 and is not sent until the property is assigned.
        /// </summary>
        public float Gamma
        {
            get
            {
                return this.gamma;
            }

            set
            {
                this.gamma = value;
                this.setNativeParameter("gamma", this.gamma);
            }
        }

        /// <summary>
        /// The field starts at 1.0 and is sent as "toneMappingExposure" only on assignment.
        /// </summary>
        public float ToneMappingExposure
        {
            get
            {
                return toneMapppingExposure;
            }

            set
            {
                toneMapppingExposure = value;
                this.setNativeParameter("toneMappingExposure", this.toneMapppingExposure);
            }
        }

        public bool UseGroundGrid
        {
            get
            {
                return this.useGroundGrid;
            }

            // Shares the native key "useGroundGrid" with IsShowGrid.
            set
            {
                this.useGroundGrid = value;
                this.setNativeParameter("useGroundGrid", this.useGroundGrid);
            }
        }

        public bool UseSSAO
        {
            get
            {
                return this.useSSAO;
            }

            // Each SSAO setting below sends its own key on assignment. The float fields start at 0
            // and are not sent before then.
            set
            {
                this.useSSAO = value;
                this.setNativeParameter("useSSAO", this.useSSAO);
            }
        }

        public float SSAORadius
        {
            get
            {
                return this.g_radius;
            }

            set
            {
                this.g_radius = value;
                this.setNativeParameter("ssaoRadius", this.g_radius);
            }
        }

        public float SSAOAoClamp
        {
            get
            {
                return this.g_aoClamp;
            }

            set
            {
                this.g_aoClamp = value;
                this.setNativeParameter("ssaoAoClamp", this.g_aoClamp);
            }
        }

        public float SSAOLumInfluence
        {
            get
            {
                return this.g_LumInfluence;
            }

            set
            {
                this.g_LumInfluence = value;

                this.setNativeParameter("ssaoLuminfluence", this.g_LumInfluence);
            }
        }

        public float SSAOContrast
        {
            get
            {
                return this.g_SSAOContrast;
            }

            set
            {
                this.g_SSAOContrast = value;
                this.setNativeParameter("ssaoContrast", this.g_SSAOContrast);
            }
        }

        public float SSAOBias
        {
            get
            {
                return this.g_SSAO_Bias;
            }

            set
            {
                this.g_SSAO_Bias = value;
                this.setNativeParameter("ssaoBias", this.g_SSAO_Bias);
            }
        }

        public float SSAODisplace
        {
            get
            {
                return this.g_Displace;
            }

            set
            {
                this.g_Displace = value;
                this.setNativeParameter("ssaoDisplace", this.g_Displace);
            }
        }

        public float SSAOAear
        {
            get
            {
                return this.g_Aear;
            }

            set
            {
                this.g_Aear = value;

                this.setNativeParameter("ssaoAear", this.g_Aear);
            }
        }

        public string GlobalEffect
        {
            get
            {
                return g_globalEffect;
            }

            // Hands the value to SViewControl.GlobalEffect without a null check, so a control must
            // be attached.
            set
            {
                this.g_globalEffect = value;
                this.SViewControl.GlobalEffect = value;
            }
        }

        public bool ShadowMapEnable
        {
            get
            {
                return shadowMapEnable;
            }

            // Sends "shadowMapEnable"; it is separate from IsShowShadow, which has no native key.
            set
            {
                shadowMapEnable = value;
                this.setNativeParameter("shadowMapEnable", shadowMapEnable);
            }
        }

        public bool UsePrototypeProperty
        {
            get
            {
                return this.usePrototypeProperty;
            }

            // Sent immediately and again by both bulk sends under "usePrototypeProperty".
            set
            {
                this.usePrototypeProperty = value;
                this.setNativeParameter("usePrototypeProperty", this.usePrototypeProperty);
            }
        }

        public bool UseInstanceProperty
        {
            get
            {
                return this.useInstanceProperty;
            }

            set
            {
                this.useInstanceProperty = value;
                this.setNativeParameter("useInstanceProperty", this.useInstanceProperty);
            }
        }

        /// <summary>
        /// 是否显示模型自带的PMI
        /// </summary>
        public bool IsShowModelPMI
        {
            get
            {
                return this.isShowModelPMI;
            }
            // Sent as "showModelPMI", which both bulk sends also include.
            set
            {
                this.isShowModelPMI = value;
                this.setNativeParameter("showModelPMI", this.isShowModelPMI);
            }
        }

        public bool BackTransparent
        {
            get
            {
                return this.backTransparent;
            }
            // Sent as "backTransparent"; the config key is "IsBackTransparent".
            set
            {
                this.backTransparent = value;
                this.setNativeParameter("backTransparent", this.backTransparent);
            }
        }

        /// <summary>
        /// 模型集层次时是否显示包围盒文本
        /// </summary>
        public bool IsShowSceneBoxNote
        {
            get
            {
                return this.isShowSceneBoxNote;
            }
            set
            {
                this.isShowSceneBoxNote = value;
                this.setNativeParameter("IsShowSceneBoxNote", this.isShowSceneBoxNote);
            }
        }

        /// <summary>
        /// 设置是否支持的背面剔除效果
        /// </summary>
        public int UseCullFace
        {
            get
            {
                return this._useCullFace;
            }
            // Sends the key "CullFace" on assignment.
            set
            {
                this._useCullFace = value;
                this.setNativeParameter("CullFace", value);
            }
        }

        public bool IsShowSpacePoint
        {
            get
            {
                return this._isShowSpacePoint;
            }

            // Updates only the C# field; SetIsShowSpacePoint also sends the native key.
            set
            {
                this._isShowSpacePoint = value;
            }
        }

        /// <summary>
        /// 设置滚轮方向
        /// </summary>
        public int WheelDirection
        {
            get
            {
                return this.wheelDirection;
            }
            // Hands the value to SViewControl.SetWheelDirection without a null check, so a control
            // must be attached whenever this is assigned, including in setDefault.
            set
            {
                this.wheelDirection = value;
                this.SViewControl.SetWheelDirection(this.wheelDirection);
            }
        }

        public bool UseSkybox
        {
            get
            {
                return _useSkybox;
            }
            // Tells the control, tries to apply the stored skybox, and then sends "UseSkybox".
            // Setting the flag after the name therefore applies the skybox.
            set
            {
                _useSkybox = value;
                this.SViewControl?.SetBackgroundUseSkybox(value);
                SetSkybox();
                setNativeParameter("UseSkybox", UseSkybox);
            }
        }

        /// <summary>
        /// This and HeimisphereLight_Intensity are only stored in C#; setDefault sets 0.8 and 0.7.
        /// </summary>
        public float DirectionalLight_Intensity { 
            get;
            set;
        }
        public float HeimisphereLight_Intensity
        {
            get;
            set;
        }
        public string SkyboxName
        {
            get
            {
                return this._skyboxName;
            }
            // Tries to apply the skybox and then sends "SkyboxName", so either the flag or the
            // name can be set first.
            set
            {
                this._skyboxName = value;
                SetSkybox();
                setNativeParameter("SkyboxName", SkyboxName);
            }
        }

        /// <summary>
        /// 远程缓存文件夹中，每次都要建立一个文件夹
        /// </summary>
        public string UserName
        {
            get
            {
                return this._userName;
            }

            // Only stored in C#; setDefault sets "".
            set
            {
                this._userName = value;
            }
        }

        /// <summary>
        /// Treats _skyboxName as a directory path, so a relative name is resolved against the
        /// current directory. It needs both the flag and an existing directory, and otherwise
        /// leaves the current skybox as it is.
        /// </summary>
        private void SetSkybox()
        {
            if (UseSkybox && !String.IsNullOrEmpty(_skyboxName))
            {
                DirectoryInfo file = new DirectoryInfo(_skyboxName);
                if (file.Exists)
                {
                    this.SViewControl?.SetSkybox(_skyboxName);// 天空盒
                }
            }
            
        }

        #endregion

        /// <summary>
        /// Static event raised by ShowModelLayer. Handlers receive every assignment from any
        /// instance and stay referenced until they are removed.
        /// </summary>
        public delegate void SyncModelLayer(bool value);
        public static event SyncModelLayer OnSyncModelLayerEvent;
    }

}
